/*
 * While the object stays enabled, logs an Expose_ event named after objectName after 5 seconds and
 * then every 10 seconds, each event carrying the seconds just waited.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Analytics;

namespace FMod
{
    public class ExposureAnalytics : MonoBehaviour
    {
        private const float FirstDuration = 5;
        private const float SecondDuration = 10;
        [SerializeField] private string objectName;

        private void OnValidate()
        {
        }

        public void Awake()
        {
            // Trimming once in Awake keeps surrounding whitespace out of every event name.
            objectName = objectName.Trim();
        }

        public void OnEnable()
        {
            StartCoroutine(LogLoop());
        }

        public void OnDisable()
        {
            // Disabling stops the loop, and enabling starts a new one, so the first event again
            // waits 5 seconds.
            StopAllCoroutines();
        }

        private IEnumerator LogLoop()
        {
            yield return new WaitForSeconds(FirstDuration);
            Analytics.LogEvent("Expose_" + objectName, FirstDuration);

            while (true)
            {
                yield return new WaitForSeconds(SecondDuration);
                Analytics.LogEvent("Expose_" + objectName, SecondDuration);
            }
        }
    }
}
