// Stand-ins for the push and attribution services, which can't be reached here: OneSignal (starts with the app
// id, keeps the notification-opened handler and hands it each notification that the host opens with
// OneSignal.HostOpens; a user id once started) and AppsFlyer (records what it is started with).
using System;
using System.Collections.Generic;

public class OSNotificationPayload
{
    public Dictionary<string, object> additionalData = new Dictionary<string, object>();
}

public class OSNotification
{
    public OSNotificationPayload payload = new OSNotificationPayload();
}

public class OSNotificationOpenedResult
{
    public OSNotification notification = new OSNotification();
}

public class OSSubscriptionState
{
    public string userId;
}

public class OSPermissionSubscriptionState
{
    public OSSubscriptionState subscriptionStatus = new OSSubscriptionState();
}

public static class OneSignal
{
    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    public enum OSInFocusDisplayOption
    {
        None,
        InAppAlert,
        Notification,
    }

    public class UnityBuilder
    {
        internal string appId;
        internal NotificationOpened notificationOpened;

        public UnityBuilder HandleNotificationOpened(NotificationOpened handler)
        {
            notificationOpened = handler;
            return this;
        }

        public void EndInit()
        {
            started = this;
            userId = Guid.NewGuid().ToString();
        }
    }

    private static UnityBuilder started;
    private static string userId;

    public static OSInFocusDisplayOption inFocusDisplayType { get; set; } = OSInFocusDisplayOption.InAppAlert;

    /// <summary>The app id the service was started with, or null.</summary>
    public static string StartedAppId => started?.appId;

    public static UnityBuilder StartInit(string appId, string googleProjectNumber)
    {
        return new UnityBuilder { appId = appId };
    }

    public static OSPermissionSubscriptionState GetPermissionSubscriptionState()
    {
        var state = new OSPermissionSubscriptionState();
        state.subscriptionStatus.userId = userId;
        return state;
    }

    /// <summary>Host: the user opens a notification carrying this data.</summary>
    public static void HostOpens(Dictionary<string, object> additionalData)
    {
        var result = new OSNotificationOpenedResult();
        result.notification.payload.additionalData = additionalData;
        started?.notificationOpened?.Invoke(result);
    }
}

public static class AppsFlyer
{
    public static string AppsFlyerKey { get; private set; }
    public static string AppId { get; private set; }
    public static string CallbackObjectName { get; private set; }

    public static void setAppsFlyerKey(string key) => AppsFlyerKey = key;

    public static void setAppID(string appId) => AppId = appId;

    public static void init(string devKey, string callbackObject)
    {
        AppsFlyerKey = devKey;
        CallbackObjectName = callbackObject;
    }
}
