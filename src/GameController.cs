/*
 * Holds the current game state and level setting, and announces game start, game end and setting
 * changes through static events. Starting a game records the previous state, switches to Playing,
 * stores the setting, bumps a process-wide game counter and then raises the start event with the
 * previous state.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    public delegate void StartNewGameHandler(GameState lastState);

    public static event StartNewGameHandler OnStartNewGame;

    public static event System.Action OnEndGame;

    public static event System.Action OnCurrentGameSettingChanged;

    public GameState CurrentState { get; private set; }

    public GameSetting CurrentGameSetting { get; private set; }

    public static int GamesCreated { get; private set; }

    public void StartGame(GameSetting gameSetting)
    {
        var lastState = CurrentState;
        CurrentState = GameState.Playing;

        // The setting-changed event fires before the start event, so start listeners already see
        // the new setting.
        SetCurrentGameSetting(gameSetting);
        GamesCreated++;
        OnStartNewGame?.Invoke(lastState);
    }

    private void SetCurrentGameSetting(GameSetting gameSetting)
    {
        CurrentGameSetting = gameSetting;
        OnCurrentGameSettingChanged?.Invoke();
    }

    public void StartGame(int levelId)
    {
        var gameSetting = Entry.Instance.levelsSetting.GetGameSetting(levelId);
        StartGame(gameSetting);
    }

    public void EndGame()
    {
        OnEndGame?.Invoke();
    }
}
