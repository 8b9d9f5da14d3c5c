/*
 * Drives the between-turns window that names the next side and player. EnableWindow opens it over
 * alphaCanvas, sets the flag and labels, and copies the date and turn texts from MissionControl.
 * OKButton dismisses it and hands control back to the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetNextTurn : MonoBehaviour 
{
	public GameObject missionControl;
	public GameObject tutorial;
	
	public GameObject alphaCanvas;

	public Image flagImage;

	public Text nextPlayerText;
	public Text nextTeamPlayerText;
	public Text turnTimeText;
	public Text turnsLeftText;
	public Text turnMovesLeftText;
	
	public Sprite alliedFlag;
	public Sprite axisFlag;

	public void OKButton()
	{
		// Only in phase 0 are the drop checks and the map switched on.
		if(missionControl.GetComponent<MissionControl>().turnPhase == 0)
		{
			missionControl.GetComponent<MissionControl>().checkDrop = true;
			missionControl.GetComponent<MissionControl>().checkSupplyDrop = true;
			missionControl.GetComponent<MissionControl>().mapEnabled = true;
		}
		
		alphaCanvas.SetActive(false);
		
		// The ticker is reset before the command box is shown. ResetPosition puts the news text
		// off the right edge of the screen.
		missionControl.GetComponent<MissionControl>().newsTicker.GetComponent<SetTickerTape>().ResetPosition();
		missionControl.GetComponent<MissionControl>().setCommandBar.GetComponent<SetCommandBar>().DisplayCommandBox();
		
		tutorial.GetComponent<SetTutorial>().ShowPanel(0);
		
		// In online games the next unit is selected automatically as the turn begins.
		if(missionControl.GetComponent<MissionControl>().onlineGame == true)
		{
			missionControl.GetComponent<MissionControl>().FindNextUnit(false);
		}
		
		gameObject.SetActive(false);
	}
	
	public void EnableWindow()
	{
		gameObject.SetActive(true);
		alphaCanvas.SetActive(true);
		
		int playerCount = missionControl.GetComponent<MissionControl>().playerCount;
		int playerTurn = missionControl.GetComponent<MissionControl>().playerTurnNo;
		
		// The team label stays empty in two-player games and for any player number without an
		// entry below. For example, with three players and playerTurn 1 nothing is set.
		nextTeamPlayerText.text = string.Empty;
		
		if(playerCount > 2)
		{
			if(playerCount == 3 && playerTurn == 0)
			{
				nextTeamPlayerText.text = "(Player 1 - 1st Air/XXX Corps)";
			}				

			if(playerCount == 3 && playerTurn == 2)
			{
				nextTeamPlayerText.text = "(Player 2 - 82nd Air)";
			}				

			if(playerCount == 4 && playerTurn == 0)
			{
				nextTeamPlayerText.text = "(Player 1 - 1st Air)";
			}				

			if(playerCount == 4 && playerTurn == 1)
			{
				nextTeamPlayerText.text = "(Player 2 - XXX Corps)";
			}

			if(playerCount == 4 && playerTurn == 2)
			{
				nextTeamPlayerText.text = "(Player 3 - 82nd Air)";
			}
		}
		
		if(missionControl.GetComponent<MissionControl>().alliedTurn == true)
		{
			nextPlayerText.text = "Allied Turn";
			flagImage.sprite = alliedFlag;
		}
		else
		{
			nextPlayerText.text = "Axis Turn";

			// On the Axis turn this overrides any allied label set above with the last player's
			// number.
			if(playerCount == 3)
			{
				nextTeamPlayerText.text = "(Player 3)";
			}				

			if(playerCount == 4)
			{
				nextTeamPlayerText.text = "(Player 4)";
			}
			
			flagImage.sprite = axisFlag;
		}
		
		// DisplayTime runs first, then its three MissionControl texts are copied into this
		// window's labels.
		missionControl.GetComponent<MissionControl>().DisplayTime();
		turnTimeText.text = missionControl.GetComponent<MissionControl>().dateTimeText.text;
		turnsLeftText.text = missionControl.GetComponent<MissionControl>().turnDescriptionText.text;
		turnMovesLeftText.text = missionControl.GetComponent<MissionControl>().timeLeftText.text;
	
	}
	
}
