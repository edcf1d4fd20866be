/*
 * Forwards banner show and hide requests to BannerAds; showing uses the position set in the
 * inspector, which is Bottom unless changed.
 */
using FMod;
using UnityEngine;

public class BannerAdsController : MonoBehaviour
{
    [SerializeField]
    private BannerAdsPosition bannerAdsPosition = BannerAdsPosition.Bottom;


    public void TryHideBannerAds()
    {
        BannerAds.Hide();
    }

    public void TryShowBannerAds()
    {
        BannerAds.Show(bannerAdsPosition);
    }
}
