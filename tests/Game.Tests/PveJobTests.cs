using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs of section D (PvE content), driven on the booted program after the login.</summary>
    [Collection("engine")]
    public class PveJobTests
    {
        // A tap on the named button of the window: NGUI sends it to the button's Btn child.
        static void Tap(string name, Ui.BaseWindow window)
        {
            Transform button = GameBoot.Find(name, window).transform;
            UICamera.Notify(button.Find("Btn") != null ? button.Find("Btn").gameObject : button.gameObject, "OnClick", null);
        }

        // The login as the user makes it (the buttons' clicks go to their Btn child): hero, Login, Choose, the server, Join; the HUD opens.
        static void LogIn(GameBoot boot)
        {
            Ui.BaseWindow login = GameBoot.Open("Login.Screen.LoginScreen");
            boot.Type("Account", "hero", login);
            Tap("Login", login);
            Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Login.UI.ChooseServerView") != null, 300), "the server chooser did not open");
            Ui.BaseWindow chooser = GameBoot.Open("Login.UI.ChooseServerView");
            // The chooser asks the urls service again (its entryUrl and recent server); Choose then lists the servers.
            Assert.True(GameBoot.RunUntil(() => System.Linq.Enumerable.Count(boot.Server.Log, l => l.StartsWith("web GET /urls")) > 1, 300), "the chooser asked no urls");
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            while (clock.ElapsedMilliseconds < 500) { GameBoot.Frames(1); System.Threading.Thread.Sleep(2); }
            Tap("Choose", chooser);
            Assert.True(GameBoot.RunUntil(() => GameBoot.Find("Server", chooser, false) != null, 300), "the server list did not show");
            Tap("Server", chooser);
            GameBoot.Frames(2);
            Tap("Join", chooser);
            Assert.True(GameBoot.RunUntil(() => GameBoot.Open("MainUi.MainUiPanel") != null, 600), "the HUD did not open");
        }

        [Fact]
        public void Scratch()
        {
            using (GameBoot boot = new GameBoot())
            {
                LogIn(boot);
                GameBoot.Globals.GetGuiManager().acro();
                Ui.BaseWindow w = GameBoot.Open("DungeonWindow.DungeonWindow");
                Assert.NotNull(w);
                foreach (UILabel l in w.GameObject.GetComponentsInChildren<UILabel>()) System.Console.WriteLine("LABEL " + l.name + "=" + l.text);
                boot.ClearSent();
                Tap("0", w);
                System.Console.WriteLine("SENT " + string.Join(";", boot.Sent()));
            }
        }
    }
}
