/*
 * Saves the running game to one string and restores it. SaveGame reads state from the
 * MissionControl component, every object tagged "Unit", the hex grid, GameStats and the objective
 * sectors. It joins records with '*' and fields with ','. The string is stored in PlayerPrefs
 * under a name built from saveGameNo, or from gameId in online games; at the end of an online turn
 * it is also handed to the multiplayer panel. LoadGame reads the string back into fullLine, and
 * parseLine applies each record according to its first field, so the field order in SaveGame and
 * parseLine must stay in step. Booleans are stored as "True"/"False" text from bool.ToString.
 */
using UnityEngine;

public class Settings : MonoBehaviour 
{

	//Scripts
	public GameObject tutorial;
	public GameObject lorreDorMP;
	public GameObject topLorreDorMP;
	public GameObject setGameOver;
	public GameObject saveGame;
	public GUITexture settingsWindow;
	public GUIText settingsText;
	public GUITexture okButton;
	public GUIText[] scenarioText;

	public GUIText scoresTitle;
	public GUIText alliesTitle;
	public GUIText axisTitle;
	public GUIText unitsTitle;
	public GUIText totalTitle;
	public GUIText axisTotalScore;
	public GUIText alliesTotalScore;
	public GUIText[] objectiveTitle;
	public GUIText[] axisObjectiveScore;
	public GUIText[] alliesObjectiveScore;

	public int screenState;

	/// <summary>
	/// Offline save slot number; SaveGame turns it into the PlayerPrefs key, so 3 gives
	/// "Arnhem3.txt".
	/// </summary>
	public int saveGameNo;
	/// <summary>
	/// In online games this is used instead of saveGameNo to build the key, so 42 gives
	/// "OnlineArnhem42".
	/// </summary>
	public int gameId;
	/// <summary>
	/// Set by parseLine from the game-over field of the MC record; it is true only when that field
	/// is "1".
	/// </summary>
	public bool gameEnding;
	public GameObject missionControl;
	public GameObject newGame;
	public GameObject saveGameFlash;
	public ServerStatus server;

	/// <summary>
	/// Holds the '*'-separated records of the last string passed to parseLine.
	/// </summary>
	private string[] loadRecords;
	/// <summary>
	/// Filled by the load helpers and read by LoadGame; LoadiPhoneFile sets it to empty when the
	/// key is missing.
	/// </summary>
	private string fullLine;
	/// <summary>
	/// When true, SaveGame also writes the save string to a file under Save/.
	/// </summary>
	private bool debugMode;

