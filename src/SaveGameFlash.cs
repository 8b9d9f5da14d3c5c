/*
 * Destroys its own object once more than two seconds of frame time have passed.
 */
using UnityEngine;

public class SaveGameFlash : MonoBehaviour
{
	float duration;

	void Start()
	{
	}
	
	void Update ()
	{
		duration += Time.deltaTime;
		if (duration > 2)
		{
			Destroy (gameObject);
		}
	}
}
