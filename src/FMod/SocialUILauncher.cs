/*
 * Opens the platform's leaderboard or achievement screens through Unity's Social API. When the
 * local user is not authenticated, it starts authentication instead.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms.GameCenter;

namespace FMod
{
    public class SocialUILauncher : MonoBehaviour
    {
        [SerializeField]
        private MString leaderboardId;

        [SerializeField]
        private UnityEvent openStandaloneLeaderboardDelegate = new UnityEvent();

        public void LaunchLeaderboardUI()
        {
            if (UnityEngine.Social.localUser.authenticated)
            {
                // Only the successful path logs an analytics event; a failed authentication check
                // shows nothing.
                UnityEngine.Social.ShowLeaderboardUI();

                FMod.Analytics.LogEvent("ShowLeaderboardUI");
            }
            else
            {
                // This call only starts authentication, so the user has to tap again afterwards to
                // see the leaderboard.
                LoginToSocialPlatform.TryAuthenticate();
            }
        }

        /// <summary>
        /// No login check.
        /// </summary>
        public void LaunchAllLeaderboardUI()
        {
            // Skips the authentication check, leaving an unauthenticated user's case to the
            // platform's own handling.
            UnityEngine.Social.ShowLeaderboardUI();
        }

        public void LaunchAchievementUI()
        {
            if (UnityEngine.Social.localUser.authenticated)
            {
                UnityEngine.Social.ShowAchievementsUI();
            }
            else
            {
                LoginToSocialPlatform.TryAuthenticate();
            }
        }
    }
}
