/*
 * Moves the camera, and the light that follows it, every frame. Other components start a timed pan
 * by setting endPos and moveActive. The player can drag with the mouse or a touch, scroll with the
 * axis keys, or change height with Shift or the scroll wheel. A two-finger touch or the
 * instructions screen stops everything. Any open MissionControl panel blocks player input, but a
 * pan that has already started still runs. screenMove tells other code whether the last press
 * became a drag.
 */
using System;
using System.Collections;
using UnityEngine;

public class CameraControl : MonoBehaviour
{
	
	public float cameraSpeed = 500f;
	public float mouseSpeed = 25f;
	public float tabMouseSpeed = 5000f;
	private float dragSpeed = 15f;
	private float tabDragSpeed = 5f;
	private Vector3 dragOrigin;

	private float startTime;
	private float cameraMoveTime = 0.5f;
	private Vector3 startPos;
	public Vector3 endPos;

	public bool moveActive = false;
	private bool moveRunning = false;

	/// <summary>
	/// This is set once a held press moves after more than 0.25 seconds, and cleared on each new
	/// press.
	/// </summary>
	public bool screenMove = false;

	public GameObject missionControl;
	public GameObject instructionsScreen;
	public GameObject gameSettings;

	private float buttonDownTime;

	public Light lt;


	void Start()
	{
		// Mobile platforms use stronger zoom and weaker drag. The Windows player flips the sign of
		// scroll-wheel zoom.
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			mouseSpeed = tabMouseSpeed;
			dragSpeed = tabDragSpeed;
		}

