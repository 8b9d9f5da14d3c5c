using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs the logistics phase for the side whose turn it is. It resupplies and rests units, then
/// pages a report with one page per player HQ.
/// </summary>
public class LogisticsWindow : MonoBehaviour {

	public GameObject missionControl;
	public GameObject unitControl;
	public GameObject setSplash;
	public GameObject setLogistics;
	
	public GUITexture logisticsWindow;
	public GUITexture okButton;
	public GUITexture lastButton;
	public GUITexture nextButton;
	public GUIText dateTimeText;
	public GUIText windowHeader;
	public GUIText divisionalHQTitle;
	public GUIText unitHealthTitle;
	public GUIText unitNameTitle;
	public GUIText unitStatusTitle;
	public GUIText unitSupplyTitle;
	public GUIText unitMoraleTitle;
	public GUIText unitStrengthTitle;
	
	public GUIText[] divisionalHQ;
	public GUIText[] unitHealth;
	public GUIText[] unitName;
	public GUIText[] unitStatus;
	public GUIText[] unitSupply;
	public GUIText[] unitMorale;
	public GUIText[] unitStrength;
	public GUITexture[] unitIcon;
	public GUITexture[] unitHealthIcon;
	public GUITexture[] unitMoraleIcon;
	public GUITexture[] unitSupplyIcon;
	
	public Texture upArrow;
    public Texture downArrow;

	private List<GameObject> unitList = new List<GameObject>();
	private List<GameObject> hqList = new List<GameObject>();
	/// <summary>
	/// Counts from 1 and goes up to pageCount. EnableLogistics uses it to decide whether to show
	/// the last and next buttons.
	/// </summary>
	public int pageNumber = 1;
	private int pageCount = 0;
	
	public bool logisticsReport = true;
	
	void Start () {
		divisionalHQTitle.text = "";
		unitHealthTitle.text = "Health";
		unitNameTitle.text = "Name";
		unitStatusTitle.text = "Status";
		unitSupplyTitle.text = "Supply";
		unitMoraleTitle.text = "Morale";
		unitStrengthTitle.text = "Str.";
	}
	
	/// <summary>
	/// Collects the player's units and HQs, then starts the calculation coroutine. pageCount ends
	/// up equal to the number of player HQs, so a side with no HQ has zero pages.
	/// </summary>
	public void DisplayLogistics(bool cpuTurn) {
		var hqUnitType = missionControl.GetComponent<MissionControl>().hqUnitType;	// Set the headquarters unit type to look for
		missionControl.GetComponent<MissionControl>().mapEnabled = false;			// Disable map selections
					
		unitList.Clear();	// Clear the list of all units
		hqList.Clear();		// Clear the list of HQs
		pageNumber = 1;		// Set the starting page number
		pageCount = 0;		// Set the end count
			
		dateTimeText.text = missionControl.GetComponent<MissionControl>().dateTimeText.text;
			
		// Reads everyUnit rather than allUnits, so the report can also list units that are
		// undeployed or destroyed.
		foreach (GameObject refUnit in unitControl.GetComponent<UnitControl>().everyUnit) {		// Go through all the units
			if(refUnit.GetComponent<Infantry>().PlayerUnit()) {
				unitList.Add(refUnit);														// Add this unit to the list
				if(refUnit.GetComponent<Infantry>().unitType == hqUnitType) { 				// If this unit is a hq unit
					hqList.Add(refUnit);														// Add it to the hq list
					pageCount++;																// Increment the page count
	            }
	        }
	    }	
		StartCoroutine(CalculateLogistics(cpuTurn));
		return;
    }
	
