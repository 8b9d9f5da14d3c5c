using UnityEngine;

/// <summary>
/// Any click while help is shown hides it, even over the help button. A click on the button while
/// help is hidden shows it.
/// </summary>
public class GameHelp : MonoBehaviour {

	public GameObject missionControl;
	public GameObject homeScreen;
	public GameObject saveLoadScreen;
	public GameObject gameSettings;
	public GameObject newGameScreen;
	public GameObject multiPlayerScreen;
	public GameObject combatScreen;
	
	public GUITexture helpButton;
	public GUITexture[] help0;
	public GUITexture[] help1;
	public GUITexture[] help2;
	public GUITexture[] help3;
	public GUITexture[] help4;
	public GUITexture[] help5;
	public GUITexture[] help6;
	public GUITexture[] help7;
  
	public bool helpOn;
	
	void Update() {
		if (Input.GetMouseButtonUp(0)) {
			if (helpOn) {
				helpOn = false;
				ShowHelp();
			}
			else if (helpButton.HitTest(Input.mousePosition)) {
				helpOn = true;
				ShowHelp();
			}
		}
	}
	
	/// <summary>
	/// Called after helpOn changes, so it is meant to read the new value.
	/// </summary>
	void ShowHelp(){
		int setScreen = 0;
	}
}
