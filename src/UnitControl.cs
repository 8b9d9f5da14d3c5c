using UnityEngine;
using System.Collections.Generic;

public class UnitControl : MonoBehaviour {
	public GameObject missionControl;
	public List<GameObject> allUnits = new List<GameObject>();
	public List<GameObject> everyUnit = new List<GameObject> ();
	private List<GameObject> unsortedUnits = new List<GameObject>();
	private List<GameObject> everyUnsortedUnit = new List<GameObject> ();
	public Texture alliesCross;
	public Texture axisCross;

	// Use this for initialization
	void Start () {
		SetupGame();
	}

	public void SetupGame () {
// Initial bit of house keeping for the chosen scenario. 
		int scenarioNo = missionControl.GetComponent<MissionControl>().scenarioNo;
		Debug.Log("Setting up game for scenario no "+ scenarioNo);
		missionControl.GetComponent<MissionControl>().dateDay = 17;
		missionControl.GetComponent<MissionControl>().dateMonth = 9;
		missionControl.GetComponent<MissionControl>().timeHour = 14;
		missionControl.GetComponent<MissionControl>().timeMinute = 0;
		missionControl.GetComponent<MissionControl>().alliedTurn = true;
		missionControl.GetComponent<MissionControl>().turnNumber = 0;
		missionControl.GetComponent<MissionControl>().turnPhase = 0;
		CreateUnitList();
		missionControl.GetComponent<MissionControl>().ClearGrid(false);
		missionControl.GetComponent<MissionControl>().DisplayTime();

		GameObject gameSettings = missionControl.GetComponent<MissionControl>().gameSettings;
		if(gameSettings.GetComponent<GameSettings>().natoOn) {
			gameSettings.GetComponent<GameSettings>().NatoOn();
		} else {
			gameSettings.GetComponent<GameSettings>().NatoOff();
		}
	}


	public void CreateUnitList () {
		// Creates a list of all units - ordered by there unit code.
		int scenarioNo = missionControl.GetComponent<MissionControl>().scenarioNo;
		int unitListSize = 0;
		everyUnsortedUnit.Clear();
		everyUnit.Clear();
		
		foreach(GameObject unit in GameObject.FindGameObjectsWithTag("Unit")) {
			unit.GetComponent<Infantry>().StartUnit();
			unit.GetComponent<Infantry>().unitStatus = 0;
			if(scenarioNo == (int)Defines.Scenario.MarketGarden || (unit.GetComponent<Infantry>().scenarioNo == scenarioNo && (unit.GetComponent<Infantry>().scenarioMPlayer || (missionControl.GetComponent<MissionControl>().playerCount == 1 && !missionControl.GetComponent<MissionControl>().computerAllies)))) {
				// Scenario 3 takes every unit; otherwise the unit's scenarioNo must match and it must suit the current player setup.
				everyUnsortedUnit.Add(unit);
				unitListSize ++;
				unit.GetComponent<Infantry>().inScenario = true;
			} else {
				unit.GetComponent<Infantry>().inScenario = false;
			}
		}
		int lastUnitCode = 0;
		// Runs once per matching unit, so everyUnit ends up exactly as long as the unfiltered
		// count, even when some passes find no unit.
		for(int counter=0;counter<unitListSize;counter++) {		
			int nextUnitCode = 9999;
			GameObject nextUnit = null;
			foreach(GameObject unit in everyUnsortedUnit) {
				int unitCode = unit.GetComponent<Infantry>().unitId;
				if(unitCode < nextUnitCode && unitCode > lastUnitCode) {
				// The unit is the new minimum for the unit code list, but is bigger than the previously selected minimum.
					nextUnitCode = unitCode;
					nextUnit = unit;
				}
			}
			lastUnitCode = nextUnitCode;
			everyUnit.Add(nextUnit);
		}
	}

	public void RefreshUnitList () {
	// Refreshes the sorted unit list to account for changes in the unit status of everyUnit.
		allUnits.Clear();
		unsortedUnits.Clear();
		int unitListSize = 0;
		foreach(GameObject unit in everyUnit) {
			if(unit.GetComponent<Infantry>().unitStatus == 1) {
				unsortedUnits.Add(unit);
				unitListSize ++;
			}
		}
		
		int lastUnitCode = 0;
		// Same minimum search as in CreateUnitList, over active units only (unitStatus 1), so the
		// same id rules apply.
		for(int counter=0;counter<unitListSize;counter++) {		
			int nextUnitCode = 9999;
			GameObject nextUnit = null;
			foreach(GameObject unit in unsortedUnits) {
				int unitCode = unit.GetComponent<Infantry>().unitId;
				if(unitCode < nextUnitCode && unitCode > lastUnitCode) {
					// The unit is the new minimum for the unit code list, but is bigger than the previously selected minimum.
					nextUnitCode = unitCode;
					nextUnit = unit;
				}
			}
			lastUnitCode = nextUnitCode;
			allUnits.Add(nextUnit);
		}
	}

