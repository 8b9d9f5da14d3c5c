using UnityEngine;
using UnityEngine.UI;

public class SetCommandBar : MonoBehaviour 
{
	//Scene variables
	public GameObject missionControl;
	public GameObject unitInfoCanvas;
	public GameObject confirmActionCanvas;
	public GameObject gameOverCanvas;
	public GameObject gameInfoCanvas;
	public GameObject viewMapCanvas;
	public GameObject instructionsCanvas;
	public GameObject tutorialCanvas;
	public GameObject gameSettingsCanvas;
	public GameObject combatCanvas;
	public GameObject settingsWindow;
	public GameObject alphaCanvas;
	public GameObject topLorreDorMP;
	public GameObject lorreDorMP;

	//Components
	public bool pointerIn = false;	//True if pointer entered a button
	public bool buttonHit = false;	//Clears popup windows after button is hit
	public Text dateText;			//Date
	public Text turnText;			//Whose turn it is
	public Image hourTenImage;		//Top clock number
	public Image hourUnitImage;		//Bottom clock number
	public Image amPmImage;			//AM or PM
	public Text phaseText;			//Turn phase (drop, movement, combat, logistics)
	public Text actionPointsText;	//Action points used this phase
	public Image flagImage;			//Flag for current player
	public Text unitText;			//Current unit name
	public Image unitImage;			//Current unit image
	public Text movementPointsText;	//Current unit's remaining movement points
	public Text supplyText;			//Current unit's supply
	public Text moraleText; 
	public Text rangeText;			//Current unit's attack range
	public Text hqText;				//Current unit's HQ name
	public Text sectorText;			//Current unit's sector
	public Text sectorTypeText;		//Terrain type, fortified, etc.
	public Image sectorImage;		//Image of terrain type
	public Text axisScoreText;		//Axis score for this game
	public Text alliedScoreText;	//Allied score for this game
	public GameObject selectedUnit;	//Current unit

	//Sprites
	public Sprite[] terrainSprite;
	public Sprite[] clockSprite;
	public Sprite amSprite;
	public Sprite pmSprite;
	public Sprite axisFlag;
	public Sprite alliedFlag;
	public Sprite alliedTurn;
	public Sprite axisTurn;
	public Sprite nextPhaseNormal;
	public Sprite nextPhaseHighlighted;
	public Image playerTurn;		//Image behind flag (blue or red)

	//ToolTips
	private float startTip = 0f;	//Time tool tip started
	private int toolTip = -1;		//Tool Tip # that is being shown
    public GameObject[] toolTips;	//Array holding all tooltip game objects

	//Buttons
	public Button[] comButton;		//Array holds all buttons

	//Variables
	public bool suppliesSet;		//True if supply screen turned on
	public bool objectiveSet;		//True if objective screen turned on
	private float startHighlight = 0f;	//Timer for drawing attention to S key

	//Main loop
	void Update () 
	{
		//Show tool tips
		if (toolTip > -1 && Application.platform != RuntimePlatform.Android
							&& Application.platform != RuntimePlatform.IPhonePlayer) 
		{
			//Count down to bring up tool tip.
			if(startTip == 0f)
				startTip = Time.time;
			
			//Show tip if time is up.
			if(Time.time - startTip > 0.75f)
				toolTips[toolTip].SetActive(true);
		}

		//Look for no movement being done, or no combat done.  If so, highlight the
		//control to show the next turn.
		if(((missionControl.GetComponent<MissionControl>().usedCommandPoints == 0
			&& missionControl.GetComponent<MissionControl>().turnPhase == 1)
			||(!missionControl.GetComponent<MissionControl>().combatFound
			&& missionControl.GetComponent<MissionControl>().turnPhase == 2)))
		{
			// The highlight timer starts the first frame the phase is found idle and is only reset
			// to zero by NextPhaseButton, so it keeps cycling until the phase changes.
			if(startHighlight == 0f)
				startHighlight = Time.time;

			// The button swaps to the highlighted sprite after 2 seconds and back after 4, then
			// the timer restarts, giving a 4-second blink cycle.
			if(Time.time - startHighlight > 2f)
				comButton[2].image.overrideSprite = nextPhaseHighlighted;

			if(Time.time - startHighlight > 4f)
			{
				// Restarting from the current time rather than zero keeps the next cycle from
				// waiting another first-frame start.
				startHighlight = Time.time;
				comButton[2].image.overrideSprite = nextPhaseNormal;
			}
		}
	}

