// Stand-in for the Unity engine: Application, Screen, Input, Time, SystemInfo, Debug, PlayerPrefs
// (kept in a JSON file under the data folder), Resources (the packaged files under res/Resources,
// turned into bytes by ResConv), TextAsset and JsonUtility (public fields, through System.Text.Json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public enum SystemLanguage { Chinese, English, Japanese, Korean, ChineseSimplified, ChineseTraditional, Unknown }
    public enum TextAlignment { Left, Center, Right }
    public enum ThreadPriority { Low, BelowNormal, Normal, High }
    public enum CameraClearFlags { Skybox, SolidColor, Depth, Nothing }
    public enum KeyCode { None, Escape }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Class)]
    public sealed class SerializeField : Attribute { }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Application
    {
        /// <summary>The device language; UNITY_LANGUAGE (a SystemLanguage name) sets it, else English.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                return Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_LANGUAGE"), out SystemLanguage l) ? l : SystemLanguage.English;
            }
        }

        /// <summary>UNITY_DATA_PATH, else ./data; created on first use.</summary>
        public static string persistentDataPath
        {
            get
            {
                string p = Path.GetFullPath(Environment.GetEnvironmentVariable("UNITY_DATA_PATH") ?? "data");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        public static string streamingAssetsPath { get { return Path.Combine(Resources.Root, "StreamingAssets"); } }
        public static string temporaryCachePath { get { return Path.Combine(Path.GetTempPath(), "unity-cache"); } }

        /// <summary>
        /// Only records the URL and opens nothing, unlike Unity.
        /// </summary>
        public static void OpenURL(string url) { PlayerLoop.OpenedUrl = url; }
        /// <summary>
        /// Only raises a flag, unlike Unity, where Quit closes the built player.
        /// </summary>
        public static void Quit() { PlayerLoop.QuitRequested = true; }
    }

    public static class Screen
    {
        public static bool fullScreen { get; set; }
        /// <summary>
        /// A fixed 1080 by 1920, unlike Unity, which reports the real screen size.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static int sleepTimeout { get; set; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float time { get; internal set; }
    }

    /// <summary>The mouse stands for the single touch; the host sets it through SetMouse.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> down_ = new HashSet<KeyCode>();
        private static bool button_;

        public static bool multiTouchEnabled { get; set; }
        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButton(int button) { return button == 0 && button_; }
        public static bool GetKeyDown(KeyCode key) { return down_.Contains(key); }

        /// <summary>Host input: the pointer at screen pixels (origin bottom left) and whether it is pressed.</summary>
        public static void SetMouse(float x, float y, bool pressed)
        {
            mousePosition = new Vector3(x, y, 0);
            button_ = pressed;
        }

        /// <summary>Host input: a key goes down for the next frame.</summary>
        public static void PressKey(KeyCode key) { down_.Add(key); }

        internal static void EndFrame() { down_.Clear(); }
        internal static void Reset() { down_.Clear(); button_ = false; }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "StandIn"; } }
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> prefs_;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        private static Dictionary<string, JsonElement> Prefs
        {
            get
            {
                if (prefs_ == null)
                {
                    prefs_ = System.IO.File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return prefs_;
            }
        }

        internal static void Reload() { prefs_ = null; }

        private static void Set(string key, object value)
        {
            Prefs[key] = JsonSerializer.SerializeToElement(value);
            // Every set writes the file at once, whereas Unity keeps changes in memory until Save
            // or quit.
            Save();
        }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Prefs.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue; }
        public static float GetFloat(string key, float defaultValue) { return Prefs.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue; }
        public static string GetString(string key) { return Prefs.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : ""; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static void DeleteAll() { Prefs.Clear(); Save(); }
        public static void Save() { System.IO.File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs)); }
    }

    public class TextAsset : Object
    {
        public TextAsset(byte[] bytes) { this.bytes = bytes; }
        public byte[] bytes { get; }
    }

    public static class Resources
    {
        /// <summary>The folder of packaged files: UNITY_RESOURCES_PATH, else res/Resources above the working folder.</summary>
        public static string Root
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");
                if (env != null) { return Path.GetFullPath(env); }
                for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                {
                    string p = Path.Combine(d.FullName, "res", "Resources");
                    if (Directory.Exists(p)) { return p; }
                }
                return Path.GetFullPath("res/Resources");
            }
        }

        /// <summary>Loads a TextAsset: the plain file of that name under Root, turned into bytes.</summary>
        public static T Load<T>(string path) where T : Object
        {
            byte[] bytes = ResConv.Load(Path.Combine(Root, path));
            // Any type but TextAsset comes back null here, unlike Unity, which loads other asset
            // types too.
            return bytes == null ? null : new TextAsset(bytes) as T;
        }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options_ = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } },
        };

        // Like Unity's serializer: public fields only, no properties.
        private static void FieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) { return; }
            for (int i = info.Properties.Count - 1; i >= 0; i--)
            {
                if (!(info.Properties[i].AttributeProvider is System.Reflection.FieldInfo)) { info.Properties.RemoveAt(i); }
            }
        }

        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options_); }
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options_); }
    }
}