	/// <summary>
	/// Records are written in this order: header, MC, one Unit record per unit, smoke, supply,
	/// stats, then objectives. parseLine matches records by their tag, not by their position.
	/// turnEnd only matters in online games, where it triggers the hand-off to the multiplayer
	/// panel.
	/// </summary>
	public void SaveGame(bool turnEnd)
	{ 
		string saveLine = string.Empty;
		string saveGameName = "Arnhem" + saveGameNo.ToString() + ".txt";
		string saveOnline = "Arnhem" + saveGameNo.ToString();
		
		if (missionControl.GetComponent<MissionControl>().onlineGame) 
		{
			saveGameName = "OnlineArnhem" + gameId.ToString ();
			saveOnline = "OnlineArnhem" + gameId.ToString () ;
		}
		
		//Save Game
		string pline = "ArnhemSave,";
		// The header is only for display. For example, scenario 2 with 1 player on an allied turn
		// gives "ArnhemSave,Arnhem - 1 player - Allied turn," followed by the date text. parseLine
		// has no branch for this tag, so it ignores the header.
		switch (missionControl.GetComponent<MissionControl>().scenarioNo)
		{
		case 0:
			pline += "Grave - ";
			break;
		case 1:
			pline += "Nijmegen - ";
			break;
		case 2:
			pline += "Arnhem - ";
			break;
		case 3:
			pline += "Operation Market Garden - ";
			break;
		}
		pline += missionControl.GetComponent<MissionControl>().playerCount.ToString() + " player - ";
		if (missionControl.GetComponent<MissionControl>().alliedTurn)
		{	pline += "Allied turn,";}
		else
		{	pline += "Axis turn,";}
		// Stored as 1 or 0 rather than True/False. parseLine compares this field with "1" to set
		// gameEnding, and the online hand-off receives the same number.
		int gameOver = 0;
		if (setGameOver.activeSelf==true)
		{gameOver = 1;}
		pline += missionControl.GetComponent<MissionControl>().dateTimeText.text;
		saveLine = pline;

		// MC fields by index: 1 turn, 2 alliedTurn, 3 phase, 4 day, 5 month, 6 hour, 7 minute, 8
		// scenario, 9 playerCount, 10 playerTurnNo, 11 computerAllies, 12 and 13 turn scores, 14
		// to 17 command and assault points, 18 game over, 19 news text. parseLine reads the same
		// indexes.
		string mcLine = string.Empty;
		//Save each admin line required and stick on the end of the savegame file.
		mcLine = 
			"MC," + 
				missionControl.GetComponent<MissionControl>().turnNumber.ToString() + "," + 
				missionControl.GetComponent<MissionControl>().alliedTurn.ToString() + "," + 
				missionControl.GetComponent<MissionControl>().turnPhase.ToString() + "," + 
				missionControl.GetComponent<MissionControl>().dateDay.ToString() + "," + 
				missionControl.GetComponent<MissionControl>().dateMonth.ToString() + "," + 
				missionControl.GetComponent<MissionControl>().timeHour.ToString() + "," + 
				missionControl.GetComponent<MissionControl>().timeMinute.ToString() + "," + 
				missionControl.GetComponent<MissionControl>().scenarioNo.ToString() + "," + 
				missionControl.GetComponent<MissionControl>().playerCount.ToString() + "," + 
				missionControl.GetComponent<MissionControl>().playerTurnNo.ToString() + "," + 
				missionControl.GetComponent<MissionControl>().computerAllies.ToString() + "," + 
				missionControl.GetComponent<MissionControl>().alliesTurnScore.ToString() + "," + 
				missionControl.GetComponent<MissionControl>().axisTurnScore.ToString() + "," + 
				missionControl.GetComponent<MissionControl>().totalCommandPoints.ToString() + "," + 
				missionControl.GetComponent<MissionControl>().usedCommandPoints.ToString() + "," + 
				missionControl.GetComponent<MissionControl>().totalAssaultPoints.ToString() + "," + 
				missionControl.GetComponent<MissionControl>().usedAssaultPoints.ToString() + "," + 
				gameOver.ToString() + "," + 
				missionControl.GetComponent<MissionControl>().newsTicker.GetComponent<SetTickerTape>().newsText.text;
		// Every record after the header gets a leading '*', which is what parseLine splits on.
		saveLine = saveLine + "*" + mcLine;

		string unitLine = string.Empty;
		//Get all the units and do the same
		foreach (GameObject thisUnit in GameObject.FindGameObjectsWithTag("Unit") )
		{			
			// -99 marks a unit with no sector1; when parseLine sees it, the unit is moved off the
			// map instead of onto a hex.
			int sectorX= -99;
			int sectorY=-99;
			
			if (thisUnit.GetComponent<Infantry>().sector1 != null)
			{
				sectorX = thisUnit.GetComponent<Infantry>().sector1.GetComponent<Sector>().sectorX;
				sectorY = thisUnit.GetComponent<Infantry>().sector1.GetComponent<Sector>().sectorY;
			}
			// Unit fields by index: 1 id, 2 morale, 3 effectiveness, 4 dropped, 5 turn, 6 and 7
			// sector, 8 waypointReached, 9 victoryCnt, 10 supply, 11 dugIn, 12 defending, 13
			// resting, 14 status, 15 recover, 16 turnSupply, 17 movement_left, 18 combatComplete.
			unitLine = "Unit," + 
				thisUnit.GetComponent<Infantry>().unitId + "," +
					thisUnit.GetComponent<Infantry>().morale + "," +
					thisUnit.GetComponent<Infantry>().effectiveness + "," +
					thisUnit.GetComponent<Infantry>().unitDropped + "," +
					thisUnit.GetComponent<Infantry>().turnNumber + "," +
					sectorX + "," +
					sectorY + "," +
					thisUnit.GetComponent<CpuMovement>().waypointReached + "," +
					thisUnit.GetComponent<Infantry>().victoryCnt + "," +
					thisUnit.GetComponent<Infantry>().supply + "," +
					thisUnit.GetComponent<Infantry>().dugIn + "," +
					thisUnit.GetComponent<Infantry>().defending + "," +
					thisUnit.GetComponent<Infantry>().resting + "," +
					thisUnit.GetComponent<Infantry>().unitStatus + "," +
					thisUnit.GetComponent<Infantry>().unitRecover + "," +	
					thisUnit.GetComponent<Infantry>().turnSupply + "," +
					thisUnit.GetComponent<Infantry>().movement_left + "," +			
					thisUnit.GetComponent<Infantry>().combatComplete;
					
			saveLine = saveLine + "*" + unitLine;
		}

		string smokeLine = string.Empty;

		GameObject thisTile;
		// The same grid is scanned twice, once for smoke and once for supply, with x in the outer
		// loop and y in the inner loop.
		GameObject[,] hexGridDraw = missionControl.GetComponent<MissionControl>().hexGrid ;

		int xMax = hexGridDraw.GetLength(0);
		int yMax = hexGridDraw.GetLength(1);

		for (int x=0; x<xMax; x++) 
		{
			for (int y=0; y<yMax; y++) 
			{
				thisTile = hexGridDraw[x,y];
				// Only hexes whose smoke is still running are saved. The record holds the
				// coordinates and the remaining duration, so a hex at 4,7 with 2 left gives
				// "*SS,4,7,2".
				if (thisTile.GetComponent<Sector>().smokeDuration>0)
				{
					smokeLine = "*SS,"+ thisTile.GetComponent<Sector>().sectorX.ToString() + "," + thisTile.GetComponent<Sector>().sectorY.ToString() + "," + thisTile.GetComponent<Sector>().smokeDuration.ToString();
					saveLine += smokeLine;
				}
			}
		}

		string dropLine = string.Empty;

		//Save every sector holding a supply drop
		for (int x=0; x<xMax; x++) 
		{
			for (int y=0; y<yMax; y++) 
			{
				thisTile = hexGridDraw[x,y];
				// A hex counts as holding a drop when its Sector has a supplyPrefab object. The
				// record stores only the coordinates; on load, DropSupply builds a new object
				// there.
				if (thisTile.GetComponent<Sector>().supplyPrefab != null)
				{
					dropLine = "*Supply,"+ thisTile.GetComponent<Sector>().sectorX.ToString() + "," + thisTile.GetComponent<Sector>().sectorY.ToString();
					saveLine += dropLine;
				}
			}
		}

		//Add the game statistics
		string statsLine = missionControl.GetComponent<GameStats>().BuildSaveStats();
		saveLine = saveLine + "*" + statsLine;

		string objectiveLine = string.Empty;

		// Objectives are saved by array index, so objectiveSector must list the sectors in the
		// same order when the game is loaded.
		for (int tileCount = 0; tileCount < missionControl.GetComponent<MissionControl>().objectiveSector.Length; tileCount++) 
		{
			//Check if control has flipped
			string alliedOwned = "False";
			if (missionControl.GetComponent<MissionControl>().objectiveSector[tileCount].GetComponent<Sector>().alliedOwned==true)
			{alliedOwned = "True";}
			objectiveLine = "*Objective," +tileCount.ToString() + "," +alliedOwned;					
			saveLine = saveLine + objectiveLine;
		}
		
		//Write the file to the compter
		iPhoneFileWrite(saveGameName, saveLine);

		//Once file is written, check for online & Turn End
		if ((missionControl.GetComponent<MissionControl>().onlineGame == true)&&(turnEnd==true))
		{
			Debug.Log ("Saving game");
			//Save to Parse.com
			topLorreDorMP.SetActive(true);
			lorreDorMP.GetComponent<HWGameListPanelController>().gameOver = gameOver;
			lorreDorMP.GetComponent<HWGameListPanelController>().SetSaveDetails(saveLine);
		}

		if (debugMode==true)
		{WindowsFileWrite(saveGameName, saveLine);}

	}

