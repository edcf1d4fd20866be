/*
 * Initializes the Facebook SDK on Awake if needed, then calls Analytics.FlushFacebookCache once
 * initialization completes.
 */
using UnityEngine;

namespace FMod
{
    public class FacebookInit : MonoBehaviour
    {
        public void Awake()
        {
            if (!Facebook.Unity.FB.IsInitialized)
                Facebook.Unity.FB.Init(OnFBInitialized);
        }

        private void OnFBInitialized()
        {
            Analytics.FlushFacebookCache();
        }
    }
}
