/*
 * Sends one analytics event, named in the Inspector, carrying valueToSum (default 1) each time
 * LogEvent runs.
 */
using UnityEngine;
using UnityEngine.Analytics;

namespace FMod
{
    public class AnalyticsLogger : MonoBehaviour
    {
        [SerializeField] private string eventName;
        [SerializeField] private float valueToSum = 1f;

        public void LogEvent()
        {
            Analytics.LogEvent(eventName, valueToSum);
        }
    }
}
