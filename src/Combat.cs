/*
 * Runs one multi-phase combat between an attacking and a defending unit and shows its figures on a
 * GUI panel. InitiateCombat resets the per-combat fields and sets phase 1. For each phase,
 * ResolveCombat scores both sides through ScoreCombat and the modifier methods, then lets each
 * side strike the other once through resolveAttack and applies morale, retreat and advance rules.
 * NextPhase moves the phase counter and redraws the panel through EnableWindow, CancelCombat
 * handles a withdrawal, and EndCombat charges supply, marks the defender for later combats and
 * appends a line to combatCommentary. Damage totals, destroyed flags, combatPhase and the two
 * retreat sectors are fields shared by all of these, so InitiateCombat has to run before the
 * others.
 */
using UnityEngine;
using System;

public class Combat : MonoBehaviour {
	public GameObject missionControl;
	public GameObject gameSettings;
	public GameObject setCombat;
	public GameObject cameraControl;
	public GUITexture combatBox1;
	public GUITexture combatBox2;
	public GUITexture combatBoxMid;
	public GUITexture attackerIcon;
	public GUITexture defenderIcon;
	public GUITexture attackerHP;	
	public GUITexture defenderHP;	
	public GUIText attackerText;
	public GUIText defenderText;
	public GUIText attackerMoraleText;
	public GUIText defenderMoraleText;
	public GUIText attackerOppText;
	public GUIText defenderOppText;
	public GUIText attackerStrText;
	public GUIText defenderStrText;
	public GUIText attackerSupplyText;
	public GUIText defenderSupplyText;
	public GUIText attackerTerrainText;
	public GUIText defenderTerrainText;
	public GUIText attackerModifierText;
	public GUIText defenderModifierText;
	public GUIText attackStr;
	public GUIText attackTerr;
	public GUIText attackOpp;
	public GUIText attackSupply;
	public GUIText attackMorale;
	public GUIText attackMod;
	public GUIText defendStr;
	public GUIText defendTerr;
	public GUIText defendOpp;
	public GUIText defendSupply;
	public GUIText defendMorale;
    public GUIText defendMod;	
    public GUIText phaseText;
    public GUITexture successBar;
	public GUITexture successChance;
	public GUITexture withdrawButton;
	public GUITexture attackButton;
	public GUITexture overrunButton;
	public GUITexture retreatButton;
	public GUITexture nextPhaseButton;
	public GUITexture advanceButton;
	public GUITexture holdGroundButton;
	public GUITexture endCombatButton;
	public GUITexture[] bulletImage;
	public GameObject heavyArtillery;
	public GameObject hQ;
	public GameObject infantry;
	public GameObject lightArtillery;
	public GameObject reconnaisance;
	public GameObject tank;
	public GameObject engineer;
	public GUITexture unitHitIcon;
	public AudioClip[] singleMachineGunFire;
	public AudioClip[] doubleMachineGunFire;
	public AudioClip mortarFire;
	public AudioClip tankFire;
	public AudioClip shellFire;
	public GameObject explosion;
	/// <summary>
	/// Damage the attacker has dealt, summed over every phase of the current combat; at the final
	/// phase it is compared with defenderDamage to pick a winner.
	/// </summary>
	private int attackerDamage;
	private int defenderDamage;
	/// <summary>
	/// Hits from the most recent strike only, reset at each strike, unlike the running
	/// attackerDamage and defenderDamage totals.
	/// </summary>
	public int returnAttackHit;
	public int returnDefendHit;
	/// <summary>
	/// Set by resolveAttack when a unit's effectiveness reaches 0; these flags stop the morale-loss
	/// and retreat rolls and decide whether an advance is possible.
	/// </summary>
	private bool attackerDestroyed;
	private bool defenderDestroyed;
	public GameObject attackerUnit;
	public GameObject defenderUnit;
    public string combatCommentary = "";
    public int combatPhase = 0;
    public float attackerTotal = 0;
    public float defenderTotal = 0;
    /// <summary>
    /// Distance value of the defender's sector, read when combat starts; resolveAttack gives no
    /// damage to a side whose range is below it, and a value above 1 marks the combat as an
    /// artillery strike.
    /// </summary>
    public int combatDistance = 0;
    public int combatTotal = 3;
	/// <summary>
	/// Percentage adjustments from GetCombatModifiers: a value of -30 scales a total by 0.7, and
	/// +30 scales it by 1.3.
	/// </summary>
	public int attackerModifier;
	public int defenderModifier;
	/// <summary>
	/// Counts of strikes that did damage, one per strike and not per damage point.
	/// </summary>
	public int p1Hits = 0;
	public int p2Hits = 0;
	public bool showDisplay = true;
	/// <summary>
	/// The defender's sector when combat began; it is the square the attacker advances into and is
	/// checked again after a retreat.
	/// </summary>
	private GameObject retreatFromSector;
	private GameObject retreatToSector;
	private bool artilleryStrike;
	public bool cpuCombatComplete = true;
	/// <summary>
	/// Copied from cpuActive when combat starts, so the CPU rules in ResolveCombat and EndCombat
	/// use the side that began the combat.
	/// </summary>
	private bool cpuTurn = false;
	/// <summary>
	/// Read in ResolveCombat, where a value above 7 is one of the conditions for the CPU's overrun.
	/// </summary>
	public int cpuSupply = 0;
	
    /// <summary>
    /// Resets every per-combat field, pans the camera over the attacker's sector at the camera's
    /// current height, and marks the attacker as having used its combat before any phase is fought.
    /// The number of phases comes from the attacker's unit type, and the defender's sector distance
    /// is stored as combatDistance.
    /// </summary>
    public void InitiateCombat(GameObject _attackerUnit, GameObject _defenderUnit) {
        
        GameObject attackerSector = _attackerUnit.GetComponent<Infantry>().sector1;
        GameObject defenderSector = _defenderUnit.GetComponent<Infantry>().sector1;
        Vector3 thePos = new Vector3(attackerSector.transform.position.x, Camera.main.transform.position.y, attackerSector.transform.position.z);
        Camera.main.GetComponent<CameraControl>().endPos = thePos;
        Camera.main.GetComponent<CameraControl>().moveActive = true;
		setCombat.GetComponent<SetCombat>().advanceEnabled = false;
        attackerUnit = _attackerUnit;
		defenderUnit = _defenderUnit;
		attackerDamage = 0;
		defenderDamage = 0;
		returnAttackHit = 0;
		returnDefendHit = 0;
		p1Hits = 0;
		p2Hits = 0;
		attackerDestroyed = false;
		defenderDestroyed = false;
		artilleryStrike = false;
		retreatFromSector = defenderSector;
		showDisplay = true;
		cpuTurn = missionControl.GetComponent<MissionControl>().cpuActive;
		cpuCombatComplete = false;
		combatDistance = defenderSector.GetComponent<Sector>().distance;
		// Flags are set here, at the start, so the attacker counts as having fought even if the
		// combat is cancelled later.
		attackerUnit.GetComponent<Infantry>().combatComplete = true;
		attackerUnit.GetComponent<Infantry>().combatAvailable = false;
        combatTotal = attackerUnit.GetComponent<Infantry>().unitType.GetComponent<UnitDetails>().combatPhases;
		combatPhase = 1;
	}
	
