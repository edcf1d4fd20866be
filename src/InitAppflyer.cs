/*
 * Configures the AppsFlyer SDK with a developer key and an app id and initializes it on Start,
 * naming the object that receives tracker callbacks.
 */
using UnityEngine;

public class InitAppflyer : MonoBehaviour
{
    private const string GarveLorDevId = "YOUR_APPSFLYER_DEV_KEY";

    private void Start()
    {
        AppsFlyer.setAppsFlyerKey(GarveLorDevId);
        AppsFlyer.setAppID("YOUR_APPSFLYER_APP_ID");
        AppsFlyer.init(GarveLorDevId, "AppsFlyerTrackerCallbacks");
    }
}
