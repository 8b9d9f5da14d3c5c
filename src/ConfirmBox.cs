/*
 * Shows a yes/no box built from GUIText and GUITexture elements and reports the player's answer
 * through public flags. EnableBox shows every element and marks a reply as pending. While the box
 * is visible, Update hit-tests each left-button release against the two buttons, records returnYes
 * and calls DisableBox. DisableBox hides the elements and swaps returnWaiting and returnDone, so a
 * caller can poll for the answer.
 */
using UnityEngine;

public class ConfirmBox : MonoBehaviour {

	public GUIText splashTitle;
	public GUIText splashDescription1;
	public GUIText splashDescription2;
	public GUITexture splashBox;
	public GUITexture splashIcon;
	public GUITexture splashYes;
	public GUITexture splashNo;
	
	public bool returnWaiting;
	public bool returnDone;
	public bool returnYes;
	public int questionNo;
	
	void Update () {
		// The box texture's enabled state acts as the open flag, so clicks made while it is hidden
		// are ignored.
		if (!splashBox.GetComponent<GUITexture>().enabled) {
			return;
		}
		if (Input.GetMouseButtonUp(0)) {
			// A release outside both buttons leaves the box open and every flag unchanged.
			if (splashYes.HitTest(Input.mousePosition)) {
				returnYes = true;
				DisableBox();
			}
			else if (splashNo.HitTest(Input.mousePosition)) {
				returnYes = false;
				DisableBox();
			}
		}
	}	
	public void EnableBox() {
		splashTitle.GetComponent<GUIText>().enabled = true;
		splashDescription1.GetComponent<GUIText>().enabled = true;
		splashDescription2.GetComponent<GUIText>().enabled = true;
		splashBox.GetComponent<GUITexture>().enabled = true;
		splashIcon.GetComponent<GUITexture>().enabled = true;
		splashYes.GetComponent<GUITexture>().enabled = true;
		splashNo.GetComponent<GUITexture>().enabled = true;
		
		returnDone = false;
		returnWaiting = true;
	}

	void DisableBox() {
		splashTitle.GetComponent<GUIText>().enabled = false;
		splashDescription1.GetComponent<GUIText>().enabled = false;
		splashDescription2.GetComponent<GUIText>().enabled = false;
		splashBox.GetComponent<GUITexture>().enabled = false;
		splashIcon.GetComponent<GUITexture>().enabled = false;
		splashYes.GetComponent<GUITexture>().enabled = false;
		splashNo.GetComponent<GUITexture>().enabled = false;
			
		returnDone = true;	
		returnWaiting = false;
		Debug.Log ("Closing confirm box. Response = "+returnYes);
	}
}
