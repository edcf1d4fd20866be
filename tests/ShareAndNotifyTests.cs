/*
 * Covers the outward services: sharing a picture of the current grid, next-day reminders scheduled
 * when focus is lost, the single notification manager, push-open data logged as analytics events,
 * and the attribution start. Each test builds only the components it needs and wires their fields
 * by name. It then reads back the recorded shares, notifications and events.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Unity.Notifications.Android;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Events = UnityEngine.Analytics.Analytics;

public class ShareAndNotifyTests : GameTest
{
    [Fact]
    public void ShareSendsPictureOfCurrentGame()
    {
        LoadMainScene();
        Entry.Instance.gameController.StartGame(1);
        RunFrames(1);
        Transform grid = null;
        Text author = null;
        var camera = Build(() => new GameObject("SharingCamera").AddComponent<Camera>());
        // The sharing canvas starts inactive and holds a template letter, a grid parent and an
        // author label. The sharer gets the canvas, the camera, a 64×48 render texture and the
        // text to send.
        var sharer = Build(() =>
        {
            var canvas = new GameObject("SharingCanvas").AddComponent<SharingCanvasController>();
            canvas.gameObject.SetActive(false);
            var letter = new GameObject("Letter").AddComponent<SharingLetter>();
            Wire(letter, "text", letter.gameObject.AddComponent<Text>());
            grid = new GameObject("Grid").transform;
            grid.SetParent(canvas.transform, false);
            author = new GameObject("Author").AddComponent<Text>();
            Wire(canvas, "firstSharingLetter", letter);
            Wire(canvas, "lettersGrid", grid);
            Wire(canvas, "authorText", author);
            var s = new GameObject("Sharer").AddComponent<Sharer>();
            Wire(s, "sharingCanvasController", canvas);
            Wire(s, "sharingCamera", camera);
            Wire(s, "sharingRenderTexture", new RenderTexture(64, 48, 24));
            Wire(s, "textureFormat", TextureFormat.RGBA32);
            Wire(s, "message", "Look at this");
            return s;
        });

        // Two requests in the same frame must yield one share, one result event and one camera
        // render.
        sharer.StartSharing();
        sharer.StartSharing();
        RunFrames(3);

        Assert.Single(Events.events, e => e.name == "TapShareResult");
        var (subject, text, files) = Assert.Single(NativeShare.shared);
        Assert.StartsWith("Words Sphere", subject);
        Assert.Equal("Look at this", text);
        // The picture lands in the persistent data folder, and the canvas is switched off again
        // afterwards.
        Assert.Equal(Path.Combine(Application.persistentDataPath, "WordsSphere.png"), Path.GetFullPath(Assert.Single(files)));
        byte[] png = File.ReadAllBytes(files[0]);
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
        Assert.Equal(new byte[] { 0, 0, 0, 64, 0, 0, 0, 48 }, png.Skip(16).Take(8));
        Assert.Equal(1, camera.renderCount);
        Assert.False(grid.parent.gameObject.activeSelf);

        var setting = Entry.Instance.gameController.CurrentGameSetting;
        Assert.Equal(setting.author, author.text);
        // Cell i holds column i % 10 and row i / 10. Cells for hidden cubes are skipped. Shown
        // cells copy the letter and front colour, and their number equals the message's
        // non-whitespace characters.
        Assert.Equal(100, grid.childCount);
        int shown = 0;
        for (int i = 0; i < 100; i++)
        {
            var cube = Entry.Instance.puzzleInitializer.GetCubeLetter(i % 10, i / 10);
            var cell = grid.GetChild(i).GetComponent<Text>();
            if (!cube.gameObject.activeSelf)
                continue;
            shown++;
            Assert.Equal(cube.Letter.ToString(), cell.text);
            Assert.Equal(cube.FrontColor, cell.color);
            Assert.NotEqual(Color.white, cell.color);
        }
        Assert.Equal(setting.message.Count(c => !char.IsWhiteSpace(c)), shown);

        // Once the first share has finished, a new request goes through as a second share.
        sharer.StartSharing();
        RunFrames(3);
        Assert.Equal(2, NativeShare.shared.Count);
        Assert.Empty(Errors);
    }

    /// <summary>
    /// Sends a stale notification before the scheduler starts; the first focus test then finds
    /// nothing scheduled. One frame lets the manager and the scheduler start with the given level
    /// and interval.
    /// </summary>
    private LocalNotificationsManager Notifications(int level, int interval)
    {
        LoadMainScene();
        Entry.Instance.playerDataObject.Data.CurrentLevel = level;
        AndroidNotificationCenter.SendNotification(new AndroidNotification { Title = "stale" });
        var manager = new GameObject("Notifications").AddComponent<LocalNotificationsManager>();
        var scheduler = Build(() => new GameObject("Scheduler").AddComponent<LocalNotificationsScheduler>());
        Wire(scheduler, "nextDayTitle", "Come back");
        Wire(scheduler, "nextDayBodyFormat", "Try: {0}");
        Wire(scheduler, "nextDaySentenceMinLevelInterval", interval);
        RunFrames(1);
        return manager;
    }

    [Fact]
    public void FocusLossSchedulesNextDayReminder()
    {
        Notifications(1, 2);
        Assert.True(AndroidNotificationCenter.PermissionGranted);
        Assert.Empty(AndroidNotificationCenter.Scheduled);

        Engine.SendApplicationFocus(false);

        var n = Assert.Single(AndroidNotificationCenter.Scheduled);
        Assert.Equal("Come back", n.Title);
        // The body uses the sentence of the current level plus the interval, so 1 + 2 gives level
        // 3. It fires about a day later.
        Assert.Equal("Try: " + Entry.Instance.levelsSetting.GetLevel(3).sentence, n.Text);
        Assert.InRange(n.FireTime - System.DateTime.Now, System.TimeSpan.FromHours(23.9), System.TimeSpan.FromHours(24));

        // Regaining focus cancels the reminder, and losing focus again schedules exactly one.
        Engine.SendApplicationFocus(true);
        Assert.Empty(AndroidNotificationCenter.Scheduled);
        Engine.SendApplicationFocus(false);
        Assert.Single(AndroidNotificationCenter.Scheduled);

        // The scene loads again with a new scheduler while the manager lives on.
        var scheduler = Engine.Find<LocalNotificationsScheduler>();
        // The clone is made before the original is destroyed. A later focus cycle must still
        // schedule one reminder, not two.
        Object.Instantiate(scheduler);
        Object.DestroyImmediate(scheduler.gameObject);
        RunFrames(1);
        Engine.SendApplicationFocus(true);
        Engine.SendApplicationFocus(false);
        Assert.Single(AndroidNotificationCenter.Scheduled);
        Assert.Empty(Errors);
    }

    [Fact]
    public void NoReminderPastLastLevel()
    {
        // Level 3 plus an interval of 2 points past the levels, so losing focus schedules nothing
        // and logs no error.
        Notifications(3, 2);
        Engine.SendApplicationFocus(false);
        Assert.Empty(AndroidNotificationCenter.Scheduled);
        Assert.Empty(Errors);
    }

    [Fact]
    public void SecondNotificationsManagerIsDestroyed()
    {
        var first = Notifications(0, 2);
        var second = new GameObject("Notifications").AddComponent<LocalNotificationsManager>();
        RunFrames(1);
        // The newcomer is gone after its first frame, and the static instance still refers to the
        // first manager.
        Assert.Same(first, LocalNotificationsManager.Instance);
        Assert.True(second == null);
        Assert.False(first == null);
    }

    [Fact]
    public void OpenedPushReachesAnalytics()
    {
        LoadMainScene();
        var init = new GameObject("OneSignal").AddComponent<InitOneSignal>();
        Wire(init, "appId", "  abc-123 ");
        RunFrames(1);
        // The padded app id is trimmed before the SDK starts.
        Assert.Equal("abc-123", OneSignal.StartedAppId);

        OneSignal.HostOpens(new Dictionary<string, object> { { "promo", "spring" }, { "level", 4 } });

        // Each key of the opened payload becomes an analytics event of that name carrying its
        // value, whether text or number.
        Assert.Contains(Events.events, e => e.name == "promo" && e.parameters.Values.Contains("spring"));
        Assert.Contains(Events.events, e => e.name == "level" && e.parameters.Values.Contains(4));
        Assert.Empty(Errors);
    }

    [Fact]
    public void AppsFlyerStartsWithKeyAndAppId()
    {
        new GameObject("AppsFlyer").AddComponent<InitAppflyer>();
        RunFrames(1);
        Assert.Equal("YOUR_APPSFLYER_DEV_KEY", AppsFlyer.AppsFlyerKey);
        Assert.Equal("YOUR_APPSFLYER_APP_ID", AppsFlyer.AppId);
        Assert.Equal("AppsFlyerTrackerCallbacks", AppsFlyer.CallbackObjectName);
    }
}
