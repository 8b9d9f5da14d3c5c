/*
 * Runs the new-game setup panel. The scenario buttons show a preview sprite at half its texture
 * size, store a scenario index from 0 to 3 and refresh the title and briefing, and the team and
 * player-count buttons write into the NewGame component before refreshing. setScenarioText copies
 * the index into NewGame, chooses the Allied or Axis briefing, and writes an end hour and end day
 * into MissionControl, so MissionControl ends up with the end time of the last scenario shown.
 * NextButton closes this panel, reapplies the NATO setting, opens the save screen and reads the
 * team and player count again from the toggles. UpdateScenarioText rebuilds the same text from
 * MissionControl's own scenario and turn, and leaves NewGame and the toggles alone.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewGameScreen : MonoBehaviour
{

	public GameObject missionControl;
	public GameObject newGame;
	public GameObject setSaveScreen;
	public GameObject gameSettings;
	public GameObject playerFrame;
	public Image scenarioImage;
	public Sprite graveSprite;
	public Sprite nijmegenSprite;
	public Sprite arnhemSprite;
	public Sprite marketGardenSprite;
	public Text scenarioTitle;
	public Text scenarioInfo;
	/// <summary>
	/// Element n selects n+1 players. NextButton and setScenarioText read indexes 0 to 3, so the
	/// array needs at least four entries.
	/// </summary>
	public Toggle[] playerToggle;
	/// <summary>
	/// Scenario index: 0 Grave, 1 Nijmegen, 2 Arnhem, 3 Market Garden. Any other value blanks the
	/// title and briefing and leaves the end time and toggles as they were.
	/// </summary>
	public int scenarioNo;
	public Toggle alliesToggle;


	void Start ()
	{
		// Start always resets the index to 0, whatever the inspector holds, and does not touch
		// scenarioImage, so the scene's starting sprite stays until a scenario button is pressed.
		scenarioNo = 0;
		setScenarioText ();
	}

	/// <summary>
	/// All four scenario handlers follow the same order: sprite, size, index, then text.
	/// setScenarioText reads scenarioNo, so the index must be set before the call.
	/// </summary>
	public void ScenarioGrave ()
	{
		scenarioImage.sprite = graveSprite;
		resizeSprite(scenarioImage, graveSprite);
		scenarioNo = 0;
		setScenarioText ();
	}

	public void ScenarioNijmegen ()
	{
		scenarioImage.sprite = nijmegenSprite;
		resizeSprite(scenarioImage, nijmegenSprite);
		scenarioNo = 1;
		setScenarioText ();
	}

	public void ScenarioArnhem ()
	{
		scenarioImage.sprite = arnhemSprite;
		resizeSprite(scenarioImage, arnhemSprite);
		scenarioNo = 2;
		setScenarioText ();
	}

	public void ScenarioMarketGarden ()
	{
		scenarioImage.sprite = marketGardenSprite;
		resizeSprite(scenarioImage, marketGardenSprite);
		scenarioNo = 3;
		setScenarioText ();
	}

	/// <summary>
	/// The team goes into NewGame before the refresh because setScenarioText reads NewGame.allies
	/// to pick the briefing.
	/// </summary>
	public void AlliesTeam()
	{
		newGame.GetComponent<NewGame>().allies = true;
		setScenarioText ();
	}

	public void AxisTeam()
	{
		newGame.GetComponent<NewGame>().allies = false;
		setScenarioText ();
	}

	/// <summary>
	/// Only the one-player count shows playerFrame. Counts 2 to 4 hide it.
	/// </summary>
	public void PlayerCount1()
	{
		newGame.GetComponent<NewGame>().noPlayers = 1;
		playerFrame.SetActive (true);
		setScenarioText ();
	}
	
	public void PlayerCount2()
	{
		newGame.GetComponent<NewGame>().noPlayers = 2;
		playerFrame.SetActive (false);
		setScenarioText ();
	}

	public void PlayerCount3()
	{
		newGame.GetComponent<NewGame>().noPlayers = 3;
		playerFrame.SetActive (false);
		setScenarioText ();
	}

	public void PlayerCount4()
	{
		newGame.GetComponent<NewGame>().noPlayers = 4;
		playerFrame.SetActive (false);
		setScenarioText ();
	}



	/// <summary>
	/// Pressed after setup. It runs RefreshSaveList on the save screen before it sets the team and
	/// player count.
	/// </summary>
	public void NextButton()
	{
		gameObject.SetActive (false);
		// Calls NatoOn or NatoOff according to the current natoOn flag, which reapplies the flag's
		// present state without changing it.
		if (gameSettings.GetComponent<GameSettings>().natoOn)
		{
			gameSettings.GetComponent<GameSettings>().NatoOn();
		}
		else
		{
			gameSettings.GetComponent<GameSettings>().NatoOff ();
		}

		setSaveScreen.SetActive (true);
		setSaveScreen.GetComponent<SetSaveGame>().RefreshSaveList();
		
		// The toggles decide the final team and player count here, overwriting whatever the team
		// and player-count buttons stored in NewGame.
		if (alliesToggle.isOn)
		{
			newGame.GetComponent<NewGame>().allies = true;
		}
		else
		{
			newGame.GetComponent<NewGame>().allies = false;
		}

		// The first toggle found on wins. If none of the four is on, noPlayers keeps its earlier
		// value.
		if (playerToggle[0].isOn)
		{
			newGame.GetComponent<NewGame>().noPlayers = 1;
		}
		else if (playerToggle[1].isOn)
		{
			newGame.GetComponent<NewGame>().noPlayers = 2;
		}
		else if (playerToggle[2].isOn)
		{
			newGame.GetComponent<NewGame>().noPlayers = 3;
		}
		else if (playerToggle[3].isOn)
		{
			newGame.GetComponent <NewGame>().noPlayers = 4;
		}
	}
	
	void resizeSprite(Image _image, Sprite _sprite)
	{
		// Halves the sprite's texture rect. For example, a region of 512 by 256 gives an image 256
		// by 128.
		_image.rectTransform.sizeDelta = new Vector2 (((_sprite.textureRect.width)/2), ((_sprite.textureRect.height)/2));
	}
	
	/// <summary>
	/// Refreshes the preview text and writes scenarioNo into NewGame. The Allied briefing appears
	/// only when the game is Allied or has more than one player and MissionControl.alliedTurn is
	/// true. For example, with noPlayers 2, allies false and alliedTurn true the Allied text is
	/// shown, while a one-player Axis game always gets the Axis text.
	/// </summary>
	void setScenarioText()
	{
		newGame.GetComponent <NewGame>().scenarioNo = scenarioNo;
		switch (scenarioNo)
		{
		
		case 0:
			scenarioTitle.text = ("Grave, September 17th 1944 (5 turns)");
			if (newGame.GetComponent<NewGame>().allies || newGame.GetComponent<NewGame>().noPlayers > 1)
			{
				if (missionControl.GetComponent<MissionControl>().alliedTurn)
				{
					scenarioInfo.text = ("Units from the 82nd Airborne Division have been dropped east of the Dutch town of Grave. Their mission is to capture the bridge in the town by midnight, ensuring that it's clear for the expected arrival of XXX Corps. Allies need 400 points at 0400 hours on 18/09.");
				}
				else
				{
					scenarioInfo.text = ("Units from the 82nd Airborne Division have been dropped east of the Dutch town of Grave. The Axis mission is to defend the bridge in the town until midnight, ensuring that it's held before the expected arrival of XXX Corps. Allies need 400 points at 0400 hours on 18/09.");
				}
			}
			else
			{
				scenarioInfo.text = ("Units from the 82nd Airborne Division have been dropped east of the Dutch town of Grave. The Axis mission is to defend the bridge in the town until midnight, ensuring that it's held before the expected arrival of XXX Corps. Allies need 400 points at 0400 hours on 18/09.");
			}
			// Just previewing a scenario writes its end hour and day into MissionControl, here
			// hour 4 on day 18.
			missionControl.GetComponent <MissionControl>().endHour = 4;
			missionControl.GetComponent <MissionControl>().endDay = 18;
			// Scenarios 0 to 2 allow at most two players. A selection of three or four moves to
			// the two-player toggle before those two toggles are hidden.
			if (playerToggle[2].isOn || playerToggle[3].isOn)
			{
				playerToggle[1].isOn = true;
			}
			playerToggle[2].gameObject.SetActive (false);
			playerToggle[3].gameObject.SetActive (false);
			break;
			
		case 1:
			scenarioTitle.text = ("Nijmegen, September 17th-20th 1944 (27 turns)");
			if (newGame.GetComponent<NewGame>().allies || newGame.GetComponent<NewGame>().noPlayers > 1)
			{
				if (missionControl.GetComponent<MissionControl>().alliedTurn)
				{
					scenarioInfo.text = ("Units from the 82nd Airborne Division have been dropped to the southeast of Nijmegen. Their mission is to capture and hold the bridge in the town by 1200 hours on September 20th, in advance of the arrival of XXX Corps. Allies need 1000 points at 1200 hours on 20/09.");
				}
				else
				{
					scenarioInfo.text = ("Units from the 82nd Airborne Division have been dropped to the southeast of Nijmegen. The Axis mission is to hold the bridge in the town until 1200 hours on September 20th, in advance of the arrival of XXX Corps. Allies need 1000 points at 1200 hours on 20/09.");
				}
			}
			else
			{
				scenarioInfo.text = ("Units from the 82nd Airborne Division have been dropped to the southeast of Nijmegen. The Axis mission is to hold the bridge in the town until 1200 hours on September 20th, in advance of the arrival of XXX Corps. Allies need 1000 points at 1200 hours on 20/09.");
			}
			// Nijmegen ends at hour 12 on day 20.
			missionControl.GetComponent <MissionControl>().endHour = 12;
			missionControl.GetComponent <MissionControl>().endDay = 20;			
			// Same two-player limit as Grave.
			if (playerToggle[2].isOn || playerToggle[3].isOn)
			{
				playerToggle[1].isOn = true;
			}
			playerToggle[2].gameObject.SetActive (false);
			playerToggle[3].gameObject.SetActive (false);
			break;

		case 2:
			scenarioTitle.text = ("Arnhem, September 17th-22nd 1944 (45 turns)");
			if (newGame.GetComponent<NewGame>().allies || newGame.GetComponent<NewGame>().noPlayers > 1)
			{
				if (missionControl.GetComponent<MissionControl>().alliedTurn)
				{
					scenarioInfo.text = ("1st Airborne Division has been dropped to the west of the Dutch town of Arnhem. Their initial goal is to take the bridge in the town. Then it needs to be held until midday on September 22nd. Allies need 4000 points at 1200 hours on 22/09.");
				}
				else
				{
					scenarioInfo.text = ("1st Airborne Division has been dropped to the west of the Dutch town of Arnhem. The Axis side must hold the bridge in the town until midday on September 22nd. Allies need 4000 points at 1200 hours on 22/09.");
				}
			}
			else
			{
				scenarioInfo.text = ("1st Airborne Division has been dropped to the west of the Dutch town of Arnhem. The Axis side must hold the bridge in the town until midday on September 22nd. Allies need 4000 points at 1200 hours on 22/09.");
			}
			// Arnhem ends at hour 12 on day 22.
			missionControl.GetComponent <MissionControl>().endHour = 12;
			missionControl.GetComponent <MissionControl>().endDay = 22;
			// Same two-player limit as Grave.
			if (playerToggle[2].isOn || playerToggle[3].isOn)
			{
				playerToggle[1].isOn = true;
			}
			playerToggle[2].gameObject.SetActive (false);
			playerToggle[3].gameObject.SetActive (false);
			break;

		case 3:


			scenarioTitle.text = ("Operation Market Garden, September 17th-24th 1944 (63 turns)");
			if (newGame.GetComponent<NewGame>().allies || newGame.GetComponent<NewGame>().noPlayers > 1)
			{
				if (missionControl.GetComponent<MissionControl>().alliedTurn)
				{
					scenarioInfo.text = ("1st Airborne Division has been dropped to the west of Arnhem. 82nd Airborne Division has been dropped south and East of Nijmegen and Grave. Capture the bridges and drive XXX Corps up into Arnhem by midday on September 22nd. Allies need 5500 points at 1200 hours on 24/09.");
				}
				else
				{
					scenarioInfo.text = ("1st Airborne Division has been dropped to the west of Arnhem. 82nd Airborne Division has been dropped south and East of Nijmegen and Grave. The Axis must hold as many bridges as possible and hinder XXX Corps arrival into Arnhem. Allies need 5500 points at 1200 hours on 24/09.");
				}
			}
			else
			{
				scenarioInfo.text = ("1st Airborne Division has been dropped to the west of Arnhem. 82nd Airborne Division has been dropped south and East of Nijmegen and Grave. The Axis must hold as many bridges as possible and hinder XXX Corps arrival into Arnhem. Allies need 5500 points at 1200 hours on 24/09.");
			}
			// Market Garden ends at hour 12 on day 24.
			missionControl.GetComponent <MissionControl>().endHour = 12;
			missionControl.GetComponent <MissionControl>().endDay = 24;
			// Market Garden is the only scenario that shows the three- and four-player toggles
			// again. It changes no selection, so a two-player choice made under another scenario
			// stays.
			playerToggle[2].gameObject.SetActive (true);
			playerToggle[3].gameObject.SetActive (true);
			break;
		
		// Out-of-range indexes blank both texts but leave the end time and player toggles as they
		// were.
		default:
			scenarioTitle.text = (string.Empty);
			scenarioInfo.text = (string.Empty);
			break;
		}
	}

	/// <summary>
	/// Takes the index from MissionControl and overwrites this screen's scenarioNo with it. It
	/// picks the briefing only from alliedTurn and ignores NewGame's team and player count. It sets
	/// the same end hour and day as setScenarioText but does not update NewGame.scenarioNo or the
	/// player toggles.
	/// </summary>
	public void UpdateScenarioText ()
	{
		scenarioNo = missionControl.GetComponent <MissionControl>().scenarioNo;
		// True selects the Allied briefing and false the Axis one.
		bool alliedBriefing = missionControl.GetComponent <MissionControl>().alliedTurn;
		switch (scenarioNo)
		{
			
		case 0:
			scenarioTitle.text = ("Grave, September 17th 1944 (5 turns)");
			if (alliedBriefing)
			{
				scenarioInfo.text = ("Units from the 82nd Airborne Division have been dropped east of the Dutch town of Grave. Their mission is to capture the bridge in the town by midnight, ensuring that it's clear for the expected arrival of XXX Corps. Allies need 400 points at 0400 hours on 18/09.");
			}
			else
			{
				scenarioInfo.text = ("Units from the 82nd Airborne Division have been dropped east of the Dutch town of Grave. The Axis mission is to defend the bridge in the town until midnight, ensuring that it's held before the expected arrival of XXX Corps. Allies need 400 points at 0400 hours on 18/09.");
			}
			
			missionControl.GetComponent <MissionControl>().endHour = 4;
			missionControl.GetComponent <MissionControl>().endDay = 18;
			
			break;
			
		case 1:
			scenarioTitle.text = ("Nijmegen, September 17th-20th 1944 (27 turns)");
			if (alliedBriefing)
			{
				
				scenarioInfo.text = ("Units from the 82nd Airborne Division have been dropped to the southeast of Nijmegen. Their mission is to capture and hold the bridge in the town by 1200 hours on September 20th, in advance of the arrival of XXX Corps. Allies need 1000 points at 1200 hours on 20/09.");
			}
			else
			{
				scenarioInfo.text = ("Units from the 82nd Airborne Division have been dropped to the southeast of Nijmegen. The Axis mission is to hold the bridge in the town until 1200 hours on September 20th, in advance of the arrival of XXX Corps. Allies need 1000 points at 1200 hours on 20/09.");
			}
			
			missionControl.GetComponent <MissionControl>().endHour = 12;
			missionControl.GetComponent <MissionControl>().endDay = 20;			
			break;
			
		case 2:
			scenarioTitle.text = ("Arnhem, September 17th-22nd 1944 (45 turns)");
			if (alliedBriefing)
			{
				scenarioInfo.text = ("1st Airborne Division has been dropped to the west of the Dutch town of Arnhem. Their initial goal is to take the bridge in the town. Then it needs to be held until midday on September 22nd. Allies need 4000 points at 1200 hours on 22/09.");
			}
			else
			{
				scenarioInfo.text = ("1st Airborne Division has been dropped to the west of the Dutch town of Arnhem. The Axis side must hold the bridge in the town until midday on September 22nd. Allies need 4000 points at 1200 hours on 22/09.");
			}
			
			missionControl.GetComponent <MissionControl>().endHour = 12;
			missionControl.GetComponent <MissionControl>().endDay = 22;
			
			break;
			
		case 3:
			scenarioTitle.text = ("Operation Market Garden, September 17th-24th 1944 (63 turns)");
			if (alliedBriefing)
			{
				scenarioInfo.text = ("1st Airborne Division has been dropped to the west of Arnhem. 82nd Airborne Division has been dropped south and East of Nijmegen and Grave. Capture the bridges and drive XXX Corps up into Arnhem by midday on September 22nd. Allies need 5500 points at 1200 hours on 24/09.");
			}
			else
			{
				scenarioInfo.text = ("1st Airborne Division has been dropped to the west of Arnhem. 82nd Airborne Division has been dropped south and East of Nijmegen and Grave. The Axis must hold as many bridges as possible and hinder XXX Corps arrival into Arnhem. Allies need 5500 points at 1200 hours on 24/09.");
			}
			
			missionControl.GetComponent <MissionControl>().endHour = 12;
			missionControl.GetComponent <MissionControl>().endDay = 24;					
			break;
			
		default:
			scenarioTitle.text = (string.Empty);
			scenarioInfo.text = (string.Empty);
			break;
		}
	}
}
