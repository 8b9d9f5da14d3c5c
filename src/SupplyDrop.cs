using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SupplyDrop : MonoBehaviour 
{
	public GameObject dropZone1;
	public GameObject dropZone2;
	public GameObject unitControl;
	public GameObject supplyPrefab;
	public GameObject gameSettings;

	private List<GameObject> dropHex = new List<GameObject>();
	private Vector3 cameraTarget;
	
	/// <summary>
	/// True only on playerTurnNo 0, at hour 10 in scenarios 2 and 3 or hour 18 in scenarios 1 and
	/// 3. Scenario 0 never drops.
	/// </summary>
	public bool CheckDrop()
	{
		//Check if Grave - no supply drops		
		if (GetComponent<MissionControl>().scenarioNo==0){return false;}

		//If player's turn then proceed
		if (GetComponent<MissionControl>().playerTurnNo==0)
		{
			//Check if any supply drop times (10 for Arnhem or Market Garden, 18 for Nijmegen or Market Garden)
			if (((GetComponent<MissionControl>().timeHour==10) && (GetComponent<MissionControl>().scenarioNo>1))||
			    ((GetComponent<MissionControl>().timeHour==18) && (GetComponent<MissionControl>().scenarioNo!=2) && (GetComponent<MissionControl>().scenarioNo!=0)))
			{
				return true;			
			}
		}
		return false;
	}

	public IEnumerator RunDrop()
	{
		Debug.Log ("Running the drop");

		GameObject dropZone = dropZone1;
		//Choose 18.00 drop as being the active drop zone
		if (GetComponent<MissionControl>().timeHour == 18)
		{dropZone = dropZone2;}

		dropHex.Clear ();
		int hexCount = 0;

		//Copy the sectors to an enumerable list - check no units are already there and no supply units there.
		foreach (GameObject sector in dropZone.GetComponent<DropZone>().dzSector)
		{
			// A sector is skipped if any unit's sector1 is on it or it already holds a drop, so
			// drops never stack.
			bool hexFree = true;
			foreach (GameObject unitCheck in unitControl.GetComponent<UnitControl>().allUnits)
			{
				if (unitCheck.GetComponent<Infantry>().sector1 == sector)
				{hexFree = false;}
			}
			if (sector.GetComponent<Sector>().supplyPrefab != null)
			{hexFree = false;}

			if (hexFree==true)
			{			
				dropHex.Add (sector);
				hexCount++;
			}
		}

		if (hexCount>0)
		{
			int dropHexNo = Random.Range (0, hexCount);

			//Fast track the camera to target area
			cameraTarget =  new Vector3(dropHex[dropHexNo].transform.position.x, 500.0f, dropHex[dropHexNo].transform.position.z);
			Camera.main.GetComponent<CameraControl>().endPos = cameraTarget;
			Camera.main.GetComponent<CameraControl>().moveActive = true;
			
			yield return new WaitForSeconds(1.0f);

			DropSupply(dropHex[dropHexNo]);
			yield return new WaitForSeconds(0.5f);
		}

		// Both flags are cleared even when no sector was free.
		GetComponent<MissionControl>().supplyDropRunning = false;
		GetComponent<MissionControl>().checkSupplyDrop = false; //so we dont run into this loads, sometime a flag doesnt collapse in the logic

	}

	public void DropSupply(GameObject _dropHex)
	{
		//Supply prefab is the actual 3d object not the supply representation
		GameObject supplyDrop = Instantiate(supplyPrefab);
		// Recording the object on the sector is what lets the drop-zone check and SaveGame see it.
		_dropHex.GetComponent<Sector>().supplyPrefab = supplyDrop;

		supplyDrop.transform.position = new Vector3(_dropHex.transform.position.x,1.0f, _dropHex.transform.position.z);
		// Translate works in the object's own axes: down 1 and forward 80 - 1.3 × sectorY, e.g.
		// sectorY 20 gives 54.
		supplyDrop.transform.Translate(0,-1.0f,(_dropHex.GetComponent<Sector>().sectorY * -1.3f)+80);					
		if (gameSettings.GetComponent<GameSettings>().natoOn==true)
		{supplyDrop.GetComponent<Renderer>().material.mainTexture = supplyDrop.GetComponent<Supply>().origTexture;}
		else
		{supplyDrop.GetComponent<Renderer>().material.mainTexture = supplyDrop.GetComponent<Supply>().imageTexture;}
	}	

}
