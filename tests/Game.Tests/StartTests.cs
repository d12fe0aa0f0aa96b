using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("engine")]
    public class StartTests
    {
        // Issue 9: the start as the player runs it (data folder packed into a fresh persistent folder whose
        // bundles are recorded as extracted and whose opening was viewed), driven through the frame loop
        // until GuiManager lists the login window among its open popups.
        [Fact]
        public void StartOpensTheLoginWindow()
        {
            Assembly game = typeof(x.Game.MonoBehavior.DependencyInfo).Assembly;
            Type bootstrap = game.GetType("x.Game.Bootstrap", false);
            Assert.True(bootstrap != null, "x.Game.Bootstrap is not in the Game build");

            string persistent = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N"));
            PlayerLoop.ClearScene();
            PlayerLoop.Configure(Path.Combine(RepoRoot(), "data"), persistent, 960, 640);
            try
            {
                DataPack.Pack(PlayerLoop.DataFolder, persistent);
                using (AndroidJavaClass agent = new AndroidJavaClass("com.soltatra.platform.PlatformAgent"))
                {
                    PlayerPrefs.SetInt("xml/LocalBundlesOk", 1);
                    PlayerPrefs.SetString("xml/LocalBundlesVersion", agent.CallStatic<string>("getMetadata", "X_BUNDLE_VERSION"));
                }
                PlayerPrefs.SetInt("xml/opening_viewed", 2);

                new GameObject("Main Camera", typeof(Camera), typeof(GUILayer), typeof(AudioListener)).tag = "MainCamera";
                new GameObject("bootstrap").AddComponent(bootstrap);
                GameBoot.RunUntil(() => LoginOpen(game), 600);

                Assert.True(LoginOpen(game), "the login window did not open within 600 frames");
            }
            finally
            {
                PlayerLoop.ClearScene();
                Directory.Delete(persistent, true);
            }
        }

        // GameGlobals.abht().GetGuiManager().openPopups holds a window of the type named "UI_Login".
        static bool LoginOpen(Assembly game)
        {
            Type globals = game.GetType("App.GameGlobals", true);
            object instance = globals.GetMethod("abht").Invoke(null, null);
            object gui = instance == null ? null : globals.GetMethod("GetGuiManager").Invoke(instance, null);
            if (gui == null) return false;
            FieldInfo field = gui.GetType().GetField("openPopups", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (DictionaryEntry open in (IDictionary)field.GetValue(gui))
                if (((Type)open.Key).FullName == "Login.Screen.LoginScreen") return true;
            return false;
        }

        static string RepoRoot()
        {
            for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                if (File.Exists(Path.Combine(d.FullName, "Game.csproj"))) return d.FullName;
            return Directory.GetCurrentDirectory();
        }
    }
}
