/*
 * Registration panel: CreateAccount posts the form fields to login/register and locks the panel
 * until CreateAccountCallback runs. On success the returned id and key go into NetworkData, the
 * panel hides, and the game list opens under the entered name. On failure the server's error is
 * shown and the panel stays open.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class HWCreateAccountPanelController : MonoBehaviour 
{
	private HWMultiplayerManager multiplayerManager;
	public InputField usernameInput;
	public InputField passwordInput;
	public InputField displayNameInput;
	public InputField emailInput;
	public Toggle mailinglistToggle;

	// Use this for initialization
	void Start ()
	{
		multiplayerManager = GameObject.Find("LorreDorMP").GetComponent<HWMultiplayerManager>();
	}

	public void Show()
	{
		Debug.Log("Called Show on HWCreateAccountPanelController");
		this.gameObject.GetComponent<Visible>().SetVisible(true);
	}
	
	public void Hide()
	{
		this.gameObject.GetComponent<Visible>().SetVisible(false);
	}

    public void CreateAccount()
    {
        this.gameObject.GetComponent<CanvasGroup>().interactable = false;
        WWWForm form = new WWWForm();
        form.AddField("username", usernameInput.text);
        form.AddField("password", passwordInput.text);
        form.AddField("displayname", displayNameInput.text);
        form.AddField("email", emailInput.text);
        // joinlist is sent as 1 when the mailing list toggle is on and 0 otherwise.
        form.AddField("joinlist", mailinglistToggle.isOn ? 1 : 0);

        StartCoroutine(NetworkController.Send("login/register", form, CreateAccountCallback));
    }

    public void CreateAccountCallback(JsonData jsonResult)
    {
        Debug.Log("Data Received: " + jsonResult.ToJson());
        // The panel is unlocked before the success check, so both outcomes leave it usable.
        this.gameObject.GetComponent<CanvasGroup>().interactable = true;

        // Check for failure ...
        if ((int)jsonResult["success"] != 1)
        {
            multiplayerManager.ShowError(jsonResult["error"].ToString());
            return;
        }

        // The game list compares NetworkData.id against player ids to work out whose turn it is
        // and who the opponent is.
        NetworkData.id = (int)jsonResult["id"];
        NetworkData.key = jsonResult["key"].ToString();

        Hide();

        multiplayerManager.username = usernameInput.text;
        multiplayerManager.gameListPanel.Show();
    }
}
