/*
 * Holds references and scroll fields for news text but defines no behaviour.
 */
using UnityEngine;

public class NewsTicker : MonoBehaviour
{
	public GameObject missionControl;
	public GUIText newsText;

	private float timeReset;
	private float sizeX;
	private int currentX = 400;
}
