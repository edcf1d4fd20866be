/*
 * Handles completed purchases. When the completed product is the one most recently started, it
 * logs the purchase, turns ads off by disabling interstitials and hiding the banner, and then
 * fires the inspector event.
 */
using FMod;
using UnityEngine;
using UnityEngine.Events;

public class InAppPurchaseResultHandler : MonoBehaviour
{
    [SerializeField]
    private UnityEvent onRemoveAds = new UnityEvent();


    public void Awake()
    {
        Purchaser.Instance.OnPurchaseCompleted += Instance_OnPurchaseCompleted;
    }

    private void Instance_OnPurchaseCompleted(string productId)
    {
        // Null or empty product ids are ignored.
        if (string.IsNullOrEmpty(productId)) return;

        // Completions for any other product are ignored; a matching id of any product leads to ads
        // being removed.
        if (productId == Purchaser.LastInitiatedProductId)
        {
            MyAnalytics.LogPurchase(productId);
            RemoveAds();
        }
    }

    private void RemoveAds()
    {
        AdmobInterstitialController.EnableAds = false;
        BannerAds.Hide();

        onRemoveAds.Invoke();
    }
}
