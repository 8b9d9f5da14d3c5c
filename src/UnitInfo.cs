/*
 * Fills and shows, or hides again, a unit information panel made of many separate Unity GUIText
 * and GUITexture objects. DisplayWindow reads the chosen unit's Infantry component and the
 * UnitDetails on its unit type object, writes formatted values into the labels, enables the
 * panel's elements and turns map input off through MissionControl. DisableWindow hides the same
 * elements and turns map input back on, so the two calls are meant to alternate. Combat figures
 * are shown as signed text by numToText, and the defence column is built by getDefendVal, which
 * reads another unit type's modifier against this unit's type and flips its sign.
 */
using UnityEngine;
using System.Security.Cryptography;

public class UnitInfo : MonoBehaviour
{


	// The unit Info window is shown when unit info button is pressed.  This
	// class continues to manage the window until it is disabled again.

	public GameObject missionControl;

	/// <summary>
	/// Unit type objects, one per kind. getDefendVal compares a unit's unitType against these by
	/// reference to choose which vs modifier to read, and DisplayWindow passes each one in as the
	/// opposing type when filling the defence column. A unit whose type is none of these seven
	/// objects gets 0, shown as a dash, in every defence cell.
	/// </summary>
	public GameObject engineerUnitType;
	public GameObject heavyArtilleryUnitType;	
	public GameObject hqUnitType;
	public GameObject infantryUnitType;
	public GameObject lightArtilleryUnitType;
	public GameObject reconnaisanceUnitType;
	public GameObject tankUnitType;


	/// <summary>
	/// Slots for the combat adjustment lines, filled in order from index 0 with one line per active
	/// condition. Up to six conditions can be listed at once, so the array needs at least as many
	/// entries as can be active together, or the indexing in DisplayWindow throws
	/// IndexOutOfRangeException.
	/// </summary>
	public GUIText[] combatAdjText;
	public GUIText combatAdjustmentsText;
	public GUIText combatAttackHeader;
	public GUIText combatDefenceHeader;
	public GUIText combatEngineer;
	public GUIText combatEngineerAttackVal;
	public GUIText combatEngineerDefendVal;
	public GUIText combatHeader;
	public GUIText combatHeavyArtAttackVal;
	public GUIText combatHeavyArtDefendVal;
	public GUIText combatHeavyArtiller;
	public GUIText combatHQ;
	public GUIText combatHQAttackVal;
	public GUIText combatHQDefendVal;
	public GUIText combatInfantry;
	public GUIText combatInfantryAttackVal;
	public GUIText combatInfantryDefendVal;
	public GUIText combatLightArtillery;
	public GUIText combatLightArtAttackVal;
	public GUIText combatLightArtDefendVal;
	public GUIText combatRecon;
	public GUIText combatReconAttackVal;
	public GUIText combatReconDefendVal;
	public GUIText combatTank;
	public GUIText combatTankAttackVal;
	public GUIText combatTankDefendVal;

	public GUIText terrainModTitle;
	public GUIText terrainText;
	public GUIText terrainAttackText;
	public GUIText terrainAttackRoadVal;
	public GUIText terrainAttackFieldVal;	
	public GUIText terrainAttackTownVal;
	public GUIText terrainAttackWoodVal;
	public GUIText terrainAttackMarshVal;
	public GUIText terrainAttackRiverVal;
	public GUIText terrainAttackFerryVal;
	public GUIText terrainDefenceRoadVal;
	public GUIText terrainDefenceFieldVal;	
	public GUIText terrainDefenceTownVal;
	public GUIText terrainDefenceWoodVal;
	public GUIText terrainDefenceMarshVal;
	public GUIText terrainDefenceRiverVal;
	public GUIText terrainDefenceFerryVal;
	/// <summary>
	/// Movement cost labels, filled from the unit type's per-terrain movement fields.
	/// </summary>
	public GUIText movementCostText;
	public GUIText movementFerry;
	public GUIText movementFerryValue;
	public GUIText movementField;
	public GUIText movementFieldValue;
	public GUIText movementMarsh;
	public GUIText movementMarshValue;
	public GUIText movementRiver;
	public GUIText movementRiverValue;
	public GUIText movementRoad;
	public GUIText movementRoadValue;
	public GUIText movementTown;
	public GUIText movementTownValue;
	public GUIText movementWoods;
	public GUIText movementWoodsValue;
	
