/*
 * Tracks whether a full-screen ad, rewarded or interstitial, is on screen, and records the local
 * times the last one was shown and closed. Both times stay at DateTime.MinValue until the first
 * matching event arrives.
 */
using System;
using UnityEngine;

public class ShowingFullAdsTracker : MonoBehaviour
{
    public DateTime LastTimeCloseFullAds { get; private set; } = DateTime.MinValue;

    public DateTime LastTimeShowFullAds { get; private set; } = DateTime.MinValue;

    public bool IsShowingFullAds { get; private set; }

    /// <summary>
    /// The lambda is kept in a field so that OnDestroy can unsubscribe the same delegate instance.
    /// </summary>
    private Action<bool> rewardedAdsClosed;

    private void Awake()
    {
        FMod.RewardedAds.OnShowAds += OnShow;
        // The completion flag of rewarded ads is ignored; every close counts as a close.
        FMod.RewardedAds.OnClosedAds += rewardedAdsClosed = (bool isCompleted) => OnClose();

        FMod.InterstitialAds.OnShowAds += OnShow;
        FMod.InterstitialAds.OnClosedAds += OnClose;
    }

    public void OnDestroy()
    {
        FMod.RewardedAds.OnShowAds -= OnShow;
        FMod.RewardedAds.OnClosedAds -= rewardedAdsClosed;
        FMod.InterstitialAds.OnShowAds -= OnShow;
        FMod.InterstitialAds.OnClosedAds -= OnClose;
    }

    private void OnShow()
    {
        IsShowingFullAds = true;
        // Uses local time from DateTime.Now.
        LastTimeShowFullAds = DateTime.Now;
    }

    private void OnClose()
    {
        IsShowingFullAds = false;
        LastTimeCloseFullAds = DateTime.Now;
    }
}
