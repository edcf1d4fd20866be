/*
 * Initializes OneSignal push notifications at Start with the inspector app id, trimmed of
 * surrounding whitespace. Notifications that arrive while the app is in focus are shown as
 * notifications. When a notification is opened, each additional-data key/value pair is handed to
 * PushNotificationHandler.
 */
using UnityEngine;

public class InitOneSignal : MonoBehaviour
{
    [SerializeField]
    private string appId = "";


    private void Start()
    {
        OneSignal.StartInit(appId.Trim(), null)
            .HandleNotificationOpened(HandleNotificationOpened)
            .EndInit();

        OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;
    }

    private void TryLogUserId()
    {
        // Any exception while reading the subscription state is caught and discarded, so this
        // logging attempt cannot stop the caller.
        try
        {
            Debug.LogFormat("OneSignal User Id: {0}", OneSignal.GetPermissionSubscriptionState().subscriptionStatus.userId);
        }
        catch (System.Exception)
        {

        }
    }

    private static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {
        // Passes the key/value pairs on one at a time, in the dictionary's enumeration order.
        foreach (var item in result.notification.payload.additionalData)
        {
            PushNotificationHandler.HandleAdditionalData(item.Key, item.Value);
        }
    }
}
