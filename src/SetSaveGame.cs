/*
 * Runs the save-slot menu for starting a new game. RefreshSaveList labels the four slots "Slot n"
 * and replaces the label with a summary when the slot already holds a save. SetSave starts at once
 * on an empty slot. On a used slot it shows confirmOverwrite and locks every button until
 * CheckOKButton or CheckCancelButton.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetSaveGame : MonoBehaviour 
{
	public GameObject newGame;
	public GameObject newGameScreen;
	public GameObject settings;
	public GameObject setCommandBar;
	public GameObject confirmOverwrite;
	
	/// <summary>
	/// Remembers the chosen slot while the overwrite confirmation is open, so CheckOKButton can use
	/// it.
	/// </summary>
	public int saveGameNo;
	public Text[] saveGameText;
	public Button[] saveGameButton;
	public Button backButton;
	
	public void SetSave(int _saveNo)
	{
		saveGameNo = _saveNo;
		
		// A label that does not start with "Slot" was replaced by a save summary, so the slot is
		// in use. The label needs at least four characters.
		if(saveGameText[_saveNo - 1].text.Substring(0, 4) != "Slot")
		{
			confirmOverwrite.SetActive(true);
			foreach(Button thisButton in saveGameButton)
			{
				thisButton.interactable = false;
			}
			backButton.interactable = false;
			return;
		}
		
		settings.GetComponent<Settings>().saveGameNo = _saveNo;
		StartGame();		
	}
	
	public void CheckOKButton()
	{
		confirmOverwrite.SetActive(false);
		EnableButtons();
		// The slot stored by SetSave is passed to Settings only once overwriting is confirmed.
		settings.GetComponent<Settings>().saveGameNo = saveGameNo;
		StartGame();			
	}
	
	public void CheckCancelButton()
	{
		confirmOverwrite.SetActive(false);
		EnableButtons();
	}
	
	public void EnableButtons()
	{
		foreach(Button thisButton in saveGameButton)
		{
			thisButton.interactable = true;
		}
		backButton.interactable = true;
	}
	
	public void BackButton()
	{
		gameObject.SetActive(false);
		newGameScreen.SetActive(true);
	}
	
	private void StartGame()
	{
		gameObject.SetActive(false);
		setCommandBar.SetActive(true);	  
		setCommandBar.GetComponent<SetCommandBar>().pointerIn = false;
		// The menu is hidden and the command bar is shown before NewGame runs its setup.
		newGame.GetComponent<NewGame>().StartGameSetup();
	}
	
	public void RefreshSaveList()
	{
		for(int saveLoop = 1; saveLoop < 5; saveLoop++)
		{
			// The default label is set first. GetFileDetails overwrites it only when a save
			// exists, which is the state SetSave's "Slot" check relies on.
			saveGameText[saveLoop - 1].text = "Slot " + saveLoop;
			
			string strFilename = "Arnhem" + saveLoop.ToString() + ".txt";			
			GetFileDetails(strFilename, saveLoop);
		}
	}
	
	private void GetFileDetails(string _filename, int _fileindex)
	{
		string[] headerFields;
		string[] summaryParts;
		string inputStr = string.Empty;

		inputStr = ReadiPhoneFile(_filename);
		
		if(inputStr != string.Empty)
		{
			headerFields = inputStr.Split(',');
			// Parses the header the same way as the resume list: part 0, then part 1 in brackets,
			// header field 2, and part 2.
			summaryParts = headerFields[1].Split('-');
			saveGameText[_fileindex - 1].text = summaryParts[0] + "(" + summaryParts[1].Trim() + ") - ";
			saveGameText[_fileindex - 1].text = saveGameText[_fileindex - 1].text + headerFields[2] + " - ";
			saveGameText[_fileindex - 1].text = saveGameText[_fileindex - 1].text + summaryParts[2].Trim();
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
