// Stand-in for the Unity engine: Time, Debug, Application, PlayerPrefs, Resources, scenes, Input and Screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, unscaledTime, timeSinceLevelLoad;
        public static float timeScale = 1f;
        public static int frameCount;
        public static float deltaTime { get { return Engine.FrameTime * timeScale; } }
        public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
        /// <summary>
        /// Reads give the frame step and writes are dropped in this stub, unlike Unity, which keeps
        /// a fixed step that can be set.
        /// </summary>
        public static float fixedDeltaTime { get { return Engine.FrameTime; } set { } }
        public static float fixedTime { get { return time; } }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float smoothDeltaTime { get { return deltaTime; } }
        internal static void Advance() { time += deltaTime; unscaledTime += Engine.FrameTime; timeSinceLevelLoad += deltaTime; }
        internal static void Reset() { time = unscaledTime = timeSinceLevelLoad = 0; timeScale = 1; frameCount = 0; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        internal static void Write(string kind, object message)
        {
            string text = kind + ": " + message;
            Engine.Log.Add(text);
            if (Engine.Echo) Console.WriteLine(text);
        }
        public static void Log(object message) { Write("Log", message); }
        public static void Log(object message, Object context) { Write("Log", message); }
        public static void LogFormat(string format, params object[] args) { Write("Log", string.Format(format, args)); }
        public static void LogWarning(object message) { Write("Warning", message); }
        public static void LogWarning(object message, Object context) { Write("Warning", message); }
        public static void LogError(object message) { Write("Error", message); }
        public static void LogError(object message, Object context) { Write("Error", message); }
        public static void LogErrorFormat(string format, params object[] args) { Write("Error", string.Format(format, args)); }
        public static void LogException(Exception ex) { Engine.Exception(ex); }
        /// <summary>
        /// These draw nothing in this stub, while Unity draws the lines in the editor's Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void Break() { }
    }

    public enum RuntimePlatform { WindowsEditor, LinuxPlayer, Android, WebGLPlayer, IPhonePlayer }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static string dataPath;
        public static string version = "1.0";
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool isPlaying = true, isEditor = false, runInBackground;
        public static int targetFrameRate;
        public static bool quitRequested;
        /// <summary>A fresh folder for this process.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    // A new temporary folder for each process in this stub, where Unity gives one
                    // fixed folder per application.
                    dataPath = Path.Combine(Path.GetTempPath(), "unity-standin-" + Environment.ProcessId + "-" + Guid.NewGuid().ToString("N").Substring(0, 6));
                    Directory.CreateDirectory(dataPath);
                }
                return dataPath;
            }
        }
        public static string temporaryCachePath { get { return persistentDataPath; } }
        public static string dataPathFolder { get { return persistentDataPath; } }
        /// <summary>
        /// Only sets a flag here, while Unity quits the player.
        /// </summary>
        public static void Quit() { quitRequested = true; }
        /// <summary>
        /// Only logs the link here instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { prefs.Remove(key); }
        public static void DeleteAll() { prefs.Clear(); }
        /// <summary>
        /// Values live only in memory in this stub, so nothing is written, unlike Unity, which
        /// stores them on disk.
        /// </summary>
        public static void Save() { }
    }

    public class ResourceRequest : AsyncOperation { public Object asset; }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();

        /// <summary>The host registers an asset; a GameObject becomes a prefab (out of the scene, no lifecycle).</summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go)
            {
                go.transform.SetParentRaw(null);
                go.isAsset = true;
                Engine.objects.Remove(go);
                foreach (Transform child in go.transform.children.ToList()) child.SetParentRaw(go.transform);
                go.activeSelfField = true;
            }
            registry[path] = asset;
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            if (registry.TryGetValue(path, out var o))
            {
                if (type.IsInstanceOfType(o)) return o;
                if (o is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
                return null;
            }
            // For a path never registered, this stub builds a blank asset of the asked type, named
            // after the last path part, unless the type is a component, GameObject or Object;
            // Unity gives null for any missing path.
            if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject) || type == typeof(Object)) return null;
            var blank = (Object)Activator.CreateInstance(type, true);
            blank.name = path.Split('/').Last();
            return blank;
        }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string prefix = path.TrimEnd('/') + "/";
            return registry.Where(p => p.Key.StartsWith(prefix) || p.Key == path).Select(p => p.Value).OfType<T>().ToArray();
        }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            var r = new ResourceRequest { asset = Load<T>(path) };
            r.Complete();
            return r;
        }
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
        public static void UnloadAsset(Object o) { }
    }

    public enum KeyCode { None, Space, Return, Escape, Backspace, LeftArrow, RightArrow, UpArrow, DownArrow, A, D, S, W, Mouse0, Mouse1 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch { public Vector2 position, deltaPosition; public TouchPhase phase; public int fingerId; }

    public static class Input
    {
        /// <summary>Set by the host.</summary>
        public static Vector3 mousePosition;
        static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        public static readonly List<Touch> touches = new List<Touch>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool multiTouchEnabled;

        /// <summary>The host presses or releases a mouse button at a position; the down/up flags last one frame.</summary>
        public static void SetMouse(Vector3 position, int button, bool pressed)
        {
            mousePosition = position;
            if (pressed && !held[button]) down[button] = true;
            if (!pressed && held[button]) up[button] = true;
            held[button] = pressed;
        }
        public static void SetKey(KeyCode key, bool pressed) { if (pressed) { keys.Add(key); keysDown.Add(key); } else keys.Remove(key); }
        internal static void EndFrame() { Array.Clear(down, 0, 3); Array.Clear(up, 0, 3); keysDown.Clear(); }
        internal static void ResetAll() { EndFrame(); Array.Clear(held, 0, 3); keys.Clear(); touches.Clear(); axes.Clear(); mousePosition = Vector3.zero; }

        public static bool GetMouseButton(int b) { return held[b]; }
        public static bool GetMouseButtonDown(int b) { return down[b]; }
        public static bool GetMouseButtonUp(int b) { return up[b]; }
        public static bool GetKey(KeyCode k) { return keys.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return keysDown.Contains(k); }
        /// <summary>
        /// Always false in this stub, unlike Unity, which gives true in the frame a key is
        /// released.
        /// </summary>
        public static bool GetKeyUp(KeyCode k) { return false; }
        public static bool GetButtonDown(string name) { return false; }
        public static float GetAxis(string name) { return axes.TryGetValue(name, out var v) ? v : 0f; }
        public static float GetAxisRaw(string name) { return GetAxis(name); }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int i) { return touches[i]; }
        public static bool anyKeyDown { get { return keysDown.Count > 0 || down.Any(d => d); } }
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
        public static float dpi = 96;
        public static bool fullScreen;
        public static int sleepTimeout;
        public static ScreenOrientation orientation;
    }
    public struct Cache { }
    public enum ScreenOrientation { Portrait, LandscapeLeft, LandscapeRight, AutoRotation }
    public static class SleepTimeout { public const int NeverSleep = -1; }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
        /// <summary>
        /// Always true here, even for a scene that Unity would report as not loaded.
        /// </summary>
        public bool isLoaded { get { return true; } }
        public GameObject[] GetRootGameObjects() { return Engine.objects.Where(g => g.transform.parent == null).ToArray(); }
    }
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        internal static Scene active = new Scene { buildIndex = -1, name = "" };
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() { return active; }
        public static int sceneCountInBuildSettings { get { return Engine.scenes.Count; } }

        static int IndexOf(string name)
        {
            foreach (var s in Engine.scenes) if (s.Value.name == name) return s.Key;
            throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
        }
        public static void LoadScene(int index) { LoadScene(index, LoadSceneMode.Single); }
        public static void LoadScene(string name) { LoadScene(IndexOf(name), LoadSceneMode.Single); }
        /// <summary>
        /// The mode is ignored, so every load replaces the scene as Single does, unlike Unity's
        /// Additive, which keeps the loaded scenes.
        /// </summary>
        public static void LoadScene(int index, LoadSceneMode mode) { Engine.pendingScene = (index, null); }
        public static AsyncOperation LoadSceneAsync(int index) { var op = new AsyncOperation(); Engine.pendingScene = (index, op); return op; }
        public static AsyncOperation LoadSceneAsync(string name) { return LoadSceneAsync(IndexOf(name)); }
        public static AsyncOperation LoadSceneAsync(int index, LoadSceneMode mode) { return LoadSceneAsync(index); }
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode) { return LoadSceneAsync(name); }
        /// <summary>
        /// Unloads nothing and ignores the scene asked for in this stub, unlike Unity.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(int index) { var op = new AsyncOperation(); op.Complete(); return op; }
        public static AsyncOperation UnloadSceneAsync(string name) { return UnloadSceneAsync(0); }

        /// <summary>Destroys the scene's objects (DontDestroyOnLoad kept) and runs the host's builder.</summary>
        internal static void DoLoad(int index)
        {
            if (!Engine.scenes.TryGetValue(index, out var scene)) throw new ArgumentException("Scene " + index + " has no builder");
            foreach (var go in Engine.objects.Where(g => g.transform.parent == null && !g.keep).ToList()) Engine.DestroyNow(go);
            active = new Scene { buildIndex = index, name = scene.name };
            Time.timeSinceLevelLoad = 0;
            scene.build();
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}
