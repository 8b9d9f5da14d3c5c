using UnityEngine;

[System.Serializable]
public class Row{		// Object to help with creating the map, Rows contain the hex array for building the map
	public GameObject[] hexCol;
}