	/// <summary>
	/// Fills the panel for both units. With one player, cpuActive true means the CPU is attacking
	/// and false means the CPU is defending, and the CPU side's morale and supply are shown as
	/// "??". Each unit is lifted to height 2 over its sector, and its health texture is picked by
	/// indexing healthDisplay with effectiveness, so effectiveness has to stay within that array.
	/// </summary>
	private void EnableWindow() {		
			bool cpuDefend = false;
			bool cpuAttack = false;
			if (missionControl.GetComponent<MissionControl>().playerCount == 1 && missionControl.GetComponent<MissionControl>().cpuActive) {
				cpuAttack = true;
			}
			if (missionControl.GetComponent<MissionControl>().playerCount == 1 && !missionControl.GetComponent<MissionControl>().cpuActive) {
				cpuDefend = true;
			}
			attackerIcon.texture = attackerUnit.GetComponent<Renderer>().material.mainTexture;
			attackerUnit.transform.position = new Vector3(attackerUnit.GetComponent<Infantry>().sector1.transform.position.x,
														  2,
														  attackerUnit.GetComponent<Infantry>().sector1.transform.position.z);
			attackerHP.texture = attackerUnit.GetComponent<Infantry>().unitHealthIndicator.GetComponent<HealthIndicators>().healthDisplay[attackerUnit.GetComponent<Infantry>().effectiveness];
			attackerMoraleText.text = attackerUnit.GetComponent<Infantry>().morale.ToString();
			if (cpuAttack) {
				attackerMoraleText.text = "??";
			}
			attackerOppText.text = GetOppositionModifier(attackerUnit, defenderUnit).ToString();
			attackerStrText.text = attackerUnit.GetComponent<Infantry>().strength.ToString();
			attackerSupplyText.text = attackerUnit.GetComponent<Infantry>().supply.ToString();
			if (cpuAttack) {
				attackerSupplyText.text = "??";
			}
			attackerTerrainText.text = GetTerrainAttackModifier(attackerUnit, defenderUnit).ToString();			
			defenderIcon.texture = defenderUnit.GetComponent<Renderer>().material.mainTexture;
			defenderUnit.transform.position = new Vector3(defenderUnit.GetComponent<Infantry>().sector1.transform.position.x,
														  2,
														  defenderUnit.GetComponent<Infantry>().sector1.transform.position.z);
			defenderHP.texture = defenderUnit.GetComponent<Infantry>().unitHealthIndicator.GetComponent<HealthIndicators>().healthDisplay[defenderUnit.GetComponent<Infantry>().effectiveness];
			defenderMoraleText.text = defenderUnit.GetComponent<Infantry>().morale.ToString();
			if (cpuDefend) {
				defenderMoraleText.text = "??";
			}
			defenderOppText.text = GetOppositionModifier(defenderUnit, attackerUnit).ToString();
			// The defender's shown strength is its defence value, which matches what ScoreCombat
			// uses for the defending side.
			defenderStrText.text = defenderUnit.GetComponent<Infantry>().defence.ToString();
			defenderSupplyText.text = defenderUnit.GetComponent<Infantry>().supply.ToString();
			if (cpuDefend) {
				defenderSupplyText.text = "??";
			}
			defenderTerrainText.text = GetTerrainDefendModifier(defenderUnit, attackerUnit).ToString();									
	}
	
	/// <summary>
	/// Fills attackerModifier and defenderModifier from scratch. The attacker only loses 30 when
	/// out of supply; every other term concerns the defender. Example: a dug-in, defending unit
	/// that was already attacked this turn gets +15 +25 -10 = +30.
	/// </summary>
	public void GetCombatModifiers(GameObject teamA, GameObject teamB) {
		attackerModifier = 0;
		defenderModifier = 0;
		if (teamB.GetComponent<Infantry>().resting) {
			defenderModifier = defenderModifier - 30;
		}
		if (teamA.GetComponent<Infantry>().supply == 0) {
			attackerModifier = attackerModifier - 30;
		}
		if (teamB.GetComponent<Infantry>().supply == 0) {
			defenderModifier = defenderModifier - 30;
		}		
		if (teamB.GetComponent<Infantry>().artilleryStrike) {
			defenderModifier = defenderModifier - 15;
		}		
		if (teamB.GetComponent<Infantry>().dugIn) {
			defenderModifier = defenderModifier + 15;
		}						
		if (teamB.GetComponent<Infantry>().defending) {
			defenderModifier = defenderModifier + 25;
		}	
		if (teamB.GetComponent<Infantry>().attackedThisTurn) {
			defenderModifier = defenderModifier - 10;
		}
		bool isFlanked = false;
		// Flanking counts when any unit in the defender's attackedBy list shares the attacker's
		// hq, and that includes the same unit attacking again; the -15 is applied once however
		// many such units there are.
		foreach (GameObject flankingUnit in teamB.GetComponent<Infantry>().attackedBy) {
			if (flankingUnit.GetComponent<Infantry>().hq == teamA.GetComponent<Infantry>().hq) {
				isFlanked = true;
			}
		}
		if (isFlanked) {
			defenderModifier = defenderModifier - 15;
		}			
	}
	
	/// <summary>
	/// Looks up the teamA type's bonus against the teamB type by comparing teamB's unit type with
	/// the prefab fields; a type that matches none of them gets 0.
	/// </summary>
	public float GetOppositionModifier(GameObject teamA, GameObject teamB) {
		float oppModify = 0.0f;
		GameObject unitType1 = teamA.GetComponent<Infantry>().unitType;
		GameObject unitType2 = teamB.GetComponent<Infantry>().unitType;
		if (unitType2 == heavyArtillery) {
			oppModify = oppModify + unitType1.GetComponent<UnitDetails>().vsHeavyArt;
		} else if (unitType2 == hQ) {
			oppModify = oppModify + unitType1.GetComponent<UnitDetails>().vsHQ;
		} else if (unitType2 == infantry) {
			oppModify = oppModify + unitType1.GetComponent<UnitDetails>().vsInfantry;
		} else if (unitType2 == lightArtillery) {
			oppModify = oppModify + unitType1.GetComponent<UnitDetails>().vsLightArt;
		} else if (unitType2 == reconnaisance) {
			oppModify = oppModify + unitType1.GetComponent<UnitDetails>().vsRecon;
		} else if (unitType2 == tank) {
			oppModify = oppModify + unitType1.GetComponent<UnitDetails>().vsTank;
		} else if (unitType2 == engineer) {
			oppModify = oppModify + unitType1.GetComponent<UnitDetails>().vsInfantry;
		}
		return oppModify;
	}
	
