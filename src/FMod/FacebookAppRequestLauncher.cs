/*
 * Opens the Facebook app request dialog with the serialized title and message. When the dialog
 * returns without an error, it writes the number of recipients into an optional UI text through a
 * format string.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

namespace FMod
{
    public class FacebookAppRequestLauncher : MonoBehaviour
    {
        [SerializeField]
        private string title = "Invite friends";
        [SerializeField]
        private string message;

        [SerializeField]
        private Text resultText;
        [SerializeField]
        private string resultMessage = "{0} invitations sent!";

        public void ShowAppRequestUI()
        {
            try
            {
                // Exceptions thrown while starting the dialog are logged and not rethrown. The
                // outcome arrives later through OnRequestResult.
                FB.AppRequest(message, null, null, null, null, "", title, OnRequestResult);
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }
        }

        private void OnRequestResult(IAppRequestResult rs)
        {
            Debug.Log(string.Format("{0} {1} {2}", rs.Cancelled, rs.Error, rs.RawResult));

            // On an error the text is left as it was. A cancelled request that carries no error
            // still falls through to the count.
            if (rs.Error != null && rs.Error != "")
            {
                return;
            }

            var result = 0;
            if (rs.To != null)
            {
                foreach (var id in rs.To)
                {
                    result++;
                }
            }

            if (resultText != null)
            {
                // With three ids in To and the default format, the text becomes "3 invitations
                // sent!".
                resultText.text = string.Format(resultMessage, result);
            }
        }
    }
}