	public GUITexture okButton;

	/// <summary>
	/// These per-unit labels are rewritten each time DisplayWindow runs. The morale, regroup and
	/// supply values can show ?? instead when the unit's side is not the side taking its turn.
	/// </summary>
	public GUIText unitCombatRangeText;
	public GUIText unitCombatRangeValue;
	public GUIText unitDefenceText;
	public GUIText unitDefenceValue;
	public GUIText unitEffectivenessText;
	public GUIText unitEffectivenessValue;
	public GUIText unitHqName;
	public GUITexture unitIcon;
	public GUIText unitMoraleText;
	public GUIText unitMoraleValue;
	public GUIText unitMovementLeftText;
	public GUIText unitMovementLeftValue;
	public GUIText unitMovementText;
	public GUIText unitMovementValue;
	public GUIText unitHqText;
	public GUIText unitName;
	public GUIText unitRegroupText;
	public GUIText unitRegroupValue;
	public GUIText unitStrengthText;
	public GUIText unitStrengthValue;
	public GUIText unitDefenceStrengthText;
	public GUIText unitSupplyText;
	public GUIText unitSupplyValue;
	public GUITexture unitWindow;
	public GUITexture unitFlag;

	/// <summary>
	/// DisplayWindow puts alliedFlag on unitFlag when the unit's allied field is true, and axisFlag
	/// otherwise.
	/// </summary>
	public Texture alliedFlag;
	public Texture axisFlag;
	
