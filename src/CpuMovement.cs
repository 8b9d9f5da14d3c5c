/*
 * Chooses and carries out one turn's order for a computer-controlled unit. SetTargetSector
 * resolves the unit's battalion and division HQs, its objective, target, waypoint and regroup
 * sectors, and the sector to head for this turn. MoveUnit calls SetTargetSector once if targets
 * are not yet set and marks which hexes the unit may enter. It then walks an ordered list of
 * priorities (rest, retreat, pull back, counter a ranged enemy, hold and fire, advance, dig in or
 * defend), mostly stopping at the first that applies and charging command points through
 * MissionControl. MoveOut picks the reachable hex nearest a given sector and steps the unit there
 * with Infantry.UnitTravel.
 */
using UnityEngine;

public class CpuMovement : MonoBehaviour {

	public GameObject missionControl;
	/// <summary>
	/// This is an index into MissionControl.objectiveSector. That sector is the fallback target,
	/// and priority 6 heads straight for it near the endgame.
	/// </summary>
	public int targetObjective;
	public GameObject targetSector;
	public GameObject regroupSector;
	/// <summary>
	/// These are used instead of targetObjective and targetSector only when scenarioNo is 3; a zero
	/// or null leaves the current value.
	/// </summary>
	public int xTargetObjective;
	public GameObject xTargetSector;
	/// <summary>
	/// These are copies of the inspector-set target taken in Start. SetTargetSector restores them
	/// in every scenario other than 3.
	/// </summary>
	int baseTargetObjective;
	GameObject baseTargetSector;
	public GameObject waypoint1;
	public bool waypointReached;
	public bool waypointPriority;
	public bool seekCombat;
	public bool debugUnit;
	public bool blitzMode;
	public bool passiveUnit;
	public bool noDigIn;
	public bool noDefend;
	GameObject targetObjSector;
	bool enemyAdjacent;
	bool enemyRange;
	bool hqRange;
	bool debugOn;
	
	GameObject thisBatHQ;
	GameObject thisDivHQ;
	
	/// <summary>
	/// This is private and only ever set to true, so MoveUnit runs SetTargetSector at most once.
	/// </summary>
	bool targetsSet;
	
	/// <summary>
	/// This is the sector priority 6 heads for: waypoint1 until it is reached, then targetSector.
	/// </summary>
	GameObject thisTurnTarget;
	
	void Start() {
		thisBatHQ = gameObject.GetComponent<Infantry>().hq;
		thisDivHQ = null;
		if (thisBatHQ != null) {
			thisDivHQ = thisBatHQ.GetComponent<Infantry>().hq;
		}
		// With a one-level chain, the only HQ is treated as the division HQ: a unit whose hq has
		// no hq of its own ends with thisDivHQ = hq and thisBatHQ = null. With no hq, both stay
		// null.
		if (thisDivHQ == null) {
			thisDivHQ = thisBatHQ;
			thisBatHQ = null;
		}
		baseTargetSector = targetSector;
		baseTargetObjective = targetObjective;
	}
	
	public void SetTargetSector() {
		if (missionControl.GetComponent<MissionControl>().scenarioNo == 3) {
			if (xTargetObjective != 0) {
				targetObjective = xTargetObjective;
			}
			if (xTargetSector != null) {
				targetSector = xTargetSector;
			}
		}
		else {
			targetObjective = baseTargetObjective;
			targetSector = baseTargetSector;			
		}
		// Repeats the HQ resolution from Start so it reflects the unit's current hq.
		thisBatHQ = gameObject.GetComponent<Infantry>().hq;
		thisDivHQ = null;
		if (thisBatHQ != null) {
			thisDivHQ = thisBatHQ.GetComponent<Infantry>().hq;
		}
		if (thisDivHQ == null) {
			thisDivHQ = thisBatHQ;
			thisBatHQ = null;
		}
		// If targetSector is still null, the objective sector becomes the target, and waypoint1 in
		// turn defaults to that target.
		targetObjSector = missionControl.GetComponent<MissionControl>().objectiveSector[targetObjective];
		if (targetSector == null) {
			targetSector = targetObjSector;
		}
		if (waypoint1 == null) {
			waypoint1 = targetSector;
		}
		// The regroup sector comes from the battalion HQ's regroupSector or, failing that, its
		// current sector. Only after that is the division HQ tried in the same way. With neither
		// HQ it stays null, and priority 2 skips its retreat.
		if (regroupSector == null) {
			if (thisBatHQ != null) {
				regroupSector = thisBatHQ.GetComponent<CpuMovement>().regroupSector;
				if (regroupSector == null) {
					regroupSector = thisBatHQ.GetComponent<Infantry>().sector1;
				}
			}
		}
		if (regroupSector == null) {
			if (thisDivHQ != null) {
				regroupSector = thisDivHQ.GetComponent<CpuMovement>().regroupSector;
				if (regroupSector == null) {
					regroupSector = thisDivHQ.GetComponent<Infantry>().sector1;
				}
			}
		}
		
		// HQ units make the regroup sector their target.
		if (gameObject.GetComponent<Infantry>().unitType == missionControl.GetComponent<MissionControl>().hqUnitType) {
			targetSector = regroupSector;
		}
		
		if (waypoint1 != null && !waypointReached) {
			thisTurnTarget = waypoint1;
		}
		else {
			thisTurnTarget = targetSector;
		}
		targetsSet = true;
	}
	
