using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Facebook.Unity;
using FMod;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FacebookAndSocialTests : GameTest
{
    private static int Logged(string name) => UnityEngine.Analytics.Analytics.events.Count(e => e.name == name);

    /// <summary>
    /// Publish permissions are wired in before the service starts, so a publish login requests
    /// them.
    /// </summary>
    private static FacebookService AddService() => Build(() => Wire(new GameObject("Facebook").AddComponent<FacebookService>(), "publishPermissions", new List<string> { "publish_actions" }));

    /// <summary>
    /// Writes a blank PNG of the given size into persistentDataPath, named by its width, and
    /// returns a file URI so the picture download can load it like a remote image.
    /// </summary>
    private static string Png(int width, int height)
    {
        string path = Path.Combine(Application.persistentDataPath, width + ".png");
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllBytes(path, new Texture2D(width, height).EncodeToPNG());
        return new Uri(path).AbsoluteUri;
    }

    /// <summary>
    /// Runs up to 200 frames with 5 ms pauses while waiting for background downloads. It returns
    /// quietly on timeout, so the next assertion reports the failure.
    /// </summary>
    private static void RunUntil(Func<bool> done)
    {
        for (int i = 0; i < 200 && !done(); i++)
        {
            RunFrames(1);
            Thread.Sleep(5);
        }
    }

    [Fact]
    public void FacebookStartsOnceAndLoginCachesThePlayerAndAvatar()
    {
        int inited = 0, loggedIn = 0, actions = 0;
        FacebookService.OnInited += () => inited++;
        FacebookService.OnLoggedIn += () => loggedIn++;
        new GameObject("FacebookInit").AddComponent<FacebookInit>();
        var service = AddService();
        // A second service is rejected, and the init event fires once even though both
        // FacebookInit and the service were added.
        Assert.False(AddService());
        Assert.Equal(1, inited);
        Assert.False(service.IsLoggedIn);

        FB.HostUser("42", "Ann Lee");
        string picture = Png(3, 4);
        FB.HostPicture("42", picture);
        service.DoActionAfterLogin(() => actions++);
        service.DoActionAfterLogin(() => actions++);
        // Both actions run, but only the first one triggers a login. The encoded name turns the
        // space into a plus.
        Assert.Equal((2, 1), (actions, loggedIn));
        Assert.Equal(("42", "Ann Lee", "Ann+Lee"), (service.PlayerId, service.PlayerName, service.PlayerNameEncoded));
        RunUntil(() => service.PlayerAvatar != null);
        Assert.Equal(4, service.PlayerAvatar.height);
        Assert.Empty(Errors);

        Restart();
        // After Restart the new service is not logged in, but the id, name and avatar URL come
        // back from what the earlier login saved.
        var next = AddService();
        Assert.False(next.IsLoggedIn);
        Assert.Equal(("42", "Ann Lee", picture), (next.PlayerId, next.PlayerName, next.PlayerAvatarUrl));
    }

    [Fact]
    public void CancelledLoginStillRunsTheAction()
    {
        int loggedIn = 0;
        bool ran = false;
        FacebookService.OnLoggedIn += () => loggedIn++;
        FB.HostUser("42", "Ann");
        // A cancelled login still runs the action, and it raises no OnLoggedIn event.
        FB.HostCancelsLogin(true);
        var service = AddService();
        service.DoActionAfterLogin(() => ran = true);
        Assert.True(ran);
        Assert.False(service.IsLoggedIn);
        Assert.Equal(0, loggedIn);

        // Signed in by the SDK itself with no name cached: the action waits for the player's name.
        FB.HostCancelsLogin(false);
        FB.LogInWithReadPermissions(null, null);
        string name = null;
        service.DoActionAfterLogin(() => name = service.PlayerName);
        Assert.Equal("Ann", name);
    }

    [Fact]
    public void FacebookScorePostsOnlyWithPublishPermission()
    {
        var service = AddService();
        int finished = 0;
        FacebookLeaderboardScoreReporter.ReportHighScore(10, () => finished++);
        // Without a login the score is not reported, and the completion callback does not run.
        Assert.Equal(0, finished);

        FB.HostUser("42", "Ann");
        service.DoActionAfterLogin(() => FacebookLeaderboardScoreReporter.ReportHighScore(20, () => finished++));
        Assert.Equal(1, finished);
        // Logged in with read permissions only, the callback runs but nothing is posted, so 30 is
        // the only posted score.
        Assert.False(service.HasPublishPermission);

        service.LogInWithPublishPermissions(() => FacebookLeaderboardScoreReporter.ReportHighScore(30, () => finished++));
        Assert.Equal(2, finished);
        Assert.True(service.HasPublishPermission);
        Assert.Equal(new[] { 30 }, FB.postedScores);
    }

    [Fact]
    public void AvatarShowsDefaultThenDownloadedPictureCached()
    {
        FB.HostUser("7", "Bo");
        FB.LogInWithReadPermissions(null, null);
        FB.HostPicture("7", Png(5, 6));
        // Id "8" points at a file that does not exist, so its avatar keeps the default texture and
        // no avatar is cached for it.
        FB.HostPicture("8", new Uri(Path.Combine(Application.persistentDataPath, "none.png")).AbsoluteUri);
        var fallback = new Texture2D(1, 1);
        FacebookAvatars Avatar(string id)
        {
            var avatar = Wire(new GameObject("Avatar").AddComponent<FacebookAvatars>(), "defaultTexture", fallback);
            avatar.SetUserId(id);
            return avatar;
        }

        var first = Avatar("7");
        var missing = Avatar("8");
        Assert.Same(fallback, first.RawImage.texture);
        RunUntil(() => first.RawImage.texture != fallback);
        Assert.Equal((5, 6), (first.RawImage.texture.width, first.RawImage.texture.height));
        // A second avatar for the same id gets the cached texture instance instead of downloading
        // again.
        Assert.Same(first.RawImage.texture, Avatar("7").RawImage.texture);
        Assert.Same(fallback, missing.RawImage.texture);
        Assert.False(FacebookAvatars.HasAvatar("8"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void InviteShowsCountOfFriendsAndAnErrorLeavesTheText()
    {
        var text = new GameObject("Result").AddComponent<Text>();
        text.text = "Invite";
        var launcher = Wire(new GameObject("Invite").AddComponent<FacebookAppRequestLauncher>(), "resultText", text);
        FB.HostPicksFriends(new[] { "1", "2", "3" });
        launcher.ShowAppRequestUI();
        // Before login the request does nothing and the text is unchanged. Once logged in, the
        // text shows the count of picked friends.
        Assert.Equal("Invite", text.text);

        FB.HostUser("42", "Ann");
        FB.LogInWithReadPermissions(null, null);
        launcher.ShowAppRequestUI();
        Assert.Equal("3 invitations sent!", text.text);
    }

    [Theory]
    [InlineData(RuntimePlatform.IPhonePlayer, 2)]
    [InlineData(RuntimePlatform.Android, 0)]
    [InlineData(RuntimePlatform.OSXEditor, 0)]
    public void ScoresGoToTheirBoardsOffAndroidAndTheEditor(RuntimePlatform platform, int reported)
    {
        Application.platform = platform;
        var score = new GameObject("SocialScore").AddComponent<SocialScore>();
        Wire(score, "mostRecentLeaderboardId", Wire(new MString(), "value", "recent"));
        Wire(score, "bestScoreLeaderboardId", Wire(new MString(), "value", "best"));
        score.SubmitMostRecentScore(12);
        score.SubmitBestScore(40);
        // Only the first reported count of (board, score) pairs is expected: both on iPhone, and
        // none on Android or the editor.
        Assert.Equal(new[] { ("recent", 12L), ("best", 40L) }.Take(reported), Social.reportedScores);
    }

    [Theory]
    [InlineData("Leaderboard", 1)]
    [InlineData("Achievements", 0)]
    public void SocialUIOpensWhenSignedInElseSignsInFirst(string ui, int logged)
    {
        var launcher = new GameObject("SocialUI").AddComponent<SocialUILauncher>();
        Action launch = ui == "Leaderboard" ? launcher.LaunchLeaderboardUI : launcher.LaunchAchievementUI;
        launch();
        // The first launch only signs the user in. The second opens the UI, and only the
        // leaderboard logs ShowLeaderboardUI.
        Assert.True(Social.localUser.authenticated);
        Assert.Empty(Social.shownUIs);
        launch();
        Assert.Equal(new[] { ui }, Social.shownUIs);
        Assert.Equal(logged, Logged("ShowLeaderboardUI"));
    }

    [Theory]
    [InlineData("market://details?id=words", 1)]
    [InlineData(" ", 0)]
    public void RatingOpensTheStorePageAndLogs(string url, int opened)
    {
        Wire(new GameObject("AppInfo").AddComponent<AppInfo>(), "ratingUrl", url);
        new GameObject("Rate").AddComponent<AppRatingLauncher>().Launch();
        // A blank rating URL opens nothing and logs nothing.
        Assert.Equal(Enumerable.Repeat(url, opened), Application.openedUrls);
        Assert.Equal(opened, Logged("LaunchAppRating"));
    }
}
