/*
 * Keeps per-side running totals for a match and converts them to a comma-separated save line and
 * back. BuildSaveStats writes the tag Stats followed by 20 counters in a fixed order.
 * LoadSaveStats reads them back by position, so the two lists must change together. resetTotals
 * zeroes every counter.
 */
using UnityEngine;

public class GameStats : MonoBehaviour {

    // units destroyed (allied, axis)
	// damage done (allied, axis)
    // healthrecoverd (allied, axis)
    // allied attacks, axis attacks
    // allied assaults, axis assaults
    // allied retreats, axis retreats
    // allied hexmoves, axis hexmoves
    // luck points (allied, axis)
	
    public int alliedDamageDone;
    public int axisDamageDone;
    public int alliedUnitsDestroyed;
    public int axisUnitsDestroyed;
    public int alliedHealthRecovered;
    public int axisHealthRecovered;
    public int alliedEliteUnits;
    public int axisEliteUnits;
    public int alliedSupplyUsed;
    public int axisSupplyUsed;
    public int alliedAttacks;
    public int axisAttacks;
    public int alliedAssaults;
    public int axisAssaults;
    public int alliedRetreats;
    public int axisRetreats;
    public int alliedHexMoves;
    public int axisHexMoves;
    public int alliedLuck;
    public int axisLuck;

    public void resetTotals()
    {
	    alliedDamageDone = 0;
		axisDamageDone = 0;
    	alliedUnitsDestroyed = 0;
		axisUnitsDestroyed = 0;
		alliedHealthRecovered = 0;
    	axisHealthRecovered = 0;
        alliedEliteUnits = 0;
        axisEliteUnits = 0;
        alliedSupplyUsed = 0;
        axisSupplyUsed = 0;
        alliedAttacks = 0;
        axisAttacks = 0;
        alliedAssaults = 0;
        axisAssaults = 0;
        alliedRetreats = 0;
        axisRetreats = 0;
        alliedHexMoves = 0;
        axisHexMoves = 0;
        alliedLuck = 0;
        axisLuck = 0;
    }

    /// <summary>
    /// Produces 21 comma-separated fields: index 0 is the Stats tag and indices 1 to 20 are the
    /// counters in allied/axis pairs. With every counter at zero the result is Stats followed by
    /// twenty ,0 parts.
    /// </summary>
    public string BuildSaveStats()
    {
        return "Stats,"  
            + alliedDamageDone.ToString() + "," 
            + axisDamageDone.ToString() + "," 
            + alliedUnitsDestroyed.ToString() + "," 
            + axisUnitsDestroyed + ","  
            + alliedHealthRecovered.ToString() + "," 
            + axisHealthRecovered + ","  
            + alliedEliteUnits.ToString() + "," 
            + axisEliteUnits.ToString() + "," 
            + alliedSupplyUsed.ToString() + "," 
            + axisSupplyUsed.ToString() + "," 
            + alliedAttacks.ToString() + "," 
            + axisAttacks.ToString() + ","  
            + alliedAssaults.ToString() + "," 
            + axisAssaults.ToString() + ","  
            + alliedRetreats.ToString() + "," 
            + axisRetreats.ToString() + ","  
            + alliedHexMoves.ToString() + "," 
            + axisHexMoves.ToString() + ","  
            + alliedLuck.ToString() + "," 
            + axisLuck.ToString();
    }

    public void LoadSaveStats(string _stats)
    {
        // Index 0 is skipped because it holds the tag. A line with fewer than 21 parts throws
        // IndexOutOfRangeException, and non-numeric text throws FormatException; either way the
        // counters before the failing one are already overwritten. Parts beyond index 20 are
        // ignored.
        string[] splitStats = _stats.Split(',');
        alliedDamageDone = int.Parse(splitStats[1]);
        axisDamageDone = int.Parse(splitStats[2]);
        alliedUnitsDestroyed = int.Parse(splitStats[3]);
        axisUnitsDestroyed = int.Parse(splitStats[4]);
        alliedHealthRecovered = int.Parse(splitStats[5]);
        axisHealthRecovered = int.Parse(splitStats[6]);
        alliedEliteUnits = int.Parse(splitStats[7]);
        axisEliteUnits = int.Parse(splitStats[8]);
        alliedSupplyUsed = int.Parse(splitStats[9]);
        axisSupplyUsed = int.Parse(splitStats[10]);
        alliedAttacks = int.Parse(splitStats[11]);
        axisAttacks = int.Parse(splitStats[12]);
        alliedAssaults = int.Parse(splitStats[13]);
        axisAssaults = int.Parse(splitStats[14]);
        alliedRetreats = int.Parse(splitStats[15]);
        axisRetreats = int.Parse(splitStats[16]);
        alliedHexMoves = int.Parse(splitStats[17]);
        axisHexMoves = int.Parse(splitStats[18]);
        alliedLuck = int.Parse(splitStats[19]);
        axisLuck = int.Parse(splitStats[20]);
    }
}