	//When the Next Unit button is hit, find the next unit
	public void NextUnitButton()
	{
		buttonHit = true;
		UnsetTip();

		if(ActiveScreen() == true)
			return;
		
		missionControl.GetComponent<MissionControl>().FindNextUnit(true);
		DisplayCommandBox();
	}

	//Displays the terrain logistics for the current unit
	public void LogisticsButton()
	{
		buttonHit = true;
		UnsetTip();
		
		if(ActiveScreen() == true)
			return;
		
		// Opening supply needs a selected unit; with no unit the else branch runs and clears the
		// grid, so a press always ends with supply off.
		if(suppliesSet == false && selectedUnit != null)
		{
			missionControl.GetComponent<Logistics>().ShowSupply(selectedUnit);
			suppliesSet = true;

			//Tutorial: Check Logistics Tip
			tutorialCanvas.GetComponent<SetTutorial>().ShowPanel(4);
		}
		else
		{
			suppliesSet = false;
			missionControl.GetComponent<MissionControl>().ClearGrid(false);
		}
		
		DisplayCommandBox();
	}

	//Moves to the next phase of the turn: Drop, Move, Combat and Logistics
	public void NextPhaseButton()
	{
		buttonHit = true;
		UnsetTip();
		CloseWindows();

		if(ActiveScreen() == true)
			return;


		// Combat squares are relit for every ready player unit so combatFound can be set again
		// before the confirm check below reads it.
		if(missionControl.GetComponent<MissionControl>().turnPhase == 2)
		{
			missionControl.GetComponent<MissionControl>().combatFound = false;

			//Light combat squares.
			foreach(GameObject unit in missionControl.GetComponent<MissionControl>().unitControl
			                                                    .GetComponent<UnitControl>().allUnits)
			{
				// Only player units with combat left, a sector, and not resting are checked; a
				// null sector1 would break SetDistance.
				if(unit.GetComponent<Infantry>().PlayerUnit()
				   && unit.GetComponent<Infantry>().combatComplete == false
				   && unit.GetComponent<Infantry>().sector1 != null
				   && unit.GetComponent<Infantry>().resting == false)
				{
					missionControl.GetComponent<MissionControl>().SetDistance(unit.GetComponent<Infantry>().sector1, unit.GetComponent<Infantry>().range, unit);
					missionControl.GetComponent<MissionControl>().LightEnemyUnit(unit, unit.GetComponent<Infantry>().range, false);
					// SetDistance and UnsetDistance are paired per unit so each unit's range marks
					// are cleared before the next unit is measured.
					missionControl.GetComponent<MissionControl>().UnsetDistance();
				}
			}
		}

		//Confirm to end turn unless user move points are already used up
		if(missionControl.GetComponent<MissionControl>().turnPhase == 1
			&& missionControl.GetComponent<MissionControl>().usedCommandPoints > 0)
		{
			confirmActionCanvas.GetComponent<SetConfirmAction>().checkText.text = 
				"You still have some movement command points available. Are you sure you want to end this phase?";
			missionControl.GetComponent<MissionControl>().mapEnabled = false;
			confirmActionCanvas.SetActive(true);
		}
		else if(missionControl.GetComponent<MissionControl>().turnPhase == 2
		        && missionControl.GetComponent<MissionControl>().combatFound)
		{
			confirmActionCanvas.GetComponent<SetConfirmAction>().checkText.text = 
				"You still have some combat options available. Are you sure you want to end this phase?";
			missionControl.GetComponent<MissionControl>().mapEnabled = false;
			confirmActionCanvas.SetActive(true);
		}
		else
			missionControl.GetComponent<MissionControl>().NextTurn();

		DisplayCommandBox();
		
		// Resetting the blink timer and the sprite means the next idle phase waits the full 2
		// seconds before highlighting.
		startHighlight = 0f;
		comButton[2].image.overrideSprite = nextPhaseNormal;
	}

	//Dig in the current unit
	public void DigInButton()
	{
		buttonHit = true;
		UnsetTip();
		
		if(ActiveScreen() == true)
			return;
		
		// Orders need a selected player unit and at least one command point; the order is applied
		// before points are deducted and the game saved.
		if(selectedUnit != null && selectedUnit.GetComponent<Infantry>().PlayerUnit() == true
		   && missionControl.GetComponent<MissionControl>().usedCommandPoints > 0)
		{
			selectedUnit.GetComponent<Infantry>().DigIn();
			
			missionControl.GetComponent<MissionControl>().DeductCommandPoints(selectedUnit);
			DisplayCommandBox();

			//Save updates
			settingsWindow.GetComponent<Settings>().SaveGame(false);

			//Tutorial: Check Dig-In Tip
			tutorialCanvas.GetComponent<SetTutorial>().ShowPanel(5);
		}
	}

