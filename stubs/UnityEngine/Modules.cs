// Stand-in for Unity's modules that the scripts use: UI (Text, Image, RawImage), TextMeshPro, UnityEvent,
// SceneManager (scenes are the host's builders, see Engine.RegisterScene), Social (the platform's game service:
// no server, it keeps what it is given), the Analytics service (it keeps and logs every event) and the
// Purchasing product types.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        [SerializeField]
        private Color m_Color = Color.white;

        public Color color { get => m_Color; set => m_Color = value; }
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Graphic
    {
        [SerializeField]
        private string m_Text = "";

        public string text { get => m_Text; set => m_Text = value; }
    }

    public class Image : Graphic
    {
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TextMeshPro : MonoBehaviour
    {
        [SerializeField]
        private string m_text = "";

        [SerializeField]
        private Color m_fontColor = Color.white;

        public string text { get => m_text; set => m_text = value; }
        public Color color { get => m_fontColor; set => m_fontColor = value; }
    }
}

namespace UnityEngine.Events
{
    /// <summary>The listeners a scene wires in, called in the order they were added.</summary>
    [Serializable]
    public class UnityEvent
    {
        private List<Action> listeners = new List<Action>();

        public void AddListener(Action call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (Action call in listeners.ToList())
                call();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Builds the scene registered under the index once activation is allowed.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Engine.LoadSceneAsync(sceneBuildIndex);
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform
    {
    }
}

namespace UnityEngine
{
    /// <summary>The platform's game service. Nobody is signed in until Authenticate; scores and UI requests are kept.</summary>
    public static class Social
    {
        private class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback?.Invoke(true);
            }
        }

        public static ILocalUser localUser { get; private set; } = new LocalUser();

        /// <summary>Each score reported, by board.</summary>
        public static List<(string board, long score)> reportedScores { get; private set; } = new List<(string, long)>();

        /// <summary>The UIs asked for, in order: "Leaderboard" or "Achievements".</summary>
        public static List<string> shownUIs { get; private set; } = new List<string>();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            reportedScores.Add((board, score));
            callback?.Invoke(true);
        }

        public static void ShowLeaderboardUI() => shownUIs.Add("Leaderboard");

        public static void ShowAchievementsUI() => shownUIs.Add("Achievements");
    }
}

namespace UnityEngine.Analytics
{
    /// <summary>The analytics service: keeps every event it is given, in order, and logs it.</summary>
    public static class Analytics
    {
        public static List<(string name, Dictionary<string, object> parameters)> events { get; private set; } = new List<(string, Dictionary<string, object>)>();

        /// <summary>The screen now shown, by screen class.</summary>
        public static Dictionary<string, string> screens { get; private set; } = new Dictionary<string, string>();

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var parameters = new Dictionary<string, object>(eventData ?? new Dictionary<string, object>());
            events.Add((customEventName, parameters));
            Debug.Log("Analytics: " + customEventName + " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
        }

        /// <summary>A null screen name clears the class's screen.</summary>
        public static void SetScreen(string screenClass, string screenName)
        {
            if (screenName == null)
                screens.Remove(screenClass);
            else
                screens[screenClass] = screenName;
        }
    }
}

namespace UnityEngine.Purchasing
{
    public class ProductMetadata
    {
        public ProductMetadata(decimal localizedPrice, string isoCurrencyCode)
        {
            this.localizedPrice = localizedPrice;
            this.isoCurrencyCode = isoCurrencyCode;
        }

        public decimal localizedPrice { get; }
        public string isoCurrencyCode { get; }
    }

    public class Product
    {
        public Product(ProductMetadata metadata) { this.metadata = metadata; }

        public ProductMetadata metadata { get; }
    }
}
