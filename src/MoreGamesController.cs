/*
 * OnBack unloads unused assets and loads the Menus scene. OnClick opens the more-games page with
 * this SKU in the query, and shows connectionProb if the connection check fails.
 */
using UnityEngine;

public class MoreGamesController : MonoBehaviour
{
	public GameObject   connectionProb;
	public GameObject   moreGamesPanel;
	
	public  string		SKU;
	public  float		heightFactor	= 0.8f;
	private string		_errorMessage;
	
	private bool		isShown 		= false;
	
	private string  	url				= "http://www.lorredor.example/more-games/";
	
	
	public void OnBack()
	{
		Resources.UnloadUnusedAssets();
		Application.LoadLevel("Menus");
	}
	
	public void OnClick()
	{
		if (LorreDorUtility.CheckForInternetConnection())
		{
			Application.OpenURL(url + "?sku=" + SKU);
			// Hides any connection warning left over from an earlier failed check.
			connectionProb.SetActive(false);
		}
		else
		{
			connectionProb.SetActive(true);
		}
	}
}