	//Tell the current unit to defend
	public void DefendButton()
	{
		buttonHit = true;
		UnsetTip();
		
		if(ActiveScreen() == true)
			return;
		
		if(selectedUnit != null && selectedUnit.GetComponent<Infantry>().PlayerUnit() == true
		   && missionControl.GetComponent<MissionControl>().usedCommandPoints > 0)
		{
			selectedUnit.GetComponent<Infantry>().Defend();
			
			missionControl.GetComponent<MissionControl>().DeductCommandPoints(selectedUnit);
			DisplayCommandBox();

			//Save updates
			settingsWindow.GetComponent<Settings>().SaveGame(false);

			//Tutorial: Check Defend Tip
			tutorialCanvas.GetComponent<SetTutorial>().ShowPanel(5);
		}
	}

	//Rest the current unit
	public void RestButton()
	{
		buttonHit = true;
		UnsetTip();
		
		if(ActiveScreen() == true)
			return;
		
		if(selectedUnit != null && selectedUnit.GetComponent<Infantry>().PlayerUnit() == true
		   && missionControl.GetComponent<MissionControl>().usedCommandPoints > 0)
		{
			selectedUnit.GetComponent<Infantry>().SleepUnit();
			
			missionControl.GetComponent<MissionControl>().DeductCommandPoints(selectedUnit);
			DisplayCommandBox();

			//Save updates
			settingsWindow.GetComponent<Settings>().SaveGame(false);

			//Tutorial: Check Rest Tip
			tutorialCanvas.GetComponent<SetTutorial>().ShowPanel(5);
		}
	}

	//Displays info screen for current unit
	public void UnitInfoButton()
	{
		buttonHit = true;
		UnsetTip();
		CloseWindows();

		if(ActiveScreen() == true)
			return;

		if(selectedUnit != null)
		{
			unitInfoCanvas.GetComponent<SetUnitInfo>().LoadDetails(selectedUnit);
			unitInfoCanvas.SetActive(true);

			//Tutorial: Unit Info Tip
			tutorialCanvas.GetComponent<SetTutorial>().ShowPanel(6);
		}

		// Only the buttons are refreshed here because the unit info canvas is now active and
		// DisplayButtons disables all buttons while it is up.
		DisplayButtons();
	}

	//Displays game settings screen
	public void GameSummaryButton()
	{
		buttonHit = true;
		UnsetTip();
		CloseWindows();
		
		if(ActiveScreen() == true)
			return;
		
        gameSettingsCanvas.GetComponent<GameSettings>().inGame = true;
        gameSettingsCanvas.GetComponent<GameSettings>().CheckBackdrop();
        gameSettingsCanvas.SetActive(true);

		DisplayButtons();
	}

	//Displays ojective summary screen
	public void ObjectivesButton()
	{
		buttonHit = true;
		UnsetTip();
		CloseWindows();
		
		if(ActiveScreen() == true)
			return;
		
		//Toggle objective screen
		if(objectiveSet == false)
		{
			objectiveSet = true;

			//Tutorial: Objectives Tip
			tutorialCanvas.GetComponent<SetTutorial>().ShowPanel(12);
		}
		else
			objectiveSet = false;

		gameInfoCanvas.GetComponent<SetGameInfo>().DisplayGameInfo();
		// gameInfoCanvas visibility follows the toggled objectiveSet, so the panel and the map
		// markers always switch together.
		gameInfoCanvas.SetActive(objectiveSet);

		//Display objective locations on map
		int objectiveNo = 0;
		missionControl.GetComponent<MissionControl>().RefreshObjectives();
		foreach(GameObject objective in missionControl.GetComponent<MissionControl>().objectives)
		{
			bool found = false;
			int scenario = missionControl.GetComponent<MissionControl>().scenarioNo;
			switch(objectiveNo)
			{
			case 0:
				if(scenario == 2 || scenario == 3)
					found = true;
				break;
			case 1:
				if(scenario == 2 || scenario == 3)
					found = true;
				break;
			case 2:
				if(scenario == 1 || scenario == 3)
					found = true;
				break;
			case 3:
				if(scenario == 1 || scenario == 3)
					found = true;
				break;
			case 4:
				if(scenario == 0 || scenario == 3)
					found = true;
				break;
			default:
				break;
			}

			// With the screen toggled off every marker is hidden regardless of scenario.
			if(objectiveSet == false)
				objective.GetComponent<Renderer>().enabled = false;
			else
				objective.GetComponent<Renderer>().enabled = found;

			objectiveNo++;
		}

		DisplayCommandBox();
	}

