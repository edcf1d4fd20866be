/*
 * Silences music and effects while a full-screen ad plays and puts the volumes back afterwards.
 * Interstitial ads always trigger this; rewarded ads trigger it unless the last active ad's id is
 * AdCoinRewarded. Volumes are saved when an ad shows and restored on close only after a recorded
 * show, so a close without a prior show changes nothing.
 */
using FMod;
using UnityEngine;

public class MuteAudioOnFullAds : MonoBehaviour
{
    private bool adShowed = false;

    private float savedMusicVolumeScale = 1;
    private float savedSfxVolumeScale = 1;

    /// <summary>
    /// The lambdas are kept in fields so that OnDestroy can remove the same delegate instances it
    /// added.
    /// </summary>
    private System.Action<bool> rewardedAdsClosed;
    private System.Action rewardedAdsShown;


    public void Awake()
    {
        InterstitialAds.OnShowAds += OnShowAds;
        InterstitialAds.OnClosedAds += OnClosedAds;

        RewardedAds.OnClosedAds += rewardedAdsClosed = (bool rs) =>
        {
            // Rewarded ads whose id is AdCoinRewarded leave the audio as it is.
            if (RewardedAds.LastActiveAds.AdId != "AdCoinRewarded")
            {
                OnClosedAds();
            }
        };
        RewardedAds.OnShowAds += rewardedAdsShown = () =>
        {
            if (RewardedAds.LastActiveAds.AdId != "AdCoinRewarded")
            {
                OnShowAds();
            }
        };

        // Initial snapshot of the volumes; OnShowAds takes a fresh snapshot before muting.
        savedMusicVolumeScale = SL.SoundManager.MusicVolumeScale;
        savedSfxVolumeScale = SL.SoundManager.EffectVolumeScale;
    }

    public void OnDestroy()
    {
        InterstitialAds.OnShowAds -= OnShowAds;
        InterstitialAds.OnClosedAds -= OnClosedAds;
        RewardedAds.OnClosedAds -= rewardedAdsClosed;
        RewardedAds.OnShowAds -= rewardedAdsShown;
    }

    private void OnClosedAds()
    {
        // Without a recorded show there is nothing to restore.
        if (!adShowed) return;

        SL.SoundManager.MusicVolumeScale = savedMusicVolumeScale;
        SL.SoundManager.EffectVolumeScale = savedSfxVolumeScale;

        adShowed = false;
    }

    private void OnShowAds()
    {
        // Marks an ad as showing so the next close restores the snapshot taken just below.
        adShowed = true;

        savedMusicVolumeScale = SL.SoundManager.MusicVolumeScale;
        savedSfxVolumeScale = SL.SoundManager.EffectVolumeScale;

        SL.SoundManager.MusicVolumeScale = 0;
        SL.SoundManager.EffectVolumeScale = 0;
    }
}
