/*
 * Forgotten-password panel: ForgotPassword posts the entered user name to login/forgotten and
 * locks the panel until the callback runs. On success the server's msg text is shown and the login
 * panel replaces this one. On failure the error is shown and this panel stays.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using UnityEngine.EventSystems;

public class HWForgotPasswordController : MonoBehaviour 
{
	private HWMultiplayerManager multiplayerManager;
	public InputField usernameInput;
	private EventSystem system;

    // Use this for initialization
    void Start()
    {
        multiplayerManager = GameObject.Find("LorreDorMP").GetComponent<HWMultiplayerManager>();
	}
	
	public void Show()
	{
		Debug.Log("Called Show on HWForgotPasswordController");
		this.gameObject.GetComponent<Visible>().SetVisible(true);
	}
	
	public void Hide()
	{
		this.gameObject.GetComponent<Visible>().SetVisible(false);
	}
	
    public void ForgotPassword()
    {
        this.gameObject.GetComponent<CanvasGroup>().interactable = false;

        WWWForm form = new WWWForm();
        form.AddField("username", usernameInput.text);

        StartCoroutine(NetworkController.Send("login/forgotten", form, ForgotPasswordCallback));
    }

    public void ForgotPasswordCallback(JsonData jsonResult)
    {
        Debug.Log("Data Received: " + jsonResult.ToJson());
        // The panel is unlocked before the success check, so the user can try again after an
        // error.
        this.gameObject.GetComponent<CanvasGroup>().interactable = true;

        // Check for failure ...
        if ((int)jsonResult["success"] != 1)
        {
            multiplayerManager.ShowError(jsonResult["error"].ToString());
            return;
        }

        // The reply's msg field must be present on success, since its text is shown directly.
        multiplayerManager.ShowInfo(jsonResult["msg"].ToString());

        Hide();
        multiplayerManager.loginPanel.Show();
    }
}
