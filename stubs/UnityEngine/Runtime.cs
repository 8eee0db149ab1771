// Stand-in for the game engine (UnityEngine): time, input, log, application, screen, saved
// preferences, resources and scene loading, as the host program drives them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime = 0.02f;
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get { return time; } }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value; }
        }

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            unscaledTime += step;
            deltaTime = step * scale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = unscaledTime = deltaTime = unscaledDeltaTime = 0;
            frameCount = 0;
            scale = 1f;
        }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete, UpArrow, DownArrow, LeftArrow, RightArrow,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, Mouse0, Mouse1
    }

    public static class Input
    {
        static readonly HashSet<string> pending = new HashSet<string>();
        static readonly HashSet<string> current = new HashSet<string>();
        public static bool multiTouchEnabled = true;
        public static Vector3 mousePosition;
        /// <summary>
        /// Always 0, so no touches are ever reported, unlike Unity on a touch device.
        /// </summary>
        public static int touchCount { get { return 0; } }

        public static void HostKeyDown(KeyCode key) { pending.Add("keydown:" + key); }
        public static void HostMouseDown(int button) { pending.Add("mousedown:" + button); }
        public static void HostMouseUp(int button) { pending.Add("mouseup:" + button); }
        public static void HostButtonDown(string name) { pending.Add("buttondown:" + name); }
        public static void HostButtonUp(string name) { pending.Add("buttonup:" + name); }

        public static bool GetKeyDown(KeyCode key) { return current.Contains("keydown:" + key); }
        /// <summary>
        /// True only in the frame after the host queued the key, the same as GetKeyDown, whereas
        /// Unity keeps GetKey true for as long as the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) { return current.Contains("keydown:" + key); }
        /// <summary>
        /// Always false here; Unity returns true in the frame the key is released.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetMouseButtonDown(int button) { return current.Contains("mousedown:" + button); }
        public static bool GetMouseButtonUp(int button) { return current.Contains("mouseup:" + button); }
        /// <summary>
        /// True only in the frame of the press, like GetMouseButtonDown, unlike Unity, where it
        /// stays true while the button is held.
        /// </summary>
        public static bool GetMouseButton(int button) { return current.Contains("mousedown:" + button); }
        public static bool GetButtonDown(string name) { return current.Contains("buttondown:" + name); }
        public static bool GetButtonUp(string name) { return current.Contains("buttonup:" + name); }
        public static bool GetButton(string name) { return current.Contains("buttondown:" + name); }

        internal static void BeginFrame()
        {
            current.Clear();
            current.UnionWith(pending);
            pending.Clear();
        }

        internal static void EndFrame() { current.Clear(); }

        internal static void Reset()
        {
            pending.Clear();
            current.Clear();
            multiTouchEnabled = true;
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }
        public static bool Quiet = false;

        public static void Log(object message) { Write("Log", message); }
        public static void Log(object message, Object context) { Write("Log", message); }
        public static void LogWarning(object message) { Write("Warning", message); }
        public static void LogError(object message) { Write("Error", message); }
        public static void LogError(object message, Object context) { Write("Error", message); }
        public static void LogException(Exception e) { Write("Exception", e); }

        static void Write(string kind, object message)
        {
            if (!Quiet)
            {
                Console.Error.WriteLine("[" + kind + "] " + message);
            }
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum RuntimePlatform { Android, IPhonePlayer, LinuxPlayer }

    public static class Application
    {
        public static NetworkReachability HostReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static readonly List<string> OpenedUrls = new List<string>();
        public static string persistentDataPath { get; private set; } = Path.Combine(Path.GetTempPath(), "game-data");
        public static NetworkReachability internetReachability { get { return HostReachability; } }
        /// <summary>
        /// Fixed to Android whatever system runs the code.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string version { get { return "1.0"; } }
        public static bool isEditor { get { return false; } }
        public static int targetFrameRate = 30;

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
            OpenedUrls.Add(url);
        }

        /// <summary>
        /// Only logs, whereas Unity closes the running player.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); }

        internal static void Reset(string dataPath)
        {
            HostReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            OpenedUrls.Clear();
            persistentDataPath = dataPath ?? Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "game-data");
            Directory.CreateDirectory(persistentDataPath);
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        public static bool fullScreen = true;
        public static int sleepTimeout;

        public static void SetResolution(int w, int h, bool full)
        {
            width = w;
            height = h;
            fullScreen = full;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// A random identifier made once and kept in a file under persistentDataPath, so it changes
        /// when that folder is cleared; Unity reads its value from the device.
        /// </summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "device-id");
                if (!File.Exists(path))
                {
                    File.WriteAllText(path, Guid.NewGuid().ToString("N"));
                }
                return File.ReadAllText(path);
            }
        }

        public static string deviceModel { get { return "stand-in device"; } }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        internal static void Load()
        {
            values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
        }

        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(values)); }

        /// <summary>
        /// Each Set writes the whole file at once, whereas Unity keeps changes in memory until Save
        /// or application quit.
        /// </summary>
        static void Put(string key, object value)
        {
            values[key] = JsonSerializer.SerializeToElement(value);
            Save();
        }

        public static void SetInt(string key, int value) { Put(key, value); }
        public static void SetFloat(string key, float value) { Put(key, (double)value); }
        public static void SetString(string key, string value) { Put(key, value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? (float)e.GetDouble() : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            values.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }
    }

    public static class Resources
    {
        public static string RootPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type type)
        {
            string key = RootPath + "|" + path + "|" + type.Name;
            if (cache.TryGetValue(key, out Object cached))
            {
                return cached;
            }
            string dir = Path.Combine(RootPath, Path.GetDirectoryName(path) ?? string.Empty);
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) : null;
            if (file == null)
            {
                return null;
            }
            byte[] data = File.ReadAllBytes(file);
            string ext = Path.GetExtension(file).ToLowerInvariant();
            Object asset;
            if (ext == ".png" || ext == ".jpg")
            {
                Texture2D tex = new Texture2D(2, 2);
                tex.LoadImage(data);
                tex.name = Path.GetFileName(path);
                asset = tex;
                if (type == typeof(Sprite))
                {
                    asset = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                    asset.name = tex.name;
                }
            }
            else
            {
                asset = new TextAsset(data) { name = Path.GetFileName(path) };
            }
            if (!type.IsInstanceOfType(asset))
            {
                return null;
            }
            cache[key] = asset;
            return asset;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; } = true;
        public float progress { get { return isDone ? 1f : 0f; } }
        public bool allowSceneActivation = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Host.LoadScene(sceneName); }

        /// <summary>
        /// Only logs an error and loads nothing, unlike Unity, which loads the scene at that build
        /// index.
        /// </summary>
        public static void LoadScene(int index) { Debug.LogError("Scenes are loaded by name here"); }

        /// <summary>
        /// Loads the scene at once and returns an operation that is already done, so
        /// allowSceneActivation has no effect; Unity loads in the background.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Host.LoadScene(sceneName);
            return new AsyncOperation();
        }

        public static Scene GetActiveScene() { return new Scene { name = Host.activeScene }; }
    }
}
