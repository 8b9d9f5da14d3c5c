using UnityEngine;
using UnityEngine.UI;
using Parse;
using LitJson;
/// <summary>
/// HW join game panel controller.
/// </summary>
public class HWJoinGamePanelController : MonoBehaviour {

	private HWMultiplayerManager multiplayerManager;

	public GameObject gameList;
	public GameObject joinGameRowPrefab;

	public GameObject spinner;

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
		Debug.Log("Called Show on HWJoinGamePanelController");
		FetchJoinGameList();
		this.gameObject.GetComponent<Visible>().SetVisible(true);
	}
	
	/// <summary>
	/// Hide this panel.
	/// </summary>
	public void Hide() {
		this.gameObject.GetComponent<Visible>().SetVisible(false);
	}
	
	/// <summary>
	/// Fetches a list of games available to the user if they want to join a Multiplayer game.
	/// </summary>
	public void FetchJoinGameList() {
		// The panel stays locked and the spinner shows until FetchJoinGameListCallback runs. The
		// callback undoes both before it checks success, so a failed fetch still unlocks the
		// panel.
		this.gameObject.GetComponent<CanvasGroup>().interactable = false;
		spinner.SetActive(true);

		// Old rows are removed before each fetch so a refresh never lists a game twice. Unity
		// destroys them at the end of the frame, not at once.
		foreach (Transform child in gameList.transform) {
			GameObject.Destroy(child.gameObject);
		}

		WWWForm form = new WWWForm();

		// The open-games request sends no fields of its own.
		StartCoroutine (NetworkController.Send("games/open", form, FetchJoinGameListCallback));
	}

	/// <summary>
	/// Expects "success" of 1 and a "gamelist" array whose entries hold ID, Player1Side, GameTypeID
	/// and Player1DisplayName. An empty list leaves gameList with no rows.
	/// </summary>
	public void FetchJoinGameListCallback(JsonData jsonResult) {
		Debug.Log("Data Received: " + jsonResult.ToJson());
		
		spinner.SetActive(false);
		this.gameObject.GetComponent<CanvasGroup>().interactable = true;
		
		if ((int)jsonResult["success"] != 1) {
			multiplayerManager.ShowError(jsonResult["error"].ToString());
			return;
		}

		JsonData games = jsonResult["gamelist"];

		for (var i = 0; i < games.Count; i++) {
			JsonData game = games[i];
			GameObject row = Utils.Instantiate2D(joinGameRowPrefab, gameList);

			Transform rowLayout = row.transform;

			// The row keeps the game id and the creator's side so JoinGame can be called from that
			// row.
			row.GetComponent<HWJoinGameData>().gameId = (int)game["ID"];
			row.GetComponent<HWJoinGameData>().opponentSide = (int)game["Player1Side"];

			// GameTypeID is cast to Defines.Scenario and the enum name is turned into words for
			// display.
			rowLayout.FindChild("Scenario").GetComponent<Text>().text = ((Defines.Scenario)((int)game["GameTypeID"])).ToString().ToWords();
			rowLayout.FindChild("Opponent").GetComponent<Text>().text = game["Player1DisplayName"].ToString();
		}
	}

	/// <summary>
	/// Allows the user to join a game they are not yet part of.
	/// </summary>
	public void JoinGame(int gameId, int opponentSide) {
		this.gameObject.GetComponent<CanvasGroup>().interactable = false;

		WWWForm form = new WWWForm();
		form.AddField("gameid", gameId);
		// The joiner takes the other side. Opponent side 0 sends 1, and any other value sends 0.
		form.AddField("side", (opponentSide == 0)?1:0);
		form.AddField("startside", 0);
		
		StartCoroutine (NetworkController.Send("games/join", form, JoinGameCallback));
	}

	public void JoinGameCallback(JsonData jsonResult) {
		Debug.Log("Data Received: " + jsonResult.ToJson());
		
		// Interactivity comes back before the success check, so a failed join leaves the panel
		// usable.
		this.gameObject.GetComponent<CanvasGroup>().interactable = true;
		
		if ((int)jsonResult["success"] != 1) {
			multiplayerManager.ShowError(jsonResult["error"].ToString());
			return;
		}
		
		// On success this panel closes and the game list panel opens behind the info message.
		this.Hide();
		multiplayerManager.ShowInfo("Game Joined Successfully!");
		multiplayerManager.gameListPanel.Show();

	}
}
