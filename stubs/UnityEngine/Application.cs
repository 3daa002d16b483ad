// Stand-in for the Unity engine's Application, Screen, SystemInfo, Debug, Input, PlayerPrefs,
// JsonUtility and the device enums: a plain headless player on a 720x1280 portrait screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Reflection;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum DeviceType { Unknown, Handheld, Console, Desktop }
    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, Landscape = 3, LandscapeRight = 4, AutoRotation = 5 }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TextureFormat { RGB24 = 3, ETC2_RGB = 45 }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
        Hungarian = Hugarian
    }

    public enum KeyCode { None = 0, Escape = 27, A = 97, E = 101, P = 112, Q = 113, R = 114, T = 116, W = 119 }

    public static class Application
    {
        public static int targetFrameRate = 60;
        /// <summary>
        /// Fixed values here: Unity reports the machine's actual platform and the device's
        /// language, while this player always says Linux and English.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static string identifier => "com.solitaire.game";
        public static string dataPath => AppContext.BaseDirectory;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        /// <summary>The folder named by UNITY_DATA_PATH, else one under the user's home.</summary>
        public static string persistentDataPath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".solitaire");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>
        /// UrlOpened is not a Unity member; OpenURL here opens nothing, only printing the address
        /// and raising this event.
        /// </summary>
        public static event Action<string> UrlOpened;

        public static void OpenURL(string url)
        {
            Console.WriteLine("open url: " + url);
            UrlOpened?.Invoke(url);
        }

        public static void Quit() => Engine.Quit();
    }

    public static class Screen
    {
        /// <summary>
        /// Plain settable fields, unlike Unity, whose Screen.width and height are read-only and
        /// follow the real window; dpi likewise stays 320.
        /// </summary>
        public static int width = 720;
        public static int height = 1280;
        public static float dpi => 320;
        internal static ScreenOrientation current = ScreenOrientation.Portrait;

        /// <summary>The way the device is held. Asking for auto-rotation keeps the screen as it is.</summary>
        public static ScreenOrientation orientation
        {
            get => current;
            set { if (value != ScreenOrientation.AutoRotation && value != ScreenOrientation.Unknown) current = value; }
        }
        public static bool autorotateToPortrait = true, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft, autorotateToLandscapeRight;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => "headless-device";
        public static string deviceModel => "Headless";
        public static string deviceName => "headless";
        public static DeviceType deviceType => DeviceType.Handheld;
        public static string operatingSystem => Environment.OSVersion.ToString();
    }

    public static class Debug
    {
        // Off by default: the game logs a great deal. UNITY_LOG=1 shows it on standard error.
        public static bool Enabled = Environment.GetEnvironmentVariable("UNITY_LOG") == "1";
        public static void Log(object message) { if (Enabled) Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { if (Enabled) Console.Error.WriteLine("warning: " + message); }
        public static void LogError(object message) => Console.Error.WriteLine("error: " + message);
    }

    public static class Input
    {
        // Keys pressed in the current frame; the host sets them (the back key is Escape).
        public static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>();
        public static readonly HashSet<KeyCode> Up = new HashSet<KeyCode>();
        public static Vector3 mousePosition;
        public static bool mouseHeld;
        public static bool GetKeyDown(KeyCode key) => Down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => Up.Contains(key);
        /// <summary>
        /// The button number is ignored: one held flag answers for every button, where Unity tracks
        /// left, right and middle separately.
        /// </summary>
        public static bool GetMouseButton(int button) => mouseHeld;
    }

    public struct LayerMask
    {
        /// <summary>
        /// Only UI and Default are known; any other name, even Unity's built-in Water, gives -1
        /// here, and so do layers a project defines.
        /// </summary>
        public static int NameToLayer(string layerName) => layerName == "UI" ? 5 : layerName == "Default" ? 0 : -1;
    }

    /// <summary>Kept in one file, prefs.json, under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.json");

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                return values;
            }
        }

        internal static void Reload() => values = null;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void SetString(string key, string value) => Values[key] = JsonSerializer.SerializeToElement(value);
        public static void SetInt(string key, int value) => Values[key] = JsonSerializer.SerializeToElement(value);
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;

        public static void Save()
        {
            if (values == null) return;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }
    }

    /// <summary>Serializes public and [SerializeField] fields, as the engine's JsonUtility does.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => ToNode(obj).ToJsonString();
        public static T FromJson<T>(string json) => (T)FromNode(System.Text.Json.Nodes.JsonNode.Parse(json), typeof(T));

        /// <summary>
        /// Unlike Unity's JsonUtility, this does not require a nested field's class to be marked
        /// [Serializable]; its fields are written and read all the same.
        /// </summary>
        static IEnumerable<FieldInfo> Fields(Type t) =>
            t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly);

        static System.Text.Json.Nodes.JsonNode ToNode(object obj)
        {
            if (obj == null) return null;
            var t = obj.GetType();
            if (obj is string s) return System.Text.Json.Nodes.JsonValue.Create(s);
            if (obj is bool b) return System.Text.Json.Nodes.JsonValue.Create(b);
            if (t.IsPrimitive) return System.Text.Json.Nodes.JsonNode.Parse(JsonSerializer.Serialize(obj));
            if (t.IsEnum) return System.Text.Json.Nodes.JsonValue.Create(Convert.ToInt32(obj));
            if (obj is System.Collections.IList list)
            {
                var a = new System.Text.Json.Nodes.JsonArray();
                foreach (var e in list) a.Add(ToNode(e));
                return a;
            }
            var o = new System.Text.Json.Nodes.JsonObject();
            foreach (var f in Fields(t)) o[f.Name] = ToNode(f.GetValue(obj));
            return o;
        }

        static object FromNode(System.Text.Json.Nodes.JsonNode node, Type t)
        {
            if (t == typeof(string)) return node?.GetValueKind() == JsonValueKind.String ? node.GetValue<string>() : node?.ToJsonString();
            if (node == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t.IsEnum) return Enum.ToObject(t, node.GetValue<int>());
            if (t.IsPrimitive) return node.GetValueKind() == JsonValueKind.String ? Convert.ChangeType(node.GetValue<string>(), t) : node.Deserialize(t, options);
            if (t.IsArray || typeof(System.Collections.IList).IsAssignableFrom(t))
            {
                var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = node.AsArray().Select(n => FromNode(n, et)).ToList();
                if (t.IsArray) { var arr = Array.CreateInstance(et, items.Count); for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i); return arr; }
                var l = (System.Collections.IList)Activator.CreateInstance(t);
                foreach (var i in items) l.Add(i);
                return l;
            }
            var obj = Activator.CreateInstance(t, true);
            var jo = node.AsObject();
            foreach (var f in Fields(t))
                if (jo.TryGetPropertyValue(f.Name, out var v)) f.SetValue(obj, FromNode(v, f.FieldType));
            return obj;
        }
    }
}
