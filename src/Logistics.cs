using UnityEngine;

public class Logistics : MonoBehaviour {

	public GameObject unitControl;	
	private int checkRange = 15;                   // The distance to check for units that can be sources of supply
	private int supplyDistance = 9;                // The maximum distance at which a unit can be supplied from a source

	/// <summary>
	/// Rebuilds the supply map from scratch; sectors keep no supply data from an earlier call. With
	/// no unit passed every deployed player HQ spreads supply, and with a unit passed only that
	/// unit's own HQ chain does.
	/// </summary>
	public void SectorSupply(GameObject _checkUnit = null) {	// Loop through all sectors and itentify how supply can reach them.
		// Must run before any HQ spreads supply so that sectorSupplied and supplyTotal hold only
		// this pass's results.
		GetComponent<MissionControl>().ClearGrid(false);		// Clear grid of supplies and sources
		GameObject hex;
		GameObject[,] hexMap = GetComponent<MissionControl>().hexGrid;	// Get the hex grid array
		int c;
		int dimX = hexMap.GetLength(0);		// Get dimensions of the array
		int r;
		int dimY = hexMap.GetLength(1);
		for (c = 0; c < dimX; c++){			// Step through each of the hexes
			for (r = 0 ; r < dimY; r++){
				hex = hexMap[c,r];			// Get this hex
				hex.GetComponent<Sector>().divHQ.Clear();	// Clear any DivHQ sources
				hex.GetComponent<Sector>().batHQ.Clear();	// Clear any BatHQ sources
			}	
		}

		// An HQ unit has no hq of its own, so there is no chain to show for it and the map stays
		// cleared.
		if(_checkUnit != null) {	// If a specific unit is passed
			if(_checkUnit.GetComponent<Infantry>().hq == null) {	// Check to see if is has an HQ. If no HQ then it is a HQ...so just abort this check since there can be no supply source
				return;		
			}
		}
		
		GameObject chkDivHQ = null;		// Initialise variables
		GameObject chkBatHQ = null;		
		if(_checkUnit != null) {							// If a unit has been passed then get the source HQs for checking
			chkBatHQ = _checkUnit.GetComponent<Infantry>().hq;	// BatHQ of passed unit
			if (chkBatHQ != null) {													// Check there was a BatHQ
				chkDivHQ = chkBatHQ.GetComponent<Infantry>().hq;	// the DivHQ of that BatHQ
			} 
		}
	
		foreach (GameObject hqUnit in unitControl.GetComponent<UnitControl>().allUnits){	// parse through all units
			// && binds tighter than ||, so any HQ in the passed unit's chain qualifies even if it
			// is not deployed or not a player unit. With no unit passed both chk values are null,
			// and every deployed player HQ passes.
			if (hqUnit.GetComponent<Infantry>().unitType == GetComponent<MissionControl>().hqUnitType && hqUnit.GetComponent<Infantry>().PlayerUnit() && hqUnit.GetComponent<Infantry>().unitStatus == 1 && hqUnit != _checkUnit && chkBatHQ == null && chkDivHQ == null || (hqUnit == chkBatHQ || hqUnit == chkDivHQ)) {
				// Rewrites supplyTotal in the sectors within checkRange of this HQ, so the scan
				// below reads the distances from this HQ only.
				GetComponent<MissionControl>().SetDistancePlus(hqUnit.GetComponent<Infantry>().sector1, checkRange, hqUnit);	// set the sector data in a radius around the unit hq currently being checked
							
				GameObject supplyHex;
				GameObject[,] supplyMap = GetComponent<MissionControl>().hexGrid;		// Get the hex grid array
				int sc;
				int supplyDimX = supplyMap.GetLength(0);		// Get dimensions of the array
				int sr;
				int supplyDimY = supplyMap.GetLength(1);
			
				for (sc = 0; sc < supplyDimX; sc++){			// Check each of the hexes
					for (sr = 0 ; sr < supplyDimY; sr++){
						supplyHex = supplyMap[sc,sr];
						// A supplyTotal of 0 counts as no supply, so only values from 1 to
						// supplyDistance mark a sector. With supplyDistance 9, a sector at 10 is
						// left unsupplied.
						if(supplyHex.GetComponent<Sector>().supplyTotal <= supplyDistance && supplyHex.GetComponent<Sector>().supplyTotal > 0) {	// If this hex has supply
							supplyHex.GetComponent<Sector>().sectorSupplied = true;
							// An HQ with no hq above it is a divisional HQ, and any other HQ is a
							// battalion HQ. CalculateLogistics reads these two lists to pick a
							// source.
							if(hqUnit.GetComponent<Infantry>().hq == null) {
								supplyHex.GetComponent<Sector>().divHQ.Add(hqUnit);
							} else {
								supplyHex.GetComponent<Sector>().batHQ.Add(hqUnit);
							}
						}
					}	
				}	
			}
		}
	}
	
	/// <summary>
	/// Recomputes supply for the given unit's HQ chain and tints every supplied hex. Passing null
	/// shows supply from all player HQs.
	/// </summary>
	public void ShowSupply(GameObject _unit) {	// Show the supplies in effect
		SectorSupply(_unit);	// Set the supplies
		
		GameObject hex;
		GameObject[,] hexMap = GetComponent<MissionControl>().hexGrid;	// Get the hex grid array
		int c;
		int dimX = hexMap.GetLength(0);		// Get dimensions of the array
		int r;
		int dimY = hexMap.GetLength(1);
		
		for (c = 0; c < dimX; c++){		// Step through each of the hex
			for (r = 0 ; r < dimY; r++){
				hex = hexMap[c,r];
				if(hex.GetComponent<Sector>().sectorSupplied){	// If sector has supply then show this
					// Both branches apply the same green material, so the hour check does not
					// change the result.
					if(GetComponent<MissionControl>().timeHour >= 20 || GetComponent<MissionControl>().timeHour <= 6){
						hex.GetComponent<Renderer>().material = GetComponent<MissionControl>().greenHex.GetComponent<Renderer>().material;
					}else{
						hex.GetComponent<Renderer>().material = GetComponent<MissionControl>().greenHex.GetComponent<Renderer>().material;
					}
				}
			}
		}
	}
}
