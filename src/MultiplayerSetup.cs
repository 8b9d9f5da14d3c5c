/*
 * Sets up an online game through Parse in three stages. CheckPlayerNames confirms that each
 * opponent's username exists, or for a random match looks for an open game. CheckPlayerGames
 * counts the ArnhemSave rows in which each player already appears. CheckGameStart then creates a
 * new ArnhemSave row or joins the random game that was found. The Parse continuations run off the
 * Unity main thread and only set flags and counters on this object, so results come back through
 * fields rather than return values.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Parse;
using System;
using System.Collections.Generic;


public class MultiplayerSetup : MonoBehaviour {

	/// <summary>
	/// Counts player 1 too: CheckGameStart compares it against 1 plus the number of confirmed
	/// opponents.
	/// </summary>
	private int playerCount; //1-4
	/// <summary>
	/// SetTurnLimit treats any value other than 1 or 3 as five days, and CheckGameStart saves the
	/// number as a string in the timeLimit column.
	/// </summary>
	private int turnTimeLimit; //1 = 1 day, 3 = 3 days, 5 = 5 days
	/// <summary>
	/// Filled in Start with the positions of the player 3 and player 4 input fields as placed in
	/// the scene.
	/// </summary>
	private Vector3 player3Vect = new Vector3(0f,0f,0f);
	private Vector3 player4Vect = new Vector3(0f,0f,0f);
	/// <summary>
	/// Set true when a username lookup returns exactly one user, or when FindRandomGame finishes;
	/// CheckGameStart counts the true ones.
	/// </summary>
	private bool player2OK;
	private bool player3OK;
	private bool player4OK;
	private bool player2Ret;
	private bool player3Ret;
	private bool player4Ret;

	/// <summary>
	/// Running total of ArnhemSave rows that name this player in any of the four player columns,
	/// added to atomically by RunQuery.
	/// </summary>
	private int player1Cnt = 0;
	private int player2Cnt = 0;
	private int player3Cnt = 0;
	private int player4Cnt = 0;
	
	/// <summary>
	/// Number of the four column queries that have answered successfully, so 4 means the matching
	/// Cnt total is complete. For example, two rows under player1 and one under player3 give Cnt 3
	/// with CntOk 4.
	/// </summary>
	private int player1CntOk = 0;
	private int player2CntOk = 0;
	private int player3CntOk = 0;
	private int player4CntOk = 0;

	/// <summary>
	/// True from the moment CheckPlayerNames starts until CheckGameStart sees every required name
	/// confirmed.
	/// </summary>
	private bool checkingNames;
	/// <summary>
	/// Set by any failed or cancelled query, or by a username that matches zero or several users;
	/// while true, CheckGameStart does nothing.
	/// </summary>
	private bool checkNameFail;
	
	//Input Canvases, text and texture objects
	
	public InputField player2Input;
	public InputField player3Input;
	public InputField player4Input;
	
	public Canvas inputCanvas;
	public GUITexture onlineBackdrop;
	public GUIText player1Text;
	public GUIText player2Text;
	public GUIText player3Text;
	public GUIText player4Text;
	
	public GUIText player1Role;
	public GUIText player2Role;
	public GUIText player3Role;
	public GUIText player4Role;
	
	public GUIText player1Name;
	
	public GUIText setupTitle;
	public GUIText turnLimitText;
	public GUITexture cancelButton;
	public GUITexture checkButton;
	public GUITexture startButton;
	
	public GUITexture player2Check;
	public GUITexture player3Check;
	public GUITexture player4Check;
	
	public GUITexture oneDayLimit;
	public GUITexture threeDayLimit;
	public GUITexture fiveDayLimit;
	
	public Texture redBox;
	public Texture greenBox;
	public Texture amberBox;
	
	public Texture oneDayOn;
	public Texture oneDayOff;
	public Texture threeDaysOn;
	public Texture threeDaysOff;
	public Texture fiveDaysOn;
	public Texture fiveDaysOff;

	public GUIText playerRandomText1;
	public GUIText playerRandomText2;
	public GUIText multiplayerHelpText;

	public GameObject newGame;
	public GameObject splashScreen;
	public GameObject onlineStatus;

	/// <summary>
	/// CheckGameStart sets saveRunning and clears the other two before saving, and the final save
	/// continuation sets either saveSuccess or saveFail.
	/// </summary>
	private bool saveRunning;
	private bool saveSuccess;
	private bool saveFail;

	/// <summary>
	/// Set only by FindRandomGame when it picks an open game, which makes CheckGameStart update
	/// randomGame instead of creating a new row.
	/// </summary>
	private bool foundRandom;
	/// <summary>
	/// When true, player 2 is not looked up by name; FindRandomGame fills that slot instead.
	/// </summary>
	private bool randomMatch;
	private ParseObject randomGame;

	// Use this for initialization
	void Start () {
		// The input canvas starts hidden, and the turn limit defaults to one day.
		inputCanvas.enabled = false;

		player3Vect = player3Input.transform.position;
		player4Vect = player4Input.transform.position;
		
		turnTimeLimit = 1;
	}

    /// <summary>
    /// Lights exactly one of the three limit buttons and turns the other two off.
    /// </summary>
    void SetTurnLimit () {

        if (turnTimeLimit == 1) {

            oneDayLimit.GetComponent<GUITexture>().texture = oneDayOn;
            threeDayLimit.GetComponent<GUITexture>().texture = threeDaysOff;
            fiveDayLimit.GetComponent<GUITexture>().texture = fiveDaysOff;



        }

        else if (turnTimeLimit == 3) {

            oneDayLimit.GetComponent<GUITexture>().texture = oneDayOff;
            threeDayLimit.GetComponent<GUITexture>().texture = threeDaysOn;
            fiveDayLimit.GetComponent<GUITexture>().texture = fiveDaysOff;



        }

        else {

            oneDayLimit.GetComponent<GUITexture>().texture = oneDayOff;
            threeDayLimit.GetComponent<GUITexture>().texture = threeDaysOff;
            fiveDayLimit.GetComponent<GUITexture>().texture = fiveDaysOn;



        }


    }

	/// <summary>
	/// Resets the three check boxes to red and shows the splash, then launches up to three
	/// independent lookups and returns before any of them answers. Player 2 is looked up unless
	/// randomMatch is set, player 3 when playerCount &gt; 2, and player 4 when playerCount &gt; 3.
	/// For example, playerCount 3 queries players 2 and 3.
	/// </summary>
	void CheckPlayerNames () {
		checkingNames = true;
		player2Check.texture = redBox;
		player3Check.texture = redBox;
		player4Check.texture = redBox;
		
		splashScreen.GetComponent<SplashScreen>().splashDesc.text = "Checking Player Names";
		splashScreen.GetComponent<SplashScreen>().pauseOn = false;
		splashScreen.GetComponent<SplashScreen>().splashTotal = 0f;
		splashScreen.GetComponent<SplashScreen>().StartSplash();

		
		if (!randomMatch) {
			var query2 = ParseUser.Query.WhereEqualTo("username",player2Input.GetComponent<InputField>().text);
			query2.FindAsync().ContinueWith(t => {
				if (t.IsFaulted || t.IsCanceled) {
					checkNameFail = true;
				} else {
					IEnumerable<ParseUser> objects = t.Result;
					// The result is only enumerable, so the matches are counted by walking them.
					// Exactly one match is required: an unknown name gives 0 and fails.
					int objCount = 0;
					
					foreach (ParseUser user in objects) {
						objCount++;
						
					}
					
					if (objCount==1) {
						player2OK = true;
						player2Ret = true;
					} else {
						checkNameFail = true;
					}
				}
			});
		} else {
			// For a random match, the open-game search takes the place of the player 2 lookup and
			// sets player2OK itself.
			FindRandomGame();
		}
		
		if (playerCount>2) {
			var query3 = ParseUser.Query.WhereEqualTo("username",player3Input.GetComponent<InputField>().text);
			query3.FindAsync().ContinueWith(t => {
				if (t.IsFaulted || t.IsCanceled) {
					checkNameFail = true;
				} else {
					IEnumerable<ParseUser> objects = t.Result;
					int objCount = 0;
					
					foreach (ParseUser user in objects) {
						objCount++;
						
					}
					
					if (objCount==1) {
						player3OK = true;
						player3Ret = true;
					} else {
						checkNameFail = true;
					}
				}
			});
		}
		
		if (playerCount>3) {
			var query4 = ParseUser.Query.WhereEqualTo("username",player4Input.GetComponent<InputField>().text);
			query4.FindAsync().ContinueWith(t => {
				if (t.IsFaulted || t.IsCanceled) {
					checkNameFail = true;
				} else {
					IEnumerable<ParseUser> objects = t.Result;
					int objCount = 0;
					
					foreach (ParseUser user in objects) {
						objCount++;
						
					}
					
					if (objCount==1) {
						player4OK = true;
						player4Ret = true;
					} else {
						checkNameFail = true;
					}
				}
			});
		}

	}
	
	/// <summary>
	/// Clears the chosen player's counters, then issues one query for each player column. RunQuery
	/// adds the matches to those counters as each query answers. A playerNo outside 1 to 4 leaves
	/// playerName empty, and RunQuery's switch ignores that player's results.
	/// </summary>
	void CheckPlayerGames (int playerNo) {

		string playerName = "";

		switch (playerNo) {
		case 1:
			playerName = player1Name.text;
			player1Cnt = 0; 
			player1CntOk = 0;
			break;
		case 2:
			playerName = player2Input.GetComponent<InputField>().text;
			player2Cnt = 0;
			player2CntOk = 0;
			break;
		case 3:
			playerName = player3Input.GetComponent<InputField>().text;
			player3Cnt = 0;
			player3CntOk = 0;
			break;
		case 4:
			playerName = player4Input.GetComponent<InputField>().text;
			player4Cnt = 0;
			player4CntOk = 0;
			break;
		default:
			break;
		}

		// In a random match player 2 has no name yet, so the counters are set as if all four
		// queries had answered with one row in total.
		if (!randomMatch || playerNo!=2) {
			ParseQuery<ParseObject> query1 = ParseObject.GetQuery("ArnhemSave")
				.WhereEqualTo("player1", playerName);
			ParseQuery<ParseObject> query2 = ParseObject.GetQuery("ArnhemSave")
				.WhereEqualTo("player2", playerName);
			ParseQuery<ParseObject> query3 = ParseObject.GetQuery("ArnhemSave")
				.WhereEqualTo("player3", playerName);
			ParseQuery<ParseObject> query4 = ParseObject.GetQuery("ArnhemSave")
				.WhereEqualTo("player4", playerName);
			
			//run the first query
			RunQuery(query1, playerNo);
			
			//run the second query
			RunQuery(query2, playerNo);
			
			//run the third query
			RunQuery(query3, playerNo);
			
			//run the fourth query
			RunQuery(query4, playerNo);
		} else {
			player2Cnt = 1;
			player2CntOk = 4;
		}
	}
	
	/// <summary>
	/// Runs on a Parse continuation, not the Unity main thread, and the four queries of a player may
	/// answer at once, so it only adds to counters, atomically. A failed query sets checkNameFail
	/// without counting as done, so CntOk never reaches 4 for that player.
	/// </summary>
	void RunQuery(ParseQuery<ParseObject> _query, int playerNo) {
		_query.FindAsync().ContinueWith(t => {

			if (t.IsFaulted || t.IsCanceled) {
				checkNameFail = true;
			} else {
				IEnumerable<ParseObject> objects = t.Result;
				int objCount=0;
				
				foreach (ParseObject obj in objects) {
					objCount++;
				}

				// playerNo selects which pair of counters this query feeds.
				switch (playerNo ) {
				case 1:
					System.Threading.Interlocked.Add(ref player1Cnt, objCount);
					System.Threading.Interlocked.Increment(ref player1CntOk);
					break;
				case 2:
					System.Threading.Interlocked.Add(ref player2Cnt, objCount);
					System.Threading.Interlocked.Increment(ref player2CntOk);
					break;
				case 3:
					System.Threading.Interlocked.Add(ref player3Cnt, objCount);
					System.Threading.Interlocked.Increment(ref player3CntOk);
					break;
				case 4:
					System.Threading.Interlocked.Add(ref player4Cnt, objCount);
					System.Threading.Interlocked.Increment(ref player4CntOk);
					break;
				default:
					break;
				}

			}
		});
	}
	
	/// <summary>
	/// check starts at 1 for player 1 and rises by one for each confirmed opponent. With
	/// playerCount 3, both player2OK and player3OK must be true. If the condition fails, nothing
	/// happens, and a later call repeats the test.
	/// </summary>
	void CheckGameStart() {
		
		int check = 1;
		
		if (player2OK) { check++; }
		if (player3OK) { check++; }
		if (player4OK) { check++; }
		
		if (check==playerCount && !checkNameFail) {

			splashScreen.GetComponent<SplashScreen>().StopSplash();
			checkingNames = false;

			saveRunning = true;
			saveSuccess = false;
			saveFail = false;


			splashScreen.GetComponent<SplashScreen>().splashDesc.text = "Creating a new game...";
			splashScreen.GetComponent<SplashScreen>().pauseOn = false;
			splashScreen.GetComponent<SplashScreen>().splashTotal = 0f;
			splashScreen.GetComponent<SplashScreen>().StartSplash();

			// The game name is "Arnhem" followed by a 14-digit UTC timestamp in yyyyMMddHHmmss
			// form.
			string gameName = "Arnhem" + System.DateTime.UtcNow.ToString("yyyyMMddHHmmss");
			ParseObject saveGame = new ParseObject("ArnhemSave");
			
			// The UI values are copied into locals here, so the save continuations work only with
			// plain strings and never read Unity components.
			string p1Name = player1Name.text;
			string p2Name = player2Input.GetComponent<InputField>().text;
			string p3Name = player3Input.GetComponent<InputField>().text;
			string p4Name = player4Input.GetComponent<InputField>().text;
			string tLimit = turnTimeLimit.ToString();
			string scenarioID = newGame.GetComponent<NewGame>().scenarioNo.ToString();
			string lastTurn = System.DateTime.UtcNow.ToString("yyyyMMddHHmmss");
			int pCount = playerCount;
			
			// A random-match game is stored with playerCount 1, which is the value FindRandomGame
			// searches for.
			if (randomMatch) { 
				pCount = 1;
			}

			if (!foundRandom) {

				// The first SaveAsync stores an empty row. The fields are filled in and saved
				// again inside the continuation, and success is reported from that second save.
				saveGame.SaveAsync().ContinueWith(t => {
					saveGame["line1"] = string.Empty;
					saveGame["GameName"] = gameName;
					saveGame["Scenario"] = scenarioID;
					saveGame["player1"] = p1Name;
					saveGame["player2"] = p2Name;
					saveGame["player3"] = p3Name;
					saveGame["player4"] = p4Name;
					saveGame["timeLimit"] = tLimit;
					saveGame["LastTurnTime"] = lastTurn;
					// A new game always begins on player 1's turn.
					saveGame["playerTurn"] = "1";
					saveGame["playerCount"] = pCount.ToString();
					
					saveGame.SaveAsync().ContinueWith(s => {
						if (s.IsFaulted || s.IsCanceled) {
							saveFail = true;
						} else {
							saveSuccess = true;
						}
					});
					
				});
			} else {

				//update the existing random game to include the username of this player; the second
				//save carries the update, so its result is the one reported.

				randomGame.SaveAsync().ContinueWith(t => {
					// The joining player is written into the player2 slot. Setting playerCount to
					// "2" stops the game from matching later random searches.
					randomGame["LastTurnTime"] = System.DateTime.UtcNow.ToString("yyyyMMddHHmmss");
					randomGame["player2"] = p1Name;
					randomGame["playerCount"] = "2";
					
					randomGame.SaveAsync().ContinueWith(s => {
						if (s.IsFaulted || s.IsCanceled) {
							saveFail = true;
						} else {
							saveSuccess = true;
						}
					});
					
				});

			}
			
		}
	}

	/// <summary>
	/// Queries for open games with playerCount "1" and the same time limit and scenario as this
	/// setup, then chooses one that this player did not create. Whether or not a game is chosen,
	/// player2OK ends true, so CheckGameStart proceeds; with foundRandom still false it creates a
	/// new open game. If the query fails, player2OK is set false.
	/// </summary>
	void FindRandomGame () {

		//find a game where pCount = 1, tlimit = same as this game, scenario id = same as this game.
		//username is the opposite of this player

		Debug.Log ("Finding a random game.");


		string _pickScenario = newGame.GetComponent<NewGame>().scenarioNo.ToString();
		string _timeLimit = turnTimeLimit.ToString();
		string _playerName = player1Name.text;

		ParseQuery<ParseObject> query1 = ParseObject.GetQuery("ArnhemSave")
			.WhereEqualTo("playerCount", "1")
			.WhereEqualTo("timeLimit", _timeLimit)
			.WhereEqualTo("Scenario", _pickScenario);
		query1.FindAsync().ContinueWith(t => {
			
			if (t.IsFaulted || t.IsCanceled) {
				player2OK = false;
				player2Cnt ++;;
			} else {
				IEnumerable<ParseObject> objects = t.Result;
				
				bool gameChosen = false;
				
				foreach (ParseObject obj in objects) {

					// gameChosen keeps the first qualifying row. Rows whose player1 is this player
					// are skipped, so a player is never matched against their own open game.
					if (!gameChosen && obj.Get<string>("player1") != _playerName && obj.Get<string>("timeLimit") == _timeLimit && obj.Get<string>("Scenario") == _pickScenario) {
						gameChosen = true;
						foundRandom = true;
						randomGame = obj;
					}

				}
				player2OK = true;
				player2Ret = true;
				player2Cnt ++;

				Debug.Log ("Finished looking for a random opponent. Found status = " + foundRandom);

			}
		});

	}
	
}
