/*
 * Shows one-time tutorial and unit help panels during a new single-player game, only while the
 * human side is taking its turn. ShowPanel and ShowUnit open a panel and set panelUp; Update waits
 * at least one second, then closes every open panel on a left-click and may chain to the next
 * tutorial step.
 */
using UnityEngine;

public class SetTutorial : MonoBehaviour {
	
	
	public GameObject gameSettings;
	public GameObject missionControl;
	public bool tutorialOn;
	public bool newGame;
	
	public GameObject[] tutorialPanel;
	public GameObject[] unitPanel;
	public bool[] tutorialShown;
	public bool[] unitShown;
	
	public bool panelUp;
	private float showTime;
	/// <summary>
	/// Index of the last tutorial panel opened, or -1; ShowUnit leaves it unchanged.
	/// </summary>
	private int panelOn=-1;
	
	void Update(){

		if(panelUp==false){
			return;
		}
		// Ignores clicks for one second after a panel opens, so the click that caused it cannot
		// close it.
		if(Time.time-showTime<1){
			return;
		}
		

		if(Input.GetMouseButtonUp(0)){
			foreach(GameObject panel in tutorialPanel){
				if(panel.activeSelf){
					panel.SetActive(false);
					Debug.Log("Down on tutorial true");
				}
			}
			foreach(GameObject panel in unitPanel){
				if(panel.activeSelf){
					panel.SetActive(false);
				}
			}
			// Cleared before chaining, because ShowPanel refuses to open while panelUp is true.
			panelUp = false;	

			// Panels 0 to 2 and 9 to 11 form two click-through sequences; any other closed panel
			// ends the sequence.
			if(panelOn==0){
				ShowPanel(1);//2nd panel
			}else if(panelOn==1){
				ShowPanel(2);//3rd
			}else if(panelOn==9){
				ShowPanel(10);//11th
			}else if(panelOn==10){
				ShowPanel(11);//12th
			}else{
				panelOn=-1;
			}
		}
	
	}
	
	public void ShowPanel(int _showPanel){
		
		if(tutorialOn==false){
			return;
		}
		
		if(panelUp==true){
			return;
		}
		if(newGame==false){
			return;
		}
		// The guards here match ShowUnit's; a failed guard leaves the entry unmarked, so it can
		// still show later.
		if(missionControl.GetComponent<MissionControl>().playerCount!=1){
			return;
		}
		if(missionControl.GetComponent<MissionControl>().alliedTurn==missionControl.GetComponent<MissionControl>().computerAllies){
			return;
		}
		
		if(tutorialShown[_showPanel]==false){
			tutorialPanel[_showPanel].SetActive(true);
			tutorialShown[_showPanel]=true;
			panelUp = true;
			showTime = Time.time;
			panelOn = _showPanel;
		}
		
	}
	
	public void ShowUnit(int _showUnit){
		if(tutorialOn==false){
			return;
		}
		if(panelUp==true){
			return;
		}
		if(newGame==false){
			return;
		}
		if(missionControl.GetComponent<MissionControl>().playerCount!=1){
			return;
		}
		if(missionControl.GetComponent<MissionControl>().alliedTurn==missionControl.GetComponent<MissionControl>().computerAllies){
			return;
		}
		if(unitShown[_showUnit]==false){
			unitPanel[_showUnit].SetActive(true);
			unitShown[_showUnit]=true;
			panelUp = true;
			showTime = Time.time;
		}		
		
	}
	
	
}
