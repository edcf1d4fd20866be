// Stand-in for the Facebook SDK (Facebook.Unity), a sign-in and graph service that can't be reached here. The
// host plays the user's side: it names the user a login signs in (FB.HostUser) or cancels the logins
// (FB.HostCancelsLogin), gives the pictures (FB.HostPicture) and picks the friends an app request goes to
// (FB.HostPicksFriends).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result);

    public enum HttpMethod
    {
        GET,
        POST,
    }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface IGraphResult : IResult
    {
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IAppRequestResult : IResult
    {
        IEnumerable<string> To { get; }
    }

    internal class Result : IGraphResult, ILoginResult, IAppRequestResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; } = "";
        public bool Cancelled { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
        public AccessToken AccessToken { get; set; }
        public IEnumerable<string> To { get; set; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public IEnumerable<string> Permissions { get; internal set; }
    }

    public static class FB
    {
        private static (string id, string name) hostUser;
        private static bool loginCancelled;
        private static Dictionary<string, string> pictures = new Dictionary<string, string>();
        private static List<string> pickedFriends;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        /// <summary>Each "me/scores" post, in order.</summary>
        public static List<int> postedScores { get; private set; } = new List<int>();

        /// <summary>Each app event logged, in order.</summary>
        public static List<(string name, float? value, Dictionary<string, object> parameters)> appEvents { get; private set; } = new List<(string, float?, Dictionary<string, object>)>();

        public static void HostUser(string id, string name) => hostUser = (id, name);
        public static void HostCancelsLogin(bool cancelled) => loginCancelled = cancelled;
        public static void HostPicture(string userId, string url) => pictures[userId] = url;

        /// <summary>The friends the next app requests go to; null cancels them.</summary>
        public static void HostPicksFriends(IEnumerable<string> friendIds) => pickedFriends = friendIds?.ToList();

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) => LogIn(permissions, callback);

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) => LogIn(permissions, callback);

        private static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            if (loginCancelled || hostUser.id == null)
            {
                callback?.Invoke(new Result { Cancelled = true });
                return;
            }
            var granted = (AccessToken.CurrentAccessToken?.Permissions ?? new string[0]).Union(permissions ?? new string[0]).ToList();
            AccessToken.CurrentAccessToken = new AccessToken { Permissions = granted };
            callback?.Invoke(new Result { AccessToken = AccessToken.CurrentAccessToken });
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            var result = new Result();
            string path = query.Split('?')[0];
            if (!IsLoggedIn)
            {
                result.Error = "An active access token must be used to query information about the current user.";
            }
            else if (path == "me" && method == HttpMethod.GET)
            {
                result.ResultDictionary = new Dictionary<string, object> { { "id", hostUser.id }, { "name", hostUser.name } };
                result.RawResult = JsonSerializer.Serialize(result.ResultDictionary);
            }
            else if (path == "me/scores" && method == HttpMethod.POST)
            {
                postedScores.Add(int.Parse(formData["score"]));
                result.RawResult = "{\"success\":true}";
            }
            else if (path.EndsWith("/picture") && pictures.TryGetValue(path.Substring(0, path.Length - "/picture".Length), out string url))
            {
                result.RawResult = JsonSerializer.Serialize(new { data = new { is_silhouette = false, url } });
            }
            else
            {
                result.Error = "Unsupported get request: " + query;
            }
            callback?.Invoke(result);
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            var result = !IsLoggedIn ? new Result { Error = "The user is not logged in." }
                : pickedFriends == null
                ? new Result { Cancelled = true, RawResult = "{\"cancelled\":true}" }
                : new Result { To = pickedFriends, RawResult = JsonSerializer.Serialize(new { to = pickedFriends }) };
            callback?.Invoke(result);
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            appEvents.Add((logEvent, valueToSum, parameters));
        }
    }
}
