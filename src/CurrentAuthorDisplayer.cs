/*
 * Shows the current game setting's author in a UI text, set once in Awake and again each time
 * GameController raises its setting-changed event; the handler is removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrentAuthorDisplayer : MonoBehaviour
{
    [SerializeField]
    private Text text;

    public void Awake()
    {
        UpdateAuthor();
        GameController.OnCurrentGameSettingChanged += GameController_OnCurrentGameSettingChanged;
    }

    public void OnDestroy()
    {
        GameController.OnCurrentGameSettingChanged -= GameController_OnCurrentGameSettingChanged;
    }

    private void GameController_OnCurrentGameSettingChanged()
    {
        UpdateAuthor();
    }

    private void UpdateAuthor()
    {
        string author = Entry.Instance.gameController.CurrentGameSetting.author;
        // A null, empty or whitespace-only author clears the label.
        text.text = string.IsNullOrWhiteSpace(author) ? "" : author;
    }
}
