/*
 * Opens the rating URL from AppInfo and logs a LaunchAppRating event; when the URL is null,
 * neither happens.
 */
using UnityEngine;
using UnityEngine.Analytics;

namespace FMod
{
    public class AppRatingLauncher : MonoBehaviour
    {
        public void Launch()
        {
            string ratingUrl = AppInfo.Instance.GetRatingUrl();
            if (ratingUrl != null)
            {
                Application.OpenURL(ratingUrl);
                Analytics.LogEvent("LaunchAppRating", 1);
            }
        }
    }
}
