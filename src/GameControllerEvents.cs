/*
 * Relays game start and game end to dispatchers set in the inspector, with an extra dispatch for
 * the first game of the process. Awake covers the case where a game is already running when this
 * object appears, then subscribes for later starts and ends.
 */
using FH.Core.Architecture;
using UnityEngine;

public class GameControllerEvents : MonoBehaviour
{
    [SerializeField]
    private OrderedEventDispatcher onStartFirstGame;

    [SerializeField]
    private OrderedEventDispatcher onStartNewGame;

    [SerializeField]
    private OrderedEventDispatcher onEndGame;

    public void Awake()
    {
        if (Entry.Instance.gameController.CurrentState == GameState.Playing)
        {
            onStartNewGame?.Dispatch();
            // GamesCreated counts games since the process began, so this matches only when the
            // running game is the very first one.
            if (GameController.GamesCreated == 1)
                onStartFirstGame?.Dispatch();
        }

        GameController.OnEndGame += GameController_OnEndGameResult;
        GameController.OnStartNewGame += GameController_OnStartNewGame;
    }

    public void OnDestroy()
    {
        GameController.OnEndGame -= GameController_OnEndGameResult;
        GameController.OnStartNewGame -= GameController_OnStartNewGame;
    }

    private void GameController_OnStartNewGame(GameState lastState)
    {
        onStartNewGame?.Dispatch();

        if (GameController.GamesCreated == 1)
        {
            onStartFirstGame?.Dispatch();
        }
    }

    private void GameController_OnEndGameResult()
    {
        onEndGame?.Dispatch();
    }
}
