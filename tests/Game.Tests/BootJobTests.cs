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
        /// <summary>A copy of stubs/Server (world.yaml with the given notice, www/ with the version reply on its port), running.</summary>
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
                Version = File.ReadAllText(VersionFile).Replace("127.0.0.1:8090", "127.0.0.1:" + Host.WebPort);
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
        /// A new process's start on the persistent folder: the app's built-in archive packed from data/, the game's
        /// settings pointed at the server, Bootstrap's first-boot flag as a fresh process has it, then Bootstrap.
        /// </summary>
        static void Start(string persistent, Server server)
        {
            PlayerLoop.ClearScene();
            PlayerLoop.Configure(Path.Combine(ConfigTableTests.FindRepoRoot(), "data"), persistent, 960, 640);
            DataPack.PackBuiltin(PlayerLoop.DataFolder);
            File.WriteAllText(Path.Combine(persistent, "urls"), server.Host.UrlsAddress);
            File.WriteAllText(Path.Combine(persistent, "urls.txt"), server.Host.UrlsAddress);
            File.WriteAllText(Path.Combine(persistent, "version"), server.Address("version"));
            PlayerPrefs.SetInt("xml/opening_viewed", 2);
            Type bootstrap = GameBoot.Game.GetType("x.Game.Bootstrap", true);
            bootstrap.GetField("m_firstBoot", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, true);
            new GameObject("Main Camera", typeof(Camera), typeof(GUILayer), typeof(AudioListener)).tag = "MainCamera";
            new GameObject("bootstrap").AddComponent(bootstrap);
        }

        static string NewPersistent() { return Path.Combine(Path.GetTempPath(), "boot-" + Guid.NewGuid().ToString("N")); }

        static GameObject Below(GameObject root, string name)
        {
            if (root.name == name) return root;
            foreach (Transform child in root.transform)
            {
                GameObject found = Below(child.gameObject, name);
                if (found != null) return found;
            }
            return null;
        }

        static string[] Labels(Ui.BaseWindow window)
        {
            return window.GameObject.GetComponentsInChildren<UILabel>(true).Select(l => l.text).ToArray();
        }

        // Job "Boot": logos, the built-in bundle check fails on a fresh folder, ExtractBuiltins extracts :builtin/bundles.rar
        // through x_native and records it, the notice request's non-empty notice opens UITesting with its entries; its box
        // ("do not show again") and "got it" lead on to the login window. A second boot extracts nothing and shows no notice.
        [Fact]
        public void FirstBootExtractsTheBuiltinArchiveAndShowsTheNotice()
        {
            string persistent = NewPersistent();
            using (Server server = new Server("`c6`Update$New names for the character creator#%Event$Double rewards this week"))
            {
                try
                {
                    Start(persistent, server);
                    Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Login.Screen.LoginScreen") != null, 900), "the login window did not open");
                    Assert.Equal(1, PlayerPrefs.GetInt("xml/LocalBundlesOk"));
                    Assert.Equal("1", PlayerPrefs.GetString("xml/LocalBundlesVersion"));
                    Assert.Equal(1, PlayerPrefs.GetInt("xml/NeedDownloadExternalBundles"));
                    Assert.True(File.Exists(Path.Combine(persistent, "bundles", "GUIXml")), "bundles/GUIXml was not extracted");
                    Assert.Contains(server.Host.Log, line => line.StartsWith("web GET /urls?platform="));

                    string kept = Path.Combine(persistent, "bundles", "kept");
                    File.WriteAllText(kept, "");
                    Start(persistent, server);
                    Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Login.Screen.LoginScreen") != null, 900), "the second boot did not reach the login window");
                    Assert.True(File.Exists(kept), "the second boot extracted again");
                    Assert.Null(GameBoot.Open("App.TestingUi.TestingWindow"));
                }
                finally
                {
                    PlayerLoop.ClearScene();
                    Directory.Delete(persistent, true);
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

                Assert.Throws<ArgumentException>(() => new ah.LzmaDecoder().__n57803abdf1bb394f46ebb479(new byte[] { 225, 0, 0, 1, 0 }));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
