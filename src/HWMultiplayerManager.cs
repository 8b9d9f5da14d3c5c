using UnityEngine;
using UnityEngine.UI;
using Parse;
using LitJson;
/// <summary>
/// HW multiplayer manager.
/// </summary>
public class HWMultiplayerManager : MonoBehaviour {

	public HWLoginPanelController loginPanel;
	public HWModalErrorController modalError;
	public HWGameListPanelController gameListPanel;
	
	public static int clientId = 2;
	public static int clientVersion = 1;

	public string username;
	
	/// <summary>
	/// Inits this instance.
	/// </summary>
	public void Init() {
		// Every session starts at the login panel. The other panels are opened from its callback.
		loginPanel.Show();
	}
	/// <summary>
	/// Shows an error.
	/// </summary>
	/// <param name="errorMessage">error message</param>
	public void ShowError(string errorMessage) {
		// Errors and information share one modal and differ only in title. A second call replaces
		// the first message.
		modalError.SetTitle("Error");
		modalError.SetInfo(errorMessage);
		modalError.Show();
	}

	public void ShowInfo(string infoMessage) {
		modalError.SetTitle("Information");
		modalError.SetInfo(infoMessage);
		modalError.Show();
	}
}
