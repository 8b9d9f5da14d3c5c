/*
 * Runs a paged instructions window that can be opened from the home screen or during play. Start
 * shows page 0. SetButton switches pages, and OKButton returns either to the home screen or to the
 * game's command bar.
 */
using UnityEngine;

public class SetInstructions : MonoBehaviour 
{
	public GameObject homeScreen;
	public GameObject missionControl;
	public GameObject[] pageView;

	/// <summary>
	/// When true, OK goes back to the home screen; when false, OK returns control to MissionControl
	/// and redraws the command bar.
	/// </summary>
	public bool homePage;

	void Start () 
	{
		SetButton(0);	
	}

	public void OKButton()
	{
		if(homePage == true)
		{
			homeScreen.SetActive(true);
		}
		else
		{
			missionControl.GetComponent<MissionControl>().downOnInstructions = true;
		}
		
		gameObject.SetActive(false);
		
		if(homePage == false)
		{
			// DisplayButtons is called only after this window has been deactivated.
			missionControl.GetComponent<MissionControl>().setCommandBar.GetComponent<SetCommandBar>().DisplayButtons();
		}
		
	}

	/// <summary>
	/// Hides every page, then shows only the page at buttonNo. buttonNo must be a valid index into
	/// pageView.
	/// </summary>
	public void SetButton(int buttonNo)
	{
		foreach(GameObject page in pageView)
		{
			page.SetActive(false);
		}
		
		pageView[buttonNo].SetActive(true);
		
	}

}
