/*
 * Fills the objectives panel from the scenario screen and MissionControl scores, and closes it
 * again. DisplayGameInfo copies the scenario title and text, refreshes the totals, then lists only
 * those objectives with a nonzero score. OKButton hides the panel and has the command bar
 * recompute its buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetGameInfo : MonoBehaviour 
{
	//Scene variables
	public GameObject missionControl;
	public GameObject newGame;
	public GameObject newGameScreen;

	//Components
	public Text scenarioTitle;
	public Text scenarioText;
	public Text alliesTotalScore;
	public Text axisTotalScore;
	public Text[] objectiveTitle;
	public Text[] alliesObjectiveScore;
	public Text[] axisObjectiveScore;
	
	//Loads information on the game
	public void DisplayGameInfo()
	{
		// Runs before the copy so the title and text match the current scenario.
		newGameScreen.GetComponent<NewGameScreen>().UpdateScenarioText();
		scenarioTitle.text = newGameScreen.GetComponent<NewGameScreen>().scenarioTitle.text;
		scenarioText.text = newGameScreen.GetComponent<NewGameScreen>().scenarioInfo.text;

		missionControl.GetComponent<MissionControl>().RefreshScore();
		axisTotalScore.text = missionControl.GetComponent<MissionControl>().axisTotal.ToString();
		alliesTotalScore.text = missionControl.GetComponent<MissionControl>().alliesTotal.ToString();

		// Every row is hidden first, so rows from an earlier call don't stay visible when fewer
		// objectives score now.
		foreach(Text objTitle in objectiveTitle)
			objTitle.enabled = false;

		foreach(Text objSummary in alliesObjectiveScore)
			objSummary.enabled = false;

		foreach(Text objSummary in axisObjectiveScore)
			objSummary.enabled = false;


		// fill counts rows separately from i, so scoring objectives pack into the top rows; if
		// only objectives 1 and 4 score, they fill rows 0 and 1.
		int fill = 0;
		for(int i = 0; i < missionControl.GetComponent<MissionControl>().objectives.Length; i++)
		{
			if(missionControl.GetComponent<MissionControl>().objAlliedScore[i] > 0
				|| missionControl.GetComponent<MissionControl>().objAxisScore[i] > 0)
			{
				objectiveTitle[fill].text = missionControl.GetComponent<MissionControl>().objectiveName[i];
				alliesObjectiveScore[fill].text = missionControl.GetComponent<MissionControl>().objAlliedScore[i].ToString();
				axisObjectiveScore[fill].text = missionControl.GetComponent<MissionControl>().objAxisScore[i].ToString();

				objectiveTitle[fill].enabled = true;
				alliesObjectiveScore[fill].enabled = true;
				axisObjectiveScore[fill].enabled = true;

				fill++;
			}
		}
	}
	
	//Return to game
	public void OKButton()
	{
		missionControl.GetComponent<MissionControl>().downOnGameInfo = true;
		gameObject.SetActive(false);

		//Update command bar buttons
		missionControl.GetComponent<MissionControl>().setCommandBar.GetComponent<SetCommandBar>().DisplayButtons();
	}
}