	/// <summary>
	/// Returns the attacker's terrain bonus. Only the first terrain flag that is set counts, in the
	/// order field, marsh, woodland, river, ferry, town, and a road adds its own bonus on top.
	/// Returns 0 when either unit or the attacker's sector is null.
	/// </summary>
	public float GetTerrainAttackModifier(GameObject teamA, GameObject teamB) {
        if (teamA == null || teamB == null) {
            Debug.Log("One team is NULL. teamA is " + teamA + " teamB is " + teamB);
            return 0;
        }
		if (teamA.GetComponent<Infantry>().sector1 == null) {
			return 0;
		}
		float attack = 0.0f;
		GameObject unitType1 = teamA.GetComponent<Infantry>().unitType;
		GameObject sector1a = teamA.GetComponent<Infantry>().sector1;
		// Units with range above 1 are scored on the target's terrain instead of their own.
		if (teamA.GetComponent<Infantry>().range > 1) {
			sector1a = teamB.GetComponent<Infantry>().sector1;
		}
		if (sector1a != null) {
			if (sector1a.GetComponent<Sector>().field) {
				attack = unitType1.GetComponent<UnitDetails>().attackField;
			} else if (sector1a.GetComponent<Sector>().marsh) {
				attack = unitType1.GetComponent<UnitDetails>().attackMarsh;
			} else if (sector1a.GetComponent<Sector>().woodland) {
				attack = unitType1.GetComponent<UnitDetails>().attackWood;
			} else if (sector1a.GetComponent<Sector>().river) {
				attack = unitType1.GetComponent<UnitDetails>().attackRiver;
			} else if (sector1a.GetComponent<Sector>().ferry) {
				attack = unitType1.GetComponent<UnitDetails>().attackFerry;			
			} else if (sector1a.GetComponent<Sector>().town) {
				attack = unitType1.GetComponent<UnitDetails>().attackTown;
			}
			if (sector1a.GetComponent<Sector>().road) {
				attack = attack + unitType1.GetComponent<UnitDetails>().attackRoad;
			}
		}		
		return attack;
	}
	
	/// <summary>
	/// Returns the defender's terrain bonus from its own sector, using the same first-match order
	/// as the attack version plus a road bonus, then adds defendCanal when the attacker stands
	/// across a canal edge.
	/// </summary>
	public float GetTerrainDefendModifier(GameObject teamA, GameObject teamB) {
		if (teamA.GetComponent<Infantry>().sector1 == null) {
			return 0;
		}
		float defend = 0.0f;
		GameObject unitType1 = teamA.GetComponent<Infantry>().unitType;
		GameObject sector1a = teamA.GetComponent<Infantry>().sector1;
		// Calculate base terrain bonus
		if (sector1a.GetComponent<Sector>().field) {
			defend = unitType1.GetComponent<UnitDetails>().defendField;
		} else if (sector1a.GetComponent<Sector>().marsh) {
			defend = unitType1.GetComponent<UnitDetails>().defendMarsh;
		} else if (sector1a.GetComponent<Sector>().woodland) {
			defend = unitType1.GetComponent<UnitDetails>().defendWood;
		} else if (sector1a.GetComponent<Sector>().river) {
			defend = unitType1.GetComponent<UnitDetails>().defendRiver;
		} else if (sector1a.GetComponent<Sector>().ferry) {
			defend = unitType1.GetComponent<UnitDetails>().defendFerry;	
		} else if (sector1a.GetComponent<Sector>().town) {
			defend = unitType1.GetComponent<UnitDetails>().defendTown;
		}
		if (sector1a.GetComponent<Sector>().road) {
			defend = defend + unitType1.GetComponent<UnitDetails>().defendRoad;
		}
		
		// Calculate canal defensive bonus
		GameObject mySector = teamA.GetComponent<Infantry>().sector1;
		// The loop below expects six neighbour slots; it finds which slot holds the attacker's
		// sector, and a non-adjacent (ranged) attacker leaves attackFrom at -1, so no canal bonus
		// applies.
		GameObject[] adjList = mySector.GetComponent<Sector>().GetAdjacentHex();
		bool canalApplies = false;
		int attackFrom = -1;
		for (int i=0;i<6;i++) {
			if (adjList[i] != null) {
				if (adjList[i] == teamB.GetComponent<Infantry>().sector1) {
					attackFrom = i;
				}
			}
		}
		if (attackFrom != -1) {
			// Slot numbers map to edges as 0 N, 1 NE, 2 SE, 3 S, 4 SW, 5 NW; for example an
			// attacker in slot 2 gets the bonus only if canalSE is set.
			switch (attackFrom) {
				case 0:
					if (mySector.GetComponent<Sector>().canalN) {
						canalApplies = true;
					}
					break;
				case 1:
					if (mySector.GetComponent<Sector>().canalNE) {
						canalApplies = true;
					}
					break;
				case 2:
					if (mySector.GetComponent<Sector>().canalSE) {
						canalApplies = true;
					}
					break;
				case 3:
					if (mySector.GetComponent<Sector>().canalS) {
						canalApplies = true;
					}
					break;
				case 4:
					if (mySector.GetComponent<Sector>().canalSW) {
						canalApplies = true;
					}
					break;
				case 5:
					if (mySector.GetComponent<Sector>().canalNW) {
						canalApplies = true;
					}
					break;
				default:
					break;				
			}	
		}
		if (canalApplies) {
			defend = defend + unitType1.GetComponent<UnitDetails>().defendCanal;
			Debug.Log("Canal defense detected on combat.");
		}
		return defend;
	}
	