	//Returns to main menu
	public void HomeButton()
	{
		buttonHit = true;
		UnsetTip();
		CloseWindows();

		// Clearing pointerIn stops a stale hover state carrying over once the bar is hidden.
		pointerIn = false;

		if(ActiveScreen() == true)
			return;

		//Return to the appropriate starting screen
		gameObject.SetActive(false);
		// Offline games close fully; online games close without that flag and return to the
		// multiplayer game list.
		if(missionControl.GetComponent<MissionControl>().onlineGame == false)
			missionControl.GetComponent<MissionControl>().CloseDownGame(true);
		else 
		{
			missionControl.GetComponent<MissionControl>().CloseDownGame(false);
			topLorreDorMP.SetActive(true);
			lorreDorMP.GetComponent<HWGameListPanelController>().Show();
		}
	}

	//Displays game instructions
	public void InstructionsButton()
	{
		buttonHit = true;
		UnsetTip();
		CloseWindows();

		if(ActiveScreen() == true)
			return;

		instructionsCanvas.GetComponent<SetInstructions>().homePage = false;
		instructionsCanvas.SetActive(true);

		DisplayButtons();
	}

	//Undoes the last unit command
	public void UndoButton()
	{
		buttonHit = true;
		UnsetTip();
		
		if(ActiveScreen() == true)
			return;
		
		if(missionControl.GetComponent<MissionControl>().undoUnit != null)
		{
			missionControl.GetComponent<MissionControl>().undoUnit.GetComponent<Infantry>().ResetUnitStatus();
			DisplayCommandBox();

			//Save updates
			settingsWindow.GetComponent<Settings>().SaveGame(false);
		}
	}

	//Indicates when pointer has hit a button
	public void PointerEnter()
	{
		// Pointer hover is ignored on Android and iPhone, which have no hover pointer.
		if(Application.platform != RuntimePlatform.Android
		   && Application.platform != RuntimePlatform.IPhonePlayer)
			pointerIn = true;
	}

	//Indicates when a pointer has left a button
	public void PointerExit()
	{
		pointerIn = false;
	}
	
