using UnityEngine;
using UnityEngine.UI;

public class CurrentAuthorDisplayer : MonoBehaviour
{
    [SerializeField]
    private Text text;

    public void Awake()
    {
        UpdateAuthor();
        // Subscribes to a static event without unsubscribing, so the handler stays attached after
        // this object is destroyed.
        GameController.OnCurrentGameSettingChanged += GameController_OnCurrentGameSettingChanged;
    }

    private void GameController_OnCurrentGameSettingChanged()
    {
        UpdateAuthor();
    }

    private void UpdateAuthor()
    {
        string author = Entry.Instance.gameController.CurrentGameSetting.author;
        // Null or whitespace-only authors show as blank.
        text.text = string.IsNullOrWhiteSpace(author) ? "" : author.ToString();
    }
}
