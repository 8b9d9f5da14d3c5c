/*
 * Holds two textures for a supply marker; SupplyDrop uses origTexture when NATO display is on and
 * imageTexture otherwise.
 */
using UnityEngine;

public class Supply : MonoBehaviour {

	public Texture origTexture;
	public Texture imageTexture;

}
