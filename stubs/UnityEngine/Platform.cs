// Part of the plain Unity stand-in: platform services (Application, Screen, SystemInfo, Input, Debug, PlayerPrefs, scenes, JSON, quality, Android bridge).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Application
    {
        internal static readonly string DefaultDataPath = Path.Combine(Path.GetTempPath(), "unity-stand-in-data");
        internal static string _dataPath = DefaultDataPath;

        /// <summary>
        /// Defaults to a folder under the system temp path unless the host sets one, and creates it
        /// on each read; Unity gives a per-application data folder.
        /// </summary>
        public static string persistentDataPath { get { Directory.CreateDirectory(_dataPath); return _dataPath; } }
        public static string version =>
            Assembly.GetEntryAssembly()?.GetName().Version?.ToString(3) ?? "1.0.0";
        /// <summary>
        /// Both values are fixed; Unity reports whether play mode is running and whether the code
        /// runs inside the editor.
        /// </summary>
        public static bool isPlaying => true;
        public static bool isEditor => false;
        /// <summary>
        /// Only logs the URL; Unity opens it with the device's browser or handler.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed 1080 by 1920 portrait size; Unity reports the real screen or window size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class SystemInfo
    {
        public static string deviceModel => Environment.MachineName + " (" + RuntimeInformation.OSArchitecture + ")";
        public static string operatingSystem => RuntimeInformation.OSDescription;
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    // No touch screen or accelerometer here: the touches and tilt are the ones the host sets (HostHooks.Touch, Tilt).
    public static class Input
    {
        internal static Vector2[] Touches = new Vector2[0];
        public static int touchCount => Touches.Length;
        public static Touch GetTouch(int index) => new Touch { position = Touches[index] };
        public static Vector3 acceleration { get; internal set; }
    }

    public static class Debug
    {
        public static bool isDebugBuild => HostHooks.DebugBuild;
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }

    // Kept in PlayerPrefs.json under persistentDataPath; every change is written through.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> _prefs;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (_prefs != null) return _prefs;
                var file = FilePath;
                _prefs = new Dictionary<string, object>();
                if (System.IO.File.Exists(file) && JsonNode.Parse(System.IO.File.ReadAllText(file)) is JsonObject o)
                    foreach (var kv in o)
                    {
                        var a = (JsonArray)kv.Value;
                        _prefs[kv.Key] = (string)a[0] switch
                        {
                            "int" => a[1].GetValue<int>(),
                            _ => (object)a[1].GetValue<float>()
                        };
                    }
                return _prefs;
            }
        }

        internal static void Reset() => _prefs = null;

        public static void Save()
        {
            var o = new JsonObject();
            foreach (var kv in Prefs)
                o[kv.Key] = kv.Value switch
                {
                    int i => new JsonArray("int", i),
                    _ => new JsonArray("float", (float)kv.Value)
                };
            System.IO.File.WriteAllText(FilePath, o.ToJsonString());
        }

        /// <summary>
        /// Every set writes the whole file at once; Unity keeps changes in memory until Save or
        /// quit.
        /// </summary>
        static void Set(string key, object value) { Prefs[key] = value; Save(); }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteAll() { Prefs.Clear(); Save(); }
    }

    public static class QualitySettings
    {
        /// <summary>
        /// A fixed three-level list; Unity returns the quality levels set up in the project.
        /// </summary>
        public static string[] names => new[] { "Low", "Medium", "High" };
        static int _level = 2;
        public static int GetQualityLevel() => _level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => _level = Mathf.Clamp(index, 0, names.Length - 1);
        internal static void Reset() => _level = 2;
    }

    // Unity's JsonUtility read over System.Text.Json: public and [SerializeField] fields of serializable types,
    // arrays and lists, nested [Serializable] classes, enums as numbers.
    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default;
            return (T)ReadValue(JsonNode.Parse(json), typeof(T), null);
        }

        static void Fill(object obj, JsonObject o)
        {
            if (o == null) return;
            foreach (var f in Engine.SerializedFields(obj.GetType()))
                if (o.TryGetPropertyValue(f.Name, out var n)) f.SetValue(obj, ReadValue(n, f.FieldType, f.GetValue(obj)));
        }

        static object ReadValue(JsonNode n, Type t, object current)
        {
            if (n == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (typeof(Object).IsAssignableFrom(t)) return current;
            if (t == typeof(string)) return n is JsonValue sv && sv.TryGetValue(out string s) ? s : n.ToJsonString();
            if (t == typeof(bool)) return n.GetValue<bool>();
            if (t.IsEnum) return Enum.ToObject(t, (long)n.GetValue<double>());
            if (t.IsPrimitive) return Convert.ChangeType(n.GetValue<double>(), t, System.Globalization.CultureInfo.InvariantCulture);
            if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = new List<object>();
                if (n is JsonArray arr) foreach (var item in arr) items.Add(ReadValue(item, et, null));
                if (t.IsArray)
                {
                    var r = Array.CreateInstance(et, items.Count);
                    for (int i = 0; i < items.Count; i++) r.SetValue(items[i], i);
                    return r;
                }
                var l = (IList)Activator.CreateInstance(t);
                foreach (var item in items) l.Add(item);
                return l;
            }
            var obj = current ?? Activator.CreateInstance(t, true);
            Fill(obj, n as JsonObject);
            return obj;
        }
    }

    // Hands calls to the built-in Java-class stand-ins; the static members of the stand-in are called by reflection.
    public class AndroidJavaObject
    {
        static readonly Dictionary<string, Type> Classes = new Dictionary<string, Type>
        {
            ["com.unity3d.player.UnityPlayer"] = typeof(UnityPlayerStandIn),
            ["com.talvivel.talviveladid.TalviVelADID"] = typeof(AndroidStandIns.TalviVelADID),
        };

        internal readonly Type _class;
        internal AndroidJavaObject(Type cls) { _class = cls; }
        public AndroidJavaObject(string className, params object[] args) : this(Lookup(className)) { }

        static Type Lookup(string className) =>
            Classes.TryGetValue(className, out var t) ? t : throw new Exception("java.lang.ClassNotFoundException: " + className);

        MemberInfo Member(string name, int argCount)
        {
            if (_class == null) throw new Exception("java.lang.NoSuchMethodError: " + name);
            foreach (var m in _class.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (m.Name == name && m.GetParameters().Length == argCount) return m;
            return (MemberInfo)_class.GetProperty(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                   ?? throw new Exception($"java.lang.NoSuchMethodError: {_class.Name}.{name}");
        }

        public void CallStatic(string methodName, params object[] args) => ((MethodInfo)Member(methodName, args.Length)).Invoke(null, args);
        public T CallStatic<T>(string methodName, params object[] args) => (T)((MethodInfo)Member(methodName, args.Length)).Invoke(null, args);
        public T GetStatic<T>(string fieldName) => (T)((PropertyInfo)Member(fieldName, -1)).GetValue(null);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    // com.unity3d.player.UnityPlayer: the current activity.
    internal static class UnityPlayerStandIn
    {
        /// <summary>
        /// Has no class behind it, so every call or property read on it throws NoSuchMethodError;
        /// on Android it is the running activity.
        /// </summary>
        public static AndroidJavaObject currentActivity { get; } = new AndroidJavaObject((Type)null);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        // Destroys the scene's objects and builds the registered scene; asked for during a frame, at that frame's end.
        public static void LoadScene(string sceneName)
        {
            if (!Scenes.TryGetValue(sceneName, out var build))
            {
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been registered.");
                return;
            }
            void Load() { Engine.UnloadScene(); build(); }
            // Outside a Step the scene is built at once; Unity always finishes a LoadScene in the
            // next frame.
            if (Engine.InFrame) Engine.AfterFrame += Load;
            else Load();
        }
    }
}
