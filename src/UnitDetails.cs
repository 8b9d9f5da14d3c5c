/*
 * Holds the fixed figures for one unit type as Unity inspector fields: movement, attack, defence
 * and range values per terrain, values against each unit type, combat phases, vision range and a
 * CPU movement priority. Its one method plays the type's movement sound through the GameObject's
 * AudioSource.
 */
using UnityEngine;

public class UnitDetails : MonoBehaviour {

	public string unitTypeName;
	/// <summary>
	/// All the movement, attack, defence and range factors start at zero, so any left unset in the
	/// inspector keep that value.
	/// </summary>
	public float baseMovement = 0.0f;
	public float roadMovement = 0.0f;
	public float fieldMovement = 0.0f;
	public float marshMovement = 0.0f;
	public float woodMovement = 0.0f;
	public float canalMovement = 0.0f;
	public float ferryMovement = 0.0f;	
	public float townMovement = 0.0f;
	public float riverMovement = 0.0f;
	public float baseAttack = 0.0f;
	public float baseDefence = 0.0f;
	public int vsHQ = 0;
	public int vsInfantry = 0;
	public int vsRecon = 0;
	public int vsLightArt = 0;
	public int vsHeavyArt = 0;
	public int vsTank = 0;
	public float attackRoad = 0.0f;
	public float attackField = 0.0f;
	public float attackMarsh = 0.0f;
	public float attackWood = 0.0f;
	public float attackCanal = 0.0f;
	public float attackFerry = 0.0f;
	public float attackRiver = 0.0f;
	public float attackHill = 0.0f;
	public float attackTown = 0.0f;
	public float defendRoad = 0.0f;
	public float defendField = 0.0f;
	public float defendMarsh = 0.0f;
	public float defendWood = 0.0f;
	public float defendCanal = 0.0f;
	public float defendFerry = 0.0f;
	public float defendRiver = 0.0f;
	public float defendHill = 0.0f;
	public float defendTown = 0.0f;
	public float baseRange = 0.0f;
	public float roadRange = 0.0f;
	public float fieldRange = 0.0f;
	public float marshRange = 0.0f;
	public float woodRange = 0.0f;
	public float canalRange = 0.0f;
	public float ferryRange = 0.0f;
	public float riverRange = 0.0f;
	public float hillRange = 0.0f;
	public float townRange = 0.0f;
	/// <summary>
	/// These defaults of 3 and 4 apply only until the inspector stores other values for the
	/// component.
	/// </summary>
	public int combatPhases = 3;
	public int visionRange = 4;
	public int cpuMovementPriority;
	public AudioClip unitMovementSound;

	public void PlayMovementSound () {
		// Needs an AudioSource on the same GameObject, because GetComponent finds nothing
		// otherwise.
		GetComponent<AudioSource>().PlayOneShot(unitMovementSound);
	}

}
