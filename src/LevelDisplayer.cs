/*
 * Shows a level label, set in Awake and each time GameController announces a new game. The text
 * depends on the game state and, while playing or won, on the game type: a preset level shows a
 * formatted number and a custom game shows fixed text.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelDisplayer : MonoBehaviour
{
    [SerializeField]
    private string presetLevelFormat = "Level {0}";

    [SerializeField]
    private string customLevelText = "Custom";

    [SerializeField]
    private string undeterminedText = "";

    [SerializeField]
    private Text text;

    private GameController gameController;

    public void Awake()
    {
        gameController = Entry.Instance.gameController;
        UpdateText();
        GameController.OnStartNewGame += GameController_OnStartNewGame;
    }

    public void OnDestroy()
    {
        GameController.OnStartNewGame -= GameController_OnStartNewGame;
    }

    /// <summary>
    /// The previous state is ignored; only the current state matters.
    /// </summary>
    private void GameController_OnStartNewGame(GameState lastState)
    {
        UpdateText();
    }

    private void UpdateText()
    {
        switch (gameController.CurrentState)
        {
            case GameState.Undetermined:
                text.text = undeterminedText;
                break;
            case GameState.Playing:
            case GameState.Win:
                UpdateTextWithGameType();
                break;
            default:
                // Any state other than Undetermined, Playing or Win throws.
                throw new System.NotImplementedException();
        }
    }

    private void UpdateTextWithGameType()
    {
        GameSetting setting = gameController.CurrentGameSetting;
        switch (setting.gameType)
        {
            case GameType.Preset:
                // levelId is zero-based, so level 0 shows as "Level 1".
                text.text = string.Format(presetLevelFormat, setting.levelId + 1);
                break;
            case GameType.Custom:
                text.text = customLevelText;
                break;
            default:
                throw new System.NotImplementedException();
        }
    }
}
