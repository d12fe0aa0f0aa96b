using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs of section A (start-up, account, session), driven on the booted program.</summary>
    [Collection("engine")]
    public class SessionJobTests
    {
        // Job "Log in and choose a server": a successful NetLoginReturn (S2C #2) closes UI_Login and saves the name typed there.
        [Fact]
        public void LoginReturnClosesTheLoginWindowAndKeepsTheTypedName()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Type("Account", "tester", GameBoot.Open("Login.Screen.LoginScreen"));
                boot.Receive(2, "{versionMajor: " + GameConstants.GameConstants2.qdj + "}");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Login.Screen.LoginScreen") == null, 5), "UI_Login stayed open");
                Assert.Equal("tester", PlayerPrefs.GetString("xml/username", "<none>"));
            }
        }

        // Job "Switch account": UISystem's SwitchAccount sends the log-out (C2S NoArgRequestAE); the server's reply for that
        // request type ends the wait at once (well before its 5 s), and the program starts again at a fresh login window.
        [Fact]
        public void SwitchAccountLogsOutAndBootsAgainToLogin()
        {
            using (GameBoot boot = new GameBoot())
            {
                App.GameGlobals before = GameBoot.Globals;
                Ui.BaseWindow login = GameBoot.Open("Login.Screen.LoginScreen");
                boot.Connect();
                Ui.BaseWindow system = GameBoot.Globals.GetGuiManager().OpenSystem();
                boot.ClearSent();
                boot.Click("StackPanel/SwitchAccount/Btn", system);
                Assert.Equal("NoArgRequestAE", Assert.Single(boot.Sent()));
                for (int frame = 0; frame < 30 && GameBoot.Open("App.Systems.SystemPanel") != null; frame++) GameBoot.Frames(1);
                Assert.Null(GameBoot.Open("App.Systems.SystemPanel"));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Globals != before && GameBoot.Open("Login.Screen.LoginScreen") != null, 60),
                    "the switch did not boot again to the login window");
                Assert.NotSame(login, GameBoot.Open("Login.Screen.LoginScreen"));
            }
        }

        // Job "Survive a disconnect": the server sends a refund notice and drops the connection; the program acks the
        // notice, and the user's OK on it is sent on the dropped connection, which fails; outside a synced session the
        // program gives up at once with the reload prompt, whose OK starts it again at a fresh login window.
        [Fact]
        public void DroppedConnectionPromptsAReloadToLogin()
        {
            using (GameBoot boot = new GameBoot())
            {
                App.GameGlobals before = GameBoot.Globals;
                boot.Connect();
                boot.Server.Push(13, "{minor: 60}");
                boot.Server.Drop();
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Game.MessageBox.MessageBox2") != null, 60), "no refund notice");
                boot.Click("StackPanel/StackPanel/OK/Btn", GameBoot.Open("Game.MessageBox.MessageBox2"));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Game.MessageBox.MessageBox2") != null
                    && GameBoot.Find("StackPanel/Label", GameBoot.Open("Game.MessageBox.MessageBox2")).GetComponent<UILabel>().text.EndsWith("duanxianchuli-chongqi"), 120),
                    "no reload prompt");
                boot.Click("StackPanel/StackPanel/OK/Btn", GameBoot.Open("Game.MessageBox.MessageBox2"));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Globals != before && GameBoot.Open("Login.Screen.LoginScreen") != null, 600),
                    "the reload did not boot again to the login window");
            }
        }

        // Job "Survive a disconnect" with the server down: after the login the server stops and stays down; each of the
        // three reconnect tries is refused (the program goes on), then the reload prompt's OK boots again to the login.
        [Fact]
        public void ServerDownAfterLoginPromptsAReloadToLogin()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                App.GameGlobals before = GameBoot.Globals;
                boot.Server.Dispose();
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Game.MessageBox.MessageBox2") != null
                    && GameBoot.Find("StackPanel/Label", GameBoot.Open("Game.MessageBox.MessageBox2")).GetComponent<UILabel>().text.EndsWith("duanxianchuli-chongqi"), 3000),
                    "no reload prompt");
                boot.Click("StackPanel/StackPanel/OK/Btn", GameBoot.Open("Game.MessageBox.MessageBox2"));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Globals != before && GameBoot.Open("Login.Screen.LoginScreen") != null, 600),
                    "the reload did not boot again to the login window");
            }
        }
    }
}
