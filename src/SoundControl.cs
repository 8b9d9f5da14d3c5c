/*
 * Fades the attached AudioSource over two seconds, starting at half volume (2/4) and falling to
 * zero, then stops it and restores its starting volume.
 */
using UnityEngine;
using System.Collections;

public class SoundControl : MonoBehaviour 
{
		
	public IEnumerator FadeSound() 
	{
		float timeStop = Time.time + 2f;
		float startVolume = GetComponent<AudioSource>().volume;

		while (Time.time < timeStop) 
		{
			GetComponent<AudioSource>().volume = ((timeStop - Time.time)/4)*startVolume;
			yield return new WaitForSeconds(0);
		}

		GetComponent<AudioSource>().Stop();
		GetComponent<AudioSource>().volume = startVolume;
	}
}
