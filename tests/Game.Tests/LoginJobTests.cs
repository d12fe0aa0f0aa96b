using System;
using System.IO;
using System.Linq;
using Player;
using StubServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Jobs of the login (section A) and the main HUD, driven on the booted program against the server stand-in started
    /// in the test; taps and typing go through the player's input (the README's input lines).
    /// </summary>
    [Collection("engine")]
    public class LoginJobTests
    {
        const string Window = "UIRoot/DependencyObject/StackPanel/";
        const string Join = Window + "StackPanel/Join/Btn";

        static string ServerFolder()
        {
            for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                if (File.Exists(Path.Combine(d.FullName, "Game.csproj"))) return Path.Combine(d.FullName, "stubs", "Server");
            throw new DirectoryNotFoundException("stubs/Server");
        }

        // The player's urls settings pointed at the server; the chooser reads urls.txt when it opens.
        static void PointAt(ServerHost server)
        {
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "urls"), server.UrlsAddress);
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "urls.txt"), server.UrlsAddress);
        }

        static bool Logged(ServerHost server, string start)
        {
            return server.Log.Any(line => line.StartsWith(start, StringComparison.Ordinal));
        }

        // Frames until the server has logged the line, then frames for half a second more: a reply is read on the next frames.
        static void Until(ServerHost server, string start)
        {
            Assert.True(GameBoot.RunUntil(() => Logged(server, start), 300), "the server never logged " + start);
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            while (clock.ElapsedMilliseconds < 500) { PlayerLoop.RunFrame(1f / 30f); System.Threading.Thread.Sleep(2); }
        }

        static string Text(string path)
        {
            return PlayerInput.Find(path).GetComponent<UILabel>().text;
        }

        // The login window's Login opens the chooser, which asks the urls service; then the user picks the listed server.
        static void LogInAndPick(ServerHost server, string account)
        {
            PlayerInput.Type("Account", account);
            PlayerInput.Click(Window + "Login/Btn");
            Until(server, "web GET /urls");
            PlayerInput.Click(Window + "StackPanel/Choose/Btn");
            Assert.True(GameBoot.RunUntil(() => GameObject.Find("Server") != null, 300), "the server list stayed empty");
            PlayerInput.Click(Window + "StackPanel/Servers/Items/StackPanel/Server/Btn");
            Assert.True(GameBoot.RunUntil(() => Shown(Join), 60), "the pick did not close the list");
        }

        static bool Shown(string path)
        {
            try { return PlayerInput.Find(path) != null; }
            catch (InvalidOperationException) { return false; }
        }

        // Job "Log in and choose a server": name, Login, the chooser's list, Join; the server's #2/#16/#17 and the town
        // scene (#4) lead to the main HUD with the character's name, level and money; the chosen server is kept as recent.
        [Fact]
        public void LoginChoosesTheServerAndOpensTheMainHud()
        {
            using (ServerHost server = new ServerHost(ServerFolder()))
            using (new GameBoot())
            {
                PointAt(server);
                LogInAndPick(server, "hero");
                Assert.Equal("[00fff6]Stand-in", Text(Window + "StackPanel/ServerName"));
                PlayerInput.Click(Join);
                Assert.True(PlayerInput.Wait("UIMain", 600), "the main HUD did not open");
                Assert.Contains(server.Log, line => line.StartsWith("recv Login ") && line.Contains(" platFormId=hero "));
                foreach (string sent in new[] { "send #2 ", "send #16 ", "send #17 ", "send #4 " }) Assert.True(Logged(server, sent), sent);
                Assert.False(PlayerInput.IsOpen("UI_Login"));
                Assert.Equal("[e6c792]Yun", Text(Window + "StackPanel/PlayerName"));
                Assert.Equal("[ffd801]12", Text(Window + "StackPanel/Lv"));
                Assert.Equal("5000", Text(Window + "StackPanel/Money/StackPanel/Label"));
                Assert.Equal("3:1", PlayerPrefs.GetString("xml/RecentlyLogin", ""));
            }
        }

        // A second login: the server saved by Join goes to the urls service, whose lastServer is shown at once, and the
        // chooser's recent row offers it.
        [Fact]
        public void NextLoginOffersTheRecentServer()
        {
            using (ServerHost server = new ServerHost(ServerFolder()))
            using (new GameBoot())
            {
                PointAt(server);
                PlayerPrefs.SetString("xml/RecentlyLogin", "3:1");
                PlayerInput.Type("Account", "hero");
                PlayerInput.Click(Window + "Login/Btn");
                Until(server, "web GET /urls");
                Assert.True(Logged(server, "web GET /urls?platform=3&version=1.0.0&serverid=1"));
                Assert.Equal("[00fff6]Stand-in", Text(Window + "StackPanel/ServerName"));
                PlayerInput.Click(Window + "StackPanel/Choose/Btn");
                Assert.True(GameBoot.RunUntil(() => GameObject.Find("RecentName") != null, 300), "the recent row stayed hidden");
                Assert.Equal("[00fff6]Stand-in", Text("RecentName"));
            }
        }

        // A result other than 0 and 1 in #2 (the world refuses an unknown account with 5) closes neither window.
        [Fact]
        public void RefusedLoginKeepsTheLoginWindow()
        {
            using (ServerHost server = new ServerHost(ServerFolder()))
            using (new GameBoot())
            {
                PointAt(server);
                LogInAndPick(server, "stranger");
                PlayerInput.Click(Join);
                Until(server, "send #2 ");
                Assert.Contains(server.Log, line => line.StartsWith("recv Login ") && line.Contains(" platFormId=stranger "));
                Assert.True(PlayerInput.IsOpen("UI_Login"));
                Assert.True(PlayerInput.IsOpen("UIChoose"));
                Assert.False(PlayerInput.IsOpen("UIMain"));
            }
        }

        // The urls reply's state: "4" is the forced update (a box with OK only), "3" the optional one (OK and Cancel),
        // whose Cancel goes on as a normal reply: the server list (entryUrl) shows and Join reaches the town.
        [Fact]
        public void UpdateStatesAskForTheUpdate()
        {
            foreach (string state in new[] { "4", "3" })
            {
                string folder = Path.Combine(Path.GetTempPath(), "server-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, "world.yaml"), File.ReadAllText(Path.Combine(ServerFolder(), "world.yaml")).Replace("state: \"0\"", "state: \"" + state + "\""));
                try
                {
                    using (ServerHost server = new ServerHost(folder))
                    using (new GameBoot())
                    {
                        PointAt(server);
                        PlayerInput.Type("Account", "hero");
                        PlayerInput.Click(Window + "Login/Btn");
                        Until(server, "web GET /urls");
                        Ui.BaseWindow box = (Ui.BaseWindow)GameBoot.Open("Game.MessageBox.MessageBox2");
                        Assert.NotNull(box);
                        PlayerLoop.RunFrame(1f / 30f);
                        int buttons = box.GameObject.GetComponentsInChildren<UIButton>().Count(b => b.gameObject.activeInHierarchy);
                        Assert.True((state == "4" ? 1 : 2) == buttons, PlayerInput.Dump());
                        if (state == "4") continue;
                        PlayerInput.Click("Cancel/Btn");
                        PlayerInput.Click(Window + "StackPanel/Choose/Btn");
                        Assert.True(GameBoot.RunUntil(() => GameObject.Find("Server") != null, 300), "the server list stayed empty");
                        PlayerInput.Click(Window + "StackPanel/Servers/Items/StackPanel/Server/Btn");
                        PlayerLoop.RunFrame(1f / 30f);
                        PlayerInput.Click(Join);
                        Assert.True(PlayerInput.Wait("UIMain", 600), "the main HUD did not open");
                        Assert.True(Logged(server, "send #4 "));
                    }
                }
                finally { Directory.Delete(folder, true); }
            }
        }

        // A network error on the urls request (the address answers 404) asks to retry; OK goes on to the fallback address
        // (urls.txt again) alone, one more request, not a second discovery beside it.
        [Fact]
        public void AFailedUrlsRequestGoesOnToTheFallbackAlone()
        {
            using (ServerHost server = new ServerHost(ServerFolder()))
            using (new GameBoot())
            {
                File.WriteAllText(Path.Combine(Application.persistentDataPath, "urls.txt"), "http://127.0.0.1:" + server.WebPort + "/gone");
                PlayerInput.Type("Account", "hero");
                PlayerInput.Click(Window + "Login/Btn");
                Assert.True(PlayerInput.Wait("MessageBox", 300), "no retry box");
                PlayerInput.Click("OK/Btn");
                Assert.True(GameBoot.RunUntil(() => server.Log.Count(line => line.StartsWith("web GET /gone")) >= 2, 300), "no fallback request");
                Until(server, "web GET /gone");
                Assert.Equal(2, server.Log.Count(line => line.StartsWith("web GET /gone")));
            }
        }

        // Job "Create a character": the account without one gets result 3, UICreatePlayer opens; Random fills the name,
        // Create sends JobTypeRequest with it, and the server's LoginCharInfo (#16 with that name) leads to the main HUD,
        // whose dock has no Mount.
        [Fact]
        public void NewAccountCreatesACharacterAndReachesTheMainHud()
        {
            using (ServerHost server = new ServerHost(ServerFolder()))
            using (new GameBoot())
            {
                PointAt(server);
                LogInAndPick(server, "newbie");
                PlayerInput.Click(Join);
                Assert.True(PlayerInput.Wait("UICreatePlayer", 300), "the character creator did not open");
                PlayerInput.Execute("frames 60");
                PlayerInput.Click("UIRoot/DependencyObject/StackPanel/Random/Btn");
                string name = PlayerInput.Find("CharacterName").GetComponentInChildren<UIInput>().value;
                Assert.False(string.IsNullOrEmpty(name));
                PlayerInput.Click("UIRoot/DependencyObject/StackPanel/Create/Btn");
                Assert.True(PlayerInput.Wait("UIMain", 600), "the main HUD did not open");
                Assert.Contains(server.Log, line => line.StartsWith("recv JobTypeRequest ") && line.EndsWith(" text=" + name));
                Assert.False(PlayerInput.IsOpen("UICreatePlayer"));
                Assert.Equal("[e6c792]" + name, Text(Window + "StackPanel/PlayerName"));
                // The dock (LSDock) shows the unlocked buttons only: no Mount before the mounts' unlock (function 4).
                GameBoot.OpenDock();
                Ui.BaseWindow hud = GameBoot.Open("MainUi.MainUiPanel");
                Assert.NotNull(GameBoot.Find("Dock/Bag/StackPanel/Button/Btn", hud, false));
                Assert.Null(GameBoot.Find("Dock/Mount/StackPanel/Button/Btn", hud, false));
            }
        }

        // The word filter (SensitiveWordConfig) refuses a name holding a listed word: no request, the naming box instead.
        [Fact]
        public void FilteredNameIsRefused()
        {
            using (GameBoot boot = new GameBoot())
            {
                App.Protocol.Versions.ClientVersion reply = new App.Protocol.Versions.ClientVersion();
                reply.SetVersionMajor(GameConstants.GameConstants2.CreatePlayerTask);
                boot.Receive(2, reply);
                Assert.True(PlayerInput.Wait("UICreatePlayer", 120), "the character creator did not open");
                boot.ClearSent();
                PlayerInput.Type("CharacterName", "gmhero");
                PlayerInput.Click("UIRoot/DependencyObject/StackPanel/Create/Btn");
                Assert.Empty(boot.Sent());
                Assert.True(PlayerInput.IsOpen("MessageBox"));
            }
        }

        // Job "Main HUD hub": each dock and side button runs the MainUiPanel handler of its name, which asks GuiManager to
        // open its window (the windows' markup belongs to their areas: the open is seen as the markup it asks for). Rank shows
        // once the rankings are unlocked (SocialJobTests.LeaderboardsListTheRowsOfEachBoard).
        [Fact]
        public void HudButtonsOpenTheirWindows()
        {
            using (ServerHost server = new ServerHost(ServerFolder()))
            using (new GameBoot())
            {
                PointAt(server);
                LogInAndPick(server, "hero");
                PlayerInput.Click(Join);
                Assert.True(PlayerInput.Wait("UIMain", 600), "the main HUD did not open");
                foreach (string[] button in new[]
                {
                    new[] { "Dock/Bag/StackPanel/Button/Btn", "OpenBag", "UIBag" },
                    new[] { "Dock/Skill/StackPanel/Button/Btn", "OpenSkill", "UISkill" },
                    new[] { "Dock/Mount/StackPanel/Button/Btn", "OpenMount", "UIMount" },
                    new[] { "Side/ChongZhi_Click/Btn", "OpenVipPay", "UIVIPPay" },
                    // Last: its window opens (partners' markup) and stands over the HUD's buttons.
                    new[] { "Dock/Player/StackPanel/Button/Btn", "OpenPlayer", "UIPlayer" },
                })
                {
                    // Until its area adds the window's markup, the open stops inside GuiManager at the missing markup: the
                    // stack of that exception shows the call.
                    System.Text.StringBuilder stacks = new System.Text.StringBuilder();
                    EventHandler<System.Runtime.ExceptionServices.FirstChanceExceptionEventArgs> seen = (s, e) => stacks.Append(Environment.StackTrace);
                    AppDomain.CurrentDomain.FirstChanceException += seen;
                    try
                    {
                        GameBoot.OpenDock();
                        PlayerInput.Click(Window + button[0]);
                        PlayerLoop.RunFrame(1f / 30f);
                    }
                    finally { AppDomain.CurrentDomain.FirstChanceException -= seen; }
                    Assert.True(PlayerInput.IsOpen(button[2]) || stacks.ToString().Contains("Gui.GuiManager." + button[1] + "("), button[0] + " did not reach " + button[1]);
                }
            }
        }
    }
}