	/// <summary>
	/// Overwrites the one-line file Save/&lt;name&gt;; LoadWindowsFile reads it back with a single
	/// ReadLine.
	/// </summary>
	private void WindowsFileWrite(string _saveGameName, string _writeString)
	{
		string theFile = "Save/" + _saveGameName;
		System.IO.StreamWriter file = new System.IO.StreamWriter(theFile, false);

		file.WriteLine(_writeString);
		file.Close();
	}

	/// <summary>
	/// Stores the whole save under one PlayerPrefs key, replacing any earlier save with the same
	/// name.
	/// </summary>
	private void iPhoneFileWrite(string _saveGameName, string _writeString)
	{
		PlayerPrefs.SetString(_saveGameName, _writeString);
	}

	private void WriteServerFile(string _writeString)
	{
		server.WriteSave(_writeString);
	}


	/// <summary>
	/// Splits the string on '*' into records and each record on ',' into fields, then acts on field
	/// 0. Unmatched tags, including the header and an empty string, are skipped. ClearGrid(false)
	/// runs once, after all records have been applied.
	/// </summary>
	public void parseLine(string _loadLine)
	{
		this.loadRecords = _loadLine.Split('*');
		
		foreach (string s in this.loadRecords) 
		{
			string[] loadLine = s.Split(',');
			if (loadLine[0] == "Unit")
			{
				bool dropped = false;
				bool dugin = false;
				bool def = false;
				bool rest = false;
				bool waypointReached = false;
				bool done = false;
				// -1 means no movement field was saved, and in that case movement_left on the unit
				// is left unchanged.
				float leftMove = -1;
				int unitIDN = int.Parse(loadLine[1]);
				int morale = int.Parse(loadLine[2]);
				int effectiveness = int.Parse(loadLine[3]);
				int turnnumber = 0;
				int victory = int.Parse(loadLine[9]);
				int supply = int.Parse(loadLine[10]);
				if (loadLine[4]=="True"){dropped=true;}
				int sectorX = int.Parse(loadLine[6]);
				int sectorY = int.Parse(loadLine[7]);
				if (loadLine[8]=="True"){waypointReached=true;}
				int unitstatus =  int.Parse(loadLine[14]);
				int unitrecover = int.Parse(loadLine[15]);
				int turnsupply = int.Parse(loadLine[16]);
				turnnumber = int.Parse(loadLine[5]);
				
				if (loadLine[11]=="True"){dugin = true;}
				if (loadLine[12]=="True"){def = true;}
				if (loadLine[13]=="True"){rest = true;}
				// A record with 17 or fewer fields keeps leftMove at -1 and done at false.
				if (loadLine.Length>17)
				{
					leftMove = float.Parse(loadLine[17]);
					if (loadLine[18]=="True"){done = true;}
				}
				
				// Every tagged unit whose unitId matches receives the values; an id with no match
				// changes nothing.
				foreach (GameObject thisUnit in GameObject.FindGameObjectsWithTag("Unit") )
				{
					if (thisUnit.GetComponent<Infantry>().unitId==unitIDN)
					{
						thisUnit.GetComponent<Infantry>().morale = morale;
						
						thisUnit.GetComponent<Infantry>().effectiveness = effectiveness;
						thisUnit.GetComponent<Infantry>().unitDropped = dropped;
						thisUnit.GetComponent<Infantry>().turnNumber = turnnumber;
						thisUnit.GetComponent<Infantry>().victoryCnt = victory;
						thisUnit.GetComponent<Infantry>().supply = supply;
						thisUnit.GetComponent<Infantry>().dugIn = dugin;
						thisUnit.GetComponent<Infantry>().defending = def;
						thisUnit.GetComponent<Infantry>().resting = rest;
						thisUnit.GetComponent<Infantry>().unitStatus =unitstatus;
						thisUnit.GetComponent<Infantry>().turnSupply = turnsupply;
						thisUnit.GetComponent<Infantry>().unitRecover =unitrecover;
						thisUnit.GetComponent<CpuMovement>().waypointReached = waypointReached;
						thisUnit.GetComponent<Infantry>().combatComplete = done;
						if (leftMove !=-1)
						{thisUnit.GetComponent<Infantry>().movement_left = leftMove;}
					
						// The saved hex is found by comparing each tile's sectorX and sectorY, not
						// by grid index. The unit is placed at height 2 over that tile, and then
						// AdjustPos runs.
						if (sectorX != -99)
						{
							GameObject thisTile;
							GameObject[,] hexGridDraw = missionControl.GetComponent<MissionControl>().hexGrid ;
							
							int xMax = hexGridDraw.GetLength(0);
							int yMax = hexGridDraw.GetLength(1);
							
							for (int x=0; x<xMax; x++) 
							{
								for (int y=0; y<yMax; y++) 
								{
									thisTile = hexGridDraw[x,y];
									if ((thisTile.GetComponent<Sector>().sectorX == sectorX)&&
									    (thisTile.GetComponent<Sector>().sectorY == sectorY))
									{
										thisUnit.GetComponent<Infantry>().sector1 = thisTile;
										thisUnit.GetComponent<Infantry>().sector2 = thisTile;
										thisUnit.transform.position = new Vector3(thisTile.transform.position.x,(float)2.0,thisTile.transform.position.z);
										thisUnit.GetComponent<Infantry>().AdjustPos();
									}							
								}
							}						
						}
						else
						{
							// This is the -99 case from SaveGame: both sectors are cleared and the
							// unit is parked at -10000 on every axis.
							thisUnit.GetComponent<Infantry>().sector1 = null;
							thisUnit.GetComponent<Infantry>().sector2 = null;
							thisUnit.transform.position = new Vector3(-10000,-10000,-10000);	
						}
					
						// effectiveness is used directly as an index into healthDisplay, so it
						// must lie within that array's bounds.
						thisUnit.GetComponent<Infantry>().unitHealthIndicator.GetComponent<Renderer>().material.mainTexture= thisUnit.GetComponent<Infantry>().unitHealthIndicator.GetComponent<HealthIndicators>().healthDisplay[effectiveness];
						thisUnit.GetComponent<Infantry>().SetUnitTexture();
					}	
					
				}
			}
			if (loadLine[0] == "Objective")
			{
				bool alliedOwned =false;
				if (loadLine[2]=="True"){alliedOwned=true;}
				
				int loadSectorNo= int.Parse(loadLine[1]);
				// Uses the saved array index, which relies on objectiveSector having the same
				// order as when the game was saved.
				missionControl.GetComponent<MissionControl>().objectiveSector[loadSectorNo].GetComponent<Sector>().alliedOwned = alliedOwned;
			}
			if (loadLine[0] == "SS")
			{
				int loadSectorX= int.Parse(loadLine[1]);
				int loadSectorY= int.Parse(loadLine[2]);
				int loadSectorD = int.Parse(loadLine[3]);
				
				GameObject thisTile;
				GameObject[,] hexGridDraw = missionControl.GetComponent<MissionControl>().hexGrid ;
				
				int xMax = hexGridDraw.GetLength(0);
				int yMax = hexGridDraw.GetLength(1);
				
				for (int x=0; x<xMax; x++) 
				{
					for (int y=0; y<yMax; y++) 
					{
						thisTile = hexGridDraw[x,y];
						
						if ((thisTile.GetComponent<Sector>().sectorX == loadSectorX)&&
						    (thisTile.GetComponent<Sector>().sectorY == loadSectorY))
						{							
							// Every tile matching the coordinates gets the saved remaining
							// duration, and then createSmoke(false) is called.
							thisTile.GetComponent<Sector>().smokeDuration = loadSectorD;
							thisTile.GetComponent<Sector>().createSmoke(false);
						}	
					}
				}
			}
			if (loadLine[0] == "Supply")
			{
				int loadSectorX= int.Parse(loadLine[1]);
				int loadSectorY= int.Parse(loadLine[2]);
				
				GameObject thisTile;
				GameObject[,] hexGridDraw = missionControl.GetComponent<MissionControl>().hexGrid ;
				
				int xMax = hexGridDraw.GetLength(0);
				int yMax = hexGridDraw.GetLength(1);
				
				for (int x=0; x<xMax; x++) 
				{
					for (int y=0; y<yMax; y++) 
					{
						thisTile = hexGridDraw[x,y];
						
						if ((thisTile.GetComponent<Sector>().sectorX == loadSectorX)&&
						    (thisTile.GetComponent<Sector>().sectorY == loadSectorY))
						{
							// DropSupply creates a new supply object and stores it in the sector's
							// supplyPrefab, the same field that SaveGame checks.
							missionControl.GetComponent<SupplyDrop>().DropSupply(thisTile);
						}	
					}
				}
			}

			if (loadLine[0] == "MC")
			{
				//Set up admin (game date, alliedTurn etc)
				int turnNumber =  int.Parse(loadLine[1]);
				bool allies=false;
				if (loadLine[2]=="True"){allies=true;}
				int phase =int.Parse(loadLine[3]);
				int day =int.Parse(loadLine[4]);
				int month =int.Parse(loadLine[5]);
				int hour =int.Parse(loadLine[6]);
				int minute =int.Parse(loadLine[7]);
				int scenario =int.Parse(loadLine[8]);
				int playerCount =int.Parse(loadLine[9]);
				int playerTurnNo =int.Parse(loadLine[10]);
				bool computerAllies = false;
				if (loadLine[11]=="True"){computerAllies=true;}
				int allyScore = int.Parse(loadLine[12]);
				int axisScore = int.Parse(loadLine[13]);
				// gameEnding is reset for each MC record and set only when field 18 is "1".
				gameEnding =false;

				string newsTickerText = string.Empty;

				int totalCommandPoints = 0;
				int usedCommandPoints = 0;
				int totalAssaultPoints = 0;
				int	usedAssaultPoints = 0;
				totalCommandPoints = int.Parse(loadLine[14]);
				usedCommandPoints = int.Parse(loadLine[15]);
				totalAssaultPoints = int.Parse(loadLine[16]);
				usedAssaultPoints = int.Parse(loadLine[17]);

				if (loadLine[18] =="1"){gameEnding=true;}
				newsTickerText = loadLine[19];

				string addString = "th";
				switch (day)
				{
				case 21:
					addString = "st";
					break;
				case 22:
					addString = "nd";
					break;
				case 23:
					addString = "rd";
					break;
				}

				// The news text is set and RefreshSize is called before any of the turn state is
				// written.
				missionControl.GetComponent<MissionControl>().newsTicker.GetComponent<SetTickerTape>().newsText.text = newsTickerText;
				missionControl.GetComponent<MissionControl>().newsTicker.GetComponent<SetTickerTape>().RefreshSize();

				
				missionControl.GetComponent<MissionControl>().turnNumber = turnNumber; 
				missionControl.GetComponent<MissionControl>().alliedTurn = allies;
				missionControl.GetComponent<MissionControl>().dateDay = day;
				missionControl.GetComponent<MissionControl>().dateMonth = month;
				missionControl.GetComponent<MissionControl>().timeHour = hour;
				missionControl.GetComponent<MissionControl>().timeMinute = minute;
				missionControl.GetComponent<MissionControl>().turnPhase = phase-1;
				missionControl.GetComponent<MissionControl>().scenarioNo = scenario;
				// NewGame receives the scenario as well; LoadGame calls its SetScenarioText after
				// parsing.
				newGame.GetComponent<NewGame>().scenarioNo = scenario;
				missionControl.GetComponent<MissionControl>().playerCount = playerCount;
				missionControl.GetComponent<MissionControl>().playerTurnNo = playerTurnNo;
				missionControl.GetComponent<MissionControl>().computerAllies = computerAllies;
                // CreateUnitList runs after the scenario, player count and computerAllies have
                // been set, while turnPhase still holds phase minus one; turnPhase becomes phase a
                // few lines later.
                missionControl.GetComponent<MissionControl>().unitControl.GetComponent<UnitControl>().CreateUnitList();
				missionControl.GetComponent<MissionControl>().alliesTurnScore = allyScore;
				missionControl.GetComponent<MissionControl>().axisTurnScore = axisScore;
				missionControl.GetComponent<MissionControl>().turnPhase=phase;
				missionControl.GetComponent<MissionControl>().totalCommandPoints = totalCommandPoints;
				missionControl.GetComponent<MissionControl>().usedCommandPoints = usedCommandPoints;
				missionControl.GetComponent<MissionControl>().totalAssaultPoints = totalAssaultPoints;
				missionControl.GetComponent<MissionControl>().usedAssaultPoints = usedAssaultPoints;

			}
			if (loadLine[0] == "Stats")
			{
				missionControl.GetComponent<GameStats>().LoadSaveStats(s);
			}
		}
		
		missionControl.GetComponent<MissionControl>().ClearGrid(false);	
	}

