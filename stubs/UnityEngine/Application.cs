// Plain stand-in for the Unity engine: Application (scene loading by name, paths and platform from the
// host's settings), Time, Screen, Input (fed by the host), Debug (prints, reaches the log callbacks),
// PlayerPrefs (kept in a file under persistentDataPath), SystemInfo, Resources (files shipped under
// src/), TextAsset, AsyncOperation, Caching and QualitySettings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, WindowsWebPlayer = 6
    }
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static string s_LoadedLevelName = "";
        internal static LogCallback s_LogCallback, s_ThreadedLogCallback;

        // Settings the host gives (stand-in only; Unity reads them from the build).
        public static string DataPathSetting = ".";
        public static string PersistentDataPathSetting = "persistent";
        public static string StreamingAssetsPathSetting = "StreamingAssets";
        public static RuntimePlatform PlatformSetting = RuntimePlatform.Android;

        public static string dataPath { get { return DataPathSetting; } }
        public static string persistentDataPath { get { Directory.CreateDirectory(PersistentDataPathSetting); return PersistentDataPathSetting; } }
        public static string streamingAssetsPath { get { return StreamingAssetsPathSetting; } }
        public static string temporaryCachePath { get { return Path.Combine(persistentDataPath, "cache"); } }
        public static RuntimePlatform platform { get { return PlatformSetting; } }
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        public static int targetFrameRate { get; set; }
        public static bool runInBackground { get; set; }
        public static string version { get { return "1.0"; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        public static string loadedLevelName { get { return s_LoadedLevelName; } }
        public static int loadedLevel { get { return PlayerLoop.SceneIndex(s_LoadedLevelName); } }
        public static bool isLoadingLevel { get; private set; }
        internal static void SetLoadedLevel(string name) { s_LoadedLevelName = name; }
        internal static void ResetState() { s_LoadedLevelName = ""; s_LogCallback = null; s_ThreadedLogCallback = null; }

        public static void LoadLevel(string name)
        {
            if (!PlayerLoop.HasScene(name)) { NotInBuild(name); return; }
            PlayerLoop.RequestLoad(name, null);
        }
        public static void LoadLevel(int index) { LoadLevel(PlayerLoop.SceneName(index)); }
        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            if (!PlayerLoop.HasScene(name)) { NotInBuild(name); op.m_IsDone = true; return op; }
            PlayerLoop.RequestLoad(name, op);
            return op;
        }
        static void NotInBuild(string name)
        {
            Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
        }

        public static void Quit()
        {
            PlayerLoop.QuitRequested = true;
        }
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }

        public static void RegisterLogCallback(LogCallback handler) { s_LogCallback = handler; }
        public static void RegisterLogCallbackThreaded(LogCallback handler) { s_ThreadedLogCallback = handler; }
    }

    public static class Time
    {
        static float s_Time, s_Realtime, s_LevelLoadTime;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float fixedDeltaTime { get { return PlayerLoop.FrameTime; } set { } }
        public static float time { get { return s_Time; } }
        public static float unscaledTime { get { return s_Realtime; } }
        public static float realtimeSinceStartup { get { return s_Realtime; } }
        public static float timeSinceLevelLoad { get { return s_Time - s_LevelLoadTime; } }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            deltaTime = step * timeScale;
            s_Time += deltaTime;
            s_Realtime += step;
        }
        internal static void OnLevelLoaded() { s_LevelLoadTime = s_Time; }
        internal static void ResetClock() { s_Time = s_Realtime = s_LevelLoadTime = 0; frameCount = 0; timeScale = 1f; deltaTime = 0; }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        public static int sleepTimeout { get; set; }
        public static float dpi { get { return 160f; } }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Menu = 319, Mouse0 = 323, Mouse1 = 324
    }

    /// <summary>Input as the host feeds it: keys pressed and mouse presses take effect at the next frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>(), s_Held = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
        static readonly Queue<Action> s_Queued = new Queue<Action>();
        static readonly bool[] s_MouseHeld = new bool[3], s_MouseDown = new bool[3], s_MouseUp = new bool[3];

        public static Vector3 mousePosition { get; set; }
        public static bool anyKeyDown { get { return s_Down.Count > 0 || s_MouseDown.Any(b => b); } }
        public static bool anyKey { get { return s_Held.Count > 0 || s_MouseHeld.Any(b => b); } }
        public static int touchCount { get { return 0; } }
        public static bool multiTouchEnabled { get; set; }

        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
        public static bool GetMouseButton(int button) { return s_MouseHeld[button]; }
        public static bool GetMouseButtonDown(int button) { return s_MouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return s_MouseUp[button]; }

        /// <summary>Host: a key goes down at the next frame and up at the one after.</summary>
        public static void PressKey(KeyCode key)
        {
            lock (s_Queued)
            {
                s_Queued.Enqueue(() => { s_Down.Add(key); s_Held.Add(key); });
                s_Queued.Enqueue(() => { s_Held.Remove(key); s_Up.Add(key); });
            }
        }
        /// <summary>Host: a mouse button goes down at the next frame (at a screen position), when
        /// <paramref name="down"/> runs, and up at the one after.</summary>
        public static void Tap(int button, Vector3 position, Action down = null)
        {
            lock (s_Queued)
            {
                s_Queued.Enqueue(() => { mousePosition = position; s_MouseDown[button] = s_MouseHeld[button] = true; if (down != null) down(); });
                s_Queued.Enqueue(() => { s_MouseHeld[button] = false; s_MouseUp[button] = true; });
            }
        }
        /// <summary>Host: a mouse button goes down at the next frame (at <paramref name="from"/>), is held while the
        /// pointer moves to <paramref name="to"/> the frame after, and goes up there the frame after that.</summary>
        public static void Swipe(int button, Vector3 from, Vector3 to)
        {
            lock (s_Queued)
            {
                s_Queued.Enqueue(() => { mousePosition = from; s_MouseDown[button] = s_MouseHeld[button] = true; });
                s_Queued.Enqueue(() => { mousePosition = to; });
                s_Queued.Enqueue(() => { s_MouseHeld[button] = false; s_MouseUp[button] = true; });
            }
        }
        internal static void BeginFrame()
        {
            lock (s_Queued) if (s_Queued.Count > 0) s_Queued.Dequeue()();
        }
        internal static void EndFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            for (int i = 0; i < 3; i++) s_MouseDown[i] = s_MouseUp[i] = false;
        }
    }

    public static class Debug
    {
        /// <summary>Where log lines are printed (the host's console by default).</summary>
        public static Action<LogType, string> Sink = (type, text) =>
        {
            lock (Console.Out) Console.Out.WriteLine((type == LogType.Log ? "" : "[" + type + "] ") + text);
        };

        public static bool isDebugBuild { get { return true; } }
        public static void Log(object message) { Write(LogType.Log, Str(message), null); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Write(LogType.Warning, Str(message), null); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogError(object message) { Write(LogType.Error, Str(message), null); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception e) { Write(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace); }
        public static void LogException(Exception e, Object context) { LogException(e); }
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
        public static void Break() { }

        static string Str(object o) { return o == null ? "Null" : o.ToString(); }

        static void Write(LogType type, string text, string stack)
        {
            Sink(type, type == LogType.Exception && stack != null ? text + "\n" + stack : text);
            if (stack == null) stack = new System.Diagnostics.StackTrace(2, false).ToString();
            Application.LogCallback threaded = Application.s_ThreadedLogCallback, main = Application.s_LogCallback;
            try
            {
                if (threaded != null) threaded(text, stack, type);
                if (main != null && Thread.CurrentThread.ManagedThreadId == PlayerLoop.MainThreadId) main(text, stack, type);
            }
            catch (Exception e)
            {
                // the engine keeps going when a log handler fails
                Sink(LogType.Exception, "in a log callback: " + e.GetType().Name + ": " + e.Message);
            }
        }
    }

    /// <summary>Kept in "PlayerPrefs.json" under persistentDataPath, written at every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> s_Values;
        static string s_File;

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (s_Values == null || s_File != file)
                {
                    s_File = file;
                    s_Values = File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file))
                        : new Dictionary<string, JsonElement>();
                }
                return s_Values;
            }
        }
        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            Save();
        }
        public static void Save() { if (s_Values != null) File.WriteAllText(s_File, JsonSerializer.Serialize(s_Values)); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            JsonElement v;
            int r;
            return Values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out r) ? r : defaultValue;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            JsonElement v;
            return Values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.Number ? (float)v.GetDouble() : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            JsonElement v;
            return Values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }
    }

    public static class SystemInfo
    {
        public static string DeviceIdSetting = "0123456789abcdef";
        public static string deviceUniqueIdentifier { get { return DeviceIdSetting; } }
        public static string deviceModel { get { return "stand-in device"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static string operatingSystem { get { return "Android OS 4.4 / API-19"; } }
        public static int systemMemorySize { get { return 2048; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static string graphicsDeviceName { get { return "none"; } }
    }

    public class TextAsset : Object
    {
        byte[] m_Bytes = new byte[0];
        public TextAsset() { }
        internal TextAsset(string name, byte[] bytes) { this.name = name; m_Bytes = bytes; }
        public byte[] bytes { get { return m_Bytes; } }
        public string text
        {
            get
            {
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }
        public override string ToString() { return text; }
    }

    /// <summary>Loads what is shipped under the Resources folders the host names: views
    /// ("path.prefab.json"), text assets (".txt", ".bytes", ".json", ...); missing art is a blank placeholder.</summary>
    public static class Resources
    {
        public static string[] Roots = new string[0];
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly string[] TextExtensions = { ".txt", ".bytes", ".json", ".xml", ".csv", ".html", ".yaml", "" };

        internal static void ClearCache() { s_Cache.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            Object found;
            if (s_Cache.TryGetValue(key, out found) && Object.Alive(found)) return found;
            found = Find(path, type);
            if (found != null) s_Cache[key] = found;
            return found;
        }

        static Object Find(string path, Type type)
        {
            string view = Locate(path + ".prefab.json");
            if (view != null && (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
            {
                GameObject go = Views.LoadAsset(view);
                return typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : go;
            }
            if (type == typeof(Object) || type == typeof(TextAsset))
                foreach (string ext in TextExtensions)
                {
                    string file = Locate(path + ext);
                    if (file != null) return new TextAsset(Path.GetFileNameWithoutExtension(path), File.ReadAllBytes(file));
                }
            if (type == typeof(TextAsset) || typeof(Component).IsAssignableFrom(type)) return null;
            return Blank(path, type);
        }

        /// <summary>Missing art: a blank placeholder of the asked type.</summary>
        internal static Object Blank(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(Object) || type == typeof(GameObject))
            {
                PlayerLoop.BuildingAssets++;
                try { return new GameObject(name); }
                finally { PlayerLoop.BuildingAssets--; }
            }
            if (type.IsAbstract) return null;
            Object blank = (Object)Activator.CreateInstance(type, true);
            blank.name = name;
            return blank;
        }

        static string Locate(string relative)
        {
            foreach (string root in Roots)
            {
                string file = Path.Combine(root, relative);
                if (File.Exists(file)) return file;
            }
            return null;
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_IsDone = true, progress = 1f }; }
        public static void UnloadAsset(Object asset) { }
    }

    public class AsyncOperation : YieldInstruction, PlayerLoop.IWait
    {
        internal bool m_IsDone;
        public bool isDone { get { return m_IsDone; } }
        public float progress { get; internal set; }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;
        bool PlayerLoop.IWait.IsReady { get { return m_IsDone; } }
    }

    public static class Caching
    {
        public static bool CleanCache()
        {
            string dir = Path.Combine(Application.persistentDataPath, "cache");
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            return true;
        }
    }

    public static class QualitySettings
    {
        static int s_Level = 2;
        public static int GetQualityLevel() { return s_Level; }
        public static void SetQualityLevel(int index) { s_Level = index; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { s_Level = index; }
    }
}
