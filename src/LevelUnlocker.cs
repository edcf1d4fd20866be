/*
 * When a game ends, advances and saves the player's current level and logs the new level to
 * analytics, unless the player is already on the last level.
 */
using UnityEngine;

public class LevelUnlocker : MonoBehaviour
{
    public void Awake()
    {
        GameController.OnEndGame += GameController_OnEndGame;
    }

    public void OnDestroy()
    {
        GameController.OnEndGame -= GameController_OnEndGame;
    }

    private void GameController_OnEndGame()
    {
        // Levels run from 0 to Count - 1; for example, with 10 levels a player on level 9 stays
        // there and nothing is saved or logged.
        if (Entry.Instance.playerDataObject.Data.CurrentLevel < Entry.Instance.levelsSetting.Count - 1)
        {
            Entry.Instance.playerDataObject.Data.CurrentLevel++;
            Entry.Instance.playerDataObject.SaveData();

            FMod.Analytics.LogSE_AchievedLevel(Entry.Instance.playerDataObject.Data.CurrentLevel.ToString());
        }
    }
}
