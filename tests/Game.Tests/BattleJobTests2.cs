using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs of section C (replays, leaving a battle), driven on the booted program connected to the server stand-in.</summary>
    [Collection("engine")]
    public class BattleJobTests2
    {
        const string Round = "BattleUi.BattleRoundPanel";

        /// <summary>One fighter of a battle report (Actor2: side, position, hp, max hp, monster id).</summary>
        static string Unit(int id, int side, int pos, int hp, int monster)
        {
            return "{slot: " + id + ", faction: MONSTER, health: " + side + ", attack: " + pos + ", initiative: " + hp + ", defense: " + hp
                + ", level: 1, cooldown: 600, accuracy: 15191, bonus: " + monster + "}";
        }

        // Job "Watch replays": a battle report (S2C #18, BattleInit: two fighters, one skill that fells the right side)
        // replays through FromBattleRecord in the battle window (its round shown) to its end, and the battle leaves (the main HUD is back).
        [Fact]
        public void BattleReportReplaysToItsEnd()
        {
            using (var boot = new GameBoot())
            {
                boot.Login("hero");
                boot.Receive(18, "{slot: 1, target: {result: LEFT_WIN, squads: [" + Unit(1, 1, 2, 1000, 110002) + ", " + Unit(2, 2, 2, 900, 110001) + "], "
                    + "buildings: [{turn: 1, sequence: 1, phase: 1, category: SKILL, id: 15191, items: [{id: 2, lifetime: 900, priority: 0}]}]}}");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open(Round) != null, 300), "the battle window did not open");
                Ui.BaseWindow window = GameBoot.Open(Round);
                string shown = null;
                Assert.True(GameBoot.RunUntil(() =>
                {
                    if (GameBoot.Open(Round) != null) shown = GameBoot.Find("RoundText", window).GetComponentInChildren<UILabel>().text;
                    return GameBoot.Open(Round) == null && GameBoot.Open("MainUi.MainUiPanel") != null;
                }, 900), "the replay did not end");
                Assert.Equal("1", shown);
            }
        }

        // Job "Fight a turn-based battle" (leave): a dungeon monster's battle from the town (scripts/battle.yaml's #50); once
        // it has started, Pause, Leave and the message box's OK give it up: its result is sent once, the leave request
        // (StateOnlyRequestD) follows, and the battle unloads: its window closes and the main HUD is back.
        [Fact]
        public void PauseLeaveLeavesTheBattleAndSendsTheLeaveRequest()
        {
            using (var boot = new GameBoot())
            {
                UnityEngine.Vector3 monster = EnterStageTwo(boot);
                TapGround(monster.x, monster.z);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open(Round) != null, 600), "the battle window did not open");
                // The battle's fade-in (0.5 s, 15 frames) ignores Pause and Leave (BattleSequencer.isBattleStarted).
                GameBoot.Frames(20);
                boot.Click("StackPanel/Pause/Btn", GameBoot.Open(Round));
                boot.Click("StackPanel/Leave/Btn", GameBoot.Open("BattlePause.BattlePausePanel"));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Game.MessageBox.MessageBox2") != null, 10), "no question was asked");
                boot.Click("StackPanel/StackPanel/OK/Btn", GameBoot.Open("Game.MessageBox.MessageBox2"));
                Assert.True(GameBoot.RunUntil(() => boot.Sent().Any(s => s.StartsWith("StateOnlyRequestD")), 300), "the leave request was not sent");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open(Round) == null && GameBoot.Open("BattlePause.BattlePausePanel") == null
                    && GameBoot.Open("MainUi.MainUiPanel") != null, 300), "the battle did not unload");
                GameBoot.Frames(60);
                Assert.Equal(new[] { "EventsRequest first=1 second=2002 third=1 fourth=0" }, boot.Sent().Where(s => s.StartsWith("EventsRequest")));
            }
        }

        // Job "Fight a turn-based battle" (the skill): in a dungeon monster's battle from the town the player's fighter
        // (scripts/battle.yaml: faction PLAYER, its energy full) shows its special skill (the header's stamina, Sweep); a tap
        // on it, once the battle has started, has the fighter cast it at its next turn, and the result reports the cast
        // (EventsRequest's events: the round and the fighter's position, M1).
        [Fact]
        public void SkillButtonCastsThePlayersSpecialSkill()
        {
            using (var boot = new GameBoot())
            {
                UnityEngine.Vector3 monster = EnterStageTwo(boot);
                TapGround(monster.x, monster.z);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open(Round) != null, 600), "the battle window did not open");
                Ui.BaseWindow window = GameBoot.Open(Round);
                GameBoot.Frames(20);
                Assert.EndsWith("Sweep", GameBoot.Text("Skills/Items/StackPanel/Button/text", window));
                boot.Click("Skills/Items/StackPanel/Button/Btn", window);
                System.Collections.Generic.List<Game.Positions.Position3> casts = ((BattleUi.BattleRoundViewModel)window.DataContext).Context.GetContext().Events;
                Assert.True(GameBoot.RunUntil(() => boot.Sent().Any(s => s.StartsWith("EventsRequest first=1 ")), 900), "no result was sent");
                Assert.Equal(2, Assert.Single(casts).GetYCoord());
            }
        }

        // After the login: the walk into the town's dungeon entrance and stage 2 entered, until its monsters stand and the
        // player is idle; the first monster's place.
        static UnityEngine.Vector3 EnterStageTwo(GameBoot boot)
        {
            boot.Login("hero");
            Assert.True(GameBoot.RunUntil(() => GameBoot.Open("App.Loading.LoadingView") == null, 300), "the loading view stayed");
            PveJobTests.Tap("1", PveJobTests.WalkIntoTheEntrance());
            Assert.True(GameBoot.RunUntil(() => GameBoot.Globals.GetActorManager().FindActor(10100) != null
                && GameBoot.Open("App.Loading.LoadingView") == null && GameBoot.Globals.GetLocalPlayerController().IsIdle(), 300), "the monsters were not placed");
            boot.ClearSent();
            return GameBoot.Globals.GetActorManager().FindActor(10100).GetPosition();
        }

        // A tap on the scene where this point of the ground is seen.
        static void TapGround(float x, float z)
        {
            UICamera.GetTouch(-1).pos = UnityEngine.Camera.main.WorldToScreenPoint(new UnityEngine.Vector3(x, 0f, z));
            UICamera.Notify(null, "OnPress", true);
            UICamera.Notify(null, "OnPress", false);
        }

        // Job "Fight a turn-based battle" from the town: the walk into the dungeon entrance, stage 2 entered (ChangeScene), a tap
        // on the first monster walks the player up to it (ActorAiBehaviour.OnEnterRange), which asks for its battle (TripleIdRequest);
        // the server's seeded battle (#50, scripts/battle.yaml) plays in the battle window on the simulator to its end, whose result
        // (EventsRequest: its round field the touched monster's battle id, BattleManager.StageId) is rewarded (#49, the battle's reward), checked (#30) and the dungeon rewarded (#20): UIBattleWin lists it.
        [Fact]
        public void DungeonMonsterStartsABattleThatEndsInTheWinWindow()
        {
            using (var boot = new GameBoot())
            {
                UnityEngine.Vector3 monster = EnterStageTwo(boot);
                TapGround(monster.x, monster.z);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open(Round) != null, 600), "the battle window did not open");
                Assert.Equal("TripleIdRequest first=0 second=2002 third=1", boot.Sent().First(s => s.StartsWith("TripleIdRequest")));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("BattleUi2.BattleWinView") != null, 1200), "the win window did not open");
                Assert.Contains("EventsRequest first=1 second=2002 third=1 fourth=0", boot.Sent());
                Assert.Null(GameBoot.Open("App.Views2.BattleFailurePage"));
                string[] rewards = GameBoot.Find("Rewards", GameBoot.Open("BattleUi2.BattleWinView")).GetComponentsInChildren<UILabel>().Select(l => l.text).ToArray();
                Assert.Equal(new[] { "[e6c792]money", "[28d800][28d800]+500", "[e6c792]stone", "[28d800][28d800]+120" }, rewards);
            }
        }

        // Job "Battle result" (a defeat) from the town: the dungeon's second monster (its boss) starts a battle whose player's
        // fighter has 1 life (scripts/battle.yaml); the player's side falls, the result (EventsRequest first=2) gets no reward,
        // and the dungeon opens the failure page with its "get stronger" links; a tap on the second ("Forge your armor", kind 4)
        // picks it, and Goto opens its window (UIArmor).
        [Fact]
        public void DungeonBossDefeatOpensTheFailurePageWhoseLinkOpensItsWindow()
        {
            using (var boot = new GameBoot())
            {
                EnterStageTwo(boot);
                // The boss stands at dungeon001's second spawner slot, (-6, 0), away from the first monster's way.
                TapGround(-6f, 0f);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("App.Views2.BattleFailurePage") != null, 1800), "the failure page did not open");
                Assert.Equal("TripleIdRequest first=0 second=2002 third=2", boot.Sent().First(s => s.StartsWith("TripleIdRequest")));
                Assert.Contains(boot.Sent(), s => s.StartsWith("EventsRequest first=2 second=2002 third=2 "));
                Assert.Null(GameBoot.Open("BattleUi2.BattleWinView"));
                Ui.BaseWindow page = GameBoot.Open("App.Views2.BattleFailurePage");
                UnityEngine.Transform link = GameBoot.Find("Links/Items", page).transform.GetChild(1);
                Assert.EndsWith("Forge your armor", link.GetComponentInChildren<UILabel>().text);
                UICamera.Notify(link.Find("Link/Btn").gameObject, "OnClick", null);
                boot.Click("Goto/Btn", page);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("ArmorCompound.ArmorCompoundPanel") != null, 120), "the link's window did not open");
                Assert.Null(GameBoot.Open("SkillPanels.SkillPanel2"));
            }
        }

        // Job "Fight a turn-based battle" (a battle beast's turn): a seeded battle (S2C #50) whose player's side has its battle beast
        // (faction ANIMAL, the opening's beast 9999: its totem, 0 of 2 energy) places the beast's totem with its energy window
        // (UIAnimalBattle: the energy still wanted, Num); the beast fights as the simulator's summoner, and the window closes with the battle.
        [Fact]
        public void BattleBeastShowsItsEnergyWindowThroughTheBattle()
        {
            using (var boot = new GameBoot())
            {
                boot.Login("hero");
                string beast = "{header: {slot: 9999, faction: ANIMAL, health: 1, attack: 0, initiative: 1, defense: 1, level: 1, energy: 0, cooldown: 2, accuracy: 15181, stamina: 19005, bonus: 0}, unitIds: ["
                    + string.Join(", ", Enumerable.Repeat(0, 32)) + "], orderIds: [" + string.Join(", ", Enumerable.Repeat(0, 32)) + "]}";
                boot.Receive(50, BattleJobTests.PveStart(42,
                    BattleJobTests.Fighter(1, 1, 2, 110002, 1000, 5, 400, 15001),
                    BattleJobTests.Fighter(2, 2, 2, 110001, 900, 3, 100, 15191), beast));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("AnimalBattleUi.AnimalBattleView") != null, 300), "the beast's window did not open");
                Assert.Equal("2", GameBoot.Text("Num", GameBoot.Open("AnimalBattleUi.AnimalBattleView")));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open(Round) == null && GameBoot.Open("MainUi.MainUiPanel") != null, 1200), "the battle did not end");
                Assert.Null(GameBoot.Open("AnimalBattleUi.AnimalBattleView"));
            }
        }

        // Job "Trial" (the challenge): the trial tab's challenge (PairRequestL 6009) is answered with the trial's battle reports (#109,
        // scripts/pve.yaml: a win with the hero's battle beast, whose energy window shows, then a loss); they play in the battle window
        // one after another, and the trial is back with its result box and the beaten opponent greyed.
        [Fact]
        public void TrialChallengePlaysItsReportsAndShowsTheResult()
        {
            using (var boot = new GameBoot())
            {
                boot.Login("hero");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("App.Loading.LoadingView") == null, 300), "the loading view stayed");
                boot.Click("Side/Arena/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                boot.ClearSent();
                PveJobTests.Tap("TenCutChallenge", GameBoot.Open("TenCutPanels.TenCutPanel"));
                Assert.Equal(new[] { "PairRequestL stateId=0 first=6009 second=-1" }, boot.Sent());
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open(Round) != null && GameBoot.Open("AnimalBattleUi.AnimalBattleView") != null, 300), "the battle did not start");
                Assert.Equal("1", GameBoot.Text("Num", GameBoot.Open("AnimalBattleUi.AnimalBattleView")));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open(Round) == null && GameBoot.Open("Game.MessageBox.MessageBox2") != null, 1200), "no result was shown");
                Ui.BaseWindow trial = GameBoot.Open("TenCutPanels.TenCutPanel");
                string[] opponents = trial.GameObject.GetComponentsInChildren<UILabel>().Where(l => l.name == "OppName").Select(l => l.text).ToArray();
                Assert.Equal(new[] { "[969696]Lan", "[e6c792]Mo" }, opponents.Take(2));
                Assert.Equal("[e6c792]1", GameBoot.Open("Game.MessageBox.MessageBox2").GameObject.GetComponentInChildren<UILabel>().text);
            }
        }

        // The trial's last battle skipped (the battle window's Skip) ends the trial once: one result box, not two.
        [Fact]
        public void TrialLastBattleSkippedShowsOneResult()
        {
            using (var boot = new GameBoot())
            {
                boot.Login("hero");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("App.Loading.LoadingView") == null, 300), "the loading view stayed");
                boot.Click("Side/Arena/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                PveJobTests.Tap("TenCutChallenge", GameBoot.Open("TenCutPanels.TenCutPanel"));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open(Round) != null && (GameBoot.Globals.GetBattleManager().CurrentBattle() as App.Battle.Totems.PreBattleSequence).StepIndex == 1, 1200), "the last battle did not start");
                GameBoot.Frames(30);
                boot.Click("Skip/Btn", GameBoot.Open(Round));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open(Round) == null && GameBoot.Open("Game.MessageBox.MessageBox2") != null, 1200), "no result was shown");
                GameBoot.Frames(300);
                Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(UILabel)).Cast<UILabel>(), l => l.text == "[e6c792]1");
            }
        }

        // The end of a server-started battle (DungeonManager.OnBattleEnd): a win comes with its battle reward (#49) and the dungeon's
        // reward (#20), so the win window opens and no failure page; a loss (result 2) gets neither, so the failure page opens.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void BattleEndOpensTheWinWindowOrTheFailurePage(bool win)
        {
            using (var boot = new GameBoot())
            {
                boot.Login("hero");
                string mine = BattleJobTests.Fighter(1, 1, 2, 110002, win ? 1000 : 100, win ? 5 : 1, win ? 400 : 1, 15001);
                string theirs = BattleJobTests.Fighter(2, 2, 2, 110001, win ? 900 : 5000, win ? 3 : 5, win ? 100 : 400, 15191);
                boot.Receive(50, BattleJobTests.PveStart(42, mine, theirs));
                Assert.True(GameBoot.RunUntil(() => boot.Sent().Any(s => s.StartsWith("EventsRequest")), 1200), "no result was sent");
                Assert.StartsWith("EventsRequest first=" + (win ? 1 : 2), boot.Sent().First(s => s.StartsWith("EventsRequest")));
                string shown = win ? "BattleUi2.BattleWinView" : "App.Views2.BattleFailurePage";
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open(shown) != null, 600), shown + " did not open");
                Assert.Null(GameBoot.Open(win ? "App.Views2.BattleFailurePage" : "BattleUi2.BattleWinView"));
            }
        }
    }
}