	//Resets all the text items for the command bar
	public void DisplayCommandBox()
	{
		selectedUnit = missionControl.GetComponent<MissionControl>().selectedUnit;

		//Update score
		missionControl.GetComponent<MissionControl>().RefreshScore();

		//Update buttons
		DisplayButtons();

		//If player has selected a unit, Update all info for all the components in the command box
		if(selectedUnit != null)
		{
			unitImage.enabled = true;
			
			unitImage.sprite = selectedUnit.GetComponent<Infantry>().unitSprite;
			unitText.text = selectedUnit.GetComponent<Infantry>().unitName1;

			//HQ information
			if(selectedUnit.GetComponent<Infantry>().hq != null)
				hqText.text = selectedUnit.GetComponent<Infantry>().hq.GetComponent<Infantry>().unitName1;
			else
				hqText.text = string.Empty;
			
			// Movement is shown with one decimal, so 2.5 points read as "2.5" and 3 reads as
			// "3.0".
			movementPointsText.text = selectedUnit.GetComponent<Infantry>().movement_left.ToString("0.0");
			
			supplyText.text = selectedUnit.GetComponent<Infantry>().supply.ToString();
			moraleText.text = selectedUnit.GetComponent<Infantry>().morale.ToString();
			
			rangeText.text = selectedUnit.GetComponent<Infantry>().range.ToString();
			
			//Hide useful game info from the enemy
			if(selectedUnit.GetComponent<Infantry>().allied != missionControl.GetComponent<MissionControl>().alliedTurn)
			{
				supplyText.text = "??";
				moraleText.text = "??";
			}
		}
		else
		{
			unitImage.enabled = false;
			
			unitText.text = string.Empty;
			hqText.text = string.Empty;

			movementPointsText.text = string.Empty;
			
			supplyText.text = string.Empty;
			moraleText.text = string.Empty;
			
			rangeText.text = string.Empty;
		}

		//Total scores
		alliedScoreText.text = missionControl.GetComponent<MissionControl>().alliesTotal.ToString();
		axisScoreText.text = missionControl.GetComponent<MissionControl>().axisTotal.ToString();
		
		//Create strings to format date and time
		string zero1 = string.Empty;	//Day
		string zero2 = string.Empty;	//Month
		string zero3 = string.Empty;	//Hour
		string zero4 = string.Empty;	//Minutes

		//Get date and time from mission control
		int getDay = missionControl.GetComponent<MissionControl>().dateDay;
		int getMonth = missionControl.GetComponent<MissionControl>().dateMonth;
		int getHour = missionControl.GetComponent<MissionControl>().timeHour;
		int getMinute = missionControl.GetComponent<MissionControl>().timeMinute;
		
		//Leading zeros for single-digit date and time values
		if(getDay <= 9)
			zero1 = "0";
		if(getMonth <= 9)
			zero2 = "0";
		if(getHour <= 9)
			zero3 = "0";
		if(getMinute <= 9)
			zero4 = "0";

		//Set date
		dateText.text = "Sept." + "\n" + getDay;

		//Set AM or PM
		if(getHour >= 12)
			amPmImage.sprite = pmSprite;
		else
			amPmImage.sprite = amSprite;

		int getSpriteValue1 = 0;

		// The hour is folded to 1-12 and split into digits; for example 15 becomes 3, showing
		// sprites 0 and 3, 22 becomes 10, showing sprites 1 and 0, and noon and midnight show 12.
		int getHourValue = getHour;
		if(getHourValue >= 12)
			getHourValue -= 12;
		if(getHourValue == 0)
			getHourValue = 12;
		
		//set hour's top digit
		if(getHourValue >= 10)
		{
			// clockSprite needs at least ten entries, since the unit digit index ranges from 0 to
			// 9.
			getSpriteValue1 =  1;
			getHourValue -= 10;
		}
		
		//Set both hour digits
		hourTenImage.sprite = clockSprite[getSpriteValue1];
		hourUnitImage.sprite = clockSprite[getHourValue];

		//Set turn player
		if(missionControl.GetComponent<MissionControl>().alliedTurn == true)
		{
			turnText.text = "Allied";
			playerTurn.sprite = alliedTurn;
		}
		else
		{
			turnText.text = "Axis";
			playerTurn.sprite = axisTurn;
		}

		//What phase of the game: Drop, Move, Combat, Logistics
		switch(missionControl.GetComponent<MissionControl>().turnPhase)
		{
		case 0:
			phaseText.text = "Drop";
			// Phase 0 is labeled Drop for the Allies and Reinforcement for the Axis.
			if(missionControl.GetComponent<MissionControl>().alliedTurn == false)
				phaseText.text = "Reinforcement";
			actionPointsText.text = "N/A";
			break;
			
		case 1:
			phaseText.text = "Movement";
			actionPointsText.text = missionControl.GetComponent<MissionControl>().usedCommandPoints + " / " 
				+ missionControl.GetComponent<MissionControl>().totalCommandPoints;
			break;
			
		case 2:
			phaseText.text = "Combat";
			actionPointsText.text = missionControl.GetComponent<MissionControl>().usedAssaultPoints + " / " 
				+ missionControl.GetComponent<MissionControl>().totalAssaultPoints;
			break;
			
		case 3:
			phaseText.text = "Logistics";
			actionPointsText.text = "N/A";
			break;	
		default:
			phaseText.text = "Default";
			break;
		}

		//Set flag
		if(missionControl.GetComponent<MissionControl>().alliedTurn == false)
			flagImage.sprite = axisFlag;
		else
			flagImage.sprite = alliedFlag;

		// Score is refreshed again at the end, after the totals above were already written from
		// the first refresh.
		missionControl.GetComponent<MissionControl>().RefreshScore();
	}

	//Sets the tool tip to show
    public void ToolTipEntry(int tipNo)
    {
        toolTip = tipNo;
    }

	//Hides the current tool tip
	public void ButtonExit()
	{
		// toolTip must be a valid index into toolTips whenever it is not -1.
		if(toolTip != -1)
			toolTips[toolTip].SetActive(false);
		
		toolTip = -1;
		startTip = 0f;
	}

	//Turns off tooltips
	public void UnsetTip()
	{
		// Unlike ButtonExit, this hides every tooltip, so a tip shown through any path is cleared.
		toolTip = -1;
		startTip = 0f;

		foreach(GameObject tip in toolTips)
			tip.SetActive(false);
	}

