/*
 * Plays a one-shot sound, then shows explosionTexture frames on a GUITexture, advancing one frame
 * after more than 0.1 seconds accumulate, and destroys its object after the last frame.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {

	public Texture[] explosionTexture;
	public AudioClip boomSound;
	
	float frameTime;
	int imageIndex;
	
	void Start() {
		gameObject.GetComponent<GUITexture>().texture = explosionTexture[0];
		frameTime = 0;
		GetComponent<AudioSource>().PlayOneShot(boomSound);
	}
	
	void Update() {
		frameTime += Time.deltaTime;
		if (frameTime > 0.1f) {
			imageIndex++;
			if (imageIndex >= explosionTexture.Length) {
				Destroy (gameObject);
			}
			else {
				gameObject.GetComponent<GUITexture>().texture = explosionTexture[imageIndex];				
				frameTime = 0;
			}
		}
	}
	
}