	public void MoveUnit () {
		if (targetsSet == false) {
			SetTargetSector();
		}
		// Movement is refilled before any order is chosen.
		gameObject.GetComponent<Infantry>().movement_left = gameObject.GetComponent<Infantry>().movement;
		// The move-option scan, the enemy checks and priority 5 read the distances computed here
		// from the unit's own sector.
		missionControl.GetComponent<MissionControl>().SetDistancePlus(GetComponent<Infantry>().sector1,100,gameObject);
		int noDistanceHexes = 0;
		GameObject thisHexSector;
		GameObject[,] hexGrid = missionControl.GetComponent<MissionControl>().hexGrid;
		int maxX = hexGrid.GetLength(0);
		int maxY = hexGrid.GetLength(1);
		for (int x=0; x < maxX;x++) {
			for (int y=0; y < maxY;y++) {
				thisHexSector = hexGrid[x,y];
				bool moveOption = true;
				// A sector the distance pass did not reach is never offered as a move.
				if (thisHexSector.GetComponent<Sector>().distance == -1) {
					noDistanceHexes++;
					moveOption = false;
				}
				// Every hex is cleared first, so only hexes that are within movement by
				// flatMoveTotal, reached by the distance pass and free of units of either side
				// stay open. MoveOut reads these flags, and the unit's own hex is never open.
				thisHexSector.GetComponent<Sector>().unitMoveOption = false;
				if (thisHexSector.GetComponent<Sector>().flatMoveTotal <= gameObject.GetComponent<Infantry>().movement) {
					foreach (GameObject unit in missionControl.GetComponent<MissionControl>().unitControl.GetComponent<UnitControl>().allUnits) {
						if (unit.GetComponent<Infantry>().sector1 == thisHexSector) {
							moveOption = false;
						}
					}
					thisHexSector.GetComponent<Sector>().unitMoveOption = moveOption;
				}
			}
		}
		enemyRange = false;
		enemyAdjacent = false;
		hqRange = false;
		foreach (GameObject thisUnit in missionControl.GetComponent<MissionControl>().unitControl.GetComponent<UnitControl>().allUnits) {
			// Both tests need an enemy; the range test uses the enemy's own range.
			if (thisUnit.GetComponent<Infantry>().sector1.GetComponent<Sector>().distance == 1 && thisUnit.GetComponent<Infantry>().allied != missionControl.GetComponent<MissionControl>().alliedTurn) { 
				enemyAdjacent = true;
			}
			else if (thisUnit.GetComponent<Infantry>().sector1.GetComponent<Sector>().distance <= thisUnit.GetComponent<Infantry>().range && thisUnit.GetComponent<Infantry>().allied != missionControl.GetComponent<MissionControl>().alliedTurn) {
				enemyRange = true;
			}
		}
		// hqRange is true when the unit's sector lists its own battalion or division HQ in its
		// batHQ or divHQ collection.
		if (thisBatHQ != null) {
			foreach (GameObject hqToCheck in gameObject.GetComponent<Infantry>().sector1.GetComponent<Sector>().batHQ) {
				if (hqToCheck == thisBatHQ) {
					hqRange = true;
				}
			}
		}
		if (thisDivHQ != null) {
			foreach (GameObject hqToCheck in gameObject.GetComponent<Infantry>().sector1.GetComponent<Sector>().divHQ) {
				if (hqToCheck == thisDivHQ) {
					hqRange = true;
				}
			}
		}
		// Priority 1: if a depleted unit is not within range of an enemy, it should go into supply
		if (gameObject.GetComponent<Infantry>().effectiveness < 4 && !enemyAdjacent && !enemyRange && hqRange) {
			gameObject.GetComponent<Infantry>().resting = true;
			missionControl.GetComponent<MissionControl>().DeductCommandPoints(gameObject);
			if (debugUnit) {
				Debug.Log (gameObject+" selecting priority 1 order");
			}
			return;
		}
		// Priority 2: if a depleted unit is within range of an enemy, it should try to retreat to the rear
		if (gameObject.GetComponent<Infantry>().effectiveness < 4 || gameObject.GetComponent<Infantry>().supply == 0) {
			if (!hqRange) {
				if (!missionControl.GetComponent<MissionControl>().nearingEndgame) {
					GameObject takeSupply = regroupSector;
					if (takeSupply != null) {
						if (MoveOut (takeSupply)) {
							missionControl.GetComponent<MissionControl>().DeductCommandPoints(gameObject);		
							if (debugUnit) {
								Debug.Log (gameObject+" selecting priority 2 order (success)");
							}
							return;
						}
						else {
							if (debugUnit) {
								Debug.Log (gameObject+" selecting priority 2 order (failed)");
							}
						}
					}
				}
			}
		}
		// Priority 3: if a ranged unit or HQ is adjacent to an enemy, it should pull back to a hex with no adjacent enemy
		if (gameObject.GetComponent<Infantry>().range > 1 || GetComponent<Infantry>().unitType == missionControl.GetComponent<MissionControl>().hqUnitType) {
			if (enemyAdjacent) {
				// Starting one above movement limits candidates to hexes within the unit's
				// movement. Each accepted hex lowers the bar, so the enemy-free hex with the
				// lowest flatMoveTotal wins, and on ties the first in grid order is kept.
				float bestMoveOption = gameObject.GetComponent<Infantry>().movement + 1;
				GameObject couldMove = null;
				GameObject targetMovement;
				GameObject[,] hexGrid2 = missionControl.GetComponent<MissionControl>().hexGrid;
				int maxX2 = hexGrid2.GetLength(0);
				int maxY2 = hexGrid2.GetLength(1);
				for (int x=0; x < maxX2;x++) {
					for (int y=0; y < maxY2;y++) {
						targetMovement = hexGrid2[x,y];
						if (targetMovement.GetComponent<Sector>().flatMoveTotal < bestMoveOption) {
							bool nextToEnemy = false;
							foreach (GameObject targetAdj in targetMovement.GetComponent<Sector>().GetAdjacentHex()) {
								foreach (GameObject thisUnit in missionControl.GetComponent<MissionControl>().unitControl.GetComponent<UnitControl>().allUnits) {
									if (thisUnit.GetComponent<Infantry>().allied != missionControl.GetComponent<MissionControl>().alliedTurn) { 
										if (thisUnit.GetComponent<Infantry>().sector1 == targetAdj) {
											nextToEnemy = true;
										}
									}
								}
							}
							if (!nextToEnemy) {
								couldMove = targetMovement;
								bestMoveOption = targetMovement.GetComponent<Sector>().flatMoveTotal;
							}
						}
					}
				}		
				// MoveOut recomputes distances toward couldMove and moves to the open hex nearest
				// it, which need not be couldMove itself.
				if (couldMove != null && MoveOut(couldMove)) {
					missionControl.GetComponent<MissionControl>().DeductCommandPoints(gameObject);		
					if (debugUnit) {
						Debug.Log (gameObject+" selecting priority 3 order (success)");
					}
					return;
				}
				if (debugUnit) {
					Debug.Log (gameObject+" selecting priority 3 order (failed)");
				}
			}
		}
		if (seekCombat && !blitzMode) {
			// Priority 4: if a unit has an enemy with longer range available, it should move to counter it
			foreach (GameObject thisUnit in missionControl.GetComponent<MissionControl>().unitControl.GetComponent<UnitControl>().allUnits) {
				if (thisUnit.GetComponent<Infantry>().allied != missionControl.GetComponent<MissionControl>().alliedTurn) {
					int enemyUnitRange = thisUnit.GetComponent<Infantry>().range;
					int enemyDistance = thisUnit.GetComponent<Infantry>().sector1.GetComponent<Sector>().distance;
					int thisRange = gameObject.GetComponent<Infantry>().range;
					// Example: an enemy with range 3 at distance 3 can hit this range-1 unit but
					// cannot be hit back, so the unit moves toward the enemy's sector.
					if (enemyUnitRange > 1 && enemyUnitRange >= enemyDistance && thisRange < enemyDistance) {
						if (MoveOut(thisUnit.GetComponent<Infantry>().sector1)) {
							missionControl.GetComponent<MissionControl>().DeductCommandPoints(gameObject);		
							if (debugUnit) {
								Debug.Log (gameObject+" selecting priority 4 order (success)");
							}
							return;
						}
					}
				}
			}
		}
		//Priority 5: if a unit can attack from where it is, do that
		if (seekCombat) {
			if (!blitzMode) {
				foreach (GameObject thisUnit in missionControl.GetComponent<MissionControl>().unitControl.GetComponent<UnitControl>().allUnits) {
					if (thisUnit.GetComponent<Infantry>().allied != missionControl.GetComponent<MissionControl>().alliedTurn) {
						// The >= 0 test excludes unreached sectors marked -1. Holding here sets
						// dugIn rather than starting an attack.
						if (thisUnit.GetComponent<Infantry>().sector1.GetComponent<Sector>().distance <= gameObject.GetComponent<Infantry>().range && thisUnit.GetComponent<Infantry>().sector1.GetComponent<Sector>().distance >= 0) {
							GetComponent<Infantry>().dugIn = true;
							missionControl.GetComponent<MissionControl>().DeductCommandPoints(gameObject);		
							if (debugUnit) {
								Debug.Log (gameObject+" selecting priority 5 order due to "+thisUnit.GetComponent<Infantry>().sector1.GetComponent<Sector>().distance);
							}
							return;
						}
					}
				}
			}
		}
		// Priority 6: if a unit can move out to a waypoint or final objective, it should move out that way
		GameObject priority6Target = thisTurnTarget;
		// Near the endgame the waypoint is ignored and the unit heads directly for its objective
		// sector.
		if (missionControl.GetComponent<MissionControl>().nearingEndgame) {
			priority6Target = missionControl.GetComponent<MissionControl>().objectiveSector[targetObjective];
		}
		if (MoveOut (priority6Target)) {
			missionControl.GetComponent<MissionControl>().DeductCommandPoints(gameObject);		
			if (debugUnit) {
				Debug.Log (gameObject+" selecting priority 6 order (success)");
			}
			return;
		}
		else {
			if (debugUnit) {
				Debug.Log (gameObject+" selecting priority 6 order (failed)");
			}
		}
		// Priority 9: if a unit has nothing else to do, it should defend
		if (passiveUnit == true) {
			if (debugUnit) {
				Debug.Log (gameObject+" is a passive unit - no orders this turn");
			}
			return;
		}
		else {
			// Digging in is chosen only once. A unit already dug in, or one barred by noDigIn,
			// falls to defending, which only units that are not seeking combat take.
			if (!gameObject.GetComponent<Infantry>().dugIn && !noDigIn) {
				missionControl.GetComponent<MissionControl>().DeductCommandPoints(gameObject);
				if (debugUnit) {
					Debug.Log (gameObject+" selecting priority 7 order");
				}
				gameObject.GetComponent<Infantry>().dugIn = true;
				return;
			}
			else if (seekCombat == false && !noDefend) {
				if (debugUnit) {
					Debug.Log ("Selecting priority 8 order");
				}
				missionControl.GetComponent<MissionControl>().DeductCommandPoints(gameObject);
				gameObject.GetComponent<Infantry>().defending = true;
			}
		}
		
		//Priority 10: if a unit has nothing else to do
		if (debugUnit) {
			Debug.Log ("Selecting priority 10 order");
		}
	}
	
