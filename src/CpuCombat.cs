/*
 * Runs as a coroutine that lets a computer-controlled unit choose an enemy in range and fight it
 * through the shared Combat object. It sets checkActive for the length of its run and calls
 * SetDistancePlus from the unit's sector with its range. It then reads sector distances to collect
 * enemy-side units with unitStatus 1 that lie within range. A target is chosen in two passes: a
 * weakest-target pass over enemies more than one sector away and, only when that finds none, a
 * simulated-combat pass. A chosen target starts combat, and the coroutine waits until Combat
 * reports cpuCombatComplete.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CpuCombat : MonoBehaviour {
	
	private GameObject missionControl;
	private GameObject combatObj;
	private GameObject setCombat;
	public bool checkActive;
	public bool debugUnit;
		
	public IEnumerator CombatCheck () {
		
		checkActive = true;
		if (debugUnit) {
			Debug.Log ("Checking combat for unit "+gameObject);
		}
		List<GameObject> enemyUnits = new List<GameObject>();
		GameObject enemyUnit = null;
		missionControl = GetComponent<CpuMovement>().missionControl;
		combatObj = missionControl.GetComponent<MissionControl>().combatControl;
		setCombat = missionControl.GetComponent<MissionControl>().setCombat;
		combatObj.GetComponent<Combat>().showDisplay = false;
		bool enemyFound = false;
		
		missionControl.GetComponent<MissionControl>().SetDistancePlus(GetComponent<Infantry>().sector1, GetComponent<Infantry>().range, gameObject);

		foreach (GameObject unit in missionControl.GetComponent<MissionControl>().unitControl.GetComponent<UnitControl>().allUnits) {
			if (unit.GetComponent<Infantry>().allied != missionControl.GetComponent<MissionControl>().alliedTurn && unit.GetComponent<Infantry>().unitStatus == 1) {
				// A distance of -1 marks a sector the distance pass did not reach; it is excluded
				// explicitly because -1 would otherwise pass the range test.
				if (unit.GetComponent<Infantry>().sector1.GetComponent<Sector>().distance <= GetComponent<Infantry>().range && unit.GetComponent<Infantry>().sector1.GetComponent<Sector>().distance != -1 && unit.GetComponent<Infantry>().unitStatus == 1) {
					enemyUnits.Add(unit);
					enemyFound = true;
				}
			}
		}
		if (enemyFound) {
			int weakestScore = 0;
			foreach (GameObject unit in enemyUnits) {
				// Only enemies more than one sector away count here, so a unit with only adjacent
				// enemies in range goes on to the simulated pass.
				if (unit.GetComponent<Infantry>().sector1.GetComponent<Sector>().distance > 1) {
					// Lower effectiveness and higher focus raise the score: effectiveness 3 with
					// focus 2 gives (11-3)*2 = 16 and beats effectiveness 7 with focus 3 at 12. On
					// a tie the earlier unit is kept.
					int thisScore = ((11-unit.GetComponent<Infantry>().effectiveness)*unit.GetComponent<Infantry>().cpuCombatFocus);
					if (debugUnit) {
						Debug.Log (gameObject+" combat against "+unit+" with score "+thisScore);
					}
					if (enemyUnit == null) {
						enemyUnit = unit;
						weakestScore = thisScore;
					}
					else if (thisScore > weakestScore) {
						enemyUnit = unit;
						weakestScore = thisScore;
					}
				}
			}
			if (enemyUnit == null) {
				// bestDiff is the margin a simulated attack must strictly beat. It is 0 normally
				// and -50 near the endgame. For an infantry or tank unit above effectiveness 5 it
				// becomes effectiveness * -15 (8 gives -120), which replaces the endgame value, so
				// those units accept worse odds.
				float bestDiff = 0;
				if (missionControl.GetComponent<MissionControl>().nearingEndgame) {
					bestDiff = -50;
				}
				if (GetComponent<Infantry>().unitType == missionControl.GetComponent<MissionControl>().infantryUnitType || GetComponent<Infantry>().unitType == missionControl.GetComponent<MissionControl>().tankUnitType) {
					if (GetComponent<Infantry>().effectiveness > 5) {
						bestDiff = GetComponent<Infantry>().effectiveness * -15;
					}
				}
				foreach (GameObject unit in enemyUnits) {
					float attackerScore = 0;
					float defenderScore = 0;
					if (debugUnit) {
						Debug.Log ("Testing attack against "+unit);
					}
					// Both ScoreCombat runs write into the shared Combat fields, which are left
					// holding the last pair tested.
					combatObj.GetComponent<Combat>().defenderUnit = gameObject;
					combatObj.GetComponent<Combat>().attackerUnit = unit;
					combatObj.GetComponent<Combat>().ScoreCombat();
					defenderScore = combatObj.GetComponent<Combat>().attackerTotal*100;
					combatObj.GetComponent<Combat>().attackerUnit = gameObject;
					combatObj.GetComponent<Combat>().defenderUnit = unit;
					combatObj.GetComponent<Combat>().ScoreCombat();
					attackerScore = combatObj.GetComponent<Combat>().attackerTotal*100;
					// defenderScore is reassigned from the second run, so the comparison uses only
					// the run in which this unit attacks.
					defenderScore = combatObj.GetComponent<Combat>().defenderTotal*100;
					attackerScore *= unit.GetComponent<Infantry>().cpuCombatFocus;
					if (debugUnit) {
						Debug.Log ("Attack str="+attackerScore+". Defend str="+defenderScore);
					}
					// Example: attackerTotal 3 gives 300, and with target focus 2 that becomes
					// 600. Against defenderTotal 4 (400), the difference of 200 beats a bestDiff
					// of 0.
					float thisDiff = attackerScore - defenderScore;
					if (thisDiff > bestDiff) {
						enemyUnit = unit;
						bestDiff = thisDiff;
						if (debugUnit) {
							Debug.Log("Choosing to attack "+enemyUnit);
						}
					}
					else if (debugUnit) {
						Debug.Log("Choosing not to attack");
					}
				}
			}
			if (enemyUnit != null) {
				Debug.Log (gameObject+" will attack "+enemyUnit);					
				setCombat.SetActive(true);
				setCombat.GetComponent<SetCombat>().OpenCombat();					
				combatObj.GetComponent<Combat>().cpuSupply = GetComponent<Infantry>().supply;
				combatObj.GetComponent<Combat>().InitiateCombat(gameObject,enemyUnit);
				setCombat.GetComponent<SetCombat>().SetCombatValues(gameObject,enemyUnit);
				// WaitForSeconds(0) resumes on a later frame, so cpuCombatComplete is polled about
				// once per frame while the combat runs.
				while (!combatObj.GetComponent<Combat>().cpuCombatComplete) {
					yield return new WaitForSeconds(0.0f);	
				}
			}
		}
		// This line is also reached when no enemy is found, so every completed run clears
		// checkActive.
		checkActive = false;
	}
}
