/*
 * One row of the active game list: on Start it finds the list panel by its scene name, then
 * forwards Play and Cancel clicks with the row's game id.
 */
using UnityEngine;

public class HWActiveGameData : MonoBehaviour
{
	
	public int gameId;
	public HWGameListPanelController gameListPanelController;

    // Use this for initialization
    void Start()
    {
        gameListPanelController = GameObject.Find("HWGameListPanel").GetComponent<HWGameListPanelController>();
	}
	
    public void PlayGame()
    {
        gameListPanelController.PlayGame(gameId);
	}

    public void CancelGame()
    {
	    gameListPanelController.CancelGame(gameId);
	}
}
