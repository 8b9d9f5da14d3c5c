using UnityEngine;

public class PinchZoom : MonoBehaviour
{
	public GameObject missionControl;
	public GameObject gameSettings;
	public float zoomSpeed = 0.1f;

	/// <summary>
	/// Pinching changes the main camera's field of view and is ignored while combatBox1 is shown.
	/// </summary>
	void Update ()
	{
		if (missionControl.GetComponent <MissionControl>().combatControl.GetComponent <Combat>().combatBox1.enabled)
		{
			return;
		}

		if (Input.touchCount == 2)
		{
			Touch touchZero = Input.GetTouch(0);
			Touch touchOne = Input.GetTouch(1);
			
			// Find the position in the previous frame of each touch.
			Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
			Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
			
			// Find the magnitude of the vector (the distance) between the touches in each frame.
			float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
			float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
			
			// Find the difference in the distances between each frame.
			float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

			// mapScrollSpeed + 0.5 scales sensitivity; at 0.5 the factor is 1, so a 20-pixel pinch
			// with zoomSpeed 0.1 changes the view by 2 degrees.
			Camera.main.fieldOfView += deltaMagnitudeDiff * zoomSpeed * (gameSettings.GetComponent <GameSettings>().mapScrollSpeed + 0.5f);
			// Field of view stays between 80 and 170 degrees.
			Camera.main.fieldOfView = Mathf.Clamp (Camera.main.fieldOfView, 80f, 170f);
		}
	}
}
