using System.Collections.Generic;

[System.Serializable]
public class Level
{
    public string sentence;
    public string author;
}

/// <summary>
/// The levels file that LevelsSetting reads with JsonUtility.
/// </summary>
[System.Serializable]
public class LevelsData
{
    public List<Level> levels = new List<Level>();
}
