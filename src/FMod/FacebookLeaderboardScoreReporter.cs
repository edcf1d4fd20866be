/*
 * Posts a player's high score to the Facebook scores endpoint, but only when a user is logged in
 * and the current token holds the publish_actions permission.
 */
using System.Collections.Generic;
using Facebook.Unity;
using System.Linq;

namespace FMod
{
    public static class FacebookLeaderboardScoreReporter
    {
        public static void ReportHighScore(int highScore, System.Action finishCallback = null)
        {
            // When nobody is logged in it returns without invoking finishCallback.
            if (!FB.IsLoggedIn)
            {
                return;
            }

            // A missing permission still invokes finishCallback, but nothing is posted.
            if (!AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions"))
            {
                if (finishCallback != null)
                {
                    finishCallback();
                }

                return;
            }

            DoReport(highScore, finishCallback);
        }

        private static void DoReport(int highScore, System.Action finishCallback = null)
        {
            var data = new Dictionary<string, string>();
            data.Add("score", highScore.ToString());

            // The callback runs for every response, failed ones included.
            FB.API("me/scores", HttpMethod.POST, rs =>
            {
                if (finishCallback != null)
                {
                    finishCallback();
                }
            },
            data
            );
        }
    }
}