	/// <summary>
	/// Computes attackerTotal and defenderTotal as (strength or defence + opposition + terrain)
	/// times the effectiveness, morale, veteran and percentage-modifier factors. Example: strength
	/// 6, opposition 1, terrain 1, effectiveness 10, morale 10, modifier -30 and cpuMod 1 give 8 ×
	/// 1.0 × 1.0 × 1.0 × 0.7 = 5.6. Each total is floored at 1 so that resolveAttack always has a
	/// non-zero sum to roll against.
	/// </summary>
	public void ScoreCombat() {
		GetCombatModifiers(attackerUnit, defenderUnit);	
		// Effectiveness 10 gives a factor of 1.0 and effectiveness 0 gives 0.5; morale 10 gives
		// 1.0 and morale 1 gives 0.775.
		float attackEffMod = (((float)attackerUnit.GetComponent<Infantry>().effectiveness) * 0.05f) + 0.50f;
		float attackMorMod = (((float)attackerUnit.GetComponent<Infantry>().morale) * 0.025f) + 0.75f;
		float attackOppMod = GetOppositionModifier(attackerUnit, defenderUnit);
		float attackStrength = (float)attackerUnit.GetComponent<Infantry>().strength;
		float attackTerrainMod = GetTerrainAttackModifier(attackerUnit, defenderUnit);
		float attackVeteranMod = 1.0f;
		// Units with more than four victories and range 1 get 1.25; this is the same point at
		// which ResolveCombat counts a unit as elite.
		if (attackerUnit.GetComponent<Infantry>().victoryCnt > 4 && attackerUnit.GetComponent<Infantry>().range == 1) {
			attackVeteranMod = 1.25f;
		}
		// Difficulty scaling for the attacker applies whenever cpuActive is true: setting 0 gives
		// 0.8, 2 gives 1.75, 3 gives 2.5, and any other setting leaves 1.0.
		float cpuMod = 1.0f;
		if (missionControl.GetComponent<MissionControl>().cpuActive && gameSettings.GetComponent<GameSettings>().difficultSet == 2) {
			cpuMod = 1.75f;
		}
		if (missionControl.GetComponent<MissionControl>().cpuActive && gameSettings.GetComponent<GameSettings>().difficultSet == 3) {
			cpuMod = 2.50f;
		}	
		if (missionControl.GetComponent<MissionControl>().cpuActive && gameSettings.GetComponent<GameSettings>().difficultSet == 0) {
			cpuMod = 0.80f;
		}		
		attackerTotal = (attackStrength + attackOppMod + attackTerrainMod) * attackEffMod * attackMorMod * attackVeteranMod *
							  ((100.0f + (float)attackerModifier) / 100.0f * cpuMod);
		if (attackerTotal < 1.0f) {
			attackerTotal = 1.0f;
		}
		float defendEffMod = (((float)defenderUnit.GetComponent<Infantry>().effectiveness) * 0.05f) + 0.50f;
		float defendMorMod = (((float)defenderUnit.GetComponent<Infantry>().morale) * 0.025f) + 0.75f;
		float defendOppMod = GetOppositionModifier(defenderUnit, attackerUnit);
		float defendStrength = (float)defenderUnit.GetComponent<Infantry>().defence;
		float defendTerrainMod = GetTerrainDefendModifier(defenderUnit, attackerUnit);
		float defendVeteranMod = 1.0f;
		if (defenderUnit.GetComponent<Infantry>().victoryCnt > 4 && defenderUnit.GetComponent<Infantry>().range == 1) {
			defendVeteranMod = 1.25f;
		}
		// For the defender, the same scaling applies only in a one-player game when cpuActive is
		// false, which is when the CPU side is the one defending.
		cpuMod = 1.0f;
		if (missionControl.GetComponent<MissionControl>().playerCount == 1 && !missionControl.GetComponent<MissionControl>().cpuActive && gameSettings.GetComponent<GameSettings>().difficultSet == 2) {
			cpuMod = 1.75f;
		}	
		if (missionControl.GetComponent<MissionControl>().playerCount == 1 && !missionControl.GetComponent<MissionControl>().cpuActive && gameSettings.GetComponent<GameSettings>().difficultSet == 3) {
			cpuMod = 2.50f;
		}
		if (missionControl.GetComponent<MissionControl>().playerCount == 1 && !missionControl.GetComponent<MissionControl>().cpuActive && gameSettings.GetComponent<GameSettings>().difficultSet == 0) {
			cpuMod = 0.80f;
		}		
		defenderTotal = (defendStrength + defendOppMod + defendTerrainMod) * defendEffMod * defendMorMod * defendVeteranMod *
						((100.0f + (float)defenderModifier) / 100.0f * cpuMod);		
		if (defenderTotal < 1.0f) {
			defenderTotal = 1.0f;
		}			
		float total = 142.0f / (attackerTotal + defenderTotal);
		float attackerPercentage = attackerTotal * total;
		float xPos = successChance.pixelInset.x;
		float yPos = successChance.pixelInset.y;
	}
	
