/*
 * Opens a fixed website link in the default browser when OpenLorreDorWebsite is called.
 */
using UnityEngine;

public class LorreDorLogo : MonoBehaviour 
{
	public void OpenLorreDorWebsite()
	{
		Application.OpenURL ("https://www.lorredor.example/?ref=Arnhem");
	}
}
