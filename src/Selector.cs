using UnityEngine;
using UnityEngine.UI;
using LitJson;
using Vectrosity;
using Parse;

public class Selector : MonoBehaviour {
	
	// public variables
	public Texture[] selector_texture;
	
	// private variables
	private float startTime;
	private int textNo;
	
	// Use this for initialization
	void Start () {
		
		startTime = Time.time;
		// Only the first texture is applied. The array must not be empty.
		gameObject.GetComponent<Renderer>().material.mainTexture = selector_texture [0];
	
	}
}
