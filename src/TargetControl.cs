using UnityEngine;

public class TargetControl : MonoBehaviour 
{

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Turns 20 degrees per second about the object's own up axis, whatever the frame rate.
		transform.Rotate(Vector3.up * Time.deltaTime * 20.0f, Space.Self);
	
	}
}
