/*
 * Shows and hides a splash panel that holds either a progress bar or a second line of text.
 * StartSplash turns the pieces on and records the bar's origin and the GUI scale; UpdateSplash
 * then sizes the bar from splashDone/splashTotal. Setting pauseOn makes Update hide the panel
 * about two seconds later.
 */
using UnityEngine;


public class SplashScreen : MonoBehaviour 
{
	public GameObject missionControl;
	public GUITexture splashBox;
	public GUIText splashDesc;
	public GUIText splashDesc1;
	public GUITexture splashIcon;
	public GUITexture splashBackground;
	public GUITexture splashProgress;
	public GUIText splashTitle;

	public float splashTotal;
	public float splashDone;
	public bool pauseOn;
	private float thisTime;

	private float barWidth;
	private float barX;
	private float barY;
	private float scale;

	void Update()
	{
		if (pauseOn==true)
		{
			// thisTime of 0 means the timer has not started; StopSplash resets it to 0 for the
			// next pause.
			if (thisTime == 0)
			{thisTime = Time.time;}

			float diffTime = Time.time - thisTime;

			if (diffTime > 2)
			{
				StopSplash ();
			}
		}
	}

	public void StartSplash()
	{
		splashBox.GetComponent<GUITexture>().enabled = true;
		splashDesc.GetComponent<GUIText>().enabled = true;
		splashIcon.GetComponent<GUITexture>().enabled = true;
		// The bar is shown only when there is a total to measure against; otherwise the second
		// text line is shown.
		if (splashTotal > 0)
		{
			splashBackground.GetComponent<GUITexture>().enabled = true;
			splashProgress.GetComponent<GUITexture>().enabled = true;
		}
		else
		{
			splashDesc1.GetComponent<GUIText>().enabled = true;
		}

		splashTitle.GetComponent<GUIText>().enabled = true;
		splashDone = 0;

		scale = missionControl.GetComponent<GuiScaler>().scaleMain;
		barX = splashProgress.pixelInset.x;
		barY = splashProgress.pixelInset.y;


	}
	
	public void StopSplash()
	{
		splashBox.GetComponent<GUITexture>().enabled = false;
		splashDesc.GetComponent<GUIText>().enabled = false;
		splashDesc1.GetComponent<GUIText>().enabled = false;
		splashIcon.GetComponent<GUITexture>().enabled = false;
		splashBackground.GetComponent<GUITexture>().enabled = false;
		splashProgress.GetComponent<GUITexture>().enabled = false;
		splashTitle.GetComponent<GUIText>().enabled = false;

		pauseOn = false;
		thisTime = 0;
	}
	
	public void UpdateSplash()
	{
		// The full bar is 128 units before scaling: 3 done of 4 gives 96 × scale wide, with a
		// height of 15 × scale. StartSplash must run first to set barX, barY and scale.
		barWidth = (splashDone/splashTotal) * 128;
		
		splashProgress.pixelInset = new Rect(barX,barY, barWidth * scale, 15 * scale);
	}

}
