/*
 * Fills a unit detail panel from the selected unit's Infantry component and the UnitDetails on
 * that unit's unitType object, and lets the player set the unit's per-turn supply. LoadDetails
 * disables the map and remembers the unit; the pressZero, pressOne and pressTwo handlers then
 * write turnSupply to that remembered unit. PressOK hides the panel, re-enables the map and
 * redraws the command bar buttons. Enemy units have their supply, morale and regroup values
 * masked.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetUnitInfo : MonoBehaviour {
	
	public GameObject missionControl;
	public GameObject commandBar;
	
	public Image unitSprite;
	public Image unitFlag;
	public Text unitName;
	public Text attackStrength;
	public Text defenseStrength;
	public Text movement;
	public Text movementLeft;
	public Text hq;
	public Text supply;
	public Text health;
	public Text morale;
	public Text attackRange;
	public Text regroupPerc;
	
	public Text movementRoad;
	public Text movementField;
	public Text movementTown;
	public Text movementWoodland;
	public Text movementMarshland;
	public Text movementRiver;
	public Text movementFerry;
	
	public Text attackRoad;
	public Text attackField;
	public Text attackTown;
	public Text attackWoodland;
	public Text attackMarshland;
	public Text attackRiver;
	public Text attackFerry;
	
	public Text defendRoad;
	public Text defendField;
	public Text defendTown;
	public Text defendWoodland;
	public Text defendMarshland;
	public Text defendRiver;
	public Text defendFerry;
	
	public Text attackHQ;
	public Text attackInfantry;
	public Text attackEngineer;
	public Text attackRecon;
	public Text attackTank;
	public Text attackAntiTank;
	public Text attackArtillery;
	
	public Text defendHQ;
	public Text defendInfantry;
	public Text defendEngineer;
	public Text defendRecon;
	public Text defendTank;
	public Text defendAntiTank;
	public Text defendArtillery;
	
	/// <summary>
	/// Exactly one of these is switched on by LoadDetails when turnSupply is 0, 1 or 2; for any
	/// other value all three stay off.
	/// </summary>
	public Toggle supplyZero;
	public Toggle supplyOne;
	public Toggle supplyTwo;	
	
	public Sprite axisFlag;
	public Sprite alliedFlag;
	
	/// <summary>
	/// Unit type objects that getDefendVal matches by reference to pick which modifier to read.
	/// </summary>
	public GameObject engineerUnitType;
	public GameObject heavyArtilleryUnitType;
	public GameObject hqUnitType;
	public GameObject infantryUnitType;
	public GameObject lightArtilleryUnitType;
	public GameObject reconnaisanceUnitType;
	public GameObject tankUnitType;
	
	public GameObject supplyPriority;
	
	/// <summary>
	/// Unit last passed to LoadDetails; stays null until then, so the supply handlers do nothing
	/// before the first load.
	/// </summary>
	private GameObject selectedUnit;
	
	/// <summary>
	/// Undoes LoadDetails' map disable and flags downOnUnitInfo on MissionControl.
	/// </summary>
	public void PressOK(){
		this.gameObject.SetActive(false);
		commandBar.GetComponent<SetCommandBar>().pointerIn=false;
		missionControl.GetComponent<MissionControl>().downOnUnitInfo=true;
		missionControl.GetComponent<MissionControl>().mapEnabled=true;
		commandBar.GetComponent<SetCommandBar>().DisplayButtons();
	}
	
	/// <summary>
	/// Assumes the unit has an Infantry component whose unitType carries UnitDetails; the values
	/// are copied into the texts once and do not follow later changes.
	/// </summary>
	public void LoadDetails(GameObject _unit){
		missionControl.GetComponent<MissionControl>().mapEnabled=false;
		unitSprite.sprite = _unit.GetComponent<Infantry>().unitSprite;
		if(_unit.GetComponent<Infantry>().allied==true){
			unitFlag.sprite= alliedFlag;
		}else{
			unitFlag.sprite= axisFlag;
		}
		unitName.text = _unit.GetComponent<Infantry>().unitName1;
		attackStrength.text = _unit.GetComponent<Infantry>().strength.ToString();
		defenseStrength.text = _unit.GetComponent<Infantry>().defence.ToString();
		movement.text = _unit.GetComponent<Infantry>().movement.ToString();
		movementLeft.text = _unit.GetComponent<Infantry>().movement_left.ToString();	
		// A unit without an hq shows an empty field instead of a name.
		if(_unit.GetComponent<Infantry>().hq!=null){
			hq.text = _unit.GetComponent<Infantry>().hq.GetComponent<Infantry>().unitName1;		
		}
		else{
			hq.text = string.Empty;
		}
		supply.text = _unit.GetComponent<Infantry>().supply.ToString();
		health.text = _unit.GetComponent<Infantry>().effectiveness.ToString();
		morale.text = _unit.GetComponent<Infantry>().morale.ToString();
		attackRange.text = _unit.GetComponent<Infantry>().range.ToString();
		regroupPerc.text = _unit.GetComponent<Infantry>().unitRecover.ToString();
		
		
		movementRoad.text = _unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().roadMovement.ToString();			
		movementField.text = _unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().fieldMovement.ToString();					
		movementTown.text = _unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().townMovement.ToString();						
		movementWoodland.text = _unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().woodMovement.ToString();			
		movementMarshland.text = _unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().marshMovement.ToString();					
		// A movement value of 99999 is displayed as "N/A" for marsh, river and ferry; road, field,
		// town and woodland are shown as raw numbers.
		if(movementMarshland.text=="99999"){
			movementMarshland.text="N/A";
		}
		movementRiver.text = _unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().riverMovement.ToString();		
		if(movementRiver.text=="99999"){
			movementRiver.text="N/A";
		}	
		movementFerry.text = _unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().ferryMovement.ToString();
		if(movementFerry.text=="99999"){
			movementFerry.text="N/A";
		}	
		
		attackRoad.text = _unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().attackRoad.ToString();			
		attackField.text = _unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().attackField.ToString();					
		attackTown.text = _unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().attackTown.ToString();						
		attackWoodland.text = _unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().attackWood.ToString();			
		attackMarshland.text = _unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().attackMarsh.ToString();					
		attackRiver.text = _unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().attackRiver.ToString();				
		attackFerry.text = _unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().attackFerry.ToString();
		
		defendRoad.text = _unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().defendRoad.ToString();			
		defendField.text = _unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().defendField.ToString();					
		defendTown.text = _unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().defendTown.ToString();						
		defendWoodland.text = _unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().defendWood.ToString();			
		defendMarshland.text = _unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().defendMarsh.ToString();					
		defendRiver.text = _unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().defendRiver.ToString();				
		defendFerry.text = _unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().defendFerry.ToString();				

		attackHQ.text = _unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().vsHQ.ToString();	
		attackInfantry.text = _unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().vsInfantry.ToString();	
		attackEngineer.text = _unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().vsRecon.ToString();	
		attackRecon.text = _unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().vsRecon.ToString();	
		attackTank.text = _unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().vsTank.ToString();	
		attackAntiTank.text = _unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().vsLightArt.ToString();	
		attackArtillery.text = _unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().vsHeavyArt.ToString();	
		
		
		// Each defend row shows the negated modifier of this unit's own type against the row's
		// type; see getDefendVal.
		GameObject unitType;
		unitType = _unit.GetComponent<Infantry>().unitType;
		
		defendHQ.text = getDefendVal(unitType,hqUnitType);		
		defendInfantry.text = getDefendVal(unitType,infantryUnitType);		
		defendEngineer.text = getDefendVal(unitType,engineerUnitType);		
		defendRecon.text = getDefendVal(unitType,reconnaisanceUnitType);		
		defendTank.text = getDefendVal(unitType,tankUnitType);		
		defendAntiTank.text = getDefendVal(unitType,lightArtilleryUnitType);		
		defendArtillery.text = getDefendVal(unitType,heavyArtilleryUnitType);		
		
		// All three are cleared first so that a toggle left on from a previously shown unit does
		// not stay on.
		supplyZero.isOn = false;
		supplyOne.isOn = false;
		supplyTwo.isOn = false;
		
		
		selectedUnit=_unit;
		if(_unit.GetComponent<Infantry>().turnSupply==0){
			supplyZero.isOn = true;
		}
		if(_unit.GetComponent<Infantry>().turnSupply==1){
			supplyOne.isOn = true;
		}		
		if(_unit.GetComponent<Infantry>().turnSupply==2){
			supplyTwo.isOn = true;
		}
		
		// Runs after every text is filled, so it overwrites the already written supply, morale and
		// regroup values with "??" when the unit is not on the side whose turn it is, and hides
		// the supply priority controls.
		if(_unit.GetComponent<Infantry>().allied!=missionControl.GetComponent<MissionControl>().alliedTurn){
			supplyPriority.SetActive(false);
			supply.text = "??";
			morale.text = "??";
			regroupPerc.text = "??";
		}else{
			supplyPriority.SetActive(true);
		}
	}
	
	/// <summary>
	/// Picks the vs-modifier of aUnitType for the category bUnitType matches by reference, negates
	/// it and formats it with a sign. For example vsTank 2 gives "-2", vsTank -3 gives "+3", and 0
	/// gives "-". If bUnitType matches none of the type fields, modVal stays 0 and the result is
	/// "-".
	/// </summary>
	string getDefendVal(GameObject aUnitType, GameObject bUnitType){
		
		int modVal=0;
		if(bUnitType==engineerUnitType){
			modVal=aUnitType.GetComponent<UnitDetails>().vsRecon;
		}
		if(bUnitType==heavyArtilleryUnitType){
			modVal=aUnitType.GetComponent<UnitDetails>().vsHeavyArt;
		}
		if(bUnitType==hqUnitType){
			modVal=aUnitType.GetComponent<UnitDetails>().vsHQ;
		}
		if(bUnitType==infantryUnitType){
			modVal=aUnitType.GetComponent<UnitDetails>().vsInfantry;
		}
		if(bUnitType==lightArtilleryUnitType){
			modVal=aUnitType.GetComponent<UnitDetails>().vsLightArt;
		}
		if(bUnitType==reconnaisanceUnitType){
			modVal=aUnitType.GetComponent<UnitDetails>().vsRecon;
		}
		if(bUnitType==tankUnitType){
			modVal=aUnitType.GetComponent<UnitDetails>().vsTank;			
		}
		modVal = -modVal;
		string result;
		if(modVal>0){
			result = "+" + modVal.ToString();
		}else if(modVal==0){
			result = "-";
		}
		else{
			result = modVal.ToString();
		}
		return result;
	}
	
	/// <summary>
	/// These three handlers set the remembered unit's supply choice to 0, 1 or 2 and do nothing
	/// when no unit has been loaded.
	/// </summary>
	public void pressZero(){
		if(selectedUnit==null){
			return;
		}
		selectedUnit.GetComponent<Infantry>().turnSupply=0;
	}
	
	public void pressOne(){
		if(selectedUnit==null){
			return;
		}
		selectedUnit.GetComponent<Infantry>().turnSupply=1;
	}
	
	public void pressTwo(){
		if(selectedUnit==null){
			return;
		}
		selectedUnit.GetComponent<Infantry>().turnSupply=2;
	}
	
}
