using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The first boot (built-in archive extracted through x_native, the notice) and the resource update, on the
    /// server stand-in (a copy of stubs/Server with its www files), from a fresh persistent folder.
    /// </summary>
    [Collection("engine")]
    public class BootJobTests
    {
        /// <summary>A copy of stubs/Server (world.yaml with the given notice, www/ with the version reply), running on free ports.</summary>
        sealed class Server : IDisposable
        {
            public readonly string Folder = Path.Combine(Path.GetTempPath(), "server-" + Guid.NewGuid().ToString("N"));
            public readonly StubServer.ServerHost Host;

            public Server(string notice)
            {
                string stubs = Path.Combine(ConfigTableTests.FindRepoRoot(), "stubs", "Server");
                foreach (string file in Directory.GetFiles(stubs, "*", SearchOption.AllDirectories).Where(f => f.EndsWith(".yaml") || f.Contains("/www/")))
                {
                    string target = Path.Combine(Folder, Path.GetRelativePath(stubs, file));
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    File.Copy(file, target);
                }
                string world = Path.Combine(Folder, "world.yaml");
                File.WriteAllText(world, File.ReadAllText(world).Replace("notice: \"\"", "notice: \"" + notice + "\""));
                Host = new StubServer.ServerHost(Folder);
            }

            public string VersionFile { get { return Path.Combine(Folder, "www", "version"); } }

            /// <summary>The version reply as served (its text can be changed by a test).</summary>
            public string Version { set { File.WriteAllText(VersionFile, value); } get { return File.ReadAllText(VersionFile); } }

            public string Address(string path) { return "http://127.0.0.1:" + Host.WebPort + "/" + path; }

            public void Dispose()
            {
                Host.Dispose();
                Directory.Delete(Folder, true);
            }
        }

        /// <summary>
        /// A new process's start on the persistent folder, on an Android device whose SDK stand-in is in the given state:
        /// the app's built-in archive packed from data/, the game's urls and version settings pointed at the server,
        /// Bootstrap's first-boot flag as a fresh process has it, then Bootstrap.
        /// </summary>
        static void Start(string persistent, Server server, int sdkState)
        {
            PlayerLoop.ClearScene();
            PlayerLoop.Configure(Path.Combine(ConfigTableTests.FindRepoRoot(), "data"), persistent, 960, 640);
            PlayerLoop.Platform = RuntimePlatform.Android;
            global::Player.Sdk.PlatformAgent.Reset();
            global::Player.Sdk.PlatformAgent.Install();
            global::Player.Sdk.PlatformAgent.State = sdkState;
            DataPack.PackBuiltin(PlayerLoop.DataFolder);
            File.WriteAllText(Path.Combine(persistent, "urls"), server.Host.UrlsAddress);
            File.WriteAllText(Path.Combine(persistent, "urls.txt"), server.Host.UrlsAddress);
            if (!File.Exists(Path.Combine(persistent, "version"))) File.WriteAllText(Path.Combine(persistent, "version"), server.Address("version"));
            PlayerPrefs.SetInt("xml/opening_viewed", 2);
            Type bootstrap = GameBoot.Game.GetType("x.Game.Bootstrap", true);
            bootstrap.GetField("m_firstBoot", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, true);
            new GameObject("Main Camera", typeof(Camera), typeof(GUILayer), typeof(AudioListener)).tag = "MainCamera";
            new GameObject("bootstrap").AddComponent(bootstrap);
        }

        /// <summary>The persistent folder of a device whose built-in bundles were extracted on an earlier boot.</summary>
        static string Extracted()
        {
            string persistent = NewPersistent();
            PlayerLoop.Configure(Path.Combine(ConfigTableTests.FindRepoRoot(), "data"), persistent, 960, 640);
            DataPack.Pack(PlayerLoop.DataFolder, persistent);
            PlayerPrefs.SetInt("xml/LocalBundlesOk", 1);
            PlayerPrefs.SetString("xml/LocalBundlesVersion", "1");
            return persistent;
        }

        static void End(string persistent)
        {
            PlayerLoop.ClearScene();
            global::Player.Sdk.PlatformAgent.Reset();
            PlayerLoop.Platform = RuntimePlatform.WindowsEditor;
            Directory.Delete(persistent, true);
        }

        static string NewPersistent() { return Path.Combine(Path.GetTempPath(), "boot-" + Guid.NewGuid().ToString("N")); }

        static string[] Labels(Ui.BaseWindow window)
        {
            return window.GameObject.GetComponentsInChildren<UILabel>(true).Select(l => l.text).ToArray();
        }

        /// <summary>The program's log while it runs (Debug.Log goes to the console).</summary>
        sealed class Log : IDisposable
        {
            readonly TextWriter output = Console.Out, error = Console.Error;
            readonly StringWriter text = new StringWriter();

            public Log()
            {
                Console.SetOut(TextWriter.Synchronized(text));
                Console.SetError(TextWriter.Synchronized(text));
            }

            public string Text { get { lock (text) return text.ToString(); } }

            public void Dispose()
            {
                Console.SetOut(output);
                Console.SetError(error);
            }
        }

        /// <summary>The open message box that shows a text ending with this, or null.</summary>
        static Ui.BaseWindow Box(string text)
        {
            Ui.BaseWindow box = GameBoot.Open("Game.MessageBox.MessageBox2");
            return box != null && Labels(box).Any(t => t.EndsWith(text)) ? box : null;
        }

        static void Ok(Ui.BaseWindow box)
        {
            UICamera.Notify(GameBoot.Find("StackPanel/StackPanel/OK/Btn", box), "OnClick", null);
        }

        // Job "Boot": logos, the built-in bundle check fails on a fresh folder, ExtractBuiltins extracts :builtin/bundles.rar
        // through x_native and records it, the notice request's non-empty notice (SDK state not 3) opens UITesting with
        // its entries; its box ("do not show again") and "got it" lead on to the update, which after a first boot fetches
        // the external bundle. A second boot extracts nothing and shows no notice.
        [Fact]
        public void FirstBootExtractsTheBuiltinArchiveAndShowsTheNotice()
        {
            string persistent = NewPersistent();
            using (Server server = new Server("`c6`Update$New names for the character creator#%Event$Double rewards this week"))
            using (Log log = new Log())
            {
                try
                {
                    Start(persistent, server, 1);
                    Assert.True(GameBoot.RunUntil(() => GameBoot.Open("App.TestingUi.TestingWindow") != null, 900), "the notice window did not open");
                    Assert.Contains("Extract builtin asset, from: :builtin/bundles.rar, to: " + persistent, log.Text);
                    Assert.Equal(1, PlayerPrefs.GetInt("xml/LocalBundlesOk"));
                    Assert.Equal("1", PlayerPrefs.GetString("xml/LocalBundlesVersion"));
                    Assert.Equal(1, PlayerPrefs.GetInt("xml/NeedDownloadExternalBundles"));
                    Assert.Equal(File.ReadAllBytes(Path.Combine(ConfigTableTests.FindRepoRoot(), "data", "bundles", "Comm", "CreatePlayer", "ming.txt")),
                        File.ReadAllBytes(Path.Combine(persistent, "bundles", "Comm", "CreatePlayer", "ming.txt")));
                    Assert.Contains(server.Host.Log, line => line.StartsWith("web GET /urls?platform=1"));

                    Ui.BaseWindow notice = GameBoot.Open("App.TestingUi.TestingWindow");
                    GameBoot.Frames(2);
                    string[] labels = Labels(notice);
                    Assert.Contains(labels, t => t.EndsWith("Update"));
                    Assert.Contains(labels, t => t.EndsWith("Event"));
                    Assert.Contains(labels, t => t.EndsWith("New names for the character creator"));
                    UICamera.Notify(GameBoot.Find("StackPanel/Box/Btn", notice), "OnClick", null);
                    Assert.Equal(1, PlayerPrefs.GetInt("xml/testing"));
                    UICamera.Notify(GameBoot.Find("StackPanel/Know/Btn", notice), "OnClick", null);
                    // A first boot's update: the built-in archive was under 50 MB, so the external bundle comes next.
                    Assert.True(GameBoot.RunUntil(() => Box("是否下载？") != null, 300), "the boot did not go on to the update");
                    Assert.Null(GameBoot.Open("App.TestingUi.TestingWindow"));
                    Ok(Box("是否下载？"));
                    Assert.True(GameBoot.RunUntil(() => PlayerPrefs.GetInt("xml/NeedDownloadExternalBundles") == 0, 300), "the external bundle was not extracted");
                    Assert.Contains(server.Host.Log, line => line.StartsWith("web GET /external.rar"));
                    Assert.Equal("星,辰,川,岳,松,竹", File.ReadAllText(Path.Combine(persistent, "bundles", "Comm", "CreatePlayer", "ming.txt")));

                    string kept = Path.Combine(persistent, "bundles", "kept");
                    File.WriteAllText(kept, "");
                    Start(persistent, server, 1);
                    Assert.True(GameBoot.RunUntil(() => server.Host.Log.Count(line => line.StartsWith("web GET /version?")) == 2, 900), "the second boot did not reach the update check");
                    Assert.True(File.Exists(kept), "the second boot extracted again");
                    Assert.Null(GameBoot.Open("App.TestingUi.TestingWindow"));
                }
                finally
                {
                    End(persistent);
                }
            }
        }

        // ExtractBuiltins: with less than 300 (MB) free, the SDK shows NO_SPACE, nothing is extracted, and about 2 s later
        // the program quits.
        [Fact]
        public void TooLittleFreeSpaceShowsTheAlertAndQuits()
        {
            string persistent = NewPersistent();
            System.Reflection.FieldInfo quit = typeof(Application).GetField("s_quit", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
            using (Server server = new Server(""))
            {
                try
                {
                    quit.SetValue(null, false);
                    Start(persistent, server, 3);
                    global::Player.Sdk.PlatformAgent.FreeSpace = 100;
                    Assert.True(GameBoot.RunUntil(() => PlayerLoop.QuitRequested, 900), "the program did not quit");
                    Assert.Contains("showSystemAlert(NO_SPACE)", global::Player.Sdk.PlatformAgent.Calls);
                    Assert.False(File.Exists(Path.Combine(persistent, "bundles", "GUIXml")));
                    Assert.NotEqual(1, PlayerPrefs.GetInt("xml/LocalBundlesOk"));
                }
                finally
                {
                    quit.SetValue(null, false);
                    End(persistent);
                }
            }
        }

        // Job "Check for and download resource updates": the version reply names a newer version and one bundle whose
        // local file differs; the box asks, OK downloads its archive, checks its CRC, extracts it through x_native with
        // the progress on UI_Loading, and the new name list is read from the persistent bundles. Checked again, the
        // bundle matches and nothing is downloaded.
        [Fact]
        public void UpdateDownloadsChecksAndExtractsTheChangedBundle()
        {
            string persistent = Extracted();
            using (Server server = new Server(""))
            using (Log log = new Log())
            {
                try
                {
                    Start(persistent, server, 3);
                    Assert.True(GameBoot.RunUntil(() => Box("是否下载？") != null, 900), "the download box did not open");
                    Ok(Box("是否下载？"));
                    var progress = new System.Collections.Generic.List<string>();
                    Assert.True(GameBoot.RunUntil(() =>
                    {
                        Ui.BaseWindow loading = GameBoot.Open("App.Loading.LoadingView");
                        if (loading != null) progress.AddRange(Labels(loading));
                        return GameBoot.Open("Login.Screen.LoginScreen") != null;
                    }, 900), "the login window did not open after the update");
                    Assert.Contains(server.Host.Log, line => line.StartsWith("web GET /Comm/CreatePlayer/ming.txt.rar"));
                    Assert.Contains("crc check ok: " + persistent + "/bundles/Comm/CreatePlayer/ming.txt.downloaded", log.Text);
                    Assert.Contains(progress, t => t.EndsWith("正在下载资源 1/1：100%"));
                    Assert.Null(GameBoot.Open("App.Loading.LoadingView"));
                    Assert.False(File.Exists(Path.Combine(persistent, "bundles", "Comm", "CreatePlayer", "ming.txt.downloaded")));
                    Assert.Equal("星,辰,川,岳,松,竹", App.Assets.ResourceManager.GetInstance().LoadObject("Comm/CreatePlayer/ming", typeof(TextAsset)) is TextAsset names ? names.text : null);

                    TaskRuntime.TaskHandle again = App.Assets.ResourceManager.GetInstance().CheckForUpdates();
                    Assert.True(GameBoot.RunUntil(() => again.IsComplete(), 300));
                    Assert.Equal(true, again.Target());
                    Assert.Contains("all bundles ok, do not need download!", log.Text);
                }
                finally
                {
                    End(persistent);
                }
            }
        }

        // The update's failures: an archive whose CRC is not the reply's is reported ("crc not match") and deleted, and
        // a version request that fails ends the same way: the box "update failed", whose OK resets the program.
        [Fact]
        public void CrcMismatchAndFailedVersionRequestShowTheBoxThenReset()
        {
            using (Server server = new Server(""))
            using (Log log = new Log())
            {
                string persistent = Extracted();
                try
                {
                    server.Version = server.Version.Replace("crc: 3277454223", "crc: 12345");
                    Start(persistent, server, 3);
                    Assert.True(GameBoot.RunUntil(() => Box("是否下载？") != null, 900), "the download box did not open");
                    Ok(Box("是否下载？"));
                    Assert.True(GameBoot.RunUntil(() => Box("请检查网络后重试") != null, 900), "the failure box did not open");
                    Assert.Contains("crc not match: " + persistent + "/bundles/Comm/CreatePlayer/ming.txt.downloaded", log.Text);
                    Assert.False(File.Exists(Path.Combine(persistent, "bundles", "Comm", "CreatePlayer", "ming.txt.downloaded")));
                    Assert.Equal("云,风,月,明,青,山,远,宁", File.ReadAllText(Path.Combine(persistent, "bundles", "Comm", "CreatePlayer", "ming.txt")));
                    Ok(Box("请检查网络后重试"));
                    Assert.True(GameBoot.RunUntil(() => log.Text.Contains("system reset!!"), 120), "OK did not reset");
                }
                finally
                {
                    End(persistent);
                }

                persistent = Extracted();
                try
                {
                    File.WriteAllText(Path.Combine(persistent, "version"), server.Address("missing"));
                    Start(persistent, server, 3);
                    Assert.True(GameBoot.RunUntil(() => Box("请检查网络后重试") != null, 900), "the failure box did not open");
                    Assert.Contains(server.Host.Log, line => line.StartsWith("web GET /missing?version=1&platform=android"));
                    int resets = System.Text.RegularExpressions.Regex.Matches(log.Text, "system reset!!").Count;
                    Ok(Box("请检查网络后重试"));
                    Assert.True(GameBoot.RunUntil(() => System.Text.RegularExpressions.Regex.Matches(log.Text, "system reset!!").Count > resets, 120), "OK did not reset");
                }
                finally
                {
                    End(persistent);
                }
            }
        }

        // LzmaDecoder: an .xbdl file (5 bytes of LZMA properties, the 8-byte size, the stream) decodes to what was encoded,
        // in one call and stepwise; a bad properties byte is refused.
        [Fact]
        public void XbdlFilesDecodeThroughTheLzmaDecoder()
        {
            byte[] content = System.Text.Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("bundle bytes 0123456789 ", 4000)));
            MemoryStream packed = new MemoryStream();
            using (Stream encoder = SharpCompress.Compressors.LZMA.LzmaStream.Create(new SharpCompress.Compressors.LZMA.LzmaEncoderProperties(), false, packed))
            {
                packed.Write(((SharpCompress.Compressors.LZMA.LzmaStream)encoder).Properties);
                packed.Write(BitConverter.GetBytes((long)content.Length));
                encoder.Write(content, 0, content.Length);
            }
            string dir = Path.Combine(Path.GetTempPath(), "xbdl-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string xbdl = Path.Combine(dir, "map.xbdl");
                File.WriteAllBytes(xbdl, packed.ToArray());
                App.Assets.ResourceManager.DecompressXbdlFile(xbdl, Path.Combine(dir, "one"));
                Assert.Equal(content, File.ReadAllBytes(Path.Combine(dir, "one")));

                System.Collections.IEnumerator steps = App.Assets.ResourceManager.DecompressXbdlRoutineFactory(xbdl, Path.Combine(dir, "steps"));
                float last = 0f;
                int count = 0;
                while (steps.MoveNext()) { Assert.True((float)steps.Current >= last); last = (float)steps.Current; count++; }
                Assert.True(count > 2, "the stepwise decode took one step");
                Assert.Equal(1f, last);
                Assert.Equal(content, File.ReadAllBytes(Path.Combine(dir, "steps")));

                Assert.Throws<ArgumentException>(() => new Compression.LzmaDecoder().SetDecoderProperties(new byte[] { 225, 0, 0, 1, 0 }));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
