/*
 * Drives the title menu. Each button handler deactivates this screen and activates one target
 * screen, and the back button reverses the switch to scenario select. The resume button is enabled
 * only when the resume screen's load list, refreshed first, reports that a saved game was found.
 */
using UnityEngine;
using LitJson;
using UnityEngine.UI;

public class HomeScreen : MonoBehaviour {

	public GameObject scenarioSelectScreen;
	public GameObject resumeGameScreen;
	public GameObject gameSettingsScreen;
	public GameObject instructionsScreen;
	public GameObject buttonPanel;

	public GameObject logoObject;

	public Button resumeButton;
	public Button quitButton;

	float zPos;
	private int multiplayerScenarios;

	void Start()
	{
		ButtonRefresh ();
		if (SteamManager.Initialized) {
			Debug.Log ("Steam has initialized");
		}

		zPos = -500f;
	}

	/// <summary>
	/// The list is refreshed before restoreFound is read, so the button state matches the list that
	/// was just loaded.
	/// </summary>
	public void ButtonRefresh() {
		resumeGameScreen.GetComponent<SetResumeGame>().RefreshLoadList();
		if (!resumeGameScreen.GetComponent<SetResumeGame>().restoreFound) {
			resumeButton.interactable = false;
		} else {
			resumeButton.interactable = true;
		}
	}
	
	public void NewGameClicked()
	{	
		Debug.Log ("New Game Click - switch to scenario select screen");

		this.gameObject.SetActive (false);
		scenarioSelectScreen.SetActive (true);
	
	}
	
	public void BackButtonClicked()
	{
		scenarioSelectScreen.SetActive (false);
		this.gameObject.SetActive (true);
	}

	public void QuitButtonClicked()
	{
		Application.Quit ();
	}
	
	public void ResumeGameClicked()
	{
		this.gameObject.SetActive (false);
		resumeGameScreen.SetActive (true);
		// The list is refreshed again after activation, so it is rebuilt every time this screen is
		// opened from here.
		resumeGameScreen.GetComponent<SetResumeGame>().RefreshLoadList();
	}
	
	public void SettingsButtonClicked()
	{
		this.gameObject.SetActive (false);
		gameSettingsScreen.SetActive (true);
	}
	
	public void InstructionsButtonClicked()
	{
		// The flag is set before activation, so the instructions screen has homePage true as soon
		// as it is shown from here.
		instructionsScreen.GetComponent<SetInstructions> ().homePage = true;
		this.gameObject.SetActive (false);
		instructionsScreen.SetActive (true);
	}
}
