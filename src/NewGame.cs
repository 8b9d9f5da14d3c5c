/*
 * Runs the new-game window. It holds the chosen scenario, player count and side, and sets the
 * button textures to match them. For the chosen scenario it fills in the title, description and
 * victory text, and passes the scenario's end hour and day to MissionControl. StartGameSetup hands
 * these choices to MissionControl and UnitControl for an offline game. ColourScenarioButton and
 * CheckOnlineButton rebuild the button states from the current field values.
 */
using UnityEngine;
using System.Collections;

public class NewGame : MonoBehaviour {
	
	public GameObject missionControl;
    public GameObject saveGameScreen;
	public GameObject newGameWindow;
	public GameObject tutorial;
	public GameObject gameSettings;
	public GUITexture player1Button;
	public GUITexture player2Button;
	public GUITexture player3Button;
	public GUITexture player4Button;
	public GUITexture playerAlliesButton;
	public GUITexture playerAxisButton;
	/// <summary>
	/// Indexed by scenario number. ColourScenarioButton needs scenarioMap, scenarioOn and
	/// scenarioOff to have at least as many entries as this array.
	/// </summary>
	public GUITexture[] scenarioButton;
	public GUITexture startGameButton;
	public GUITexture cancelButton;
	public GUITexture[] scenarioMap;
	public GUIText noPlayersText;
	public GUIText playerSideText;
	public GUIText scenarioTitle;
	/// <summary>
	/// Needs at least three entries, because SetScenarioText writes indices 0 to 2.
	/// </summary>
	public GUIText[] scenarioDesc;
	public GUIText victoryTitle;
	public GUIText victoryText;
	public Texture player1On;
	public Texture player2On;
	public Texture player3On;
	public Texture player4On;
	public Texture playerAlliesOn;
	public Texture playerAxisOn;
	public Texture[] scenarioOn;
	public Texture player1Off;
	public Texture player2Off;
	public Texture player3Off;
	public Texture player4Off;
	public Texture playerAlliesOff;
	public Texture playerAxisOff;
	public Texture[] scenarioOff;
	/// <summary>
	/// True when the human plays the Allies; StartGameSetup passes the opposite value as
	/// computerAllies.
	/// </summary>
	public bool allies = true;
	/// <summary>
	/// Ranges from 1 to 4, and ColourScenarioButton cuts it to 2 for any scenario numbered below
	/// MarketGarden.
	/// </summary>
	public int noPlayers = 1;
	public GUIText onlineGameText;
	public GUITexture onlineGameTexture;
	public Texture onlineOnTexture;
	public Texture onlineOffTexture;
	public bool onlineGame;
	/// <summary>
	/// Values 0 to 3 match the cases in SetScenarioText. MultiplayerSetup reads this value for the
	/// saved Scenario column.
	/// </summary>
	public int scenarioNo;
	public GameObject splashScreen;
    public GameObject onlineStatus;
	public GameObject multiplayerScreen;
	public GameObject gameHelp;

	// Use this for initialization
	void Start () {
		noPlayers = 1;
		allies = true;
		playerAlliesButton.GetComponent<GUITexture>().texture = playerAlliesOn;
		playerAxisButton.GetComponent<GUITexture>().texture = playerAxisOff;
		scenarioNo = 0;
		onlineGame = false;
	}

	/// <summary>
	/// Copies the choices into MissionControl before calling DisplayTurnBox and SetupGame. It
	/// always marks the game as offline and sets the tutorial's newGame flag.
	/// </summary>
	public void StartGameSetup () {
		missionControl.GetComponent<MissionControl>().mapEnabled = true;
		missionControl.GetComponent<MissionControl>().scenarioNo = scenarioNo;
		missionControl.GetComponent<MissionControl>().playerCount = noPlayers;
		missionControl.GetComponent<MissionControl>().computerAllies = !allies;
		
		missionControl.GetComponent<MissionControl>().DisplayTurnBox();
		missionControl.GetComponent<MissionControl>().GetComponent<AudioSource>().Stop();
		missionControl.GetComponent<MissionControl>().unitControl.GetComponent<UnitControl>().SetupGame();
		
		tutorial.GetComponent<SetTutorial>().newGame = true;
		missionControl.GetComponent<MissionControl>().onlineGame = false; 
	}

	/// <summary>
	/// Lights the selected scenario's button and shows only its map, then hides the player 3 and 4
	/// buttons unless the scenario is MarketGarden.
	/// </summary>
	void ColourScenarioButton () {
		int i=0;
		foreach (GUITexture b in scenarioButton) {
			if (scenarioNo==i) {
				b.GetComponent<GUITexture>().texture = scenarioOn[i];
				scenarioMap[i].GetComponent<GUITexture>().enabled = true;
			} else {
				b.GetComponent<GUITexture>().texture = scenarioOff[i];
				scenarioMap[i].GetComponent<GUITexture>().enabled = false;
			}
			i++;
		}

		player3Button.GetComponent<GUITexture>().enabled = false;
		player4Button.GetComponent<GUITexture>().enabled = false;

		// For example, scenario 1 with noPlayers 4 falls back to 2 players, with only the player 2
		// button lit.
		if (scenarioNo<(int)Defines.Scenario.MarketGarden && noPlayers>2) {
			//only operation market garden allows more than two players, so uncolour the player 3 and 4 button and revert to two
			player3Button.GetComponent<GUITexture>().texture = player3Off;
			player4Button.GetComponent<GUITexture>().texture = player4Off;
			player2Button.GetComponent<GUITexture>().texture = player2On;
			noPlayers = 2;
		}

		if (scenarioNo==(int)Defines.Scenario.MarketGarden) {
			player3Button.GetComponent<GUITexture>().enabled = true;
			player4Button.GetComponent<GUITexture>().enabled = true;
		}

	}

