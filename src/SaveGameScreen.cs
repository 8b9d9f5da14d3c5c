/*
 * Shows summaries of local save slots, and starts an online game from a comma-separated save line.
 * On mobile platforms slots are read from PlayerPrefs; on other platforms they are read from files
 * under "Save/". GetOnlineDetails shows a splash and fires four Parse queries against
 * "ArnhemSave", one for each player column that may hold the local online name. Their callbacks
 * only set the results fields, gotOnlineCount and failedOnlineCheck. ParseOnlineResults reads the
 * date and turn from a save line, may swap in a matching local copy, then hands the line to
 * startGame. startGame configures NewGame, Settings, MissionControl and the UI. ResignGame reports
 * its outcome through saveReturn and saveOK.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using Parse;


public class SaveGameScreen : MonoBehaviour {
	
	// Public Variables
	public GameObject missionControl;
	public GameObject commandBar;
	public GameObject lorreDorMP;
	public GameObject newGameScreen;
	public GameObject gameSettings;
	public GameObject gameSettingsCanvas;
	public GameObject serverStatus;
	public GameObject gameHelp;
	public GameObject confirmBox;
	public GUITexture saveScreen;
	public GUIText saveTitle;
	public GUIText saveGameSlot;
	public GUIText saveGameDesc;
	public GUIText saveGameDate;
	public GUIText saveGamePlayer;
	public GUIText turnTimeLeft;
	public GUITexture[] saveGameSelector;
	public GUITexture[] resignFlag;
	public GUITexture saveGameOKButton;
	public GUITexture saveGameCancelButton;
	public GUITexture saveGameOnlineButton;
	public int chosenFile;
	public Texture onlineDisabled;
	public Texture onlineEnabled;
	public GameObject onlineStatus;
	public GameObject splashScreen;

	// Private Variables
	private bool loadGame;
	public bool onlineOn;
	private bool gettingOnline;
	private bool failedOnlineCheck;
	private bool gotOnlineOK;
	private int gotOnlineCount;
	private int storeScenario;
	private int playerNoScenario;
	private int nextPlayer;
	private int saveDay;
	private int saveHour;
	private int lineCount;
	private int resignGameNo;
	private bool saveReturn;
	private bool runningSave;
	private bool saveOK;
	private bool[] lineEnabled = new bool[5];
	public string _player1 = string.Empty;
	public string _player2 = string.Empty;
	public string _player3 = string.Empty;
	public string _player4 = string.Empty;
	private string lineContent = string.Empty;
	private string player1 = string.Empty;
	private string player2 = string.Empty;
	private string player3 = string.Empty;
	private string player4 = string.Empty;
	private ParseObject[] loadedSaves = new ParseObject[5];
	public int gameId;
	public int turn;
	private IEnumerable<ParseObject> results0;
	private IEnumerable<ParseObject> results1;
	private IEnumerable<ParseObject> results2;
	private IEnumerable<ParseObject> results3;
	private IEnumerable<ParseObject> results4;

	
	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Fills the slot labels from the part of the save's first line before any '*'. Field 1 is
	/// split on '-' into a description, a bracketed part and a player, and field 2 is the date. For
	/// example, "a,Desc-Easy-Bob,date" shows "Desc(Easy)" with player "Bob". Fewer than three comma
	/// fields or three dash parts throws IndexOutOfRangeException.
	/// </summary>
	private void GetFileDetails (string _filename, int _fileindex) {

		string textVals = string.Empty;
		// iPhone and Android keep saves in PlayerPrefs under the slot name; every other platform
		// reads a file.
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			textVals = ReadiPhoneFile(_filename);
		} else if (Application.platform != RuntimePlatform.Android) {
			textVals = ReadWindowsFile(_filename);
		}
		
		// An empty string means no file or key was found, so the slot stays disabled and the
		// labels keep their old text.
		if (textVals != string.Empty) {
			Debug.Log ("Parsing " + textVals);
			string[] textData = textVals.Split (","[0]);
			string[] tempData = textData[1].Split ("-"[0]);
			saveGameDesc.text = tempData[0] + "(" + tempData[1].Trim () + ")";
			saveGameDate.text = textData[2];
			saveGamePlayer.text = tempData[2].Trim ();
			lineEnabled[_fileindex] = true;



			// A chosenFile of 0 means nothing is chosen yet, so the first slot found with data
			// becomes the selection.
			if (chosenFile == 0) {
				chosenFile = _fileindex;
				PickSelector(chosenFile);
			}

		}
		
	}

	/// <summary>
	/// A player may sit in any of four seats, so one query per seat column is needed, each matching
	/// the same online name.
	/// </summary>
	private void GetOnlineDetails () {

		splashScreen.GetComponent <SplashScreen>().splashDesc.text = "Getting online games...";
		splashScreen.GetComponent <SplashScreen>().pauseOn = false;
		splashScreen.GetComponent <SplashScreen>().splashTotal = 0;
		splashScreen.GetComponent <SplashScreen>().StartSplash();


		ParseQuery<ParseObject> query1 = ParseObject.GetQuery("ArnhemSave")
			.WhereEqualTo("player1", onlineStatus.GetComponent <OnlineStatus>().onlineName.GetComponent <GUIText>().text);
		ParseQuery<ParseObject> query2 = ParseObject.GetQuery("ArnhemSave")
			.WhereEqualTo("player2", onlineStatus.GetComponent <OnlineStatus>().onlineName.GetComponent <GUIText>().text);
		ParseQuery<ParseObject> query3 = ParseObject.GetQuery("ArnhemSave")
			.WhereEqualTo("player3", onlineStatus.GetComponent <OnlineStatus>().onlineName.GetComponent <GUIText>().text);
		ParseQuery<ParseObject> query4 = ParseObject.GetQuery("ArnhemSave")
			.WhereEqualTo("player4", onlineStatus.GetComponent <OnlineStatus>().onlineName.GetComponent <GUIText>().text);
		

		// The counter and the failure flag are reset before any query starts, because the
		// callbacks increment the counter as soon as they finish.
		gotOnlineCount = 0;
		failedOnlineCheck = false;
		RunQuery(query1, 1);
		RunQuery(query2, 2);
		RunQuery(query3, 3);
		RunQuery(query4, 4);
	}

	/// <summary>
	/// The continuation runs on a worker thread, so it only sets fields and touches no Unity
	/// objects. Every query raises gotOnlineCount by one, atomically since the four may answer at
	/// once, so a count of 4 means all have answered.
	/// </summary>
	private void RunQuery (ParseQuery<ParseObject> _query, int _runNo) {
		_query.FindAsync().ContinueWith(t => {
			if (t.IsFaulted || t.IsCanceled) {
				// Something went wrong...
				failedOnlineCheck = true;
				System.Threading.Interlocked.Increment(ref gotOnlineCount);
			} else {
				// results0 is shared by all four callbacks, so each numbered field takes its
				// query's own result.
				results0 = t.Result;
				switch (_runNo) {
				case 1 : results1 = t.Result; break;
				case 2 : results2 = t.Result; break;
				case 3 : results3 = t.Result; break;
				case 4 : results4 = t.Result; break;
				}
				System.Threading.Interlocked.Increment(ref gotOnlineCount);
			}
		});
	}

	/// <summary>
	/// "X" stands for a game with no save yet, and it becomes an empty line. In a save line, fields
	/// 6, 7 and 8 are the day, month and hour, and field 12 is the turn. Minutes are always "00".
	/// With no line, the date defaults to day 17, month 9, 14:00, and the turn stays -1.
	/// </summary>
	public void ParseOnlineResults (string scenarioNo, string result) {

		Debug.Log ("Parsing online results");
		if (result == "X") {
			result = string.Empty;
		}
		string[] textVals = result.Split ("*"[0]);
		string[] textData = textVals[0].Split (","[0]);
		storeScenario = int.Parse (scenarioNo);
		playerNoScenario = 2;
		string f_day = string.Empty;
		string f_month = string.Empty;
		string f_hour = string.Empty;
		string f_minute = string.Empty;
		int f_turn = -1;
		lineContent = result;

		Debug.Log ("Result is " + result);

		if (result != string.Empty) {
			string[] textData1 = result.Split (","[0]);
			f_day = textData1[6];
			f_month = textData1[7];
			f_hour = textData1[8];
			f_minute = "00";
			f_turn = int.Parse (textData1[12]);
		} else {
			f_day = "17";
			f_month = "9";
			f_hour = "14";
			f_minute = "00";
		}
		// The date must be on MissionControl before SetScenarioText runs below.
		missionControl.GetComponent<MissionControl>().dateDay = int.Parse (f_day);
		missionControl.GetComponent<MissionControl>().dateMonth = int.Parse (f_month);
		missionControl.GetComponent<MissionControl>().timeHour = int.Parse (f_hour);
		missionControl.GetComponent<MissionControl>().timeMinute = int.Parse (f_minute);
		int tempDay = 36;
		int tempHour = 36;
		tempDay = missionControl.GetComponent<MissionControl>().dateDay;
		tempHour = missionControl.GetComponent<MissionControl>().timeHour;
		// Set up game to reflect loaded details
		newGameScreen.GetComponent<NewGame>().scenarioNo = int.Parse (scenarioNo);
		newGameScreen.GetComponent<NewGame>().SetScenarioText();
		tempDay = missionControl.GetComponent<MissionControl>().dateDay;
		tempHour = missionControl.GetComponent<MissionControl>().timeHour;
		saveHour = tempHour;
		gameSettings.GetComponent<Settings>().gameId = gameId;

		// A local copy is stored in PlayerPrefs under "OnlineArnhem" plus gameId. It replaces the
		// server line only when day, month, hour and turn all match. For example, a server line at
		// day 18, hour 10, turn 5 and a local copy with the same values makes startGame receive
		// the local line. Minutes are not compared.
		string offlineCopy = "OnlineArnhem" + gameId.ToString ();
		Debug.Log ("Online copy: game hour is " + f_hour);
		if (PlayerPrefs.HasKey (offlineCopy)) {
			string offlineResult = PlayerPrefs.GetString (offlineCopy);
			string[] offDetails1 = offlineResult.Split (","[0]);
			string f_day1 = offDetails1[6];
			string f_month1 = offDetails1 [7];
			string f_hour1 = offDetails1 [8];
			int f_turn1 = int.Parse (offDetails1 [12]);
			Debug.Log ("Local copy: game hour is " + f_hour1);
			if (f_day1 == f_day && f_month1 == f_month && f_hour1 == f_hour && f_turn == f_turn1) {
				Debug.Log ("Using local copy");
				result = offlineResult;
			}
		}

		// storeScenario already holds the parsed scenarioNo.
		startGame (storeScenario, result);
	}

	/// <summary>
	/// The player count is fixed at two. An empty line builds a fresh game through StartGameSetup;
	/// otherwise Settings.parseLine restores the game from the line.
	/// </summary>
	void startGame (int _scenarioNo, string _result) {

		missionControl.GetComponent<MissionControl>().scenarioNo = _scenarioNo;
		newGameScreen.GetComponent<NewGame>().scenarioNo = _scenarioNo;
		newGameScreen.GetComponent<NewGame>().noPlayers = 2;

		if (_result == string.Empty) {
			// Setup New Game
			newGameScreen.GetComponent<NewGame>().StartGameSetup();
		} else {
			// Setup Game from result
			gameSettings.GetComponent<Settings>().parseLine (_result);
		}

		// A positive saveDay overrides the date and hour that the setup just applied.
		if (saveDay > 0) {
			missionControl.GetComponent<MissionControl>().dateDay = saveDay;
			missionControl.GetComponent<MissionControl>().timeHour = saveHour;
		}

		// Setup map and unit details based on Scenario and Difficulty
		newGameScreen.GetComponent<NewGame>().SetScenarioText();
		missionControl.GetComponent<MissionControl>().gameObject.GetComponent<AudioSource>().Stop();

		// Resets the settings window to state 0 before play resumes.
		missionControl.GetComponent<MissionControl>().settingsWindow.GetComponent<Settings>().screenState = 0;
		
		//Refresh unitlist for new game
		missionControl.GetComponent<MissionControl>().unitControl.GetComponent<UnitControl>().RefreshUnitList();
		missionControl.GetComponent<MissionControl>().DisplayTurnBox();
		missionControl.GetComponent<MissionControl>().RefreshUnitDisplay();
		// Marks the map usable and the game as online, then swaps the multiplayer menu for the
		// command bar.
		missionControl.GetComponent<MissionControl>().mapEnabled = true;
		missionControl.GetComponent<MissionControl>().onlineGame = true;
		lorreDorMP.SetActive(false);
		commandBar.SetActive(true);

		// Reapplies the stored NATO symbol choice so that units shown after setup match the
		// setting.
		if (gameSettingsCanvas.GetComponent<GameSettings>().natoOn) {
			gameSettingsCanvas.GetComponent<GameSettings>().NatoOn();
			Debug.Log ("NATO on");
		} else {
			gameSettingsCanvas.GetComponent<GameSettings>().NatoOff();
			Debug.Log ("NATO off");
		}
	}

	/// <summary>
	/// The path is relative to the working directory. Only the first line is read, and only its
	/// text before the first '*' is returned. An empty file makes ReadLine return null, and the
	/// Split then throws.
	/// </summary>
	private string ReadWindowsFile (string _thisFile) {
		string _fileName = "Save/" + _thisFile;
		if (File.Exists (_fileName)) {
			StreamReader sr = File.OpenText (_fileName);
			string result = sr.ReadLine ();
			sr.Close ();
			string[] textVals = result.Split ("*"[0]);
			return textVals[0];
		}
		return string.Empty;
	}

	/// <summary>
	/// The file name is used directly as the PlayerPrefs key, and the same '*' cut applies as for
	/// files.
	/// </summary>
	private string ReadiPhoneFile (string _thisFile) {
		if (PlayerPrefs.HasKey (_thisFile)) {
			string result = PlayerPrefs.GetString (_thisFile);
			string[] textVals = result.Split ("*"[0]);
			return textVals[0];
		}
		return string.Empty;
	}

	private void PickSelector (int _chosenOne) {
	}

	/// <summary>
	/// Maps a player number to a side slot from 0 to 3 and sets alliedTurn. Slot 3 is the only
	/// non-allied slot. With 3 players, player 2 gives slot 2 and an allied turn, and player 3
	/// gives slot 3, which is not allied. With 2 players, any number except 1 gives slot 3. Counts
	/// other than 2 to 4, and unknown numbers in a 4-player game, give slot 0.
	/// </summary>
	private int CalcNextPlayer (int _playerNo, int _playerCount) {
		int sideSlot = 0;
		if (_playerCount == 2) {
			if (_playerNo == 1) {
				sideSlot = 0;
			} else {
				sideSlot = 3;
			}
		} else if (_playerCount == 3) {
			if (_playerNo == 1) {
				sideSlot = 0;
			} else if (_playerNo == 2) {
				sideSlot = 2;
			} else {
				sideSlot = 3;
			}
		} else if (_playerCount == 4) {
			if (_playerNo == 1) {
				sideSlot = 0;
			} else if (_playerNo == 2) {
				sideSlot = 1;
			} else if (_playerNo == 3) {
				sideSlot = 2;
			} else if (_playerNo == 4) {
				sideSlot = 3;
			}
		}
		if (sideSlot == 3) {
			missionControl.GetComponent<MissionControl>().alliedTurn = false;
		} else {
			missionControl.GetComponent<MissionControl>().alliedTurn = true;
		}
		return sideSlot;
	}

	/// <summary>
	/// Opens the confirm box as question 2 and stores the game number, so the answer can later be
	/// applied to the right save.
	/// </summary>
	private void CheckResign (int gameNo) {
		confirmBox.GetComponent<ConfirmBox>().EnableBox();
		confirmBox.GetComponent<ConfirmBox>().questionNo = 2;
		confirmBox.GetComponent<ConfirmBox>().splashDescription1.text = "Are you sure you want to";
		confirmBox.GetComponent<ConfirmBox>().splashDescription2.text = "resign from the game?";
		resignGameNo = gameNo;
	}

	/// <summary>
	/// Clears the confirm answer and the save flags, then empties every seat whose name equals the
	/// local online name. loadedSaves[gameNo] must already hold a loaded object, and gameNo must be
	/// from 0 to 4.
	/// </summary>
	private void ResignGame (int gameNo) {
		confirmBox.GetComponent<ConfirmBox>().returnYes = false;
		saveReturn = false;
		runningSave = true;
		saveOK = false;
		string myself = onlineStatus.GetComponent <OnlineStatus>().onlineName.text;
		
		string p1 = loadedSaves[gameNo].Get<string>("player1");
		string p2 = loadedSaves[gameNo].Get<string>("player2");
		string p3 = loadedSaves[gameNo].Get<string>("player3");
		string p4 = loadedSaves[gameNo].Get<string>("player4");
		if (p1 == myself) {
			p1 = string.Empty;
		}
		if (p2 == myself) {
			p2 = string.Empty;
		}
		if (p3 == myself) {
			p3 = string.Empty;
		}
		if (p4 == myself) {
			p4 = string.Empty;
		}
		Debug.Log ("Writing players " + p1+"/"+p2+"/"+p3+"/"+p4);
		// The first save sends the object unchanged. The seat changes are written inside its
		// continuation and sent by a second save, whose result saveOK reports.
		loadedSaves[gameNo].SaveAsync().ContinueWith(t => {
			// The last-turn time is stamped in UTC as a 14-digit yyyyMMddHHmmss string.
			loadedSaves[gameNo]["LastTurnTime"] = DateTime.UtcNow.ToString(("yyyyMMddHHmmss"));
			loadedSaves[gameNo]["player1"] = p1;
			loadedSaves[gameNo]["player2"] = p2;
			loadedSaves[gameNo]["player3"] = p3;
			loadedSaves[gameNo]["player4"] = p4;
			
			
			loadedSaves[gameNo].SaveAsync().ContinueWith(s => {
				if (s.IsFaulted || s.IsCanceled) {
					// Something went wrong...
					Debug.Log ("Something went wrong...");
					saveReturn = true;
				} else {
					// Everything went ok...
					Debug.Log ("Save done.");
					saveOK = true;
					saveReturn = true;
				}
			});
		});
	}

}
