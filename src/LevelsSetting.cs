/*
 * Parses the levels JSON asset on first use, then returns levels by index or builds a preset
 * GameSetting whose message is the level sentence wrapped and centred by LevelUtility.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "LevelsSetting", menuName = "Idle Balls/LevelsSetting")]
public class LevelsSetting : ScriptableObject
{
    [SerializeField]
    private TextAsset levelsData;

    [NonSerialized]
    private List<Level> levels;
    /// <summary>
    /// A static buffer shared by all instances; each GetGameSetting call overwrites it.
    /// </summary>
    private static List<string> wordLines;

    /// <summary>
    /// Not serialized, so it is not saved with the asset; TryInit uses it to parse the JSON only
    /// once.
    /// </summary>
    [NonSerialized]
    private bool inited;

    public int Count
    {
        get
        {
            TryInit();
            return levels.Count;
        }
    }

    public Level GetLevel(int levelId)
    {
        TryInit();
        return levels[levelId];
    }

    public GameSetting GetGameSetting(int levelId)
    {
        TryInit();
        Level level = levels[levelId];
        return new GameSetting
        {
            gameType = GameType.Preset,
            levelId = levelId,
            message = GetMessageFromSentence(level.sentence),
            author = level.author
        };
    }

    private void TryInit()
    {
        if (inited) return;
        LoadLevelsData();
        inited = true;
    }

    private void LoadLevelsData()
    {
        LevelsData data = JsonUtility.FromJson<LevelsData>(levelsData.text);
        levels = data.levels;
    }

    private string GetMessageFromSentence(string sentence)
    {
        LevelUtility.GetWordLinesFromSentence(sentence, ref wordLines);
        return LevelUtility.GetMessage(wordLines);
    }
}
