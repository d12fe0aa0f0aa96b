// Stand-in for the Unity engine: Application, Time, Debug, Screen, PlayerPrefs, SystemInfo, level loading and the PlayerLoop hooks.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public sealed class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static LogCallback s_logHandler;
        internal static string s_dataPath = Path.GetFullPath("data");
        internal static string s_persistentDataPath = Path.GetFullPath("persistent");
        internal static bool s_quit;
        internal static string s_loadedLevelName = "";

        public static string dataPath { get { return s_dataPath; } }
        public static string persistentDataPath { get { return s_persistentDataPath; } }
        public static string streamingAssetsPath { get { return Path.Combine(s_dataPath, "StreamingAssets"); } }

        /// <summary>The editor unless the player runs as a device (PlayerLoop.Platform): the start path then takes its SDK branch.</summary>
        public static bool isEditor { get { return PlayerLoop.Platform == RuntimePlatform.WindowsEditor || PlayerLoop.Platform == RuntimePlatform.OSXEditor; } }
        public static bool isPlaying { get { return true; } }
        public static RuntimePlatform platform { get { return PlayerLoop.Platform; } }

        public static int targetFrameRate { get; set; } = -1;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }


        /// <summary>Asks the player to stop after this frame.</summary>
        public static void Quit() { s_quit = true; }

        /// <summary>Unity 4: one handler receives every log message (a new one replaces the old).</summary>
        public static void RegisterLogCallback(LogCallback handler) { s_logHandler = handler; }

        /// <summary>At the end of this frame: destroys the scene's objects (except DontDestroyOnLoad ones) and loads the level.</summary>
        public static void LoadLevel(string name) { Levels.Request(name, false); }
        public static void LoadLevelAdditive(string name) { Levels.Request(name, true); }
        public static AsyncOperation LoadLevelAsync(string levelName) { return Levels.Request(levelName, false); }

        // Nothing is drawn, so the picture saved is a blank 1x1 PNG; a relative name is under persistentDataPath, as on a device.
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.Combine(s_persistentDataPath, filename);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGP4DwQACfsD/fteaysAAAAASUVORK5CYII="));
        }

    }

    public sealed class Time
    {
        static readonly Stopwatch s_clock = Stopwatch.StartNew();
        static float s_time, s_deltaTime, s_unscaledDeltaTime, s_smoothDeltaTime;
        static int s_frameCount;
        static float s_timeScale = 1f;

        public static float time { get { return s_time; } }
        public static float deltaTime { get { return s_deltaTime; } }
        public static float unscaledDeltaTime { get { return s_unscaledDeltaTime; } }
        public static float smoothDeltaTime { get { return s_smoothDeltaTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.333333343f;
        public static int frameCount { get { return s_frameCount; } }
        public static float realtimeSinceStartup { get { return (float)s_clock.Elapsed.TotalSeconds; } }

        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = Math.Max(0f, value); }
        }

        internal static void Advance(float dt)
        {
            if (dt > maximumDeltaTime) dt = maximumDeltaTime;
            if (dt < 0f) dt = 0f;
            s_frameCount++;
            s_unscaledDeltaTime = dt;
            s_deltaTime = dt * s_timeScale;
            s_time += s_deltaTime;
            s_smoothDeltaTime = s_frameCount == 1 ? s_deltaTime : s_smoothDeltaTime + (s_deltaTime - s_smoothDeltaTime) * 0.2f;
        }
    }

    public sealed class Debug
    {
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message) { Write(LogType.Log, message, null); }
        public static void Log(object message, Object context) { Write(LogType.Log, message, null); }
        public static void LogWarning(object message) { Write(LogType.Warning, message, null); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message, null); }
        public static void LogError(object message) { Write(LogType.Error, message, null); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message, null); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }


        [ThreadStatic] static bool t_inHandler;

        static void Write(LogType type, object message, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            PlayerLoop.WriteLog(type, text, stackTrace);
            Application.LogCallback handler = Application.s_logHandler;
            if (handler == null || t_inHandler) return;
            t_inHandler = true;
            try
            {
                handler(text, stackTrace ?? "", type);
            }
            catch (Exception e)
            {
                PlayerLoop.WriteLog(LogType.Exception, "in log callback: " + e, null);
            }
            finally
            {
                t_inHandler = false;
            }
        }
    }

    public sealed class Screen
    {
        internal static int s_width = 960, s_height = 640;

        public static int width { get { return s_width; } }
        public static int height { get { return s_height; } }
        public static float dpi { get; internal set; } = 160f;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_width = width;
            s_height = height;
        }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    /// <summary>Kept in the file PlayerPrefs.txt of the persistent folder, written on every change.</summary>
    public sealed class PlayerPrefs
    {
        static Dictionary<string, object> s_values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_values == null) s_values = Read();
                return s_values;
            }
        }

        internal static void Reload() { s_values = null; }

        // one entry a line: type letter (i, f, s), tab, key, tab, value; \ \t \n escaped
        static Dictionary<string, object> Read()
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return values;
            foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]);
                string value = Unescape(parts[2]);
                switch (parts[0])
                {
                    case "i":
                        int i;
                        if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) values[key] = i;
                        break;
                    case "f":
                        float f;
                        if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) values[key] = f;
                        break;
                    case "s":
                        values[key] = value;
                        break;
                }
            }
            return values;
        }

        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string value = pair.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else sb.Append(c);
            }
            return sb.ToString();
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
    }

    public sealed class SystemInfo
    {
        public static string deviceModel { get { return "Stand-in player"; } }
        public static string operatingSystem { get { return Environment.OSVersion.VersionString; } }
        public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); } }
        public static string graphicsDeviceName { get { return "Null Device"; } }
        public static string graphicsDeviceVersion { get { return "NULL 1.0 [nothing is drawn]"; } }

        /// <summary>Installed memory in megabytes.</summary>
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }

        /// <summary>Stable for one machine and persistent folder.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = System.Security.Cryptography.SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + Application.persistentDataPath));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    /// <summary>Application.LoadLevel and friends: the swap happens at the end of the frame.</summary>
    internal static class Levels
    {
        sealed class Pending
        {
            public string name;
            public bool additive;
            public AsyncOperation operation;
        }

        static readonly List<Pending> s_pending = new List<Pending>();

        internal static AsyncOperation Request(string name, bool additive)
        {
            Pending p = new Pending { name = name, additive = additive, operation = new AsyncOperation() };
            s_pending.Add(p);
            if (!Engine.s_inFrame) ProcessPending();
            return p.operation;
        }

        internal static void ProcessPending()
        {
            while (s_pending.Count > 0)
            {
                Pending p = s_pending[0];
                s_pending.RemoveAt(0);
                if (!p.additive) Engine.ClearScene();
                bool found = Assets.InstantiateScene(p.name);
                if (!found) PlayerLoop.NoteMissing("level " + p.name);
                if (!p.additive) Application.s_loadedLevelName = p.name;
                p.operation.Complete();
            }
        }
    }

    /// <summary>The hooks the player stand-in uses: settings, one frame, quit, and a printout of the scene.</summary>
    public static class PlayerLoop
    {
        static readonly List<string> s_missing = new List<string>();
        static readonly HashSet<string> s_missingSet = new HashSet<string>();

        /// <summary>Print Debug.Log messages (warnings and errors are always printed).</summary>
        public static bool PrintLogs { get; set; } = true;

        /// <summary>Call OnGUI of the behaviours each frame (nothing is drawn; GUI calls return their defaults).</summary>
        public static bool CallOnGUI { get; set; }

        /// <summary>The platform the player runs as (Application.platform): the editor, or a device such as Android.</summary>
        public static RuntimePlatform Platform { get; set; } = RuntimePlatform.WindowsEditor;

        /// <summary>Where Resources, Scenes and StreamingAssets are read from.</summary>
        public static string DataFolder { get { return Application.s_dataPath; } }

        public static void Configure(string dataFolder, string persistentFolder, int screenWidth, int screenHeight)
        {
            Application.s_dataPath = Path.GetFullPath(dataFolder);
            Application.s_persistentDataPath = Path.GetFullPath(persistentFolder);
            Directory.CreateDirectory(Application.s_persistentDataPath);
            Screen.s_width = screenWidth;
            Screen.s_height = screenHeight;
            PlayerPrefs.Reload();
        }

        /// <summary>Runs one frame of deltaTime seconds.</summary>
        public static void RunFrame(float deltaTime) { Engine.RunFrame(deltaTime); }

        public static bool QuitRequested { get { return Application.s_quit; } }

        /// <summary>An empty scene: destroys every object, DontDestroyOnLoad ones too (for tests that run one after another).</summary>
        public static void ClearScene() { Engine.Clear(); }

        /// <summary>OnApplicationQuit to every behaviour, and PlayerPrefs to disk.</summary>
        public static void Shutdown()
        {
            Engine.ApplicationQuit();
            PlayerPrefs.Save();
        }

        /// <summary>Assets, bundles and levels that were asked for and are not in the data folder.</summary>
        public static IList<string> MissingAssets { get { return s_missing.AsReadOnly(); } }

        internal static void NoteMissing(string what)
        {
            if (s_missingSet.Add(what)) s_missing.Add(what);
        }

        internal static void WriteLog(LogType type, string text, string stackTrace)
        {
            if (type == LogType.Log)
            {
                if (PrintLogs) Console.Out.WriteLine(text);
                return;
            }
            string label = type == LogType.Warning ? "warning" : type == LogType.Exception ? "exception" : "error";
            Console.Error.WriteLine("[" + label + "] " + text);
            if (type == LogType.Exception && !string.IsNullOrEmpty(stackTrace)) Console.Error.WriteLine(stackTrace);
        }

        /// <summary>The scene as an indented tree: objects (inactive ones marked), components, and any component's "text".</summary>
        public static string DumpScene()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("level '").Append(Application.s_loadedLevelName).Append("', frame ").Append(Time.frameCount)
              .Append(", time ").Append(Time.time.ToString("F2", CultureInfo.InvariantCulture)).Append('\n');
            foreach (GameObject root in Engine.RootObjects()) Dump(root, 0, sb);
            return sb.ToString();
        }

        static void Dump(GameObject go, int depth, StringBuilder sb)
        {
            sb.Append(' ', depth * 2).Append(go.name);
            if (!go.activeSelf) sb.Append(" (inactive)");
            sb.Append(" [");
            bool first = true;
            foreach (Component c in go.m_components)
            {
                if (c.m_destroyed || c is Transform) continue;
                if (!first) sb.Append(", ");
                first = false;
                sb.Append(c.GetType().Name);
                if (c is Behaviour b && !b.enabled) sb.Append(" (disabled)");
            }
            sb.Append(']');
            foreach (Component c in go.m_components)
            {
                string text = TextOf(c);
                if (!string.IsNullOrEmpty(text)) sb.Append(" \"").Append(text.Replace("\n", "\\n")).Append('"');
            }
            sb.Append('\n');
            foreach (Transform child in go.transform.m_children) Dump(child.gameObject, depth + 1, sb);
        }

        static string TextOf(Component c)
        {
            if (c.m_destroyed || c is Transform) return null;
            try
            {
                System.Reflection.PropertyInfo p = c.GetType().GetProperty("text", typeof(string));
                if (p != null && p.GetIndexParameters().Length == 0 && p.CanRead) return (string)p.GetValue(c);
            }
            catch (Exception)
            {
            }
            return null;
        }
    }
}
