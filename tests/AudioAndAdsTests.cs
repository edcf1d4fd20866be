/*
 * Tests for the persistent music player, the pooled sound-effect sources, muting during
 * full-screen ads and the banner controller. Time moves in frames of 1/30 s, as the 0.2 s reached
 * after six frames shows, so expected volumes are traced through crossfades frame by frame. Each
 * expected volume is a base volume multiplied by a global scale from SoundManager and, for
 * effects, by a channel scale.
 */
using System;
using FMod;
using SL;
using UnityEngine;
using Xunit;

public class AudioAndAdsTests : GameTest
{
    /// <summary>
    /// Makes a mono clip of seconds × 1000 samples at 1000 Hz, so its length in seconds is the
    /// argument.
    /// </summary>
    private static AudioClip Clip(float seconds) => AudioClip.Create("clip", (int)(seconds * 1000), 1, 1000, false);

    private static LifeTimeMusic Music()
    {
        var go = new GameObject("Music");
        // A 1000 s track does not end during any test, so only the fades change its volume.
        go.AddComponent<AudioSource>().clip = Clip(1000);
        return go.AddComponent<LifeTimeMusic>();
    }

    [Fact]
    public void MusicPlaysFollowsSettingsAndCrossfadesTemporaryMusic()
    {
        var music = Build(() =>
        {
            var m = Music();
            Wire(m, "maxVolume", 0.5f);
            Wire(m, "finishTransitionTime", 1f);
            return m;
        });
        var track = music.GetComponent<AudioSource>();
        Assert.True(track.isPlaying);
        Assert.Equal(0.5f, track.volume, 3);
        SoundManager.MusicVolumeScale = 0.4f;
        // The track volume is maxVolume × MusicVolumeScale: 0.5 × 0.4 = 0.2.
        Assert.Equal(0.2f, track.volume, 3);

        var second = Music();
        // A second music object destroys itself, and the first one survives LoadMainScene.
        Assert.False(second);
        Assert.Same(music, LifeTimeMusic.Instance);
        LoadMainScene();
        Assert.True(music);

        var tempSource = new GameObject("Temp").AddComponent<AudioSource>();
        var temp = new ScaledAudioClip();
        Wire(temp, "audioSource", tempSource);
        Wire(temp, "clip", Clip(2));
        Wire(temp, "volume", 0.5f);

        music.PlayTemporaryMusic(temp);
        Assert.True(temp.IsPlaying);
        RunFrames(6); // 0.2 s of the 0.5 s fade
        // At 0.4 of the fade, the track is at 0.2 × 0.6 = 0.12 and the temporary source is at 0.5
        // × 0.4 scale × 0.4 progress = 0.08.
        Assert.Equal(0.2f * 0.6f, track.volume, 3);
        Assert.Equal(0.5f * 0.4f * 0.4f, tempSource.volume, 3);
        // Twenty frames, about 0.67 s, pass the 0.5 s fade, so the track is silent and the
        // temporary source is at 0.5 × 0.4 = 0.2.
        RunFrames(14);
        Assert.Equal(0f, track.volume, 3);
        Assert.Equal(0.5f * 0.4f, tempSource.volume, 3);
        RunFrames(75); // the clip ends at 2 s, then the 1 s fade back
        Assert.Equal(0.2f, track.volume, 3);
        Assert.False(temp.IsPlaying);

        music.PlayTemporaryMusic(temp);
        RunFrames(20);
        Assert.Equal(0f, track.volume, 3);
        music.StopTemporaryMusic();
        // Sixteen frames after the stop, both sources sit halfway through the 1 s return fade at
        // 0.1. Twenty frames more complete it.
        RunFrames(16);
        Assert.Equal(0.1f, track.volume, 3);
        Assert.Equal(0.1f, tempSource.volume, 3);
        RunFrames(20);
        Assert.Equal(0.2f, track.volume, 3);
        Assert.False(temp.IsPlaying);
        Assert.Empty(Errors);
    }

