/*
 * Represents one hex of the map: its terrain and canal flags, its grid coordinates, ownership and
 * supply state, HQ lists, and movement, vision and supply scratch values. GetAdjacentHex looks up
 * the six neighbours in MissionControl.hexGrid, an offset layout in which vertically adjacent
 * hexes are two rows apart. DisplaySector writes the terrain name, sprite and coordinates to the
 * command bar, resets the selection, and selects this hex's visible units according to the turn
 * phase. GetMoveCost prices entry by terrain plus a canal penalty. createSmoke and reduceSmoke
 * manage a smoke object that is removed when its counter reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System.Collections.Generic;
using Vectrosity;
using Parse;

public class Sector : MonoBehaviour {
	
	// Public Variables
	public bool field;
	public bool marsh;
	public bool woodland;
	public bool river;
	public bool town;
	public bool road;
	public bool ferry;
	public bool canalN;
	public bool canalNE;
	public bool canalSE;
	public bool canalS;
	public bool canalSW;
	public bool canalNW;
	public bool fortified;
	public bool arnhemBridge;
	public bool nijmegenBridge;
	public bool dz1;
	public bool dz2;
	public bool dz3;
	public bool dz4;
	public bool objective;
	public int sectorX;
	public int sectorY;
	public int strategicValue;
	public GameObject missionControl;
	public GameObject setCommandBar;
	public float enemyMoveCost;
	public float enemySupplyCost;
	public bool sectorSupplied;
	public bool adjacentEnemy;
	public bool alliedOwned;
	public bool unitMoveOption;
	public bool debugSector;
	public GameObject supplyPrefab;
	public GameObject smokePrefab;
	public int smokeDuration;
	public GameObject smokeItem;
	
	// Private Variables
	public int distance = -1;
	public int moveDistance = -1;
	public float moveCost = -1f;
	public float flatMoveTotal = -1f;
	public float aiMoveCost = -1f;
	public float aiMoveTotal = -1f;
	public float moveTotal = -1f;
	public float visionCost = -1f;
	public float visionTotal = -1f;
	public float supplyCost = -1f;
	public float supplyTotal = -1f;
	public List<GameObject> divHQ = new List<GameObject>();
	public List<GameObject> batHQ = new List<GameObject>();
	
	/// <summary>
	/// Entry 0 is two rows up in the same column, and entry 3 is two rows down. Entries 1 and 2 are
	/// the east neighbours one row up and one row down, and entries 4 and 5 are the west neighbours
	/// one row down and one row up. Even rows shift the west side by one column, and odd rows shift
	/// the east side. For example, (5,10) yields (5,8), (5,9), (5,11), (5,12), (4,11) and (4,9).
	/// (5,11) yields (5,9), (6,10), (6,12), (5,13), (5,12) and (5,10). Neighbours off the map are
	/// left null.
	/// </summary>
	public GameObject[] GetAdjacentHex () {
		GameObject[] adjacentHex = new GameObject[6];
		int westShift = 0;
		int eastShift = 0;
		if (sectorY % 2 == 0) {
			westShift = 1;
		} else {
			eastShift = 1;
		}
		if (sectorY > 1) {
			adjacentHex[0] = missionControl.GetComponent<MissionControl>().hexGrid[sectorX, sectorY-2];
		}
		// The map covers X from 0 to 16 and Y from 0 to 97.
		if (sectorX < 17-eastShift && sectorY > 0) {
			adjacentHex[1] = missionControl.GetComponent<MissionControl>().hexGrid[sectorX+eastShift, sectorY-1];
		}
		if (sectorX < 17-eastShift && sectorY < 97) {
			adjacentHex[2] = missionControl.GetComponent<MissionControl>().hexGrid[sectorX+eastShift, sectorY+1];
		}
		if (sectorY < 96) {
			adjacentHex[3] = missionControl.GetComponent<MissionControl>().hexGrid[sectorX, sectorY+2];
		}
		if (sectorX >= westShift && sectorY < 97) {
			adjacentHex[4] = missionControl.GetComponent<MissionControl>().hexGrid[sectorX-westShift, sectorY+1];
		}
		if (sectorX >= westShift && sectorY > 0) {
			adjacentHex[5] = missionControl.GetComponent<MissionControl>().hexGrid[sectorX-westShift, sectorY-1];
		}
		return adjacentHex;
	}
	
	/// <summary>
	/// Later flags overwrite earlier ones, so the bridges take precedence over everything. A road
	/// without a town appends " &amp; Road" and uses sprite 3. For example, a field with a road
	/// shows "Fields &amp; Road". Any canal side forces sprite 0 unless the hex is a town, although
	/// the bridges still override it.
	/// </summary>
	public void DisplaySector () {
		UndisplaySector ();
		string sectorType = string.Empty;
		Sprite sectorSprite = null;
		if (field) {
			sectorType = "Fields";
			sectorSprite = setCommandBar.GetComponent<SetCommandBar>().terrainSprite[1];
		}
		if (marsh) {
			sectorType = "Marsh";
			sectorSprite = setCommandBar.GetComponent<SetCommandBar>().terrainSprite[2];
		}
		if (woodland) {
			sectorType = "Woodland";
			sectorSprite = setCommandBar.GetComponent<SetCommandBar>().terrainSprite[7];
		}
		if (river) {
			sectorType = "River";
			sectorSprite = setCommandBar.GetComponent<SetCommandBar>().terrainSprite[0];
		}
		if (ferry) {
			sectorType = "Ferry";
			sectorSprite = setCommandBar.GetComponent<SetCommandBar>().terrainSprite[0];
		}
		if (town) {
			sectorType = "Town";
			sectorSprite = setCommandBar.GetComponent<SetCommandBar>().terrainSprite[4];
		}
		if (road && !town) {
			sectorType += " & Road";
			sectorSprite = setCommandBar.GetComponent<SetCommandBar>().terrainSprite[3];
		}
		if (canalN || canalNE || canalNW || canalS || canalSE || canalSW) {
			if (!town) {
				sectorSprite = setCommandBar.GetComponent<SetCommandBar>().terrainSprite[0];
			}
		}
		if (arnhemBridge) {
			sectorType = "Arnhem Bridge";
			sectorSprite = setCommandBar.GetComponent<SetCommandBar>().terrainSprite[5];
		}
		if (nijmegenBridge) {
			sectorType = "Nijmegen Bridge";
			sectorSprite = setCommandBar.GetComponent<SetCommandBar>().terrainSprite[6];
		}
		setCommandBar.GetComponent<SetCommandBar>().sectorText.text =  sectorX.ToString ("00") + "    " + sectorY.ToString ("00");
		setCommandBar.GetComponent<SetCommandBar>().sectorTypeText.text =  sectorType;
		setCommandBar.GetComponent<SetCommandBar>().sectorImage.sprite =  sectorSprite;
		missionControl.GetComponent<MissionControl>().ClearGrid (false);

		// Make sure arrow is out of the way at start of new hex display
		missionControl.GetComponent<MissionControl>().unitSelector.transform.position = new Vector3 (-10000f, -10000f, -10000f);
		missionControl.GetComponent<MissionControl>().hqSelector.transform.position = new Vector3 (-10000f, -10000f, -10000f);
		missionControl.GetComponent<MissionControl>().selectedUnit = null;
		setCommandBar.GetComponent<SetCommandBar>().selectedUnit = null;

		// While the next-turn panel is open or pending, the terrain stays shown but no units are
		// listed or selected.
		if (missionControl.GetComponent<MissionControl>().setNextTurn.activeSelf || missionControl.GetComponent<MissionControl>().downOnNextTurn) {
			return;
		}
		// Only rendered units whose sector1 is this hex are listed. Player units are selected only
		// while the map is enabled: for combat in phase 2, and for ordinary display in other
		// phases.
		foreach (GameObject myUnit in missionControl.GetComponent<MissionControl>().unitControl.GetComponent<UnitControl>().allUnits) {
			if (myUnit.GetComponent<Infantry>().sector1 == this.gameObject && myUnit.GetComponent<Renderer>().enabled) {
				Debug.Log ("Sector: Clicked on " + myUnit);
				myUnit.GetComponent<Infantry>().DisplayUnitDetails ();
				if (myUnit.GetComponent<Infantry>().PlayerUnit () && missionControl.GetComponent<MissionControl>().mapEnabled) {
					int tempPhase = missionControl.GetComponent<MissionControl>().turnPhase;
					if (tempPhase == 2) {
						CombatSelectUnit (myUnit);
					} else {
						SelectUnit (myUnit);
					}
				}
			}
		}
	}
	
	public void UndisplaySector () {
		missionControl.GetComponent<MissionControl>().hexInfoTitle.GetComponent<GUIText>().enabled = false;
		missionControl.GetComponent<MissionControl>().hexUnit.GetComponent<GUITexture>().enabled = false;
		missionControl.GetComponent<MissionControl>().hexInfoTerrain.GetComponent<GUIText>().enabled = false;
		
		missionControl.GetComponent<MissionControl>().unitTitle1.GetComponent<GUIText>().enabled = false;
		missionControl.GetComponent<MissionControl>().unitTitle2.GetComponent<GUIText>().enabled = false;
		missionControl.GetComponent<MissionControl>().unitTitle3.GetComponent<GUIText>().enabled = false;
		missionControl.GetComponent<MissionControl>().unitMorale.GetComponent<GUITexture>().enabled = false;
		missionControl.GetComponent<MissionControl>().unitMoraleText.GetComponent<GUIText>().enabled = false;
		missionControl.GetComponent<MissionControl>().unitMovement.GetComponent<GUITexture>().enabled = false;
		missionControl.GetComponent<MissionControl>().unitMovementText.GetComponent<GUIText>().enabled = false;
		missionControl.GetComponent<MissionControl>().unitSupply.GetComponent<GUITexture>().enabled = false;
		missionControl.GetComponent<MissionControl>().unitSupplyText.GetComponent<GUIText>().enabled = false;
		missionControl.GetComponent<MissionControl>().unitRange.GetComponent<GUITexture>().enabled = false;
		missionControl.GetComponent<MissionControl>().unitRangeText.GetComponent<GUIText>().enabled = false;
		missionControl.GetComponent<MissionControl>().terrainBackdrop.GetComponent<GUITexture>().enabled = false;

	}
	
	public void SelectUnit (GameObject _unit) {
		_unit.GetComponent<Infantry>().DisplayUnit ();
	}
	
	/// <summary>
	/// Ignores units that do not belong to the side whose turn it is. If the unit has not fought
	/// yet, targets within its range from this hex are marked and enemies are lit. The unit is
	/// stored as selected whether or not it has fought.
	/// </summary>
	public void CombatSelectUnit (GameObject _unit) {
		if (_unit.GetComponent<Infantry>().allied != missionControl.GetComponent<MissionControl>().alliedTurn) {
			return;
		}
		int range = _unit.GetComponent<Infantry>().range;
		foreach (GameObject myUnit in missionControl.GetComponent<MissionControl>().unitControl.GetComponent<UnitControl>().allUnits) {
			if (myUnit.GetComponent<Infantry>().allied != missionControl.GetComponent<MissionControl>().alliedTurn) {
			}
		}
		if (!_unit.GetComponent<Infantry>().combatComplete) {
			// Need to colour enemy with target box
			missionControl.GetComponent<MissionControl>().SetDistancePlus (this.transform.gameObject, range, _unit);
			missionControl.GetComponent<MissionControl>().LightEnemyUnit (_unit, range, true);
		}
		missionControl.GetComponent<MissionControl>().selectedUnit = _unit;
		setCommandBar.GetComponent<SetCommandBar>().selectedUnit = _unit;
	}
	
	/// <summary>
	/// The first matching flag sets the base cost, in the order road, town, field, marsh, woodland,
	/// ferry, river. A hex with none of them costs 1. A road sets direction to -1, so roads never
	/// take the canal penalty. For example, a field with canalN entered with direction 3 costs
	/// fieldMovement plus canalMovement.
	/// </summary>
	public float GetMoveCost (GameObject unitType, int direction) {
		float cost = 1f;
		if (road) {
			cost = unitType.GetComponent<UnitDetails>().roadMovement;
		} else if (town) {
			cost = unitType.GetComponent<UnitDetails>().townMovement;
		} else if (field) {
			cost = unitType.GetComponent<UnitDetails>().fieldMovement;
		} else if (marsh) {
			cost = unitType.GetComponent<UnitDetails>().marshMovement;
		} else if (woodland) {
			cost = unitType.GetComponent<UnitDetails>().woodMovement;
		} else if (ferry) {
			cost = unitType.GetComponent<UnitDetails>().ferryMovement;
		} else if (river) {
			cost = unitType.GetComponent<UnitDetails>().riverMovement;
		}
		if (road) {
			direction = -1;
		}
		if (canalS && direction == 0 || canalSW && direction == 1 || canalNW && direction == 2 || canalN && direction == 3 || canalNE && direction == 4 || canalSE && direction == 5) {
			cost += unitType.GetComponent<UnitDetails>().canalMovement;
		}
		return cost;
	}

	/// <summary>
	/// Passing true resets the duration to 2, and passing false keeps the current count. Each call
	/// creates a new smoke object at the hex and replaces the stored reference.
	/// </summary>
	public void createSmoke (bool setUp) {
		if (setUp) {
			smokeDuration = 2;
		}
		smokeItem = Instantiate (smokePrefab);
		smokeItem.transform.position = this.transform.position;
	}

	/// <summary>
	/// The smoke is destroyed only when the count reaches exactly 0. From a fresh duration of 2,
	/// the second call removes it.
	/// </summary>
	public void reduceSmoke () {
		smokeDuration -= 1;
		if (smokeDuration == 0) {
			Destroy (smokeItem);
			smokeItem = null;
		}
	}
	
}
