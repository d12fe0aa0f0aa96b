using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The guild's events, activities and guild battle, driven on the booted program from the login against the server
    /// stand-in, whose guild script answers the requests (stubs/Server/scripts/guild.yaml).
    /// </summary>
    [Collection("engine")]
    public class GuildBattleJobTests
    {
        static void Tap(Ui.BaseWindow window, string name)
        {
            UICamera.Notify(GameBoot.Find(name, window).GetComponentsInChildren<UIEventListener>(true)[0].gameObject, "OnClick", null);
            GameBoot.Frames(1);
        }

        // The labels of a list; none while it is hidden (the fight record until a stronghold's news came).
        static string[] Rows(Ui.BaseWindow window, string list)
        {
            GameObject go = GameBoot.Find(list, window, false);
            return go == null ? new string[0] : go.GetComponentsInChildren<UILabel>(true).Select(l => l.text).ToArray();
        }

        static string Plain(string text) { return System.Text.RegularExpressions.Regex.Replace(text, @"\[[0-9a-fA-F]{6}\]", ""); }

        static Ui.BaseWindow Opened(string typeName)
        {
            Assert.True(GameBoot.RunUntil(() => GameBoot.Open(typeName) != null, 120), typeName + " did not open");
            return GameBoot.Open(typeName);
        }

        // The dock's "Army", then the create tab: the hero makes 飞鹰 (army 9, its leader) and the window turns to it.
        static Ui.BaseWindow CreateArmy(GameBoot boot)
        {
            GameBoot.OpenDock();
            global::Player.PlayerInput.Click("Dock/Army/StackPanel/Button/Btn");
            Ui.BaseWindow army = Opened("ArmyPanels.ArmyPage");
            Tap(army, "MyArmy");
            Ui.BaseWindow create = Opened("App.Army.Create.ArmyCreateTab");
            boot.Type("NewArmyName", "飞鹰", create);
            Tap(create, "Create");
            Ui.BaseWindow mine = Opened("MyArmyView.MyArmyView2");
            Assert.True(GameBoot.RunUntil(() => Rows(mine, "MyMembers").Length > 0, 120));
            return army;
        }

        [Fact]
        public void ArmyEvents()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                Ui.BaseWindow army = CreateArmy(boot);
                boot.ClearSent();
                Tap(army, "ArmyMessage");
                Ui.BaseWindow events = Opened("Game.ArmyMessage.ArmyMessageTab");
                Assert.Equal(new[] { "ArmyInfoRequest questTag=9 type=ARMY_EVENT id=1" }, boot.Sent());
                Assert.True(GameBoot.RunUntil(() => Rows(events, "Events").Length == 2, 120));
                Assert.Equal(new[] { "Yun创建了军团", "阿石加入了军团" }, Rows(events, "Events"));
                Tap(events, "MessageClose");
                Assert.NotNull(Opened("MyArmyView.MyArmyView2"));
            }
        }

        // A label's text; "" while the label has had none (no UILabel yet).
        static string Label(string name, Ui.BaseWindow window)
        {
            UILabel label = GameBoot.Find(name, window).GetComponent<UILabel>();
            return label == null ? "" : label.text;
        }

        static bool Enabled(Ui.BaseWindow window, string name) { return GameBoot.Find(name, window).GetComponentsInChildren<UIButton>(true)[0].isEnabled; }

        // After hero's login, a new army's guild battle map and its first stronghold's battle window (EnterHero).
        static Ui.BaseWindow OpenStronghold(GameBoot boot)
        {
            boot.Login("hero");
            Ui.BaseWindow map = OpenMap(boot, CreateArmy(boot));
            Assert.True(GameBoot.RunUntil(() => Label("MapText1", map) != "", 120));
            boot.Click("EnterHero/Btn", map);
            return Opened("ArmyBattleView.ArmyBattleView2");
        }

        // The army's activity tab, then the guild battle's Join: the map of the hero dungeons.
        static Ui.BaseWindow OpenMap(GameBoot boot, Ui.BaseWindow army)
        {
            Tap(army, "ArmyActivity");
            Ui.BaseWindow activity = Opened("App.Army.Views.ArmyActivityTab");
            Assert.True(GameBoot.RunUntil(() => Rows(activity, "Activities").Length > 0, 120));
            boot.ClearSent();
            boot.Click("Join/Btn", activity);
            return Opened("ArmyBattles.ArmyBattleMapView");
        }

        [Fact]
        public void GuildBattle()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                Ui.BaseWindow map = OpenMap(boot, CreateArmy(boot));
                Assert.Equal(new[] { "IdRequestAB id=2261" }, boot.Sent());
                Assert.True(GameBoot.RunUntil(() => Label("MapText1", map) == "东寨 龙骑", 120));
                Assert.Equal("今晚20:00开战", Label("MapText4", map));

                boot.ClearSent();
                boot.Click("EnterHero/Btn", map);
                Ui.BaseWindow battle = Opened("ArmyBattleView.ArmyBattleView2");
                Assert.Equal(new[] { "IdRequestX id=226101" }, boot.Sent());
                Assert.True(GameBoot.RunUntil(() => Rows(battle, "RealTimes").Length > 0 && Rows(battle, "TeamData").Length > 0, 120));
                Assert.Equal("Old Mine", Plain(Label("InstanceName", battle)));
                Assert.Equal("青云", Plain(Label("LeftArmyName", battle)));
                Assert.Equal("剩余人数：12", Plain(Label("LeftArmyCount", battle)));
                Assert.StartsWith("青云\nfightingcapacity : 52000", Plain(Label("Occupant", battle)));
                Assert.Contains("小青juntuanzhan-sheng", Rows(battle, "RealTimes").Select(Plain));
                Assert.Equal(new[] { "2026-12-13 第一轮", "2026-12-13 第二轮" }, Rows(battle, "TeamData").Select(Plain).Where(t => t.StartsWith("2026")).ToArray());
                Assert.Equal("第1位 : 青云\n第2位 : 白虎\n", Plain(Label("Queue", battle)));

                // Sign up to attack: the hero's army joins the queue, third; then aid may be sent, which brings the buffs.
                boot.ClearSent();
                Tap(battle, "Fight");
                Assert.Equal(new[] { "IdRequestAA id=226101" }, boot.Sent());
                Assert.True(GameBoot.RunUntil(() => Plain(Label("MyPos", battle)) == "我的队列位数：3", 120));
                Assert.True(GameBoot.RunUntil(() => Enabled(battle, "Add"), 60));
                boot.ClearSent();
                Tap(battle, "Add");
                Assert.Equal(new[] { "IdRequestZ id=226101" }, boot.Sent());
                Assert.True(GameBoot.RunUntil(() => Plain(Label("AddText", battle)) == "援助效果：10%\n战意效果：20%", 120));

                // The first bout's replay: its record, downloaded from the game port plus 2 (named by the server's date,
                // the sides and the bout), plays in the battle window to its end, and the main HUD is back.
                UICamera.Notify(GameBoot.Find("RealTimes", battle).GetComponentsInChildren<UIEventListener>()[0].gameObject, "OnClick", null);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("BattleUi.BattleRoundPanel") != null, 300), "the replay did not start");
                Assert.Contains("record GET /Army_Battle_1970_01_01_2_3_1_1", boot.Server.Log);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("BattleUi.BattleRoundPanel") == null && GameBoot.Open("MainUi.MainUiPanel") != null, 900), "the replay did not end");
                Assert.Null(GameBoot.Open("ArmyBattleView.ArmyBattleView2"));
            }
        }

        // What the army may not reach yet: an activity above the army's level shows its level label and no Join (the row of
        // id 2 never shows; the guild battle, the auction and the exploration, of level 1, have theirs); a hero dungeon the hero has not reached (sort order above setting 10001) is off the map.
        [Fact]
        public void ActivitiesAndDungeonsOutOfReach()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                Ui.BaseWindow army = CreateArmy(boot);
                Tap(army, "ArmyActivity");
                Ui.BaseWindow activity = Opened("App.Army.Views.ArmyActivityTab");
                Assert.True(GameBoot.RunUntil(() => Rows(activity, "Activities").Length > 0, 120));
                Assert.Equal(new[] { "huodong-4001", "huodong-7006", "huodong-1002", "huodong-4003" }, Rows(activity, "Activities").Select(Plain).Where(t => t.StartsWith("huodong-") && !t.EndsWith("-des")).ToArray());
                Assert.Equal(3, GameBoot.Find("Activities", activity).GetComponentsInChildren<UIButton>().Count(b => b.transform.parent.name == "Join"));
                Assert.Single(GameBoot.Find("Activities", activity).GetComponentsInChildren<UILabel>(), l => l.name == "Lock");

                boot.Click("Join/Btn", activity);
                Ui.BaseWindow map = Opened("ArmyBattles.ArmyBattleMapView");
                Assert.Equal(new[] { "Old Mine", "Marsh" }, GameBoot.Find("Pages/Pages", map).GetComponentsInChildren<UILabel>().Select(l => Plain(l.text)).ToArray());
                Assert.Null(GameBoot.Find("NotStart", map, false));
            }
        }

        // Aid is off until the army is in the queue; the commander of the occupying army may not attack its own stronghold
        // (Fight off); another stronghold is watched in place of the one before (IdRequestY, then IdRequestX).
        [Fact]
        public void GuildBattleRefusals()
        {
            using (GameBoot boot = new GameBoot())
            {
                Ui.BaseWindow battle = OpenStronghold(boot);
                Assert.True(GameBoot.RunUntil(() => Rows(battle, "RealTimes").Length > 0, 120));
                Assert.False(Enabled(battle, "Add"));
                Assert.True(Enabled(battle, "Fight"));

                // The hero's id (#215 level 1) is the occupier's side: he commands it.
                boot.Receive(42, "{id: 226101, rank: 1, info: {header: {version: 1, flags: 3, sender: 飞鹰, recipient: 白虎, priority: 1, ttl: 5, hops: 0}, items: []}, stats: {id: 1, title: 飞鹰, points: 3000, rank: 4, bonus: 1}}");
                Assert.False(Enabled(battle, "Fight"));
                Assert.True(Enabled(battle, "Add"));
                Assert.Equal("飞鹰", Plain(Label("LeftArmyName", battle)));

                boot.ClearSent();
                Tap(battle, "2");
                Assert.Equal(new[] { "IdRequestY id=226101", "IdRequestX id=226102" }, boot.Sent());
            }
        }

        // A bout still fought (its report time ahead of the server's clock) offers no replay; once its clock runs out, it does.
        [Fact]
        public void BoutReplayIsOfferedWhenItsClockRunsOut()
        {
            using (GameBoot boot = new GameBoot())
            {
                Ui.BaseWindow battle = OpenStronghold(boot);
                Assert.True(GameBoot.RunUntil(() => Rows(battle, "RealTimes").Length > 0, 120));
                int over = GameBoot.Globals.GetLocalLogic().GetServerTime() + 2;
                boot.Receive(42, "{id: 226101, rank: 1, info: {header: {version: 2, flags: 3, sender: 青云, recipient: 白虎, priority: 2, ttl: 12, hops: 0}, items: [{header: {version: 2, flags: 3, sender: 小青, recipient: 老白, priority: 2}, sequence: 1, retries: 1, checksum: " + over + "}]}, stats: {id: 2, title: 青云, points: 52000, rank: 2, bonus: 3}}");
                Assert.Null(GameBoot.Find("LookBattle", battle, false));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("LookBattle", battle, false) != null, 150), "no replay offered");
            }
        }

        // A team fight's replay (its LookTeamBattle): one record a round, named by the fight's date, the sides, the kind
        // and the round, downloaded in turn; its rounds play in the battle window and the main HUD is back.
        [Fact]
        public void TeamFightReplayPlaysItsRounds()
        {
            using (GameBoot boot = new GameBoot())
            {
                Ui.BaseWindow battle = OpenStronghold(boot);
                Assert.True(GameBoot.RunUntil(() => Rows(battle, "TeamData").Length > 0, 120));
                UICamera.Notify(GameBoot.Find("TeamData", battle).GetComponentsInChildren<UIEventListener>()[0].gameObject, "OnClick", null);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("BattleUi.BattleRoundPanel") != null, 300), "the replay did not start");
                Assert.Equal(new[] { "record GET /Army_Battle_2026_12_13_1_3_1_1", "record GET /Army_Battle_2026_12_13_1_3_1_2" }, boot.Server.Log.Where(l => l.StartsWith("record ")).ToArray());
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("BattleUi.BattleRoundPanel") == null && GameBoot.Open("MainUi.MainUiPanel") != null, 1800), "the replay did not end");
            }
        }
    }
}
