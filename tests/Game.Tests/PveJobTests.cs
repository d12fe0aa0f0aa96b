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
            // The town's loading view fades out before the user acts.
            Assert.True(GameBoot.RunUntil(() => GameBoot.Open("App.Loading.LoadingView") == null, 300), "the loading view stayed");
        }

        // Job "Story dungeon": the dungeon-entrance area opens UIDungeon (GuiManager.acro) with the town's normal stages;
        // a stage not cleared yet (2002) sends ChangeScene; the server's #8 (the instance: two battles to fight) and #4 enter the dungeon,
        // whose loading end places the battles' monsters.
        [Fact]
        public void DungeonStageEntersTheDungeonWithItsMonsters()
        {
            using (GameBoot boot = new GameBoot())
            {
                LogIn(boot);
                Ui.BaseWindow dungeon = GameBoot.Globals.GetGuiManager().acro();
                Assert.Equal(new[] { "Wolf Den", "Bandit Camp" }, Labels(dungeon, "Label"));
                Assert.Equal("100/120", GameBoot.Find("TextTiLi", dungeon).GetComponent<UILabel>().text);
                boot.ClearSent();
                Tap("1", dungeon);
                Assert.Equal("ChangeScene stateId=0 sceneId=2002", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Globals.GetActorManager().abrv(10100) != null, 120), "the monsters were not placed");
                Assert.Equal(2002, GameBoot.Globals.GetGameFlow().GetCurrentSceneId());
                Assert.True(GameBoot.Globals.Dungeon.HasActiveBattles());
                Assert.EndsWith("Sand Demon", GameBoot.Globals.GetActorManager().abrv(10200).GetActorInfo().Name);
            }
        }

        // Job "Sweep": a cleared stage (2001, fast explore unlocked) asks sweep or enter; the sweep opens UIDungeonRaids
        // with the stage; Start with no instant sweeps left (VIP 0) asks first, its OK sends SceneListRequest; the reply's
        // rounds are listed with their rewards, and the sweep, done at once, is claimed (NoArgRequestAB).
        [Fact]
        public void SweepListsTheRewardsOfEachRound()
        {
            using (GameBoot boot = new GameBoot())
            {
                LogIn(boot);
                Ui.BaseWindow dungeon = GameBoot.Globals.GetGuiManager().acro();
                Tap("0", dungeon);
                BoxButton(1);
                Ui.BaseWindow raids = GameBoot.Open("DungeonRaids.DungeonRaidsPanel");
                Assert.NotNull(raids);
                Assert.Equal(new[] { "Wolf Den" }, Labels(raids, "DungeonName"));
                boot.ClearSent();
                Tap("StartRaids", raids);
                BoxButton(0);
                Assert.True(GameBoot.RunUntil(() => Labels(raids, "ItemText").Length == 2, 60), "the rounds were not listed");
                Assert.Equal(new[] { "SceneListRequest sceneId=[2001] first=1 second=0 third=0", "NoArgRequestAB" }, boot.Sent());
                string[] rewards = Labels(raids, "ItemText");
                Assert.Contains("铁矿石+2", rewards[0]);
                Assert.Contains("+100", rewards[0]);
                Assert.Contains("精铁+1", rewards[1]);
            }
        }

        // A tap on the open message box's shown button of this index (0: OK, its first callback; 1: the other).
        static void BoxButton(int index)
        {
            Ui.BaseWindow box = GameBoot.Open("Game.MessageBox.MessageBox2");
            Assert.NotNull(box);
            List<GameObject> buttons = new List<GameObject>();
            foreach (Transform t in box.GameObject.GetComponentsInChildren<Transform>())
                if (t.name == "Btn" && t.gameObject.activeInHierarchy) buttons.Add(t.gameObject);
            UICamera.Notify(buttons[index], "OnClick", null);
            GameBoot.Frames(2);
        }

        static string[] Labels(Ui.BaseWindow window, string name)
        {
            List<string> texts = new List<string>();
            foreach (UILabel label in window.GameObject.GetComponentsInChildren<UILabel>())
                if (label.name == name && label.gameObject.activeInHierarchy) texts.Add(label.text);
            return texts.ToArray();
        }
    }
}