	/// <summary>
	/// Draws the current page: the HQ whose position in hqList equals pageNumber, plus the units
	/// directly attached to it. If pageNumber is larger than the HQ count, refHQUnit stays null and
	/// building the header fails.
	/// </summary>
	public void ShowLogistics() {								// Function to display the details
		DisableLogistics();										// Make sure all values are reset to zero
		missionControl.GetComponent<MissionControl>().mapEnabled = false;			// The window stays open, so map selections stay off
		EnableLogistics();										// Enable the display components
		var hqNumber = 1;
		GameObject refHQUnit = null;
		
		foreach (GameObject refUnit in hqList) {				// Go through the HQ list of units until you find the current
			if(hqNumber == pageNumber) {							// If on the current unit in the list
				refHQUnit = refUnit;								// And get the players hq unit
			}
			hqNumber++;
		}
			
		if(missionControl.GetComponent<MissionControl>().alliedTurn) {	
			windowHeader.text ="Allied Logistics Phase (" + refHQUnit.GetComponent<Infantry>().unitName1 + ")";
		} else {
			windowHeader.text ="Axis Logistics Phase (" + refHQUnit.GetComponent<Infantry>().unitName1 + ")";
		}
			
		int i = 0;
		// Row index i goes up only for listed units, so the row arrays must be at least as long as
		// the largest HQ group, or the indexing throws.
		foreach (GameObject refUnit in unitList) {			//	Go through all the units
			if(refUnit == refHQUnit || refUnit.GetComponent<Infantry>().hq == refHQUnit) {			// If this unit is one of the attached units
				string displayName = refUnit.GetComponent<Infantry>().unitName1 + " " + refUnit.GetComponent<Infantry>().unitName2;
					
				if(refUnit == refHQUnit) {
					divisionalHQ[i].text = displayName;
					divisionalHQ[i].GetComponent<GUIText>().enabled = true;
				} else {
					unitName[i].text = displayName;
					unitName[i].GetComponent<GUIText>().enabled = true;
				}
					
				// Status 0 means not yet deployed and 2 means destroyed, and any value above 90 is
				// also shown as destroyed. Status 1 is the deployed state checked below.
				if(refUnit.GetComponent<Infantry>().unitStatus == 0){
					unitStatus[i].text = "Due " + refUnit.GetComponent<Infantry>().dropDay.ToString() + "/9";						
		        } else if(refUnit.GetComponent<Infantry>().unitStatus == 2 || refUnit.GetComponent<Infantry>().unitStatus > 90){
					unitStatus[i].text = "Destroyed";
				} else if(refUnit.GetComponent<Infantry>().dugIn){
					unitStatus[i].text = "Dug In";
				} else if(refUnit.GetComponent<Infantry>().defending){
					unitStatus[i].text = "Defending";
				} else if(refUnit.GetComponent<Infantry>().resting){
					unitStatus[i].text = "Resting";
				} else {
					unitStatus[i].text = "Active";
		        }
				unitStatus[i].GetComponent<GUIText>().enabled = true;
		            
				if(refUnit.GetComponent<Infantry>().unitStatus == 1){	// Don't display logistc elements for units not deployed
					unitHealth[i].text = refUnit.GetComponent<Infantry>().effectiveness.ToString();
		            unitHealth[i].GetComponent<GUIText>().enabled = true;
		            	
					unitSupply[i].text = refUnit.GetComponent<Infantry>().supply.ToString();
		            unitSupply[i].GetComponent<GUIText>().enabled = true;
		            	
		            unitMorale[i].text = refUnit.GetComponent<Infantry>().morale.ToString();
		            unitMorale[i].GetComponent<GUIText>().enabled = true;
		            	
					unitStrength[i].text = refUnit.GetComponent<Infantry>().strength.ToString() + ":" + refUnit.GetComponent<Infantry>().defence.ToString();
		           	unitStrength[i].GetComponent<GUIText>().enabled = true;
		            
		            unitIcon[i].GetComponent<GUITexture>().texture = refUnit.GetComponent<Infantry>().GetComponent<Renderer>().material.mainTexture;	// Set the image for the unit
		            unitIcon[i].GetComponent<GUITexture>().enabled = true;
		            	
		            // An arrow shows only when the value changed. Equal values leave the icon
		            // hidden, as DisableLogistics left it.
		            if(refUnit.GetComponent<Infantry>().effectiveness > refUnit.GetComponent<Infantry>().oldHealth) {	// If units healths have gone up or down shown that in the gui
		            	unitHealthIcon[i].GetComponent<GUITexture>().texture = upArrow;
		            	unitHealthIcon[i].GetComponent<GUITexture>().enabled = true;
		            }
		            if(refUnit.GetComponent<Infantry>().effectiveness < refUnit.GetComponent<Infantry>().oldHealth) {
		            	unitHealthIcon[i].GetComponent<GUITexture>().texture = downArrow;
		            	unitHealthIcon[i].GetComponent<GUITexture>().enabled = true;
		            }
		            if(refUnit.GetComponent<Infantry>().morale > refUnit.GetComponent<Infantry>().oldMorale) {
		            	unitMoraleIcon[i].GetComponent<GUITexture>().texture = upArrow;
		            	unitMoraleIcon[i].GetComponent<GUITexture>().enabled = true;
		            }
		            if(refUnit.GetComponent<Infantry>().morale < refUnit.GetComponent<Infantry>().oldMorale) {
		            	unitMoraleIcon[i].GetComponent<GUITexture>().texture = downArrow;
		            	unitMoraleIcon[i].GetComponent<GUITexture>().enabled = true;
		            }
		            if(refUnit.GetComponent<Infantry>().supply > refUnit.GetComponent<Infantry>().oldSupply) {
		            	unitSupplyIcon[i].GetComponent<GUITexture>().texture = upArrow;
		            	unitSupplyIcon[i].GetComponent<GUITexture>().enabled = true;
		            }
		            if(refUnit.GetComponent<Infantry>().supply < refUnit.GetComponent<Infantry>().oldSupply) {
		            	unitSupplyIcon[i].GetComponent<GUITexture>().texture = downArrow;
		            	unitSupplyIcon[i].GetComponent<GUITexture>().enabled = true;
		            }
				}
				i++;
			}
		}
	}
	
