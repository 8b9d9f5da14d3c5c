/*
 * Runs the resume-game menu over four PlayerPrefs save slots. RefreshLoadList reads each slot's
 * header into a summary line and disables empty slots. SetLoad picks a filled slot, and StartGame
 * loads it into Settings and rebuilds the game state through MissionControl.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetResumeGame : MonoBehaviour 
{
	public GameObject missionControl;
	public GameObject tutorial;
	public GameObject settings;
	public GameObject homeScreen;

	public int loadGameNo;
	public Text[] loadGameText;
	public Button[] pickGame;

	/// <summary>
	/// True when at least one of the four slots held a save during the last RefreshLoadList.
	/// </summary>
	public bool restoreFound;
	
	/// <summary>
	/// _loadNo counts from 1, so slot 1 uses loadGameText[0]. Slots showing "N/A" are ignored.
	/// </summary>
	public void SetLoad(int _loadNo)
	{
		if(loadGameText[_loadNo - 1].text == "N/A")
		{
			return;
		}
		
		loadGameNo = _loadNo;
		settings.GetComponent<Settings>().saveGameNo = loadGameNo;
		StartGame();		
	}
	
	public void BackButton()
	{
		gameObject.SetActive(false);
		homeScreen.SetActive(true);		
	}

	private void StartGame()
	{
		Debug.Log("Loading game "+ loadGameNo);
		
		gameObject.SetActive(false);

		// The save is loaded first, before the unit list, turn box and unit display are refreshed
		// from it.
		settings.GetComponent<Settings>().LoadGame("Arnhem"+ loadGameNo + ".txt");
		settings.GetComponent<Settings>().screenState = 0;
		
		missionControl.GetComponent<MissionControl>().unitControl.GetComponent<UnitControl>().RefreshUnitList();
		missionControl.GetComponent<MissionControl>().DisplayTurnBox();
		missionControl.GetComponent<MissionControl>().RefreshUnitDisplay();
		
		missionControl.GetComponent<MissionControl>().mapEnabled = true;		
		
		missionControl.GetComponent<MissionControl>().setCommandBar.SetActive(true);
		// A resumed game always runs offline and is never treated as a new tutorial game.
		missionControl.GetComponent<MissionControl>().onlineGame = false;
		tutorial.GetComponent<SetTutorial>().newGame = false;
		missionControl.GetComponent<MissionControl>().GetComponent<AudioSource>().Stop();
		
		// Fix for phase 3 crashes on restore
		if(missionControl.GetComponent<MissionControl>().turnPhase == 3)
		{
			Debug.Log("Performing phase 3 restart fix");
			// A save made during phase 3 is moved back to phase 2, then NextTurn is called from
			// there.
			missionControl.GetComponent<MissionControl>().turnPhase = 2;
			missionControl.GetComponent<MissionControl>().NextTurn();
		}
		
		missionControl.GetComponent<MissionControl>().FindNextUnit(false);
		missionControl.GetComponent<MissionControl>().setCommandBar.GetComponent<SetCommandBar>().pointerIn = false;
	}
	
	public void RefreshLoadList()
	{
		restoreFound = false;

		// Loops over slots 1 to 4, so loadGameText and pickGame need at least four entries.
		for(int loadLoop = 1; loadLoop < 5; loadLoop++)
		{
			string strFilename = "Arnhem" + loadLoop.ToString() + ".txt";			
			GetFileDetails(strFilename, loadLoop);
		}
	}
	
	private void GetFileDetails(string _filename, int _fileindex)
	{
		string[] headerFields;
		string[] summaryParts;
		string inputStr = string.Empty;

		// Only the text before the first '*' in the stored value is used as the header.
		inputStr = ReadiPhoneFile(_filename);
		
		if(inputStr != string.Empty)
		{
			headerFields = inputStr.Split(',');
			// Field 1 of the comma-separated header must split on '-' into at least three parts.
			// For example, if field 1 is "A - B - C" and field 2 is "X", the line becomes "A (B) -
			// X - C".
			summaryParts = headerFields[1].Split('-');
			loadGameText[_fileindex - 1].text = summaryParts[0] + "(" + summaryParts[1].Trim() + ") - ";
			loadGameText[_fileindex - 1].text = loadGameText[_fileindex - 1].text + headerFields[2] + " - ";
			loadGameText[_fileindex - 1].text = loadGameText[_fileindex - 1].text + summaryParts[2].Trim();
			
			restoreFound = true;
			pickGame[_fileindex - 1].interactable = true;
		}
		else
		{
			loadGameText[_fileindex - 1].text = "N/A";
			pickGame[_fileindex - 1].interactable = false;
		}		
	}

	private string ReadWindowsFile(string _thisFile)
	{ 
		string filePath = "Save/" + _thisFile;

		Debug.Log("Looking for file " + filePath);

		if(System.IO.File.Exists(filePath))
		{			
			Debug.Log("Found save file");

			System.IO.StreamReader sr = System.IO.File.OpenText(filePath);			
			string inputString = sr.ReadLine();
			sr.Close();
			string[] splitString = inputString.Split('*');
            
			return splitString[0];
		}
		else
		{
			return string.Empty;
		}
	}

	private string ReadiPhoneFile(string _thisFile)
	{
		if(PlayerPrefs.HasKey(_thisFile))
		{
			string inputString = PlayerPrefs.GetString(_thisFile);
			string[] splitString = inputString.Split('*');
			return splitString[0];
		}
		else
		{
			return string.Empty;
		}
	}

}
