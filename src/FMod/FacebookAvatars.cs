/*
 * Shows a Facebook user's profile picture in the attached RawImage. It is backed by a static
 * texture cache, keyed by user id, that all instances and FacebookService share. SetUserId uses a
 * cached texture at once. Otherwise it shows the default texture, asks the Graph API for the
 * picture URL as JSON, and starts a coroutine that downloads, caches and, if still wanted,
 * displays the image. The static helpers read and fill the same cache.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;

namespace FMod
{
    [RequireComponent(typeof(RawImage))]
    public class FacebookAvatars : MonoBehaviour
    {
        /// <summary>
        /// Falls back to the component on this object, which RequireComponent guarantees, until one
        /// is assigned.
        /// </summary>
        public RawImage RawImage
        {
            get
            {
                if (rawImage == null)
                {
                    rawImage = GetComponent<RawImage>();
                }
                return rawImage;
            }

            set
            {
                rawImage = value;
            }
        }

        [SerializeField]
        private Texture2D defaultTexture;

        [SerializeField]
        private string userId;

        private RawImage rawImage;

        /// <summary>
        /// Remembers the latest id asked for, so a slower earlier download cannot replace a newer
        /// avatar.
        /// </summary>
        private string requestedUserId;

        private static Dictionary<string, Texture2D> cachedTextures = new Dictionary<string, Texture2D>();

        public void SetUserId(string id)
        {
            requestedUserId = id;
            Texture2D img;
            // A cache hit skips the network entirely.
            if (cachedTextures.TryGetValue(id, out img))
            {
                RawImage.texture = img;
                return;
            }

            RawImage.texture = defaultTexture;

            // redirect=0 makes the API return JSON holding the image URL, parsed through
            // AvatarDataWrapper below.
            FB.API(id + "/picture?width=100&height=100&redirect=0", HttpMethod.GET, rs =>
            {
                if (rs.Error == null || rs.Error == "")
                {
                    // StartCoroutine needs an active, enabled component, so a response arriving
                    // after deactivation is dropped.
                    if (isActiveAndEnabled)
                    {
                        StartCoroutine(LoadImageFromUrl(JsonUtility.FromJson<AvatarDataWrapper>(rs.RawResult).data.url, id));
                    }
                }
            });
        }

        [ContextMenu("SetUserId")]
        public void SetUserId()
        {
            SetUserId(userId);
        }

        /// <summary>
        /// Loads the image from URL, and adds it to our handler
        /// </summary>
        /// <param name="url">
        /// Image URL.
        /// </param>
        private IEnumerator LoadImageFromUrl(string url, string id)
        {
            using var www = new WWW(url);
            yield return www;

            if (www.error == null || www.error == "")
            {
                // The texture starts at the RawImage's size; for example, a 100x100 sizeDelta
                // gives 100x100.
                var img = new Texture2D((int)RawImage.rectTransform.sizeDelta.x, (int)RawImage.rectTransform.sizeDelta.y);

                try
                {
                    www.LoadImageIntoTexture(img);

                    // Shown only while this id is still the one last asked for.
                    if (id == requestedUserId)
                        RawImage.texture = img;

                    // Cached even when another id is now displayed, so a later request for this id
                    // is served instantly.
                    cachedTextures[id] = img;
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        #region Static

        public static void SetAvatar(string userId, Texture2D avatar)
        {
            cachedTextures[userId] = avatar;
        }

        public static Texture2D GetAvatar(string userId)
        {
            // Throws KeyNotFoundException for an unknown id, so callers check HasAvatar first.
            return cachedTextures[userId];
        }

        public static bool HasAvatar(string userId)
        {
            return cachedTextures.ContainsKey(userId);
        }

        [Serializable]
        public class AvatarData
        {
            public bool is_silhouette;
            public string url;
        }

        [Serializable]
        public class AvatarDataWrapper
        {
            public AvatarData data;
        }

        #endregion
    }
}
