/*
 * Shows a phase name such as "Axis Combat Phase" for about two seconds, then deactivates itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetPhaseSplash : MonoBehaviour 
{
	public GameObject missionControl;
	public Text phaseText;

	/// <summary>
	/// A value of 0 means not yet started. On the first Update after activation, the text is built
	/// and the current time is stored.
	/// </summary>
	float startTime = 0f;
	
	void Update()
	{
		if(startTime == 0f)
		{
			switch(missionControl.GetComponent<MissionControl>().turnPhase)
			{
				case 0:
					phaseText.text = "Reinforcements Phase";
					break;
				case 1:
					phaseText.text = "Movement Phase";
					break;
				case 2:
					phaseText.text = "Combat Phase";
					break;
				case 3:
					phaseText.text = "Logistics Phase";
					break;
				default:
					phaseText.text = "Error Phase";
					break;
			}
			
			if(missionControl.GetComponent<MissionControl>().alliedTurn == true)
			{
				phaseText.text = "Allied " + phaseText.text;
			}
			else
			{
				phaseText.text = "Axis " + phaseText.text;
			}
			
			startTime = Time.time;
		}
		
		// After more than two seconds, startTime goes back to 0, so the next activation builds the
		// text again.
		if(Time.time - startTime > 2f)
		{
			startTime = 0f;
			gameObject.SetActive(false);
		}
	}

}
