using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// The start as StartTests drives it (packed data folder, bundles recorded as extracted, opening viewed),
    /// run through the frame loop until the login window is open; then the test drives a job on the running
    /// program. Dispose clears the scene and the persistent folder. Use inside [Collection("engine")].
    /// </summary>
    internal sealed class GameBoot : IDisposable
    {
        public static readonly Assembly Game = typeof(x.Game.MonoBehavior.DependencyInfo).Assembly;
        private readonly string persistent;

        public GameBoot()
        {
            persistent = Path.Combine(Path.GetTempPath(), "boot-" + Guid.NewGuid().ToString("N"));
            PlayerLoop.ClearScene();
            PlayerLoop.Configure(Path.Combine(RepoRoot(), "data"), persistent, 960, 640);
            DataPack.Pack(PlayerLoop.DataFolder, persistent);
            using (AndroidJavaClass agent = new AndroidJavaClass("com.soltatra.platform.PlatformAgent"))
            {
                PlayerPrefs.SetInt("xml/LocalBundlesOk", 1);
                PlayerPrefs.SetString("xml/LocalBundlesVersion", agent.CallStatic<string>("getMetadata", "X_BUNDLE_VERSION"));
            }
            PlayerPrefs.SetInt("xml/opening_viewed", 2);
            new GameObject("Main Camera", typeof(Camera), typeof(GUILayer), typeof(AudioListener)).tag = "MainCamera";
            new GameObject("bootstrap").AddComponent(Game.GetType("x.Game.Bootstrap", true));
            if (!RunUntil(() => Open("Login.Screen.LoginScreen") != null, 600))
            {
                Dispose();
                throw new InvalidOperationException("the login window did not open within 600 frames");
            }
        }

        public static App.GameGlobals Globals { get { return App.GameGlobals.abht(); } }

        /// <summary>
        /// Runs frames until the condition holds, or until both the frame budget and 20 s of wall time are spent
        /// (the start waits on the engine's web request, which completes on a worker thread); true when it holds.
        /// </summary>
        public static bool RunUntil(Func<bool> done, int frames)
        {
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            for (int frame = 0; frame < frames || clock.Elapsed.TotalSeconds < 20; frame++)
            {
                if (done()) return true;
                if (frame >= frames) System.Threading.Thread.Sleep(1);
                PlayerLoop.RunFrame(1f / 30f);
            }
            return done();
        }

        /// <summary>The window of the named type among GuiManager's open popups, or null.</summary>
        public static object Open(string typeName)
        {
            if (Globals == null || Globals.GetGuiManager() == null) return null;
            FieldInfo field = typeof(apj.GuiManager).GetField("openPopups", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (DictionaryEntry open in (IDictionary)field.GetValue(Globals.GetGuiManager()))
                if (((Type)open.Key).FullName == typeName) return open.Value;
            return null;
        }

        /// <summary>Hands a server packet to NetManager as its socket does (NetManager.OnReceive).</summary>
        public static void Receive(int type, object body)
        {
            agd.GameMessage packet = new agd.GameMessage(type, body);
            typeof(App.Net.NetManager).GetMethod("OnReceive", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(Globals.GetNetManager(), new object[] { packet });
        }

        /// <summary>Calls a window's private click handler by name, as the NGUI binding does.</summary>
        public static void Click(object window, string handler, params object[] args)
        {
            MethodInfo method = window.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method.Invoke(window, method.GetParameters().Length == 0 ? null : (args.Length == 0 ? new object[method.GetParameters().Length] : args));
        }

        public void Dispose()
        {
            PlayerLoop.ClearScene();
            try { Directory.Delete(persistent, true); } catch (IOException) { }
        }

        static string RepoRoot()
        {
            for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                if (File.Exists(Path.Combine(d.FullName, "Game.csproj"))) return d.FullName;
            return Directory.GetCurrentDirectory();
        }
    }
}
