using UnityEngine;

namespace FMod
{
    public static class LoginToSocialPlatform
    {
        /// <summary>
        /// Signs the local user in to the platform's social service unless already signed in.
        /// </summary>
        public static void TryAuthenticate()
        {
            if (Social.localUser.authenticated)
                return;

            Social.localUser.Authenticate(success => Debug.Log("Social platform sign-in: " + success));
        }
    }
}
