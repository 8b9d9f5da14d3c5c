/*
 * Requests the news feed JSON for this SKU at start and shows an unread badge, capped at "9+".
 * Update polls the request every frame, parses a successful reply once, sets the badge and then
 * releases the request. A popup id newer than the stored one opens the feed through OnClick.
 * OnClick saves the newest id seen to PlayerPrefs and clears the badge.
 */
using UnityEngine;
using UnityEngine.UI;



public class NewsFeedBt : MonoBehaviour 
{	
	private string JSONRequestUrl = "https://www.lorredor.example/news-feed/?json=1";
	public GameObject	bLatestNewsRed;
	
	public Text			lUnreadCount;
	
	public NewsFeed		newsFeed;
	
	private int			latestNewsID;
	private int			popNewsID;
	private int			unreadNews;
	
	private WWW			loadFeed;	
	
	private JSONObject 	newsObj;
	
	public string		SKU;
	
	private void Start()
	{
		latestNewsID = PlayerPrefs.GetInt("latestNews", 0);
		// Both ids start from the same stored key, so a popup counts as new only if it is newer
		// than the last id marked as read.
		popNewsID = PlayerPrefs.GetInt("latestNews", 0);
		OnSubmit();
	}
	
	public void OnSubmit()
	{
		if (LorreDorUtility.CheckForInternetConnection())
		{
			loadFeed = new WWW (JSONRequestUrl + "&sku=" + SKU);
		}
	}
	
	public void Update()
	{
		if ((loadFeed != null) && (newsObj == null) && (loadFeed.isDone == true) && (loadFeed.error == null))
		{
			newsObj = new JSONObject(loadFeed.text);
			UpdateNewsFeed(newsObj);
			if (unreadNews > 0)
			{
				bLatestNewsRed.SetActive(true);
				if (unreadNews > 9)
				{
					lUnreadCount.text = "9+";
				}
				else
				{
					lUnreadCount.text = unreadNews.ToString();
				}
			}
			else
			{
				bLatestNewsRed.SetActive(false);
			}
			loadFeed.Dispose();
			loadFeed = null;
			
		}
		// A request that failed is let go too, so it is not checked every frame.
		if ((loadFeed != null) && (loadFeed.isDone == true) && (loadFeed.error != null))
		{
			loadFeed.Dispose();
			loadFeed = null;
		}
	}
	
	private void UpdateNewsFeed(JSONObject _newsObj)
	{
		if (_newsObj == null)
		{
			return;
		}
		if (_newsObj.HasFields(new string[]{"latest_id","popup_id"}) != true)
		{
			return;
		}
		int _latestNews = (int)_newsObj.GetField("latest_id").n;
		Debug.Log ("_latestNews = " + _latestNews);
		if (_latestNews > latestNewsID)
		{
			// The unread count is the gap between ids: a stored 3 and a latest 7 give 4 unread.
			unreadNews = _latestNews - latestNewsID;
			latestNewsID = _latestNews;
		}
		
		int _popID = (int)_newsObj.GetField("popup_id").n;
		if (_popID > popNewsID)
		{
			popNewsID = _popID;
			OnClick();
		}
		
	}
	
	public void OnClick()
	{
		if(popNewsID > latestNewsID)
		{
			latestNewsID = popNewsID;
		}
		PlayerPrefs.SetInt("latestNews", latestNewsID);
		unreadNews = 0;
		bLatestNewsRed.SetActive(false);
		newsFeed.gameObject.SetActive(true);
		newsFeed.LaunchNews();
	}
}
