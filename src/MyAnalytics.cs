/*
 * Persistent analytics singleton that records install time, retention day, time to the first
 * frame, the first few touches, play time in fixed steps, and purchases with the store cut
 * removed. Install time is kept in PlayerPrefs as DateTime ticks and is loaded lazily or in Awake.
 * The revenue cut starts at a default and is replaced whenever remote settings update. Only the
 * first instance survives; later copies destroy themselves.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using Object = UnityEngine.Object;

public class MyAnalytics : MonoBehaviour
{
    private const string InstalledTimeKey = "InstalledTime";

    private const string FirstIAPInitiationKey = "FirstIAPInit";

    private const string FirstIAPSuccessKey = "FirstIAPSuccess";

    private const int MinutesInGameStep = 2;

    private const int MinutesInGameMax = 60;

    private const int MaxTouches = 5;

    private const int LoadingTimeInterval = 5;

    private const float DefaultIAPRevenueCutRate = 0.3f; //30%

    private const string IAPRevenueCutRateRemoteKey = "IAPRevenueCutRate";

    private int touchesCount;

    /// <summary>
    /// This is static along with its loaded flag, so the lazy InstalledTime getter works even
    /// before any instance has run Awake.
    /// </summary>
    private static DateTime installedTime;

    private static bool loadedInstalledTime;

    private bool loggedLoadingTime;

    private static int minutesInGame;

    public static MyAnalytics Instance { get; private set; }

    public static float IAPRevenueCutRate { get; private set; }

    public static DateTime InstalledTime
    {
        get
        {
            if (!loadedInstalledTime)
            {
                LoadInstalledTime();
            }

            return installedTime;
        }
    }

    public static TimeSpan RealTimeSinceInstalled
    {
        get
        {
            return DateTime.Now - InstalledTime;
        }
    }


    public void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        LoadInstalledTime();

        StartCoroutine(LogInGameTimeAsync());

        IAPRevenueCutRate = DefaultIAPRevenueCutRate;
        RemoteSettings.Updated += RemoteSettings_Updated;

        DontDestroyOnLoad(gameObject);
    }

    private void RemoteSettings_Updated()
    {
        IAPRevenueCutRate = RemoteSettings.GetFloat(IAPRevenueCutRateRemoteKey, DefaultIAPRevenueCutRate);
    }

    public void Start()
    {
        LogRetentionDay();
    }

    public void LateUpdate()
    {
        // This runs on the first LateUpdate only and logs the seconds since startup as the loading
        // time.
        if (!loggedLoadingTime)
        {
            FMod.Analytics.LogEvent("LoadingTime", Time.realtimeSinceStartup);
            loggedLoadingTime = true;
        }

        LogTouches();
    }

    private void LogRetentionDay()
    {
        // The result is a difference of calendar dates, not elapsed hours, so an install late one
        // evening followed by a launch just after midnight counts as day 1; day 0 logs nothing.
        var retentionDay = (DateTime.Now.Date - InstalledTime.Date).TotalDays;
        var parameters = new Dictionary<string, object>
        {
            {"day",(int)retentionDay }
        };
        if (retentionDay >= 1)
        {
            FMod.Analytics.LogEvent("Retention",1,parameters);
        }
    }

    private void LogTouches()
    {
        // At most MaxTouches touch events are logged over the object's life, and at most one per
        // frame, because the loop breaks after the first touch that has just begun.
        if (touchesCount == MaxTouches)
        {
            return;
        }

        foreach (var touch in Input.touches)
        {
            if (touch.phase != TouchPhase.Began)
            {
                continue;
            }

            touchesCount++;
            var parameters = new Dictionary<string, object>
            {
                {"order",touchesCount}
            };
            FMod.Analytics.LogEvent("Touch", 1, parameters);
            break;
        }
    }

    private IEnumerator LogInGameTimeAsync()
    {
        while (true)
        {
            // The wait uses real time, so time scale does not affect it; each step adds two
            // minutes to the running total, giving 2, 4, 6 and so on.
            yield return new WaitForSecondsRealtime(MinutesInGameStep * 60);
            LogInGameTime();
        }
    }

    private static void LogInGameTime()
    {
        minutesInGame += MinutesInGameStep;
        FMod.Analytics.LogEvent("MinutesInGame", "sessionLength", minutesInGame, MinutesInGameStep);
    }

    private static void LoadInstalledTime()
    {
        // A missing key yields "0", which makes the code save the current time as the install time
        // on first run.
        var time = long.Parse(PlayerPrefs.GetString(InstalledTimeKey, "0"));

        if (time == 0)
        {
            SaveInstalledTime();

            return;
        }

        installedTime = new DateTime(time);
        loadedInstalledTime = true;
    }

    private static void SaveInstalledTime()
    {
        installedTime = DateTime.Now;
        PlayerPrefs.SetString(InstalledTimeKey, DateTime.Now.Ticks.ToString());
        loadedInstalledTime = true;
    }

    public static void LogPurchase(string itemId)
    {
        var productMetadata = FMod.Purchaser.Instance.GetProduct(itemId).metadata;
        float value = (float)productMetadata.localizedPrice;
        string currencyCode = productMetadata.isoCurrencyCode;
        // For example, a price of 10 with the default cut of 0.3 logs 7 as revenue, in the
        // product's own currency.
        float realRevenue = value * (1 - IAPRevenueCutRate);

        FMod.Analytics.LogSE_Purchase(realRevenue, currencyCode, itemId);
    }

    public static void LogTapShareResultButton()
    {
        FMod.Analytics.LogEvent("TapShareResult", "CurrentLevel", Entry.Instance.playerDataObject.Data.CurrentLevel, 1f);
    }
}