	/// <summary>
	/// Fights one phase. The attacker strikes first with the chosen type, then the defender always
	/// hits back as a normal attack, so only the attacker can pay for an overrun. Damage is added
	/// to GameStats by whose turn it is, the camera shakes in proportion to total hits, and a sound
	/// is chosen by attacker type. After that come morale and victory updates, the retreat roll,
	/// and the choice between ending the phase, offering an advance or hiding the next-phase
	/// button.
	/// </summary>
	public void ResolveCombat(int _type) {  // Type - 0 = Attack as is, 1 = Overrun
		// The action buttons are hidden before scoring so that no second order can be given while
		// this phase resolves.
		attackButton.GetComponent<GUITexture>().enabled = false;
		withdrawButton.GetComponent<GUITexture>().enabled = false;
		overrunButton.GetComponent<GUITexture>().enabled = false;
		retreatButton.GetComponent<GUITexture>().enabled = false;
		ScoreCombat();
		// The CPU upgrades a plain attack to an overrun only on the final phase, only with more than
		// 7 supply and assault points left, and only when its score at least matches the defender's.
		if (_type == 0 && cpuTurn && cpuSupply > 7 && missionControl.GetComponent<MissionControl>().usedAssaultPoints > 0 && combatPhase == combatTotal && attackerTotal >= defenderTotal) {
			_type = 1;
			missionControl.GetComponent<MissionControl>().DeductAssaultPoints();
		}
		int attackerHit = resolveAttack(attackerUnit, defenderUnit, attackerTotal, defenderTotal, _type, defenderHP, attackerIcon, defenderIcon);
		attackerDamage = attackerDamage + attackerHit;
		returnAttackHit = attackerHit;
		if (attackerHit > 0) {
			p1Hits++;
			if (missionControl.GetComponent<MissionControl>().alliedTurn) {
				missionControl.GetComponent<GameStats>().alliedDamageDone = missionControl.GetComponent<GameStats>().alliedDamageDone + attackerHit;
			} else {
				missionControl.GetComponent<GameStats>().axisDamageDone = missionControl.GetComponent<GameStats>().axisDamageDone + attackerHit;
			}
		}
		int defenderHit = resolveAttack(defenderUnit, attackerUnit, defenderTotal, attackerTotal, 0, attackerHP, defenderIcon, attackerIcon);
		defenderDamage = defenderDamage + defenderHit;
		returnDefendHit = defenderHit;
		if (defenderHit > 0) {
			p2Hits++;
			if (missionControl.GetComponent<MissionControl>().alliedTurn) {
				missionControl.GetComponent<GameStats>().axisDamageDone = missionControl.GetComponent<GameStats>().axisDamageDone +  defenderHit;
			} else {
				missionControl.GetComponent<GameStats>().alliedDamageDone = missionControl.GetComponent<GameStats>().alliedDamageDone + defenderHit;
			}
		}
		// The shake strength is the sum of both strikes, so a 3-point hit and a 2-point hit shake
		// at 5.
		if (attackerHit > 0 || defenderHit > 0) {
			StartCoroutine(cameraControl.GetComponent<CameraControl>().CameraShake(attackerHit + defenderHit));
		}
		if (attackerUnit.GetComponent<Infantry>().unitType == missionControl.GetComponent<MissionControl>().heavyArtilleryUnitType) {
			GetComponent<AudioSource>().PlayOneShot(shellFire);			
		} else if (attackerUnit.GetComponent<Infantry>().unitType == missionControl.GetComponent<MissionControl>().lightArtilleryUnitType) {
			GetComponent<AudioSource>().PlayOneShot(mortarFire);			
		} else if (attackerUnit.GetComponent<Infantry>().unitType == missionControl.GetComponent<MissionControl>().tankUnitType) {
			GetComponent<AudioSource>().PlayOneShot(tankFire);			
		} else if (attackerHit > 0 && defenderHit > 0) {
			int ranmg = UnityEngine.Random.Range(0, doubleMachineGunFire.Length);
			GetComponent<AudioSource>().PlayOneShot(doubleMachineGunFire[ranmg]);			
		} else {
			int ranmg = UnityEngine.Random.Range(0, singleMachineGunFire.Length);
			GetComponent<AudioSource>().PlayOneShot(singleMachineGunFire[ranmg]);					
		}
		
		// The flag is only stored here; EndCombat copies it to the defender, where it gives -15 in
		// later GetCombatModifiers calls.
		if (combatDistance > 1) {
			artilleryStrike = true;
		}
		
		bool retreatCheck = false;		
		
		// Destroying the enemy gives +2 morale, and winning on damage in the final phase gives +1;
		// either adds a victory. An elite unit is counted only when victoryCnt becomes exactly 5
		// on a range-1 unit, so each unit is counted once.
		if (defenderDestroyed) {
			attackerUnit.GetComponent<Infantry>().morale = attackerUnit.GetComponent<Infantry>().morale + 2;
			attackerUnit.GetComponent<Infantry>().victoryCnt = attackerUnit.GetComponent<Infantry>().victoryCnt + 1;
			if (attackerUnit.GetComponent<Infantry>().victoryCnt == 5 && attackerUnit.GetComponent<Infantry>().range == 1) {
				if (missionControl.GetComponent<MissionControl>().alliedTurn) {
					missionControl.GetComponent<GameStats>().alliedEliteUnits = missionControl.GetComponent<GameStats>().alliedEliteUnits + 1;
				} else {
					missionControl.GetComponent<GameStats>().axisEliteUnits = missionControl.GetComponent<GameStats>().axisEliteUnits + 1;
				}
			}
		} else if (combatPhase == combatTotal && attackerDamage > defenderDamage && (!defenderDestroyed)) {
			attackerUnit.GetComponent<Infantry>().morale = attackerUnit.GetComponent<Infantry>().morale + 1;
			attackerUnit.GetComponent<Infantry>().victoryCnt = attackerUnit.GetComponent<Infantry>().victoryCnt + 1;
			if (attackerUnit.GetComponent<Infantry>().victoryCnt == 5 && attackerUnit.GetComponent<Infantry>().range == 1) {
				if (missionControl.GetComponent<MissionControl>().alliedTurn) {
					missionControl.GetComponent<GameStats>().alliedEliteUnits = missionControl.GetComponent<GameStats>().alliedEliteUnits + 1;
				} else {
					missionControl.GetComponent<GameStats>().axisEliteUnits = missionControl.GetComponent<GameStats>().axisEliteUnits + 1;
				}
			}
		}
		if (attackerDestroyed) {
			defenderUnit.GetComponent<Infantry>().morale = defenderUnit.GetComponent<Infantry>().morale + 2;
			defenderUnit.GetComponent<Infantry>().victoryCnt = defenderUnit.GetComponent<Infantry>().victoryCnt + 1;
			if (defenderUnit.GetComponent<Infantry>().victoryCnt == 5 && defenderUnit.GetComponent<Infantry>().range == 1) {
				if (missionControl.GetComponent<MissionControl>().alliedTurn) {
					missionControl.GetComponent<GameStats>().axisEliteUnits = missionControl.GetComponent<GameStats>().axisEliteUnits + 1;
				} else {
					missionControl.GetComponent<GameStats>().alliedEliteUnits = missionControl.GetComponent<GameStats>().alliedEliteUnits + 1;
				}
			}
		} else if (combatPhase == combatTotal && defenderDamage > attackerDamage && (!attackerDestroyed)) {
			defenderUnit.GetComponent<Infantry>().morale = defenderUnit.GetComponent<Infantry>().morale + 1;
			defenderUnit.GetComponent<Infantry>().victoryCnt = defenderUnit.GetComponent<Infantry>().victoryCnt + 1;
			if (defenderUnit.GetComponent<Infantry>().victoryCnt == 5 && defenderUnit.GetComponent<Infantry>().range == 1) {
				if (missionControl.GetComponent<MissionControl>().alliedTurn) {
					missionControl.GetComponent<GameStats>().axisEliteUnits = missionControl.GetComponent<GameStats>().axisEliteUnits + 1;
				} else {
					missionControl.GetComponent<GameStats>().alliedEliteUnits = missionControl.GetComponent<GameStats>().alliedEliteUnits + 1;
				}
			}
		}
		// Morale losses and retreat rolls apply only while both units survive. Random.Range(1, 10)
		// returns 1 to 9, so a defender retreats when the roll beats its morale: morale 4 retreats
		// on 5 to 9, a 5-in-9 chance, and morale 9 or 10 never retreats from this roll.
		if ((!defenderDestroyed) && ((!attackerDestroyed))) {
			if (combatPhase == combatTotal && defenderDamage > attackerDamage) {
				attackerUnit.GetComponent<Infantry>().morale = attackerUnit.GetComponent<Infantry>().morale - 1;
			}
			if (combatPhase == combatTotal && attackerDamage > defenderDamage) {
				defenderUnit.GetComponent<Infantry>().morale = defenderUnit.GetComponent<Infantry>().morale - 1;
				int ranSucc = UnityEngine.Random.Range(1, 10);
				if (ranSucc > defenderUnit.GetComponent<Infantry>().morale) {
					retreatCheck = true;
				}
			}
			// A heavy hit is one larger than half the defender's remaining effectiveness, with
			// integer division and measured after the damage: effectiveness 7 dropping to 3 by a
			// hit of 4 compares 4 > 1 and counts.
			if (attackerHit > defenderUnit.GetComponent<Infantry>().effectiveness / 2) {
				defenderUnit.GetComponent<Infantry>().morale = defenderUnit.GetComponent<Infantry>().morale - 1;
				int ranSucc = UnityEngine.Random.Range(1, 10);
				if (ranSucc > defenderUnit.GetComponent<Infantry>().morale) {
					retreatCheck = true;
				}					
			}
		}
		// Morale is clamped to 1 to 10 after all the gains and losses above, before the retreat
		// handling.
		if (defenderUnit.GetComponent<Infantry>().morale > 10) {
			defenderUnit.GetComponent<Infantry>().morale = 10;
		}
		if (attackerUnit.GetComponent<Infantry>().morale > 10) {
			attackerUnit.GetComponent<Infantry>().morale = 10;
		}
		if (defenderUnit.GetComponent<Infantry>().morale < 1) {
			defenderUnit.GetComponent<Infantry>().morale = 1;
		}
		if (attackerUnit.GetComponent<Infantry>().morale < 1) {
			attackerUnit.GetComponent<Infantry>().morale = 1;
		}
		if (retreatCheck) {
			// Artillery attackers never force a retreat.
			if (attackerUnit.GetComponent<Infantry>().unitType == missionControl.GetComponent<MissionControl>().heavyArtilleryUnitType ||
				attackerUnit.GetComponent<Infantry>().unitType == missionControl.GetComponent<MissionControl>().lightArtilleryUnitType) {
				retreatCheck = false;
			} else {			
				retreatToSector = retreatSector();
				// retreatSector returns the defender's own sector when no neighbour is free, and
				// the defender then loses morale instead of moving.
				if (retreatToSector == defenderUnit.GetComponent<Infantry>().sector1) {
					retreatCheck = false;
					defenderUnit.GetComponent<Infantry>().morale --;
				} else {
					// A retreat ends the combat. Setting movement_left to 10 lets MoveUnit carry
					// the unit regardless of its remaining moves, and the resting, dug-in and
					// defending bonuses are lost.
					combatPhase = combatTotal;
					defenderUnit.GetComponent<Infantry>().movement_left = 10.0f;
					defenderUnit.GetComponent<Infantry>().sector2 = retreatToSector;
					defenderUnit.GetComponent<Infantry>().resting = false;
					defenderUnit.GetComponent<Infantry>().dugIn = false;
					defenderUnit.GetComponent<Infantry>().defending = false;
					defenderUnit.GetComponent<Infantry>().MoveUnit();
					// After the move the vacated sector is checked again; if it is still occupied
					// or is not passable terrain, retreatCheck is cleared and no advance follows.
					if (!VerifySectorMove(retreatFromSector)) {
						retreatCheck = false;
					}
					if (missionControl.GetComponent<MissionControl>().alliedTurn) {
						missionControl.GetComponent<GameStats>().axisRetreats++;
					} else {
						missionControl.GetComponent<GameStats>().alliedRetreats++;
					}
				}
			}
		}
		// Phases still remain, so nothing more is done here.
		if (combatPhase < combatTotal) {
		} else if ((retreatCheck || defenderDestroyed) && combatDistance == 1 && (!attackerDestroyed)) {
			if (!cpuTurn) {	// Player controlled 
				// A human attacker is offered the advance button only if the base terrain cost of
				// the vacated sector fits within its movement stat.
				float moveCost = retreatFromSector.GetComponent<Sector>().GetMoveCost(attackerUnit.GetComponent<Infantry>().unitType, -1);  // Get base terrain cost
				Debug.Log("Advance move cost is " + moveCost);
				if (moveCost <= attackerUnit.GetComponent<Infantry>().movement) {
					setCombat.GetComponent<SetCombat>().advanceEnabled = true;
				}			
			} else {   // CPU controlled
				Debug.Log("Checking for advance.");
				// The CPU advances when the vacated sector is an objective, or in blitz mode when,
				// after SetDistancePlus recalculates distances toward its target, that sector has
				// a lower distance than the attacker's own sector.
				foreach (GameObject objectiveHex in missionControl.GetComponent<MissionControl>().objectiveSector) {
					if (objectiveHex == retreatFromSector) {
						AdvanceAttacker();
					} else if (attackerUnit.GetComponent<Infantry>().gameObject.GetComponent<CpuMovement>().blitzMode) {
						GameObject blitzMoveTarget = attackerUnit.GetComponent<Infantry>().gameObject.GetComponent<CpuMovement>().targetSector;				
						missionControl.GetComponent<MissionControl>().SetDistancePlus(blitzMoveTarget, 100f, attackerUnit);
						if (retreatFromSector.GetComponent<Sector>().distance < attackerUnit.GetComponent<Infantry>().sector1.GetComponent<Sector>().distance) {
							AdvanceAttacker();
						}
					}
				}
				nextPhaseButton.GetComponent<GUITexture>().enabled = false;
			}
		} else {
			nextPhaseButton.GetComponent<GUITexture>().enabled = false;
		}
	}
	
