/*
 * Row for a joinable game: on Start it finds the join panel by name, and on click it forwards its
 * game id and opponent side.
 */
using UnityEngine;

public class HWJoinGameData : MonoBehaviour 
{
	public int gameId;
	public int opponentSide;
	public HWJoinGamePanelController joinGamePanelController;

	void Start ()
	{
        joinGamePanelController = GameObject.Find("HWJoinGamePanel").GetComponent<HWJoinGamePanelController>();
	}

	public void JoinGame()
	{	
		joinGamePanelController.JoinGame(gameId, opponentSide);
	}
}
