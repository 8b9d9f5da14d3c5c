/*
 * Toggles help overlays. A left-button release on helpButton turns help on, and any release while
 * help is on turns it off. ShowHelp takes a screen index from whichever listed screen object is
 * active, or 0 when none is, then enables that index in every help array and disables all other
 * entries.
 */
using UnityEngine;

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
	/// Called after helpOn changes, and reads the new value.
	/// </summary>
	void ShowHelp(){
		int setScreen = 0;
		if (homeScreen.activeSelf) { setScreen = 1; }
		if (saveLoadScreen.activeSelf) { setScreen = 2; }
		if (gameSettings.activeSelf) { setScreen = 3; }
		if (newGameScreen.activeSelf) { setScreen = 4; }
		if (multiPlayerScreen.activeSelf) { setScreen = 5; }
		// Later checks win, so if homeScreen and combatScreen are both active, the index is 6.
		if (combatScreen.activeSelf) { setScreen = 6; }
		// Each helpN array is indexed by screen, so an array shorter than setScreen + 1 shows
		// nothing for that screen.
		foreach (GUITexture[] help in new GUITexture[][] { help0, help1, help2, help3, help4, help5, help6, help7 }) {
			for (int i = 0; i < help.Length; i++) {
				help[i].enabled = helpOn && i == setScreen;
			}
		}
	}
}
