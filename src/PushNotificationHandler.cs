using System.Collections.Generic;

public static class PushNotificationHandler
{
    /// <summary>
    /// Each key of an opened push notification's data is logged as an event named after the key,
    /// with the value as its parameter.
    /// </summary>
    public static void HandleAdditionalData(string key, object value)
    {
        FMod.Analytics.LogEvent(key, 1, new Dictionary<string, object> { { "data", value } });
    }
}
