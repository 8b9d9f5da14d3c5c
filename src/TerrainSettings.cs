/*
 * Gives a hex its vision cost and supply cost by checking its Sector terrain flags in a fixed
 * order and returning the cost of the first flag that is set. A hex with no matching flag costs 1.
 */
using UnityEngine;

public class TerrainSettings : MonoBehaviour 
{


	// The various terrain costs
	private int terrainViewField = 1;
	private int terrainViewMarsh = 2;
	private int terrainViewWoodland = 5;
	private int terrainViewRiver = 1;
	private int terrainViewTown = 2;

	private int terrainSupplyField = 4;
	private int terrainSupplyMarsh = 10;
	private int terrainSupplyWoodland = 10;
	private int terrainSupplyRiver = 999;
	private int terrainSupplyTown = 1;
	private int terrainSupplyRoad = 1;
	private int terrainSupplyFerry = 4;


	public int VisionCost(GameObject hex)
	{
		// Field is checked first, so a hex flagged as both field and woodland costs 1 to see
		// through, not 5.
		if (hex.GetComponent<Sector>().field==true){return terrainViewField;}
		if (hex.GetComponent<Sector>().marsh==true){return terrainViewMarsh;}
		if (hex.GetComponent<Sector>().woodland==true){return terrainViewWoodland;}
		if (hex.GetComponent<Sector>().river==true){return terrainViewRiver;}
		if (hex.GetComponent<Sector>().town==true){return terrainViewTown;}
		return 1;
	}

	public int SupplyCost(GameObject hex)
	{
		// Road is checked before river, so a hex flagged as both road and river costs 1 instead of
		// 999.
		if (hex.GetComponent<Sector>().road==true){return terrainSupplyRoad;}
		if (hex.GetComponent<Sector>().town==true){return terrainSupplyTown;}
		if (hex.GetComponent<Sector>().field==true){return terrainSupplyField;}
		if (hex.GetComponent<Sector>().woodland==true){return terrainSupplyWoodland;}
		if (hex.GetComponent<Sector>().ferry==true){return terrainSupplyFerry;}
		if (hex.GetComponent<Sector>().river==true){return terrainSupplyRiver;}
		if (hex.GetComponent<Sector>().marsh==true){return terrainSupplyMarsh;}
		return 1;

	}

}
