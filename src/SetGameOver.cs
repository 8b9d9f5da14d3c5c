/*
 * Shows the end-of-game window and handles its two exits. RefreshWindow sets the winner banner
 * from alliedWin, then fills one column of labels per side. The totals come from MissionControl
 * and the other statistics from the GameStats component on the same object. OKButton saves and
 * shuts the game down. ViewMapButton swaps this window for the map view panel, leaving only units
 * with status 1 visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetGameOver : MonoBehaviour 
{
	public GameObject missionControl;
	public GameObject setViewMap;

	public bool alliedWin;
	public Sprite alliedWinPic;
	public Sprite axisWinPic;
	
	public Light lt;

	public Text winText;
	public Image victorImage;

	public Text alliesScoreText;
	public Text alliesHexMoveText;
	public Text alliesRetreatText;
	public Text alliesAssaultsText;
	public Text alliesAttacksText;
	public Text alliesSupplyText;
	public Text alliesEliteText;
	public Text alliesHealthText;		
	public Text alliesDestroyedText;
	public Text alliesDamageText;
	public Text alliesLuckText;
	
	public Text axisScoreText;
	public Text axisHexMoveText;
	public Text axisRetreatText;
	public Text axisAssaultsText;
	public Text axisAttacksText;
	public Text axisSupplyText;
	public Text axisEliteText;
	public Text axisHealthText;		
	public Text axisDestroyedText;
	public Text axisDamageText;
	public Text axisLuckText;	

	public void OKButton()
	{
		// gameOver is true only while SaveGame(true) runs and is cleared straight after, so the
		// save sees the game as finished and later code does not.
		missionControl.GetComponent<MissionControl>().gameOver = true;
		missionControl.GetComponent<MissionControl>().settingsWindow.GetComponent<Settings>().SaveGame(true);
		missionControl.GetComponent<MissionControl>().gameOver = false;
		// For offline games the slot's PlayerPrefs key (for example "Arnhem2.txt" for slot 2) is
		// deleted after saving. SetResumeGame checks that key with HasKey, so the slot then reads
		// "N/A" in the resume list.
		if(!missionControl.GetComponent<MissionControl>().onlineGame)
		{
			string strDeleteFile = "Arnhem" + missionControl.GetComponent<MissionControl>().settingsWindow.GetComponent<Settings>().saveGameNo.ToString() + ".txt";
			PlayerPrefs.DeleteKey(strDeleteFile);
		}
		// CloseDownGame receives true for offline games and false for online ones.
		missionControl.GetComponent<MissionControl>().CloseDownGame(!missionControl.GetComponent<MissionControl>().onlineGame);
		
		gameObject.SetActive(false);
	}

	public void ViewMapButton()
	{
		// A unit's renderer is turned on only when unitStatus is 1, the value SetLogistics shows
		// as "Active". Waiting units (0), destroyed units (2) and any other value are hidden.
		foreach(GameObject showUnit in missionControl.GetComponent<MissionControl>().unitControl.GetComponent<UnitControl>().allUnits)
		{
			if(showUnit.GetComponent<Infantry>().unitStatus == 1)
			{
				showUnit.GetComponent<Renderer>().enabled = true;
			}
			else
			{
				showUnit.GetComponent<Renderer>().enabled = false;
			}
		}
		
		missionControl.GetComponent<MissionControl>().ClearGrid(false);
		
		// Every object tagged "Target" is destroyed, not just hidden, so none remain once the map
		// view opens.
		foreach(GameObject thisTarget in GameObject.FindGameObjectsWithTag("Target"))
		{
			Destroy(thisTarget.gameObject);
		}
		
		// The map view is activated before this window turns itself off.
		setViewMap.SetActive(true);
		gameObject.SetActive(false);
	}

	public void RefreshWindow()
	{
		if(alliedWin == true)
		{
			winText.GetComponent<Text>().text = "Victory to the Allies!";
			victorImage.GetComponent<Image>().sprite = alliedWinPic;
		}
		else
		{
			winText.GetComponent<Text>().text = "Victory to the Axis!";
			victorImage.GetComponent<Image>().sprite = axisWinPic;
		}
		
		// RefreshScore runs before alliesTotal and axisTotal are read, so the score labels show
		// freshly computed totals.
		missionControl.GetComponent<MissionControl>().RefreshScore();
        
		alliesScoreText.GetComponent<Text>().text= missionControl.GetComponent<MissionControl>().alliesTotal.ToString();
		// Each statistic is read from the GameStats component on missionControl and shown with its
		// default ToString form.
		alliesHexMoveText.GetComponent<Text>().text = missionControl.GetComponent<GameStats>().alliedHexMoves.ToString();
		alliesRetreatText.GetComponent<Text>().text = missionControl.GetComponent<GameStats>().alliedRetreats.ToString();
		alliesAssaultsText.GetComponent<Text>().text = missionControl.GetComponent<GameStats>().alliedAssaults.ToString();
		alliesAttacksText.GetComponent<Text>().text = missionControl.GetComponent<GameStats>().alliedAttacks.ToString();
		alliesSupplyText.GetComponent<Text>().text = missionControl.GetComponent<GameStats>().alliedSupplyUsed.ToString();
		alliesEliteText.GetComponent<Text>().text = missionControl.GetComponent<GameStats>().alliedEliteUnits.ToString();
		alliesHealthText.GetComponent<Text>().text = missionControl.GetComponent<GameStats>().alliedHealthRecovered.ToString();		
		alliesDestroyedText.GetComponent<Text>().text = missionControl.GetComponent<GameStats>().alliedUnitsDestroyed.ToString();
		alliesDamageText.GetComponent<Text>().text = missionControl.GetComponent<GameStats>().alliedDamageDone.ToString();
		alliesLuckText.GetComponent<Text>().text = missionControl.GetComponent<GameStats>().alliedLuck.ToString();
		
		axisScoreText.GetComponent<Text>().text = missionControl.GetComponent<MissionControl>().axisTotal.ToString();
		axisHexMoveText.GetComponent<Text>().text = missionControl.GetComponent<GameStats>().axisHexMoves.ToString();
		axisRetreatText.GetComponent<Text>().text = missionControl.GetComponent<GameStats>().axisRetreats.ToString();
		axisAssaultsText.GetComponent<Text>().text = missionControl.GetComponent<GameStats>().axisAssaults.ToString();
		axisAttacksText.GetComponent<Text>().text = missionControl.GetComponent<GameStats>().axisAttacks.ToString();
		axisSupplyText.GetComponent<Text>().text = missionControl.GetComponent<GameStats>().axisSupplyUsed.ToString();
		axisEliteText.GetComponent<Text>().text = missionControl.GetComponent<GameStats>().axisEliteUnits.ToString();
		axisHealthText.GetComponent<Text>().text = missionControl.GetComponent<GameStats>().axisHealthRecovered.ToString();		
		axisDestroyedText.GetComponent<Text>().text = missionControl.GetComponent<GameStats>().axisUnitsDestroyed.ToString();
		axisDamageText.GetComponent<Text>().text = missionControl.GetComponent<GameStats>().axisDamageDone.ToString();
		axisLuckText.GetComponent<Text>().text = missionControl.GetComponent<GameStats>().axisLuck.ToString();		
	}

}
