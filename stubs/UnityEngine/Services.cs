// Stand-in for UnityEngine's services: Time, Input (fields the start sets between frames), Screen,
// Application, PlayerPrefs (a real store kept in one file), Resources (TextAssets read from the
// build output's Resources folder, any other load a blank prefab), Debug (to standard error),
// the attributes and the yield instructions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = Engine.FrameTime;
        public static float timeScale { get; set; } = 1f;
        public static float time { get { return (float)Engine.time; } }
        public static float realtimeSinceStartup { get { return (float)Engine.realtime; } }
        public static int frameCount { get { return Engine.frameCount; } }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum KeyCode { None, A, D, S, W, Escape }

    /// <summary>The start sets these fields between frames, as a device would.</summary>
    public class Input
    {
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];
        public static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetMouseButton(int button) { return mouseHeld[button]; }
        public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool anyKey { get { return keysDown.Count > 0 || mouseHeld.Any(b => b); } }
        /// <summary>
        /// Always 0 in this stub, whatever the axis name; Unity returns the axis's current value as
        /// its input manager defines it.
        /// </summary>
        public static float GetAxis(string axisName) { return 0f; }
    }

    public class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        public static int sleepTimeout { get; set; }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Always true in this stub; Unity's isDone stays false until the operation has finished.
        /// </summary>
        public bool isDone { get { return true; } }
    }

    public class Application
    {
        public static int targetFrameRate { get; set; }
        public static bool runInBackground { get; set; }
        /// <summary>The stand-in has no edit mode: its scripts always run in play.</summary>
        public static bool isPlaying { get { return true; } }
        /// <summary>The scene loads at the end of the frame, through the builder the start registered.</summary>
        public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestScene(name); }
    }

    /// <summary>A real store in one file: PLAYERPREFS_FILE, else playerprefs.json in the working folder.</summary>
    public class PlayerPrefs
    {
        private static Dictionary<string, string> store;

        /// <summary>The file; set by a test, else from the environment.</summary>
        public static string path;

        private static string FilePath
        {
            get
            {
                return path ?? Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
                    ?? System.IO.Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.json");
            }
        }

        private static Dictionary<string, string> Store
        {
            get
            {
                if (store == null) Reload();
                return store;
            }
        }

        /// <summary>Reads the store afresh from its file, as a new run of the game would.</summary>
        public static void Reload()
        {
            store = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>();
        }

        /// <summary>Every key with its value, for the start's "prefs" command.</summary>
        public static IEnumerable<KeyValuePair<string, string>> Entries()
        {
            return Store.OrderBy(e => e.Key, StringComparer.Ordinal)
                .Select(e => new KeyValuePair<string, string>(e.Key, e.Value.Substring(2)));
        }

        private static string Get(string key, char kind)
        {
            string v;
            return Store.TryGetValue(key, out v) && v[0] == kind ? v.Substring(2) : null;
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            string v = Get(key, 'i');
            return v == null ? defaultValue : int.Parse(v);
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            string v = Get(key, 'f');
            return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, 's') ?? defaultValue; }
        public static void SetInt(string key, int value) { Store[key] = "i:" + value; }
        public static void SetFloat(string key, float value)
        {
            Store[key] = "f:" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
        }
        public static void SetString(string key, string value) { Store[key] = "s:" + value; }
        public static void DeleteAll() { Store.Clear(); }
        public static void Save()
        {
            string dir = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(FilePath));
            Directory.CreateDirectory(dir);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Store, new JsonSerializerOptions { WriteIndented = true }));
        }
    }

    public class TextAsset : Object
    {
        private readonly string _text;
        public TextAsset() : this("") { }
        public TextAsset(string text) { _text = text; }
        public string text { get { return _text; } }
    }

    public class Resources
    {
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path) { return Load(path, null); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance == typeof(TextAsset)) return Engine.LoadText(path);
            return Engine.LoadPrefab(path, systemTypeInstance);
        }

        /// <summary>Every TextAsset in the folder, in name order.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = System.IO.Path.Combine(Engine.ResourcesFolder, path);
            // Only TextAsset loads and only .json files are read; for any other type this stub
            // returns an empty array, where Unity loads every asset of that type in the folder.
            if (typeof(T) != typeof(TextAsset) || !Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir, "*.json").OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => (T)(Object)Engine.LoadText(path + "/" + System.IO.Path.GetFileNameWithoutExtension(f))).ToArray();
        }

        /// <summary>
        /// Does nothing in this stub; Unity unloads the assets that nothing references any more.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public class SerializeField : Attribute { }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<System.Collections.IEnumerator> stack = new Stack<System.Collections.IEnumerator>();
        internal bool done;
        internal int resumeFrame;
        internal double waitUntil;
        internal Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, System.Collections.IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }
    }
}
