using System.Collections.Generic;
using Facebook.Unity;

namespace FMod
{
    /// <summary>
    /// Hands every event to the analytics service and to Facebook's app events. Facebook's are kept
    /// until its SDK is initialized, whoever started it, and go in their order after that.
    /// </summary>
    public static class Analytics
    {
        private const string AchievedLevelEvent = "fb_mobile_level_achieved";
        private const string LevelParameter = "fb_level";
        private const string PurchaseEvent = "fb_mobile_purchase";
        private const string CurrencyParameter = "fb_currency";
        private const string ContentIdParameter = "fb_content_id";
        private const string ValueParameter = "value";

        private struct CachedEvent
        {
            public string name;
            public float? value;
            public Dictionary<string, object> parameters;
        }

        private static List<CachedEvent> facebookCache = new List<CachedEvent>();

        public static void LogEvent(string name)
        {
            Send(name, null, new Dictionary<string, object>());
        }

        public static void LogEvent(string name, float value)
        {
            Send(name, value, new Dictionary<string, object>());
        }

        public static void LogEvent(string name, float value, Dictionary<string, object> parameters)
        {
            Send(name, value, new Dictionary<string, object>(parameters));
        }

        public static void LogEvent(string name, string parameterName, int parameterValue, float value)
        {
            Send(name, value, new Dictionary<string, object> { { parameterName, parameterValue } });
        }

        public static void LogSE_AchievedLevel(string level)
        {
            Send(AchievedLevelEvent, null, new Dictionary<string, object> { { LevelParameter, level } });
        }

        public static void LogSE_Purchase(float revenue, string currency, string itemId)
        {
            Send(PurchaseEvent, revenue, new Dictionary<string, object> { { CurrencyParameter, currency }, { ContentIdParameter, itemId } });
        }

        public static void SetScreen(string screenName, string screenClass)
        {
            UnityEngine.Analytics.Analytics.SetScreen(screenClass, screenName);
        }

        public static void ClearScreen(string screenClass)
        {
            UnityEngine.Analytics.Analytics.SetScreen(screenClass, null);
        }

        public static void FlushFacebookCache()
        {
            foreach (CachedEvent cached in facebookCache)
            {
                FB.LogAppEvent(cached.name, cached.value, cached.parameters);
            }
            facebookCache.Clear();
        }

        private static void Send(string name, float? value, Dictionary<string, object> parameters)
        {
            var serviceParameters = new Dictionary<string, object>(parameters);
            if (value.HasValue)
                serviceParameters[ValueParameter] = value.Value;
            UnityEngine.Analytics.Analytics.CustomEvent(name, serviceParameters);

            facebookCache.Add(new CachedEvent { name = name, value = value, parameters = parameters });
            if (FB.IsInitialized)
                FlushFacebookCache();
        }
    }
}
