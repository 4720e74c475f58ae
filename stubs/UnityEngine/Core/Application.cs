// Stand-in for Unity (UnityEngine): Application, Debug, PlayerPrefs and Resources — the player's folders, log, saved preferences and assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// In Unity, persistentDataPath is a folder for each application and user, chosen by the
        /// platform. This stub uses a PersistentData folder under the working directory, so runs
        /// from different working directories do not share saves.
        /// </summary>
        internal static string persistentPath = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
        /// <summary>
        /// This stub gives a fixed version string, unlike Unity, which reports the version set in
        /// the project's player settings.
        /// </summary>
        internal static string versionText = "1.0";

        /// <summary>The folder for saves and preferences (created when first asked for).</summary>
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(persistentPath);
                return persistentPath;
            }
        }

        public static string dataPath => Path.Combine(Directory.GetCurrentDirectory(), "Data");
        public static string version => versionText;
        public static event Action quitting;

        /// <summary>The player quits at the end of the frame (StandIn.QuitRequested tells the host).</summary>
        public static void Quit() => Loop.quitRequested = true;

        /// <summary>
        /// Unity opens the URL with the system's handler. This stub only writes it to the log.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

        internal static void RaiseQuitting() => quitting?.Invoke();
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

        static void Write(LogType type, object message)
        {
            var entry = new StandIn.LogEntry(type, message?.ToString() ?? "Null");
            StandIn.Log.Add(entry);
            if (StandIn.EchoLog)
                Console.Error.WriteLine(entry);
        }
    }

    /// <summary>Kept in PlayerPrefs.json under Application.persistentDataPath, read when first needed, written on each change.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                        foreach (var (key, token) in JsonConvert.DeserializeObject<Dictionary<string, Newtonsoft.Json.Linq.JToken>>(File.ReadAllText(FilePath)))
                            values[key] = token.Type == Newtonsoft.Json.Linq.JTokenType.Integer ? token.ToObject<int>()
                                : token.Type == Newtonsoft.Json.Linq.JTokenType.Float ? token.ToObject<float>() : (object)token.ToObject<string>();
                }
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // Unlike Unity, which keeps changes in memory until PlayerPrefs.Save or quitting, this
            // stub rewrites the whole JSON file on every set.
            Save();
        }

        static T Get<T>(string key, T defaultValue) => Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

        static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values));

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
                Save();
        }
    }

    /// <summary>Finds the assets that the host added with StandIn.AddResource, by path (no extension, '/'-separated).</summary>
    public static class Resources
    {
        internal static readonly List<(string path, Object asset)> assets = new List<(string, Object)>();

        public static T Load<T>(string path) where T : Object
        {
            path = path.Trim('/');
            foreach (var (p, asset) in assets)
                if (asset is T t && !t.destroyed && string.Equals(p, path, StringComparison.OrdinalIgnoreCase))
                    return t;
            return null;
        }

        /// <summary>The asset at path, or all assets in that folder and the folders below it.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            path = path.Trim('/');
            return assets.Where(a => a.asset is T && !a.asset.destroyed && (path.Length == 0
                    || string.Equals(a.path, path, StringComparison.OrdinalIgnoreCase)
                    || a.path.StartsWith(path + "/", StringComparison.OrdinalIgnoreCase)))
                .Select(a => (T)a.asset).ToArray();
        }

        /// <summary>Every live object of the type: scene objects (active or not), prefabs and other assets.</summary>
        public static Object[] FindObjectsOfTypeAll(Type type) => Loop.AllObjects(type).ToArray();
    }
}
