/*
 * Keeps one persistent object that reports scores to two leaderboards through Unity's Social API.
 * One leaderboard receives the most recent score and the other the best score. On Android and in
 * the editor the score is only logged.
 */
using UnityEngine.Serialization;
using FMod;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace FMod
{
    public class SocialScore : MonoBehaviour
    {
        /// <summary>
        /// Assigned by the first instance to wake; later copies destroy themselves.
        /// </summary>
        public static SocialScore Instance { get; private set; }

        [SerializeField]
        [FormerlySerializedAs("leaderboardId")]
        private MString mostRecentLeaderboardId;

        [SerializeField]
        private MString bestScoreLeaderboardId;

        public void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                DestroyImmediate(gameObject);
            }
        }

        public void SubmitMostRecentScore(long score)
        {
            // Posts only when the platform is not Android and the code is not running in the
            // editor.
            if (Application.platform != RuntimePlatform.Android && !Application.isEditor)
            {
                // The null callback means success or failure of the report is never observed.
                Social.ReportScore(score, mostRecentLeaderboardId, null);
            }
            else
            {
                Debug.Log(string.Format("Submitted most recent score: {0}", score));
            }
        }

        public void SubmitBestScore(long score)
        {
            if (Application.platform != RuntimePlatform.Android && !Application.isEditor)
            {
                Social.ReportScore(score, bestScoreLeaderboardId, null);
            }
            else
            {
                Debug.Log(string.Format("Submitted best score: {0}", score));
            }
        }
    }
}
