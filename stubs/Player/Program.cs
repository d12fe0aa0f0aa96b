// Stand-in for the Unity player: sets the engine's paths and screen, opens the first scene and runs frames.
using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;

namespace Player
{
    internal static class Program
    {
        const string Usage =
@"usage: dotnet run --project stubs/Player -- [options]
  --frames N          stop after N frames (default: run until Application.Quit)
  --fps N             frames a second (default 30)
  --fast              do not wait between frames: each frame is 1/fps seconds of game time
  --data DIR          the data folder (default: data/ at the repo root)
  --persistent DIR    the persistent folder, created if missing (default: persistent/ at the repo root)
  --screen WxH        the screen size (default 960x640)
  --pref T:KEY=VALUE  set a PlayerPrefs entry before the start; T is i (int), f (float) or s (string)
  --ongui             call OnGUI each frame (nothing is drawn)
  --quiet             do not print Debug.Log messages (warnings and errors still go to stderr)
  --dump              at the end, print the scene, the open windows and what was missing from the data folder
  --input FILE        run the commands of FILE (- for standard input) between frames, one a line: frames N,
                      wait NAME [N], click PATH, press PATH, type PATH TEXT, dump, quit (see stubs/Player/README.md)
  --urls URL          point the game's urls settings at URL (replacing what is there); an http URL's server
                      also gives the update's version reply (its /version)
  --device android    run as an Android device: not the editor, with the platform SDK stand-in
  --sdk-state N       the SDK's state (default 3, init ok; 17-20 the QQ/WeChat login page, others SDK login)
  --sdk-uid UID       the uid of the session the SDK's login gives (default 10001)
  --sdk-login-desc T  the SDK answers a platform login with the text T (a failed login)
  --sdk-free-space N  the free storage in MB the SDK reports (default 4096)
  --sdk-friends IDS   the platform friends (ids, comma-separated) the SDK's social info lists (default none)";

        static int Main(string[] args)
        {
            int frames = -1;
            int fps = 30;
            bool fast = false, dump = false;
            string root = RepoRoot();
            string data = Path.Combine(root, "data");
            string persistent = Path.Combine(root, "persistent");
            int width = 960, height = 640;
            System.Collections.Generic.List<string> prefs = new System.Collections.Generic.List<string>();
            string input = null, urls = null;
            try
            {
                for (int i = 0; i < args.Length; i++)
                {
                    switch (args[i])
                    {
                        case "--frames": frames = int.Parse(args[++i], CultureInfo.InvariantCulture); break;
                        case "--fps": fps = Math.Max(1, int.Parse(args[++i], CultureInfo.InvariantCulture)); break;
                        case "--fast": fast = true; break;
                        case "--data": data = args[++i]; break;
                        case "--persistent": persistent = args[++i]; break;
                        case "--screen":
                            string[] wh = args[++i].Split('x', 'X');
                            width = int.Parse(wh[0], CultureInfo.InvariantCulture);
                            height = int.Parse(wh[1], CultureInfo.InvariantCulture);
                            break;
                        case "--pref": prefs.Add(args[++i]); break;
                        case "--ongui": PlayerLoop.CallOnGUI = true; break;
                        case "--quiet": PlayerLoop.PrintLogs = false; break;
                        case "--dump": dump = true; break;
                        case "--input": input = args[++i]; break;
                        case "--urls": urls = args[++i]; break;
                        case "--device":
                            if (args[++i] != "android") throw new ArgumentException("unknown device " + args[i]);
                            PlayerLoop.Platform = RuntimePlatform.Android;
                            break;
                        case "--sdk-state": Sdk.PlatformAgent.State = int.Parse(args[++i], CultureInfo.InvariantCulture); break;
                        case "--sdk-uid": Sdk.PlatformAgent.Uid = args[++i]; break;
                        case "--sdk-login-desc": Sdk.PlatformAgent.LoginDesc = args[++i]; break;
                        case "--sdk-free-space": Sdk.PlatformAgent.FreeSpace = int.Parse(args[++i], CultureInfo.InvariantCulture); break;
                        case "--sdk-friends": Sdk.PlatformAgent.Friends.AddRange(args[++i].Split(',')); break;
                        case "-h":
                        case "--help": Console.WriteLine(Usage); return 0;
                        default: throw new ArgumentException("unknown option " + args[i]);
                    }
                }
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                Console.Error.WriteLine(e is IndexOutOfRangeException ? "an option lacks its value" : e.Message);
                Console.Error.WriteLine(Usage);
                return 2;
            }

            PlayerLoop.Configure(data, persistent, width, height);
            if (PlayerLoop.Platform == RuntimePlatform.Android) Sdk.PlatformAgent.Install();
            // The update address is the version reply of the server that serves the urls (its /version).
            if (urls != null && urls.StartsWith("http", StringComparison.Ordinal)) Sdk.PlatformAgent.VersionUrl = new Uri(new Uri(urls), "version").AbsoluteUri;
            InstallBuiltins(data, persistent);
            PointUrlsHere(data, persistent, urls);
            foreach (string pref in prefs)
                if (!SetPref(pref)) { Console.Error.WriteLine("bad --pref " + pref + " (want T:KEY=VALUE, T one of i f s)"); return 2; }

            Type bootstrap = FindBootstrap();
            if (bootstrap == null)
            {
                Console.Error.WriteLine("x.Game.Bootstrap is not in the Game build (Game.csproj leaves src/x/Game/Bootstrap.cs out): nothing to start.");
                return 1;
            }

            TextReader lines;
            try
            {
                lines = input == null ? null : input == "-" ? Console.In : new StreamReader(input);
            }
            catch (IOException e)
            {
                Console.Error.WriteLine("cannot read --input " + input + ": " + e.Message);
                return 2;
            }

            OpenFirstScene(bootstrap);
            int exit = -1;
            Frames pacer = new Frames(fps, fast);
            PlayerInput.RunFrame = pacer.Run;
            if (lines != null)
            {
                try
                {
                    exit = PlayerInput.Run(lines);
                }
                catch (Exception e) when (e is InvalidOperationException || e is FormatException || e is OverflowException)
                {
                    Console.Error.WriteLine("input: " + e.Message);
                    exit = 4;
                }
                lines.Dispose();
            }
            // After the input (or without one) the run goes on until --frames, unless a line ended it.
            if (exit < 0)
            {
                exit = 0;
                while ((frames < 0 || pacer.Count < frames) && !PlayerLoop.QuitRequested) pacer.Run();
            }
            PlayerLoop.Shutdown();
            Console.Out.Flush();
            if (dump) Dump(pacer.Count);
            return exit;
        }