	/// <summary>
	/// Moves the attacker into the vacated defender sector. Movement is set to 10 so MoveUnit can
	/// carry out the step, then set to 0 so the unit cannot move further this turn.
	/// </summary>
	public void AdvanceAttacker() {
		attackerUnit.GetComponent<Infantry>().movement_left = 10.0f;
		attackerUnit.GetComponent<Infantry>().sector2 = retreatFromSector;
		attackerUnit.GetComponent<Infantry>().MoveUnit();
		attackerUnit.GetComponent<Infantry>().movement_left = 0.0f;		
	}
	
	/// <summary>
	/// Rolls a single strike and returns the damage it did. Both scores are multiplied by 100 and
	/// truncated to int; the receiving side's score is multiplied by 1.5 between hours 20 and 6.
	/// The roll runs from 1 to the sum of both, and a roll at or below the striker's score hits.
	/// Example by day: 3.0 against 2.0 gives 300 and 200, a roll of 1 to 500, and a 60 percent
	/// chance to hit.
	/// </summary>
	int resolveAttack(GameObject _attacker, GameObject _defender, float _attackerScore, float _defenderScore, int _attackType, GUITexture _defenderHP, GUITexture _attackerIcon, GUITexture _defenderIcon) {
		// _attacker score and _defender score already include any modifiers.  _attackType 0 is normal combat, 1 is over run (over-ride normal retreat and uses supplies).
        // _defender is recipient of attack and may take damage, not necessarily the defender!
		int damage = 0;
		_attackerScore = _attackerScore * 100.0f; 
		_defenderScore = _defenderScore * 100.0f; 
		float nightDefenceMod = 1.0f;
		if (missionControl.GetComponent<MissionControl>().timeHour >= 20 ||
			missionControl.GetComponent<MissionControl>().timeHour <= 6) {
			nightDefenceMod = 1.5f;	// Night defence bonus
		}
		int intAttackScore = (int)_attackerScore;
		int intDefendScore = (int)(_defenderScore * nightDefenceMod);
		// Random.Range with int arguments excludes the upper bound, hence the + 1, so the roll can
		// reach the full sum.
		int ranSucc = UnityEngine.Random.Range(1, intAttackScore + intDefendScore + 1);
		float floatTotal = (float)(intAttackScore + intDefendScore);
		float floatScore = ((float)ranSucc / floatTotal) * 100.0f;
		float floatScoreInv = 100.0f - floatScore;
		// A roll in the lower half of the range adds a luck point for the side of the combat's
		// attacking unit, and a roll in the upper half adds it for the other side; the side is
		// taken from attackerUnit, not from _attacker.
		if (floatScoreInv > 50.0f) {
			if (attackerUnit.GetComponent<Infantry>().allied) {
				missionControl.GetComponent<GameStats>().alliedLuck = missionControl.GetComponent<GameStats>().alliedLuck + 1;
			} else {
				missionControl.GetComponent<GameStats>().axisLuck = missionControl.GetComponent<GameStats>().axisLuck + 1;
			}
		} else {
			if (attackerUnit.GetComponent<Infantry>().allied) {
				missionControl.GetComponent<GameStats>().axisLuck = missionControl.GetComponent<GameStats>().axisLuck + 1;
			} else {
				missionControl.GetComponent<GameStats>().alliedLuck = missionControl.GetComponent<GameStats>().alliedLuck + 1;
			}
		}
		int damageCaused = 0;
		// The overrun costs 2 supply as soon as the strike is attempted, even when it misses or is
		// out of range.
		if (_attackType == 1) {  // Apply overrun cost
			_attacker.GetComponent<Infantry>().supply = _attacker.GetComponent<Infantry>().supply - 2;
			if (_attacker.GetComponent<Infantry>().allied) {
				missionControl.GetComponent<GameStats>().alliedSupplyUsed = missionControl.GetComponent<GameStats>().alliedSupplyUsed + 2;
			} else {
				missionControl.GetComponent<GameStats>().axisSupplyUsed = missionControl.GetComponent<GameStats>().axisSupplyUsed + 2;
			}
		}
		// A striker whose range is below combatDistance does no damage, but its roll still counts
		// toward luck.
		if (combatDistance > _attacker.GetComponent<Infantry>().range) {
		} else if (ranSucc <= intAttackScore) {  // Successful attack
			// Damage is 1 to strength/2: strength 8 gives 1 to 4, and an overrun doubles it to 2
			// to 8.
			damageCaused = UnityEngine.Random.Range(1, _attacker.GetComponent<Infantry>().strength / 2 + 1);
			if (_attacker.GetComponent<Infantry>().unitType == missionControl.GetComponent<MissionControl>().heavyArtilleryUnitType ||
				_attacker.GetComponent<Infantry>().unitType == missionControl.GetComponent<MissionControl>().lightArtilleryUnitType) {
				if (_defender.GetComponent<Infantry>().morale > 0) {
					_defender.GetComponent<Infantry>().morale --;
				}
			}
			if (_attackType == 1) {
				damageCaused = damageCaused * 2;
			}
			damage = damageCaused;
			_defender.GetComponent<Infantry>().effectiveness = _defender.GetComponent<Infantry>().effectiveness - damageCaused;	
			if (_defender.GetComponent<Infantry>().sector1.GetComponent<Sector>().smokeDuration == 0) {
				_defender.GetComponent<Infantry>().sector1.GetComponent<Sector>().createSmoke(true);
			}
			// Effectiveness is clamped at 0 before it indexes healthDisplay below.
			if (_defender.GetComponent<Infantry>().effectiveness < 0) {
				_defender.GetComponent<Infantry>().effectiveness = 0;
			} 		
			_defenderHP.texture = _defender.GetComponent<Infantry>().unitHealthIndicator.GetComponent<HealthIndicators>().healthDisplay[_defender.GetComponent<Infantry>().effectiveness];            
			_defender.GetComponent<Infantry>().unitHealthIndicator.GetComponent<Renderer>().material.mainTexture = _defender.GetComponent<Infantry>().unitHealthIndicator.GetComponent<HealthIndicators>().healthDisplay[_defender.GetComponent<Infantry>().effectiveness];
			// A destroyed unit loses its icons and is removed, the loss is credited to the right
			// side depending on whose turn it is, and combatPhase jumps to combatTotal so this
			// becomes the final phase.
			if (_defender.GetComponent<Infantry>().effectiveness <= 0) {
				_defenderIcon.GetComponent<GUITexture>().texture = null;
				_defenderHP.GetComponent<GUITexture>().texture = null;
				_defender.GetComponent<Infantry>().DestroyUnit();
				if (_defender == defenderUnit) {
					defenderDestroyed = true;
					if (missionControl.GetComponent<MissionControl>().alliedTurn) {
						missionControl.GetComponent<GameStats>().axisUnitsDestroyed = missionControl.GetComponent<GameStats>().axisUnitsDestroyed + 1;
					} else {
						missionControl.GetComponent<GameStats>().alliedUnitsDestroyed = missionControl.GetComponent<GameStats>().alliedUnitsDestroyed + 1;
					}
					Debug.Log ("Defender destroyed");
				} else {
					attackerDestroyed = true;
					if (missionControl.GetComponent<MissionControl>().alliedTurn) {
						missionControl.GetComponent<GameStats>().alliedUnitsDestroyed = missionControl.GetComponent<GameStats>().alliedUnitsDestroyed + 1;
					} else {
						missionControl.GetComponent<GameStats>().axisUnitsDestroyed = missionControl.GetComponent<GameStats>().axisUnitsDestroyed + 1;
					}
					Debug.Log ("Attacker destroyed");
				}
				combatPhase = combatTotal;
			} 		
		}
		return damage;
	}

