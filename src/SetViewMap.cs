/*
 * Closes this view and shows the game-over object instead.
 */
using UnityEngine;

public class SetViewMap : MonoBehaviour {
	
	public GameObject setGameOver;
	
	public void OKButton(){
		setGameOver.SetActive(true);
		this.gameObject.SetActive(false);
	}
}