	bool MoveOut (GameObject _targetSector) {
		// HQ units never move through MoveOut, so every MoveOut-based priority falls through for
		// them.
		if (gameObject.GetComponent<Infantry>().unitType == missionControl.GetComponent<MissionControl>().hqUnitType) {
			return (false);
		}
		if (debugUnit) {
			Debug.Log (gameObject+" aiming at "+_targetSector);
		}
		if (gameObject.GetComponent<Infantry>().sector1 == _targetSector) {
			return (false);
		}
		// flatMoveTotal is now measured from the target, while the unitMoveOption flags still come
		// from MoveUnit's scan. The loop below therefore picks the reachable open hex closest to
		// the target.
		missionControl.GetComponent<MissionControl>().SetDistancePlus(_targetSector,100,gameObject);
		float bestMoveOption = float.MaxValue;
		GameObject couldMove =null;

		GameObject targetMovement;
		GameObject[,] hexGrid = missionControl.GetComponent<MissionControl>().hexGrid;
		int maxX = hexGrid.GetLength(0);
		int maxY = hexGrid.GetLength(1);
		for (int x=0; x < maxX;x++) {
			for (int y=0; y < maxY;y++) {
				targetMovement = hexGrid[x,y];
				if (targetMovement.GetComponent<Sector>().unitMoveOption == true) {
					if (debugUnit) {
						Debug.Log (" Unit "+gameObject+" move option on hex "+targetMovement+" at distance of "+targetMovement.GetComponent<Sector>().flatMoveTotal);
					}
					// The comparison is strict, so on equal totals the first hex in grid order is
					// kept.
					if (targetMovement.GetComponent<Sector>().flatMoveTotal < bestMoveOption) {
						bestMoveOption = targetMovement.GetComponent<Sector>().flatMoveTotal;
						couldMove = targetMovement;
					}
				}
			}
		}
		
		
		if (couldMove == null) {
			return (false);
		}
		// The unit moves only if the move brings it strictly closer: at 6 from the target, an
		// option at 4 is taken and an option at 6 is refused.
		if (couldMove.GetComponent<Sector>().flatMoveTotal >= gameObject.GetComponent<Infantry>().sector1.GetComponent<Sector>().flatMoveTotal) {
			return (false);
		}
		
		// Distances are recomputed around the chosen destination before stepping, and the waypoint
		// test below reads them.
		missionControl.GetComponent<MissionControl>().SetDistancePlus(couldMove,200,gameObject);
		
		if (debugUnit) {
			Debug.Log ("Attempt to move "+gameObject+" from sector "+gameObject.GetComponent<Infantry>().sector1+" to "+couldMove+" with distance "+couldMove.GetComponent<Sector>().distance);
		}
		// Any move cancels the dug-in, defending and resting states and hides their indicators.
		gameObject.GetComponent<Infantry>().dugIn = false;
		gameObject.GetComponent<Infantry>().defending = false;
		gameObject.GetComponent<Infantry>().resting = false;
		gameObject.GetComponent<Infantry>().unitDefendIndicator.GetComponent<Renderer>().enabled = false;
		gameObject.GetComponent<Infantry>().unitDigInIndicator.GetComponent<Renderer>().enabled = false;
		gameObject.GetComponent<Infantry>().unitRestIndicator.GetComponent<Renderer>().enabled = false;
		GameObject originSector = gameObject.GetComponent<Infantry>().sector1;
		gameObject.GetComponent<Infantry>().sector2 = couldMove;
		// moveHistory is cleared, then receives each sector the unit leaves, in order, just before
		// each UnitTravel step.
		gameObject.GetComponent<Infantry>().moveHistory.Clear();
		while (gameObject.GetComponent<Infantry>().sector1 != gameObject.GetComponent<Infantry>().sector2) {
			gameObject.GetComponent<Infantry>().moveHistory.Add(gameObject.GetComponent<Infantry>().sector1);
			gameObject.GetComponent<Infantry>().UnitTravel();
			// waypoint1's distance comes from the pass centred on couldMove. The waypoint
			// therefore counts as reached when the destination lies within 4 of it, or when the
			// unit steps onto it.
			if (gameObject.GetComponent<Infantry>().sector1 == waypoint1 || waypoint1.GetComponent<Sector>().distance <= 4) {
				waypointReached = true;
				waypointPriority = false;
				if (debugUnit) {
					Debug.Log ("Waypoint reached for unit "+gameObject);
				}
			}
		}								
		if (!gameObject.GetComponent<Infantry>().CheckUnitHex()) {
			gameObject.GetComponent<Infantry>().RewindUnitMovement(); 
		}
		// Success is judged by the final sector, so a rewind that ends back on the origin reports
		// false.
		if (gameObject.GetComponent<Infantry>().sector1 != originSector) {
			return (true);
		}
		return(false);
	}
}
