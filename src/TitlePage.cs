using UnityEngine;

public class TitlePage : MonoBehaviour {

	public GUIText startText;
	private float startTime;
	private string startString;
	private int stringLength;
	public AudioClip themeTune;
	private bool audioPlayed;

	// Use this for initialization
	void Start () {
// Sets intial texts and control variables.
		startText.text = string.Empty;
		startString = "Tap to Start.";
		startTime = Time.time;
		audioPlayed = false;

	}
	
	// Update is called once per frame
	void Update () {

// Detects screen touch and loads the game level.
		if(Input.GetMouseButtonUp(0)) {
			// Loads the battle on any release of the primary button or a tap, even before the
			// prompt has finished.
			Application.LoadLevel("ArnhemGame");
		}

// Controls the sequential displaying of the start text - "Tap to start".
		if(Time.time - startTime > 0.13 && stringLength < 13) {
			stringLength ++;
			startText.text = startString.Substring(0, stringLength);
			startTime = Time.time;
		}

// Controls the timing and behaviour of the intro "theme" playback.
		if(stringLength == 13 && Time.time - startTime > 2.0f && !audioPlayed) {
			GetComponent<AudioSource>().PlayOneShot(themeTune);
			audioPlayed = true;		
		}
	}
}
