/*
 * Shows an online indicator that turns green only when a Parse query on ArnhemVersion returns a
 * CurrentVersion equal to versionNo. Update hides the box while onlineName is empty. Otherwise it
 * checks on the first visible frame and then every 60 seconds. After a 5-second wait without a
 * match it turns red, or shows an upgrade message if the versions differ.
 */
using UnityEngine;
using System.Collections;
using Parse;
using System.Collections.Generic;


public class OnlineStatus : MonoBehaviour
{
	public GUITexture onlineBox;
	public GUIText onlineName;
	public GUITexture onlineStatus;
	public Texture greenBox;
	public Texture redBox;
	public bool resStatus = true;
	public string versionNo = "120";
	/// <summary>
	/// "0" means no version has been read yet, and while it holds no upgrade message is shown.
	/// </summary>
	public string versionFound = "0";
	
	float lastCheckTime;
	bool checkingServer;
	bool gameStart = true;

	void Start ()
	{
		onlineName.text = string.Empty;
		CheckStatus ();
	}
	
	void Update ()
	{
		if (onlineName.text != string.Empty)
		{
			if (!onlineBox.GetComponent<GUITexture>().enabled)
			{
				EnableOnlineBox ();
			}
		}
		else
		{
			if (onlineBox.GetComponent<GUITexture>().enabled)
			{
				DisableOnlineBox();
			}
			return;
		}

		float elapsed = Time.time - lastCheckTime;
		
		if ((elapsed >= 60) || (gameStart))
		{
			elapsed = 0;
			checkingServer = true;
			CheckStatus ();
			return;
		}
		else if ((elapsed >= 5) && (checkingServer))
		{
			checkingServer = false; //timeout delay
		}
		
		if (resStatus)
		{
			onlineStatus.texture = greenBox;
		}
		else if ((versionFound != versionNo) && (versionFound != "0"))
		{
			onlineName.text = ("Version upgrade required");
			onlineStatus.texture = redBox;
		}
		
		else if (!checkingServer)
		{
			onlineStatus.texture = redBox;
		}
	}
	
	void EnableOnlineBox ()
	{
		onlineBox.GetComponent<GUITexture>().enabled = true;
		onlineName.GetComponent<GUIText>().enabled = true;
		onlineStatus.GetComponent<GUITexture>().enabled = true;
		onlineStatus.texture = greenBox;
		// Setting this to 0 makes the next elapsed time equal Time.time, so at Time.time 30 the
		// next check waits until 60.
		lastCheckTime = 0;
	}
	
	void DisableOnlineBox ()
	{
		onlineBox.GetComponent<GUITexture>().enabled = false;
		onlineName.GetComponent<GUIText>().enabled = false;
		onlineStatus.GetComponent<GUITexture>().enabled = false;
	}

	void CheckStatus()
	{
		Debug.Log ("Checking server status");

		gameStart = false;
		lastCheckTime = Time.time;
		// Cleared before the query so the indicator cannot turn green until a matching reply
		// arrives.
		resStatus = false;
		
		ParseQuery<ParseObject> query = ParseObject.GetQuery ("ArnhemVersion");
		
		query.FindAsync().ContinueWith(t =>
		                               {
			if (t.IsFaulted || t.IsCanceled)
			{
				//Error accessing server
				resStatus = false;
				Debug.Log ("Server status connection failed");
				
			}
			else
			{
				IEnumerable<ParseObject> results = t.Result;
				
				// With several rows the last CurrentVersion read wins. With no rows versionFound
				// keeps its earlier value.
				foreach (var result in results)
				{
					versionFound = result.Get<string>("CurrentVersion");
				}
				
				if (versionFound != versionNo)
				{
					resStatus = false;
				}
				else
				{
					resStatus = true;
				}
				checkingServer = false;
			}
		});
	}
}
