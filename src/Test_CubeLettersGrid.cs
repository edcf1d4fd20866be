/*
 * Two context-menu commands that start a custom game through Entry.Instance.gameController. One
 * splits the message field into non-empty lines. The other has LevelUtility break the sentence
 * field into word lines, and logs an error and stops if that fails. Both build the message with
 * LevelUtility.GetMessage and pass it in a Custom GameSetting.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class Test_CubeLettersGrid : MonoBehaviour
{
    [SerializeField] private string sentence;
    
    [SerializeField, Multiline(9)] private string message;
    [ContextMenu("StartCustomGame")]
    public void StartCustomGame()
    {
        var msg = LevelUtility.GetMessage(new List<string>(message.Split(StringHelper.LineSeparators, System.StringSplitOptions.RemoveEmptyEntries)));
        var gameSetting = new GameSetting()
        {
            gameType = GameType.Custom,
            message = msg
        };
        
        Entry.Instance.gameController.StartGame(gameSetting);
    }

    [ContextMenu("StartCustomGameFromSentence")]
    public void StartCustomGameFromSentence()
    {
        List<string> wordLines = new List<string>();
        if(!LevelUtility.GetWordLinesFromSentence(this.sentence, ref wordLines))
        {
            Debug.LogError("Sentence is invalid");
            return;
        }

        var msg = LevelUtility.GetMessage(wordLines);
        var gameSetting = new GameSetting()
        {
            gameType = GameType.Custom,
            message = msg
        };
        
        Entry.Instance.gameController.StartGame(gameSetting);
    }
}
