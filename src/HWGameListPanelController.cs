/*
 * Multiplayer game list: Show labels the user and calls FetchActiveGameList, which clears the rows
 * and requests games/current; its callback builds one HWActiveGameData row per game. PlayGame
 * fetches games/info and passes the scenario and decoded turn string to SaveGameScreen, which also
 * keeps the game id and turn. SetSaveDetails sends a turn string as turn plus one to games/update,
 * then the list refreshes and the local save is deleted. Every request runs as a coroutine through
 * NetworkController.Send, and each callback receives the parsed JSON reply.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class HWGameListPanelController : MonoBehaviour 
{

	private HWMultiplayerManager multiplayerManager;
	public Text loggedInAsText;
    public GameObject saveGame;
    /// <summary>
    /// Sent as the completing field with the next turn and reset to 0 once added; it is sent only
    /// while p2GameOver is false.
    /// </summary>
    public int gameOver;
    /// <summary>
    /// Set from the Completing field of games/info; true only when that field is the string 1.
    /// </summary>
    public bool p2GameOver;
    public GameObject gameList;
    public GameObject activeGameRowPrefab;
    public GameObject spinner;
    /// <summary>
    /// Remembers which game the last turn was sent for, so the callback can delete the matching
    /// local save key.
    /// </summary>
    private int saveGameId;

    // Use this for initialization
    void Start()
    {
		multiplayerManager = GameObject.Find("LorreDorMP").GetComponent<HWMultiplayerManager>();
	}
	
	public void Show()
	{
		Debug.Log("Called Show on HWGameListPanelController");
		
		SetLoggedInAs(multiplayerManager.username);
		FetchActiveGameList();	
		this.gameObject.GetComponent<Visible>().SetVisible(true);
	}
	
	public void Hide()
	{
		this.gameObject.GetComponent<Visible>().SetVisible(false);
	}
	
	public void SetLoggedInAs(string username)
	{
		loggedInAsText.text = "Logged in as: " + multiplayerManager.username;
	}

	public void FetchActiveGameList()
	{
        // The panel stays locked and the spinner shows until the callback. Old rows are destroyed
        // first so that a refresh does not duplicate them.
        this.gameObject.GetComponent<CanvasGroup>().interactable = false;
		spinner.SetActive(true);

		//Delete all the children of the container
		foreach (Transform child in gameList.transform) 
		{
			Destroy(child.gameObject);
		}

        WWWForm postForm = new WWWForm();
        StartCoroutine(NetworkController.Send("games/current", postForm, FetchActiveGameListCallback));
	}
	
	public void FetchActiveGameListCallback(JsonData jsonResult)
	{
        Debug.Log("Data Received: " + jsonResult.ToJson());
		spinner.SetActive(false);
		this.gameObject.GetComponent<CanvasGroup>().interactable = true;

        // Check for failure ...
        if ((int)jsonResult["success"] != 1)
        {
            multiplayerManager.ShowError(jsonResult["error"].ToString());
            return;
        }

        // If gamelist is not an array, no rows are created and the list stays empty.
        if (jsonResult["gamelist"].IsArray)
        {
            JsonData gameArray = jsonResult["gamelist"];
            for (int i = 0; i < gameArray.Count; i++)
            {
                JsonData game = gameArray[i];

                GameObject newGame = Utils.Instantiate2D(activeGameRowPrefab, gameList);

                Transform gameTransform = newGame.transform;

                newGame.GetComponent<HWActiveGameData>().gameId = (int)game["ID"];
                // It is the player's turn when CurrentPlayerID equals NetworkData.id.
                bool myTurn = (int)game["CurrentPlayerID"] == NetworkData.id ? true : false;
                int gameState = (int)game["State"];

                (gameTransform.FindChild("Scenario")).GetComponent<Text>().text = ((Defines.Scenario)(int)game["GameTypeID"]).ToString().ToWords();

                // State 0 means nobody has joined: the row shows dashes and Waiting, and offers
                // Cancel but not Play. Any other state shows the opponent's display name (the
                // other of Player1 and Player2), the round and whose turn it is, and Play is
                // clickable only on the player's own turn.
                if (gameState == 0)
                {
                    // No one has joined the game yet
                    (gameTransform.FindChild("Opponent")).GetComponent<Text>().text = "-";
                    (gameTransform.FindChild("Round")).GetComponent<Text>().text = "-";
                    (gameTransform.FindChild("Status")).GetComponent<Text>().text = "Waiting";
                    (gameTransform.FindChild("ButtonContainer/PlayButton")).gameObject.SetActive(false);
                    (gameTransform.FindChild("ButtonContainer/CancelButton")).gameObject.SetActive(true);
                }
                else
                {
                    // Game started
                    (gameTransform.FindChild("Opponent")).GetComponent<Text>().text = ((int)game["Player1ID"] == NetworkData.id ? game["Player2DisplayName"].ToString() : game["Player1DisplayName"].ToString());
                    (gameTransform.FindChild("Round")).GetComponent<Text>().text = ((int)game["Turn"]).ToString();
                    (gameTransform.FindChild("Status")).GetComponent<Text>().text = (myTurn) ? "Your Turn" : "Their Turn";
                    (gameTransform.FindChild("ButtonContainer/PlayButton")).GetComponent<Button>().interactable = myTurn;
                }
            }
        }
   
	}
	
	public void PlayGame(int gameId)
	{
		Debug.Log("Playing Game: " + gameId);
        // Left non-interactive on success because Hide follows; a failure re-enables it.
        this.gameObject.GetComponent<CanvasGroup>().interactable = false;

        WWWForm postForm = new WWWForm();
        postForm.AddField("gameid", gameId);
        StartCoroutine(NetworkController.Send("games/info", postForm, PlayGameCallback));
	}

    public void PlayGameCallback(JsonData jsonResult)
    {
        Debug.Log("Data Received: " + jsonResult.ToJson());

        //Check for failure ...
        if ((int)jsonResult["success"] != 1)
        {
            this.gameObject.GetComponent<CanvasGroup>().interactable = true;
            multiplayerManager.ShowError(jsonResult["error"].ToString());
            return;
        }

        int gameId = (int)jsonResult["gameid"];
        int turn = (int)jsonResult["turn"];
        // Completing arrives as a string; only the value 1 sets p2GameOver, which then leaves the
        // completing field out of the next SendGameTurn.
        string status = (string)jsonResult["Completing"];
        if (status == "1")
        {
            p2GameOver = true;
        }
        else
        {
            p2GameOver = false;
        }

        string whatScenario = string.Empty;
        HWTurnData turnData = null;
        // gamedata holds the XML written by HWTurnData.Serialize. An empty value means there is no
        // turn data, and it is not deserialized; instead empty strings are passed so the game
        // starts from scenario defaults.
        if (jsonResult["gamedata"].ToString().Length > 0)
        {
            turnData = HWTurnData.Deserialize(jsonResult["gamedata"].ToString());
        }
        whatScenario = jsonResult["GameTypeID"].ToString(); 
        
        // Game id and turn are stored on the save screen so that SetSaveDetails can later send
        // turn plus one for the same game.
        saveGame.GetComponent<SaveGameScreen>().turn = turn;
        saveGame.GetComponent<SaveGameScreen>().gameId = gameId;

        if (jsonResult["gamedata"].ToString().Length == 0)
        {
            // No turn data so send empty strings so that both games initialise to the scenario defaults
            saveGame.GetComponent<SaveGameScreen>().ParseOnlineResults(whatScenario, string.Empty);
        }
        else
        {
            saveGame.GetComponent<SaveGameScreen>().ParseOnlineResults(whatScenario, turnData.myStringData);
        }
        // On success the panel hides while still locked, leaving the save screen in control.
        Hide();
    }

    /// <summary>
    /// Wraps the turn string and sends it as the next turn number; the list is reloaded when the
    /// send completes.
    /// </summary>
    public void SetSaveDetails(string turnString)
    {
        HWTurnData turnData = new HWTurnData();
        // Random.Range with ints excludes the upper bound, so randomNumber is 0 to 9. It and
        // someValues are serialized along with the turn string. If the stored turn is 4, this
        // sends turn 5.
        turnData.randomNumber = Random.Range(0, 10);
        turnData.myStringData = turnString;
        turnData.someValues = new float[] { 0f, 0.1f, 0.2f };

        // Actually send to the server now
        SendGameTurn(saveGame.GetComponent<SaveGameScreen>().gameId, saveGame.GetComponent<SaveGameScreen>().turn + 1, turnData);
    }
	
	public void SendGameTurn(int gameId, int turn, HWTurnData turnData)
	{
	    Debug.Log("Sending back turn data for game: " + gameId);

        WWWForm form = new WWWForm();
        form.AddField("gameid", gameId);
	    form.AddField("turn", turn);
	    form.AddField("gamedata", turnData.Serialize());
	    // When p2GameOver is set, the completing field is left out entirely and gameOver keeps its
	    // value.
	    if (!p2GameOver)
	    {
	        form.AddField("completing", gameOver);
	        gameOver = 0;
	    }
	    saveGameId = gameId;
	    StartCoroutine(NetworkController.Send("games/update", form, SendGameTurnCallback));
	}

    public void SendGameTurnCallback(JsonData jsonResult)
    {
        // Show runs before the success check, so the list reloads on both outcomes; its fetch also
        // locks the panel and unlocks it in its own callback.
        Debug.Log("Data Received: " + jsonResult.ToJson());
        // Refresh game list
        Show();

        //Check for failure ...
        if ((int)jsonResult["success"] != 1)
        {
            multiplayerManager.ShowError(jsonResult["error"].ToString());
            return;
        }

        // On success the panel is unlocked and the local save stored under OnlineArnhem plus the
        // game id is removed.
        this.gameObject.GetComponent<CanvasGroup>().interactable = true;

		//Also delete the local save file
        PlayerPrefs.DeleteKey("OnlineArnhem" + saveGameId.ToString());
    }
		
	/// <summary>
	/// Cancel does not lock the panel. Its callback unlocks it and, on success, reloads the list,
	/// which no longer contains the cancelled game.
	/// </summary>
	public void CancelGame(int gameId)
	{
        Debug.Log("Cancelling Game: " + gameId);

		//Send the request to the server
        WWWForm postForm = new WWWForm();
        postForm.AddField("gameid", gameId);
        StartCoroutine(NetworkController.Send("games/cancel", postForm, CancelGameCallback)); 
	}

    public void CancelGameCallback(JsonData jsonResult)
    {
       Debug.Log("Data Received: " + jsonResult.ToJson());
        this.gameObject.GetComponent<CanvasGroup>().interactable = true;

        // Check for failure ...
        if ((int)jsonResult["success"] != 1)
        {
            multiplayerManager.ShowError(jsonResult["error"].ToString());
            return;
        }

        multiplayerManager.ShowInfo("Game Cancelled");
        
        // Refresh game list
        FetchActiveGameList();
    }   
}
