// Stand-in for the Unity engine (UnityEngine): Application, Debug, PlayerPrefs, Time, Screen, scenes, Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceivedThreaded;
        public static readonly List<string> OpenedUrls = new();
        static string s_dataPath;

        public static string persistentDataPath
        {
            get => s_dataPath ??= Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "PersistentData")).FullName;
            set => s_dataPath = Directory.CreateDirectory(value).FullName;
        }
        /// <summary>
        /// Fixed here; Unity returns the product name from the player settings.
        /// </summary>
        public static string productName => "Game";
        /// <summary>
        /// Fixed at false; Unity reports true on mobile players.
        /// </summary>
        public static bool isMobilePlatform => false;
        public static void OpenURL(string url) => OpenedUrls.Add(url);
        /// <summary>
        /// Runs even where Unity's Quit is ignored, as in the editor.
        /// </summary>
        public static void Quit() => EngineLoop.Quit();

        internal static void Log(string msg, string trace, LogType type)
        {
            logMessageReceivedThreaded?.Invoke(msg, trace ?? new System.Diagnostics.StackTrace(2, false).ToString(), type);
        }
        internal static void ResetStatics()
        {
            logMessageReceivedThreaded = null;
            OpenedUrls.Clear();
            Analytics.AnalyticsTracker.TriggeredEvents.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Application.Log(message?.ToString() ?? "Null", null, LogType.Log);
        public static void LogWarning(object message) => Application.Log(message?.ToString() ?? "Null", null, LogType.Warning);
        public static void LogError(object message) => Application.Log(message?.ToString() ?? "Null", null, LogType.Error);
        public static void LogException(Exception exception) => Application.Log(exception.GetType().Name + ": " + exception.Message, exception.StackTrace, LogType.Exception);
    }

    // Kept as JSON in PlayerPrefs.json under Application.persistentDataPath; loaded on first use.
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new();
            public Dictionary<string, float> Floats { get; set; } = new();
            public Dictionary<string, string> Strings { get; set; } = new();
        }
        static readonly JsonSerializerOptions s_opts = new() { NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };
        static Store s_store;
        static string s_file;

        static Store Loaded
        {
            get
            {
                string f = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (s_store == null || s_file != f)
                {
                    s_file = f;
                    s_store = File.Exists(f) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(f), s_opts) : new Store();
                }
                return s_store;
            }
        }
        internal static void Unload() => s_store = null;
        static Store Del(string key) { var d = Loaded; d.Ints.Remove(key); d.Floats.Remove(key); d.Strings.Remove(key); return d; }

        public static int GetInt(string key, int defaultValue = 0) => Loaded.Ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Loaded.Floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Loaded.Strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Del(key).Ints[key] = value;
        public static void SetFloat(string key, float value) => Del(key).Floats[key] = value;
        public static void SetString(string key, string value) => Del(key).Strings[key] = value;
        public static void Save() { var d = Loaded; File.WriteAllText(s_file, JsonSerializer.Serialize(d, s_opts)); }
    }

    public static class Time
    {
        internal static double s_time;
        public static float time => (float)s_time;
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 720 by 1280; Unity gives the actual screen or window size.
        /// </summary>
        public static int width => 720;
        public static int height => 1280;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;
        public string text { get; }
    }

    public static class Resources
    {
        // Only TextAssets: <base>/<path>.json, else <base>/Resources/<path>.json; null when missing.
        public static T Load<T>(string path) where T : Object
        {
            // Unity also loads other asset types, and text files such as .txt or .bytes, from
            // Resources folders; here those give null.
            foreach (var f in new[] { Path.Combine(AppContext.BaseDirectory, path + ".json"), Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json") })
                if (typeof(T).IsAssignableFrom(typeof(TextAsset)) && File.Exists(f))
                    return (T)(Object)new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(path) };
            return null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // At the end of the current frame the scene is destroyed and the registered builder runs.
        public static AsyncOperation LoadSceneAsync(string sceneName) => EngineLoop.QueueScene(sceneName);
    }
}