	/// <summary>
	/// Fills the panel from _unit and shows it. _unit must carry an Infantry component whose
	/// unitType has UnitDetails. The method reads these fresh on each call, so calling it again for
	/// another unit overwrites the labels and adjustment slots. Map input through MissionControl
	/// stays off until DisableWindow runs.
	/// </summary>
	public void DisplayWindow(GameObject _unit)
	{

		bool showHiddenValues = false;

		// showHiddenValues is true only when the unit belongs to the side whose turn it is. True
		// means the hidden values may be shown, and false means morale, regroup and supply are
		// masked.
		if (_unit.GetComponent<Infantry> ().allied == missionControl.GetComponent<MissionControl> ().alliedTurn) {
			showHiddenValues = true;
		}

		// Kept for the defence lookups. The attack column reads the same object again through
		// _unit each time.
		GameObject unitType = _unit.GetComponent<Infantry> ().unitType;
		
		// Map input stays off while the panel is open. DisableWindow is the call that turns it
		// back on, so the map stays disabled until that call runs.
		missionControl.GetComponent<MissionControl>().mapEnabled = false;

		combatAdjustmentsText.GetComponent<GUIText>().enabled = true;
		combatAttackHeader.GetComponent<GUIText>().enabled = true;
		combatDefenceHeader.GetComponent<GUIText>().enabled = true;
		combatEngineer.GetComponent<GUIText>().enabled = true;
		// Attack column: this unit type's own modifier against each target type, formatted by
		// numToText. For example, a vsTank of 2 shows as +2 and a 0 shows as a dash.
		combatEngineerAttackVal.text = numToText(_unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().vsRecon);
		combatEngineerAttackVal.GetComponent<GUIText>().enabled = true;
		// Defence column: the engineer type's modifier against this unit's type, sign-flipped by
		// getDefendVal, so an attacker modifier of 2 reads as -2 here.
		combatEngineerDefendVal.text = getDefendVal(engineerUnitType, unitType);
		combatEngineerDefendVal.GetComponent<GUIText>().enabled = true;
		combatHeader.GetComponent<GUIText>().enabled = true;
		combatHeavyArtAttackVal.text = numToText(_unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().vsHeavyArt);
		combatHeavyArtAttackVal.GetComponent<GUIText>().enabled = true;
		combatHeavyArtDefendVal.text = getDefendVal(heavyArtilleryUnitType, unitType);
		combatHeavyArtDefendVal.GetComponent<GUIText>().enabled = true;
		combatHeavyArtiller.GetComponent<GUIText>().enabled = true;
		combatHQ.GetComponent<GUIText>().enabled = true;
		combatHQAttackVal.text = numToText(_unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().vsHQ);
		combatHQAttackVal.GetComponent<GUIText>().enabled = true;
		combatHQDefendVal.text = getDefendVal(hqUnitType, unitType);
		combatHQDefendVal.GetComponent<GUIText>().enabled = true;
		combatInfantry.GetComponent<GUIText>().enabled = true;
		combatInfantryAttackVal.text = numToText(_unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().vsInfantry);
		combatInfantryAttackVal.GetComponent<GUIText>().enabled = true;
		combatInfantryDefendVal.text = getDefendVal(infantryUnitType, unitType);
		combatInfantryDefendVal.GetComponent<GUIText>().enabled = true;
		combatLightArtillery.GetComponent<GUIText>().enabled = true;
		combatLightArtAttackVal.text = numToText(_unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().vsLightArt);
		combatLightArtAttackVal.GetComponent<GUIText>().enabled = true;
		combatLightArtDefendVal.text = getDefendVal(lightArtilleryUnitType, unitType);
		combatLightArtDefendVal.GetComponent<GUIText>().enabled = true;
		combatRecon.GetComponent<GUIText>().enabled = true;
		combatReconAttackVal.text = numToText(_unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().vsRecon);
		combatReconAttackVal.GetComponent<GUIText>().enabled = true;
		combatReconDefendVal.text = getDefendVal(reconnaisanceUnitType, unitType);
		combatReconDefendVal.GetComponent<GUIText>().enabled = true;
		combatTank.GetComponent<GUIText>().enabled = true;
		combatTankAttackVal.text = numToText(_unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().vsTank);
		combatTankAttackVal.GetComponent<GUIText>().enabled = true;
		combatTankDefendVal.text = getDefendVal(tankUnitType, unitType);
		combatTankDefendVal.GetComponent<GUIText>().enabled = true;
		movementCostText.GetComponent<GUIText>().enabled = true;
		movementFerry.GetComponent<GUIText>().enabled = true;
		// Movement costs are printed with plain ToString. Unlike the combat cells, a zero shows as
		// 0 and positive numbers get no plus sign.
		movementFerryValue.text = _unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().ferryMovement.ToString();
		movementFerryValue.GetComponent<GUIText>().enabled = true;
		movementField.GetComponent<GUIText>().enabled = true;
		movementFieldValue.text = _unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().fieldMovement.ToString();
		movementFieldValue.GetComponent<GUIText>().enabled = true;
		movementMarsh.GetComponent<GUIText>().enabled = true;
		movementMarshValue.text = _unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().marshMovement.ToString();
		movementMarshValue.GetComponent<GUIText>().enabled = true;
		movementRiver.GetComponent<GUIText>().enabled = true;
		movementRiverValue.text = _unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().riverMovement.ToString();
		movementRiverValue.GetComponent<GUIText>().enabled = true;
		movementRoad.GetComponent<GUIText>().enabled = true;
		movementRoadValue.text = _unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().roadMovement.ToString();
		movementRoadValue.GetComponent<GUIText>().enabled = true;
		movementTown.GetComponent<GUIText>().enabled = true;
		movementTownValue.text = _unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().townMovement.ToString();
		movementTownValue.GetComponent<GUIText>().enabled = true;
		movementWoods.GetComponent<GUIText>().enabled = true;
		movementWoodsValue.text = _unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().woodMovement.ToString();
		movementWoodsValue.GetComponent<GUIText>().enabled = true;

		okButton.GetComponent<GUITexture>().enabled = true;
	
		unitCombatRangeText.GetComponent<GUIText>().enabled = true;
		// Unit-level figures come from the Infantry component itself, while the combat, terrain
		// and movement tables come from the shared unit type. Units of one type therefore show the
		// same tables but their own range, strength and other values.
		unitCombatRangeValue.text = _unit.GetComponent<Infantry>().range.ToString();
		unitCombatRangeValue.GetComponent<GUIText>().enabled = true;
		unitDefenceText.GetComponent<GUIText>().enabled = true;
		unitDefenceValue.text = _unit.GetComponent<Infantry>().defence.ToString();
		unitDefenceValue.GetComponent<GUIText>().enabled = true;
		unitEffectivenessText.GetComponent<GUIText>().enabled = true;
		unitEffectivenessValue.text = _unit.GetComponent<Infantry>().effectiveness.ToString();
		unitEffectivenessValue.GetComponent<GUIText>().enabled = true;
		
		// A unit with no HQ object shows N/A. Otherwise the HQ's own unitName1 is used, so the HQ
		// object must also carry an Infantry component.
		if(_unit.GetComponent<Infantry>().hq != null)
		{
			unitHqName.text = _unit.GetComponent<Infantry>().hq.GetComponent<Infantry>().unitName1;
		}
		else
		{
			unitHqName.text = "N/A";
		}
		unitHqName.GetComponent<GUIText>().enabled = true;
		// The icon reuses the main texture of the unit's renderer material, so the unit object
		// needs a Renderer.
		unitIcon.GetComponent<GUITexture>().texture = _unit.GetComponent<Renderer>().material.mainTexture;
		unitIcon.GetComponent<GUITexture>().enabled = true;
		unitMoraleText.GetComponent<GUIText>().enabled = true;
		// The real value is written first and then replaced by ?? when hidden values may not be
		// shown. Regroup and supply below follow the same pattern.
		unitMoraleValue.text = _unit.GetComponent<Infantry>().morale.ToString();
		if (!showHiddenValues) {
			unitMoraleValue.text = "??";
		}
		unitMoraleValue.GetComponent<GUIText>().enabled = true;
		unitMovementLeftText.GetComponent<GUIText>().enabled = true;
		unitMovementLeftValue.text = _unit.GetComponent<Infantry>().movement_left.ToString();
		unitMovementLeftValue.GetComponent<GUIText>().enabled = true;
		unitMovementText.GetComponent<GUIText>().enabled = true;
		unitMovementValue.text = _unit.GetComponent<Infantry>().movement.ToString();
		unitMovementValue.GetComponent<GUIText>().enabled = true;
		unitName.text = _unit.GetComponent<Infantry>().unitName1;
		unitName.GetComponent<GUIText>().enabled = true;
		unitRegroupText.GetComponent<GUIText>().enabled = true;
		unitRegroupValue.text = _unit.GetComponent<Infantry>().unitRecover.ToString();
		if (!showHiddenValues) {
			unitRegroupValue.text = "??";
		}
		unitRegroupValue.GetComponent<GUIText>().enabled = true;
		unitStrengthText.GetComponent<GUIText>().enabled = true;
		unitStrengthValue.text = _unit.GetComponent<Infantry>().strength.ToString();
		unitStrengthValue.GetComponent<GUIText>().enabled = true;
		unitSupplyText.GetComponent<GUIText>().enabled = true;
		unitSupplyValue.text = _unit.GetComponent<Infantry>().supply.ToString();
		if (!showHiddenValues) {
			unitSupplyValue.text = "??";
		}
		unitSupplyValue.GetComponent<GUIText>().enabled = true;
		unitWindow.GetComponent<GUITexture>().enabled = true;

		// All slots are blanked and enabled before the conditions are written, so lines from a
		// previously shown unit never remain. Unused slots stay enabled but empty.
		foreach (GUIText t in combatAdjText) {
			t.text = string.Empty;
			t.GetComponent<GUIText>().enabled = true;
		}

		// i is the next free slot, and each true condition takes one slot in the fixed order
		// below. For example, a unit that is defending and resting shows Defending in slot 0 and
		// Resting in slot 1.
		int i = 0;

		if(_unit.GetComponent<Infantry>().defending)
		{
			// The percentages in these labels are display text only; no calculation in this class
			// uses them.
			combatAdjText[i].text = "Defending (+25%)";
			i++;
		}

		if(_unit.GetComponent<Infantry>().dugIn)
		{
			combatAdjText[i].text = "Dug In (+15%)";
			i++;
		}

		if(_unit.GetComponent<Infantry>().artilleryStrike)
		{
			combatAdjText[i].text = "Artillery Strike (-15%)";
			i++;
		}

		if(_unit.GetComponent<Infantry>().attackedThisTurn)
		{
			combatAdjText[i].text = "Already Attacked (-15%)";
			i++;
		}

		if(_unit.GetComponent<Infantry>().resting)
		{
			combatAdjText[i].text = "Resting (-30%)";
			i++;
		}

		
		// Out of Supply is listed only when supply is exactly 0 and hidden values may be shown. An
		// enemy unit's empty supply is therefore not revealed here, in line with its supply value
		// being masked.
		if(_unit.GetComponent<Infantry>().supply == 0 && showHiddenValues)
		{
			combatAdjText[i].text = "Out of Supply (-30%)";
			i++;
		}

		terrainModTitle.GetComponent<GUIText>().enabled = true;
		terrainText.GetComponent<GUIText>().enabled = true;
		terrainAttackText.GetComponent<GUIText>().enabled = true;		
		// Terrain modifiers are cast to int before formatting. If these fields hold fractions, the
		// cast drops the fraction toward zero, so 1.7 would show as +1 and -0.4 as a dash.
		terrainAttackRoadVal.text = numToText((int)_unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().attackRoad);
		terrainAttackRoadVal.GetComponent<GUIText>().enabled = true;
		terrainAttackFieldVal.text = numToText((int)_unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().attackField);
		terrainAttackFieldVal.GetComponent<GUIText>().enabled = true;		
		terrainAttackTownVal.text = numToText((int)_unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().attackTown);
		terrainAttackTownVal.GetComponent<GUIText>().enabled = true;
		terrainAttackWoodVal.text = numToText((int)_unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().attackWood);
		terrainAttackWoodVal.GetComponent<GUIText>().enabled = true;
		terrainAttackMarshVal.text = numToText((int)_unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().attackMarsh);
		terrainAttackMarshVal.GetComponent<GUIText>().enabled = true;
		terrainAttackRiverVal.text = numToText((int)_unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().attackRiver);
		terrainAttackRiverVal.GetComponent<GUIText>().enabled = true;
		terrainAttackFerryVal.text = numToText((int)_unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().attackFerry);
		terrainAttackFerryVal.GetComponent<GUIText>().enabled = true;
		terrainDefenceRoadVal.text = numToText((int)_unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().defendRoad);
		terrainDefenceRoadVal.GetComponent<GUIText>().enabled = true;
		terrainDefenceFieldVal.text = numToText((int)_unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().defendField);
		terrainDefenceFieldVal.GetComponent<GUIText>().enabled = true;
		terrainDefenceTownVal.text = numToText((int)_unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().defendTown);
		terrainDefenceTownVal.GetComponent<GUIText>().enabled = true;
		terrainDefenceWoodVal.text = numToText((int)_unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().defendWood);
		terrainDefenceWoodVal.GetComponent<GUIText>().enabled = true;
		terrainDefenceMarshVal.text = numToText((int)_unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().defendMarsh);
		terrainDefenceMarshVal.GetComponent<GUIText>().enabled = true;
		terrainDefenceRiverVal.text = numToText((int)_unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().defendRiver);
		terrainDefenceRiverVal.GetComponent<GUIText>().enabled = true;
		terrainDefenceFerryVal.text = numToText((int)_unit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().defendFerry);
		terrainDefenceFerryVal.GetComponent<GUIText>().enabled = true;
		unitHqText.GetComponent<GUIText>().enabled = true;
		if(_unit.GetComponent<Infantry>().allied)
		{
			unitFlag.texture = alliedFlag;		
		}
		else
		{
			unitFlag.texture = axisFlag;		
		}
		unitFlag.GetComponent<GUITexture>().enabled = true;
		unitDefenceStrengthText.GetComponent<GUIText>().enabled = true;
	}
	
