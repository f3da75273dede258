// Stand-in for the Unity engine: Time, Input, Debug, Screen, Application, PlayerPrefs, JsonUtility,
// Resources, LayerMask, the inspector attributes and SceneManagement.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }

    public enum KeyCode { None, Space, Return, Escape, A, D, S, W, LeftArrow, RightArrow, UpArrow, DownArrow }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        internal static void Press(KeyCode key) { if (held.Add(key)) down.Add(key); }
        internal static void Release(KeyCode key) { if (held.Remove(key)) up.Add(key); }
        internal static void EndFrame() { down.Clear(); up.Clear(); }
        internal static void Reset() { held.Clear(); EndFrame(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Write(message); }
        public static void LogWarning(object message) { Write("Warning: " + message); }
        public static void LogError(object message) { Write("Error: " + message); }

        static void Write(object message)
        {
            EngineHost.Logs.Add("" + message);
            Console.WriteLine(message);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1920 by 1080 in this stub, whereas Unity reports the actual screen
        /// or window size.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public enum SystemLanguage
    {
        Chinese, English, French, German, Italian, Japanese, Korean, Portuguese, Russian, Spanish,
        ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        public static string version { get { return "1.0"; } }

        // The host points it elsewhere with UNITY_PERSISTENT_DATA_PATH, so runs and tests keep their own saves.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-stand-in",
                        Assembly.GetEntryAssembly()?.GetName().Name ?? "game");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                // The language comes from the LANG environment variable here, with anything
                // unmatched, such as an unset LANG, taken as English; Unity reads the operating
                // system's language instead.
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                if (lang.StartsWith("zh_TW")) return SystemLanguage.ChineseTraditional;
                switch (lang.Length >= 2 ? lang.Substring(0, 2) : lang)
                {
                    case "ru": return SystemLanguage.Russian;
                    case "fr": return SystemLanguage.French;
                    case "es": return SystemLanguage.Spanish;
                    case "it": return SystemLanguage.Italian;
                    case "zh": return SystemLanguage.ChineseSimplified;
                    case "ko": return SystemLanguage.Korean;
                    case "ja": return SystemLanguage.Japanese;
                    case "de": return SystemLanguage.German;
                    case "pt": return SystemLanguage.Portuguese;
                    default: return SystemLanguage.English;
                }
            }
        }
    }

    // Kept in a file in persistentDataPath, so they last between runs.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string file;

        static Dictionary<string, string> Values
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (values == null || path != file)
                {
                    file = path;
                    values = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        internal static void Reset() { values = null; }

        static void Set(string key, string value)
        {
            Values[key] = value;
            // Every Set rewrites the whole file at once in this stub, whereas Unity keeps changes
            // in memory until PlayerPrefs.Save or a normal quit writes them.
            File.WriteAllText(file, JsonConvert.SerializeObject(values));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return HasKey(key) ? int.Parse(values[key], CultureInfo.InvariantCulture) : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return HasKey(key) ? float.Parse(values[key], CultureInfo.InvariantCulture) : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return HasKey(key) ? values[key] : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, value); }
    }

    // Public and [SerializeField] fields only, through Newtonsoft.Json; text that is not JSON throws ArgumentException.
    public static class JsonUtility
    {
        class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                // Fields of dictionary types are written and read here by Newtonsoft.Json, whereas
                // Unity's JsonUtility skips dictionaries.
                return type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(f => !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)))).Cast<MemberInfo>().ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldsOnly() };

        public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj, settings); }

        public static T FromJson<T>(string json)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(json, settings);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    // Reads Resources/<name>.* beside the running program.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string found = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            // Only text assets load in this stub, and any other type gives null, whereas Unity's
            // Resources.Load also returns sprites, prefabs, audio and other asset types.
            if (found == null || typeof(T) != typeof(TextAsset)) return null;
            return (T)(Object)new TextAsset(File.ReadAllText(found)) { name = Path.GetFileName(path) };
        }
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "IgnoreAllCollisions" };

        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    // A load takes effect at the next frame: a single load destroys every object not kept by
    // DontDestroyOnLoad, then sceneLoaded lets the host build that scene's objects.
    public static class SceneManager
    {
        static readonly List<KeyValuePair<string, LoadSceneMode>> pending = new List<KeyValuePair<string, LoadSceneMode>>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            pending.Add(new KeyValuePair<string, LoadSceneMode>(sceneName, mode));
        }

        internal static void LoadPending()
        {
            foreach (var load in pending.ToArray())
            {
                pending.Remove(load);
                if (load.Value == LoadSceneMode.Single)
                {
                    foreach (GameObject go in World.SceneObjects().Where(g => g.transform.parent == null && !g.keep)) World.DestroyNow(go);
                }
                Debug.Log("Scene loaded: " + load.Key);
                sceneLoaded?.Invoke(new Scene { name = load.Key }, load.Value);
            }
        }

        internal static void Reset()
        {
            pending.Clear();
            sceneLoaded = null;
        }
    }
}
