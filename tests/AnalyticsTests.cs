/*
 * Tests that create the game's analytics components, run engine frames or fire game and purchase
 * calls, and then read the events the analytics service recorded. They check event names, counts
 * and parameter values. Each test starts from the GameTest base, so the service lists, PlayerPrefs
 * and singletons it reads begin empty. The last test also follows how Facebook app events are
 * queued before the Facebook init component exists and sent once it does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using FMod;
using UnityEngine;
using Xunit;
using Service = UnityEngine.Analytics.Analytics;

public class AnalyticsTests : GameTest
{
    /// <summary>
    /// Filters the recorded events by name and keeps their parameter dictionaries in logging order,
    /// so a test can check both how many events there were and their values.
    /// </summary>
    private static List<Dictionary<string, object>> Logged(string name) => Service.events.Where(e => e.name == name).Select(e => e.parameters).ToList();

    private static MyAnalytics AddMyAnalytics() => new GameObject("MyAnalytics").AddComponent<MyAnalytics>();

    [Fact]
    public void MyAnalyticsLogsLoadingTimeOnceAndFirstFiveTouchesOneAFrame()
    {
        AddMyAnalytics();
        // Two of the three touches are Began, yet orders 1 to 5 after seven frames require at most
        // one Touch event per frame and none after the fifth.
        Input.SetTouches(new Touch { phase = TouchPhase.Moved }, new Touch { phase = TouchPhase.Began }, new Touch { phase = TouchPhase.Began });
        RunFrames(7);
        // LoadingTime is logged once over all seven frames. Because no install time was saved
        // beforehand, no Retention event follows, and the install time is then written to
        // PlayerPrefs.
        Assert.Equal(Frame, (float)Assert.Single(Logged("LoadingTime"))["value"], 4);
        Assert.Equal(new object[] { 1, 2, 3, 4, 5 }, Logged("Touch").Select(p => p["order"]));
        Assert.Empty(Logged("Retention"));
        Assert.NotNull(PlayerPrefs.GetString("InstalledTime", null));
        Assert.Empty(Errors);
    }

    [Theory]
    [InlineData(0, new int[0])]
    [InlineData(3, new[] { 3 })]
    public void MyAnalyticsLogsRetentionDayFromSavedInstallTime(int daysAgo, int[] logged)
    {
        // The install time is stored as DateTime ticks in text form. With 0 days ago no Retention
        // event is logged, and with 3 days ago one event is logged with day 3.
        PlayerPrefs.SetString("InstalledTime", DateTime.Now.AddDays(-daysAgo).Ticks.ToString());
        AddMyAnalytics();
        RunFrames(1);
        // The parameter values are boxed objects, so the expected ints are cast to object before
        // the sequences are compared.
        Assert.Equal(logged.Cast<object>(), Logged("Retention").Select(p => p["day"]));
    }

    [Fact]
    public void OneMyAnalyticsLogsCumulativeMinutesInGameEveryTwoMinutes()
    {
        var first = AddMyAnalytics();
        var second = AddMyAnalytics();
        // At 60 s a frame, three frames hold one two-minute mark and a fourth frame reaches the
        // next one, so sessionLength goes 2 then 4 and each value stays 2.
        Engine.RunFrames(3, 60);
        // The second MyAnalytics destroyed itself, and UnityEngine.Object compares false once
        // destroyed, while the first one stays the Instance.
        Assert.False(second);
        Assert.Same(first, MyAnalytics.Instance);
        Assert.Single(Logged("MinutesInGame"));
        Engine.RunFrames(1, 60);
        Assert.Equal(new object[] { 2, 4 }, Logged("MinutesInGame").Select(p => p["sessionLength"]));
        Assert.All(Logged("MinutesInGame"), p => Assert.Equal(2f, p["value"]));
    }

    [Theory]
    [InlineData(null, 3.493f)]
    [InlineData(0.5f, 2.495f)]
    public void CompletedPurchaseOfLastStartedProductLogsNetRevenue(float? remoteCutRate, float revenue)
    {
        AddMyAnalytics();
        if (remoteCutRate.HasValue)
            RemoteSettings.Receive(new Dictionary<string, float> { { "IAPRevenueCutRate", remoteCutRate.Value } });
        int removed = 0;
        var onRemoveAds = new UnityEngine.Events.UnityEvent();
        onRemoveAds.AddListener(() => removed++);
        Wire(new GameObject("IAP").AddComponent<InAppPurchaseResultHandler>(), "onRemoveAds", onRemoveAds);
        BannerAds.Show(BannerAdsPosition.Bottom);
        Purchaser.Instance.AddProduct("remove_ads", 4.99m, "USD");
        Purchaser.Instance.AddProduct("coins", 0.99m, "EUR");
        Purchaser.Instance.BuyProductID("remove_ads");
        // Completing "coins", which was never started, and completing null both have no effect:
        // ads stay on and onRemoveAds does not fire.
        Purchaser.Instance.CompletePurchase("coins");
        Purchaser.Instance.CompletePurchase(null);
        Assert.True(AdmobInterstitialController.EnableAds && BannerAds.IsShowing);
        Assert.Equal(0, removed);
        Purchaser.Instance.CompletePurchase("remove_ads");
        var purchase = Assert.Single(Logged("fb_mobile_purchase"));
        Assert.Equal(revenue, (float)purchase["value"], 3);
        Assert.Equal("USD", purchase["fb_currency"]);
        Assert.Equal("remove_ads", purchase["fb_content_id"]);
        Assert.False(AdmobInterstitialController.EnableAds);
        Assert.False(BannerAds.IsShowing);
        Assert.Equal(1, removed);
    }

    [Fact]
    public void LevelUnlockAndShareTapAreLoggedWithTheLevel()
    {
        LoadMainScene();
        RunFrames(1);
        Entry.Instance.gameController.EndGame();
        // The level is logged as the string "1" for Facebook, but TapShareResult logs CurrentLevel
        // as the int 1.
        Assert.Equal(new object[] { "1" }, Logged("fb_mobile_level_achieved").Select(p => p["fb_level"]));
        MyAnalytics.LogTapShareResultButton();
        Assert.Equal(1, Assert.Single(Logged("TapShareResult"))["CurrentLevel"]);
        // On the last level, EndGame unlocks nothing more, so no second fb_mobile_level_achieved
        // event is logged.
        Entry.Instance.playerDataObject.Data.CurrentLevel = Entry.Instance.levelsSetting.Count - 1;
        Entry.Instance.gameController.EndGame();
        Assert.Single(Logged("fb_mobile_level_achieved"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void LoggerAndScreenSetterReachTheService()
    {
        var logger = new GameObject("Logger").AddComponent<AnalyticsLogger>();
        Wire(logger, "eventName", "TapPlay");
        logger.LogEvent();
        Assert.Equal(1f, Assert.Single(Logged("TapPlay"))["value"]);

        var setter = Build(() => Wire(new GameObject("Menu").AddComponent<AnalyticsScreenSetter>(), "screenName", "Menu"));
        Assert.Equal("Menu", Service.screens["AppRoot"]);
        // Disabling the setter keeps the screen name unless clearScreenOnDisable is set, and with
        // it set the AppRoot entry is removed.
        setter.enabled = false;
        Assert.Equal("Menu", Service.screens["AppRoot"]);
        Wire(setter, "clearScreenOnDisable", true).enabled = true;
        setter.enabled = false;
        Assert.False(Service.screens.ContainsKey("AppRoot"));
    }

    [Fact]
    public void ExposureIsLoggedAtFiveSecondsThenEveryTenUntilDisabled()
    {
        // The spaces around " Banner " are trimmed, which is why the event is named Expose_Banner.
        var exposure = Build(() => Wire(new GameObject("Banner").AddComponent<ExposureAnalytics>(), "objectName", " Banner "));
        Engine.RunFrames(4, 1);
        Assert.Empty(Logged("Expose_Banner"));
        Engine.RunFrames(22, 1);
        // After 26 one-second frames, events have fired at 5, 15 and 25 s, giving values 5, 10 and
        // 10. The 20 s that pass while disabled add nothing.
        exposure.enabled = false;
        Engine.RunFrames(20, 1);
        Assert.Equal(new object[] { 5f, 10f, 10f }, Logged("Expose_Banner").Select(p => p["value"]));
    }

    [Fact]
    public void FacebookAppEventsWaitForFacebookInit()
    {
        // This event is logged before FacebookInit exists, so it waits and is sent ahead of "Late"
        // with its value of 2 intact.
        FMod.Analytics.LogEvent("Early", 2);
        Assert.Empty(FB.appEvents);
        new GameObject("FacebookInit").AddComponent<FacebookInit>();
        FMod.Analytics.LogEvent("Late");
        Assert.Equal(new[] { "Early", "Late" }, FB.appEvents.Select(e => e.name));
        Assert.Equal(2f, FB.appEvents[0].value);

        Restart();
        // After Restart the earlier queue is gone. With the service and the init on one object,
        // every event reaches both Facebook and the Unity analytics service, in order.
        Build(() => new GameObject("Facebook").AddComponent<FacebookService>().gameObject.AddComponent<FacebookInit>());
        FMod.Analytics.LogEvent("First");
        FMod.Analytics.LogEvent("Second");
        Assert.Equal(new[] { "First", "Second" }, FB.appEvents.Select(e => e.name));
        Assert.Equal(new[] { "First", "Second" }, Service.events.Select(e => e.name));
    }
}