	/// <summary>
	/// Only cases 0 to 3 set the end hour and day. The default case blanks the title and
	/// description but leaves victoryText and MissionControl's end time as they were.
	/// </summary>
	public void SetScenarioText () {

		switch (scenarioNo) {
		case 0:
			scenarioTitle.text = "Grave, September 17th 1944 (5 turns)";
			scenarioDesc[0].text = "Units from the 82nd Airborne Division have been dropped east of the";
			scenarioDesc[1].text = "Dutch town of Grave. Their mission is to capture the bridge in the town";
			scenarioDesc[2].text = "by midnight, ensuring that it's clear for the expected arrival of XXX Corps.";
			victoryText.text = "Allies need 400 points at 0400 hours on 18/09.";
			missionControl.GetComponent<MissionControl>().endHour = 4;
			missionControl.GetComponent<MissionControl>().endDay = 18;
			break;
		case 1:
			scenarioTitle.text = "Nijmegen, September 17th-20th 1944 (27 turns)";
			scenarioDesc[0].text = "Units from the 82nd Airborne Division have been dropped to the southeast";
			scenarioDesc[1].text = "of Nijmegen. Their mission is to capture and hold the bridge in the town";
			scenarioDesc[2].text = "by 1200 hours on September 20th, in advance of the arrival of XXX Corps.";
			victoryText.text = "Allies need 1000 points at 1200 hours on 20/09.";
			missionControl.GetComponent<MissionControl>().endHour = 12;
			missionControl.GetComponent<MissionControl>().endDay = 20;
			break;
		case 2:
			scenarioTitle.text = "Arnhem, September 17th-22nd 1944 (45 turns)";
			scenarioDesc[0].text = "1st Airborne Division has been dropped to the west of the Dutch town";
			scenarioDesc[1].text = "of Arnhem. Their initial goal is to take the bridge in the town. Then it";
			scenarioDesc[2].text = "needs to be held until midday on September 22nd.";
			victoryText.text = "Allies need 4000 points at 1200 hours on 22/09.";
			missionControl.GetComponent<MissionControl>().endHour = 12;
			missionControl.GetComponent<MissionControl>().endDay = 22;
			break;
		case 3:
			scenarioTitle.text = "Operation Market Garden, September 17th-24th 1944 (63 turns)";
			scenarioDesc[0].text = "1st Airborne Division has been dropped to the west of Arnhem. 82nd Airborne";
			scenarioDesc[1].text = "Division has been dropped south and East of Nijmegen and Grave. Capture the";
			scenarioDesc[2].text = "bridges and drive XXX Corps up into Arnhem by midday on September 24th.";
			victoryText.text = "Allies need 5500 points at 1200 hours on 24/09.";
			missionControl.GetComponent<MissionControl>().endHour = 12;
			missionControl.GetComponent<MissionControl>().endDay = 24;
			break;
		default:
			scenarioTitle.text = string.Empty;
			scenarioDesc[0].text = string.Empty;
			scenarioDesc[1].text = string.Empty;
			scenarioDesc[2].text = string.Empty;
			break;
		}
	}
	
	/// <summary>
	/// A coroutine that shows "Not connected." on the splash for two seconds and then hides it.
	/// </summary>
	System.Collections.IEnumerator DisplayNoUser() {
		splashScreen.GetComponent<SplashScreen>().splashTotal = 0f;
		splashScreen.GetComponent<SplashScreen>().splashDesc.text = "Not connected.";
		splashScreen.GetComponent<SplashScreen>().StartSplash();
		yield return new WaitForSeconds(2f);
		splashScreen.GetComponent<SplashScreen>().StopSplash();
	}
	
	/// <summary>
	/// The online toggle appears only when OnlineStatus reports resStatus and more than one player
	/// is chosen, and the side buttons are hidden while it shows. The toggle's texture follows
	/// onlineGame whether or not the toggle is visible.
	/// </summary>
	void CheckOnlineButton () {
		if (onlineStatus.GetComponent<OnlineStatus>().resStatus && noPlayers>1) {
			onlineGameText.GetComponent<GUIText>().enabled = true;
			onlineGameTexture.GetComponent<GUITexture>().enabled = true;
			playerSideText.GetComponent<GUIText>().enabled = false;
			playerAxisButton.GetComponent<GUITexture>().enabled = false;
			playerAlliesButton.GetComponent<GUITexture>().enabled = false;
		} else {
			onlineGameText.GetComponent<GUIText>().enabled = false;
			onlineGameTexture.GetComponent<GUITexture>().enabled = false;
			playerSideText.GetComponent<GUIText>().enabled = true;
			playerAxisButton.GetComponent<GUITexture>().enabled = true;
			playerAlliesButton.GetComponent<GUITexture>().enabled = true;
		}

		if (onlineGame) {
			onlineGameTexture.texture = onlineOnTexture;
		} else {
			onlineGameTexture.texture = onlineOffTexture;
		}
	}
}
