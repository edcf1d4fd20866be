public enum GameState
{
    Undetermined,
    Playing,
    Win
}

public enum GameType
{
    Preset,
    Custom
}

/// <summary>
/// What a game shows: the message laid on the grid and its author. A struct, so it can be read
/// before any game has started.
/// </summary>
public struct GameSetting
{
    public GameType gameType;
    public int levelId;
    public string message;
    public string author;
}