	/// <summary>
	/// The order matters: fullLine must be filled before parseLine runs, and SetScenarioText runs
	/// after the MC record has set NewGame's scenarioNo. A missing key parses as an empty string,
	/// which changes nothing before ClearGrid runs.
	/// </summary>
	public void LoadGame(string filename)
	{
		//Load the requested save game
		LoadiPhoneFile(filename);
		
		//Parse the stream data
		parseLine(fullLine);
		
		//Name text
		newGame.GetComponent<NewGame>().SetScenarioText();

	}


	/// <summary>
	/// Reads only the first line of Save/&lt;name&gt; into fullLine; if the file is missing, it
	/// logs and leaves fullLine as it was.
	/// </summary>
	private void LoadWindowsFile(string _filename)
	{
		string theFile = "Save/" + _filename;
		if (System.IO.File.Exists(theFile)==false){Debug.Log ("File " + theFile + " does not exist."); return;}
		System.IO.StreamReader file = System.IO.File.OpenText(theFile);
		string newLine = file.ReadLine();
		file.Close();
		fullLine = newLine;
		
	}

	/// <summary>
	/// A missing key logs and leaves fullLine empty, so no earlier game is loaded again.
	/// </summary>
	private void LoadiPhoneFile(string _filename)
	{
		if(!PlayerPrefs.HasKey(_filename)){Debug.Log ("File " + _filename + " does not exist."); fullLine = string.Empty; return;}

		fullLine = PlayerPrefs.GetString(_filename);
	}

}
