/*
 * Forwards button presses to the MoreGamesController that Start finds in the scene.
 */
using UnityEngine;

public class MoreGamesBt : MonoBehaviour 
{
	MoreGamesController controller;

	void Start()
	{
		if (controller == null)
		{
			controller = FindObjectOfType<MoreGamesController>();
		}
	}

	public void OnPress()
	{
		controller.OnClick();
	}
}
