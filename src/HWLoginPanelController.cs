using UnityEngine;
using UnityEngine.UI;
using Parse;
using LitJson;
using UnityEngine.EventSystems;
/// <summary>
/// HW login panel controller.
/// </summary>
public class HWLoginPanelController : MonoBehaviour {

	private HWMultiplayerManager multiplayerManager;
	
	public InputField usernameInput;
	public InputField passwordInput;
	public Toggle rememberToggle;

	private EventSystem system;

	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Start () {
		multiplayerManager = GameObject.Find("LorreDorMP").GetComponent<HWMultiplayerManager>();
	}

	/// <summary>
	/// Called before the panel is shown.
	/// </summary>
	public void Show() {
		Debug.Log("Called Show on HWLoginPanelController");
		this.gameObject.GetComponent<Visible>().SetVisible(true);

		// If the remember toggle was checked then populate the user name; the password is not
		// kept (a record from before holds "name|password", and only the name is read).
		if (rememberToggle.isOn && PlayerPrefs.HasKey("arnhemuser")) {
			string savedUser = PlayerPrefs.GetString("arnhemuser");

			// An empty string is what RememberMe stores when the toggle is off, so it leaves the
			// field unchanged. A value with no '|' comes back whole as chunks[0].
			if (savedUser != string.Empty) {
				string[] chunks = savedUser.Split('|');
				usernameInput.text = chunks[0];
			}
		}
	}

	
	/// <summary>
	/// Hide this panel.
	/// </summary>
	public void Hide() {
		// Hiding always saves the remember choice. Hiding with the toggle off clears any stored
		// name.
		RememberMe();
		this.gameObject.GetComponent<Visible>().SetVisible(false);
	}

	/// <summary>
	/// Logs the user in.
	/// </summary>
	public void Login() {
		this.gameObject.GetComponent<CanvasGroup>().interactable = false;
		
		Debug.Log("installationId is: "+ParseInstallation.CurrentInstallation.InstallationId);
		
		WWWForm form = new WWWForm();
		form.AddField("username", usernameInput.text);
		form.AddField("password", passwordInput.text);
		form.AddField("installationid", ParseInstallation.CurrentInstallation.InstallationId.ToString());
		
		StartCoroutine (NetworkController.Send("login", form, LoginCallback));
	}

	public void LoginCallback(JsonData jsonResult) {
		this.gameObject.GetComponent<CanvasGroup>().interactable = true;
		
		// A null result counts as a network failure and is checked before "success" is read.
		if (jsonResult == null) {
			multiplayerManager.ShowError("Network Error");
			return;
		}
		
		if ((int)jsonResult["success"] != 1) {
			multiplayerManager.ShowError(jsonResult["error"].ToString());
			return;
		}

		// The id and key from a successful login are kept in NetworkData.
		NetworkData.id = (int)jsonResult["id"];
		NetworkData.key = jsonResult["key"].ToString();

		this.Hide();
		multiplayerManager.username = usernameInput.text;
		multiplayerManager.gameListPanel.Show();
	}

	/// <summary>
	/// Writes the key on every call. When the toggle is off it writes an empty string, which
	/// replaces any name saved earlier.
	/// </summary>
	public void RememberMe() {
		string rememberString = string.Empty;

		// Only the user name is remembered: a password in the preferences would be readable by
		// anyone with the device.
		if (rememberToggle.isOn) {
			rememberString = usernameInput.text;
		}
				
		PlayerPrefs.SetString("arnhemuser", rememberString);
	}
}