	/// <summary>
	/// Hides the panel elements that DisplayWindow shows and gives map input back through
	/// MissionControl. Label texts other than the adjustment slots are left unchanged; they stay
	/// hidden and are overwritten on the next DisplayWindow call.
	/// </summary>
	public void DisableWindow()
	{
		missionControl.GetComponent<MissionControl>().mapEnabled = true;

		// Adjustment slots are emptied here as well as hidden.
		foreach (GUIText t in combatAdjText) {
			t.GetComponent<GUIText>().enabled = false;
			t.text = string.Empty;
		}
		combatAdjustmentsText.GetComponent<GUIText>().enabled = false;
		combatAttackHeader.GetComponent<GUIText>().enabled = false;
		combatDefenceHeader.GetComponent<GUIText>().enabled = false;
		combatEngineer.GetComponent<GUIText>().enabled = false;
		combatEngineerAttackVal.GetComponent<GUIText>().enabled = false;
		combatEngineerDefendVal.GetComponent<GUIText>().enabled = false;
		combatHeader.GetComponent<GUIText>().enabled = false;
		combatHeavyArtAttackVal.GetComponent<GUIText>().enabled = false;
		combatHeavyArtDefendVal.GetComponent<GUIText>().enabled = false;
		combatHeavyArtiller.GetComponent<GUIText>().enabled = false;
		combatHQ.GetComponent<GUIText>().enabled = false;
		combatHQAttackVal.GetComponent<GUIText>().enabled = false;
		combatHQDefendVal.GetComponent<GUIText>().enabled = false;
		combatInfantry.GetComponent<GUIText>().enabled = false;
		combatInfantryAttackVal.GetComponent<GUIText>().enabled = false;
		combatInfantryDefendVal.GetComponent<GUIText>().enabled = false;
		combatLightArtillery.GetComponent<GUIText>().enabled = false;
		combatLightArtAttackVal.GetComponent<GUIText>().enabled = false;
		combatLightArtDefendVal.GetComponent<GUIText>().enabled = false;
		combatRecon.GetComponent<GUIText>().enabled = false;
		combatReconAttackVal.GetComponent<GUIText>().enabled = false;
		combatReconDefendVal.GetComponent<GUIText>().enabled = false;
		combatTank.GetComponent<GUIText>().enabled = false;
		combatTankAttackVal.GetComponent<GUIText>().enabled = false;
		combatTankDefendVal.GetComponent<GUIText>().enabled = false;
		movementCostText.GetComponent<GUIText>().enabled = false;
		movementFerry.GetComponent<GUIText>().enabled = false;
		movementFerryValue.GetComponent<GUIText>().enabled = false;
		movementField.GetComponent<GUIText>().enabled = false;
		movementFieldValue.GetComponent<GUIText>().enabled = false;
		movementMarsh.GetComponent<GUIText>().enabled = false;
		movementMarshValue.GetComponent<GUIText>().enabled = false;
		movementRiver.GetComponent<GUIText>().enabled = false;
		movementRiverValue.GetComponent<GUIText>().enabled = false;
		movementRoad.GetComponent<GUIText>().enabled = false;
		movementRoadValue.GetComponent<GUIText>().enabled = false;
		movementTown.GetComponent<GUIText>().enabled = false;
		movementTownValue.GetComponent<GUIText>().enabled = false;
		movementWoods.GetComponent<GUIText>().enabled = false;
		movementWoodsValue.GetComponent<GUIText>().enabled = false;

		okButton.GetComponent<GUITexture>().enabled = false;
		
		unitCombatRangeText.GetComponent<GUIText>().enabled = false;
		unitCombatRangeValue.GetComponent<GUIText>().enabled = false;
		unitDefenceText.GetComponent<GUIText>().enabled = false;
		unitDefenceValue.GetComponent<GUIText>().enabled = false;
		unitEffectivenessText.GetComponent<GUIText>().enabled = false;
		unitEffectivenessValue.GetComponent<GUIText>().enabled = false;
		unitHqName.GetComponent<GUIText>().enabled = false;
		unitIcon.GetComponent<GUITexture>().enabled = false;
		unitMoraleText.GetComponent<GUIText>().enabled = false;
		unitMoraleValue.GetComponent<GUIText>().enabled = false;
		unitMovementLeftText.GetComponent<GUIText>().enabled = false;
		unitMovementLeftValue.GetComponent<GUIText>().enabled = false;
		unitMovementText.GetComponent<GUIText>().enabled = false;
		unitMovementValue.GetComponent<GUIText>().enabled = false;
		unitName.GetComponent<GUIText>().enabled = false;
		unitRegroupText.GetComponent<GUIText>().enabled = false;
		unitRegroupValue.GetComponent<GUIText>().enabled = false;
		unitStrengthText.GetComponent<GUIText>().enabled = false;
		unitStrengthValue.GetComponent<GUIText>().enabled = false;
		unitSupplyText.GetComponent<GUIText>().enabled = false;
		unitSupplyValue.GetComponent<GUIText>().enabled = false;
		unitWindow.GetComponent<GUITexture>().enabled = false;

		terrainModTitle.GetComponent<GUIText>().enabled = false;
		terrainText.GetComponent<GUIText>().enabled = false;
		terrainAttackText.GetComponent<GUIText>().enabled = false;		
		terrainAttackRoadVal.GetComponent<GUIText>().enabled = false;
		terrainAttackFieldVal.GetComponent<GUIText>().enabled = false;		
		terrainAttackTownVal.GetComponent<GUIText>().enabled = false;
		terrainAttackWoodVal.GetComponent<GUIText>().enabled = false;
		terrainAttackMarshVal.GetComponent<GUIText>().enabled = false;
		terrainAttackRiverVal.GetComponent<GUIText>().enabled = false;
		terrainAttackFerryVal.GetComponent<GUIText>().enabled = false;
		terrainDefenceRoadVal.GetComponent<GUIText>().enabled = false;
		terrainDefenceFieldVal.GetComponent<GUIText>().enabled = false;
		terrainDefenceTownVal.GetComponent<GUIText>().enabled = false;
		terrainDefenceWoodVal.GetComponent<GUIText>().enabled = false;
		terrainDefenceMarshVal.GetComponent<GUIText>().enabled = false;
		terrainDefenceRiverVal.GetComponent<GUIText>().enabled = false;
		terrainDefenceFerryVal.GetComponent<GUIText>().enabled = false;
		unitHqText.GetComponent<GUIText>().enabled = false;
		unitFlag.GetComponent<GUITexture>().enabled = false;
		unitDefenceStrengthText.GetComponent<GUIText>().enabled = false;
	}

