using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Replays (battle records downloaded from the server stand-in at the game port + 2), the skill preview and the arena's
    /// challenge, cool-down and result box, driven on the booted program against the server stand-in.
    /// </summary>
    [Collection("engine")]
    public class ReplayJobTests
    {
        const string Round = "BattleUi.BattleRoundPanel";
        const string Box = "ArenaBoxes.ArenaBoxView";

        static Ui.BaseWindow Hud { get { return GameBoot.Open("MainUi.MainUiPanel"); } }

        // TabArena as the program opens it at the end of an arena battle (GuiManager.OpenFightTemple), on the server's #168, #169.
        static Ui.BaseWindow Arena(GameBoot boot)
        {
            GameBoot.Globals.GetGuiManager().OpenFightTemple(GameBoot.Game.GetType("Arena.ArenaTab", true));
            Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Arena.ArenaTab") != null, 120), "TabArena did not open");
            GameBoot.Frames(2);
            return GameBoot.Open("Arena.ArenaTab");
        }

        static bool Logged(GameBoot boot, string line)
        {
            return GameBoot.RunUntil(() => boot.Server.Log.Contains(line), 120);
        }

        // Job "Watch replays" (the arena's record list): LookOverVideo closes the arena and downloads the selected record
        // (the newest, pvp-2) from the game port + 2, which replays through FromBattleRecord in the battle window to its
        // end; then the arena is back. A download that ends while TabArena is still closing marks the replay as the
        // arena's record, whose end shows the result box first (UIArenaBox: the failure part, no challenge fought yet).
        [Fact]
        public void ArenaRecordReplaysAndTheArenaIsBack()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                Ui.BaseWindow arena = Arena(boot);
                boot.Click("LookOverVideo/Btn", arena);
                Assert.True(Logged(boot, "record GET /pvp-2"), "the record was not asked for");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open(Round) != null, 300), "the replay did not start");
                Assert.Equal("1", GameBoot.Text("RoundText", GameBoot.Open(Round)));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open(Box) != null || (GameBoot.Open(Round) == null && GameBoot.Open("Arena.ArenaTab") != null), 900), "the replay did not end");
                if (GameBoot.Open(Box) != null)
                {
                    GameBoot.Frames(2);
                    Assert.NotNull(GameBoot.Find("StackPanel/Fail", GameBoot.Open(Box), false));
                    boot.Click("StackPanel/OK/Btn", GameBoot.Open(Box));
                }
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open(Round) == null && GameBoot.Open("Arena.ArenaTab") != null, 600), "the replay did not leave to the arena");
            }
        }

        // Job "Watch replays" (a battle link in chat): a line with a battle link (YAML after "\r": type battle, the record's
        // name) shows in UIChatRoom; its tap (the link label's press and release) downloads the record, which replays to
        // its end, and the HUD is back.
        [Fact]
        public void ChatBattleLinkReplays()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.Receive(146, "{code: 3, title: \"\\r{type: battle, name: pvp-1, text: LinVSYun}\", rank: 10002, name: Lin}");
                boot.Click("Chat/OpenChatRoom/Btn", Hud);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Chat3.ChatPanel") != null, 30));
                GameBoot.Frames(2);
                GameObject link = GameBoot.Find("ChatItemsControl", GameBoot.Open("Chat3.ChatPanel")).GetComponentsInChildren<UILabel>().First(l => l.text.Contains("LinVSYun")).gameObject;
                UICamera.Notify(link, "OnPress", true);
                UICamera.Notify(link, "OnPress", false);
                Assert.True(Logged(boot, "record GET /pvp-1"), "the record was not asked for");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open(Round) != null, 300), "the replay did not start");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open(Round) == null && Hud != null, 900), "the replay did not end");
            }
        }

        // The download's error path: a record the server does not hold is answered 404, and no battle starts.
        [Fact]
        public void AnUnknownRecordStartsNoBattle()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                GameBoot.Globals.GetLocalLogic().LoadPvpRecord("pvp-none");
                Assert.True(Logged(boot, "record GET /pvp-none"));
                GameBoot.Frames(60);
                Assert.Null(GameBoot.Open(Round));
                Assert.NotNull(Hud);
            }
        }

        // Job "Skill preview": UISkill's Preview shows the selected skill on the simulator's preview field (PreviewSkill, a
        // battle of its own that replays the skill until left); Pause, Leave and OK leave it (the leave request is sent)
        // and the skill window is back on the same skill.
        [Fact]
        public void SkillPreviewRunsUntilLeftAndTheSkillWindowIsBack()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                GameBoot.OpenDock();
                boot.Click("StackPanel/Dock/Skill/StackPanel/Button/Btn", Hud);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("SkillPanels.SkillPanel2") != null, 30));
                GameBoot.Frames(2);
                boot.Click("SkillPanel/Details/Preview/Btn", GameBoot.Open("SkillPanels.SkillPanel2"));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open(Round) != null, 300), "the preview did not start");
                GameBoot.Frames(60);
                boot.ClearSent();
                boot.Click("StackPanel/Pause/Btn", GameBoot.Open(Round));
                boot.Click("StackPanel/Leave/Btn", GameBoot.Open("BattlePause.BattlePausePanel"));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Game.MessageBox.MessageBox2") != null, 10));
                boot.Click("StackPanel/StackPanel/OK/Btn", GameBoot.Open("Game.MessageBox.MessageBox2"));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open(Round) == null && GameBoot.Open("BattlePause.BattlePausePanel") == null
                    && GameBoot.Open("SkillPanels.SkillPanel2") != null, 600), "the preview did not end");
                Assert.Contains("StateOnlyRequestD stateId=0", boot.Sent());
                Assert.Equal("[ff8400]重斩", GameBoot.Text("CurSkillName", GameBoot.Open("SkillPanels.SkillPanel2")));
            }
        }

        // Job "Arena" (challenge): Challenge1 challenges Feng (TripleStateRequest 6006, his rank 48); the server's #172 (its
        // report) plays, and the result box shows the win and the rank reached; its OK leaves to the arena.
        [Fact]
        public void ArenaChallengePlaysTheReportAndShowsTheResult()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                Ui.BaseWindow arena = Arena(boot);
                boot.ClearSent();
                boot.Click("Challenge1/Btn", arena);
                Assert.True(Logged(boot, "recv TripleStateRequest stateId=0 first=6006 second=48 third=-1"));
                Assert.True(Logged(boot, "send #172 App.RankedBindings.RankedBinding"));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open(Round) != null, 300), "the battle did not start");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open(Box) != null, 600), "the result box did not open");
                Ui.BaseWindow box = GameBoot.Open(Box);
                GameBoot.Frames(2);
                Assert.NotNull(GameBoot.Find("StackPanel/Win", box, false));
                Assert.Null(GameBoot.Find("StackPanel/Fail", box, false));
                Assert.Contains("X200", GameBoot.Text("CurReward2", box));
                boot.Click("StackPanel/OK/Btn", box);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open(Round) == null && GameBoot.Open("Arena.ArenaTab") != null, 600), "the battle did not leave to the arena");
            }
        }

        // Job "Arena" (cool-down): the server's #118 turns the arena's cool-down on (6006: 1); ClearCooling shows, asks the
        // price in a box (PayRemind 9: 5 for the first challenge's clear) whose OK sends IdRequestS 6006, and the answer's
        // #118 (6006: 0) hides it.
        [Fact]
        public void ClearingTheCoolDownSendsItsRequest()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                Ui.BaseWindow arena = Arena(boot);
                Assert.Null(GameBoot.Find("ClearCooling/Btn", arena, false));
                boot.Receive(118, "{id: 0, count: 1, items: [{firstValue: 6006, secondValue: 1}]}");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("ClearCooling/Btn", arena, false) != null, 30), "ClearCooling did not show");
                boot.ClearSent();
                boot.Click("ClearCooling/Btn", arena);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Game.MessageBox.MessageBox2") != null, 10), "the price was not asked");
                boot.Click("StackPanel/StackPanel/OK/Btn", GameBoot.Open("Game.MessageBox.MessageBox2"));
                Assert.True(Logged(boot, "recv IdRequestS id=6006"));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("ClearCooling/Btn", arena, false) == null, 60), "ClearCooling did not hide");
            }
        }
    }
}
