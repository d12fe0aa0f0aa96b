using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs of section D (PvE content), driven on the booted program after the login.</summary>
    [Collection("engine")]
    public class PveJobTests
    {
        // A tap on the named button of the window: NGUI sends it to the button's Btn child (a radio button's ToggleBtn).
        internal static void Tap(string name, Ui.BaseWindow window)
        {
            Transform button = GameBoot.Find(name, window).transform;
            Transform target = button.Find("Btn") ?? button.Find("ToggleBtn") ?? button;
            UICamera.Notify(target.gameObject, "OnClick", null);
        }

        // What the hero's login also tells of the PvE state (stubs/Server/scripts/pve.yaml lists it for world.yaml's
        // login): 40 bag places (#101), the hero dungeon's attempts (#105), the trial's tries (#119), boosts (#106) and
        // opponents (#108).
        static readonly string[][] LoginData =
        {
            new[] { "101", "{capacity: 0, bins: [{type: 1, value: 40}]}" },
            new[] { "105", "{items: [{attack: 2261, defense: 0, speed: 0}]}" },
            new[] { "119", "{height: 1, items: [{id: 6009, number: 2, threshold: 5}]}" },
            new[] { "106", "{values: [0, 0, 0]}" },
            new[] { "108", "{items: [{name: Lan, level: 1, health: 1, experience: 900}, {name: Mo, level: 0, health: 2, experience: 1100}, {name: Qin, level: 1, health: 3, experience: 1300}, {name: Wei, level: 0, health: 1, experience: 1500}]}" },
        };

        // The login (GameBoot.Login) with its PvE state, then the town's loading view fades out before the user acts.
        static void LogIn(GameBoot boot)
        {
            boot.Login("hero");
            foreach (string[] packet in LoginData) boot.Receive(int.Parse(packet[0]), packet[1]);
            Assert.True(GameBoot.RunUntil(() => GameBoot.Open("App.Loading.LoadingView") == null, 300), "the loading view stayed");
        }

        // The walk into the town's dungeon entrance (town001's /Areas/DungeonEntrance): a tap on it (a press NGUI hands to
        // its fall-through object) walks the player there, and the area opens UIDungeon (LocalPlayerController.OnTriggerArea).
        internal static Ui.BaseWindow WalkIntoTheEntrance()
        {
            Assert.True(GameBoot.RunUntil(() => GameBoot.Globals.GetLocalPlayerController().IsIdle(), 120), "input stayed blocked");
            Vector3 entrance = GameObject.Find("/Areas/DungeonEntrance").transform.position;
            UICamera.GetTouch(-1).pos = Camera.main.WorldToScreenPoint(entrance);
            UICamera.Notify(null, "OnPress", true);
            UICamera.Notify(null, "OnPress", false);
            Transform player = GameBoot.Globals.GetActorManager().MainPlayer.GetTransform();
            Assert.True(GameBoot.RunUntil(() => GameBoot.Open("DungeonWindow.DungeonWindow") != null
                && Mathf.Abs(player.position.x - entrance.x) < 0.1f && Mathf.Abs(player.position.z - entrance.z) < 0.1f, 300), "UIDungeon did not open");
            return GameBoot.Open("DungeonWindow.DungeonWindow");
        }

        // Job "Story dungeon": the walk into the dungeon entrance opens UIDungeon (GuiManager.OpenDungeon) with the town's normal stages;
        // a stage not cleared yet (2002) sends ChangeScene; the server's #8 (the instance: two battles to fight) and #4 enter the dungeon,
        // whose loading end places the battles' monsters.
        [Fact]
        public void DungeonStageEntersTheDungeonWithItsMonsters()
        {
            using (GameBoot boot = new GameBoot())
            {
                LogIn(boot);
                Ui.BaseWindow dungeon = WalkIntoTheEntrance();
                Assert.Equal(new[] { "Wolf Den", "Bandit Camp" }, Labels(dungeon, "Label"));
                Assert.Equal("100/120", GameBoot.Find("TextTiLi", dungeon).GetComponent<UILabel>().text);
                boot.ClearSent();
                Tap("1", dungeon);
                Assert.Equal("ChangeScene stateId=0 sceneId=2002", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Globals.GetActorManager().FindActor(10100) != null, 120), "the monsters were not placed");
                Assert.Equal(2002, GameBoot.Globals.GetGameFlow().GetCurrentSceneId());
                Assert.True(GameBoot.Globals.Dungeon.HasActiveBattles());
                Assert.EndsWith("Sand Demon", GameBoot.Globals.GetActorManager().FindActor(10200).GetActorInfo().Name);
            }
        }

        // Entering a stage needs 5 stamina: with none left the stamina purchase is offered instead of the scene change,
        // and its OK buys (the spend notice, then PairRequestL 6011, the first purchase of the day).
        [Fact]
        public void DungeonEntryWithoutStaminaOffersToBuyIt()
        {
            using (GameBoot boot = new GameBoot())
            {
                LogIn(boot);
                boot.Receive(119, "{height: 1, items: [{id: 6011, number: 0, threshold: 5}]}");
                boot.Receive(53, "{flags: 1000000, timestamp: 0}");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Globals.GetLocalPlayerState().SyncVersion() == 0, 30), "the stamina stayed");
                Ui.BaseWindow dungeon = GameBoot.Globals.GetGuiManager().OpenDungeon();
                boot.ClearSent();
                Tap("1", dungeon);
                BoxButton(0);
                Assert.Equal(new[] { "BoolFlagRequest id=10 value=20 flag=0", "PairRequestL stateId=0 first=6011 second=1" }, boot.Sent());
            }
        }

        // Job "Sweep": in UIDungeon (the walk into the entrance) a cleared stage (2001, fast explore unlocked) asks sweep or enter; the sweep opens UIDungeonRaids
        // with the stage; Start with no instant sweeps left (VIP 0) asks first, its OK sends SceneListRequest; the reply's
        // rounds are listed with their rewards, and the sweep, done at once, is claimed (NoArgRequestAB).
        [Fact]
        public void SweepListsTheRewardsOfEachRound()
        {
            using (GameBoot boot = new GameBoot())
            {
                LogIn(boot);
                Ui.BaseWindow dungeon = WalkIntoTheEntrance();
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

        // Job "Hero dungeon": the world map's hero dungeon (EnterElite) opens UIDungeonHero, which asks today's heroes
        // (IdRequestI -> #65) and its attempts (IdRequestAB -> #105); the ranking tab asks the ranking (IdRequestJ -> #66);
        // with no attempt left the challenge button resets (IdRequest), whose #105 gives one.
        [Fact]
        public void HeroDungeonShowsTodaysHeroesRankingAndResets()
        {
            using (GameBoot boot = new GameBoot())
            {
                LogIn(boot);
                GameBoot.OpenDock();
                boot.Click("StackPanel/Dock/WorldMap/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Ui.BaseWindow map = GameBoot.Open("App.WorldMap.Views.WorldMapWindow");
                boot.ClearSent();
                Tap("2261", map);
                Ui.BaseWindow hero = GameBoot.Open("DungeonHeroes.DungeonHeroPanel");
                Assert.Equal(new[] { "IdRequestI id=2261", "IdRequestAB id=2261" }, boot.Sent());
                Assert.EndsWith("Old Mine", Label(hero, "HeroName"));
                Assert.StartsWith("Lan", Label(hero, "Text1"));
                Assert.Equal("Lv:18", Label(hero, "Lv2"));
                Assert.Contains("yingxiongfuben-zengjiacishu", Label(hero, "TiaoZhan"));
                boot.ClearSent();
                Tap("PaiHang", hero);
                Assert.Equal(new[] { "IdRequestJ id=2261" }, boot.Sent());
                Assert.Equal(new[] { "Qin", "Wei", "--" }, new[] { Label(hero, "Hero1Name"), Label(hero, "Hero2Name"), Label(hero, "Hero3Name") });
                Assert.Equal("Zhao", Label(hero, "Hero4Name"));
                boot.ClearSent();
                Tap("TiaoZhan", hero);
                Assert.Equal(new[] { "BoolFlagRequest id=11 value=20 flag=0", "IdRequest id=2261" }, Confirm("花费20元宝重置英雄副本？", boot));
                Assert.Contains("yingxiongfuben-tiaozhananniu", Label(hero, "TiaoZhan"));
            }
        }

        // Job "Trial": the HUD's Arena opens UIFightTemple on the trial (TabTenCut) with its opponents and the tries left;
        // a boost asks, its OK sends IdRequestAC and #106 shows the boost; the refresh sends NoArgRequestU and #108 lists
        // the new opponents; the challenge sends PairRequestL(6009).
        [Fact]
        public void TrialBoostsRefreshesAndChallenges()
        {
            using (GameBoot boot = new GameBoot())
            {
                LogIn(boot);
                boot.Click("Side/Arena/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Assert.NotNull(GameBoot.Open("FightTemple.FightTempleView"));
                Ui.BaseWindow trial = GameBoot.Open("TenCutPanels.TenCutPanel");
                Assert.Equal(new[] { "Lan", "Mo", "Wei", "Qin" }, Array.ConvertAll(Labels(trial, "OppName"), t => t.Substring(t.IndexOf(']') + 1)));
                Assert.Contains("剩余挑战次数：[28d800]3", Label(trial, "CanChallengeNum"));
                boot.ClearSent();
                Tap("PromoteAttack", trial);
                BoxButton(0);
                Assert.Equal(new[] { "IdRequestAC id=0" }, boot.Sent());
                Assert.EndsWith("攻击提升11%", Label(trial, "AttackGain"));
                boot.ClearSent();
                Tap("TenCutRefresh", trial);
                Assert.Equal(new[] { "BoolFlagRequest id=14 value=10 flag=0", "NoArgRequestU" }, Confirm("花费10元宝刷新对手？", boot));
                Assert.Contains("Zhao", Labels(trial, "OppName")[0]);
                boot.ClearSent();
                Tap("TenCutChallenge", trial);
                Assert.Equal(new[] { "PairRequestL stateId=0 first=6009 second=-1" }, boot.Sent());
            }
        }

        // The text of the window's shown label with this name (or of the label on the button with this name).
        static string Label(Ui.BaseWindow window, string name)
        {
            return GameBoot.Find(name, window).GetComponentInChildren<UILabel>().text;
        }

        // The open spending reminder (PayRemindConfig's text with its price) confirmed by its OK: what that sent.
        static List<string> Confirm(string text, GameBoot boot)
        {
            Ui.BaseWindow box = GameBoot.Open("Game.MessageBox.MessageBox2");
            Assert.EndsWith(text, GameBoot.Text("StackPanel/Label", box));
            boot.Click("StackPanel/StackPanel/OK/Btn", box);
            return boot.Sent();
        }

        // A tap on the open message box's shown button of this index (0: OK, its first callback; 1: the other).
        static void BoxButton(int index)
        {
            Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Game.MessageBox.MessageBox2") != null && GameBoot.Open("Game.MessageBox.MessageBox2").GameObject != null, 30), "no message box");
            Ui.BaseWindow box = GameBoot.Open("Game.MessageBox.MessageBox2");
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