    [Fact]
    public void SoundEffectPlaysAtScaledVolumeAndReturnsToPool()
    {
        LoadMainScene();
        var go = new GameObject("Sfx");
        go.SetActive(false);
        var prototype = go.AddComponent<CommonSoundFxAudioSource>();
        Wire(prototype, "audioSource", go.AddComponent<AudioSource>());
        Wire(prototype, "prototypeId", 3);
        var pool = Entry.Instance.GeneralPool;
        pool.TryPushPrototype(prototype);
        // The prototype is pushed twice. Take returns an active clone with prototype id 3, not the
        // prototype itself.
        pool.TryPushPrototype(prototype);

        var fx = (CommonSoundFxAudioSource)pool.Take(3);
        var source = fx.GetComponent<AudioSource>();
        Assert.NotSame(prototype, fx);
        Assert.True(fx.gameObject.activeSelf);
        SoundManager.EffectVolumeScale = 0.5f;
        fx.Play(Clip(1), 0.8f, SoundFxChannel.Common);
        Assert.True(source.isPlaying);
        // The volume is 0.8 × 0.5 = 0.4. A channel scale of 0.5 gives 0.2, and setting the effect
        // scale back to 1 gives 0.8 × 0.5 = 0.4.
        Assert.Equal(0.4f, source.volume, 3);
        SoundFxChannelsManager.GetChannelVolume(SoundFxChannel.Common).VolumeScale = 0.5f;
        Assert.Equal(0.2f, source.volume, 3);
        SoundManager.EffectVolumeScale = 1f;
        Assert.Equal(0.4f, source.volume, 3);

        // Thirty-two frames, about 1.07 s, outlast the 1 s clip. The source deactivates and
        // returns itself to the pool, so a second return fails and Take hands back the same
        // object.
        RunFrames(32);
        Assert.False(fx.gameObject.activeSelf);
        Assert.False(fx.TryReturnToPool());
        Assert.Same(fx, pool.Take(3));
        Assert.Empty(Errors);
    }

    [Theory]
    [InlineData(null, true)]
    [InlineData("AdRewarded", true)]
    [InlineData("AdCoinRewarded", false)]
    public void FullScreenAdMutesAudioAndIsTracked(string rewardedId, bool mutes)
    {
        var go = new GameObject("Ads");
        go.AddComponent<MuteAudioOnFullAds>();
        var tracker = go.AddComponent<ShowingFullAdsTracker>();
        // Interstitial ads and the "AdRewarded" rewarded ad mute the audio, while "AdCoinRewarded"
        // only gets tracked.
        Action show = () => { if (rewardedId == null) InterstitialAds.HostShow(); else RewardedAds.HostShow(rewardedId); };
        Action close = () => { if (rewardedId == null) InterstitialAds.HostClose(); else RewardedAds.HostClose(true); };
        SoundManager.MusicVolumeScale = 0.6f;
        SoundManager.EffectVolumeScale = 0.4f;

        close(); // a close without a show restores nothing
        Assert.Equal(0.6f, SoundManager.MusicVolume);
        Assert.Equal(0.4f, SoundManager.EffectVolume);

        DateTime before = DateTime.Now;
        show();
        Assert.True(tracker.IsShowingFullAds);
        Assert.InRange(tracker.LastTimeShowFullAds, before, DateTime.Now);
        Assert.Equal(mutes ? 0f : 0.6f, SoundManager.MusicVolume);
        Assert.Equal(mutes ? 0f : 0.4f, SoundManager.EffectVolume);

        before = DateTime.Now;
        close();
        Assert.False(tracker.IsShowingFullAds);
        Assert.InRange(tracker.LastTimeCloseFullAds, before, DateTime.Now);
        Assert.Equal(0.6f, SoundManager.MusicVolume);
        Assert.Equal(0.4f, SoundManager.EffectVolume);

        // The scene loads again: the new muter alone answers the next ad.
        UnityEngine.Object.DestroyImmediate(go);
        new GameObject("Ads").AddComponent<MuteAudioOnFullAds>();
        show();
        close();
        Assert.Equal(0.6f, SoundManager.MusicVolume);
        Assert.Equal(0.4f, SoundManager.EffectVolume);
        // The destroyed muter must leave no handler behind on the ad events, or it would act on
        // ads shown later.
        Assert.Empty(HandlersOfDestroyedObjects());
    }

    [Fact]
    public void BannerShowsAtItsPositionAndHides()
    {
        var banner = new GameObject("Banner").AddComponent<BannerAdsController>();
        // The serialized position is what the controller passes to BannerAds when it shows the
        // banner.
        Wire(banner, "bannerAdsPosition", BannerAdsPosition.Top);
        banner.TryShowBannerAds();
        Assert.True(BannerAds.IsShowing);
        Assert.Equal(BannerAdsPosition.Top, BannerAds.Position);
        banner.TryHideBannerAds();
        Assert.False(BannerAds.IsShowing);
    }
}
