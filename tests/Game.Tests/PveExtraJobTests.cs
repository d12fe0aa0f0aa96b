using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs 6-8 of section D (world boss, mysterious exploration, gold island) and the hero dungeon's challenge, driven on the booted program.</summary>
    [Collection("engine")]
    public class PveExtraJobTests
    {
        // The exciting list as the user opens it (the HUD's ClickExcitingActivity; account islander or quizzer: the island and
        // adventure functions, an army, the activities' days and hours at the login, S2C #63): its first pages are the
        // limited-time gold island (1001) and exploration (1002); the page picked and GoTo open the activity's window.
        static Ui.BaseWindow OpenFromTheList(GameBoot boot, string account, int page, string window)
        {
            boot.Login(account);
            boot.Click("Side/ClickExcitingActivity/Btn", GameBoot.Open("MainUi.MainUiPanel"));
            Ui.BaseWindow view = GameBoot.Open("App.ActivityPanel.ActivityView");
            Assert.True(GameBoot.RunUntil(() => GameBoot.Find("Pages/Items", view).transform.childCount >= 2, 120), "the pages were not built");
            Assert.Equal(new[] { "[e6c792]wurenwutishi-3", "[e6c792]wurenwutishi-6" }, new[] { 1, 2 }.Select(n => GameBoot.Text("Pages/Items/StackPanel/Tips/Items/Tip#" + n, null)).ToArray());
            boot.Click("Pages/Items/StackPanel/Page/Btn#" + page);
            boot.ClearSent();
            boot.Click("GoTo/Btn", view);
            Assert.True(GameBoot.RunUntil(() => GameBoot.Open(window) != null, 120), window + " did not open");
            return GameBoot.Open(window);
        }

        // Job "Mysterious exploration": the exciting list's page of activity 1002 (GoTo: OpenMisteriosoExplore) asks for the exploration (NoArgRequestX); its reply
        // (S2C #63 the activity's hours, #183 the round's scenes, #184 the choice so far) opens UIMisteriosoExplore with the
        // three scenes (ExploreConfig) and their rewards; the second scene's button, none chosen yet, sends it free
        // (IdRequestAE), and the reply (#184) marks it chosen and greys the others.
        [Fact]
        public void ExplorationShowsTheScenesAndAChoiceMarksOne()
        {
            using (GameBoot boot = new GameBoot())
            {
                Ui.BaseWindow explore = OpenFromTheList(boot, "islander", 2, "App.Explore.ExploreEntryView");
                Assert.Equal("NoArgRequestX", Assert.Single(boot.Sent()));
                Assert.Equal(new[] { "幽林", "古洞", "荒漠" }, new[] { "IconName1", "IconName2", "IconName3" }.Select(n => GameBoot.Text(n, explore).Substring(GameBoot.Text(n, explore).IndexOf(']') + 1)).ToArray());
                Assert.EndsWith("精铁", GameBoot.Text("SmallRewardName2", explore));
                boot.ClearSent();
                boot.Click("EnterExplore2/Btn", explore);
                Assert.Equal("IdRequestAE id=2", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("Icon2Click", explore, false) != null, 60), "the chosen scene was not marked");
                Assert.NotNull(GameBoot.Find("DisGray1", explore, false));
                Assert.Null(GameBoot.Find("DisGray2", explore, false));
            }
        }

        // Rules of the exploration's scene buttons: the chosen scene again is free; another scene asks for the fee
        // (200000 money) first: Cancel sends nothing, OK with too little money (5000) tells the shortfall
        // and sends nothing (islander has 5000).
        [Fact]
        public void ExplorationChargesForAnotherSceneAndRefusesWithoutTheMoney()
        {
            using (GameBoot boot = new GameBoot())
            {
                Ui.BaseWindow explore = OpenFromTheList(boot, "islander", 2, "App.Explore.ExploreEntryView");
                boot.Click("EnterExplore2/Btn", explore);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("Icon2Click", explore, false) != null, 60), "the chosen scene was not marked");
                boot.ClearSent();
                boot.Click("EnterExplore2/Btn", explore);
                Assert.Equal("IdRequestAE id=2", Assert.Single(boot.Sent()));
                Assert.Null(GameBoot.Open("Game.MessageBox.MessageBox2"));
                boot.ClearSent();

                boot.Click("EnterExplore3/Btn", explore);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Game.MessageBox.MessageBox2") != null, 10), "no fee was asked");
                boot.Click("StackPanel/StackPanel/Cancel/Btn", GameBoot.Open("Game.MessageBox.MessageBox2"));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Game.MessageBox.MessageBox2") == null, 10), "the fee box stayed");
                Assert.Empty(boot.Sent());

                boot.Click("EnterExplore3/Btn", explore);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Game.MessageBox.MessageBox2") != null, 10), "no fee was asked");
                boot.Click("StackPanel/StackPanel/OK/Btn", GameBoot.Open("Game.MessageBox.MessageBox2"));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Game.MessageBox.MessageBox2")?.GameObject.GetComponentInChildren<UILabel>().text.Contains("还差195000") == true, 10), "the shortfall was not told");
                Assert.Empty(boot.Sent());
            }
        }

        // The exploration's quiz: past the round's first half hour (account quizzer: the login's server time is 00:40)
        // the window shows the quiz (question 1 of MisteriosoExploreQuestionConfig, odd: "more people") in place of the
        // choice, with the scenes greyed while none is explored.
        [Fact]
        public void ExplorationAsksItsQuizInTheRoundsSecondHalfHour()
        {
            using (GameBoot boot = new GameBoot())
            {
                Ui.BaseWindow explore = OpenFromTheList(boot, "quizzer", 2, "App.Explore.ExploreEntryView");
                GameBoot.Frames(2);
                Assert.EndsWith("哪个秘境的人更多?", GameBoot.Text("QuestionDescription", explore));
                Assert.Equal("jia", GameBoot.Find("PeopleMoreLess", explore).GetComponent<UISprite>().spriteName);
                Assert.Null(GameBoot.Find("Kapai1", explore, false));
                Assert.NotNull(GameBoot.Find("DisGray1", explore, false));
                Assert.NotNull(GameBoot.Find("DisGray3", explore, false));
            }
        }

        // Job "Gold island": the exciting list's page of activity 1001 (GoTo: OpenIsland; islander's login tells the island state,
        // S2C #187: no boost yet, bonus multiplier 1, scores 120 and 35) opens UIIsland on its islands tab, which asks for the copper
        // island's mines (OptionalPairRequest 2 2); the reply (S2C #186) lists the ten mines, two held. A paid boost
        // (damage for money: OptionalPairRequest 4 0) is answered by #187, which the boosts line shows, and the boosts left
        // (VIP 0's stat05, 5, less the boosts used) drop to 4. The rewards tab
        // asks for the rewards (3 0, 7 0); #185 (the battle log) and #189 (the top holders) open it with the copper rows.
        [Fact]
        public void GoldIslandListsTheMinesBuysABoostAndShowsTheRewards()
        {
            using (GameBoot boot = new GameBoot())
            {
                Ui.BaseWindow tab = OpenFromTheList(boot, "islander", 1, "IslandTabs.ResourceTab");
                Assert.Equal("OptionalPairRequest id=2 value=2", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("Islands", tab).GetComponentsInChildren<UILabel>().Length == 10, 60), "the mines were not listed");
                string[] mines = GameBoot.Find("Islands", tab).GetComponentsInChildren<UILabel>().Select(l => l.text).ToArray();
                Assert.Contains("Lan", mines[0]);
                Assert.Contains("Mo", mines[1]);
                Assert.EndsWith("juntuanzhan-weizhanling", mines[2]);
                Assert.EndsWith("0% + 11%\n0% + 11%", GameBoot.Text("AttrValue", tab));
                Assert.EndsWith("剩余鼓舞次数：5", GameBoot.Text("AddCount", tab));
                boot.ClearSent();
                boot.Click("MoneyDamage/Btn", tab);
                Assert.Equal("OptionalPairRequest id=4 value=0", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Text("AttrValue", tab).Contains("10% + 11%"), 30), "the boost was not shown");
                Assert.EndsWith("剩余鼓舞次数：4", GameBoot.Text("AddCount", tab));

                boot.ClearSent();
                boot.Click("Reward/ToggleBtn", GameBoot.Open("IslandPages.IslandPage"));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("IslandReward.IslandRewardTab") != null, 60), "the rewards tab did not open");
                Assert.Equal(new[] { "OptionalPairRequest id=3 value=0", "OptionalPairRequest id=7 value=0" }, boot.Sent());
                Ui.BaseWindow rewards = GameBoot.Open("IslandReward.IslandRewardTab");
                GameBoot.Frames(2);
                Assert.Contains("Qin", GameBoot.Text("BestName", rewards));
                Assert.Equal(new[] { "铜矿奖励", "铜矿霸主" }, GameBoot.Find("Rewards", rewards).GetComponentsInChildren<UILabel>().Where(l => l.name == "RewardName").Select(l => l.text.Substring(l.text.IndexOf(']') + 1)).ToArray());
                string[] records = GameBoot.Find("Records", rewards).GetComponentsInChildren<UILabel>().Select(l => l.text).ToArray();
                Assert.Equal(2, records.Length);
                Assert.Contains(" Lan 5 ", records[1]);
            }
        }

        // The island's tab open on the copper island's mines (as the job test opens it).
        static Ui.BaseWindow OpenIsland(GameBoot boot)
        {
            Ui.BaseWindow tab = OpenFromTheList(boot, "islander", 1, "IslandTabs.ResourceTab");
            Assert.True(GameBoot.RunUntil(() => GameBoot.Find("Islands", tab).GetComponentsInChildren<UILabel>().Length == 10, 60), "the mines were not listed");
            boot.ClearSent();
            return tab;
        }

        // Rules of the island's paid actions: an ingot boost refused by the server for the VIP level (error -2133) tells
        // the VIP level needed (4, below VIP 4); the battle cooldown (S2C #187 stat3, from stat2) shows its clock, and its
        // clear asks first with the cost (10 ingots a clear so far, plus 10: 30 after two), then sends it (5 0); the
        // reply without the cooldown hides the clock.
        [Fact]
        public void GoldIslandTellsTheVipNeededAndChargesTheCooldownClear()
        {
            using (GameBoot boot = new GameBoot())
            {
                Ui.BaseWindow tab = OpenIsland(boot);
                boot.Click("RmbDamage/Btn", tab);
                Assert.Equal("OptionalPairRequest id=4 value=1", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Game.MessageBox.MessageBox2") != null, 30), "the refusal was not told");
                Ui.BaseWindow box = GameBoot.Open("Game.MessageBox.MessageBox2");
                Assert.Contains("VIP4", box.GameObject.GetComponentInChildren<UILabel>().text);
                boot.Click("StackPanel/StackPanel/OK/Btn", box);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Game.MessageBox.MessageBox2") == null, 10), "the box stayed");
                Assert.StartsWith("[ffd801]0% + 11%", GameBoot.Text("AttrValue", tab));

                boot.Receive(187, "{stat2: 0, stat3: 1, stat4: 0, stat5: 0, stat6: 1, stat7: 120, stat9: 35, stat11: 2, stat12: 1}");
                Assert.Matches(@"^\[ff0000\]\[e6c792\]00:0[23]:\d\d$", GameBoot.Text("CoolTime", tab));
                boot.ClearSent();
                boot.Click("ClearTime/Btn", tab);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Game.MessageBox.MessageBox2") != null, 10), "no cost was asked");
                box = GameBoot.Open("Game.MessageBox.MessageBox2");
                Assert.Contains("花费30元宝", box.GameObject.GetComponentInChildren<UILabel>().text);
                Assert.Empty(boot.Sent());
                boot.Click("StackPanel/StackPanel/OK/Btn", box);
                Assert.Equal("OptionalPairRequest id=5 value=0", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("CoolTime", tab, false) == null, 30), "the cooldown stayed");
            }
        }

        // An island battle: a tap on a mine (the copper island's first) attacks it (OptionalPairRequest 6, island * 100 +
        // mine); the reply (S2C #188) starts the island battle, whose report the tab keeps (UiManager "IslandBattleRecord"),
        // and at the battle's end the program goes back to the island.
        [Fact]
        public void GoldIslandMineTapStartsTheIslandBattle()
        {
            using (GameBoot boot = new GameBoot())
            {
                Ui.BaseWindow tab = OpenIsland(boot);
                boot.Click("Islands/Items/StackPanel", tab);
                Assert.Equal("OptionalPairRequest id=6 value=200", boot.Sent()[0]);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("BattleUi.BattleRoundPanel") != null, 300), "the battle did not start");
                Assert.NotNull(GameBoot.Globals.GetUiManager().Find("IslandBattleRecord"));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("IslandPages.IslandPage") != null, 3000), "the island did not come back");
                Assert.Null(GameBoot.Open("BattleUi.BattleRoundPanel"));
                Assert.NotNull(GameBoot.Open("IslandTabs.ResourceTab"));
            }
        }

        // The world boss window as the program opens it: the daily list's first entry (activity 2001; account patron: VIP 1,
        // or slayer) changes to the boss's scene 80001 (ChangeScene), whose answer (S2C #119, #27 the fight, #29 the ranking,
        // #4) enters it, and the main HUD opens UIWorldBoss there.
        static Ui.BaseWindow EnterWorldBoss(GameBoot boot, string account = "patron")
        {
            boot.Login(account);
            boot.Click("Side/QuestDay/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
            boot.Click("Entries/Items/StackPanel/Enter/Btn", GameBoot.Open("Activities3.ActivityPanel3"));
            Assert.True(GameBoot.RunUntil(() => GameBoot.Open("App.WorldBoss.WorldBossPanel") != null, 600), "the world boss did not open");
            Ui.BaseWindow boss = GameBoot.Open("App.WorldBoss.WorldBossPanel");
            GameBoot.Frames(5);
            boot.ClearSent();
            return boss;
        }

        // A tap on the scene's boss area (dungeon001's /Areas/WorldBoss), which walks the player in; the area's place.
        static Vector3 WalkIntoTheBossArea()
        {
            Assert.True(GameBoot.RunUntil(() => GameBoot.Globals.GetLocalPlayerController().IsIdle(), 120), "input stayed blocked");
            Vector3 area = GameObject.Find("/Areas/WorldBoss").transform.position;
            UICamera.GetTouch(-1).pos = Camera.main.WorldToScreenPoint(area);
            UICamera.Notify(null, "OnPress", true);
            UICamera.Notify(null, "OnPress", false);
            return area;
        }

        // Job "World boss": in the boss's scene UIWorldBoss shows the boss's HP, the ranking (the server's two, then the
        // player's own row) and the inspires' bonus; a tap on the scene's boss area (dungeon001's /Areas/WorldBoss) walks
        // the player in, which joins the fight (NoArgRequestM, answered by #27); Inspire (VIP 1) sends NoArgRequestJ, whose
        // reply (S2C #27, one inspire) shows +20 %; LuckyPartner opens UILuckyPartner with the rewards; Leave sends the leave
        // and closes.
        [Fact]
        public void WorldBossShowsTheFightAndInspires()
        {
            using (GameBoot boot = new GameBoot())
            {
                Ui.BaseWindow boss = EnterWorldBoss(boot);
                Assert.Equal(80001, GameBoot.Globals.GetGameFlow().GetCurrentSceneId());
                Vector3 area = WalkIntoTheBossArea();
                Transform player = GameBoot.Globals.GetActorManager().MainPlayer.GetTransform();
                Assert.True(GameBoot.RunUntil(() => boot.Server.Log.SkipWhile(l => l != "recv NoArgRequestM").Contains("send #27 ProgressProto.ProgressReport")
                    && Mathf.Abs(player.position.z - area.z) < 0.1f, 300), "the join was not sent and answered");
                Assert.Contains("NoArgRequestM", boot.Sent());
                boot.ClearSent();
                Assert.Equal("7500/10000(75%)", GameBoot.Text("HpText", boss));
                Assert.Equal("沙魔王", GameBoot.Globals.GetActorManager()._Cache_Monster[190001].GetActorInfo().Name);
                Assert.Equal(new[] { "Lan", "Mo", "Yun" }, GameBoot.Find("Ranking", boss).GetComponentsInChildren<UILabel>().Where(l => l.name == "RankName").Select(l => l.text).ToArray());
                Assert.EndsWith("+0%", GameBoot.Text("PlayerDamRevise", boss));
                boot.Click("Inspire/Btn", boss);
                Assert.Equal("NoArgRequestJ", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Text("PlayerDamRevise", boss).EndsWith("+20%"), 30), "the inspire was not shown");

                boot.Click("LuckyPartner/Btn", boss);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("LuckyPartnerUi.UILuckyPartner") != null, 30), "the lucky partners did not open");
                Ui.BaseWindow lucky = GameBoot.Open("LuckyPartnerUi.UILuckyPartner");
                Assert.Contains("shijieBOSS-diyiming", GameBoot.Text("Reward1", lucky));
                boot.Click("Close/Btn", lucky);
                boot.ClearSent();
                boot.Click("Leave/Btn", boss);
                Assert.StartsWith("StateOnlyRequestD", Assert.Single(boot.Sent()));
                Assert.Null(GameBoot.Open("App.WorldBoss.WorldBossPanel"));
            }
        }

        // Job "World boss" (the fight, account slayer): walking into the boss area joins (NoArgRequestM), and the server's
        // reply is the player's fight: fallen just now (S2C #27, failed: the death time), the fight (#28, a world boss battle
        // the boss wins) and the boss's HP (#26). Back in UIWorldBoss the HP shows and the revive counts down; Revive asks the
        // cost in a box, whose OK buys it (the reminder's state, then NoArgRequestL); the reply's last fight (#28, its
        // settings the last hit's rewards) runs, the end (#31) marks the boss dead, and back in the window a box names the
        // rewards ("A X1 B X3") while the boss and the revive are hidden and the boss is gone from the actors.
        [Fact]
        public void WorldBossFightFellsThePlayerWhoRevivesAndLandsTheLastHit()
        {
            using (GameBoot boot = new GameBoot())
            {
                EnterWorldBoss(boot, "slayer");
                WalkIntoTheBossArea();
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("BattleUi.BattleRoundPanel") != null, 600), "the fight did not start");
                Assert.Contains("NoArgRequestM", boot.Sent());
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("BattleUi.BattleRoundPanel") == null && GameBoot.Open("App.WorldBoss.WorldBossPanel") != null, 3000), "the boss's window did not come back");
                Ui.BaseWindow boss = GameBoot.Open("App.WorldBoss.WorldBossPanel");
                GameObject bossModel = GameBoot.Globals.GetActorManager()._Cache_Monster[190001].GetRootObject();
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("PlayerReviveTime", boss, false) != null, 10), "the revive countdown was not shown");
                Assert.Contains("shijieBOSS-fuhuo:", GameBoot.Text("PlayerReviveTime", boss));
                Assert.Equal("7000/10000(70%)", GameBoot.Text("HpText", boss));
                boot.ClearSent();
                boot.Click("Revive/Btn", boss);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Game.MessageBox.MessageBox2") != null, 10), "the revive's cost was not asked");
                Assert.Contains("花费20元宝立即复活", GameBoot.Open("Game.MessageBox.MessageBox2").GameObject.GetComponentInChildren<UILabel>().text);
                Assert.Empty(boot.Sent());
                boot.Click("StackPanel/StackPanel/OK/Btn", GameBoot.Open("Game.MessageBox.MessageBox2"));
                Assert.Equal(new[] { "BoolFlagRequest id=13 value=20 flag=0", "NoArgRequestL" }, boot.Sent());
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("BattleUi.BattleRoundPanel") != null, 300), "the last fight did not start");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Game.MessageBox.MessageBox2") != null && GameBoot.Open("App.WorldBoss.WorldBossPanel") != null, 3000), "the last hit's rewards were not told");
                boss = GameBoot.Open("App.WorldBoss.WorldBossPanel");
                string told = GameBoot.Open("Game.MessageBox.MessageBox2").GameObject.GetComponentInChildren<UILabel>().text;
                Assert.Contains("最后一击奖励：", told);
                Assert.EndsWith("铁矿石[e6c792] X1 [28d800]精铁[e6c792] X3", told);
                Assert.Null(GameBoot.Find("Boss", boss, false));
                Assert.Null(GameBoot.Find("ReviveBox", boss, false));
                Assert.False(GameBoot.Globals.GetActorManager()._Cache_Monster.ContainsKey(190001));
                Assert.True(bossModel == null, "the dead boss stayed on screen");
            }
        }

        // A fight not started yet (S2C #27, starttime now: 180 s to wait) shows the wait for the start instead of the revive.
        [Fact]
        public void WorldBossNotStartedShowsTheWait()
        {
            using (GameBoot boot = new GameBoot())
            {
                Ui.BaseWindow boss = EnterWorldBoss(boot);
                boot.Receive(27, "{total: 10000, processed: 7000, skipped: 0, failed: -100, pending: 0, codes: [101, 102], starttime: 0}");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("StartTime", boss, false) != null, 10), "the wait was not shown");
                // The server's clock counts real seconds from the login (0), so a slow run may already show a few gone.
                Assert.Matches(@"00:0(3:00|2:5\d)$", GameBoot.Text("StartTime", boss));
            }
        }

        // The player's fight from a newer server (S2C #27 with a field 9 this client does not know, a string after the
        // fields it knows): the field is skipped, and UIWorldBoss shows the inspire as sent (one: +20 %).
        [Fact]
        public void WorldBossReportWithANewerFieldShowsTheFight()
        {
            using (GameBoot boot = new GameBoot())
            {
                Ui.BaseWindow boss = EnterWorldBoss(boot);
                var report = new ProgressProto.ProgressReport { Total = 10000, Processed = 6000, Skipped = 1, Failed = -100, Pending = 0, starttime = -200 };
                report.AddCode(101);
                report.AddCode(102);
                byte[] extra = System.Text.Encoding.ASCII.GetBytes("Sand Demon, Lord of Dunes");
                boot.Receive(27, new ShopJobTests.NewerMessage(report.Serialize(), new byte[] { 9 << 3 | 2, (byte)extra.Length }.Concat(extra).ToArray()));
                Assert.EndsWith("+20%", GameBoot.Text("PlayerDamRevise", boss));
            }
        }

        // Auto battle: the first tick of AutoBattle in UIWorldBoss keeps it on, and the player walks to the boss.
        [Fact]
        public void WorldBossAutoBattleFollowsTheBossAtTheFirstTick()
        {
            using (GameBoot boot = new GameBoot())
            {
                Ui.BaseWindow boss = EnterWorldBoss(boot);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Globals.GetLocalPlayerController().IsIdle(), 120), "input stayed blocked");
                Transform player = GameBoot.Globals.GetActorManager().MainPlayer.GetTransform();
                Vector3 target = GameBoot.Globals.GetActorManager()._Cache_Monster[190001].GetPosition();
                Assert.True(Mathf.Abs(player.position.x - target.x) > 1f, "the player started at the boss");
                boot.Click("AutoBattle/ToggleBtn", boss);
                Assert.True(GameBoot.Globals.WorldBoss.IsAutoBattle);
                Assert.True(GameBoot.RunUntil(() => Mathf.Abs(player.position.x - target.x) < 0.1f && Mathf.Abs(player.position.z - target.z) < 0.1f, 300), "the player did not follow the boss");
            }
        }

        // Job "Hero dungeon" (the challenge, account challenger: today's free attempt left, #105): the world map's hero
        // dungeon opens UIDungeonHero, whose challenge sends ChangeScene 2261; the server's #8 (its one battle, today's hero)
        // and #4 enter the hero dungeon, whose loading end places the hero (MonsterAgentConfig 2261).
        [Fact]
        public void HeroDungeonChallengeEntersTheDungeonWithTodaysHero()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("challenger");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("App.Loading.LoadingView") == null, 300), "the loading view stayed");
                GameBoot.OpenDock();
                boot.Click("StackPanel/Dock/WorldMap/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                PveJobTests.Tap("2261", GameBoot.Open("App.WorldMap.Views.WorldMapWindow"));
                GameBoot.Frames(5);
                boot.ClearSent();
                PveJobTests.Tap("TiaoZhan", GameBoot.Open("DungeonHeroes.DungeonHeroPanel"));
                Assert.Equal(new[] { "ChangeScene stateId=0 sceneId=2261" }, boot.Sent());
                Assert.True(GameBoot.RunUntil(() => GameBoot.Globals.GetActorManager().FindActor(10100) != null && GameBoot.Open("App.Loading.LoadingView") == null, 600), "the hero was not placed");
                Assert.Equal(2261, GameBoot.Globals.GetGameFlow().GetCurrentSceneId());
                Assert.EndsWith("Sand Demon", GameBoot.Globals.GetActorManager().FindActor(10100).GetActorInfo().Name);
                Assert.Null(GameBoot.Open("DungeonHeroes.DungeonHeroPanel"));
            }
        }
    }
}
