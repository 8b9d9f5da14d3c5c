/*
 * Drops airborne and ground units onto the map when their scheduled day and hour arrive, and
 * places starting units at their starting sectors. CheckDrop flags every due player unit and
 * returns a drop zone, which the caller hands to DropUnits. DropUnits stores a camera target above
 * that zone and marks a drop as running, then the RunDrop coroutine pans the camera and spreads
 * the units over the zone's free sectors. The list of free sectors, its count and the camera
 * target are shared across these calls, so DropUnits must set the target before RunDrop reads it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AirDrop : MonoBehaviour {

	public AudioClip airdropSound;
	public GameObject unitControl;

	private List<GameObject> dropHex = new List<GameObject>(); 
	private int hexCount;

	private Vector3 cameraTarget;

	/// <summary>
	/// Returns the drop zone of the first due unit found, or null when none is due. Every due unit
	/// is flagged dropDue, whatever its zone.
	/// </summary>
	public GameObject CheckDrop()
	{
		GameObject dzDest = null;

		foreach (GameObject unit in unitControl.GetComponent<UnitControl>().everyUnit)
		{
			bool playerUnit = unit.GetComponent<Infantry> ().PlayerUnit();

			// A unit is due on its drop day once the hour reaches dropTime, or on any later day.
			// For example, dropDay 2 and dropTime 14 is due on day 2 from hour 14, and all through
			// day 3.
			if ((unit.GetComponent<Infantry> ().dropDay == GetComponent<MissionControl>().dateDay && unit.GetComponent<Infantry> ().dropTime <= GetComponent<MissionControl>().timeHour) 
				|| unit.GetComponent<Infantry> ().dropDay < GetComponent<MissionControl>().dateDay) 
			{
				if(playerUnit)
				{
					if(unit.GetComponent<Infantry>().scenarioNo == GetComponent<MissionControl>().scenarioNo || GetComponent<MissionControl>().scenarioNo == (int)Defines.Scenario.MarketGarden)
					{
						if (unit.GetComponent<Infantry> ().unitStatus == 0 && unit.GetComponent<Infantry>().unitDZ != null) 
						{
							if(dzDest == null)
								dzDest = unit.GetComponent<Infantry> ().unitDZ;

							unit.GetComponent<Infantry> ().dropDue = true;
						}
					}
				}
			}
		}

		return dzDest;
	}

	/// <summary>
	/// Places each unplaced unit (status 0) of the side whose turn it is at its starting sector,
	/// for the current scenario or for any scenario under MarketGarden.
	/// </summary>
	public void PlaceUnits()
	{
		foreach (GameObject unit in unitControl.GetComponent<UnitControl>().everyUnit)
		{
			if(unit.GetComponent<Infantry>().allied == GetComponent<MissionControl>().alliedTurn)
			{
				if(unit.GetComponent<Infantry>().scenarioNo == GetComponent<MissionControl>().scenarioNo || GetComponent<MissionControl>().scenarioNo == (int)Defines.Scenario.MarketGarden)
				{
					if(unit.GetComponent<Infantry>().unitStatus == 0 && unit.GetComponent<Infantry>().startingSector != null)
					{
						DropUnit(unit.GetComponent<Infantry>().startingSector, unit);
						unitControl.GetComponent<UnitControl>().RefreshUnitList();
					}
				}
			}
		}
	}

	public void DropUnits(GameObject _dz)
	{
		if (GetComponent<MissionControl> ().alliedTurn)
						GetComponent<AudioSource> ().PlayOneShot (airdropSound);

		// The camera is put at height 500 over the zone's focus point, keeping its x and z.
		cameraTarget = new Vector3(_dz.GetComponent<DropZone>().cameraFocus.transform.position.x, 500, _dz.GetComponent<DropZone>().cameraFocus.transform.position.z);

		GetComponent<MissionControl>().dropRunning = true;
		StartCoroutine(RunDrop(_dz));
	}

    IEnumerator RunDrop(GameObject dropZone)
	{
		Camera.main.GetComponent<CameraControl>().endPos = cameraTarget;
		Camera.main.GetComponent<CameraControl>().moveActive = true;

		// This one-second wait gives the half-second camera pan time to finish before units
		// appear.
		yield return new WaitForSeconds(1f);

		dropHex.Clear();
		hexCount = 0;

		// A sector counts as free only when no unit in allUnits has it as sector1.
		foreach (GameObject sector in dropZone.GetComponent<DropZone>().dzSector)
		{
			bool hexFree = true;

			foreach (GameObject unitCheck in unitControl.GetComponent<UnitControl>().allUnits)
			{
				if(unitCheck.GetComponent<Infantry>().sector1 == sector)
				{
					hexFree = false;
				}
			}

			if(hexFree)
			{
				dropHex.Add(sector);
				hexCount++;
			}
		}

		if(hexCount > 0)
		{
			foreach(GameObject dropUnit in unitControl.GetComponent<UnitControl>().everyUnit)
			{
				if(dropUnit.GetComponent<Infantry>().unitDZ == dropZone && dropUnit.GetComponent<Infantry>().dropDue)
				{
					// The integer Random.Range excludes its upper bound, so with hexCount 3 the
					// index is 0, 1 or 2.
					int dropHexNo = UnityEngine.Random.Range(0, hexCount);

					DropUnit(dropHex[dropHexNo], dropUnit);
					// Removing the used sector keeps the list and hexCount in step, so the same
					// sector is not picked twice.
					dropHex.RemoveAt(dropHexNo);
					hexCount -= 1;

					unitControl.GetComponent<UnitControl>().RefreshUnitList();

					yield return new WaitForSeconds(0.5f);
				}
			
				if(hexCount == 0)
				{
					break;
				}
			}
		}

		GetComponent<MissionControl>().dropRunning = false;
		GetComponent<MissionControl>().checkDrop = true;

		// hexCount is 0 when the zone had no free sector or when every free sector was used. In
		// that case the turn ends; otherwise checkDrop stays true.
		if(hexCount == 0)
		{
			GetComponent<MissionControl>().checkDrop = false;
			GetComponent<MissionControl>().cpuActive = false;
			GetComponent<MissionControl>().turnPhase = 0;
			GetComponent<MissionControl>().NextTurn();
		}
	}

	/// <summary>
	/// Moves a unit onto a sector and marks it dropped, with status 1. Nothing happens if any unit
	/// already holds that sector.
	/// </summary>
	void DropUnit(GameObject dropHex, GameObject _dropUnit)
	{
		foreach (GameObject unit in unitControl.GetComponent<UnitControl>().allUnits) 
		{
			if(unit.GetComponent<Infantry>().sector1 == dropHex)
			{
				return;
			}
		}

		GameObject dropUnit = _dropUnit;
		
		int dropHeight = 1;

		if (_dropUnit.GetComponent<Infantry>().paraUnit) {
			// Paratroopers start 25 units up, while other units sit at height 1.
			dropHeight = 25;
		}		
		dropUnit.transform.position = new Vector3 (dropHex.transform.position.x, dropHeight, dropHex.transform.position.z);

		dropUnit.GetComponent<Infantry> ().DisplayUnitComponents ();

		// effectiveness indexes healthDisplay, so it must lie within that array.
		dropUnit.GetComponent<Infantry>().unitHealthIndicator.GetComponent<Renderer>().material.mainTexture = dropUnit.GetComponent<Infantry>().healthPrefab.GetComponent<HealthIndicators>().healthDisplay[dropUnit.GetComponent<Infantry>().effectiveness];
		dropUnit.GetComponent<Infantry>().unitHealthIndicator.transform.position = new Vector3(dropHex.transform.position.x, 2, dropHex.transform.position.z);
		dropUnit.GetComponent<Infantry>().unitDropped = true;
		dropUnit.GetComponent<Infantry>().dropDue = false;

		// Both sector fields point at the drop sector.
		dropUnit.GetComponent<Infantry>().sector1 = dropHex;
		dropUnit.GetComponent<Infantry>().sector2 = dropHex;
		dropUnit.GetComponent<Infantry>().unitStatus = 1;
		dropUnit.GetComponent<Infantry>().AdjustPos();

		dropHex.GetComponent<Sector> ().DisplaySector ();
		dropHex.GetComponent<Sector> ().alliedOwned = dropUnit.GetComponent<Infantry> ().allied;
	}
}
