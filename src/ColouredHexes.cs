/*
 * Holds three hex object references for other components to use.
 */
using UnityEngine;

public class ColouredHexes : MonoBehaviour {

	public GameObject blueHex;
	public GameObject blackHex;
	public GameObject whiteHex;
}
