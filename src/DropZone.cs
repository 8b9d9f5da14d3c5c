/*
 * Plain data holder for a set of drop-zone sectors and a camera-focus object.
 */
using UnityEngine;

public class DropZone : MonoBehaviour {

	public GameObject[] dzSector;
	
	public GameObject cameraFocus;
}
