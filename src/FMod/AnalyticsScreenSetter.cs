using UnityEngine;
using UnityEngine.Analytics;

namespace FMod
{
    public class AnalyticsScreenSetter : MonoBehaviour
    {
        [SerializeField] private string screenName;
        [SerializeField] private string screenClass = "AppRoot";
        [SerializeField] private bool clearScreenOnDisable;

        /// <summary>
        /// Sets the screen each time the component becomes enabled.
        /// </summary>
        public void OnEnable()
        {
            Analytics.SetScreen(screenName, screenClass);
        }

        /// <summary>
        /// Clears by screen class when clearScreenOnDisable is set, so it applies whatever screen
        /// currently uses that class.
        /// </summary>
        public void OnDisable()
        {
            if (clearScreenOnDisable)
                Analytics.ClearScreen(screenClass);
        }
    }
}
