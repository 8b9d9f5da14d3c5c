/*
 * Drives the combat dialog for one battle between an attacker unit and a defender unit.
 * SetCombatValues reads the modifiers, totals and hits from the Combat component, fills the panel,
 * highlights both units' hexes and chooses which buttons show for the current phase. Each button
 * handler resolves or cancels a phase in Combat, advances combatPhase and calls SetCombatValues
 * again. This repeats until the phase passes combatTotal and an end button calls EndCombat. When
 * MissionControl reports the CPU as active, every button is hidden and Update presses one itself
 * after cpuTestTime seconds. Update also floats and fades the damage sprites and fades the hit
 * markers.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SetCombat : MonoBehaviour
{
	public GameObject missionControl;
	public GameObject combatControl;
	public GameObject commandBar;
	public GameObject infoSettings;
	public GameObject combatCanvas;
	public Image attackerImage;
	public Image attackerHealth;
	public Text attackerStrength;
	public Text attackerTerrain;
	public Text attackerOpponent;
	public Text attackerSupply;
	public Text attackerMorale;
	public Text attackerModifiers;
	public Image defenderImage;
	public Image defenderHealth;
	public Text defenderStrength;
	public Text defenderTerrain;
	public Text defenderOpponent;
	public Text defenderSupply;
	public Text defenderMorale;
	public Text defenderModifiers;
	public Button attackButton;
	public Button assaultButton;
	public Button retreatButton;
	public Button withdrawButton;
	public Button nextPhaseButton;
	public Button holdGroundButton;
	public Button advanceButton;
	public Text phaseText;
	public Slider scoreSlider;
	public bool advanceEnabled = false;
	/// <summary>
	/// Three markers per side. Update and SetCombatValues index 0 to 2, so each array needs at
	/// least three entries.
	/// </summary>
	public Image[] attackerHits;
	public Image[] defenderHits;
	public Image attackerDamage;
	public Image defenderDamage;
	/// <summary>
	/// Indexed by a hit value minus one, so hit value 1 uses the first sprite.
	/// </summary>
	public Sprite[] hitDamage;
	/// <summary>
	/// Indexed directly by a unit's effectiveness, and only when that value is above zero.
	/// </summary>
	public Sprite[] healthSprite;
	public GameObject gameSettings;

	private GameObject attackerUnit;
	private GameObject defenderUnit;
	/// <summary>
	/// Time the CPU timer started. Zero means no automatic press is pending.
	/// </summary>
	private float cpuTime;
	private float moveSpeed = 1.0f;
	private float opacitySpeed = .25f;
	private float cpuTestTime = 2.0f;
	/// <summary>
	/// Start positions captured in Start. The reset methods restore them so each damage sprite
	/// rises from the same place.
	/// </summary>
	private Vector3 attackHitPos;
	private Vector3 defendHitPos;
	/// <summary>
	/// Set whenever a damage sprite appears. The hit marker fades in Update also measure from these
	/// times.
	/// </summary>
	private float attackStartTime;
	private float defendStartTime;

	void Start ()
	{
		attackHitPos = attackerDamage.transform.position;
		defendHitPos = defenderDamage.transform.position;
		attackStartTime = Time.time;
		defendStartTime = Time.time;
	}

	void Update ()
	{
		// If the cpu is performing combat auto acknowledge results
		if (cpuTime != 0 && Time.time - cpuTime > cpuTestTime) {
			PressCPU ();
		}

		// Set attack damage
		if (attackerDamage.enabled) {
			float nowTime = Time.time;
			// The offset added each frame grows with elapsed time, so the sprite rises faster as
			// it ages.
			float moveY = attackerDamage.transform.position.y + ((nowTime - attackStartTime) * (moveSpeed));
			attackerDamage.transform.position = new Vector3 (attackerDamage.transform.position.x, moveY, attackerDamage.transform.position.z);

			Color alphaColour = attackerDamage.color;
			// Alpha falls from 1 towards 0 over six seconds. The sprite is hidden at two seconds,
			// near alpha 0.67, and snapped back to its start.
			alphaColour.a = 1.0f - ((nowTime - attackStartTime) / 6);
			attackerDamage.color = alphaColour;
			if (nowTime - attackStartTime > 2) {
				attackerDamage.enabled = false;
				ResetAttackerDamage ();
			}
		}

		// Set defence damage
		if (defenderDamage.enabled) {
			float nowTime = Time.time;
			float moveY = defenderDamage.transform.position.y + ((nowTime - defendStartTime) * (moveSpeed));
			defenderDamage.transform.position = new Vector3 (defenderDamage.transform.position.x, moveY, defenderDamage.transform.position.z);

			Color alphaColour = defenderDamage.color;
			alphaColour.a = 1.0f - ((nowTime - defendStartTime) / 6);
			defenderDamage.color = alphaColour;
			if (nowTime - defendStartTime > 2) {
				defenderDamage.enabled = false;
				ResetDefenderDamage ();
			}
		}

		// Set the attack/defend hits
		for (int count = 0; count < 3; count++) {
			if (attackerHits [count].enabled) {
				float nowTime = Time.time;
				Color alphaColour = attackerHits [count].color;
				// Markers fade linearly to 0 over eight seconds, measured from that side's last
				// damage sprite time, and are then hidden.
				alphaColour.a = 1.0f - ((nowTime - attackStartTime) / 8);
				attackerHits [count].color = alphaColour;
				if (nowTime - attackStartTime > 8) {
					attackerHits [count].enabled = false;
				}
			}
			if (defenderHits [count].enabled) {
				float nowTime = Time.time;
				Color alphaColour = defenderHits [count].color;
				alphaColour.a = 1.0f - ((nowTime - defendStartTime) / 8);
				defenderHits [count].color = alphaColour;
				if (nowTime - defendStartTime > 8) {
					defenderHits [count].enabled = false;
				}
			}
		}
	}

	public void PressAttack ()
	{
		// Argument 0 here, and 1 for assault, are passed straight to ResolveCombat. The phase is
		// advanced before the redraw so the panel shows the next phase.
		combatControl.GetComponent<Combat> ().ResolveCombat (0);
		NextPhase ();
		SetCombatValues (attackerUnit, defenderUnit);
	}

	public void PressAssault ()
	{
		combatControl.GetComponent<Combat> ().ResolveCombat (1);

		NextPhase ();
		// An assault also spends assault points and is counted for the side whose turn it is.
		missionControl.GetComponent<MissionControl> ().DeductAssaultPoints ();
		SetCombatValues (attackerUnit, defenderUnit);

		// Update game summary
		if (missionControl.GetComponent<MissionControl> ().alliedTurn) {
			missionControl.GetComponent<GameStats> ().alliedAssaults++;
		} else {
			missionControl.GetComponent<GameStats> ().axisAssaults++;
		}
	}

	public void PressWithdraw ()
	{
		// The phase is forced to 3 and NextPhase makes it 4, so the redraw shows End Phase
		// whenever combatTotal is below 4.
		combatControl.GetComponent<Combat> ().CancelCombat (1);
		combatControl.GetComponent<Combat> ().combatPhase = 3;
		NextPhase ();
		SetCombatValues (attackerUnit, defenderUnit);
	}

	public void PressRetreat ()
	{
		// Retreating in the first phase closes the dialog at once, without cancelling combat.
		if (combatControl.GetComponent<Combat> ().combatPhase == 1) {
			EndCombat ();
			return;
		}
		combatControl.GetComponent<Combat> ().CancelCombat (0);
		combatControl.GetComponent<Combat> ().combatPhase = 3;
		NextPhase ();
		SetCombatValues (attackerUnit, defenderUnit);
	}

	public void PressHoldGround ()
	{
		EndCombat ();
	}

	public void PressAdvance ()
	{
		combatControl.GetComponent<Combat> ().AdvanceAttacker ();
		EndCombat ();
	}

	public void PressNextPhase ()
	{
		EndCombat ();
	}

	public void PressCPU ()
	{
		// If this is the end of combat then dismiss with auto acknowledge
		if (phaseText.text == "End Phase") {
			if (advanceEnabled) {
				PressAdvance ();
			} else {
				PressNextPhase ();
			}
			return;
		}
		// If supply is low then attack without assault
		if (attackerUnit.GetComponent<Infantry> ().supply > 7 &&
		    missionControl.GetComponent<MissionControl> ().usedAssaultPoints > 0 &&
		    combatControl.GetComponent<Combat> ().attackerTotal > combatControl.GetComponent<Combat> ().defenderTotal) {
			PressAssault ();
		} else {
			PressAttack ();
		}
	}

	private void EndCombat ()
	{
		// Clearing cpuTime first stops Update from pressing again while the dialog closes.
		cpuTime = 0.0f;
		combatControl.GetComponent<Combat> ().EndCombat ();
		missionControl.GetComponent<MissionControl> ().ClearGrid (false);
		
		combatControl.GetComponent<Combat> ().cpuCombatComplete = true;
		// After this the object is inactive, and Unity cannot start a coroutine on an inactive
		// object. The refresh coroutine is therefore started on MissionControl instead.
		this.gameObject.SetActive (false);

		// Redisplay the command bar
		commandBar.GetComponent<SetCommandBar> ().DisplayButtons ();
		missionControl.GetComponent<MissionControl> ().StartCoroutine (missionControl.GetComponent<MissionControl> ().RefreshUnitDisplayThread ());

		// Reset hit opacity
		for (int count = 0; count < 3; count++) {
			Color alphaColour = attackerHits [count].color;
			alphaColour.a = 1.0f;
			attackerHits [count].color = alphaColour;
			alphaColour = defenderHits [count].color;
			alphaColour.a = 1.0f;
			defenderHits [count].color = alphaColour;
		}

		infoSettings.GetComponent<Settings> ().SaveGame (false);
	}

	public void SetCombatValues (GameObject _attacker, GameObject _defender)
	{
		// Store the attacker and defender
		attackerUnit = _attacker;
		defenderUnit = _defender;
		// Reset all sector colours
		GameObject clearHex = missionControl.GetComponent<MissionControl> ().clearHex;
		GameObject redHex = missionControl.GetComponent<MissionControl> ().redHex;
		GameObject gridHex;
		GameObject[,] gameGrid = missionControl.GetComponent<MissionControl> ().hexGrid;
		int gridX;
		int gridXLen = gameGrid.GetLength (0);
		int gridZ;
		int gridZLen = gameGrid.GetLength (1);

		// Every hex gets the clear texture before the two units' sectors are marked red, so
		// earlier highlights do not remain.
		for (gridX = 0; gridX < gridXLen; gridX++) {
			for (gridZ = 0; gridZ < gridZLen; gridZ++) {
				gridHex = gameGrid [gridX, gridZ];
				gridHex.GetComponent<Renderer> ().material.mainTexture = clearHex.GetComponent<Renderer> ().material.mainTexture;
			}
		}

		if (_attacker.GetComponent<Infantry> ().sector1 != null) {
			_attacker.GetComponent<Infantry> ().sector1.GetComponent<Renderer> ().material.mainTexture = redHex.GetComponent<Renderer> ().material.mainTexture;
		}

		if (_defender.GetComponent<Infantry> ().sector1 != null) {
			_defender.GetComponent<Infantry> ().sector1.GetComponent<Renderer> ().material.mainTexture = redHex.GetComponent<Renderer> ().material.mainTexture;
		}

		// Set the visible command bar buttons
		commandBar.GetComponent<SetCommandBar> ().DisplayButtons ();

		// Modifiers are gathered before ScoreCombat, and both must run before the totals,
		// modifiers and hit values below are read.
		combatControl.GetComponent<Combat> ().GetCombatModifiers (_attacker, _defender);
		combatControl.GetComponent<Combat> ().ScoreCombat ();
		attackerImage.sprite = _attacker.GetComponent<Infantry> ().unitSprite;
		if (_attacker.GetComponent<Infantry> ().effectiveness > 0) {
			attackerHealth.enabled = true;
			attackerHealth.sprite = healthSprite [_attacker.GetComponent<Infantry> ().effectiveness];
		} else {
			attackerHealth.enabled = false;
		}

		attackerStrength.text = _attacker.GetComponent<Infantry> ().strength.ToString ();
		attackerTerrain.text = combatControl.GetComponent<Combat> ().GetTerrainAttackModifier (_attacker, _defender).ToString ();
		attackerOpponent.text = combatControl.GetComponent<Combat> ().GetOppositionModifier (_attacker, _defender).ToString ();
		attackerSupply.text = _attacker.GetComponent<Infantry> ().supply.ToString ();
		attackerMorale.text = _attacker.GetComponent<Infantry> ().morale.ToString ();
		attackerModifiers.text = combatControl.GetComponent<Combat> ().attackerModifier.ToString () + "%";
		// Is this the computer's allied force
		if (attackerUnit.GetComponent<Infantry> ().allied == missionControl.GetComponent<MissionControl> ().computerAllies &&
		    missionControl.GetComponent<MissionControl> ().playerCount == 1) {
			attackerSupply.text = "?";
			attackerMorale.text = "?";
		}

		defenderImage.sprite = _defender.GetComponent<Infantry> ().unitSprite;
		if (_defender.GetComponent<Infantry> ().effectiveness > 0) {
			defenderHealth.enabled = true;
			defenderHealth.sprite = healthSprite [_defender.GetComponent<Infantry> ().effectiveness];
		} else {
			defenderHealth.enabled = false;
		}

		defenderStrength.text = _defender.GetComponent<Infantry> ().defence.ToString ();
		defenderTerrain.text = combatControl.GetComponent<Combat> ().GetTerrainDefendModifier (_defender, _attacker).ToString ();
		defenderOpponent.text = combatControl.GetComponent<Combat> ().GetOppositionModifier (_defender, _attacker).ToString ();
		defenderSupply.text = _defender.GetComponent<Infantry> ().supply.ToString ();
		defenderMorale.text = _defender.GetComponent<Infantry> ().morale.ToString ();
		defenderModifiers.text = combatControl.GetComponent<Combat> ().defenderModifier.ToString () + "%";

		// Is this the computer's allied force
		if (defenderUnit.GetComponent<Infantry> ().allied == missionControl.GetComponent<MissionControl> ().computerAllies &&
		    missionControl.GetComponent<MissionControl> ().playerCount == 1 ||
		    missionControl.GetComponent<MissionControl> ().playerCount > 1) {
			defenderSupply.text = "?";
			defenderMorale.text = "?";
		}

		int currPhase = combatControl.GetComponent<Combat> ().combatPhase;
		int totalPhases = combatControl.GetComponent<Combat> ().combatTotal;
		phaseText.text = "Phase " + currPhase.ToString () + " / " + totalPhases.ToString ();
		// Once combatPhase passes combatTotal, for example phase 4 of 3, the label reads End
		// Phase, which PressCPU checks for.
		if (currPhase > totalPhases) {
			phaseText.text = "End Phase";
		} else {
			phaseText.text = "Phase " + currPhase.ToString () + " / " + totalPhases.ToString ();
		}
		scoreSlider.minValue = 0.0f;
		// The slider spans both totals and takes the attacker's share as its value. Totals of 30
		// and 10 put it at three quarters.
		scoreSlider.maxValue = combatControl.GetComponent<Combat> ().attackerTotal + combatControl.GetComponent<Combat> ().defenderTotal;
		scoreSlider.value = combatControl.GetComponent<Combat> ().attackerTotal;

		// Display one or no sprites for attacker and defender
		attackerDamage.enabled = false;
		defenderDamage.enabled = false;
		// The defender's hit drives the damage shown on the attacker's side, and the attacker's
		// hit drives the defender's side. A hit of zero shows nothing.
		int attackHit = combatControl.GetComponent<Combat> ().returnAttackHit;
		int defendHit = combatControl.GetComponent<Combat> ().returnDefendHit;
		if (defendHit > 0) {
			attackerDamage.sprite = hitDamage [defendHit - 1];
			attackerDamage.enabled = true;
			ResetAttackerDamage ();
			attackStartTime = Time.time;
		}
		if (attackHit > 0) {
			defenderDamage.sprite = hitDamage [attackHit - 1];
			defenderDamage.enabled = true;
			ResetDefenderDamage ();
			defendStartTime = Time.time;
		}

		// Is the CPU fighting this battle
		if (missionControl.GetComponent<MissionControl> ().cpuActive) {
			// Turn on cpu timer to determine which button to acknowledge
			nextPhaseButton.gameObject.SetActive (false);
			advanceButton.gameObject.SetActive (false);
			holdGroundButton.gameObject.SetActive (false);
			attackButton.gameObject.SetActive (false);
			assaultButton.gameObject.SetActive (false);
			retreatButton.gameObject.SetActive (false);
			withdrawButton.gameObject.SetActive (false);
			cpuTime = Time.time;
		} else if (currPhase <= totalPhases) {
			nextPhaseButton.gameObject.SetActive (false);
			advanceButton.gameObject.SetActive (false);	
			holdGroundButton.gameObject.SetActive (false);				
			attackButton.gameObject.SetActive (true);
			assaultButton.gameObject.SetActive (true);
			retreatButton.gameObject.SetActive (true);
			withdrawButton.gameObject.SetActive (true);	
			// Assault and withdraw need supply above 1 and at least one remaining assault point.
			if (_attacker.GetComponent<Infantry> ().supply <= 1 ||
			    missionControl.GetComponent<MissionControl> ().usedAssaultPoints == 0) {
				assaultButton.gameObject.SetActive (false);
				withdrawButton.gameObject.SetActive (false);
			}
		} else {
			attackButton.gameObject.SetActive (false);
			assaultButton.gameObject.SetActive (false);
			retreatButton.gameObject.SetActive (false);
			withdrawButton.gameObject.SetActive (false);
			// After the last phase, the attacker can advance or hold when advanceEnabled is set.
			// Otherwise only Next Phase is offered.
			if (advanceEnabled) {
				advanceButton.gameObject.SetActive (true);
				holdGroundButton.gameObject.SetActive (true);
				nextPhaseButton.gameObject.SetActive (false);
			} else {
				nextPhaseButton.gameObject.SetActive (true);
				advanceButton.gameObject.SetActive (false);	
				holdGroundButton.gameObject.SetActive (false);
			}
		}

		// Check for withdraw button - Dependent on combat phase
		if (combatControl.GetComponent<Combat> ().combatPhase == 1) {
			withdrawButton.interactable = false;
		} else {
			withdrawButton.interactable = true;
		}

		// Display the attacker and defender hits
		int count = 0;
		// Only the marker at index p2Hits minus 1 is shown, so a value of 0 or above 3 shows none.
		// p2Hits drives the attacker's markers and p1Hits the defender's.
		for (count = 1; count < 4; count++) {
			if (combatControl.GetComponent<Combat> ().p2Hits == count) {
				attackerHits [count - 1].enabled = true;
			} else {
				attackerHits [count - 1].enabled = false;
			}
		}
		for (count = 1; count < 4; count++) {
			if (combatControl.GetComponent<Combat> ().p1Hits == count) {
				defenderHits [count - 1].enabled = true;
			} else {
				defenderHits [count - 1].enabled = false;
			}
		}


	}

	private void NextPhase ()
	{
		combatControl.GetComponent<Combat> ().combatPhase++;
	}

	void ResetAttackerDamage ()
	{
		Color alphaColour = attackerDamage.color;
		alphaColour.a = 1.0f;
		attackerDamage.color = alphaColour;
		attackerDamage.transform.position = attackHitPos;
	}

	void ResetDefenderDamage ()
	{
		Color alphaColour = defenderDamage.color;
		alphaColour.a = 1.0f;
		defenderDamage.color = alphaColour;
		defenderDamage.transform.position = defendHitPos;
	}

	public void OpenCombat ()
	{
		// Set the length the cpu should pause to confirm end of combat
		if (gameSettings.GetComponent<GameSettings> ().soundVolume == 0) {
			cpuTestTime = 1.0f;
		} else {
			cpuTestTime = 2.0f;
		}

		// Rotate the canvas to position 90 immediately
		combatCanvas.transform.rotation = Quaternion.Euler (90.0f, 0.0f, 0.0f);

		// Start coroutine to rotate the canvas into view
		StartCoroutine (RotateCanvas ());
	}

	public IEnumerator RotateCanvas ()
	{   
		// This is a short pause before the first rotation
		yield return new WaitForSeconds (0f);
		
		float startTime = Time.time;
		float endTime = Time.time;
		float xRot;
		
		// Whilst the canvas is rotating
		while (endTime - startTime < 0.125f) {
			yield return new WaitForSeconds (0f);
			endTime = Time.time;
			// Rotates at 720 degrees per second, going from 90 to 0 in 0.125 seconds.
			xRot = 90.0f - ((endTime - startTime) * 720.0f);
			combatCanvas.transform.rotation = Quaternion.Euler (xRot, 0.0f, 0.0f);
		}
		
		// Ensure the canvas is reset to zero
		combatCanvas.transform.rotation = Quaternion.Euler (0.0f, 0.0f, 0.0f);
	}
}