	/// <summary>
	/// Picks a retreat square for the defender. It first finds the attacker's neighbour slot, then
	/// tries the opposite slot (slot + 3, wrapped), then the slot after it, then the slot before
	/// the opposite. Example: attacker in slot 1 gives tries in slots 4, 5, then 3. When the
	/// attacker is not adjacent, slot 0 is assumed. If none pass VerifySectorMove, the defender's
	/// own sector is returned.
	/// </summary>
	GameObject retreatSector() {
		GameObject returnsSector = defenderUnit.GetComponent<Infantry>().sector1;
			
		bool done = false;
		int count = 0;
		int hexIndex = 0;
		GameObject attackerSector = attackerUnit.GetComponent<Infantry>().sector1;
		GameObject defenderSector = defenderUnit.GetComponent<Infantry>().sector1;
		GameObject[] adjHexes = defenderSector.GetComponent<Sector>().GetAdjacentHex();
		foreach (GameObject hexA in adjHexes) {
			if (hexA == attackerSector) {
				count = hexIndex;
			}
			hexIndex++;
		}
		count = count + 3;
		if (count > 5) {
			count = count - 6;
		}		
		if (VerifySectorMove(adjHexes[count])) {
			returnsSector = adjHexes[count];
			done = true;
		}
		if (!done) {
			count++;
			if (count > 5) {
				count = count - 6;
			}
			if (VerifySectorMove(adjHexes[count])) {
				returnsSector = adjHexes[count];
				done = true;
			}	
		}
		if (!done) {
			count = count - 2;
			if (count < 0) {
				count = count + 6;
			}
			if (VerifySectorMove(adjHexes[count])) {
				returnsSector = adjHexes[count];
				done = true;
			}	
		}		
		return returnsSector;
	}
	
