/*
 * Shows a paged logistics table, one page per HQ of the side whose turn it is. DisplayLogistics
 * collects those HQs into hqList and opens page 1. ShowPage lists the page's HQ and every unit
 * whose hq field points to it, one row per unit through ShowUnit. ShowButtons enables the previous
 * and next buttons from currentPage and pageCount. OkButton closes the table and advances
 * MissionControl to the next turn.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SetLogistics : MonoBehaviour 
{
	public GameObject missionControl;

	public Text[] unitName;
	public Text[] unitStatus;
	public Text[] unitADM;
	public Text[] unitHealth;
	public Text[] unitMorale;
	public Text[] unitSupply;
	public Image[] unitSupplyInd;
	public Text[] unitRegroup;
	public Text[] unitExp;
	public Image[] unitDigIn;
	public Image[] unitDefend;
	public Image[] unitRest;

	public Button previousButton;
	public Button nextButton;

	public GameObject currentHQ;

	public Sprite onSprite;
	public Sprite offSprite;

	/// <summary>
	/// Index of the next free table row. ClearPage sets it to 0 and each ShowUnit call moves it up
	/// by one.
	/// </summary>
	int currentLine;
	/// <summary>
	/// Number of HQ pages. It always equals hqList.Count, because both grow together in
	/// DisplayLogistics.
	/// </summary>
	int pageCount;
	/// <summary>
	/// Page number counting from 1, so page n shows hqList[n - 1].
	/// </summary>
	int currentPage = 1;

	List<GameObject> hqList = new List<GameObject>();

	public void DisplayLogistics()
	{
		currentPage = 1;
		currentHQ = null;
		pageCount = 0;
		hqList.Clear();
		
		foreach(GameObject showUnit in missionControl.GetComponent<MissionControl>().unitControl.GetComponent<UnitControl>().everyUnit)
		{
			// A unit counts as an HQ page when its unitType equals MissionControl.hqUnitType and
			// its allied flag matches alliedTurn. Only the current side's HQs are listed.
			if(showUnit.GetComponent<Infantry>().unitType == missionControl.GetComponent<MissionControl>().hqUnitType && showUnit.GetComponent<Infantry>().allied == missionControl.GetComponent<MissionControl>().alliedTurn)
			{		
				hqList.Add(showUnit);			
				pageCount++;
			}
		}		

		ShowPage();
	}

	private void ShowPage()
	{
		ClearPage();

		Debug.Log("Setting current HQ. Current page is " + currentPage);

		// This expects hqList to hold at least currentPage entries. Paging stays in range only
		// through the buttons ShowButtons disables.
		currentHQ = hqList[currentPage - 1];

		Debug.Log("Checking unit list");

		// Rows follow everyUnit order. The HQ itself is not guaranteed to be the first row; it
		// takes whatever position it holds in that list.
		foreach(GameObject showUnit in missionControl.GetComponent<MissionControl>().unitControl.GetComponent<UnitControl>().everyUnit)
		{
			if(showUnit == currentHQ)
			{
				ShowUnit(showUnit);
			}
			else
			{
				if(showUnit.GetComponent<Infantry>().hq == currentHQ)
				{
					ShowUnit(showUnit);
				}
			}
		}
		
		ShowButtons();
	}

	private void ShowUnit(GameObject _showUnit)
	{
		// Nine row cells are activated through their parent objects. The defend and rest images
		// are not activated here.
		unitName[currentLine].transform.parent.gameObject.SetActive(true);
		unitStatus[currentLine].transform.parent.gameObject.SetActive(true);
		unitADM[currentLine].transform.parent.gameObject.SetActive(true);
		unitHealth[currentLine].transform.parent.gameObject.SetActive(true);
		unitMorale[currentLine].transform.parent.gameObject.SetActive(true);
		unitSupply[currentLine].transform.parent.gameObject.SetActive(true);
		unitRegroup[currentLine].transform.parent.gameObject.SetActive(true);
		unitExp[currentLine].transform.parent.gameObject.SetActive(true);
		unitDigIn[currentLine].transform.parent.gameObject.SetActive(true);

		unitName[currentLine].text = _showUnit.GetComponent<Infantry>().unitName1;
		
		switch(_showUnit.GetComponent<Infantry>().unitStatus)
		{
			case 0:
				// Status 0 means not yet arrived and shows the drop day out of nine. For example,
				// dropDay 3 shows "Due 3/9".
				unitStatus[currentLine].text = "Due " + _showUnit.GetComponent<Infantry>().dropDay + "/9";
				break;
				
			case 1:
				unitStatus[currentLine].text = "Active";
				break;
				
			case 2:
				unitStatus[currentLine].text = "Destroyed";
				break;
			
			default:
				unitStatus[currentLine].text = "Error";
				break;			
		}
		
		// Any status above 90 replaces the text from the switch. For example, 95 first falls to
		// "Error" in the default case, then becomes "Destroyed".
		if(_showUnit.GetComponent<Infantry>().unitStatus > 90)
		{
			unitStatus[currentLine].text = "Destroyed";
		}
		
		// Written as strength/defence/movement, for example "6/4/3".
		unitADM[currentLine].text = _showUnit.GetComponent<Infantry>().strength +"/"+ _showUnit.GetComponent<Infantry>().defence +"/"+ _showUnit.GetComponent<Infantry>().movement;
		unitHealth[currentLine].text = _showUnit.GetComponent<Infantry>().effectiveness.ToString();
		unitMorale[currentLine].text = _showUnit.GetComponent<Infantry>().morale.ToString();
		// Shows supply followed by turnSupply in brackets, for example "4 (2)".
		unitSupply[currentLine].text = _showUnit.GetComponent<Infantry>().supply.ToString() + " (" + _showUnit.GetComponent<Infantry>().turnSupply + ")";
		unitRegroup[currentLine].text = _showUnit.GetComponent<Infantry>().unitRecover.ToString();		
		unitExp[currentLine].text = _showUnit.GetComponent<Infantry>().victoryCnt.ToString();
		
		if(_showUnit.GetComponent<Infantry>().dugIn)
		{
			unitDigIn[currentLine].sprite = onSprite;
		}
		else
		{
			unitDigIn[currentLine].sprite = offSprite;
		}
		
		if(_showUnit.GetComponent<Infantry>().defending)
		{
			unitDefend[currentLine].sprite = onSprite;
		}
		else
		{
			unitDefend[currentLine].sprite = offSprite;
		}
		
		if(_showUnit.GetComponent<Infantry>().resting)
		{
			unitRest[currentLine].sprite = onSprite;
		}
		else
		{
			unitRest[currentLine].sprite = offSprite;
		}

		// The indicator starts off. It turns on only when the unit has a sector1 whose
		// sectorSupplied flag is true, read after Logistics.SectorSupply has run for this unit.
		unitSupplyInd[currentLine].sprite = offSprite;

		missionControl.GetComponent<Logistics>().SectorSupply(_showUnit);

		if(_showUnit.GetComponent<Infantry>().sector1 != null)
		{					
			if(_showUnit.GetComponent<Infantry>().sector1.GetComponent<Sector>().sectorSupplied == true)
			{
				unitSupplyInd[currentLine].sprite = onSprite;
			}
		}

		// Moves to the next row. A page with more units than row entries would index past the end
		// of the arrays.
		currentLine++;

	}

	/// <summary>
	/// Resets the row counter and hides the parent of every cell in the nine activated columns, so
	/// rows left over from a longer previous page disappear.
	/// </summary>
	public void ClearPage()
	{
		currentLine = 0;

		foreach(Text thisName in unitName)
		{
			thisName.transform.parent.gameObject.SetActive(false);
		}
		
		foreach(Text thisStatus in unitStatus)
		{
			thisStatus.transform.parent.gameObject.SetActive(false);
		}
		
		foreach(Text thisADM in unitADM)
		{
			thisADM.transform.parent.gameObject.SetActive(false);
		}
		
		foreach(Text thisHealth in unitHealth)
		{
			thisHealth.transform.parent.gameObject.SetActive(false);
		}
		
		foreach(Text thisMorale in unitMorale)
		{
			thisMorale.transform.parent.gameObject.SetActive(false);
		}
		
		foreach(Text thisSupply in unitSupply)
		{
			thisSupply.transform.parent.gameObject.SetActive(false);
		}
		
		foreach(Text thisRegroup in unitRegroup)
		{
			thisRegroup.transform.parent.gameObject.SetActive(false);
		}
		
		foreach(Text thisExp in unitExp)
		{
			thisExp.transform.parent.gameObject.SetActive(false);
		}
		
		foreach(Image thisDig in unitDigIn)
		{
			thisDig.transform.parent.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Previous is disabled on page 1 and Next on the last page. With a single HQ both are
	/// disabled.
	/// </summary>
	public void ShowButtons()
	{
		if(currentPage == 1)
		{
			previousButton.interactable = false;
		}
		else
		{
			previousButton.interactable = true;
		}
		
		if(currentPage == pageCount)
		{
			nextButton.interactable = false;
		}
		else
		{
			nextButton.interactable = true;
		}
	}

	/// <summary>
	/// No bounds check is done here; the range is kept only by the buttons' interactable state.
	/// </summary>
	public void PreviousButton()
	{
		currentPage--;
		ShowPage();
	}

	public void NextButton()
	{
		currentPage++;
		ShowPage();
	}

	public void OkButton()
	{
		gameObject.SetActive(false);
		missionControl.GetComponent<MissionControl>().NextTurn();
	}

}