		if (Application.platform == RuntimePlatform.WindowsPlayer) {
			mouseSpeed = mouseSpeed * -1;
		}
	}


	void Update()
	{
		if (Input.touchCount == 2)
		{
			return;
		}

		if(instructionsScreen.activeSelf)
		{
			return;
		}

		if (moveActive) 
		{
			if(moveRunning == false)
			{
				startTime = Time.time;
				moveRunning = true;
				startPos = transform.position;
			}
			// The pan fraction is the elapsed time divided by 0.5 seconds, so after 0.25 seconds
			// the camera is halfway. Lerp clamps the fraction at 1.
			transform.position = Vector3.Lerp(startPos, endPos, (Time.time - startTime) / cameraMoveTime);

			if(Time.time - startTime >= cameraMoveTime)
			{
				moveActive = false;
				moveRunning = false;
			}

			lt.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		}

		// This is checked after the scripted pan, so a pan finishes even while a panel is open.
		if (StopMapMove ())
						return;

		if (Input.GetMouseButtonDown (0)) {
			dragOrigin = Input.mousePosition;
			screenMove = false;
			buttonDownTime = Time.time;
			return;
		}

		if (Input.GetMouseButton (0)) {
			Vector3 offset = dragOrigin - Input.mousePosition;
			// dragOrigin is reset whenever the pointer moves, so the offset is only the movement
			// since the last frame. With the default dragSpeed of 15 and mapScrollSpeed 0.5, a 10
			// pixel move shifts the camera 150 units, against the direction of the move.
			Vector3 move = new Vector3 (offset.x * dragSpeed * (gameSettings.GetComponent<GameSettings>().mapScrollSpeed + 0.5f), 0, offset.y * dragSpeed * (gameSettings.GetComponent<GameSettings>().mapScrollSpeed + 0.5f));

			if(dragOrigin != Input.mousePosition)
			{
				dragOrigin = Input.mousePosition;
				if(Time.time - buttonDownTime > 0.25f)
				{
					screenMove = true;
				}
			}

			transform.Translate (move, Space.World);
			CameraBoundary ();
		}

		float fwdBk = Input.GetAxis ("Mouse ScrollWheel");
		float leftRight = Input.GetAxis ("Horizontal") * Time.deltaTime * cameraSpeed * (gameSettings.GetComponent<GameSettings>().mapScrollSpeed + 0.5f);
		float upDown = Input.GetAxis ("Vertical") * Time.deltaTime * cameraSpeed * (gameSettings.GetComponent<GameSettings>().mapScrollSpeed + 0.5f);
	
		if (Input.GetKey (KeyCode.LeftShift) || fwdBk != 0) 
		{
			if(fwdBk != 0)
			{
				// The scroll wheel replaces the vertical axis value. For example, scroll 0.1,
				// deltaTime 0.02, cameraSpeed 500, mouseSpeed 25 and mapScrollSpeed 0.5 give 25,
				// which is divided by 10 below to raise the camera 2.5 units.
				upDown = fwdBk * Time.deltaTime * cameraSpeed * mouseSpeed * (gameSettings.GetComponent<GameSettings>().mapScrollSpeed + 0.5f);
			}

			float tempY = Camera.main.transform.position.y + (upDown / 10);
			// Height stays between 200 and 1000.
			tempY = Mathf.Clamp (tempY, 200f, 1000f);
			Camera.main.transform.position = new Vector3 (Camera.main.transform.position.x, tempY, Camera.main.transform.position.z);
		}
		else 
		{
			if (leftRight != 0 || upDown != 0)
			{
				transform.Translate (leftRight, 0, upDown, Space.World);
				CameraBoundary ();
			}
		}

		lt.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);

	}

	/// <summary>
	/// Keeps the camera within x of ±10000 and z of ±17000, leaving its height unchanged.
	/// </summary>
	void CameraBoundary ()
	{
		float tempX = Camera.main.transform.position.x;
		float tempZ = Camera.main.transform.position.z;

		tempX = Mathf.Clamp (tempX, -10000f, 10000f);
		tempZ = Mathf.Clamp (tempZ, -17000f, 17000f);

		Camera.main.transform.position = new Vector3 (tempX, Camera.main.transform.position.y, tempZ);
	}
	
	/// <summary>
	/// Makes 10 random jumps of up to 10 × _shakeFactor, each from the last position, 0.05 seconds
	/// apart, then restores the starting position. For example, a factor of 2 gives integer steps
	/// from -20 to 19.
	/// </summary>
	public IEnumerator CameraShake(int _shakeFactor)
	{
		Vector3 startPos = Camera.main.transform.position;
		int shakeMinus = -10 * _shakeFactor;
		int shakePlus = 10 * _shakeFactor;

		for (int i = 0; i < 10; i++) 
		{
			float camX = Camera.main.transform.position.x + UnityEngine.Random.Range(shakeMinus, shakePlus);
			float camZ = Camera.main.transform.position.z + UnityEngine.Random.Range(shakeMinus, shakePlus);
			Camera.main.transform.position = new Vector3(camX, Camera.main.transform.position.y, camZ);
			yield return new WaitForSeconds(0.05f);
		}

		Camera.main.transform.position = startPos;
	}

	/// <summary>
	/// Returns true while any of the nine MissionControl panels is active.
	/// </summary>
	public bool StopMapMove()
	{
		if (missionControl.GetComponent<MissionControl> ().setCombat.activeSelf)
						return true;
		if (missionControl.GetComponent<MissionControl> ().setGameOver.activeSelf)
						return true;
		if (missionControl.GetComponent<MissionControl> ().setLogistics.activeSelf)
						return true;
		if (missionControl.GetComponent<MissionControl> ().setInstructions.activeSelf)
						return true;
		if (missionControl.GetComponent<MissionControl> ().setNextTurn.activeSelf)
						return true;
		if (missionControl.GetComponent<MissionControl> ().setUnitInfo.activeSelf)
						return true;
		if (missionControl.GetComponent<MissionControl> ().setGameInfo.activeSelf)
						return true;
		if (missionControl.GetComponent<MissionControl> ().setConfirmAction.activeSelf)
						return true;
		if (missionControl.GetComponent<MissionControl> ().setGameSettings.activeSelf)
						return true;

		return false;
	}
}
