/*
 * Defines the stored player record: last save time, install time, time played, current level and
 * battery saver flag. It also defines the writable asset that holds the record. Times are DateTime
 * ticks, and negative defaults mean the value was never set.
 */
using FENRADEX.Core.Architecture.WritableData;
using UnityEngine;

[System.Serializable]
public class PlayerData
{
    [Header("Time log")]
    [SerializeField]
    private long lastTimeSaved = -99;
    public long LastTimeSaved { get => lastTimeSaved; set => lastTimeSaved = value; }

    [SerializeField]
    private long installTime = -1;
    public long lastTimeGetSteamDailyAdCoins = -99;

    [SerializeField]
    private float timeSpentInGame = 0;
    public float TimeSpentInGame { get => timeSpentInGame; private set => timeSpentInGame = value; }

    public long InstallTime { get => installTime; private set => installTime = value; }

    public void AddTimeSpentInGame(float seconds)
    {
        TimeSpentInGame += seconds;
    }

    [Header("Progress")]
    [SerializeField]
    private int currentLevel = 0;

    [Header("Other")]
    [SerializeField]
    private bool isBatterySaverOn = false;

    public bool IsBatterySaverOn { get => isBatterySaverOn; set => isBatterySaverOn = value; }
    public int CurrentLevel { get => currentLevel; set => currentLevel = value; }

    /// <summary>
    /// Sets the install time only while it is negative and returns true only then, so the caller
    /// knows when to save.
    /// </summary>
    public bool TrySetNowAsInstallTime()
    {
        if (installTime < 0)
        {
            installTime = System.DateTime.Now.Ticks;
            return true;
        }
        return false;
    }
}

[UnityEngine.CreateAssetMenu(fileName = "PlayerData", menuName = "Idle Balls/PlayerData")]
public class PlayerDataObject : WritableScriptableObject<PlayerData>
{
    [Header("Test")]
    [SerializeField]
    private int test_unlockBallsCount = 0;

    /// <summary>
    /// Only calls the base method.
    /// </summary>
    protected override void OnDataLoaded(PlayerData data)
    {
        base.OnDataLoaded(data);
    }
}