        /// <summary>The repository root: the nearest folder above the program that holds Game.csproj, else the current folder.</summary>
        static string RepoRoot()
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                    if (File.Exists(Path.Combine(d.FullName, "Game.csproj"))) return d.FullName;
            return Directory.GetCurrentDirectory();
        }

        /// <summary>
        /// Packs the data folder into the app's built-in archive, <data>/StreamingAssets/bundles.rar, which the
        /// game's ExtractBuiltins extracts through x_native on a first boot. An archive newer than the persistent
        /// bundles is a new install: the record of an earlier extraction (xml/LocalBundlesOk) is cleared, so the
        /// boot extracts it again.
        /// </summary>
        internal static void InstallBuiltins(string data, string persistent)
        {
            string archive = DataPack.PackBuiltin(data);
            string bundles = Path.Combine(persistent, "bundles");
            if (!Directory.Exists(bundles) || File.GetLastWriteTimeUtc(archive) > Directory.GetLastWriteTimeUtc(bundles))
                PlayerPrefs.SetInt("xml/LocalBundlesOk", 0);
        }

        /// <summary>
        /// Points the "urls" settings that the game reads (<persistent>/urls for Bootstrap's notice request,
        /// urls.txt for the server list) at the reply in the data folder, <data>/urls.yaml, by its file:// address,
        /// so a run never calls the fixed addresses written in the code. A setting already there is kept, unless
        /// --urls gives the address.
        /// </summary>
        static void PointUrlsHere(string data, string persistent, string url)
        {
            string reply = Path.GetFullPath(Path.Combine(data, "urls.yaml"));
            foreach (string setting in new[] { "urls", "urls.txt" })
                if (url != null || (File.Exists(reply) && !File.Exists(Path.Combine(persistent, setting))))
                    File.WriteAllText(Path.Combine(persistent, setting), url ?? new Uri(reply).AbsoluteUri);
        }

