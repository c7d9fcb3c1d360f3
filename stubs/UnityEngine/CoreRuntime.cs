// Stand-in for the Unity engine: time, PlayerPrefs, input, application, scene management, resources, debug log,
// yield instructions and attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime, unscaledTime, unscaledDeltaTime, timeScale = 1, fixedDeltaTime = 0.02f;
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get { return time; } }
        public static int frameCount { get { return Engine.frame; } }
    }

    /// <summary>Ints, floats and strings kept apart as in Unity, saved to the file the host names.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string path;

        static bool dirty;

        internal static void Open(string file)
        {
            Flush();
            values.Clear();
            path = file;
            if (path == null || !File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] p = line.Split('\t');
                if (p.Length < 3) continue;
                string key = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
                values[key] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
            }
        }
        public static void Save() { dirty = true; Flush(); }
        // Written to the file at the end of each frame that changed a value.
        internal static void Flush()
        {
            if (path == null || !dirty) return;
            dirty = false;
            File.WriteAllLines(path, values.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(kv.Key) + "\t"
                + Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
        }
        // A null key is the empty key, as the engine passes it on.
        static void Set(string key, object value) { values[key ?? ""] = value; dirty = true; }
        static T Get<T>(string key, T fallback) { return values.TryGetValue(key ?? "", out object v) && v is T t ? t : fallback; }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static bool HasKey(string key) { return values.ContainsKey(key ?? ""); }
        public static void DeleteKey(string key) { values.Remove(key ?? ""); dirty = true; }
        public static void DeleteAll() { values.Clear(); dirty = true; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
        public float pressure, maximumPossiblePressure;
        public int tapCount;
    }

    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Menu = 319 }

    public static class Input
    {
        internal static List<Touch> touchList = new List<Touch>();
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static Vector3 mousePosition;
        public static bool touchPressureSupported;
        public static bool multiTouchEnabled = true;
        public static int touchCount { get { return touchList.Count; } }
        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static Touch GetTouch(int index) { return touchList[index]; }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        /// <summary>
        /// GetKeyUp, GetMouseButtonDown and GetMouseButton always give false in this stub, unlike
        /// Unity, which reports the key or button state of the frame.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButton(int button) { return false; }
        internal static void Press(KeyCode key) { held.Add(key); pressed.Add(key); }
        internal static void BeginFrame() { down.Clear(); down.UnionWith(pressed); pressed.Clear(); }
        internal static void Clear() { touchList.Clear(); held.Clear(); pressed.Clear(); down.Clear(); mousePosition = default(Vector3); touchPressureSupported = false; }
    }

    public enum RuntimePlatform { Android, IPhonePlayer, WindowsEditor, LinuxPlayer }

    public static class Application
    {
        public static string loadedLevelName { get { return SceneManagement.SceneManager.active.name; } }
        public static int targetFrameRate = 60;
        /// <summary>
        /// isMobilePlatform is fixed at true and isEditor at false, whatever machine runs it, while
        /// Unity reports the platform the player actually runs on.
        /// </summary>
        public static bool isMobilePlatform { get { return true; } }
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static bool isEditor { get { return false; } }
        /// <summary>
        /// The system temp folder in this stub, unlike Unity, which gives a data folder kept for
        /// this application.
        /// </summary>
        public static string persistentDataPath { get { return Path.GetTempPath(); } }
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
        public static AsyncOperation LoadLevelAsync(string name) { return SceneManagement.SceneManager.LoadSceneAsync(name); }
        public static void Quit() { Debug.Log("Application.Quit"); Host.Quit = true; }
        /// <summary>
        /// OpenURL only writes a log line here, while Unity hands the address to the system to
        /// open.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public class YieldInstruction { }
    public class CustomYieldInstruction : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForSecondsRealtime : YieldInstruction { internal readonly float seconds; public WaitForSecondsRealtime(float time) { seconds = time; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation = true;
        public int priority;
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
    }

    /// <summary>Prefabs the host registered; text assets from the game's shipped Resources folder; any other art or
    /// sound is a blank placeholder named after its path.</summary>
    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            if (Engine.prefabs.TryGetValue(path, out Object o) && type.IsInstanceOfType(o)) return o;
            if (type == typeof(TextAsset))
            {
                string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
                string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
                return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
            }
            if (type == typeof(Object) || type == typeof(GameObject) || type.IsSubclassOf(typeof(Component)) || type.IsAbstract) return null;
            // A path with no asset comes back as a new blank instance named after the path, unlike
            // Unity, which gives null for a path it can't find.
            Object blank = (Object)Activator.CreateInstance(type, true);
            blank.name = Path.GetFileName(path);
            return blank;
        }
        public static T[] LoadAll<T>(string path) where T : Object { return Engine.prefabs.Where(p => p.Key.StartsWith(path)).Select(p => p.Value).OfType<T>().ToArray(); }
        /// <summary>
        /// Does nothing and returns nothing here, while Unity unloads unreferenced assets and
        /// returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Log?.WriteLine(message); }
        public static void LogWarning(object message) { Host.Log?.WriteLine("warning: " + message); }
        public static void LogError(object message) { Host.Log?.WriteLine("error: " + message); }
        public static void LogException(Exception e) { Host.Log?.WriteLine("exception: " + e); }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; }
        public Scene(string name) { this.name = name; }
        public bool isLoaded { get { return name != null; } }
    }

    public static class SceneManager
    {
        internal static Scene active = new Scene("");
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        internal static void RaiseLoaded() { sceneLoaded?.Invoke(active, LoadSceneMode.Single); }
        internal static void ClearHandlers() { sceneLoaded = null; }
        public static Scene GetActiveScene() { return active; }
        public static void LoadScene(string name) { Engine.pendingScene = name; }
        public static AsyncOperation LoadSceneAsync(string name)
        {
            AsyncOperation a = new AsyncOperation { scene = name };
            Engine.pendingAsync = a;
            return a;
        }
    }
}
