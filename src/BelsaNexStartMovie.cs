using UnityEngine;

public class BelsaNexStartMovie : MonoBehaviour
{
	public GameObject			DesktopVideoPlayerObject;
	public GameObject			HandheldVideoPlayerObject;

	void Start() 
	{
		#if UNITY_STANDALONE_WIN || UNITY_STANDALONE_OSX || UNITY_STANDALONE
		if (DesktopVideoPlayerObject == null)
		{
			Debug.LogWarning("BelsaNexStartMovie: DesktopVideoPlayerObject not set");
		}
		else 
		{
			DesktopVideoPlayerObject.SetActive (true);
		}  
		#else
		if (HandheldVideoPlayerObject == null)
		{
			Debug.LogWarning("BelsaNexStartMovie: HandheldVideoPlayerObject not set");
		}
		else
		{
			HandheldVideoPlayerObject.SetActive (true);
		}
		#endif
	}

	void PlayDesktop()
	{
		DesktopVideoPlayerObject.SetActive(false);
		new WaitForEndOfFrame();
		Application.LoadLevel (Application.loadedLevel + 1);
	}

	void PlayHandheld()
	{
		HandheldVideoPlayerObject.SetActive(false);
		new WaitForEndOfFrame();
		Application.LoadLevel (Application.loadedLevel + 1);
	}
}
