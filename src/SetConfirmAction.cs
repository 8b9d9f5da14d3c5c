using UnityEngine;
using UnityEngine.UI;

public class SetConfirmAction : MonoBehaviour 
{
	//Scene variables
	public GameObject missionControl;
	public GameObject commandBar;

	//Components
	public Text checkText;	//Confirmation text
	
	//User hits OK to end turn
	public void OKButton()
	{
		// The dialog is hidden and the map re-enabled before NextTurn so the new phase starts with
		// input restored.
		gameObject.SetActive(false);
		missionControl.GetComponent<MissionControl>().mapEnabled = true;
		missionControl.GetComponent<MissionControl>().NextTurn();	//Advance to next phase
		commandBar.GetComponent<SetCommandBar>().DisplayCommandBox(); //Display new command bar values
	}
	
	//Cancels turn-ending
	public void BackButton()
	{
		gameObject.SetActive(false);
		missionControl.GetComponent<MissionControl>().mapEnabled = true;
		// Cancelling leaves the phase unchanged, so only the button states need refreshing.
		commandBar.GetComponent<SetCommandBar>().DisplayButtons();
	}
}