	/// <summary>
	/// Resupplies units from their HQs, runs rest recovery, then either shows the report or ends
	/// the CPU turn. Each unit waits a frame's worth of time so the progress bar can redraw.
	/// </summary>
	IEnumerator CalculateLogistics(bool cpuTurn) {			// Function to calculate supply and recovery							
		var totalCount = 0;			// Reset count of units to be processed
		foreach (GameObject supplyUnit in unitList) {			// Go through the all units in the unit list	
			supplyUnit.GetComponent<Infantry>().turnSupplyDelta = 0;
			supplyUnit.GetComponent<Infantry>().turnMoraleDelta = 0;
			totalCount++;		// Get the number of units to be supplied
		}
		
		setSplash.GetComponent<SetSplash>().splashTitle.text = "Calculating Logistics"; // Initialise the splash screen to display the progress bar
		setSplash.GetComponent<SetSplash>().splashSlider.minValue = 0;
		setSplash.GetComponent<SetSplash>().splashSlider.maxValue = totalCount;
		setSplash.SetActive(true);
			
		// Must run after the deltas are reset and before the unit loop, because every sector's
		// batHQ and divHQ lists are read below.
		missionControl.GetComponent<Logistics>().SectorSupply();	// Create the supply map
			
		int unitsDone = 0;		// Total of units processed
		foreach (GameObject supplyUnit in unitList) {			// Go through the all units in the unit list
			// Only deployed units with an HQ and a nonzero turnSupply draw supply. Units that are
			// not deployed still get the morale and clamp steps below.
			if(supplyUnit.GetComponent<Infantry>().hq != null && supplyUnit.GetComponent<Infantry>().turnSupply > 0 && supplyUnit.GetComponent<Infantry>().unitStatus == 1) {	// Wait until all logistics calculations done before executing logistc fetch commands
				GameObject supplySector = supplyUnit.GetComponent<Infantry>().sector1;		// Get the sector that the unit is in						
				GameObject batHQ = supplyUnit.GetComponent<Infantry>().hq;	// Get the battalion HQ for this unit
				GameObject divHQ = batHQ.GetComponent<Infantry>().hq;		// Get the divisional HQ this unit
					
				// When the assigned HQ has no superior, it is treated as the divisional source and
				// there is no battalion source.
				if(batHQ.GetComponent<Infantry>().hq == null) {		// if no battalion HQ is assigned to this unit and it was an error in setup the game considers the
					divHQ = batHQ;									// assigned HQ here to be a division rather than a regiment
					batHQ = null;
				}

				GameObject pickedHQ = null;
				// The battalion HQ is tried first, and the divisional HQ only if no battalion HQ
				// covering this sector has supply. An HQ with supply 0 is skipped.
				foreach(GameObject batSupHQ in supplySector.GetComponent<Sector>().batHQ) {		// Go through the battalion HQs for the sector the unit is in
					if(batSupHQ == batHQ && batSupHQ.GetComponent<Infantry>().supply > 0) {							// If the battalion HQ shown in the sector is the one the unit is assigned
																						// and this HQ has supplies then pick this one	
					 pickedHQ = batSupHQ;		
					}
				}
					
				if(pickedHQ == null) {
					foreach(GameObject divSupHQ in supplySector.GetComponent<Sector>().divHQ) {	// Go through the divisonal HQ HQs for the sector the unit is in						
						if(divSupHQ == divHQ && divSupHQ.GetComponent<Infantry>().supply > 0) {										// If the divisonal HQ shown in the sector is the one the unit is assigned
																						// and this HQ has supplies then pick this one
						pickedHQ = divSupHQ;
						}
					}
				}
	
				if(pickedHQ != null) {		
					if(supplyUnit.GetComponent<Infantry>().supply < supplyUnit.GetComponent<Infantry>().maxSupply) {			// If the unit is below its maximum supply
						var supplyFetch = supplyUnit.GetComponent<Infantry>().turnSupply;
						// The fetch is cut to 1 only when it was 2. Larger turnSupply values pass
						// through uncapped.
						if(supplyFetch == 2 && !pickedHQ.GetComponent<Infantry>().infiniteSupply && pickedHQ.GetComponent<Infantry>().supply == 1) {	// If this HQ doesn't have infinite supply and has only 1 supply left
							supplyFetch = 1;															// then just allow it to have one at this time
						}	
						// Example: maxSupply 6 and supply 5 give a fetch of 1, so the unit ends at
						// 6 rather than 7.
						if(supplyFetch == 2 && supplyUnit.GetComponent<Infantry>().supply == (supplyUnit.GetComponent<Infantry>().maxSupply-1)) {	// If the fetch will take the unit over the limit
							supplyFetch = 1;															// then just allow it to have one at this time
						}
							supplyUnit.GetComponent<Infantry>().supply += supplyFetch;									// Increase the units supplies
							supplyUnit.GetComponent<Infantry>().turnSupplyDelta += supplyFetch;
						// Infinite-supply axis divisional HQs are never drained, but their
						// turnSupplyDelta still records the amount handed out.
						if((pickedHQ.GetComponent<Infantry>().allied && !pickedHQ.GetComponent<Infantry>().infiniteSupply) || pickedHQ.GetComponent<Infantry>().hq != null) {	// If this HQ is an allied HQ or a battalion HQ (they have limited supplies)
							pickedHQ.GetComponent<Infantry>().supply -= supplyFetch;							// Decrease HQ supply
						}
						pickedHQ.GetComponent<Infantry>().turnSupplyDelta -= supplyFetch;
					}	
					if(supplyUnit.GetComponent<Infantry>().resting) {
						Debug.Log("Checking " + supplyUnit + " for recovery rate");
					}
					// Recovery only runs for units that got supply this turn. Adding 33 three
					// times reaches 99, so one health point comes back every three resting turns,
					// up to 7.
					if(supplyUnit.GetComponent<Infantry>().resting && supplyUnit.GetComponent<Infantry>().effectiveness < 7) {	// WHen resting increment units recovery percent
						Debug.Log("Unit " + supplyUnit + " recovering");
						supplyUnit.GetComponent<Infantry>().unitRecover += 33;
					    if(supplyUnit.GetComponent<Infantry>().unitRecover >= 99){		// Give the unit an extra health point when it gets to 100 percent
							supplyUnit.GetComponent<Infantry>().effectiveness++;
							if(supplyUnit.GetComponent<Infantry>().allied) {
								missionControl.GetComponent<GameStats>().alliedHealthRecovered++;
							} else {
								missionControl.GetComponent<GameStats>().axisHealthRecovered++;
							}					
							// healthDisplay is indexed by effectiveness, so it needs an entry for
							// every value up to 7.
							supplyUnit.GetComponent<Infantry>().unitHealthIndicator.GetComponent<Renderer>().material.mainTexture = supplyUnit.GetComponent<Infantry>().unitHealthIndicator.GetComponent<HealthIndicators>().healthDisplay[supplyUnit.GetComponent<Infantry>().effectiveness];	// Change the health display image for the new health
					        supplyUnit.GetComponent<Infantry>().unitRecover = 0;		// reset recovery percent
				        }
			        }
		        }
			}
			// Morale recovery needs no supply source. Each turn a resting unit gains 1 morale, up
			// to 7.
			if(supplyUnit.GetComponent<Infantry>().resting && supplyUnit.GetComponent<Infantry>().morale < 7) {		// Units will recover their morale while resting
				supplyUnit.GetComponent<Infantry>().morale++;
				supplyUnit.GetComponent<Infantry>().turnMoraleDelta++;
			}
			if(supplyUnit.GetComponent<Infantry>().supply < 0) {									// Set supplies to zero if somehow a unit is allowed to drop below 0
				supplyUnit.GetComponent<Infantry>().supply = 0;
			}
			unitsDone++;													// Increment the number of units processed
			setSplash.GetComponent<SetSplash>().splashSlider.value = unitsDone;	// Display the progress bar
			yield return new WaitForSeconds(0.01f);
        }
			
		yield return new WaitForSeconds(0.1f);
		setSplash.SetActive(false);										// Turn off splash

		// After a human turn the report is shown through SetLogistics. After a CPU turn play moves
		// straight to the next turn and map input is turned back on.
		if(!cpuTurn) {
			setLogistics.SetActive(true);										// Display the logistics screen
			setLogistics.GetComponent<SetLogistics>().DisplayLogistics();
		}else{
			cpuTurn = false;
			missionControl.GetComponent<MissionControl>().NextTurn();
			missionControl.GetComponent<MissionControl>().mapEnabled = true;
		}
	}
			
