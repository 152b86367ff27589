// Stand-in for Unity's Application, Time, Screen, Cursor, Debug, PlayerPrefs, Resources, SceneManager and AsyncOperation: own code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using StandIn;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, LinuxPlayer = 13, IPhonePlayer = 8, Android = 11, WindowsEditor = 7 }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian,
        Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish,
        Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        /// <summary>Set by the host's --mobile option.</summary>
        public static bool isMobilePlatform => Settings.Mobile;
        public static bool isEditor => false;
        /// <summary>
        /// A fixed choice of Android or LinuxPlayer, set by the host's mobile setting, unlike
        /// Unity, which reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform => Settings.Mobile ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage => Settings.Language;
        public static string loadedLevelName => Engine.ActiveScene;
        public static string persistentDataPath
        {
            get
            {
                string dir = Settings.DataDir ?? Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = "savedata";
                dir = Path.GetFullPath(dir);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        public static void Quit()
        {
            PlayerPrefs.Save();
            Engine.QuitRequested = true;
        }
        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
        public static AsyncOperation LoadLevelAsync(string name) => SceneManagement.SceneManager.LoadSceneAsync(name);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup => unscaledTime;
        internal static float levelLoadTime;
        public static float timeSinceLevelLoad => time - levelLoadTime;
        static float scale = 1f;
        public static float timeScale
        {
            get => scale;
            set
            {
                if (value < 0) throw new ArgumentException("Time.timeScale is out of range.");
                scale = value;
            }
        }

        internal static void ResetClock()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = levelLoadTime = 0;
            frameCount = 0;
            scale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }
    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    public static class Screen
    {
        public static int width => Settings.ScreenWidth;
        public static int height => Settings.ScreenHeight;
        /// <summary>
        /// Fixed at 326 on mobile and 96 otherwise, unlike Unity, which reports the device's own
        /// dpi.
        /// </summary>
        public static float dpi => Settings.Mobile ? 326f : 96f;
        public static bool fullScreen { get; set; } = true;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.AutoRotation;
        /// <summary>
        /// A fixed list of three modes, unlike Unity, which lists the resolutions the display
        /// supports.
        /// </summary>
        public static Resolution[] resolutions => new[]
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
        };
        public static void SetResolution(int w, int h, bool full)
        {
            Settings.ScreenWidth = w;
            Settings.ScreenHeight = h;
            fullScreen = full;
        }
        /// <summary>
        /// The refresh rate is ignored in this stub.
        /// </summary>
        public static void SetResolution(int w, int h, bool full, int refreshRate) => SetResolution(w, h, full);
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Log.WriteLine(message);
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Engine.Log.WriteLine("WARNING: " + message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message)
        {
            Engine.Log.WriteLine("ERROR: " + message);
        }
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception e)
        {
            Engine.Log.WriteLine("EXCEPTION: " + e);
        }
        /// <summary>
        /// Break, DebugBreak and DrawLine do nothing in this stub; in Unity they pause the editor,
        /// break into a native debugger and draw a line in the Scene view.
        /// </summary>
        public static void Break() { }
        public static void DebugBreak() { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    /// <summary>Kept in one file, playerprefs.txt, in the save folder.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");
        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int i = line.IndexOf('=');
                        if (i > 0) values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
                    }
                return values;
            }
        }
        internal static void Unload() => values = null;

        public static void SetInt(string key, int value) => Values[key] = "i" + value.ToString(CultureInfo.InvariantCulture);
        public static void Save()
        {
            if (values == null) return;
            var lines = new List<string>();
            foreach (var kv in values) lines.Add(Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value));
            File.WriteAllLines(FilePath, lines);
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        internal static void Clear() { registry.Clear(); placeholders.Clear(); }
        internal static void Register(string path, Object asset) => registry[path] = asset;

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        /// <summary>A registered prefab or asset; an unregistered Sprite, AudioClip, Texture or Material is a blank placeholder of that name.</summary>
        public static Object Load(string path, Type type)
        {
            if (registry.TryGetValue(path, out Object asset) && asset)
            {
                if (type.IsInstanceOfType(asset)) return asset;
                if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
                return null;
            }
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                // Files shipped under a Resources folder beside the program, as Unity's Resources folders.
                foreach (string ext in new[] { ".json", ".txt", ".bytes" })
                {
                    string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                    if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                }
            }
            // An unregistered Sprite, AudioClip, Texture, Texture2D or Material gets a blank
            // placeholder, kept per type and path, unlike Unity, which returns null for a missing
            // asset.
            if (!Placeholder.Makes(type)) return null;
            string key = type.Name + ":" + path;
            if (!placeholders.TryGetValue(key, out Object p) || !p)
                placeholders[key] = p = Placeholder.Make(type, Path.GetFileName(path));
            return p;
        }
        /// <summary>
        /// Unloads nothing here and returns an operation that is already done.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => AsyncOperation.Done();
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        internal float progressValue;
        bool done;
        public bool isDone => done;
        public float progress => done ? 1f : progressValue;
        public bool allowSceneActivation { get; set; } = true;
        internal void Finish()
        {
            done = true;
        }
        internal static AsyncOperation Done()
        {
            var op = new AsyncOperation();
            op.done = true;
            return op;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public bool IsValid() => !string.IsNullOrEmpty(name);
    }
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.ActiveScene };
        public static void LoadScene(string name) => LoadScene(name, LoadSceneMode.Single);
        /// <summary>
        /// The mode is ignored here; in Unity, Additive keeps the scenes already loaded.
        /// </summary>
        public static void LoadScene(string name, LoadSceneMode mode) => Engine.RequestScene(name);
        public static AsyncOperation LoadSceneAsync(string name) => LoadSceneAsync(name, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
        {
            var op = new AsyncOperation { sceneName = name };
            if (Engine.HasScene(name)) Engine.pendingOperation = op;
            else Engine.RequestScene(name);
            return op;
        }
    }
}
