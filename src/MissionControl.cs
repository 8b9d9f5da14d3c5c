/*
 * Runs a turn-based hex-map war game. Start positions a 17-by-98 grid of hex objects, links each
 * Sector back to this object and spawns a hidden marker per objective. Update turns a left click
 * into a hex selection, a move onto a spotted hex or an attack on a red hex, and starts the
 * computer's phase routines when it is the computer's side to act. NextTurn steps turnPhase
 * through 0 drop, 1 movement, 2 combat and 3 logistics, then hands over to the next player and
 * advances the clock. SetDistance and SetDistancePlus write distance, vision, move and supply
 * totals into shared Sector fields that UnsetDistance and ClearGrid reset, so callers must read
 * those fields right after the matching fill.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;

[System.Serializable]
public class MissionControl : MonoBehaviour {

	/// <summary>
	/// Side now acting. NextPlayerNumber sets it false only when playerTurnNo is 3; CloseDownGame
	/// resets it to true.
	/// </summary>
	public bool alliedTurn = true;
	/// <summary>
	/// While false, map clicks are ignored and no computer phase can start. It is cleared when a
	/// move or combat begins from a click and when a computer phase starts.
	/// </summary>
	public bool mapEnabled = true;
	
	public Light lt;
	
	/// <summary>
	/// Start reads rows 0 to 97, each holding hexCol entries 0 to 16, so both sizes must be at
	/// least that large.
	/// </summary>
	public Row[] hexRow;
	/// <summary>
	/// Indexed [column x 0..16, row y 0..97] and filled by Start. Every loop over it uses each cell
	/// without a null check, so all 1666 cells must be filled.
	/// </summary>
	public GameObject[,] hexGrid = new GameObject[17, 98];
	
	public GameObject selectedUnit;
	public GameObject selectedHex;
	/// <summary>
	/// These hex templates are only sources of textures. Hex state is read by comparing a hex's
	/// mainTexture with the template's, and set by copying the template's texture.
	/// </summary>
	public GameObject clearHex;
	public GameObject blackHex;
	public GameObject blueHex;
	public GameObject redHex;
	public GameObject nightRedHex;
	public GameObject greenHex;
	public GameObject nightGreenHex;
	public GameObject yellowHex;
	public GameObject whiteSpotHex;
	public GameObject blackSpotHex;
	public GameObject unitSelector;
	public GameObject hqSelector;
	public GameObject peerSelector;
	public GameObject subordPrefab;
	public GameObject healthPrefab;
	public GameObject unitControl;
	public GameObject homeScreen;
	public GameObject nextTurnScreen;
	public GameObject turnSplash;
	public GameObject tutorial;
	
	public GUIText hexInfoTitle;
	public GUIText hexInfoTerrain;
	public GUITexture hexUnit;
	public GUIText unitTitle1;
	public GUIText unitTitle2;
	public GUIText unitTitle3;

	public GUITexture unitMovement;
	public GUIText unitMovementText;
	public GUITexture unitMorale;
	public GUIText unitMoraleText;
	public GUITexture unitSupply;
	public GUIText unitSupplyText;
	public GUITexture unitRange;
	public GUIText unitRangeText;

	public GUIText alliesScore;
	public GUIText axisScore;
	public GUIText commandPointsText;
	
	public GameObject hqUnitType;
	public GameObject reconUnitType;
	public GameObject heavyArtilleryUnitType;
	public GameObject lightArtilleryUnitType;
	public GameObject tankUnitType;
	public GameObject infantryUnitType;
	public GameObject engineerUnitType;
	public GameObject instructionsScreen;
	public GameObject gameSettings;

	public GameObject setCommandBar;
	public GameObject setCombat;
	public GameObject setGameOver;
	public GameObject setViewMap;
	public GameObject setLogistics;
	public GameObject setInstructions;
	public GameObject setNextTurn;
	public GameObject setUnitInfo;
	public GameObject setGameInfo;
	public GameObject setConfirmAction;
	public GameObject setGameSettings;

	public GUIText commandPhaseText;
	public GUIText countryText;
	public GUIText dateTimeText;
	public GUITexture commandCountryFlag;

	public GUITexture nextTurnBtn;
	public GUITexture targetUnitBtn;
	public GUITexture unitSleepBtn;
	public GUITexture unitDigIn;
	public GUITexture unitDefending;
	public GUITexture objectiveButton;
	public GUITexture objectiveOff;
	public GUITexture objectiveOn;
	public GUITexture suppliesButton;
	public GUITexture supplieson;
	public GUITexture suppliesoff;
	public GUITexture infoButton;
	
	public GUITexture undoButton;
	public GUITexture gameInstructionsButton;
	public GUITexture homeButton;
	public GUITexture settingsButton;
	
	public Texture defendOn;
	public Texture defendOff;
	public Texture digInOn;
	public Texture digInOff;
	public Texture infoOn;
	public Texture infoOff;
	public Texture restOn;
	public Texture restOff;
	public Texture suppliesOn;
	public Texture suppliesOff;
	public Texture undoOn;
	public Texture undoOff;

	public GUITexture controlBar;
	
	private bool objectiveSet = false;
	private bool suppliesSet = false;

	public GameObject unitInfoWindow;
	public GameObject logisticsWindow;
	public GameObject settingsWindow;
	public GameObject newGameWindow;

	public GUITexture turnStartBox;
	public GUIText turnDescriptionText;
	public GUIText turnNumberText;
	public GUIText timeLeftText;
	public GUITexture turnOkButton;
	public GUITexture countryFlag;
	public GUITexture alliedFlag;
	public GUITexture axisFlag;
	public GUITexture terrainBackdrop;
	public Texture[] terrainImage;
	
	/// <summary>
	/// Counts completed game turns. NextTurn raises it only when play returns to playerTurnNo 0.
	/// </summary>
	public int turnNumber = 0;
	/// <summary>
	/// 0 drop or reinforcements, 1 movement, 2 combat, 3 logistics. NextTurn raises it by one and
	/// wraps anything above 3 back to 0.
	/// </summary>
	public int turnPhase = 0;
	public GameObject combatControl;
	public GameObject objectivePrefab;
	public GameObject smokePrefab;
	
	public Texture redFlag;
	public Texture blueFlag;
	public Texture objectiveAllies;
	public Texture objectiveAxis;
	
	public GameObject targetPrefab;
	public GameObject terrain;
	public GameObject newsTicker;
	
	/// <summary>
	/// Blocks both the air-drop poll in Update and map clicks while a drop is in progress.
	/// </summary>
	public bool dropRunning = false;
	public bool supplyDropRunning = false;

	/// <summary>
	/// Asks Update to poll AirDrop each frame until no unit is left to drop.
	/// </summary>
	public bool checkDrop = false;
	public bool checkSupplyDrop = false;

	/// <summary>
	/// True when any unit can attack. ClearGrid and LightEnemyUnit set it, and NextTurn skips the
	/// combat phase when it is false.
	/// </summary>
	public bool combatFound = false;
	
	private Ray ray;
	private RaycastHit[] hits;
	
	/// <summary>
	/// While true, Update does nothing after the drop checks. It is set when a computer phase
	/// starts and cleared by the phase routines or the end of a drop.
	/// </summary>
	public bool cpuActive = false;
	public GUITexture opaqueLayer;
	
	public int timeMinute;
	/// <summary>
	/// The game ends once dateDay is at least endDay and timeHour is at least endHour (see
	/// CheckEndgame and DisplayTime).
	/// </summary>
	public int endDay;
	public int endHour;
	public int daysLeft;
	public int hoursLeft;
	public bool nearingEndgame;
	
	public bool computerAllies = false;
	public bool onlineGame = false;
	
	/// <summary>
	/// objectiveSector, objectiveScore, objectiveName, objAlliedScore, objAxisScore, the turn-score
	/// arrays and objectives are parallel by index. Indices 0 to 4 are switched on or off per
	/// scenario in RefreshScore and RefreshObjectives.
	/// </summary>
	public GameObject[] objectiveSector;
	public int[] objectiveScore;
	public string[] objectiveName;
	public int alliesTotal;
	public int axisTotal;
	
	public int alliesUnitScore;
	public int axisUnitScore;
	public int[] objAlliedScore;
	public int[] objAxisScore;
	public int axisObjScore;
	public int alliesObjScore;
	public int[] objAlliedTurnScore;
	public int[] objAxisTurnScore;
	public int alliesTurnScore;
	public int axisTurnScore;
	
	public GameObject[] objectives;
	
	public GUITexture endGameBox;
	public GUITexture endCountryFlag;
	public GUIText endGameOverText;
	public GUITexture endOKButton;
	public GUIText endOutcomeText;
	public GUITexture axisWinPicture;
	public GUITexture alliesWinPicture;

	public GameObject saveLoadGame;
	public GameObject saveGameScreen;
	public GameObject confirmBox;
	
	private bool cpuPause = false;

	/// <summary>
	/// Computed at the start of each movement phase in NextTurn and raised for harder difficulty in
	/// MoveCPU.
	/// </summary>
	public int totalCommandPoints;
	/// <summary>
	/// Holds the points still left, not the points spent. It starts equal to totalCommandPoints and
	/// DeductCommandPoints counts it down.
	/// </summary>
	public int usedCommandPoints;
	
	public int alliedCommandPoints;
	public int axisCommandPoints;
	
	public int totalAssaultPoints;
	/// <summary>
	/// Like usedCommandPoints, this holds the assault points remaining. It is reset at the start of
	/// combat and counted down by DeductAssaultPoints.
	/// </summary>
	public int usedAssaultPoints;
	
	public int alliedAssaultPoints;
	public int axisAssaultPoints;

	public AudioClip introMusic;
	public bool gameOver = false;
	
	private bool nightTime = false;
	
	/// <summary>
	/// Seat now playing, from 0 to 3. Seat 3 is the Axis and every other seat is Allied; see
	/// NextPlayerNumber.
	/// </summary>
	public int playerTurnNo = 0;
	
	public GameObject gameHelp;
	/// <summary>
	/// Undo data for the last move. NextTurn clears undoUnit, and the undo button is lit only in
	/// the movement phase while it is set.
	/// </summary>
	public GameObject undoUnit;
	public GameObject undoStartingHex;
	public float startingMovementPoints;
	public bool startingDigInValue;
	public bool startingRestValue;
	public bool startingDefendValue;
	
	public Texture flagBlue100;
	public Texture flagBlue500;
	public Texture flagBlue1000;
	public Texture flagBlue3000;
	public Texture flagRed100;	
	public Texture flagRed500;
	public Texture flagRed1000;
	public Texture flagRed3000;
	
	public GameObject movementTag;
	public GameObject supplyTag;
	public GameObject eliteTag;

	/// <summary>
	/// Starting clock. NextTurn also doubles Allied command points when the clock reads day 17,
	/// 14:00, and CloseDownGame restores these values.
	/// </summary>
	public int dateDay = 17;
	public int dateMonth = 9;
	public int timeHour = 14;
	public int playerCount = 2;
	public int scenarioNo = 3;
	public bool musicOn = true;
	
	/// <summary>
	/// Press-tracking flags. Update clears them on any mouse release that does not land on a UI
	/// element.
	/// </summary>
	public bool downOnUnitInfo;
	public bool downOnNextTurn;
	public bool downOnGameInfo;
	public bool downonTutorial;
	public bool downOnInstructions;
	
	private float nextPhaseStartTime;

	public bool unitMoving = false;
	
	/// <summary>
	/// Buffer for the Steam stat that CheckEndgame reads, raises and writes back.
	/// </summary>
	private int multiplayerScenarios;

	void Start () {

		// Start always sets two players, whatever value the scene holds.
		playerCount = 2;
		
		// Rows are the outer loop because hexRow is stored by row. The grid itself is indexed
		// column first.
		for(int y=0; y<98; y++) {
			
			Row thisRow = hexRow[y];
			
			for(int x=0; x<17; x++) {
				
				GameObject currentHex = thisRow.hexCol[x];
				
				// Moves each hex relative to its own position. Row y gets a z shift of 80 - 1.3y,
				// so row 0 shifts 80 and row 10 shifts 67, and every hex drops by 1.
				currentHex.transform.Translate(0, -1, (y * -1.3f) + 80);
				
				// The Sector stores its own grid coordinates so that other code can map a hex
				// object back to hexGrid[x, y].
				currentHex.GetComponent<Sector>().sectorX = x;
				currentHex.GetComponent<Sector>().sectorY = y;
				
				// Update's raycast only accepts hits tagged "Hex", so this tag and the enabled
				// collider are what make a hex clickable.
				currentHex.transform.tag = "Hex";
				currentHex.GetComponent<Collider>().enabled = true;
				
				currentHex.GetComponent<Sector>().missionControl = this.gameObject;
				currentHex.GetComponent<Sector>().setCommandBar = setCommandBar;
				
				// The grid is filled here, so anything that loops over hexGrid must run after
				// Start.
				hexGrid[x, y] = currentHex;
				
			}
		}
		
		hexInfoTerrain.text = "Terrain:";
		
		// Sets the first visibility pass before the command bar is drawn.
		RefreshUnitDisplay();
		
		setCommandBar.GetComponent<SetCommandBar>().DisplayCommandBox();

		// Vision and supply costs depend only on terrain, so they are computed once per hex.
		// SetDistance adds up visionCost and SetDistancePlus adds up supplyCost.
		foreach(GameObject gridHex in hexGrid) {
			gridHex.GetComponent<Sector>().visionCost = terrain.GetComponent<TerrainSettings>().VisionCost(gridHex);
			gridHex.GetComponent<Sector>().supplyCost = terrain.GetComponent<TerrainSettings>().SupplyCost(gridHex);
			gridHex.GetComponent<Sector>().smokePrefab = smokePrefab;
		}
		
		int objectiveCounter = 0;
		
		// The objectives array must be at least as long as objectiveSector. Each marker is placed
		// at its sector's position plus (120, 5, 200) and starts hidden.
		foreach(GameObject objective in objectiveSector) {
			
			objectives[objectiveCounter] = Instantiate(objectivePrefab);
			
			float objectiveX = objective.transform.position.x;
			float objectiveY = objective.transform.position.y;
			float objectiveZ = objective.transform.position.z;
			
			objectives[objectiveCounter].transform.position = new Vector3(objectiveX + 120, objectiveY + 5, objectiveZ + 200);
			objectives[objectiveCounter].GetComponent<Renderer>().enabled = false;
			
			objectiveCounter++;
			
		}
		
		// Objectives 0 and 3 begin in Allied hands and all others keep their scene setting.
		// CloseDownGame repeats this.
		objectiveSector[0].GetComponent<Sector>().alliedOwned = true;
		objectiveSector[3].GetComponent<Sector>().alliedOwned = true;
		
		
		Debug.Log ("Loading settings");
		// Settings load only after the grid and objectives exist, so musicOn is read after
		// loading.
		gameSettings.GetComponent<GameSettings>().LoadSettings();
		
		Debug.Log ("Play the music...");
		if(musicOn == true) {
			GetComponent<AudioSource>().PlayOneShot(introMusic);
		}

		Debug.Log ("Current resolution is " + Screen.width);
		
	}
	
	void Update () {
		
		// While either next-turn screen is open, Update does nothing at all, including drops.
		if(nextTurnScreen.activeSelf == true) { return; }
		if(setNextTurn.activeSelf == true) { return; }
		
		// Drops one unit at a time. Each frame with no drop running, AirDrop is asked for the next
		// unit. When none is left, the units are placed, computer activity ends and NextTurn runs.
		if(checkDrop == true && dropRunning == false) {
			GameObject newUnit = GetComponent<AirDrop>().CheckDrop();
			if(newUnit != null) {
				GetComponent<AirDrop>().DropUnits(newUnit);
			} else {
				GetComponent<AirDrop>().PlaceUnits();
				checkDrop = false;
				cpuActive = false;
				StartCoroutine(GetComponent<SoundControl>().FadeSound());
				// turnPhase is set to 0 so that NextTurn's increment lands on 1, which means a
				// finished drop goes straight into the movement phase.
				turnPhase = 0;
				NextTurn();
			}
		}
		
		// A supply-drop request is checked only once. If supplies are available, the drop
		// coroutine starts and supplyDropRunning blocks clicks. In either case the request flag is
		// cleared.
		if(checkSupplyDrop == true && supplyDropRunning == false) {
			bool areSuppliesAvailable = GetComponent<SupplyDrop>().CheckDrop();
			if(areSuppliesAvailable == true) {
				supplyDropRunning = true;
				checkSupplyDrop = false;
				StartCoroutine(GetComponent<SupplyDrop>().RunDrop());
			} else {
				checkSupplyDrop = false;
			}
		}
		
		// Drop handling above still runs during computer activity, but nothing below it does.
		if(cpuActive == true) {
			return;
		}
		
		// The comparison reads as (alliedTurn == computerAllies) == true, so it holds in
		// single-player when the side to act is the computer's. mapEnabled and cpuActive are
		// changed first, so this block starts only one routine per phase.
		if(playerCount == 1 && mapEnabled == true && turnStartBox.GetComponent<GUITexture>().enabled == false && (alliedTurn == computerAllies == true) && dropRunning == false && supplyDropRunning == false) {
			
			Debug.Log ("CPU Turn! Allied turn=" + alliedTurn);
			mapEnabled = false;
			cpuActive = true;
			setCommandBar.GetComponent<SetCommandBar>().DisplayButtons();
			
			// Phase 0 matches no case here, and phase 3 only re-enables the map through
			// CpuLogistics.
			switch(turnPhase) {
				case 1:
					StartCoroutine(MoveCPU());
					break;
				case 2:
					StartCoroutine(CpuFight());
					break;
				case 3:
					CpuLogistics();
					break;
			}

			return;
		}
		

		
		// Clicks act on left-button release and are ignored while any drop is running.
		if(Input.GetMouseButtonUp(0) == true && dropRunning == false && supplyDropRunning == false) {
			
			// A release over a UI element belongs to that element, not to the map.
			if(EventSystem.current.IsPointerOverGameObject()) {
				return;
			}
			
			if(downOnUnitInfo == true) { 
				downOnUnitInfo = false;
			}
			
			if(downOnNextTurn == true) {
				downOnNextTurn = false;
			}
			
			if(downOnGameInfo == true) {
				downOnGameInfo = false;
			}
			
			if(downOnInstructions == true) {
				downOnInstructions = false;
			}
			
			// Clicks are ignored while the settings canvas is open or the camera is being dragged.
			if(setCommandBar.GetComponent<SetCommandBar>().gameSettingsCanvas.activeSelf == true) {
				return;
			}

			if(Camera.main.GetComponent<CameraControl>().screenMove == true) {
				return;
			}
			
			// The flag is consumed here. On Android and iPhone the tap stops at the button; on
			// other platforms the same click also goes on to the map.
			if(setCommandBar.GetComponent<SetCommandBar>().buttonHit == true) {
				Debug.Log ("Button hit!");
				setCommandBar.GetComponent<SetCommandBar>().buttonHit = false;
				if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
					return;
				}
			}
			
			if(mapEnabled == false) {
				Debug.Log ("Map not enabled!");
				return;
			}
			
			// RaycastAll returns every hit, not sorted by distance. The first "Hex"-tagged hit in
			// array order is the one used.
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			
			hits = Physics.RaycastAll(ray);
			
			bool hexFound = false;
			
			for(int h=0; h<hits.Length; h++) {
				if(hits[h].transform.tag == "Hex" && hexFound == false) {
					selectedHex = hits[h].transform.gameObject;
					Debug.Log ("Clicked on hex " + selectedHex);
					hexFound = true;
					
					// Only a visible hex can start a move or an attack. Clicking a hidden hex only
					// selects it.
					if(selectedHex.GetComponent<Renderer>().enabled == true) {
						
						GameObject hexRef = hits[h].transform.gameObject;
						
						// A black-spot or white-spot texture marks a hex the selected unit may
						// move to. The target goes into sector2, the map is locked and the unit's
						// own MoveUnit does the move.
						if(hexRef.GetComponent<Renderer>().material.mainTexture == blackSpotHex.GetComponent<Renderer>().material.mainTexture ||
							hexRef.GetComponent<Renderer>().material.mainTexture == whiteSpotHex.GetComponent<Renderer>().material.mainTexture
						) {
							if(selectedUnit != null) {
								selectedUnit.GetComponent<Infantry>().sector2 = selectedHex;
								mapEnabled = false;
								selectedUnit.GetComponent<Infantry>().MoveUnit();
								return;
							}
						}
					
						// A red or night-red hex is a possible target. CheckCombat confirms that
						// the unit standing there belongs to the other side.
						if(hexRef.GetComponent<Renderer>().material.mainTexture == redHex.GetComponent<Renderer>().material.mainTexture ||
							hexRef.GetComponent<Renderer>().material.mainTexture == nightRedHex.GetComponent<Renderer>().material.mainTexture
						) {
							if(CheckCombat(hexRef) == true) {
								mapEnabled = false;
								GameObject enemyUnitRef = null;
								// There is no break, so if several units share the hex, the last
								// one in allUnits becomes the defender.
								foreach(GameObject checkUnit in unitControl.GetComponent<UnitControl>().allUnits) {
									if(checkUnit.GetComponent<Infantry>().sector1 == hexRef) {
										enemyUnitRef = checkUnit;
									}
								}
								// The combat window is opened before InitiateCombat and
								// SetCombatValues run, so both act on an active window.
								setCombat.SetActive(true);
								setCombat.GetComponent<SetCombat>().OpenCombat();
								tutorial.GetComponent<SetTutorial>().ShowPanel(9);
								combatControl.GetComponent<Combat>().InitiateCombat(selectedUnit, enemyUnitRef);
								setCombat.GetComponent<SetCombat>().SetCombatValues(selectedUnit, enemyUnitRef);	
								return;
							}
						}
						
					}
					

					// Any click that neither moved nor attacked is a plain selection. It resets
					// the supplies toggle and shows the clicked sector's details. Returning here
					// means one click handles only one hex.
					suppliesButton.GetComponent<GUITexture>().texture = suppliesoff.GetComponent<GUITexture>().texture;
					suppliesSet = false;
					setCommandBar.GetComponent<SetCommandBar>().suppliesSet = false;

					selectedHex.GetComponent<Sector>().DisplaySector();
						
					 setCommandBar.GetComponent<SetCommandBar>().DisplayCommandBox();

					return;
					
				}
			}
		}
	}
	
	public void NextTurn() {
	
		// IntegrityCheck only writes to the log; it changes no state.
		IntegrityCheck();
		RefreshScore();

		// Every unit's attackedBy list is emptied at every phase change, not just at the end of a
		// turn.
		foreach(GameObject unitRef in unitControl.GetComponent<UnitControl>().everyUnit) {
			unitRef.GetComponent<Infantry>().attackedBy.Clear();
		}
		
		setCommandBar.GetComponent<SetCommandBar>().actionPointsText.text = "N/A";
		bool nextAlliedTurn = false;
		undoUnit = null;
		// The phase advances before the end-game check, so turnPhase 1 here means a new movement
		// phase is starting.
		turnPhase++;
		
		// Only check for end game at the start of a turn cycle
		if(turnPhase <= 1) {
			CheckEndgame ();
			// When CheckEndgame has opened the game-over window, the hand-over screen is hidden,
			// the clock text is refreshed and nothing more runs.
			if(setGameOver.activeSelf == true) {
				nextTurnScreen.SetActive(false);
				DisplayTime ();
				return;
			}
		}
		
		UndisplaySector();
		
		selectedHex = null;
		selectedUnit = null;
	
		// Selectors are hidden by moving them far off the map instead of disabling them.
		unitSelector.transform.position = new Vector3(-10000, -10000, -10000);
		hqSelector.transform.position = new Vector3(-10000, -10000, -10000);
		
		setCommandBar.GetComponent<SetCommandBar>().DisplayCommandBox();
		ClearGrid(false);
		
		
		// Past logistics, play passes to the next seat. With two players, seat 0 goes to 3 and
		// back to 0. The clock and turnNumber advance only on the return to 0, so both sides play
		// in each two-hour step.
		if(turnPhase > 3) {		
			
			NextPlayerNumber();
			
			if(playerTurnNo == 0) {
				turnNumber++;
				AdvanceTime();
				ClearGrid(false);	
			}
			
			// The new side always starts in phase 0, drop or reinforcements.
			turnPhase = 0;
			
			// The end game is checked again because AdvanceTime may just have reached the end
			// time.
			CheckEndgame ();
			if(setGameOver.activeSelf == true) {
				nextTurnScreen.SetActive(false);
				DisplayTime ();
				return;
			}
			
			if(onlineGame == false) {
				DisplayTurnBox();
			}
			
			// Marks a hand-over. Further down, every unit is hidden instead of being redrawn for
			// the new side.
			nextAlliedTurn = true;
			newsTicker.GetComponent<SetTickerTape>().newsText.text = combatControl.GetComponent<Combat>().combatCommentary;
			newsTicker.GetComponent<SetTickerTape>().RefreshSize();
			
			
			// Statuses above 90 count down once per hand-over, and a unit is removed once its
			// status is in 91..97. For example, 99 becomes 98 and stays, then becomes 97 on the
			// next hand-over and is removed; 91 becomes 90 and is not removed.
			foreach(GameObject unitRef in unitControl.GetComponent<UnitControl>().everyUnit) {
				if(unitRef.GetComponent<Infantry>().unitStatus > 90) {
					unitRef.GetComponent<Infantry>().unitStatus--;
				}
				if(unitRef.GetComponent<Infantry>().unitStatus <= 97 && unitRef.GetComponent<Infantry>().unitStatus > 90) {
					unitRef.GetComponent<Infantry>().RemoveUnit();
					
				}
			}

			// Smoke fades once per hand-over, not once per phase.
			foreach(GameObject sectorRef in hexGrid) {
				if(sectorRef.GetComponent<Sector>().smokeDuration > 0) {
					sectorRef.GetComponent<Sector>().reduceSmoke();
				}
			}
			
			combatControl.GetComponent<Combat>().combatCommentary = string.Empty;
			// The save at a hand-over passes true; saves after other phases pass false (see the
			// end of NextTurn).
			settingsWindow.GetComponent<Settings>().SaveGame(true);
			
			// In an online game the board is reset after the hand-over save, without returning to
			// the home screen.
			if(onlineGame == true) {
				CloseDownGame(false);
			}
			
		}
		
		
		// Night runs from 20:00 to 06:00 inclusive. It halves command points, quarters assault
		// points, halves vision and changes the lighting.
		nightTime = false;
		if(timeHour >= 20 || timeHour <= 6) {
			nightTime = true;
		}
		
		// Only the acting side's units are reset. Movement is restored only in phase 1, so no unit
		// can move in any other phase.
		foreach(GameObject unitRef in unitControl.GetComponent<UnitControl>().allUnits) {
			if(unitRef.GetComponent<Infantry>().PlayerUnit() == true) {
				if(turnPhase == 1) {
					unitRef.GetComponent<Infantry>().movement_left = unitRef.GetComponent<Infantry>().movement;
					unitRef.GetComponent<Infantry>().actionThisTurn = false;
				} else {
					unitRef.GetComponent<Infantry>().movement_left = 0;
				}
				
				unitRef.GetComponent<Infantry>().attackRange = false;
				// At the start of combat, units that are defending, resting or out of supply are
				// marked as already done, so they cannot attack this phase.
				if(turnPhase == 2) {
					unitRef.GetComponent<Infantry>().combatComplete = false;
					if(unitRef.GetComponent<Infantry>().defending == true) {
						unitRef.GetComponent<Infantry>().combatComplete = true;
					}
					if(unitRef.GetComponent<Infantry>().resting == true) {
						unitRef.GetComponent<Infantry>().combatComplete = true;
					}
					if(unitRef.GetComponent<Infantry>().supply == 0) {
						unitRef.GetComponent<Infantry>().combatComplete = true;
					}
				}
			}
		}
		

		combatFound = false;
		
		// Visibility is redrawn for the acting side. At a hand-over every unit is hidden instead,
		// so the next player sees nothing until a later refresh.
		if(nextAlliedTurn == false) {
			RefreshUnitDisplay();
		} else {
			ClearAllUnits();
		}
		
		setCommandBar.GetComponent<SetCommandBar>().DisplayCommandBox();
		
		// The logistics window is asked to skip its popup when the setting is off or when the
		// computer's side is acting in single-player.
		if(turnPhase == 3) {
			bool showLogPopup = gameSettings.GetComponent<GameSettings>().logisticsOn;
			if(playerCount == 1 && computerAllies == alliedTurn) {
				showLogPopup = false;
			}
			logisticsWindow.GetComponent<LogisticsWindow>().DisplayLogistics(!showLogPopup);
		}

		// combatFound was cleared just above and may have been set again by RefreshUnitDisplay. If
		// no unit can attack, the combat phase is skipped by a recursive call that moves on to
		// logistics.
		if(turnPhase == 2 && combatFound == false) {
			NextTurn();
		}
		
		// Command points are the side's base (2 for Allies with two or fewer players, 1 otherwise,
		// or axisCommandPoints) plus each of its units' commandPoints. For example, 6 Allied units
		// with 1 point each give 2+6 = 8. In daylight assault points are halved. The day-17 14:00
		// Allied bonus doubles 8 to 16, and the cap then cuts it to 6.
		if(turnPhase == 1) {
			
			int playerUnitCount = 0;
			
			if(alliedTurn == true) {
				if(playerCount <= 2) {
					alliedCommandPoints = 2;
				} else {
					alliedCommandPoints = 1;
				}
				totalCommandPoints = alliedCommandPoints;
				totalAssaultPoints = alliedAssaultPoints;
			} else {
				totalCommandPoints = axisCommandPoints;
				totalAssaultPoints = axisAssaultPoints;
			}
			
			foreach(GameObject unitRef in unitControl.GetComponent<UnitControl>().allUnits){
				// The old health, morale and supply values of every unit on both sides are saved
				// at the start of movement. This gives a baseline for comparing changes later in
				// the turn.
				unitRef.GetComponent<Infantry>().oldHealth = unitRef.GetComponent<Infantry>().effectiveness;
				unitRef.GetComponent<Infantry>().oldMorale = unitRef.GetComponent<Infantry>().morale;
				unitRef.GetComponent<Infantry>().oldSupply = unitRef.GetComponent<Infantry>().supply;
				if(unitRef.GetComponent<Infantry>().PlayerUnit()) {
					playerUnitCount++;
					totalCommandPoints = totalCommandPoints + unitRef.GetComponent<Infantry>().commandPoints;
					totalAssaultPoints = totalAssaultPoints + unitRef.GetComponent<Infantry>().assaultPoints;
				}
			}
			
			// Integer division: at night 8 command points become 4, and 6 assault points become 1.
			if(nightTime == true) {
				totalCommandPoints = totalCommandPoints/2;
				totalAssaultPoints = totalAssaultPoints/4;
			} else {
				totalAssaultPoints = totalAssaultPoints/2;
			}

			if(dateDay == 17 && timeHour == 14 && alliedTurn == true) {
				totalCommandPoints = totalCommandPoints * 2;
			}
			
			// Neither budget can be larger than the number of units the side owns.
			if(totalCommandPoints > playerUnitCount) {
				totalCommandPoints = playerUnitCount;
			}

			if(totalAssaultPoints > playerUnitCount) {
				totalAssaultPoints = playerUnitCount;
			}

			usedCommandPoints = totalCommandPoints;
			setCommandBar.GetComponent<SetCommandBar>().actionPointsText.text = usedCommandPoints + " / " + totalCommandPoints;
			
			// A unit is picked only for a human side. Because false is passed, the selection is
			// cleared but the camera still pans to that unit.
			if(playerCount != 1 || alliedTurn != computerAllies) {
				FindNextUnit(false);
			}
		}
		
		// Assault points are reset only when combat is actually possible this phase.
		if(turnPhase == 2 && combatFound == true) {
			usedAssaultPoints = totalAssaultPoints;
			setCommandBar.GetComponent<SetCommandBar>().actionPointsText.text = usedAssaultPoints + " / " + totalAssaultPoints;
			tutorial.GetComponent<SetTutorial>().ShowPanel(8);
		}
		
		if(turnPhase == 1 || turnPhase == 2) {
			turnSplash.SetActive(true);
		}
		
		// Every phase except a hand-over is saved here with false; hand-overs are saved above with
		// true.
		if(turnPhase != 0) {
			settingsWindow.GetComponent<Settings>().SaveGame(false);
		}

	}
	
	/// <summary>
	/// Each turn adds two hours, and a result after 20:00 or at 06:00 or earlier gets two more, so
	/// night turns last four hours. From 18:00 the clock goes 20, then 24 which wraps to 0 of the
	/// next day, then 4, 8, 10. Every month counts as 30 days.
	/// </summary>
	public void AdvanceTime() {
	
		timeHour = timeHour + 2;
		
		if(timeHour > 20 || timeHour <= 6) {
			timeHour = timeHour + 2;
		}
		
		if(timeHour > 23) {
			timeHour = timeHour - 24;
			dateDay++;
			if(dateDay > 30) {
				dateDay = dateDay - 30;
				dateMonth++;
			}
		}
		
	}
	
	/// <summary>
	/// Moves to the next eligible unit of the acting side in unitId order and wraps to the smallest
	/// ID. A unit is eligible in movement if it has movement left and has taken no action, and in
	/// combat if combatAvailable is set. For example, with IDs 3, 7 and 12 and unit 7 selected, it
	/// picks 12; with 12 selected, nothing is higher, so it picks 3.
	/// </summary>
	public void FindNextUnit(bool _selectUnit) {
		
		GameObject smallestIdUnit = null;
		GameObject nextUnit = null;
		GameObject bestUnit = null;
		// 99999 stands for "none found", so unit IDs must stay below it. With no unit selected,
		// selectedId is 0 and the smallest positive ID is picked.
		int smallestIdValue = 99999;
		int selectedId = 0;
		int nextIdValue = 99999;

		if(selectedUnit != null) {
			selectedId = selectedUnit.GetComponent<Infantry>().unitId;
		}
		
		foreach(GameObject unitRef in unitControl.GetComponent<UnitControl>().allUnits) {
			if(unitRef.GetComponent<Infantry>().PlayerUnit() == true) {
				if((turnPhase == 1 && unitRef.GetComponent<Infantry>().movement_left > 0 && unitRef.GetComponent<Infantry>().actionThisTurn == false) ||
					(turnPhase == 2 && unitRef.GetComponent<Infantry>().combatAvailable == true)){

					int currentUnitId = unitRef.GetComponent<Infantry>().unitId;
	
					if(currentUnitId < smallestIdValue) {
						smallestIdValue = currentUnitId;
						smallestIdUnit = unitRef;
					}
					if(currentUnitId > selectedId && currentUnitId < nextIdValue) {
						nextIdValue = currentUnitId;
						nextUnit = unitRef;
					}
				}
			}
		}
		
		if(nextIdValue == 99999) {
			bestUnit = smallestIdUnit;
		} else {
			bestUnit = nextUnit;
		}

		// If no unit is eligible, nothing changes: not the selection, not the camera.
		if(bestUnit != null) {
			
			float tvX = bestUnit.transform.position.x;
			float tvZ = bestUnit.transform.position.z;
			
			// With true the unit is selected, and its HQ is marked if it has one. With false any
			// selection is cleared, but the camera still moves and the sector is still shown.
			if(_selectUnit == true) {
				setCommandBar.GetComponent<SetCommandBar>().selectedUnit = bestUnit;
				selectedUnit = bestUnit;
				unitSelector.transform.position = selectedUnit.transform.position;
				if(selectedUnit.GetComponent<Infantry>().hq != null && selectedUnit.GetComponent<Infantry>().PlayerUnit() == true) {
					hqSelector.transform.position = selectedUnit.GetComponent<Infantry>().hq.transform.position;
				} else {
					hqSelector.transform.position = new Vector3(-10000, -10000, -10000);
				}
			} else {
				Debug.Log ("Clearing any selections");
				selectedUnit = null;
				setCommandBar.GetComponent<SetCommandBar>().selectedUnit = null;
				setCommandBar.GetComponent<SetCommandBar>().DisplayCommandBox();
				ClearGrid(false);
			}
			// The camera pans across to the unit at its current height; CameraControl moves it
			// while moveActive is set.
			Camera.main.GetComponent<CameraControl>().endPos = new Vector3(tvX, Camera.main.transform.position.y, tvZ);
			Camera.main.GetComponent<CameraControl>().moveActive = true;
			
			bestUnit.GetComponent<Infantry>().sector1.GetComponent<Sector>().DisplaySector();
		}

	}
	
	/// <summary>
	/// Redraws the map from scratch. It destroys target and selector markers, makes every hex
	/// visible with the clear texture and, unless exclude_values is true, resets the path fields.
	/// Note that unreached here means -1 for moveCost and moveTotal, while UnsetDistance uses
	/// 99999.
	/// </summary>
	public void ClearGrid(bool exclude_values = false) {

		GameObject[] targets = GameObject.FindGameObjectsWithTag("Target");
		foreach(GameObject target in targets) {
			Destroy(target.gameObject);
		}
		
		GameObject[] selectors = GameObject.FindGameObjectsWithTag("Selector");
		foreach(GameObject selector in selectors) {
			Destroy(selector.gameObject);
		}
		
		foreach(GameObject gridHex in hexGrid) {
			if(gridHex.GetComponent<Renderer>().enabled == false) {
				gridHex.GetComponent<Renderer>().enabled = true;
			}
			gridHex.GetComponent<Renderer>().material.mainTexture = clearHex.GetComponent<Renderer>().material.mainTexture;
			if(exclude_values == false) {
				gridHex.GetComponent<Sector>().distance = -1;
				gridHex.GetComponent<Sector>().moveCost = -1;
				gridHex.GetComponent<Sector>().aiMoveCost = -1;
				gridHex.GetComponent<Sector>().moveTotal = -1;
				gridHex.GetComponent<Sector>().supplyTotal = 0;
				gridHex.GetComponent<Sector>().sectorSupplied = false;
			}
		}
		
		// combatFound is recomputed from the units' combatAvailable flags, and each unit that can
		// still attack has its hex painted red.
		combatFound = false;
		foreach(GameObject unitRef in unitControl.GetComponent<UnitControl>().allUnits) {
			if(unitRef.GetComponent<Infantry>().combatAvailable == true) {
				combatFound = true;
				unitRef.GetComponent<Infantry>().sector1.GetComponent<Renderer>().material.mainTexture = redHex.GetComponent<Renderer>().material.mainTexture;
			}
		}
		
		// The night tint is not used while the map view is open, so that view always gets
		// daylight.
		if((timeHour >= 20 || timeHour <= 6) && setViewMap.activeSelf == false) {
			lt.intensity = 1;
			Color nightTimeColour = new Color (0.388f, 0.584f, 0.855f, 1f);
			lt.color = nightTimeColour;
		} else {
			Color dayTimeColour = new Color (1, 1, 1, 1);
			lt.color = dayTimeColour;
			lt.intensity = 0.75f;
		}
	}
	
	/// <summary>
	/// Reveals the enemies the given unit can see. At night the range is halved, so 4 becomes 2.
	/// This runs SetDistance from the unit's hex and so overwrites the shared distance and vision
	/// fields.
	/// </summary>
	public void CheckVisibleEnemies(GameObject unit, float _distance) {
		
		if(timeHour >= 20 || timeHour <= 6) {
			_distance = _distance/2;
		}
		
		SetDistance(unit.GetComponent<Infantry>().sector1, _distance, unit);
		// In hot-seat play the viewer is the acting side; in single-player it is always the human
		// side, whoever's turn it is.
		bool allied = alliedTurn;
		if(playerCount == 1) {
			allied = !computerAllies;
		}
		
		foreach(GameObject unitRef in unitControl.GetComponent<UnitControl>().allUnits) {
			if(unitRef.GetComponent<Infantry>().allied != allied) {
				if(unitRef.GetComponent<Infantry>().sector1 != null){
					// && binds tighter than ||. An enemy is shown if the vision cost to reach it
					// is within range, or if it stands next to the unit (distance 1), whatever the
					// terrain. This method only shows units and never hides them.
					if(unitRef.GetComponent<Infantry>().sector1.GetComponent<Sector>().visionTotal != -1 && unitRef.GetComponent<Infantry>().sector1.GetComponent<Sector>().visionTotal <= _distance ||
						unitRef.GetComponent<Infantry>().sector1.GetComponent<Sector>().distance == 1) {
						unitRef.GetComponent<Renderer>().enabled = true;
						unitRef.GetComponent<Infantry>().unitHealthIndicator.GetComponent<Renderer>().enabled = true;
						unitRef.GetComponent<Infantry>().DisplayUnitComponents();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Needs distance values from a SetDistance call started at this unit's hex. combatAvailable is
	/// cleared first and set again only if some visible, active enemy is within range. When one is,
	/// the attacker's hex turns red, and the target's hex too if lightEnemyUnit is true.
	/// </summary>
	public void LightEnemyUnit(GameObject unit, int range, bool lightEnemyUnit) {
		GameObject[] targets = GameObject.FindGameObjectsWithTag("Target");
		foreach(GameObject target in targets) {
			Destroy(target.gameObject);
		}

		GameObject attackColour = redHex;
		
		unit.GetComponent<Infantry>().combatAvailable = false;
		
		foreach(GameObject unitRef in unitControl.GetComponent<UnitControl>().allUnits) {
			if(unitRef.GetComponent<Infantry>().allied != alliedTurn && unitRef.GetComponent<Infantry>().unitStatus == 1) {
				if(unitRef.GetComponent<Infantry>().sector1.GetComponent<Sector>().distance != -1 && unitRef.GetComponent<Infantry>().sector1.GetComponent<Sector>().distance <= range && unitRef.GetComponent<Renderer>().enabled == true){
					if(lightEnemyUnit == true) {
						GameObject attackTarget = unitRef.GetComponent<Infantry>().sector1;
						attackTarget.GetComponent<Renderer>().material.mainTexture = attackColour.GetComponent<Renderer>().material.mainTexture;			
						attackTarget.GetComponent<Renderer>().enabled = true;
					}
					
					unit.GetComponent<Infantry>().attackRange = true;

					unit.GetComponent<Infantry>().sector1.GetComponent<Renderer>().material.mainTexture = attackColour.GetComponent<Renderer>().material.mainTexture;
					unit.GetComponent<Infantry>().sector1.GetComponent<Renderer>().enabled = true;
					
					combatFound = true;
					unit.GetComponent<Infantry>().combatAvailable = true;
				}
			}
		}
	}

	/// <summary>
	/// Hides every active enemy unit and its markers, then shows the viewer's active units and
	/// reveals whatever each of them can see. CheckVisibleEnemies only shows units, so what is
	/// visible is the union of all the viewer's units' sight.
	/// </summary>
	public void RefreshUnitDisplay() {
		
		bool allied = alliedTurn;
		if(playerCount == 1) {
			allied = !computerAllies;
		}

		foreach(GameObject unitRef in unitControl.GetComponent<UnitControl>().allUnits) {
			if(unitRef.GetComponent<Infantry>().allied != allied && unitRef.GetComponent<Infantry>().unitStatus == 1) {
				unitRef.GetComponent<Renderer>().enabled = false;
				unitRef.GetComponent<Infantry>().unitHealthIndicator.GetComponent<Renderer>().enabled = false;
				unitRef.GetComponent<Infantry>().unitDefendIndicator.GetComponent<Renderer>().enabled = false;
				unitRef.GetComponent<Infantry>().unitDigInIndicator.GetComponent<Renderer>().enabled = false;
				unitRef.GetComponent<Infantry>().unitRestIndicator.GetComponent<Renderer>().enabled = false;
				unitRef.GetComponent<Infantry>().unitMovementTag.GetComponent<Renderer>().enabled = false;
				unitRef.GetComponent<Infantry>().unitSupplyTag.GetComponent<Renderer>().enabled = false;
				unitRef.GetComponent<Infantry>().unitEliteTag.GetComponent<Renderer>().enabled = false;
			}
		}
		
		foreach(GameObject unitRef in unitControl.GetComponent<UnitControl>().allUnits) {
			if(unitRef.GetComponent<Infantry>().allied == allied && unitRef.GetComponent<Infantry>().unitStatus == 1) {
				unitRef.GetComponent<Renderer>().enabled = true;
				if(unitRef.GetComponent<Infantry>().unitStatus == 1) {
					unitRef.GetComponent<Infantry>().unitHealthIndicator.GetComponent<Renderer>().enabled = true;
				}
				unitRef.GetComponent<Infantry>().DisplayUnitComponents();   
				CheckVisibleEnemies(unitRef, unitRef.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().visionRange);
			}
		}
		
		// In combat, each of the acting side's units that is not done or resting gets
		// combatAvailable recomputed. UnsetDistance runs after each one so its range data does not
		// leak into the next check.
		if(turnPhase == 2) {
			foreach(GameObject unitRef in unitControl.GetComponent<UnitControl>().allUnits) {
				if(unitRef.GetComponent<Infantry>().PlayerUnit() == true && 
				unitRef.GetComponent<Infantry>().combatComplete == false && unitRef.GetComponent<Infantry>().sector1 != null &&
				unitRef.GetComponent<Infantry>().resting == false
				) {
					SetDistance(unitRef.GetComponent<Infantry>().sector1, unitRef.GetComponent<Infantry>().range, unitRef);
					LightEnemyUnit(unitRef, unitRef.GetComponent<Infantry>().range, false);
					UnsetDistance();
				}
			}	
		}
	
	}
	
	/// <summary>
	/// Waiting zero seconds still resumes on a later frame, so the refresh runs after the current
	/// frame's changes.
	/// </summary>
	public IEnumerator RefreshUnitDisplayThread() {
		yield return new WaitForSeconds(0);
		RefreshUnitDisplay();
	}

	/// <summary>
	/// Used at a hand-over. It hides every unit and clears per-turn combat and move flags for all
	/// units on both sides.
	/// </summary>
	private void ClearAllUnits() {
		foreach(GameObject unitRef in unitControl.GetComponent<UnitControl>().allUnits) {
			unitRef.GetComponent<Renderer>().enabled = false;
			unitRef.GetComponent<Infantry>().unitHealthIndicator.GetComponent<Renderer>().enabled = false;
			unitRef.GetComponent<Infantry>().unitDefendIndicator.GetComponent<Renderer>().enabled = false;
			unitRef.GetComponent<Infantry>().unitDigInIndicator.GetComponent<Renderer>().enabled = false;
			unitRef.GetComponent<Infantry>().unitRestIndicator.GetComponent<Renderer>().enabled = false;
			unitRef.GetComponent<Infantry>().unitMovementTag.GetComponent<Renderer>().enabled = false;
			unitRef.GetComponent<Infantry>().unitSupplyTag.GetComponent<Renderer>().enabled = false;
			unitRef.GetComponent<Infantry>().unitEliteTag.GetComponent<Renderer>().enabled = false;
			unitRef.GetComponent<Infantry>().combatComplete = false;
			unitRef.GetComponent<Infantry>().combatAvailable = false;
			unitRef.GetComponent<Infantry>().artilleryStrike = false;
			unitRef.GetComponent<Infantry>().attackedThisTurn = false;
			unitRef.GetComponent<Infantry>().unitMoveTurn = false;
		}
	}

	/// <summary>
	/// Sets the phase title and lights or greys the command buttons. In movement with points left,
	/// dig-in and defend are lit only if the selected unit is not resting and has taken no action,
	/// and rest is lit if it has taken no action. With no points left all three are off. Phases 0
	/// and 3 leave the unit buttons as they were.
	/// </summary>
	public void DisplayCommandBox() {
		
		switch(turnPhase) {
			case 0:
				commandPhaseText.text = "Drop";
				if(alliedTurn == false) {
					commandPhaseText.text = "Reinforcements";
				}
				break;
			case 1:
				commandPhaseText.text = "Movement";
				break;
			case 2:
				commandPhaseText.text = "Combat";
				break;
			case 3:
				commandPhaseText.text = "Logistics";
				break;
		}
		
		if(turnPhase == 1 && usedCommandPoints > 0) {
			
			if(selectedUnit != null) {
				suppliesButton.texture = suppliesOn;
				infoButton.texture = infoOn;
				if(selectedUnit.GetComponent<Infantry>().resting == false && selectedUnit.GetComponent<Infantry>().actionThisTurn == false) {
					unitDigIn.texture = digInOn;
				} else {
					unitDigIn.texture = digInOff;
				}
				if(selectedUnit.GetComponent<Infantry>().resting == false && selectedUnit.GetComponent<Infantry>().actionThisTurn == false) {
					unitDefending.texture = defendOn;
				} else {
					unitDefending.texture = defendOff;
				}
				if(selectedUnit.GetComponent<Infantry>().actionThisTurn == false) {
					unitSleepBtn.texture = restOn;
				} else {
					unitSleepBtn.texture = restOff;
				}
			} else {
				suppliesButton.texture = suppliesOff;
				infoButton.texture = infoOff;
				unitDigIn.texture = digInOff;
				unitDefending.texture = defendOff;
				unitSleepBtn.texture = restOff;
			}
			
		} else if(turnPhase == 1) {
			
			if(selectedUnit != null) {
				suppliesButton.texture = suppliesOn;
				infoButton.texture = infoOn;
			} else {
				suppliesButton.texture = suppliesOff;
				infoButton.texture = infoOff;
			}
			unitDigIn.texture = digInOff;
			unitDefending.texture = defendOff;
			unitSleepBtn.texture = restOff;
			
		} else if(turnPhase == 2) {
			
			if(selectedUnit != null) {
				suppliesButton.texture = suppliesOn;
				infoButton.texture = infoOn;
			} else {
				suppliesButton.texture = suppliesOff;
				infoButton.texture = infoOff;
			}
			unitDigIn.texture = digInOff;
			unitDefending.texture = defendOff;
			unitSleepBtn.texture = restOff;
		}
		
		// Undo is offered only in movement, and only after a move has recorded undoUnit.
		if(undoUnit != null && turnPhase == 1) {
			undoButton.texture = undoOn;
		} else {
			undoButton.texture = undoOff;
		}
		
		string country = string.Empty;
		if(alliedTurn == true) {
			country = "Allied";
		} else {
			country = "Axis";
		}
		
		countryText.text = country + " Turn";
		// " Phase" is appended to the title set above, giving for example "Combat Phase".
		commandPhaseText.text = commandPhaseText.text + " Phase";
	}
	
	public void DisplayTurnBox() {
		nextTurnScreen.GetComponent<SetNextTurn>().EnableWindow();
	}
	
	public void UndisplayTurnStartBox() {
		turnStartBox.GetComponent<GUITexture>().enabled = false;
		turnDescriptionText.GetComponent<GUIText>().enabled = false;
		turnNumberText.GetComponent<GUIText>().enabled = false;
		turnOkButton.GetComponent<GUITexture>().enabled = false;
		countryFlag.GetComponent<GUITexture>().enabled = false;
		timeLeftText.GetComponent<GUIText>().enabled = false;
	}
	
	/// <summary>
	/// Writes the clock with two-digit padding and a fixed year, so day 7, month 9, 06:00 reads
	/// "06:00 07/09/" plus the year. It also counts the turns left and the time left until endDay
	/// and endHour.
	/// </summary>
	public void DisplayTime () {
		string zeroDay = string.Empty;
		string zeroMonth = string.Empty;
		string zeroHour = string.Empty;
		string zeroMinute = string.Empty;
		
		if(dateDay < 10) {
			zeroDay = "0";	
		}
		if(dateMonth < 10) {
			zeroMonth = "0";
		}
		if(timeHour < 10) {
			zeroHour = "0";
		}
		if(timeMinute < 10) {
			zeroMinute = "0";
		}
		
		// The time is appended to whatever turnNumberText already holds, while dateTimeText is
		// replaced.
		turnNumberText.text = turnNumberText.text + " (" + zeroHour + timeHour + ":" + zeroMinute + timeMinute + " " + zeroDay + dateDay + "/" + zeroMonth + dateMonth + "/1944)";
		dateTimeText.text = zeroHour + timeHour + ":" + zeroMinute + timeMinute + " " + zeroDay + dateDay + "/" + zeroMonth + dateMonth + "/1944";
		
		// Counts turns by stepping a copy of the clock the same way AdvanceTime does, starting
		// from 1. From 14:00 to an end at 20:00 on the same day it counts 14, 16, 18, 20 and gives
		// 4. If endHour is an hour the clock skips, the count stops only when the copied day goes
		// past endDay.
		int turnsRemaining = 1;
		int checkHour = timeHour;
		int checkDay = dateDay;
		bool isEndGame = false;
		while(isEndGame == false) {
			if(checkDay > endDay || (checkDay == endDay && checkHour == endHour)) {
				isEndGame = true;
			} else {
				turnsRemaining++;
				checkHour = checkHour + 2;
				if(checkHour > 20 || checkHour <= 6) {
					checkHour = checkHour + 2;
				}
				if(checkHour >= 24) {
					checkHour = checkHour - 24;
					checkDay++;
				}
			}
		}
		
		// From 20:00 on day 17 to 14:00 on day 19: daysLeft is 2, then hoursLeft is (24-20)+14 =
		// 18 and daysLeft drops to 1, which reads "1 day and 18 hours left."
		daysLeft = endDay - dateDay;
		if(timeHour > endHour) {
			hoursLeft = (24 - timeHour) + endHour;
			daysLeft--;
		} else {
			hoursLeft = endHour - timeHour;
		}
		
		// Once both the end day and the end hour are reached, every counter reads zero.
		if(dateDay >= endDay && timeHour >= endHour) {
			hoursLeft = 0;
			daysLeft = 0;
			turnsRemaining = 0;
		}
		
		if(turnsRemaining == 1) {
			turnDescriptionText.text = turnsRemaining.ToString() + " turn to go.";
		} else {
			turnDescriptionText.text = turnsRemaining.ToString() + " turns to go.";
		}
		
		timeLeftText.text = string.Empty;
		if(daysLeft > 0) {
			timeLeftText.text = daysLeft.ToString() + " day";
		}
		if(daysLeft > 1) {
			timeLeftText.text = timeLeftText.text + "s";		
		}
		if(hoursLeft > 0 && daysLeft > 0) {
			timeLeftText.text = timeLeftText.text + " and ";
		}
		// The hour part is always written when no whole day is left, even at 0 hours. With 2 days
		// and 0 hours only "2 days" appears.
		if(hoursLeft > 0 || daysLeft == 0) {
			timeLeftText.text = timeLeftText.text + hoursLeft.ToString() + " hours left.";		
		}
		
		timeLeftText.text = timeLeftText.text + "";
		
		// Fewer than four turns left counts as nearing the end.
		if(turnsRemaining < 4) {
			nearingEndgame = true;
		} else {
			nearingEndgame = false;
		}
	}
	
	/// <summary>
	/// Hides every field of the hex and unit info panel; NextTurn calls it so no stale details stay
	/// on screen after a phase change.
	/// </summary>
	private void UndisplaySector() {
		hexInfoTitle.GetComponent<GUIText>().enabled = false;
		
		hexUnit.GetComponent<GUITexture>().enabled = false;
		unitTitle1.GetComponent<GUIText>().enabled = false;
		unitTitle2.GetComponent<GUIText>().enabled = false;
		unitTitle3.GetComponent<GUIText>().enabled = false;

		unitMorale.GetComponent<GUITexture>().enabled = false;
		unitMoraleText.GetComponent<GUIText>().enabled = false;
		unitMovement.GetComponent<GUITexture>().enabled = false;
		unitMovementText.GetComponent<GUIText>().enabled = false;
		unitSupply.GetComponent<GUITexture>().enabled = false;
		unitSupplyText.GetComponent<GUIText>().enabled = false;
		unitRange.GetComponent<GUITexture>().enabled = false;
		unitRangeText.GetComponent<GUIText>().enabled = false;
		hexInfoTerrain.GetComponent<GUIText>().enabled = false;
	}
	
	/// <summary>
	/// Marks every hex as unreached before a new fill. -1 means no ring or step reached yet, and
	/// 99999 means no move cost found. Enemy costs and the adjacency flag are cleared so the next
	/// fill can add them again.
	/// </summary>
	public void UnsetDistance() {
		
		foreach(GameObject sectorRef in hexGrid) {
			sectorRef.GetComponent<Sector>().distance = -1;
			sectorRef.GetComponent<Sector>().moveDistance = -1;
			sectorRef.GetComponent<Sector>().moveCost = 99999;
			sectorRef.GetComponent<Sector>().flatMoveTotal = 99999;
			sectorRef.GetComponent<Sector>().aiMoveCost = -1;
			sectorRef.GetComponent<Sector>().moveTotal = 99999;
			sectorRef.GetComponent<Sector>().supplyTotal = 0;
			sectorRef.GetComponent<Sector>().visionTotal = -1;
			
			sectorRef.GetComponent<Sector>().enemyMoveCost = 0;
			sectorRef.GetComponent<Sector>().enemySupplyCost = 0;
			sectorRef.GetComponent<Sector>().adjacentEnemy = false;
		}
	}
	
	/// <summary>
	/// Labels hexes in rings outward from currentHex. Each pass scans the whole grid for hexes in
	/// ring distanceCount and gives their unlabelled neighbours ring distanceCount+1. visionTotal
	/// keeps the cheapest sum of visionCost along ring-increasing paths. The loop runs up to and
	/// including _distance, so with _distance 2, rings up to 3 are labelled.
	/// </summary>
	public void SetDistance(GameObject currentHex, float _distance, GameObject _unit) {
		
		UnsetDistance();
		
		currentHex.GetComponent<Sector>().distance = 0;
		currentHex.GetComponent<Sector>().visionTotal = 0;
		
		for(int distanceCount = 0; distanceCount <= _distance; distanceCount++) {
			
			foreach(GameObject sectorRef in hexGrid) {
				if(sectorRef.GetComponent<Sector>().distance == distanceCount) {
					
					// Get all adjacent hexes
					int adjCount = 0;
					foreach(GameObject adjHex in sectorRef.GetComponent<Sector>().GetAdjacentHex()) {
						if(adjHex != null) {
							if(adjHex.GetComponent<Sector>().distance == -1) {
								adjHex.GetComponent<Sector>().distance = distanceCount + 1;
								adjHex.GetComponent<Sector>().visionTotal = sectorRef.GetComponent<Sector>().visionTotal + adjHex.GetComponent<Sector>().visionCost;
							} else if (adjHex.GetComponent<Sector>().distance == (distanceCount + 1)) {
								float newVisionValue = sectorRef.GetComponent<Sector>().visionTotal + adjHex.GetComponent<Sector>().visionCost;
								if(newVisionValue < adjHex.GetComponent<Sector>().visionTotal) {
									adjHex.GetComponent<Sector>().visionTotal = newVisionValue;
								}
							}
						}
						adjCount++;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Builds the movement map used for moves and computer paths. _distance limits the number of
	/// steps, not movement points. Every hex is reset first, then enemy costs are added, then ring
	/// distances and vision, then move and supply totals by step count. Hexes never reached end
	/// with 99999.
	/// </summary>
	public void SetDistancePlus(GameObject currentHex, float _distance, GameObject _unit) {

		GameObject unitType = _unit.GetComponent<Infantry>().unitType;
		
		UnsetDistance ();
		
		currentHex.GetComponent<Sector> ().distance = 0;
		currentHex.GetComponent<Sector> ().moveDistance = 0;
		currentHex.GetComponent<Sector> ().moveCost = currentHex.GetComponent<Sector> ().GetMoveCost (unitType, -1);
		currentHex.GetComponent<Sector> ().moveTotal = 0;
		currentHex.GetComponent<Sector> ().flatMoveTotal = 0;
		currentHex.GetComponent<Sector> ().visionTotal = 0;
		currentHex.GetComponent<Sector> ().supplyTotal = 0;

		foreach (GameObject unitRef in unitControl.GetComponent<UnitControl>().allUnits) {
			if (unitRef.GetComponent<Infantry> ().allied != alliedTurn) {
				if (unitRef.GetComponent<Infantry> ().unitStatus == 1) {
			
					GameObject enemyLocation = unitRef.GetComponent<Infantry> ().sector1;
			
					if (enemyLocation != null) {
						// An enemy's hex costs 1000 more to enter only when the mover knows about
						// it. That is always on the computer's turn, and on a human turn only if
						// the enemy is shown. Supply cost counts every active enemy, shown or not:
						// +1000 on its hex and +10 on each neighbour.
						if((playerCount == 1 && alliedTurn == computerAllies) || (playerCount == 1 && alliedTurn != computerAllies && unitRef.GetComponent<Renderer>().enabled == true) || (playerCount >= 2 && unitRef.GetComponent<Renderer>().enabled == true)) {
							enemyLocation.GetComponent<Sector>().enemyMoveCost = enemyLocation.GetComponent<Sector>().enemyMoveCost + 1000;
						}
						enemyLocation.GetComponent<Sector>().enemySupplyCost = enemyLocation.GetComponent<Sector>().enemySupplyCost + 1000;
						foreach(GameObject adjHex in enemyLocation.GetComponent<Sector>().GetAdjacentHex()) {
							if(adjHex != null) {
								adjHex.GetComponent<Sector>().enemySupplyCost = adjHex.GetComponent<Sector>().enemySupplyCost + 10;
								if(unitRef.GetComponent<Renderer>().enabled == true) {
									// Only neighbours of shown enemies are marked adjacentEnemy;
									// movement treats those hexes as a zone that stops the unit.
									adjHex.GetComponent<Sector>().adjacentEnemy = true;
								}
							}
						}
					}
				}
			} 
		}
		// The acting side's own hexes are never treated as next to an enemy. This assumes every
		// active friendly unit has a sector.
		foreach (GameObject unitRef in unitControl.GetComponent<UnitControl>().allUnits) {
			if (unitRef.GetComponent<Infantry> ().allied == alliedTurn) {
				if (unitRef.GetComponent<Infantry> ().unitStatus == 1) {
					unitRef.GetComponent<Infantry>().sector1.GetComponent<Sector>().adjacentEnemy = false;
				}
			}
		}
		
		// Each ring is labelled first and only then relaxed, so every hex in a ring compares
		// vision sums from all of its parents in the ring before.
		for (int distanceCount = 0; distanceCount <= _distance; distanceCount++) {
			foreach (GameObject sectorRef in hexGrid) {
				if (sectorRef.GetComponent<Sector>().distance == distanceCount) {
					foreach (GameObject adjHex in sectorRef.GetComponent<Sector>().GetAdjacentHex()) {
						if (adjHex != null && adjHex.GetComponent<Sector>().distance == -1) {
							adjHex.GetComponent<Sector>().distance = distanceCount + 1;
							adjHex.GetComponent<Sector>().visionTotal = sectorRef.GetComponent<Sector>().visionTotal + adjHex.GetComponent<Sector>().visionCost;
						}	
					}
				}
			}
			foreach (GameObject sectorRef in hexGrid) {
				if (sectorRef.GetComponent<Sector>().distance == distanceCount) {
					foreach (GameObject adjHex in sectorRef.GetComponent<Sector>().GetAdjacentHex()) {
						if (adjHex != null && adjHex.GetComponent<Sector>().distance == (distanceCount+1)) {
							float newVisionValue = sectorRef.GetComponent<Sector>().visionTotal + adjHex.GetComponent<Sector>().visionCost;
							if (newVisionValue < adjHex.GetComponent<Sector>().visionTotal) {
								adjHex.GetComponent<Sector>().visionTotal = newVisionValue;
							}
						}	
					}
				}
			}
		}
		
		int moveCounter = 0;
		// Move expansion works by step count. A neighbour is reached at step moveCounter+1 if its
		// terrain cost is below 99999. moveTotal adds the enemy penalty, flatMoveTotal is terrain
		// cost only, and supplyTotal adds supplyCost plus enemySupplyCost.
		while(moveCounter <= _distance) {
			foreach (GameObject sectorRef in hexGrid) {
				if (sectorRef.GetComponent<Sector>().moveDistance == moveCounter) {
					foreach (GameObject adjHex in sectorRef.GetComponent<Sector>().GetAdjacentHex()) {
						if (adjHex != null) {
							float adjCost = adjHex.GetComponent<Sector>().GetMoveCost(unitType, -1);
							float moveLeft = _unit.GetComponent<Infantry>().movement_left;
							float moveDiff = moveLeft - sectorRef.GetComponent<Sector>().moveTotal;
							// Entering a hex next to a shown enemy costs at least all the movement
							// the unit has left. For example, with movement_left 6, a parent total
							// of 2 and a terrain cost of 1, the cost becomes max(1, 4) = 4, so the
							// total is 6 and the unit cannot go further.
							if(adjHex.GetComponent<Sector>().adjacentEnemy == true) {
								adjCost = Mathf.Max(adjCost, moveDiff);
							}
							if ((adjHex.GetComponent<Sector>().moveDistance == -1) && (adjCost < 99999)) {
								adjHex.GetComponent<Sector>().moveDistance = moveCounter + 1;
								adjHex.GetComponent<Sector>().moveCost = adjCost;
								adjHex.GetComponent<Sector>().moveTotal = sectorRef.GetComponent<Sector>().moveTotal + adjCost + adjHex.GetComponent<Sector>().enemyMoveCost;
								adjHex.GetComponent<Sector>().flatMoveTotal = sectorRef.GetComponent<Sector>().flatMoveTotal + adjCost;
								// On a first visit, supplyTotal is added to the value the hex
								// already holds, which is 0 after UnsetDistance.
								adjHex.GetComponent<Sector>().supplyTotal = adjHex.GetComponent<Sector>().supplyTotal + sectorRef.GetComponent<Sector>().supplyTotal + adjHex.GetComponent<Sector>().supplyCost + adjHex.GetComponent<Sector>().enemySupplyCost;
								if(adjHex.GetComponent<Sector>().debugSector == true && _unit.GetComponent<CpuMovement>().debugUnit == true) {
									Debug.Log ("Flat movement 1 for sector " + adjHex + " is " + adjHex.GetComponent<Sector>().flatMoveTotal);
									Debug.Log ("Distance 1 for sector " + adjHex + " is " + adjHex.GetComponent<Sector>().distance);	
								}
							} else if ((adjHex.GetComponent<Sector>().moveDistance == (moveCounter + 1))) {
								float newMoveValue = sectorRef.GetComponent<Sector>().moveTotal + adjCost + adjHex.GetComponent<Sector>().enemyMoveCost;
								float newFlatMoveValue = sectorRef.GetComponent<Sector>().flatMoveTotal + adjCost;
								float newSupplyValue = sectorRef.GetComponent<Sector>().supplyTotal + adjHex.GetComponent<Sector>().supplyCost + adjHex.GetComponent<Sector>().enemySupplyCost;
								if (newMoveValue < adjHex.GetComponent<Sector>().moveTotal) {
									adjHex.GetComponent<Sector>().moveTotal = newMoveValue;
								}
								if (newFlatMoveValue < adjHex.GetComponent<Sector>().flatMoveTotal) {
									adjHex.GetComponent<Sector>().flatMoveTotal = newFlatMoveValue;
								}
								if(newSupplyValue < adjHex.GetComponent<Sector>().supplyTotal) {
									adjHex.GetComponent<Sector>().supplyTotal = newSupplyValue;
								}
								if(adjHex.GetComponent<Sector>().debugSector == true && _unit.GetComponent<CpuMovement>().debugUnit == true) {
									Debug.Log ("Flat movement 2 is " + adjHex.GetComponent<Sector>().flatMoveTotal);
								}
							}
						}
					}
				}
			}	
			moveCounter ++;
			// One sideways pass: hexes reached at the same step may lower each other's move and
			// supply totals. This catches cheaper routes that cross between hexes of equal step
			// count.
			foreach (GameObject sectorRef in hexGrid) {
				if (sectorRef.GetComponent<Sector>().moveDistance == moveCounter) {
					foreach (GameObject adjHex in sectorRef.GetComponent<Sector>().GetAdjacentHex()) {
						if (adjHex != null && adjHex.GetComponent<Sector>().moveDistance == moveCounter) {
							float adjCost = adjHex.GetComponent<Sector>().GetMoveCost(unitType, -1);
							float moveLeft = _unit.GetComponent<Infantry>().movement_left;
							float moveDiff = moveLeft - sectorRef.GetComponent<Sector>().moveTotal;
							if(adjHex.GetComponent<Sector>().adjacentEnemy == true) {
								adjCost = Mathf.Max(adjCost, moveDiff);
							}
							float newMoveValue = sectorRef.GetComponent<Sector>().moveTotal + adjCost + adjHex.GetComponent<Sector>().enemyMoveCost;
							float newSupplyValue = sectorRef.GetComponent<Sector>().supplyTotal + adjHex.GetComponent<Sector>().supplyCost + adjHex.GetComponent<Sector>().enemySupplyCost;
							if (newMoveValue < adjHex.GetComponent<Sector>().moveTotal) {
								adjHex.GetComponent<Sector>().moveTotal = newMoveValue;
							}
							if (newSupplyValue < adjHex.GetComponent<Sector>().supplyTotal) {
								adjHex.GetComponent<Sector>().supplyTotal = newSupplyValue;
							}
						}
					}
				}
				if(currentHex.GetComponent<Sector>().debugSector == true && sectorRef.GetComponent<Sector>().moveTotal <= _unit.GetComponent<Infantry>().movement_left && sectorRef.GetComponent<Sector>().moveTotal > 0) {
					Debug.Log ("Sector " + sectorRef + " moveTotal="+ sectorRef.GetComponent<Sector>().moveTotal);
				} 
			}
		}
		
		// Hexes still unreached (-1) are set to 99999, so callers can compare with < without
		// treating them as free.
		foreach(GameObject sectorRef in hexGrid) {
			if(sectorRef.GetComponent<Sector>().distance == -1) {
				sectorRef.GetComponent<Sector>().distance = 99999;
			}
			if(sectorRef.GetComponent<Sector>().moveDistance == -1) {
				sectorRef.GetComponent<Sector>().moveDistance = 99999;
			}
			if(sectorRef.GetComponent<Sector>().flatMoveTotal == -1) {
				sectorRef.GetComponent<Sector>().flatMoveTotal = 99999;
			}
			if(sectorRef.GetComponent<Sector>().moveTotal == -1) {
				sectorRef.GetComponent<Sector>().moveTotal = 99999;
			}
		}

	}

	/// <summary>
	/// Only the first unit in allUnits standing on the hex matters. It returns true if that unit
	/// belongs to the side not acting, and false for a friendly unit or an empty hex.
	/// </summary>
	private bool CheckCombat(GameObject hex) {
		foreach(GameObject unitRef in unitControl.GetComponent<UnitControl>().allUnits) {
			if(unitRef.GetComponent<Infantry>().sector1 == hex) {
				if(unitRef.GetComponent<Infantry>().allied != alliedTurn) {
					return true;
				} else {
					return false;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Writes to the log units of status below 90 that share a hex, and units that share an ID.
	/// Each pair is checked in both orders, so it is logged twice.
	/// </summary>
	private void IntegrityCheck() {
		foreach(GameObject unitRef in unitControl.GetComponent<UnitControl>().everyUnit) {
			foreach(GameObject unitRef2 in unitControl.GetComponent<UnitControl>().everyUnit) {
				if(unitRef != unitRef2 && unitRef.GetComponent<Infantry>().sector1 != null && unitRef.GetComponent<Infantry>().sector1 == unitRef2.GetComponent<Infantry>().sector1 && unitRef.GetComponent<Infantry>().unitStatus < 90 && unitRef2.GetComponent<Infantry>().unitStatus < 90) {
					GameObject unitLocation = unitRef.GetComponent<Infantry>().sector1;
					Debug.Log("Units " + unitRef + " and " + unitRef2 + " are in the same sector (" + unitLocation + "). Sector is (" + unitLocation.GetComponent<Sector>().sectorX + "," + unitLocation.GetComponent<Sector>().sectorY + ")");
				}
				if(unitRef != unitRef2 && unitRef.GetComponent<Infantry>().unitId == unitRef2.GetComponent<Infantry>().unitId) {
					Debug.Log ("Units " + unitRef + " and " + unitRef2 + " have the same ID.");
				}
			}
		}
	}

	/// <summary>
	/// Gives each objective's score wholly to its owner; a sector not owned by the Allies counts
	/// for the Axis. Scenario 0 counts only index 4, 1 counts indices 2 and 3, 2 counts 0 and 1,
	/// and 3 counts all; any index above 4 always counts. For example, in scenario 1 with objective
	/// 2 worth 1000 held by the Allies and objective 3 worth 500 held by the Axis, the scores are
	/// 1000 and 500.
	/// </summary>
	public void RefreshScore() {
		
		alliesTotal = 0;
		axisTotal = 0;
		alliesObjScore = 0;
		axisObjScore = 0;
		alliesUnitScore = 0;
		axisUnitScore = 0;
		
		for(int i=0; i<objectiveSector.Length; i++) {
			int objectiveFactor = 1;
			switch(i) {
				case 0:
					if(scenarioNo != 2) {
						objectiveFactor = 0;
					}
					break;
				case 1:
					if(scenarioNo != 2) {
						objectiveFactor = 0;
					}
					break;
				case 2:
					if(scenarioNo != 1) {
						objectiveFactor = 0;
					}
					break;
				case 3:
					if(scenarioNo != 1) {
						objectiveFactor = 0;
					}
					break;
				case 4:
					if(scenarioNo != 0) {
						objectiveFactor = 0;
					}
					break;
			}
			if(scenarioNo == 3) {
				objectiveFactor = 1;
			}
			if(objectiveSector[i].GetComponent<Sector>().alliedOwned == true) {
				alliesObjScore = alliesObjScore + (objectiveScore[i] * objectiveFactor);
				objAlliedScore[i] = (objectiveScore[i] * objectiveFactor);
				objAxisScore[i] = 0;
				// NextTurn calls this before raising turnPhase, so this is the end of the Axis
				// logistics phase, once per round. Turn scores add up across rounds and are reset
				// only by CloseDownGame.
				if(alliedTurn == false && turnPhase == 3) {
					alliesTurnScore = alliesTurnScore + (objAlliedTurnScore[i] * objectiveFactor);
				}
			} else {
				axisObjScore = axisObjScore + (objectiveScore[i] * objectiveFactor);
				objAxisScore[i] = (objectiveScore[i] * objectiveFactor);
				objAlliedScore[i] = 0;
				if(alliedTurn == false && turnPhase == 3) {
					axisTurnScore = axisTurnScore + (objAxisTurnScore[i] * objectiveFactor);
				}
			}
		}
		
		// The totals are objective points only; the unit scores are reset to 0 but not added.
		alliesTotal = alliesObjScore;
		axisTotal = axisObjScore;
		
		alliesScore.text = "Allied Score: " + alliesTotal.ToString();
		axisScore.text = "Axis Score: " + axisTotal.ToString();
	}
	
	/// <summary>
	/// Moves the computer's units. Difficulty 2 doubles the command points and difficulty 3 sets
	/// them to 100. Strengths and supply are refreshed first, and every unit, of either side,
	/// refreshes its target sector. Each computer unit then moves one frame apart while points
	/// remain, and afterwards the map is re-enabled and the turn moves on.
	/// </summary>
	IEnumerator MoveCPU()
	{
		cpuActive = true;
		
		//Boost AI if one of the harder levels is selected
		//1 - Normal
		//2 - Advanced
		//3 - Expert
		if(gameSettings.GetComponent<GameSettings>().difficultSet == 2) {
			totalCommandPoints = Mathf.CeilToInt(totalCommandPoints * 2);
		} else if (gameSettings.GetComponent<GameSettings>().difficultSet == 3) {
			totalCommandPoints = 100;
		}
		
		usedCommandPoints = totalCommandPoints;

		//Refresh UnitList to have a current list of damage strengths for any adjacent enemies.
		unitControl.GetComponent<UnitControl>().RefreshUnitListStrength();
		
		gameObject.GetComponent<Logistics>().SectorSupply(null);
		
		foreach(GameObject unitRef in unitControl.GetComponent<UnitControl>().allUnits) {

			//Refresh nearest objective
			unitRef.GetComponent<CpuMovement>().SetTargetSector();
			// Points remaining are checked before each unit moves, so a unit's move does not stop
			// partway once it has started.
			if(unitRef.GetComponent<Infantry>().PlayerUnit() == true && usedCommandPoints > 0) {
				
				yield return new WaitForSeconds(0);
				
				if(unitRef.GetComponent<CpuMovement>().debugUnit == true) {
					UnityEngine.Debug.Log ("Moving " + unitRef + " from sector " + unitRef.GetComponent<Infantry>().sector1);
				}

				unitRef.GetComponent<Infantry>().turnsSinceLast = 0;
				unitRef.GetComponent<CpuMovement>().MoveUnit();
			}
			
		}
		
		cpuActive = false;
		mapEnabled = true;
		NextTurn();
		
	}
	
	/// <summary>
	/// Runs the computer's attacks. Difficulty 2 raises assault points by a fifth, rounded up (4
	/// becomes 5), and difficulty 3 sets them to 100. Each enemy gets a target focus: 10 on an
	/// objective, 5 for an HQ, 1 otherwise. Then each computer unit that is not defending and has
	/// supply runs its combat check. NextTurn runs before cpuActive is cleared.
	/// </summary>
	IEnumerator CpuFight()
	{	
		cpuActive = true;
		
		//Boost AI if one of the harder levels is selected
		//1 - Normal
		//2 - Advanced
		//3 - Expert
		if(gameSettings.GetComponent<GameSettings>().difficultSet == 2) {
			totalAssaultPoints = Mathf.CeilToInt(totalAssaultPoints * 1.2f);
		} else if (gameSettings.GetComponent<GameSettings>().difficultSet == 3) {
			totalAssaultPoints = 100;
		}
		usedAssaultPoints = totalAssaultPoints;

		foreach(GameObject enemyRef in unitControl.GetComponent<UnitControl>().allUnits) {
			if(enemyRef.GetComponent<Infantry>().allied != alliedTurn) {
				// The focus is set again for every objective in turn until the enemy is found on
				// one, so an enemy on any objective keeps 10.
				foreach(GameObject objSector in objectiveSector) {
					if(enemyRef.GetComponent<Infantry>().sector1 == objSector) {
						enemyRef.GetComponent<Infantry>().cpuCombatFocus = 10;
						break;
					} else if(enemyRef.GetComponent<Infantry>().unitType == hqUnitType) {
						enemyRef.GetComponent<Infantry>().cpuCombatFocus = 5;
					} else {
						enemyRef.GetComponent<Infantry>().cpuCombatFocus = 1;
					}
				}
			}
		}
		
		unitControl.GetComponent<UnitControl>().RefreshUnitListRange();
		
		foreach(GameObject unitRef in unitControl.GetComponent<UnitControl>().allUnits) {
			if(unitRef.GetComponent<Infantry>().PlayerUnit() == true && unitRef.GetComponent<Infantry>().defending == false && unitRef.GetComponent<Infantry>().supply > 0) {
				yield return new WaitForSeconds(0);
				
				if(unitRef.GetComponent<CpuMovement>().debugUnit == true) {
					Debug.Log ("Checking combat for " + unitRef + ". Allied Turn=" + alliedTurn);
				}
				// The routine waits while checkActive is set, so the computer's combats run one at
				// a time.
				StartCoroutine(unitRef.GetComponent<CpuCombat>().CombatCheck());
				while(unitRef.GetComponent<CpuCombat>().checkActive) {
					yield return new WaitForSeconds(0);
				}
			}
		}
		unitControl.GetComponent<UnitControl>().RefreshUnitList();
		NextTurn();
		
		cpuActive = false;
		Debug.Log ("CPU Combat Complete");
	}
	
	/// <summary>
	/// Only unlocks the map for the logistics phase; any further computer logistics is not done
	/// here.
	/// </summary>
	private void CpuLogistics() {
		mapEnabled = true;
	}
	
	/// <summary>
	/// The game ends when the day is at least endDay and the hour at least endHour. The Allies win
	/// if their score reaches the scenario's threshold: 400, 1000, 4000 or 5500 for scenarios 0 to
	/// 3; otherwise the Axis wins. Achievements are set on Steam, and the game-over window opens.
	/// </summary>
	public void CheckEndgame() {
		
		bool alliesWin = false;
		
		if(dateDay >= endDay && timeHour >= endHour) {
			
			Debug.Log ("Game over...");
			if(scenarioNo == 0) {
				if(alliesTotal >= 400) {
					alliesWin = true;
					if(computerAllies == false) {
						Steamworks.SteamUserStats.SetAchievement ("WIN_GRAVE_AS_ALLIES");
					}
				} else {
					if(computerAllies == true) {
						Steamworks.SteamUserStats.SetAchievement ("WIN_GRAVE_AS_AXIS");
					}
				}
			}
			
			if(scenarioNo == 1) {
				if(alliesTotal >= 1000) {
					alliesWin = true;
					if(computerAllies == false) {
						Steamworks.SteamUserStats.SetAchievement ("WIN_NIJMEGEN_AS_ALLIES");
					}
				} else {
					if(computerAllies == true) {
						Steamworks.SteamUserStats.SetAchievement ("WIN_NIJMEGEN_AS_AXIS");
					}
				}
			}

			if(scenarioNo == 2) {
				if(alliesTotal >= 4000) {
					alliesWin = true;
					if(computerAllies == false) {
						Steamworks.SteamUserStats.SetAchievement ("WIN_ARNHEM_AS_ALLIES");
					}
				} else {
					if(computerAllies == true) {
						Steamworks.SteamUserStats.SetAchievement ("WIN_ARNHEM_AS_AXIS");
					}
				}
			}

			if(scenarioNo == 3) {
				if(alliesTotal >= 5500) {
					alliesWin = true;
					if(computerAllies == false) {
						Steamworks.SteamUserStats.SetAchievement ("WIN_MARKET_GARDEN_AS_ALLIES");
					}
				} else {
					if(computerAllies == true) {
						Steamworks.SteamUserStats.SetAchievement ("WIN_MARKET_GARDEN_AS_AXIS");
					}
				}
			}
			
			// The difficulty achievement is set when the side not played by the computer wins.
			if((alliesWin == true && computerAllies == false) || (alliesWin == false && computerAllies == true)) {
				Steamworks.SteamUserStats.SetAchievement ("COMPLETED_SCENARIO_ON_DIFFICULTY_" + gameSettings.GetComponent<GameSettings>().difficultSet.ToString());
			}
			
			// The multiplayer achievement and stat count when the winner is the side whose turn it
			// is. The stat is read, raised by one and written back, and the ten-game achievement
			// is set once it reaches 10.
			if((alliesWin == true && alliedTurn == true) || (alliesWin == false && alliedTurn == false)) {
				Steamworks.SteamUserStats.SetAchievement ("COMPLETED_ONE_MULTIPLAYER_SCENARIO");
				Steamworks.SteamUserStats.GetStat ("COMPLETED_MULTIPLAYER_SCENARIOS", out multiplayerScenarios);
				multiplayerScenarios++;
				Steamworks.SteamUserStats.SetStat ("COMPLETED_MULTIPLAYER_SCENARIOS", multiplayerScenarios);
				if(multiplayerScenarios >= 10) {
					Steamworks.SteamUserStats.SetAchievement ("COMPLETED_TEN_MULTIPLAYER_SCENARIO");
				}
			}
			
			setGameOver.SetActive(true);
			setGameOver.GetComponent<SetGameOver>().alliedWin = alliesWin;
			setGameOver.GetComponent<SetGameOver>().RefreshWindow ();
			
			setCommandBar.GetComponent<SetCommandBar>().DisplayButtons();
		
		}
	}
	
	/// <summary>
	/// Puts everything back to the new-game state. It hides the end screen, restores the start
	/// clock and turn counters, resets every unit (morale 7, effectiveness 10, supply 10, status 0,
	/// off the map, new indicators through StartUnit), clears smoke and supply objects and hides
	/// the objective markers. The map stays locked afterwards.
	/// </summary>
	public void CloseDownGame(bool GoHome) {
		endGameBox.GetComponent<GUITexture>().enabled = false;
		endOKButton.GetComponent<GUITexture>().enabled = false;
		endCountryFlag.GetComponent<GUITexture>().enabled = false;
		endOutcomeText.GetComponent<GUIText>().enabled = false;
		endGameOverText.GetComponent<GUIText>().enabled = false;
		alliesWinPicture.GetComponent<GUITexture>().enabled = false;
		axisWinPicture.GetComponent<GUITexture>().enabled = false;
		setCommandBar.SetActive(false);
		
		newsTicker.GetComponent<SetTickerTape>().newsText.text = string.Empty;
		
		// Objectives 0 and 3 start each game in Allied hands, the others in Axis hands as the scene
		// sets them. This repeats the set-up in Start.
		foreach(GameObject objSector in objectiveSector) objSector.GetComponent<Sector>().alliedOwned = false;
		objectiveSector[0].GetComponent<Sector>().alliedOwned = true;
		objectiveSector[3].GetComponent<Sector>().alliedOwned = true;
		unitSelector.transform.position = new Vector3(-10000, -10000, -10000);
		selectedUnit = null;
		selectedHex = null;
		
		dateDay = 17;
		dateMonth = 9;
		timeHour = 14;
		timeMinute = 0;
		turnNumber = 0;
		turnPhase = 0;
		alliesTurnScore = 0;
		axisTurnScore = 0;
		playerTurnNo = 0;
		alliedTurn = true;
		mapEnabled = false;
		
		setCommandBar.GetComponent<SetCommandBar>().DisplayCommandBox();
		
		if(GoHome == true) {
			homeScreen.SetActive(true);
			homeScreen.GetComponent<HomeScreen>().ButtonRefresh();
		}
		
		foreach(GameObject unitRef in unitControl.GetComponent<UnitControl>().everyUnit) {
			
			unitRef.GetComponent<Infantry>().morale = 7;
			unitRef.GetComponent<Infantry>().effectiveness = 10;
			unitRef.GetComponent<Infantry>().unitDropped = false;
			unitRef.GetComponent<Infantry>().supply = 10;
			unitRef.GetComponent<Infantry>().dugIn = false;
			unitRef.GetComponent<Infantry>().defending = false;
			unitRef.GetComponent<Infantry>().resting = false;
			unitRef.GetComponent<Infantry>().artilleryStrike = false;
			unitRef.GetComponent<Infantry>().attackedThisTurn = false;
			unitRef.GetComponent<Infantry>().combatComplete = false;
			unitRef.GetComponent<Infantry>().combatAvailable = false;
			unitRef.GetComponent<Infantry>().unitStatus = 0;
			unitRef.GetComponent<Infantry>().dropDue = false;
			unitRef.GetComponent<Infantry>().unitMoveTurn = false;
			unitRef.GetComponent<Infantry>().unitRecover = 0;
			unitRef.GetComponent<Infantry>().oldHealth = 0;
			unitRef.GetComponent<Infantry>().oldMorale = 0;
			unitRef.GetComponent<Infantry>().oldSupply = 0;
			unitRef.GetComponent<Infantry>().turnsMoved = 0;
			unitRef.GetComponent<Infantry>().victoryCnt = 0;
			unitRef.transform.position = new Vector3(-10000, -10000, -10000);
			unitRef.GetComponent<Infantry>().sector1 = null;
			unitRef.GetComponent<Renderer>().material.mainTexture = unitRef.GetComponent<Infantry>().origTexture;
			// Each unit's indicator objects are destroyed before StartUnit; other code on the unit
			// then works with whatever StartUnit sets up.
			Destroy (unitRef.GetComponent<Infantry>().unitDefendIndicator);
			Destroy (unitRef.GetComponent<Infantry>().unitHealthIndicator);
			Destroy (unitRef.GetComponent<Infantry>().unitDigInIndicator);
			Destroy (unitRef.GetComponent<Infantry>().unitRestIndicator);
			Destroy (unitRef.GetComponent<Infantry>().unitMovementTag);
			Destroy (unitRef.GetComponent<Infantry>().unitSupplyTag);
			Destroy (unitRef.GetComponent<Infantry>().unitEliteTag);
			unitRef.GetComponent<Infantry>().StartUnit();
			// This runs inside the unit loop, so the totals are reset once per unit.
			GetComponent<GameStats>().resetTotals();
		}
		
		ClearGrid(false);
		
		foreach(GameObject sectorRef in hexGrid) {
			if(sectorRef.GetComponent<Sector>().smokeDuration > 0) {
				// The smoke duration is set to 1 before the call, so reduceSmoke always starts
				// from the lowest positive duration.
				sectorRef.GetComponent<Sector>().smokeDuration = 1;
				sectorRef.GetComponent<Sector>().reduceSmoke();
			}
			if(sectorRef.GetComponent<Sector>().supplyPrefab != null) {
				Destroy(sectorRef.GetComponent<Sector>().supplyPrefab);
			}
		}
		
		foreach(GameObject objective in objectives) {
			objective.GetComponent<Renderer>().enabled = false;
			setCommandBar.GetComponent<SetCommandBar>().objectiveSet = false;
		}
	}
	
	/// <summary>
	/// Uses one of the remaining command points for a move and counts the move on the unit. The bar
	/// shows remaining over total, such as "5 / 6", and the tutorial panel opens when the count
	/// reaches 0.
	/// </summary>
	public void DeductCommandPoints(GameObject _movedUnit) {
		
		usedCommandPoints--;
		_movedUnit.GetComponent<Infantry>().turnsMoved++;
		setCommandBar.GetComponent<SetCommandBar>().actionPointsText.text = usedCommandPoints + " / " + totalCommandPoints;
		if(usedCommandPoints == 0) {
			tutorial.GetComponent<SetTutorial>().ShowPanel(7);
		}
	}
	
	/// <summary>
	/// Uses one assault point. At 0 the overrun button is hidden so no further overrun can start.
	/// </summary>
	public void DeductAssaultPoints() {
		usedAssaultPoints--;
		setCommandBar.GetComponent<SetCommandBar>().actionPointsText.text = usedAssaultPoints + " / " + totalAssaultPoints;
		if(usedAssaultPoints == 0) {
			combatControl.GetComponent<Combat>().overrunButton.GetComponent<GUITexture>().enabled = false;
		}
	}
	
	/// <summary>
	/// Picks the next seat. Fewer than 3 players switches between 0 and 3. With 3 players the order
	/// is 0, 2, 3, 0, because seat 1 is skipped. With 4 players it is 0, 1, 2, 3, 0. Only seat 3 is
	/// the Axis.
	/// </summary>
	private void NextPlayerNumber() {
	
		if(playerCount < 3) {
			if(playerTurnNo == 0) {
				playerTurnNo = 3;
			} else {
				playerTurnNo = 0;
			}
		}
		
		if(playerCount == 3) {
			playerTurnNo++;
			if(playerTurnNo == 1) {
				playerTurnNo = 2;
			}
			if(playerTurnNo == 4) {
				playerTurnNo = 0;
			}
		}
		
		if(playerCount == 4) {
			playerTurnNo++;
			if(playerTurnNo == 4) {
				playerTurnNo = 0;
			}
		}
		
		if(playerTurnNo == 3) {
			alliedTurn = false;
		} else {
			alliedTurn = true;
		}
		
	}
	
	/// <summary>
	/// Shows each objective's owner and value on its marker for the scenario. Indices 0 to 4 follow
	/// the same scenario rules as RefreshScore, but an index above 4 is never active here. Red
	/// flags are chosen by score tier and switch to blue when the Allies hold the sector. A score
	/// other than 100, 500, 1000 or 3000 keeps the plain red flag even under the Allies. Markers
	/// are retextured but not made visible.
	/// </summary>
	public void RefreshObjectives() {
		
		int objCount = 0;
		foreach(GameObject objective in objectives) {
			
			bool objActive = false;
			
			switch(objCount) {
				case 0:
					if(scenarioNo == 2 || scenarioNo == 3) {
						objActive = true;
					}
					break;
				case 1:
					if(scenarioNo == 2 || scenarioNo == 3) {
						objActive = true;
					}
					break;
				case 2:
					if(scenarioNo == 1 || scenarioNo == 3) {
						objActive = true;
					}
					break;
				case 3:
					if(scenarioNo == 1 || scenarioNo == 3) {
						objActive = true;
					}
					break;
				case 4:
					if(scenarioNo == 0 || scenarioNo == 3) {
						objActive = true;
					}
					break;
			}
			
			if(objActive == true) {
				Texture objFlag = redFlag;
				if(objectiveScore[objCount] == 100) {
					objFlag = flagRed100;
				} else if(objectiveScore[objCount] == 500) {
					objFlag = flagRed500;
				} else if(objectiveScore[objCount] == 1000) {
					objFlag = flagRed1000;
				} else if(objectiveScore[objCount] == 3000) {
					objFlag = flagRed3000;
				}
				
				if(objectiveSector[objCount].GetComponent<Sector>().alliedOwned == true  && objectiveScore[objCount] == 100) {
					objFlag = flagBlue100;
				} else if(objectiveSector[objCount].GetComponent<Sector>().alliedOwned == true  && objectiveScore[objCount] == 500) {
					objFlag = flagBlue500;
				} else if(objectiveSector[objCount].GetComponent<Sector>().alliedOwned == true  && objectiveScore[objCount] == 1000) {
					objFlag = flagBlue1000;
				} else if(objectiveSector[objCount].GetComponent<Sector>().alliedOwned == true  && objectiveScore[objCount] == 3000) {
					objFlag = flagBlue3000;
				} 
				objective.GetComponent<Renderer>().material.mainTexture = objFlag;
			}

			objCount++;
		}
	}
}
