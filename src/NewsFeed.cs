using UnityEngine;
using UnityEngine.UI;

public class NewsFeed : MonoBehaviour 
{
	// hook up to UI elements
	public GameObject			BackPanel;
	public GameObject			noConnection;
	
	// unique identifier for this product
	public string				SKU;
	
	// any scaling needed for the overlay window
	public float				heightFactor;
	public float				widthFactor;
	
	private bool				isShown;
	private bool				mInit;
	private string				url				= "http://www.lorredor.example/news-feed/";
	
	public void Start()
	{	
		// Hidden at start; NewsFeedBt activates it before launching news.
		gameObject.SetActive(false);
	}
	
	public void LaunchNews()
	{
		if (!LorreDorUtility.CheckForInternetConnection())
		{
			// noConnection is optional; an unset reference is skipped.
			if (noConnection)
				noConnection.SetActive(true);
			return;
		}
		Application.OpenURL(url + "?sku=" + SKU);
	}
	
	public void HideNews()
	{
	}
	
	public void Click()
	{
		LaunchNews();
	}
	
	public void OnClick()
	{	
		// isShown is never assigned, so a click always launches the news.
		if (!isShown)
			LaunchNews();
		else
			HideNews();
	}
}
