/*
 * Holds a tutorial icon image reference and listens to the game controller's new-game and end-game
 * events from Awake until destruction; both handlers have empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialIconController : MonoBehaviour
{
    [SerializeField]
    private Image tutorialIcon;


    [SerializeField]
    public void Awake()
    {
        GameController.OnStartNewGame += GameController_OnStartNewGame;
        GameController.OnEndGame += GameController_OnEndGame;
    }

    public void OnDestroy()
    {
        GameController.OnStartNewGame -= GameController_OnStartNewGame;
        GameController.OnEndGame -= GameController_OnEndGame;
    }

    private void GameController_OnStartNewGame(GameState lastState)
    {
    }

    private void GameController_OnEndGame()
    {
    }
}
