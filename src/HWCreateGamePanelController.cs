/*
 * Create-game panel: CreateGame turns the scenario and side toggles plus an optional join password
 * into a games/create request and locks the panel. CreateGameCallback unlocks it, then either
 * shows the server error or hides the panel, confirms success and reopens the game list.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class HWCreateGamePanelController : MonoBehaviour 
{
	private HWMultiplayerManager multiplayerManager;
	public Toggle scenarioGrave;
	public Toggle scenarioNijmegen;
	public Toggle scenarioArnhem;
	public Toggle scenarioMarketGarden;
    public Toggle sideAllies;
    public Toggle sideAxis;
    public Toggle ranked;
	public InputField joinPasswordInput;
	
	// Use this for initialization
	void Start ()
	{
		multiplayerManager = GameObject.Find("LorreDorMP").GetComponent<HWMultiplayerManager>();
	}
	
	public void Show()
	{
		Debug.Log("Called Show on HWCreateGamePanelController");
		this.gameObject.GetComponent<Visible>().SetVisible(true);
	}
	
	public void Hide()
	{
		this.gameObject.GetComponent<Visible>().SetVisible(false);
	}

    public void CreateGame()
    {
        this.gameObject.GetComponent<CanvasGroup>().interactable = false;

        // Grave is the fallback. The checks run Nijmegen, then Arnhem, then Market Garden, so if
        // several toggles are on, the first match in that order wins.
        int scenario = (int)Defines.Scenario.Grave;
        if (scenarioNijmegen.isOn)
        {
            scenario = (int)Defines.Scenario.Nijmegen;
        }
        else if (scenarioArnhem.isOn)
        {
            scenario = (int)Defines.Scenario.Arnhem;
        }
        else if (scenarioMarketGarden.isOn)
        {
            scenario = (int)Defines.Scenario.MarketGarden;
        }

        WWWForm form = new WWWForm();
        form.AddField("ranked", 0);
        // A non-empty password marks the game private; an empty one sends private 0 along with an
        // empty password.
        form.AddField("private", joinPasswordInput.text != string.Empty ? 1 : 0);
        form.AddField("password", joinPasswordInput.text);
        form.AddField("gametypeid", scenario);
        // Side is 0 when the allies toggle is on and 1 whenever it is off.
        form.AddField("side", sideAllies.isOn ? 0 : 1);

        StartCoroutine(NetworkController.Send("games/create", form, CreateGameCallback));
    }

    public void CreateGameCallback(JsonData jsonResult)
    {
        Debug.Log("Data Received: " + jsonResult.ToJson());
        this.gameObject.GetComponent<CanvasGroup>().interactable = true;

        // Check for failure ...
        if ((int)jsonResult["success"] != 1)
        {
            multiplayerManager.ShowError(jsonResult["error"].ToString());
            return;
        }

        Hide();
        multiplayerManager.ShowInfo("Game Created Successfully!");
        multiplayerManager.gameListPanel.Show();
    }
}