	/// <summary>
	/// Returns the defence cell for a unit of type bUnitType facing attacker type aUnitType. It
	/// takes aUnitType's vs modifier that matches bUnitType, negates it and formats it the way
	/// numToText does. The checks are separate ifs that compare by reference, so a bUnitType
	/// matching none of the seven fields leaves value at 0 and returns a dash. Example: aUnitType
	/// tank with vsInfantry 3 and bUnitType infantry gives 3, negated to -3, returned as "-3"; a
	/// vsInfantry of -2 gives "+2".
	/// </summary>
	string getDefendVal(GameObject aUnitType, GameObject bUnitType)
	{
		int value = 0;
		
		if(bUnitType == engineerUnitType)
		{
			value = aUnitType.GetComponent<UnitDetails>().vsRecon;
		}
		
		if(bUnitType == heavyArtilleryUnitType)
		{
			value = aUnitType.GetComponent<UnitDetails>().vsHeavyArt;
		}
		
		if(bUnitType == hqUnitType)
		{
			value = aUnitType.GetComponent<UnitDetails>().vsHQ;
		}
		
		if(bUnitType == infantryUnitType)
		{
			value = aUnitType.GetComponent<UnitDetails>().vsInfantry;
		}
		
		if(bUnitType == lightArtilleryUnitType)
		{
			value = aUnitType.GetComponent<UnitDetails>().vsLightArt;
		}
		
		if(bUnitType == reconnaisanceUnitType)
		{
			value = aUnitType.GetComponent<UnitDetails>().vsRecon;
		}
		
		if(bUnitType == tankUnitType)
		{
			value = aUnitType.GetComponent<UnitDetails>().vsTank;
		}
		
		// The sign is flipped so that a positive attacker modifier appears as a negative number in
		// this unit's defence column.
		value = -value;

		string out_string;

		if(value > 0)
		{
			out_string = "+" + value.ToString();
		}
		else if(value == 0)
		{
			out_string =  "-";
		}
		else
		{
			out_string = value.ToString();
		}
		
		return out_string;
	}


	/// <summary>
	/// Formats a modifier with an explicit sign: 3 gives "+3", -2 gives "-2" and 0 gives a lone
	/// dash. The three ifs cover every int value, so the initial dash is replaced by the same dash
	/// only when the input is 0.
	/// </summary>
	string numToText(int numberIn)
	{
		string out_string = "-"; 

		if(numberIn > 0)
		{
			out_string =  "+" + numberIn.ToString();
		}
		if(numberIn == 0)
		{
			out_string = "-";
		}
		if(numberIn < 0)
		{
			out_string =  numberIn.ToString();

		}

		return out_string;		
	}
}