        static bool SetPref(string pref)
        {
            int colon = pref.IndexOf(':'), eq = pref.IndexOf('=');
            if (colon != 1 || eq < 0) return false;
            string key = pref.Substring(2, eq - 2), value = pref.Substring(eq + 1);
            switch (pref[0])
            {
                case 'i': PlayerPrefs.SetInt(key, int.Parse(value, CultureInfo.InvariantCulture)); return true;
                case 'f': PlayerPrefs.SetFloat(key, float.Parse(value, CultureInfo.InvariantCulture)); return true;
                case 's': PlayerPrefs.SetString(key, value); return true;
                default: return false;
            }
        }

        static Type FindBootstrap()
        {
            Assembly game;
            try
            {
                game = Assembly.Load("Game");
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("cannot load the Game assembly: " + e.Message);
                return null;
            }
            Type type = game.GetType("x.Game.Bootstrap", false);
            return type != null && typeof(MonoBehaviour).IsAssignableFrom(type) ? type : null;
        }

        /// <summary>
        /// data/Scenes/start.scene if there is one; else the engine's default new scene, a "Main Camera"
        /// (Camera, GUILayer, AudioListener, tagged MainCamera). Then the GameObject "bootstrap" with x.Game.Bootstrap.
        /// </summary>
        static void OpenFirstScene(Type bootstrap)
        {
            string start = Path.Combine(PlayerLoop.DataFolder, "Scenes", "start.scene");
            if (File.Exists(start))
            {
                Application.LoadLevel("start");
            }
            else
            {
                GameObject camera = new GameObject("Main Camera", typeof(Camera), typeof(GUILayer), typeof(AudioListener));
                camera.tag = "MainCamera";
                camera.transform.position = new Vector3(0f, 1f, -10f);
            }
            GameObject go = new GameObject("bootstrap");
            go.AddComponent(bootstrap);
        }

        /// <summary>Runs frames paced in real time at fps (or back to back with fast), counting them.</summary>
        sealed class Frames
        {
            readonly float step;
            readonly bool fast;
            readonly Stopwatch clock = Stopwatch.StartNew();
            double last;
            public int Count;

            public Frames(int fps, bool fast)
            {
                step = 1f / fps;
                this.fast = fast;
            }

            public void Run()
            {
                float dt = step;
                if (!fast)
                {
                    double target = last + step;
                    double now = clock.Elapsed.TotalSeconds;
                    if (now < target)
                    {
                        Thread.Sleep(TimeSpan.FromSeconds(target - now));
                        now = clock.Elapsed.TotalSeconds;
                    }
                    dt = (float)(now - last);
                    last = now;
                }
                PlayerLoop.RunFrame(dt);
                Count++;
            }
        }

        static void Dump(int frames)
        {
            Console.WriteLine("== scene after " + frames + " frames" + (PlayerLoop.QuitRequested ? " (Application.Quit)" : ""));
            Console.Write(PlayerLoop.DumpScene());
            Console.WriteLine("== windows");
            Console.Write(Windows());
            Console.WriteLine("== missing from the data folder");
            foreach (string missing in PlayerLoop.MissingAssets) Console.WriteLine(missing);
        }

        // The game's open windows: GameGlobals' GuiManager and its openPopups (read by reflection, by those names).
        static string Windows()
        {
            try
            {
                Assembly game = Assembly.Load("Game");
                Type globals = game.GetType("App.GameGlobals", false);
                object instance = globals == null ? null : StaticOfType(globals);
                object gui = instance == null ? null : FieldOfTypeNamed(instance, "GuiManager");
                if (gui == null) return "(no GuiManager yet)\n";
                FieldInfo popups = gui.GetType().GetField("openPopups", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                IDictionary open = popups == null ? null : popups.GetValue(gui) as IDictionary;
                if (open == null) return "(GuiManager has no openPopups)\n";
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                foreach (DictionaryEntry e in open) sb.Append(((Type)e.Key).FullName).Append('\n');
                return sb.Length == 0 ? "(none)\n" : sb.ToString();
            }
            catch (Exception e)
            {
                return "(cannot read the windows: " + e.Message + ")\n";
            }
        }

        static object StaticOfType(Type type)
        {
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (f.FieldType == type) return f.GetValue(null);
            return null;
        }

        static object FieldOfTypeNamed(object instance, string typeName)
        {
            foreach (FieldInfo f in instance.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (f.FieldType.Name == typeName) return f.GetValue(instance);
            return null;
        }
    }
}
