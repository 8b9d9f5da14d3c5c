/*
 * Moves a GUI texture upward, fades it and then destroys its object, with all timing measured from
 * Start.
 */
using UnityEngine;

public class HitIcon : MonoBehaviour {

	private float startTime;
	private float moveSpeed = 10f;
	private float opacitySpeed = 0.2f;

	// Use this for initialization
	void Start () {
		startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		GetComponent<GUITexture>().pixelInset = new Rect(GetComponent<GUITexture>().pixelInset.x, GetComponent<GUITexture>().pixelInset.y + (Time.deltaTime * moveSpeed), GetComponent<GUITexture>().pixelInset.width, GetComponent<GUITexture>().pixelInset.height);

		if ((Time.time -startTime) > 2f) {
			Color c = GetComponent<GUITexture>().color;
			// Alpha falls by 0.2 per second starting at second two, so it drops only about 0.4
			// before removal at second four, and the icon is still partly visible when destroyed.
			c.a -= (Time.deltaTime * opacitySpeed);
			GetComponent<GUITexture>().color = c;
		}

		if ((Time.time - startTime) > 4f) {
			Destroy (gameObject);
		}

	}
}
