/*
 * Starts a game at the player's saved current level through the shared game controller.
 */
using UnityEngine;

public class GameStarter : MonoBehaviour
{
    public void StartCurrentLevel()
    {
        int currentLevel = Entry.Instance.playerDataObject.Data.CurrentLevel;
        Entry.Instance.gameController.StartGame(currentLevel);
    }
}
