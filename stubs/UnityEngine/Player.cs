// Stand-in for Unity's player services: Time, Input, Screen, Camera, Debug, Application, PlayerPrefs,
// LayerMask, RemoteSettings. The host sets what a device would: the frames' time (Engine.RunFrame), the keys
// and touches (Input.SetKey, Input.SetTouches), the screen (Screen.SetResolution), the platform and the
// persistent-data folder (Application).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float delta)
        {
            deltaTime = delta;
            time += delta;
            // Advances by the frame's given delta, not by the wall clock as Unity's does, so
            // WaitForSecondsRealtime waits in simulated time.
            realtimeSinceStartup += delta;
            frameCount++;
        }
    }

    public enum KeyCode
    {
        None = 0,
        X = 120,
        Z = 122,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        private static Touch[] currentTouches = new Touch[0];

        public static Touch[] touches => currentTouches.ToArray();
        public static int touchCount => currentTouches.Length;
        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key) => keysHeld.Contains(key);
        /// <summary>
        /// Always false, so no mouse button ever reads as held, unlike Unity, which reports the
        /// real button.
        /// </summary>
        public static bool GetMouseButton(int button) => false;

        /// <summary>Host: holds or releases a key.</summary>
        public static void SetKey(KeyCode key, bool held)
        {
            if (held)
                keysHeld.Add(key);
            else
                keysHeld.Remove(key);
        }

        /// <summary>Host: the touches of the coming frames.</summary>
        public static void SetTouches(params Touch[] touches) => currentTouches = touches;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;

        /// <summary>
        /// The fullscreen argument is ignored.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    /// <summary>An orthographic camera; Render draws nothing, as there is no renderer.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;
        public int renderCount { get; private set; }

        /// <summary>
        /// Takes no tag into account, while Unity's main is the first enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => Engine.Find<Camera>();

        /// <summary>Pixel to world, z being the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = orthographicSize * 2 / Screen.height;
            var local = new Vector3((position.x - Screen.width / 2f) * unitsPerPixel, (position.y - Screen.height / 2f) * unitsPerPixel, position.z);
            return transform.position + transform.rotation * local;
        }

        public void Render() => renderCount++;
    }

    public enum LogType
    {
        Error,
        Log,
        Exception,
    }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message?.ToString());
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogError(object message) => Write(LogType.Error, message?.ToString());
        public static void LogException(Exception exception) => Write(LogType.Exception, exception.ToString());

        private static void Write(LogType type, string message)
        {
            (type == LogType.Log ? Console.Out : Console.Error).WriteLine(type == LogType.Log ? message : type + ": " + message);
            Application.RaiseLog(message, type);
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxEditor = 16,
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        /// <summary>Android, as the game is built; the host may set another.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static bool isEditor => platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.LinuxEditor;
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Set by the host; PlayerPrefs and saved data live there.</summary>
        public static string persistentDataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "persistent-data");

        /// <summary>Every URL opened, in order; there is no browser to open them.</summary>
        public static List<string> openedUrls { get; private set; } = new List<string>();

        public static void OpenURL(string url)
        {
            openedUrls.Add(url);
            Debug.Log("OpenURL: " + url);
        }

        internal static void RaiseLog(string message, LogType type) => logMessageReceived?.Invoke(message, "", type);
    }

    /// <summary>Kept in PlayerPrefs.json under Application.persistentDataPath, written at each change.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;
        private static string loadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out string value) ? value : defaultValue;

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            // Writes the file at every set, whereas Unity keeps changes in memory until Save or
            // quitting.
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public static class LayerMask
    {
        private static readonly string[] builtInLayers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        /// <summary>
        /// Knows only Unity's built-in layer names, so any layer a project adds gives -1 here.
        /// </summary>
        public static int NameToLayer(string layerName) => layerName == null ? -1 : Array.IndexOf(builtInLayers, layerName);
    }

    /// <summary>Remote settings: none arrive unless the host hands them in with Receive.</summary>
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        private static Dictionary<string, float> settings = new Dictionary<string, float>();

        public static event UpdatedEventHandler Updated;

        public static float GetFloat(string key, float defaultValue) => settings.TryGetValue(key, out float value) ? value : defaultValue;

        /// <summary>Host: new settings arrive from the server.</summary>
        public static void Receive(Dictionary<string, float> newSettings)
        {
            settings = new Dictionary<string, float>(newSettings);
            Updated?.Invoke();
        }
    }
}
