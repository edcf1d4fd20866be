using UnityEngine;

namespace FMod
{
    public class AppInfo : MonoBehaviour
    {
        [SerializeField]
        private string ratingUrl;

        public static AppInfo Instance { get; private set; }

        public void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// The store page to rate the app, or null when none is set.
        /// </summary>
        public string GetRatingUrl()
        {
            return string.IsNullOrWhiteSpace(ratingUrl) ? null : ratingUrl;
        }
    }
}
