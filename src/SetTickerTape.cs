/*
 * Scrolls a news line leftward across the screen and wraps it back to the right.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetTickerTape : MonoBehaviour 
{
	public Text newsText;

    private float maxLength = 0;
	private float curX;
	
	void Start () 
    {
        // Start shifts the text right by half the screen width; Screen.width / 2 is integer
        // division.
        newsText.transform.position = new Vector3(newsText.transform.position.x + (Screen.width / 2), newsText.transform.position.y, newsText.transform.position.z);
	}

	void Update () 
	{
		curX = newsText.transform.position.x - Time.deltaTime * 50f;
		
		// For example, with Screen.width 1024 and maxLength 600, the text wraps once x drops below
		// -812 and restarts at 1624.
		if(curX < (Screen.width / 2) * -1 -(maxLength / 2))
		{
			curX = Screen.width + maxLength;
		}
		
		newsText.transform.position = new Vector3(curX, newsText.transform.position.y, newsText.transform.position.z);
	}

	public void RefreshSize()
	{
		maxLength = LayoutUtility.GetPreferredWidth(newsText.rectTransform);
	}

	/// <summary>
	/// Width is measured first, so the restart point clears the whole text.
	/// </summary>
	public void ResetPosition()
	{
		RefreshSize();
	    newsText.transform.position = new Vector3(Screen.width + maxLength, newsText.transform.position.y, newsText.transform.position.z);
	}

}
