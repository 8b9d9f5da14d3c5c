using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Infantry : MonoBehaviour
{
	// Properties of the unit that are unique to this unit instance
	public int unitId; // Unique ID 

	// Properties of the unit that are set based on its type
	public string unitName1;
	public string unitName2; // Shortname for the unit
	public Sprite unitSprite; // Graphics file for the unit
	public Sprite unitPicture; // Graphics file for the unit
	public int strength; // Fighting power of the unit when attacking
	public float movement; // Movement range for the unit
	public int defence; // Fighting power of the unit when defending
	public int morale; // Fighting morale for the unit
	public int range; // How far away the unit can reach to fight
	public bool paraUnit; // This is a paratroop unit that can drop from the sky
	public bool unitDropped; // Has the unit been dropped already
	public bool allied; // Is this an allied uni
	public bool attackRange; // Is this enemy unit within range for attack?
	public bool attackComplete; // Has the attack sequence been completed for this unit
	public int turnNumber; // The display number in the unit control screen
	public GameObject hq; // The HQ this unit reports to (if any)
	public GameObject sector1; // Used to track where the unit is located in the game world
	public GameObject sector2; // Used as the destination sector when unit is moving
	public GameObject missionControl;
	public GameObject tutorial;
	public GameObject settingsWindow;
	public GameObject startingSector; // Used in scenarios to indicate where the unit is at the game start
	public GameObject unitType;
	public int startingTurn; // Used in scenarios to enter units onto the grid at specific turns
	public int scenarioNo; // Used to identify which scenario a unit belongs to
	public int supply;
	public int maxSupply;
	public bool infiniteSupply;

	// Used to track the sprite overlays for the unit
	public GameObject healthPrefab;
	public GameObject digInPrefab;
	public GameObject defendPrefab;
	public GameObject restPrefab;
	public GameObject movementTagPrefab;
	public GameObject eliteTagPrefab;
	public GameObject supplyTagPrefab;

	public GameObject unitHealthIndicator;
	public GameObject unitDigInIndicator;
	public GameObject unitDefendIndicator;
	public GameObject unitRestIndicator;
	public GameObject unitMovementTag;
	public GameObject unitSupplyTag;
	public GameObject unitEliteTag;

	// Properties of the unit that are changed within the game.
	public float movement_left = 3; // movement remaining for the current turn
	public int effectiveness = 10; // morale/effectiveness display 0 - 10
	public bool dugIn;
	public bool defending;
	public bool resting;
	public bool actionThisTurn;
	public int turnSupply = 1; // The supply for this unit gained this turn
	public int turnSupplyDelta = 0; // The supply used last turn
	public int turnMoraleDelta = 0; // The health delta from last turn
	public int victoryCnt; // How many turns this unit has remained on a victory hex
	public List<GameObject> attackedBy = new List<GameObject>(); // The units that have attacked this one
	public List<GameObject> moveHistory = new List<GameObject>(); // The route this unit moved along this turn
	public bool artilleryStrike; // Did this unit commit an artillery strike this turn?
	public bool attackedThisTurn; // Did this unit attack during the combat phase?
	public bool combatComplete; // Has combat taken place 
	public bool combatAvailable; // Is this unit available to defend in combat
	public int unitStatus; // Active (1), Eliminated (2), Awaiting Reinforcement (3)
	public int dropDay; // Day that this unit will drop out of the sky
	public int dropTime; // Time of day that this unit will drop from the sky
	public GameObject unitDZ; // Drop Zone hex for this unit
	public bool dropDue; // Is this paratroop unit about to drop?
	public bool scenarioMPlayer = true; // Is the unit only available to mulitplayer scenarios
	public bool inScenario = true; // Is the unit active at the start of the scenario
	public bool unitMoveTurn = false; // Are we in a phase where this unit can move
	public int unitRecover; // Do we need to do a damage recovery turns for this unit?
	public int oldHealth; // The HP of the unit before the combat started
	public int oldMorale; // The morale of the unit before the combat started
	public int oldSupply; // The supply of the unit before the combat started
	public int commandPoints; // Used for command decisions
	public int assaultPoints; // Used for HQ decisions
	public bool USUnit;
	public bool XXXCorps;
	public int experience = 50;
	public int turnsMoved; // The number of turns since this moved last
	public int turnsSinceLast; // the number of turns since this was a target for combat last
	public int movementPriority; // CPUs Movement command priority
	public int unitPriority; // CPUs Unit priority
	public int cpuCombatFocus; // CPU Penalty modifier for non-focal attacks

	// Used when a unit is eliminated to denote the good guys have won
	public Texture origTexture;

	void Awake()
	{
		// Cache properties of the scenario for use later.
		origTexture = GetComponent<Renderer>().material.mainTexture;
		healthPrefab = missionControl.GetComponent<MissionControl>().healthPrefab;
		tutorial = missionControl.GetComponent<MissionControl>().tutorial;
		settingsWindow = missionControl.GetComponent<MissionControl>().settingsWindow;
	}

	void Update()
	{
		// Used to display the parachute dropping effect
		float dropY = transform.position.y;
		
		// Height is the drop signal: a unit placed above 1 and at most 100 falls at 20 units a
		// second until it rests at 1. Units parked at -10000 or sitting at 1 or 2 are left alone,
		// so raising a unit above 100 keeps it hidden without falling.
		if (dropY > 1 && dropY <= 100)
		{
			dropY -= (Time.deltaTime * 20);
			// Clamps the fall so a long frame cannot push the unit below the board height of 1.
			if (dropY < 1) {dropY = 1;}
			transform.position = new Vector3(transform.position.x, dropY, transform.position.z);
			DisplayUnitComponents();
		}
	}

	public void StartUnit()
	{
		//reset the unit at the start of the game
		healthPrefab = missionControl.GetComponent<MissionControl>().healthPrefab;

		Vector3 labelPos = new Vector3(transform.position.x - 75, (transform.position.y +1), transform.position.z);
		Vector3 healthPos = new Vector3((transform.position.x), (transform.position.y + 1), transform.position.z);
		sector2 = sector1;

		// Create an instance of the health/morale indicator and move to the top of the hex
		unitHealthIndicator = Instantiate(healthPrefab);
		unitHealthIndicator.transform.position = healthPos;
		
		// Create an instance of each text label
		unitDigInIndicator = Instantiate(digInPrefab);
		unitDigInIndicator.transform.position = labelPos;
		
		unitDefendIndicator = Instantiate(defendPrefab);
		unitDefendIndicator.transform.position = labelPos;
		
		unitRestIndicator = Instantiate(restPrefab);
		unitRestIndicator.transform.position = labelPos;

		supplyTagPrefab = missionControl.GetComponent<MissionControl>().supplyTag;
		movementTagPrefab = missionControl.GetComponent<MissionControl>().movementTag;
		eliteTagPrefab = missionControl.GetComponent<MissionControl>().eliteTag;

		unitSupplyTag = Instantiate(supplyTagPrefab);
		unitSupplyTag.transform.position = labelPos;

		unitMovementTag = Instantiate(movementTagPrefab);
		unitMovementTag.transform.position = labelPos;

		unitEliteTag = Instantiate(eliteTagPrefab);
		unitEliteTag.transform.position = labelPos;
		
		if (hq == null)
		{
			maxSupply = 30;
		}
		else if (unitType == missionControl.GetComponent<MissionControl>().hqUnitType)
		{
			maxSupply = 20;
		}
		else
		{
			maxSupply = 10;
		}
		supply = maxSupply;
		effectiveness = 10;
		
		// Remove all overlay notifications
		unitHealthIndicator.GetComponent<Renderer>().enabled = false;
		unitDefendIndicator.GetComponent<Renderer>().enabled = false;
		unitDigInIndicator.GetComponent<Renderer>().enabled = false;
		unitRestIndicator.GetComponent<Renderer>().enabled = false;
		unitSupplyTag.GetComponent<Renderer>().enabled = false;
		unitMovementTag.GetComponent<Renderer>().enabled = false;
		unitEliteTag.GetComponent<Renderer>().enabled = false;
		resting = false;
		dugIn = false;
		defending = false;

		if (!allied)
		{
			unitHealthIndicator.GetComponent<Renderer>().material.mainTexture
				= unitHealthIndicator.GetComponent<HealthIndicators>().healthDisplay[effectiveness];
			morale = 6;
		}
		else
		{
			morale = 10;
		}

		// Check that we haven't forgotten to configure our units correctly
		if (unitId == 0)
		{
			Debug.Log("Unit ID not set for " + this.gameObject);
		}
		if (unitType == missionControl.GetComponent<MissionControl>().hqUnitType)
		{
			commandPoints = 1;
			assaultPoints = 1;
		}
		else
		{
			commandPoints = 0;
			assaultPoints = 0;
		}

		// Set the target for our cpu movement
		this.GetComponent<CpuMovement>().SetTargetSector();
	}

	public void DisplayUnit()
	{
		// Display the current hexes that this unit can legally move into
		bool noMoves = true;

		missionControl.GetComponent<MissionControl>().ClearGrid(false);
		BuildSelectors();
		if (missionControl.GetComponent<MissionControl>().turnPhase == 1 && resting == false 
		    && missionControl.GetComponent<MissionControl>().usedCommandPoints != 0)
		{
			// The search reaches twice the remaining movement so the grid holds move totals beyond
			// what the unit can use. The loop below then only marks hexes whose total is above 0
			// and no more than movement_left, which leaves out the unit's own hex.
			missionControl.GetComponent<MissionControl>().SetDistancePlus(sector1, movement_left*2 , this.gameObject);
			
			GameObject chkHex1;
			GameObject[,] gridArray = missionControl.GetComponent<MissionControl>().hexGrid;
			int gridX;
		
			int lengthGridX = gridArray.GetLength(0);
			int lengthGridY = gridArray.GetLength(1);
		
			for (gridX = 0; gridX < lengthGridX; gridX++)
			{
				for (int gridY = 0; gridY < lengthGridY; gridY++)
				{
					chkHex1 = gridArray[gridX,gridY];
					if (chkHex1.GetComponent<Sector>().moveTotal <= movement_left 
						&& chkHex1.GetComponent<Sector>().moveTotal > 0)
					{
						bool validMove = true;
						foreach (GameObject unit in missionControl.GetComponent<MissionControl>().unitControl.GetComponent<UnitControl>().allUnits)
						{
							// Only units that are being drawn block a hex, so eliminated or
							// not-yet-entered units do not stop a move into their sector.
							if (unit.GetComponent<Infantry>().sector1 == chkHex1 
							    && unit.GetComponent<Renderer>().enabled == true)
							{
								validMove = false;
							}
						}
						if (validMove == true)
						{
							if (missionControl.GetComponent<MissionControl>().timeHour < 20 
							    && missionControl.GetComponent<MissionControl>().timeHour > 6)
							{
								chkHex1.GetComponent<Renderer>().material.mainTexture
									= missionControl.GetComponent<MissionControl>().blackSpotHex.GetComponent<Renderer>().material.mainTexture;
							}
							else
							{
								chkHex1.GetComponent<Renderer>().material.mainTexture
									= missionControl.GetComponent<MissionControl>().blackSpotHex.GetComponent<Renderer>().material.mainTexture;
							}
							noMoves = false;
						}
					}
				}
			}
		}

		// When nothing is reachable, movement is zeroed so the unit shows as spent. This is
		// skipped while usedCommandPoints is 0.
		if (noMoves && missionControl.GetComponent<MissionControl>().usedCommandPoints != 0)
		{
			movement_left = 0;
			DisplayUnitDetails();
		}
	}

	public void MoveUnit()
	{
		// Set the basic Unit movement routines
		if (missionControl.GetComponent<MissionControl>().playerCount == 1)
		{
			//Save the status of the unit in case we want to undo the move.
			SaveUnitStatus();
		}
		else 
		{
			missionControl.GetComponent<MissionControl>().undoUnit = null;
		}

		unitType.GetComponent<UnitDetails>().PlayMovementSound();

		// Floods move totals outward from the destination with a reach of 20. UnitTravel then
		// walks the unit downhill along those totals, one adjacent hex per step, until it reaches
		// sector2.
		missionControl.GetComponent<MissionControl>().SetDistancePlus(sector2, 20, this.gameObject);
		dugIn = false;
		defending = false;
		resting = false;
		// Any move cancels dig-in, defend and rest, and their markers are hidden at once, before
		// the unit starts travelling.
		unitDefendIndicator.GetComponent<Renderer>().enabled = false;
		unitDigInIndicator.GetComponent<Renderer>().enabled = false;
		unitRestIndicator.GetComponent<Renderer>().enabled = false;
		unitMoveTurn = true;
		DisplayUnitComponents();
		missionControl.GetComponent<MissionControl>().ClearGrid(true);
		StartCoroutine(UnitMovement());
	}

	IEnumerator UnitMovement()
	{		
		missionControl.GetComponent<MissionControl>().unitMoving = true;
		missionControl.GetComponent<MissionControl>().setCommandBar.GetComponent<SetCommandBar>().DisplayButtons();
		moveHistory.Clear();

		if (gameObject.GetComponent<CpuMovement>().debugUnit)
		{
			Debug.Log("Moving to " + sector2);
		}

		// UnitTravel sets sector2 to sector1 when it stops early (out of movement, enemy in the
		// next hex, or contact with the enemy). That is what ends this loop short of the chosen
		// destination.
		while (sector1 != sector2)
		{
			moveHistory.Add(sector1);
			float timeNow = Time.time;

			UnitTravel();
			// Each step lasts at least half a second, so the movement can be seen on screen. No
			// wait is added after the final step.
			if (sector1 != sector2)
			{
				float timeTaken = Time.time - timeNow;
				if (timeTaken < 0.5f)
				{
					yield return new WaitForSeconds(0.5f-timeTaken);
				}
			}
		}

		// Check that we are not still moving into an enemy hex, if we are some how, then step
		// the unit back to the last main Hex.
		if (!CheckUnitHex())
		{
			RewindUnitMovement();
		}

		if (movement_left == 0)
		{
			actionThisTurn = true;
		}
		DisplayUnit();
		DisplayUnitComponents();
		missionControl.GetComponent<MissionControl>().unitMoving = false;
		missionControl.GetComponent<MissionControl>().setCommandBar.GetComponent<SetCommandBar>().DisplayButtons();
		missionControl.GetComponent<MissionControl>().ClearGrid(false);
		missionControl.GetComponent<MissionControl>().DisplayCommandBox();
		StartCoroutine(missionControl.GetComponent<MissionControl>().RefreshUnitDisplayThread());
		missionControl.GetComponent<MissionControl>().mapEnabled = true;

		// Command points are only deducted for moves made during phase 1.
		if (missionControl.GetComponent<MissionControl>().turnPhase == 1)
		{
			missionControl.GetComponent<MissionControl>().DeductCommandPoints(this.gameObject);
		}

		settingsWindow.GetComponent<Settings>().SaveGame(false);
	}

	public void UnitTravel()
	{
		// Picks the neighbour with the lowest move total as the next step. Hexes with a total of
		// 9999 or more are never chosen; if no neighbour qualifies, closestHex stays null and the
		// next lines fail.
		float lowestMoveTotal = 9999;
		GameObject closestHex = null;
		
		foreach (GameObject chkHex1 in sector1.GetComponent<Sector>().GetAdjacentHex())
		{
			if (chkHex1 != null)
			{
				if (chkHex1.GetComponent<Sector>().moveTotal < lowestMoveTotal)
				{
					lowestMoveTotal = chkHex1.GetComponent<Sector>().moveTotal;
					closestHex = chkHex1;
				}
			}
		}
		if (gameObject.GetComponent<CpuMovement>().debugUnit)
		{
			Debug.Log("Moving " + this.gameObject + " to " + closestHex + ". movement_left= " + movement_left + ". movement_cost="
				+ closestHex.GetComponent<Sector>().moveCost + ". movement_total = " + closestHex.GetComponent<Sector>().moveTotal
				+ ". From sector " + sector1);
		}
		// If the next step costs more than is left, the unit stops where it is. movement_left is
		// not reduced in that case.
		if (closestHex.GetComponent<Sector>().moveCost > movement_left)
		{
			Debug.Log("Out of movement");
			sector2 = sector1;
			return;
		}

		//Check to see if we are about to move into an opponent for the second time in one turn.
		//if so, just cancel the move
		foreach (GameObject enemyUnit in missionControl.GetComponent<MissionControl>().unitControl.GetComponent<UnitControl>().allUnits)
		{
			// A live enemy standing in the next hex cancels the rest of the move, so a unit never
			// enters an occupied enemy hex.
			if (enemyUnit.GetComponent<Infantry>().allied != allied)
			{
				if (enemyUnit.GetComponent<Infantry>().sector1 == closestHex)
				{
					if (enemyUnit.GetComponent<Infantry>().unitStatus == 1)
					{
						Debug.Log ("Immediate move into enemy unit " + enemyUnit);
						sector2 = sector1;
						return;
					}
				}
			}
		}

		sector1 = closestHex;
		// movement_left is a float and can drop below the cost of any step without hitting exactly
		// 0. The "== 0" checks elsewhere only fire when the costs add up exactly.
		movement_left -= closestHex.GetComponent<Sector>().moveCost;

		if (allied)
		{
			missionControl.GetComponent<GameStats>().alliedHexMoves += 1;
		}
		else
		{
			missionControl.GetComponent<GameStats>().axisHexMoves += 1;
		}
		DisplayUnitDetails();
		transform.position = new Vector3((sector1.transform.position.x), 2, (sector1.transform.position.z));
		AdjustPos();
		
		Vector3 selectorPos = new Vector3(transform.position.x, 1, transform.position.z);
		// The health marker sits 300 units back in z from the unit, the same offset
		// DisplayUnitComponents uses.
		Vector3 healthPos = new Vector3(transform.position.x, 3, transform.position.z -300);
		
		missionControl.GetComponent<MissionControl>().unitSelector.transform.position = selectorPos;
		unitHealthIndicator.transform.position = healthPos;
		unitSupplyTag.transform.position = selectorPos;
		unitEliteTag.transform.position = selectorPos;
		// Set the sector ownership flags:
		sector1.GetComponent<Sector>().alliedOwned = allied;
		missionControl.GetComponent<MissionControl>().RefreshObjectives();
		
		bool supportHere = false;

		foreach (GameObject chkUnit in missionControl.GetComponent<MissionControl>().unitControl.GetComponent<UnitControl>().allUnits)
		{
			if (chkUnit.GetComponent<Infantry>().allied == allied && chkUnit != this.gameObject)
			{
				if (chkUnit.GetComponent<Infantry>().sector1 == sector1)
				{
						supportHere = true;
				}
			}
		}

		// Contact rule: if an enemy stands next to the new hex and no friendly unit shares it, the
		// move ends here. For every type except recon, remaining movement is also lost. Recon
		// keeps its points for a later order.
		foreach (GameObject chkHex1 in sector1.GetComponent<Sector>().GetAdjacentHex())
		{
			foreach (GameObject targetUnit in missionControl.GetComponent<MissionControl>().unitControl.GetComponent<UnitControl>().allUnits)
			{
				if (targetUnit.GetComponent<Infantry>().allied != allied)
				{
					if (targetUnit.GetComponent<Infantry>().sector1 ==chkHex1)
					{
						if (supportHere == false)
						{
							sector2 = sector1;
							if (unitType != missionControl.GetComponent<MissionControl>().reconUnitType)
							{
								movement_left = 0;
								DisplayUnitDetails();
							}
						}
					}
				}
			}
		}
		// Picking up a supply crate adds 5 supply. The direct HQ gets it if it is active;
		// otherwise the HQ above that one gets it if active; otherwise the unit keeps it.
		if (sector1.GetComponent<Sector>().supplyPrefab != null)
		{
			Destroy(sector1.GetComponent<Sector>().supplyPrefab.gameObject);
			sector1.GetComponent<Sector>().supplyPrefab = null;
			GameObject topHQ = null;
			bool supplyDrop = false;
			if (hq != null)
			{
				topHQ = hq.GetComponent<Infantry>().hq;
			}
			if (hq != null && hq.GetComponent<Infantry>().unitStatus == 1)
			{
				hq.GetComponent<Infantry>().supply += 5;
				supplyDrop= true;
			}
			if (supplyDrop == false && topHQ != null && topHQ.GetComponent<Infantry>().unitStatus == 1)
			{
				topHQ.GetComponent<Infantry>().supply += 5;
				supplyDrop= true;
			}
			if (supplyDrop == false)
			{
				supply += 5;
			}

		}
	}

	public bool CheckUnitHex()
	{
		foreach (GameObject chkUnit in missionControl.GetComponent<MissionControl>().unitControl.GetComponent<UnitControl>().allUnits)
		{
			if (chkUnit.GetComponent<Infantry>().sector1 == sector1 && chkUnit != this.gameObject)
			{
				Debug.Log ("Unit " + this.gameObject + " is on top of " + chkUnit);
				return false;
			}
		}
		return true;
	}

	public void RewindUnitMovement()
	{
		// Bit of a fix really to deal with the situation where a unit moves directly into an adjacent enemy hex on an immediate move
		Debug.Log ("Rewinding unit " + this.gameObject + " from sector " + sector1);
		// Walks back from the newest hex visited. If every hex in the history is occupied, the
		// unit is left where it is.
		if (moveHistory.Count > 0)
		{
			for (int i = moveHistory.Count-1; i >= 0; i--)
			{
				{
					sector1 = moveHistory[i];
					if (CheckUnitHex() == true)
					{
						Debug.Log ("Rewound back to sector " + sector1);
						return;
					}
				}
			}
		}
	}

	public void DisplayUnitDetails()
	{
		missionControl.GetComponent<MissionControl>().selectedUnit = this.gameObject;
		missionControl.GetComponent<MissionControl>().setCommandBar.GetComponent<SetCommandBar>().selectedUnit = this.gameObject;
		missionControl.GetComponent<MissionControl>().setCommandBar.GetComponent<SetCommandBar>().DisplayCommandBox();

		// Move the cursor to the unit
		Vector3 labelPos = new Vector3(transform.position.x, transform.position.y -1, transform.position.z);
		missionControl.GetComponent<MissionControl>().unitSelector.transform.position = labelPos;
		// The HQ marker is shown only on the owning side's turn, while the HQ is active and the
		// CPU is not playing. Otherwise it is parked far off the board.
		if (hq != null && allied == missionControl.GetComponent <MissionControl>().alliedTurn 
		    && hq.GetComponent<Infantry>().unitStatus == 1 && missionControl.GetComponent<MissionControl>().cpuActive == false)
		{
			Vector3 hqPos = new Vector3(hq.transform.position.x, 1, hq.transform.position.z);
			missionControl.GetComponent<MissionControl>().hqSelector.transform.position = hqPos;
		}
		else
		{
			// Move the cursor to a hideaway place!
			missionControl.GetComponent<MissionControl>().hqSelector.transform.position = new Vector3(-10000, -10000, -10000);
		}

		// Display the details in the information boxes
		missionControl.GetComponent<MissionControl>().hexUnit.texture = gameObject.GetComponent<Renderer>().material.mainTexture;


		transform.position = new Vector3((sector1.transform.position.x), 2, (sector1.transform.position.z));
		AdjustPos();
		// The chain-of-command lines are hidden here. Their text is still updated below, so
		// whatever shows them depends on it being current.
		missionControl.GetComponent<MissionControl>().unitTitle2.enabled = false;
		missionControl.GetComponent<MissionControl>().unitTitle3.enabled = false;

		missionControl.GetComponent<MissionControl>().unitTitle1.text = unitName1;
		if (hq != null)
		{
			missionControl.GetComponent<MissionControl>().unitTitle2.text = hq.GetComponent<Infantry>().unitName1;
			if (hq.GetComponent<Infantry>().hq != null)
			{
				missionControl.GetComponent<MissionControl>().unitTitle3.text = hq.GetComponent<Infantry>().hq.GetComponent<Infantry>().unitName1;
			}
		}

		missionControl.GetComponent<MissionControl>().unitMoraleText.text = morale.ToString();
		missionControl.GetComponent<MissionControl>().unitSupplyText.text = supply.ToString();

		// The other side's supply is shown as "?" so it stays hidden from the opponent.
		if (allied != missionControl.GetComponent<MissionControl>().alliedTurn)
		{
			missionControl.GetComponent<MissionControl>().unitSupplyText.text = "?";

		}
		missionControl.GetComponent<MissionControl>().unitRangeText.text = range.ToString();
		missionControl.GetComponent<MissionControl>().unitMovementText.text = movement_left.ToString("0.0");

		// Set the unit type graphics
		tutorial.GetComponent<SetTutorial>().ShowPanel(3);

		if (unitType == missionControl.GetComponent<MissionControl>().infantryUnitType)
		{
			tutorial.GetComponent<SetTutorial>().ShowUnit(0);			
		}
		
		if (unitType == missionControl.GetComponent<MissionControl>().tankUnitType)
		{
			tutorial.GetComponent<SetTutorial>().ShowUnit(1);			
		}
		
		if (unitType == missionControl.GetComponent<MissionControl>().hqUnitType)
		{
			tutorial.GetComponent<SetTutorial>().ShowUnit(2);			
		}
		
		if (unitType == missionControl.GetComponent<MissionControl>().engineerUnitType)
		{
			tutorial.GetComponent<SetTutorial>().ShowUnit(3);			
		}
		
		if (unitType == missionControl.GetComponent<MissionControl>().reconUnitType)
		{
			tutorial.GetComponent<SetTutorial>().ShowUnit(4);			
		}
		
		if (unitType == missionControl.GetComponent<MissionControl>().heavyArtilleryUnitType)
		{
			tutorial.GetComponent<SetTutorial>().ShowUnit(5);			
		}
		
		if (unitType == missionControl.GetComponent<MissionControl>().lightArtilleryUnitType)
		{
			tutorial.GetComponent<SetTutorial>().ShowUnit(6);			
		}
	}

	public void BuildSelectors()
	{
		foreach (GameObject unit in missionControl.GetComponent<MissionControl>().unitControl.GetComponent<UnitControl>().allUnits)
		{
			if (unit != this.gameObject)
			{
				// Marks subordinates and units that share this unit's HQ. These selector instances
				// are not tracked here, so whatever clears the grid must remove them.
				if (unit.GetComponent<Infantry>().hq == this.gameObject)
				{

					// Move the cursor to the unit
					GameObject newSubordSelector = Instantiate(missionControl.GetComponent<MissionControl>().subordPrefab);
					newSubordSelector.transform.position = new Vector3(unit.transform.position.x, 1, unit.transform.position.z);
				}
				if (unit.GetComponent<Infantry>().hq == hq && hq != null)
				{
					// Move the cursor to the unit
					GameObject newPeerSelector = Instantiate(missionControl.GetComponent<MissionControl>().peerSelector);
					newPeerSelector.transform.position = new Vector3(unit.transform.position.x, 1, unit.transform.position.z);
				}
			}
		}
	}

	public void SleepUnit() 
	{
		// Toggle wakefullness for a unit
		SaveUnitStatus();
		// Waking a unit restores its full movement. Resting spends the turn and also cancels
		// defending.
		if (resting == true)
		{
			resting = false;
			unitRestIndicator.GetComponent<Renderer>().enabled = false;
			sector1.GetComponent<Sector>().DisplaySector();
			movement_left = movement;
			DisplayUnitDetails();
			} else {
				movement_left = 0;
				resting = true;
				unitRestIndicator.GetComponent<Renderer>().enabled = true;
				unitDefendIndicator.GetComponent<Renderer>().enabled = false;
				defending = false;
				DisplayUnitDetails();
				sector1.GetComponent<Sector>().DisplaySector();
				actionThisTurn = true;
			}
	}

	public void DigIn()
	{

		// Toggle diginess for a unit
		SaveUnitStatus();
		// Dig-in and defend toggle independently of each other. Turning either one off does not
		// give back the movement that turning it on took.
		dugIn = !dugIn;
		unitDigInIndicator.GetComponent<Renderer>().enabled = dugIn;
		if (dugIn) 
		{
			movement_left = 0;
			actionThisTurn = true;
		}
		DisplayUnitDetails();
		sector1.GetComponent<Sector>().DisplaySector();
	}

	public void Defend() 
	{
		// Toggle bollockness for a unit
		SaveUnitStatus();
		defending = !defending;
		unitDefendIndicator.GetComponent<Renderer>().enabled = defending;
		if (defending) 
		{
			movement_left = 0;
			actionThisTurn = true;
		}
		DisplayUnitDetails();
		sector1.GetComponent<Sector>().DisplaySector();
	}

	public void DisplayUnitComponents()
	{
		// Display all the markers for a unit

		// Constrain the markers to the top of the unit
		Vector3 labelPos = new Vector3((transform.position.x - 75), (transform.position.y + 0.1f), transform.position.z);
		Vector3 healthPos = new Vector3(transform.position.x, (transform.position.y + 1f), transform.position.z -300);
		Vector3 labelPos2 = new Vector3(transform.position.x, (transform.position.y + 0.1f), transform.position.z);
		Vector3 labelPos3 = new Vector3(transform.position.x - 64, (transform.position.y + 0.2f), transform.position.z);

		unitHealthIndicator.transform.position = healthPos;
		unitDigInIndicator.transform.position = labelPos3;
		unitDefendIndicator.transform.position = labelPos3;
		unitRestIndicator.transform.position = labelPos3;
		unitSupplyTag.transform.position = labelPos2;
		unitMovementTag.transform.position = labelPos2;
		unitEliteTag.transform.position = labelPos2;
		
		// Markers always follow the unit's position, but their visibility is only refreshed while
		// the unit itself is drawn. Hidden units keep whatever marker state they had before.
		if (GetComponent<Renderer>().enabled == false)
		{
			return;
		}
		
		if (dugIn)
		{
			unitDigInIndicator.GetComponent<Renderer>().enabled = true;
		}
		else
		{
			unitDigInIndicator.GetComponent<Renderer>().enabled = false;
		}
		
		if (defending)
		{
			unitDefendIndicator.GetComponent<Renderer>().enabled = true;
		}
		else
		{
			unitDefendIndicator.GetComponent<Renderer>().enabled = false;
		}
		
		if (resting)
		{
			unitRestIndicator.GetComponent<Renderer>().enabled = true;
		}
		else
		{
			unitRestIndicator.GetComponent<Renderer>().enabled = false;
		}

		if (movement_left == 0 && allied == missionControl.GetComponent<MissionControl>().alliedTurn 
		    && missionControl.GetComponent<MissionControl>().turnPhase==1)
		{
			unitMovementTag.GetComponent<Renderer>().enabled = true;
		}
		else
		{
			unitMovementTag.GetComponent<Renderer>().enabled = false;
		}
		
		if (supply == 0 && allied == missionControl.GetComponent<MissionControl>().alliedTurn)
		{
			unitSupplyTag.GetComponent<Renderer>().enabled = true;
		}
		else
		{
			unitSupplyTag.GetComponent<Renderer>().enabled = false;
		}

		// The elite tag goes to units with range 1 that have held a victory hex for more than 4
		// turns.
		if (victoryCnt > 4 && range == 1)
		{
			unitEliteTag.GetComponent<Renderer>().enabled = true;
		}
		else
		{
			unitEliteTag.GetComponent<Renderer>().enabled = false;
		}
	}

	public bool CheckSupply()
	{
		// Check if a units supplies can reach its current hex
		int supplyFactor = 3;
		// The chain runs from the top at index 0 down to this unit. A unit with an HQ that itself
		// has an HQ fills all three slots: top HQ, direct HQ, unit.
		GameObject[] checkHQ = new GameObject[3];
		
		if (unitType == missionControl.GetComponent<MissionControl>().hqUnitType)
		{
			if (hq != null) 
			{
				checkHQ[1] = this.gameObject;
				checkHQ[0] = hq;
			}
			else
			{
				checkHQ[0] = this.gameObject;
			}
		}
		else if (hq == null)
		{
			// No HQ, so there can be no supply source.
			return false;
		}
		else if (hq.GetComponent<Infantry>().hq == null)
		{
			checkHQ[1] = this.gameObject;
			checkHQ[0] = hq;
		}
		else
		{
			checkHQ[2] = this.gameObject;
			checkHQ[1] = hq;
			checkHQ[0] = hq.GetComponent<Infantry>().hq;
		}
		
		bool supplyOK = false;
		missionControl.GetComponent<MissionControl>().ClearGrid(false);
		
		//First check the hq that is bringing the supply
		if (checkHQ[0].GetComponent<Infantry>().supply > 5)
		{
			supplyOK = true;
		}
		SetUnitDistribution(checkHQ[0], supplyFactor, supplyOK);
		
		// Then the somewhat fwd HQ that might be bringing the supply to the frontline units
		if (checkHQ[1] != null && checkHQ[1].GetComponent<Infantry>().unitType == missionControl.GetComponent<MissionControl>().hqUnitType)
		{
			supplyOK = false;

			if (checkHQ[1].GetComponent<Infantry>().supply > 5 || checkHQ[1].GetComponent<Infantry>().sector1.GetComponent<Sector>().sectorSupplied == true)
			{
				supplyOK = true;
			}
			SetUnitDistribution(checkHQ[1], supplyFactor, supplyOK);

		}
		// The result is read from the unit's sector after both sweeps. Only HQ reach counts; the
		// unit's own supply does not.
		return sector1.GetComponent<Sector>().sectorSupplied;
	}

	private void SetUnitDistribution(GameObject unit, int supplyFactor, bool _supplyOK)
	{
		missionControl.GetComponent<MissionControl>().SetDistancePlus(unit.GetComponent<Infantry>().sector1, 15, unit);
		GameObject chkHex1;
		GameObject[,] gridArray = missionControl.GetComponent<MissionControl>().hexGrid;
		int gridX;
		
		int lengthGridX = gridArray.GetLength(0);
		int lengthGridY = gridArray.GetLength(1);
		
		for (gridX = 0; gridX < lengthGridX; gridX++)
		{
			for (int gridY = 0; gridY < lengthGridY; gridY++)
			{
				chkHex1 = gridArray[gridX,gridY];
				
				// A hex is supplied when its supply total is within the HQ's movement times 3. For
				// example, movement 4 reaches a supply total of 12. Hexes with move total -1 are
				// never reached. Hexes that are already flagged are never cleared here.
				if (chkHex1.GetComponent<Sector>().supplyTotal <= (unit.GetComponent<Infantry>().movement * supplyFactor) 
				    && chkHex1.GetComponent<Sector>().moveTotal != -1)
				{
					chkHex1.GetComponent<Sector>().sectorSupplied = true;
					// Phase 3 updates the supplied flags without repainting the hexes.
					if (missionControl.GetComponent<MissionControl>().turnPhase != 3)
					{
						if (_supplyOK == true)
						{
							chkHex1.GetComponent<Renderer>().material.mainTexture
								= missionControl.GetComponent<MissionControl>().greenHex.GetComponent<Renderer>().material.mainTexture;
						}
						else
						{
							chkHex1.GetComponent<Renderer>().material.mainTexture
								= missionControl.GetComponent<MissionControl>().yellowHex.GetComponent<Renderer>().material.mainTexture;
						}
					}
				}
			}
		}
	}

	public void DestroyUnit()
	{
		// Tidy up a destroyed unit
		Debug.Log(unitName1 + " destroyed");
		// Stop the cursor from haunting a dead unit.
		if (this.gameObject == missionControl.GetComponent<MissionControl>().selectedUnit)
		{
			missionControl.GetComponent<MissionControl>().unitSelector.transform.position = new Vector3(-10000, -10000, -10000);
			missionControl.GetComponent<MissionControl>().hqSelector.transform.position = new Vector3(-10000, -10000, -10000);
			
		}

		RemoveUnit();
		
		// Kill off all the markers
		dugIn = false;
		defending = false;
		resting = false;
		unitDefendIndicator.GetComponent<Renderer>().enabled = false;
		unitDigInIndicator.GetComponent<Renderer>().enabled = false;
		unitRestIndicator.GetComponent<Renderer>().enabled = false;
		unitHealthIndicator.GetComponent<Renderer>().enabled = false;
		unitEliteTag.GetComponent<Renderer>().enabled = false;
		unitSupplyTag.GetComponent<Renderer>().enabled = false;
		unitMovementTag.GetComponent<Renderer>().enabled = false;
		unitHealthIndicator.transform.position = new Vector3(-10000, -10000, -10000);

		if (!missionControl.GetComponent<MissionControl>().cpuActive)
		{
			missionControl.GetComponent<MissionControl>().unitControl.GetComponent<UnitControl>().RefreshUnitList();
		}
	}

	public void RemoveUnit()
	{
		// Eliminated units are parked far off the board and lose their sectors. sector1 is null
		// afterwards, so callers that read it must check unitStatus first.
		transform.position = new Vector3(-10000, -10000, -10000);
		GetComponent<Renderer>().material.mainTexture = origTexture;
		sector1 = null;
		sector2 = null;
		unitStatus = 2;
	}

	public bool PlayerUnit()
	{
		bool returnValue = false;
		
		if (allied == missionControl.GetComponent<MissionControl>().alliedTurn)
		{
			// With one or two players, each side commands all of its own units.
			if (missionControl.GetComponent<MissionControl>().playerCount <= 2)
			{
				returnValue = true;
			}
			else if (missionControl.GetComponent<MissionControl>().playerCount == 3)
			{
				// With three players, turn 0 commands allied non-US units, turn 2 commands US
				// units, and turn 3 commands the axis. Turn 1 commands nothing here.
				if ((missionControl.GetComponent<MissionControl>().playerTurnNo == 0 && USUnit == false && allied == true) 
				    || (missionControl.GetComponent<MissionControl>().playerTurnNo == 2 && USUnit == true) 
				    || (missionControl.GetComponent<MissionControl>().playerTurnNo == 3 && allied == false))
				{
					returnValue = true;
				}
			}
			else if (missionControl.GetComponent<MissionControl>().playerCount == 4)
			{
				// With four players, XXXCorps units are split off from the first allied player and
				// given to turn 1.
				if ((missionControl.GetComponent<MissionControl>().playerTurnNo == 0 && USUnit == false && XXXCorps == false && allied == true) 
				    || (missionControl.GetComponent<MissionControl>().playerTurnNo == 1 && XXXCorps == true) 
				    || ((missionControl.GetComponent<MissionControl>().playerTurnNo == 2 && USUnit == true))
				    || (missionControl.GetComponent<MissionControl>().playerTurnNo == 3 && allied == false))
				{
					returnValue = true;
				}
			}
		}
		return returnValue;
	}

	public void SetUnitTexture()
	{
		// Set the unit origTexture when a unit is removed from the board (i.e. eliminated)
		GetComponent<Renderer>().material.mainTexture = origTexture;		
		// Only statuses above 90 get the side's cross texture and are lowered to height 1.
		if (unitStatus > 90)
		{
			Texture chkTexture;
			
			if (allied)
			{
				chkTexture = missionControl.GetComponent<MissionControl>().unitControl.GetComponent<UnitControl>().alliesCross;
			}
			else
			{
				chkTexture = missionControl.GetComponent<MissionControl>().unitControl.GetComponent<UnitControl>().axisCross;
			}
			GetComponent<Renderer>().material.mainTexture = chkTexture;
			transform.position = new Vector3(transform.position.x, 1, transform.position.z);
			AdjustPos();
		}
	}

	public void SaveUnitStatus()
	{
		// Keep details of what the units was doing before it was moved - in case the human
		// player wants to undo the lat move order

		missionControl.GetComponent<MissionControl>().undoUnit = this.gameObject;
		missionControl.GetComponent<MissionControl>().undoStartingHex = sector1;
		missionControl.GetComponent<MissionControl>().startingDigInValue = dugIn;
		missionControl.GetComponent<MissionControl>().startingDefendValue = defending;
		missionControl.GetComponent<MissionControl>().startingRestValue = resting;
		missionControl.GetComponent<MissionControl>().startingMovementPoints = movement_left;
	}

	public void ResetUnitStatus()
	{
		// Return a unit to the vaules before a move.
		sector1 = missionControl.GetComponent<MissionControl>().undoStartingHex;
		transform.position = new Vector3((sector1.transform.position.x), 2, (sector1.transform.position.z));
		AdjustPos();
		dugIn = missionControl.GetComponent<MissionControl>().startingDigInValue;
		defending = missionControl.GetComponent<MissionControl>().startingDefendValue;
		resting = missionControl.GetComponent<MissionControl>().startingRestValue;
		movement_left = missionControl.GetComponent<MissionControl>().startingMovementPoints;
		actionThisTurn = false;
		// Undoing gives back the one command point the move cost. This assumes the saved move was
		// one that deducted a point.
		missionControl.GetComponent<MissionControl>().usedCommandPoints += 1;
		missionControl.GetComponent<MissionControl>().undoUnit = null;

		missionControl.GetComponent<MissionControl>().ClearGrid(false);

		StartCoroutine(missionControl.GetComponent<MissionControl>().RefreshUnitDisplayThread());
		
		DisplayUnit();
		DisplayUnitDetails();
		DisplayUnitComponents();
		missionControl.GetComponent<MissionControl>().setCommandBar.GetComponent<SetCommandBar>().actionPointsText.text
		 	= missionControl.GetComponent<MissionControl>().usedCommandPoints + " / " + missionControl.GetComponent<MissionControl>().totalCommandPoints;
	}

	public void AdjustPos()
	{
		if (sector1 != null)
		{
			// Pulls the unit down by one and shifts it along z by sectorY * -1.3 + 80, so a sector
			// at sectorY 100 gives a z offset of -50. The offset is relative to the current
			// position, so every caller first resets the position to the sector centre at height
			// 2, and calling it twice without that reset shifts the unit twice.
			transform.Translate(0.0f, -1f, (((sector1.GetComponent<Sector>().sectorY)*-1.3f)+80));
		}
	}
}
