/*
 * Loads the scene named in levelName when OnClick runs, and does nothing if the name is empty.
 */
using UnityEngine;

public class LoadSceneOnClick : MonoBehaviour {

	public string levelName;

	void OnClick()
	{
		if (!string.IsNullOrEmpty(levelName))
		{
			Application.LoadLevel(levelName);
		}
	}
}
