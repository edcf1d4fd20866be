/*
 * Keeps one persistent Facebook session object. It initialises the SDK, logs in with serialized
 * read or publish permissions, and fetches the player's id, name and avatar. Identity values are
 * saved to PlayerPrefs and restored on startup. The avatar texture goes into the cache shared with
 * FacebookAvatars. OnInited fires once initialisation settles. OnLoggedIn fires after the first
 * player info request completes.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using System;
using System.Collections;
using System.Linq;

namespace FMod
{
    /// <summary>
    /// Runs this Awake before default-order scripts, so Instance and the cached identity exist when
    /// other components wake.
    /// </summary>
    [DefaultExecutionOrder(-1)]
    public class FacebookService : MonoBehaviour
    {
        private const string FacebookServicePlayerIdKey = "FacebookServicePlayerId";
        private const string FacebookServicePlayerNameKey = "FacebookServicePlayerName";
        private const string FacebookServicePlayerAvatarUrlKey = "FacebookServicePlayerAvatarUrl";

        public static FacebookService Instance { get; private set; }
        public static event Action OnInited;
        public static event Action OnLoggedIn;

        #region Properties

        public string PlayerName
        {
            get { return playerName; }
            // Also refreshes the URL-escaped copy and marks whether the name is known.
            private set
            {
                playerName = value;
                PlayerNameEncoded = WWW.EscapeURL(value);

                // A name restored from PlayerPrefs also counts as known, so DoActionAfterLogin can
                // run its action without a request.
                hasName = value != null;
            }
        }

        public string PlayerNameEncoded { get; private set; }

        public string PlayerId { get; private set; }

        public string PlayerAvatarUrl { get; private set; }

        public Texture2D PlayerAvatar
        {
            get
            {
                // Null until the avatar download has stored a texture for this id.
                return FacebookAvatars.HasAvatar(PlayerId) ? FacebookAvatars.GetAvatar(PlayerId) : null;
            }
        }

        public bool IsLoggedIn
        {
            get
            {
                return FB.IsLoggedIn;
            }
        }

        public bool HasPublishPermission
        {
            get
            {
                return AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions");
            }
        }

        public bool IsInited
        {
            get
            {
                return FB.IsInitialized;
            }
        }

        #endregion

        [Header("Login setting")]
        [SerializeField]
        [UnityEngine.Serialization.FormerlySerializedAsAttribute("permissions")]
        private List<string> readPermissions = new List<string>() { };

        [SerializeField]
        private List<string> publishPermissions = new List<string>();

        /// <summary>
        /// Ensures OnLoggedIn is raised at most once per session object, even across repeated
        /// player info requests.
        /// </summary>
        private bool calledLoggedInEvent = false;
        private string playerName;
        private bool hasName;

        public void Awake()
        {
            if (FacebookService.Instance == null)
            {
                FacebookService.Instance = this;

                // Loaded before the SDK is initialised, so a previous player's id and name are
                // readable immediately.
                LoadCache();

                DontDestroyOnLoad(gameObject);

                if (!FB.IsInitialized)
                {
                    FB.Init(() =>
                    {
                        OnFacebookInited();
                    });
                }
                else
                {
                    OnFacebookInited();
                }
            }
            else
            {
                // A second copy is destroyed, for example one placed in a scene that loads again.
                DestroyImmediate(gameObject);
            }
        }

        private void OnFacebookInited()
        {
            Debug.Log("Facebook inited");

            if (FB.IsLoggedIn)
            {
                // Passes the OnInited delegate as it is at this moment; handlers subscribed after
                // this call are not invoked.
                GetPlayerInfo(OnInited);
            }
            else
            {
                if (OnInited != null)
                {
                    OnInited();
                }
            }
        }

        public void DoActionAfterLogin(Action action)
        {
            if (action == null)
            {
                throw new NullReferenceException();
            }

            if (FB.IsLoggedIn)
            {
                // Logged in with a known name runs the action synchronously; otherwise it runs
                // after the info request returns.
                if (hasName)
                {
                    action();
                }
                else
                {
                    GetPlayerInfo(action);
                }
            }
            else
            {
                LogInWithReadPermissions(action);
            }
        }

        private void LogInWithReadPermissions(Action callback)
        {
            // The callback runs whether or not login succeeds, so callers must check IsLoggedIn
            // themselves.
            FB.LogInWithReadPermissions(readPermissions, rs =>
            {
                if (FB.IsLoggedIn)
                {
                    GetPlayerInfo(callback);
                }
                else
                {
                    if (callback != null)
                    {
                        callback();
                    }
                }
            });
        }

        public void LogInWithPublishPermissions(Action callback)
        {
            FB.LogInWithPublishPermissions(publishPermissions, rs =>
            {
                if (FB.IsLoggedIn)
                {
                    GetPlayerInfo(callback);
                }
                else
                {
                    if (callback != null)
                    {
                        callback();
                    }
                }
            });
        }

        private void GetPlayerInfo(Action callback)
        {
            FB.API("me?fields=id,name", HttpMethod.GET, rs =>
            {
                // On an error the previous id and name stay, yet the callback and OnLoggedIn still
                // fire.
                if (rs.Error == null || rs.Error == "")
                {
                    PlayerName = rs.ResultDictionary["name"] as string;
                    PlayerId = rs.ResultDictionary["id"] as string;

                    LoadPlayerAvatar();

                    // At this point the avatar URL saved is still the old one; LoadPlayerAvatar
                    // saves again once the new URL arrives.
                    SaveCache();
                }

                if (callback != null)
                {
                    callback();
                }

                if (!calledLoggedInEvent)
                {
                    calledLoggedInEvent = true;

                    if (OnLoggedIn != null)
                    {
                        OnLoggedIn();
                    }
                }
            }, new Dictionary<string, string>());
        }

        private void SaveCache()
        {
            PlayerPrefs.SetString(FacebookServicePlayerIdKey, PlayerId);
            PlayerPrefs.SetString(FacebookServicePlayerNameKey, PlayerName);
            PlayerPrefs.SetString(FacebookServicePlayerAvatarUrlKey, PlayerAvatarUrl);
            PlayerPrefs.Save();
        }

        private void LoadCache()
        {
            // A missing key yields null, leaving hasName false through the PlayerName setter.
            PlayerId = PlayerPrefs.GetString(FacebookServicePlayerIdKey, null);
            PlayerName = PlayerPrefs.GetString(FacebookServicePlayerNameKey, null);
            PlayerAvatarUrl = PlayerPrefs.GetString(FacebookServicePlayerAvatarUrlKey, null);
        }

        private void LoadPlayerAvatar()
        {
            FB.API(PlayerId + "/picture?width=200&height=200&square&redirect=0", HttpMethod.GET, rs =>
            {
                if (rs.Error == null || rs.Error == "")
                {
                    if (isActiveAndEnabled)
                    {
                        PlayerAvatarUrl = JsonUtility.FromJson<FacebookAvatars.AvatarDataWrapper>(rs.RawResult).data.url;
                        SaveCache();

                        // The coroutine needs this component active and enabled, so a response
                        // arriving while disabled is dropped.
                        StartCoroutine(LoadPlayerAvatarFromUrl(PlayerAvatarUrl, PlayerId));
                    }
                }
            });
        }

        private IEnumerator LoadPlayerAvatarFromUrl(string url, string id)
        {
            using var www = new WWW(url);
            yield return www;

            if (www.error == null || www.error == "")
            {
                FacebookAvatars.SetAvatar(PlayerId, www.texture);
            }
        }
    }
}
