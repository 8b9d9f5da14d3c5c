using UnityEngine;

public static class Utils {

	/// <summary>
	/// Makes a new UI row from the prefab under the parent and returns it.
	/// </summary>
	public static GameObject Instantiate2D(GameObject prefab, GameObject parent) {
		GameObject row = Object.Instantiate(prefab);
		row.transform.SetParent(parent.transform);
		row.SetActive(true);
		return row;
	}
}
