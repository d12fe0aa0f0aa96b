using System;
using System.IO;
using System.Linq;
using StubServer;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    /// <summary>Jobs of the login (section A) and the main HUD, driven on the booted program against the server stand-in.</summary>
    [Collection("engine")]
    public class LoginJobTests
    {
        readonly ITestOutputHelper output;
        public LoginJobTests(ITestOutputHelper output) { this.output = output; }

        static string ServerFolder()
        {
            for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                if (File.Exists(Path.Combine(d.FullName, "Game.csproj"))) return Path.Combine(d.FullName, "stubs", "Server");
            throw new DirectoryNotFoundException("stubs/Server");
        }

        // The player's urls settings, pointed at the server (the server list reads urls.txt when the chooser opens).
        static void PointAt(ServerHost server)
        {
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "urls"), server.UrlsAddress);
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "urls.txt"), server.UrlsAddress);
        }

        // A tap where NGUI sends it: the clickable object (the one with the collider) under the named markup element.
        static void Click(string path)
        {
            GameObject go = GameObject.Find(path);
            Assert.True(go != null, path + " is not on screen");
            Collider hit = go.GetComponentInChildren<Collider>();
            UICamera.Notify(hit != null ? hit.gameObject : go, "OnClick", null);
        }

        static void Frames(int n)
        {
            for (int i = 0; i < n; i++) PlayerLoop.RunFrame(1f / 30f);
        }

        // Frames for half a second of wall time: a web reply completes on a worker thread.
        static void Settle()
        {
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            while (clock.ElapsedMilliseconds < 500) { PlayerLoop.RunFrame(1f / 30f); System.Threading.Thread.Sleep(5); }
        }

        static void Type(string path, string text)
        {
            GameObject go = GameObject.Find(path);
            Assert.True(go != null, path + " is not on screen");
            UIInput input = go.GetComponentInChildren<UIInput>();
            input.value = text;
            input.Submit();
        }

        [Fact]
        public void Explore()
        {
            using (ServerHost server = new ServerHost(ServerFolder()))
            using (new GameBoot())
            {
                PointAt(server);
                Type("Account", "hero");
                Click("Login");
                GameBoot.RunUntil(() => server.Log.Any(l => l.StartsWith("web GET /urls")), 200);
                Settle();
                Click("Choose");
                GameBoot.RunUntil(() => GameObject.Find("Server") != null, 200);
                Click("Server");
                Frames(10);
                output.WriteLine(PlayerLoop.DumpScene());
                Click("Join");
                GameBoot.RunUntil(() => GameBoot.Open("MainUi.MainUiPanel") != null, 300);
                foreach (string line in server.Log) output.WriteLine(line);
                output.WriteLine(PlayerLoop.DumpScene());
            }
        }
    }
}