	//Enables the appropriate buttons
	public void DisplayButtons()
	{
		//Disable all buttons to start with.
		foreach(Button button in comButton)
			button.interactable = false;

		//Can't do anything during drop phase
		if(missionControl.GetComponent<MissionControl>().turnPhase == 0)
			return;
		
		//Can't do anything during logistics phase
		if(missionControl.GetComponent<MissionControl>().turnPhase == 3)
			return;

		//Can't do anything when combat canvas is active
		if(combatCanvas.activeSelf)
			return;

		//Can't do anything when combat canvas is active
		if(combatCanvas.activeSelf)
			return;

		//Can't do anything when unit info canvas is active
		if(unitInfoCanvas.activeSelf)
			return;

		//Can't do anything when game over canvas is active
		if(gameOverCanvas.activeSelf)
			return;
		
		//Can't do anything when view map canvas is active
		if(viewMapCanvas.activeSelf)
			return;

		//Can't do anything when game settings canvas is active
		if(missionControl.GetComponent<MissionControl>().setGameSettings.activeSelf)
			return;
	
		//Can't do anything when instructions canvas is active
		if(missionControl.GetComponent<MissionControl>().setInstructions.activeSelf)
			return;

		//Can't do anything when unit info canvas is active
		if(missionControl.GetComponent<MissionControl>().setUnitInfo.activeSelf)
			return;
		
		//Can't do anything during animation
		if(missionControl.GetComponent<MissionControl>().unitMoving == true)
			return;

		//Can't do anything during cpu turn
		if(missionControl.GetComponent<MissionControl>().cpuActive == true)
			return;

		//Can't do anything when confirm action canvas is active
		if(confirmActionCanvas.activeSelf)
			return;
		
		//Enable all buttons
		foreach(Button button in comButton)
			button.interactable = true;

		//Check for undo unit
		if(missionControl.GetComponent<MissionControl>().undoUnit == null)
			comButton[11].interactable = false;

		//Can't undo unit if there are two players.
		if(missionControl.GetComponent<MissionControl>().playerCount > 1)
			comButton[11].interactable = false;

		//If no unit is selected, disable those buttons
		if(selectedUnit == null)
		{
			comButton[1].interactable = false; //Logistics
			comButton[3].interactable = false; //Dig in
			comButton[4].interactable = false; //Defend
			comButton[5].interactable = false; //Rest
			comButton[6].interactable = false; //Unit Info
			return;
		}

		//Can't rest, dig in, or defend if no movement and not resting, no command points left, or not movement phase
		if((selectedUnit.GetComponent<Infantry>().movement_left == 0f
		    && selectedUnit.GetComponent<Infantry>().resting == false)
		   || missionControl.GetComponent<MissionControl>().usedCommandPoints == 0
		   || missionControl.GetComponent<MissionControl>().turnPhase != 1)
		{
			comButton[3].interactable = false;
			comButton[4].interactable = false;
			comButton[5].interactable = false;
		}

		//Can't dig in or defend if rest command is set
		if(selectedUnit.GetComponent<Infantry>().resting == true)
		{
			comButton[3].interactable = false;
			comButton[4].interactable = false;
		}
	}

	//Determines when in-game buttons are disabled
	private bool ActiveScreen()
	{
		//Can't do anything when confirm action canvas is active
		if(confirmActionCanvas.activeSelf == true)
			return true;
		
		//Can't do anything when game over canvas is active
		if(gameOverCanvas.activeSelf == true)
			return true;

		//Can't do anything when instructions canvas is active
		if(instructionsCanvas.activeSelf == true)
			return true;

		//Can't do anything when tutorial canvas is active
		if(tutorialCanvas.GetComponent<SetTutorial>().panelUp == true)
			return true;
		
		return false;
	}

	//Close all open windows
	private void CloseWindows()
	{
		// Closing these panels before ActiveScreen is checked means a blocked press still
		// dismisses them.
		if(gameInfoCanvas.activeSelf)
			gameInfoCanvas.SetActive(false);

		if(unitInfoCanvas.activeSelf)
			unitInfoCanvas.SetActive(false);

		if(gameSettingsCanvas.activeSelf)
			gameSettingsCanvas.SetActive(false);
		
		if(instructionsCanvas.activeSelf)
			instructionsCanvas.SetActive(false);

		if(alphaCanvas.activeSelf)
			alphaCanvas.SetActive(false);
	}
}
