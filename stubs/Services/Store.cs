// Stand-ins for the ad and billing services, in namespace FMod as the scripts call them. No ad network or store
// is reached: the host shows and closes ads (InterstitialAds.HostShow/HostClose, RewardedAds.HostShow/HostClose);
// Purchaser answers unpaid, and a purchase completes only when a test's own call says so (CompletePurchase).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace FMod
{
    public enum BannerAdsPosition
    {
        Top,
        Bottom,
    }

    public static class BannerAds
    {
        public static bool IsShowing { get; private set; }
        public static BannerAdsPosition Position { get; private set; }

        public static void Show(BannerAdsPosition position)
        {
            IsShowing = true;
            Position = position;
        }

        public static void Hide() => IsShowing = false;
    }

    public static class AdmobInterstitialController
    {
        public static bool EnableAds { get; set; } = true;
    }

    public static class InterstitialAds
    {
        public static event Action OnShowAds;
        public static event Action OnClosedAds;

        /// <summary>False when ads are turned off: nothing shows.</summary>
        public static bool HostShow()
        {
            if (!AdmobInterstitialController.EnableAds)
                return false;
            OnShowAds?.Invoke();
            return true;
        }

        public static void HostClose() => OnClosedAds?.Invoke();
    }

    public static class RewardedAds
    {
        public class ActiveAds
        {
            public string AdId { get; internal set; }
        }

        public static event Action OnShowAds;
        public static event Action<bool> OnClosedAds;

        public static ActiveAds LastActiveAds { get; private set; } = new ActiveAds();

        public static void HostShow(string adId)
        {
            LastActiveAds = new ActiveAds { AdId = adId };
            OnShowAds?.Invoke();
        }

        public static void HostClose(bool watchedToTheEnd) => OnClosedAds?.Invoke(watchedToTheEnd);
    }

    public class Purchaser
    {
        private Dictionary<string, Product> catalogue = new Dictionary<string, Product>();

        public static Purchaser Instance { get; private set; } = new Purchaser();

        public static string LastInitiatedProductId { get; private set; }

        public event Action<string> OnPurchaseCompleted;

        public void AddProduct(string productId, decimal price, string currency)
        {
            catalogue[productId] = new Product(new ProductMetadata(price, currency));
        }

        public Product GetProduct(string productId) => catalogue[productId];

        /// <summary>Starts a purchase; the store never answers here, so it is not completed.</summary>
        public void BuyProductID(string productId)
        {
            LastInitiatedProductId = productId;
            Debug.Log("Purchase started, not paid: " + productId);
        }

        /// <summary>Test only: the store reports the purchase paid.</summary>
        public void CompletePurchase(string productId) => OnPurchaseCompleted?.Invoke(productId);
    }
}
