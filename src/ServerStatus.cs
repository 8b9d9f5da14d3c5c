/*
 * Writes a game's shared save to a Parse server and reports the result on a splash screen.
 * WriteSave reads the player slots from the save screen and moves the stored turn to the next
 * occupied slot. It then either saves or deletes the ParseObject. The save and delete
 * continuations only set flags. Update turns those flags into splash screen changes, so "Saving
 * Game" appears on the frame after WriteSave and the result appears once the server replies.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using Parse;

public class ServerStatus : MonoBehaviour
{
	public string returnLine;
	/// <summary>
	/// Remote save record that WriteSave reads and writes. It must already hold playerTurn,
	/// playerCount and player1 to player4, since WriteSave parses and compares those fields
	/// directly.
	/// </summary>
	public ParseObject saveGame;
	public GameObject missionControl;
	public GameObject splashScreen;
	public GameObject saveScreen;
	public GameObject onlineStatus;

	/// <summary>
	/// Raised by WriteSave so that the next Update opens the non-pausing "Saving Game" splash.
	/// </summary>
	bool startUp = false;
	// Set last by the save callbacks, after runOK, so Update never sees it before the result.
	volatile bool shutDown = false;
	bool runOK = false;

	void Update ()
	{
		if (startUp) {
			splashScreen.GetComponent<SplashScreen> ().splashDesc.text = "Saving Game";
			splashScreen.GetComponent<SplashScreen> ().pauseOn = false;
			splashScreen.GetComponent<SplashScreen> ().splashTotal = 0;
			splashScreen.GetComponent<SplashScreen> ().StartSplash ();
			startUp = false;
		}

		// The result splash uses pauseOn true, unlike the progress splash. Both flags are then
		// cleared so that each result is shown once.
		if (shutDown) {
			splashScreen.GetComponent<SplashScreen> ().StopSplash ();
			if (runOK) {
				splashScreen.GetComponent<SplashScreen> ().splashDesc.text = "Game saved ok";
			} else {
				splashScreen.GetComponent<SplashScreen> ().splashDesc.text = "Game save failed";
			}
			splashScreen.GetComponent<SplashScreen> ().pauseOn = true;
			splashScreen.GetComponent<SplashScreen> ().splashTotal = 0;
			splashScreen.GetComponent<SplashScreen> ().StartSplash ();
			shutDown = false;
			runOK = false;
		}

	}

	public void WriteSave (string saveLine)
	{
		string p1 = saveScreen.GetComponent<SaveGameScreen> ()._player1;
		string p2 = saveScreen.GetComponent<SaveGameScreen> ()._player2;
		string p3 = saveScreen.GetComponent<SaveGameScreen> ()._player3;
		string p4 = saveScreen.GetComponent<SaveGameScreen> ()._player4;
		string playerName = onlineStatus.GetComponent<OnlineStatus> ().onlineName.text.ToString ();

		startUp = true;
		shutDown = false;
		runOK = false;

		// Steps from the stored turn to the next slot, wrapping after playerCount and skipping
		// slots with an empty name. Example: playerTurn 2, playerCount 3, player3 empty and
		// player1 set gives 3 (skipped), then 1.
		int currentPlayer = int.Parse (saveGame ["playerTurn"].ToString ());
		int playerCount = int.Parse (saveGame ["playerCount"].ToString ());
		bool foundPlayer = false;

		while (foundPlayer == false) {
			currentPlayer++;
			if (currentPlayer > playerCount) {
				currentPlayer = 1;
			}
			switch (currentPlayer) {
			case 1:
				if (saveGame.Get<string> ("player1") != string.Empty) {
					foundPlayer = true;
				}
				break;
			case 2:
				if (saveGame.Get<string> ("player2") != string.Empty) {
					foundPlayer = true;
				}
				break;
			case 3:
				if (saveGame.Get<string> ("player3") != string.Empty) {
					foundPlayer = true;
				}
				break;
			case 4:
				if (saveGame.Get<string> ("player4") != string.Empty) {
					foundPlayer = true;
				}
				break;
			}
		}

		// Game over so remove current player from list
		if (missionControl.GetComponent<MissionControl> ().gameOver) {
			// Stored as playerTurn, so once the game is over the turn points at no slot.
			currentPlayer = -1;

			if (p1 == playerName) {
				p1 = string.Empty;
			}
			if (p2 == playerName) {
				p2 = string.Empty;
			}
			if (p3 == playerName) {
				p3 = string.Empty;
			}
			if (p4 == playerName) {
				p4 = string.Empty;
			}
		}
				
		// With no name left in any slot, the server record is deleted instead of saved.
		if (p1 == string.Empty && p2 == string.Empty && p3 == string.Empty && p4 == string.Empty) {
			DeleteGame ();
		} else {
			SaveGame (currentPlayer, saveLine, p1, p2, p3, p4);
		}

	}

	void SaveGame (int _currentPlayer, string _saveLine, string _p1, string _p2, string _p3, string _p4)
	{
		Debug.Log ("Writing save to server for player " + _currentPlayer);

		saveGame ["line1"] = _saveLine;
		saveGame ["playerTurn"] = _currentPlayer.ToString ();
		// UTC time in a fixed-width digit format, so later turns compare greater as plain strings.
		saveGame ["LastTurnTime"] = System.DateTime.UtcNow.ToString ("yyyyMMddHHmmss");
		saveGame ["player1"] = _p1;
		saveGame ["player2"] = _p2;
		saveGame ["player3"] = _p3;
		saveGame ["player4"] = _p4;

		// The continuation may run off Unity's main thread, so it only sets flags and leaves the
		// splash to Update. runOK is written before shutDown.
		saveGame.SaveAsync ().ContinueWith (t => {
			if (t.IsFaulted || t.IsCanceled) {
				// A cancelled save has no exception, and only a ParseException has a code.
				if (t.Exception != null) {
					foreach (var e in t.Exception.InnerExceptions) {
						ParseException exception = e as ParseException;
						Debug.Log ("Error message " + e.Message.ToString ());
						Debug.Log ("Error code: " + exception?.Code); 
					}
				}
				Debug.Log ("Something went wrong...");
				runOK = false;
				shutDown = true;
			} else {
				Debug.Log ("Save done.");
				runOK = true;
				shutDown = true;
			}
		});
	}

	void DeleteGame ()
	{
		Debug.Log ("Deleting save game on server");
		saveGame.DeleteAsync ().ContinueWith (t => {
			if (t.IsFaulted || t.IsCanceled) {
				Debug.Log ("Something went wrong...");
				shutDown = true;
			} else {
				Debug.Log ("Save done.");
				// A successful delete also sets runOK, so Update reports it as "Game saved ok".
				runOK = true;
				shutDown = true;
			}
		});
	}

}
