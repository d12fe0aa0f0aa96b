using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The debug panel's tools (DebugTools.DebugPanel, an OnGUI panel on the boot's fps object, shown by its unlabelled
    /// corner button): battle records, the developer login and the test windows, pressed as the player's `gui` lines do.
    /// </summary>
    [Collection("engine")]
    public class DebugToolJobTests
    {
        const string Round = "BattleUi.BattleRoundPanel";

        // The panel shown, then its button pressed on the next OnGUI pass.
        static void Press(string label)
        {
            GUI.Press(label);
            GameBoot.Frames(1);
        }

        static bool Battle { get { return GameBoot.Globals.GetBattleManager().CurrentBattle() != null; } }

        // Job "Debug tools" (replay records): BattleInfinit downloads the record named in the field from the game server's
        // host at its port + 2 (the server stand-in's records) and replays it; BattleRecord reads the PVE record file of
        // that name beside the data folder (pvestart/pve-1) and plays it, with no result sent to the server.
        [Fact]
        public void DebugPanelReplaysRecords()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                PlayerLoop.CallOnGUI = true;
                try
                {
                    Press("");
                    GUI.Type("pvp-1");
                    Press("BattleInfinit");
                    Assert.True(GameBoot.RunUntil(() => boot.Server.Log.Contains("record GET /pvp-1"), 120), "the record was not asked for");
                    Assert.True(GameBoot.RunUntil(() => GameBoot.Open(Round) != null, 300), "the replay did not start");
                }
                finally { PlayerLoop.CallOnGUI = false; }
            }
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                PlayerLoop.CallOnGUI = true;
                try
                {
                    Press("");
                    GUI.Type("pve-1");
                    boot.ClearSent();
                    Press("BattleRecord");
                    Assert.True(GameBoot.RunUntil(() => Battle, 300), "the record's battle did not start");
                    Assert.True(GameBoot.RunUntil(() => !Battle, 900), "the record's battle did not end");
                    Assert.DoesNotContain(boot.Sent(), l => l.StartsWith("EventsRequest"));
                    Assert.True(GameBoot.RunUntil(() => Battle, 300), "the record was not played again");
                }
                finally { PlayerLoop.CallOnGUI = false; }
            }
        }

        // Job "Debug tools" (developer login): at the login window, LoginDebug adds the login form (LoginDebugger); its
        // Login connects where the settings point (xml/debug/loginHost, loginPort: the server stand-in) and logs in with
        // the typed user id, which the login return keeps (xml/uid) as it closes the form; the town opens.
        [Fact]
        public void DeveloperLoginEntersTheTown()
        {
            using (GameBoot boot = new GameBoot())
            {
                PlayerPrefs.SetInt("xml/serverId", 1);
                PlayerPrefs.SetString("xml/debug/loginHost", "127.0.0.1");
                PlayerPrefs.SetInt("xml/debug/loginPort", boot.Server.GamePort);
                PlayerLoop.CallOnGUI = true;
                try
                {
                    Press("");
                    Press("LoginDebug");
                    Assert.NotNull(GameObject.Find("LoginDebugger"));
                    // The panel hidden (its corner button again), the form's id field is the first text field.
                    Press("");
                    GUI.Type("hero");
                    Press("Login");
                    Assert.True(GameBoot.RunUntil(() => boot.Server.Log.Any(l => l.StartsWith("recv Login ") && l.Contains("platFormId=hero")), 300), "no login");
                    Assert.True(GameBoot.RunUntil(() => GameBoot.Open("MainUi.MainUiPanel") != null, 600), "the town did not open");
                    Assert.Null(GameObject.Find("LoginDebugger"));
                    Assert.Equal("hero", PlayerPrefs.GetString("xml/uid"));
                }
                finally { PlayerLoop.CallOnGUI = false; }
            }
        }

        // Job "Debug tools" (test windows): OpenTest opens UITest (its counts, bound to CounterViewModel), whose Close closes it;
        // OpenThanksTest opens UI_ThanksTest, whose Confirm closes it.
        [Fact]
        public void TestWindowsOpenFromThePanelAndClose()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                PlayerLoop.CallOnGUI = true;
                try
                {
                    Press("");
                    Press("OpenTest");
                    Ui.BaseWindow test = GameBoot.Open("Ui.Test.TestPanel");
                    Assert.NotNull(test);
                    Assert.NotNull(GameBoot.Find("StackPanel/Count2", test));
                    boot.Click("Close/Btn", test);
                    Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Ui.Test.TestPanel") == null, 60), "UITest stayed");
                    Press("OpenThanksTest");
                    Ui.BaseWindow thanks = GameBoot.Open("Dialogs.ThanksTestDialog");
                    Assert.NotNull(thanks);
                    boot.Click("Confirm/Btn", thanks);
                    Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Dialogs.ThanksTestDialog") == null, 60), "UI_ThanksTest stayed");
                }
                finally { PlayerLoop.CallOnGUI = false; }
            }
        }
    }
}