	/// <summary>
	/// Accepts only non-null road, town, field or woodland sectors that no unit in allUnits
	/// currently occupies.
	/// </summary>
	bool VerifySectorMove(GameObject sector) {
		if (sector == null) {
			return false;
		}
		if (sector.GetComponent<Sector>().road || sector.GetComponent<Sector>().town || sector.GetComponent<Sector>().field
		    || sector.GetComponent<Sector>().woodland) { // acceptable sectors
			foreach (GameObject unit in missionControl.GetComponent<MissionControl>().unitControl.GetComponent<UnitControl>().allUnits) {
				if (unit.GetComponent<Infantry>().sector1 == sector) {
					return false;  // Occupied sector
				}
			}
			return true;
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// Handles a withdrawal after phase 1. With _type 0 the defender gets a free strike using the
	/// totals from the last ScoreCombat, and its damage counts toward p2Hits. Any other _type gives
	/// no strike, and the defender spends one supply instead.
	/// </summary>
	public void CancelCombat(int _type) {
		// Cancelling in phase 1 fires nothing: a phase-1 retreat ends the combat at once in
		// SetCombat, and EndCombat then charges no supply.
		if (combatPhase == 1) {
			return;
		}			
		if (_type == 0) {  // Defender as attacker		
			returnAttackHit = 0;
			returnDefendHit = resolveAttack(defenderUnit, attackerUnit, defenderTotal, attackerTotal, _type, attackerHP, defenderIcon, attackerIcon);
			if (returnDefendHit > 0) {
				p2Hits++;				
				StartCoroutine(cameraControl.GetComponent<CameraControl>().CameraShake(returnDefendHit));
			}
		} else {  // Use support for combat - Automatic fail
			returnAttackHit = 0;
			returnDefendHit = 0;
			defenderUnit.GetComponent<Infantry>().supply = defenderUnit.GetComponent<Infantry>().supply - 1;
			if (defenderUnit.GetComponent<Infantry>().allied) {
				missionControl.GetComponent<GameStats>().alliedSupplyUsed++;
			} else {
				missionControl.GetComponent<GameStats>().axisSupplyUsed++;
			}			
		}
	}	
	
	/// <summary>
	/// Advances the phase counter and redraws the panel, so the numbers shown reflect any morale,
	/// effectiveness or supply changed in the last phase.
	/// </summary>
	public void NextPhase() {
		combatPhase ++;
		EnableWindow();
	}
	
	/// <summary>
	/// Closes the combat. The attacker pays one supply only if the combat went past phase 1 and it
	/// still has supply, so supply never goes negative here. Non-artillery attacks past phase 1 set
	/// attackedThisTurn and add the attacker to attackedBy; these drive the -10 and flanking -15 in
	/// later GetCombatModifiers calls. Then the map is re-enabled and the result is added to
	/// combatCommentary.
	/// </summary>
	public void EndCombat() {
		if (combatPhase != 1 && attackerUnit.GetComponent<Infantry>().supply > 0 ) {
			attackerUnit.GetComponent<Infantry>().supply--;
			if (attackerUnit.GetComponent<Infantry>().allied) {
				missionControl.GetComponent<GameStats>().alliedSupplyUsed ++;
			} else {
				missionControl.GetComponent<GameStats>().axisSupplyUsed++;
			}
		}
		attackerUnit.GetComponent<Infantry>().combatComplete = true;
		if (attackerUnit.GetComponent<Infantry>().unitType != missionControl.GetComponent<MissionControl>().heavyArtilleryUnitType &&
			attackerUnit.GetComponent<Infantry>().unitType != missionControl.GetComponent<MissionControl>().lightArtilleryUnitType &&
			combatPhase != 1) {
			defenderUnit.GetComponent<Infantry>().attackedThisTurn = true;
			defenderUnit.GetComponent<Infantry>().attackedBy.Add(attackerUnit);
		}
		if (artilleryStrike) {
			defenderUnit.GetComponent<Infantry>().artilleryStrike = true;
		}
		 // Clearing the grid and re-enabling the map returns control to the map; the unit display
		 // is refreshed only when the CPU did not start the combat.
		 missionControl.GetComponent<MissionControl>().ClearGrid(false);
		if (!cpuTurn) {
			missionControl.GetComponent<MissionControl>().RefreshUnitDisplay();
		}
		missionControl.GetComponent<MissionControl>().mapEnabled = true;
		combatCommentary = combatCommentary +
						attackerUnit.GetComponent<Infantry>().unitName1 + " attacked " +
						defenderUnit.GetComponent<Infantry>().unitName1;
		combatCommentary = combatCommentary + " causing " + attackerDamage.ToString() + " damage and receiving " + defenderDamage.ToString() + " damage.";
		if (attackerDestroyed) {
			combatCommentary = combatCommentary + " " + attackerUnit.GetComponent<Infantry>().unitName1 + " was destroyed.";
		}
		if (defenderDestroyed) {
			combatCommentary = combatCommentary + " " + defenderUnit.GetComponent<Infantry>().unitName1 + " was destroyed.";
		}
		// Each combat's entry ends with " +++ ", which separates entries in the running commentary
		// string.
		combatCommentary = combatCommentary + " +++ ";

		if (missionControl.GetComponent<MissionControl>().alliedTurn) {
			missionControl.GetComponent<GameStats>().alliedAttacks++;
		} else {
			missionControl.GetComponent<GameStats>().axisAttacks++;
		}

	}
}
