using UnityEngine;

public class FrameRateManager : MonoBehaviour {
	public int frameRate = 60;
	// Use this for initialization
	void Awake () {
		QualitySettings.vSyncCount = 0;
		#if UNITY_IOS && ARMv7
		QualitySettings.antiAliasing = 0;
		Application.targetFrameRate = 24;
		#elif UNITY_IOS
		Application.targetFrameRate = 60;
		#elif UNITY_ANDROID 
		Application.targetFrameRate = 30;
		#else
		Application.targetFrameRate = frameRate;
		#endif
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