	/// <summary>
	/// Hides every window element and turns map input back on, so it is also how the window is
	/// closed.
	/// </summary>
	public void DisableLogistics() {				// Function to turn off all gui components
		logisticsWindow.GetComponent<GUITexture>().enabled = false;
		okButton.GetComponent<GUITexture>().enabled = false;
		divisionalHQTitle.GetComponent<GUIText>().enabled = false;
		unitHealthTitle.GetComponent<GUIText>().enabled = false;
		unitNameTitle.GetComponent<GUIText>().enabled = false;
		unitStatusTitle.GetComponent<GUIText>().enabled = false;
		unitSupplyTitle.GetComponent<GUIText>().enabled = false;
		unitMoraleTitle.GetComponent<GUIText>().enabled = false;
		unitStrengthTitle.GetComponent<GUIText>().enabled = false;
			
		dateTimeText.GetComponent<GUIText>().enabled = false;
		windowHeader.GetComponent<GUIText>().enabled = false;
		lastButton.GetComponent<GUITexture>().enabled = false;
		nextButton.GetComponent<GUITexture>().enabled = false;
	
		foreach (GUIText text in divisionalHQ) {
			text.GetComponent<GUIText>().enabled = false;
	    }
		foreach (GUIText text in unitHealth) {
			text.GetComponent<GUIText>().enabled = false;
	    }
		foreach (GUIText text in unitName) {
			text.GetComponent<GUIText>().enabled = false;
	    }
		foreach (GUIText text in unitStatus) {
			text.GetComponent<GUIText>().enabled = false;
	    }
		foreach (GUIText text in unitSupply) {
			text.GetComponent<GUIText>().enabled = false;
	    }
		foreach (GUIText text in unitMorale) {
			text.GetComponent<GUIText>().enabled = false;
	    }
		foreach (GUIText text in unitStrength) {
			text.GetComponent<GUIText>().enabled = false;
	    }
		foreach (GUITexture icon in unitIcon) {
			icon.GetComponent<GUITexture>().enabled = false;
	    }
		foreach (GUITexture icon in unitHealthIcon) {
			icon.GetComponent<GUITexture>().enabled = false;
	    }
		foreach (GUITexture icon in unitMoraleIcon) {
			icon.GetComponent<GUITexture>().enabled = false;
	    }
		foreach (GUITexture icon in unitSupplyIcon) {
			icon.GetComponent<GUITexture>().enabled = false;
	    }
		missionControl.GetComponent<MissionControl>().mapEnabled = true;
    }
	
	void EnableLogistics () {				// Function to turn on all gui components which have units attached
		logisticsWindow.GetComponent<GUITexture>().enabled = true;
		okButton.GetComponent<GUITexture>().enabled = true;
		divisionalHQTitle.GetComponent<GUIText>().enabled = true;
		unitHealthTitle.GetComponent<GUIText>().enabled = true;
		unitNameTitle.GetComponent<GUIText>().enabled = true;
		unitStatusTitle.GetComponent<GUIText>().enabled = true;
		unitSupplyTitle.GetComponent<GUIText>().enabled = true;
		unitMoraleTitle.GetComponent<GUIText>().enabled = true;
		unitStrengthTitle.GetComponent<GUIText>().enabled = true;
		dateTimeText.GetComponent<GUIText>().enabled = true;
		windowHeader.GetComponent<GUIText>().enabled = true;
		
		if(pageNumber != 1) {
		  lastButton.GetComponent<GUITexture>().enabled = true;
		}
		if(pageNumber < pageCount) {
		  nextButton.GetComponent<GUITexture>().enabled = true;
		}
    }
}