	public void RefreshUnitListStrength () {
		// Refreshes the sorted unit list to account for various factors -for the CPU to decide on movement priority.
		allUnits.Clear();
		unsortedUnits.Clear();

		int unitListSize = 0;
		foreach(GameObject unit in everyUnit) {
			if(unit.GetComponent<Infantry>().unitStatus == 1) {
				unsortedUnits.Add(unit);
				unitListSize ++;

				// Units not on the side to move keep -999, so they sort after every unit of the
				// moving side.
				int movementPriority = -999;
				
				if(unit.GetComponent<Infantry>().allied == missionControl.GetComponent<MissionControl>().alliedTurn) {
					// The counter only grows here; the priority it adds rises every turn the unit
					// waits.
					unit.GetComponent<Infantry>().turnsSinceLast += 1;
					// Example: strength 6, an HQ, reduced, with a waypoint, waited 2 turns,
					// unitPriority 0 gives 12+10+10+50+2+0 plus 0 or 1 from Random.Range, whose
					// integer maximum is exclusive.
					movementPriority = unit.GetComponent<Infantry>().strength*2;
					if((unit.GetComponent<Infantry>().unitType == missionControl.GetComponent<MissionControl>().hqUnitType)) {
							movementPriority += 10;
						}
					if((unit.GetComponent<Infantry>().unitType == missionControl.GetComponent<MissionControl>().heavyArtilleryUnitType)) {
						movementPriority += 5;
					}
					if(unit.GetComponent<Infantry>().effectiveness < 3) {
						// The unit is reduced - boost its priority
						movementPriority += 10;
					}
					if(unit.GetComponent<CpuMovement>().waypointPriority) {
						movementPriority += 50;
					}
					movementPriority += unit.GetComponent<Infantry>().turnsSinceLast;
					movementPriority += unit.GetComponent<Infantry>().unitPriority;
					movementPriority += Random.Range(0,2);
				}
				unit.GetComponent<Infantry>().movementPriority = movementPriority;
			}
		}
		// Each pass removes the chosen unit, so the list is always drained in priority order; a
		// tie on priority goes to the stronger unit, and a tie on both goes to whichever comes
		// first.
		for(int counter=0;counter<unitListSize;counter++) {
			int currentPriorityStrength = 0;			
			// Starts below -999 so that units of the side not moving can still be chosen.
			int nextUnitPriority = -999999;
			GameObject nextUnit = null;
			foreach(GameObject unit in unsortedUnits) {
				int thisUnitPriority = unit.GetComponent<Infantry>().movementPriority;
				if(thisUnitPriority > nextUnitPriority) {
				// The unit is the new maximum priority allocation.
					nextUnit = unit;
					nextUnitPriority = thisUnitPriority;
					currentPriorityStrength = unit.GetComponent<Infantry>().strength;
				} else if(thisUnitPriority == nextUnitPriority) {
					if(unit.GetComponent<Infantry>().strength > currentPriorityStrength) {		
						
						nextUnit = unit;
						currentPriorityStrength = unit.GetComponent<Infantry>().strength;						
					}			
				}
			}
			unsortedUnits.Remove(nextUnit);
			allUnits.Add(nextUnit);
		}
	}

	public void RefreshUnitListRange () {
		// Refreshes the sorted unit list sorting by longest range units first.
		allUnits.Clear();
		unsortedUnits.Clear();
		
		int unitListSize = 0;
		foreach(GameObject unit in everyUnit) {
			if(unit.GetComponent<Infantry>().unitStatus == 1) {
				unsortedUnits.Add(unit);
				unitListSize ++;
			}
		}
		
		// Starts at range 0, so a unit whose range is not above 0 is never picked; nextUnit stays
		// null, Remove does nothing and a null is added to allUnits.
		for(int counter=0;counter<unitListSize;counter++) {
			int nextUnitRange = 0;
			GameObject nextUnit = null;
			foreach(GameObject unit in unsortedUnits) {
				if(unit.GetComponent<Infantry>().range > nextUnitRange) {
					nextUnit = unit;
					nextUnitRange = unit.GetComponent<Infantry>().range;
				}
			}
			unsortedUnits.Remove(nextUnit);
			allUnits.Add(nextUnit);
		}
	}


}
