using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs of section C (battles), driven on the booted program logged in to the town.</summary>
    [Collection("engine")]
    public class BattleJobTests
    {
        const string Round = "BattleUi.BattleRoundPanel";

        /// <summary>One fighter of a battle packet (Squad: its Actor2 header and 32 stats) as server-script fields.</summary>
        internal static string Fighter(int id, int side, int pos, int monster, int hp, int speed, int real, int normal, int skill = 0)
        {
            string stats = string.Join(", ", Enumerable.Range(0, 32).Select(i => i == 0 ? hp : i == 19 ? 10000 : i == 27 ? real : i == 28 ? speed : 0));
            return "{header: {slot: " + id + ", faction: MONSTER, health: " + side + ", attack: " + pos + ", initiative: " + hp + ", defense: " + hp
                + ", level: 1, energy: 0, cooldown: 600, accuracy: " + normal + ", stamina: " + skill + ", bonus: " + monster + "}, unitIds: [" + stats
                + "], orderIds: [" + string.Join(", ", Enumerable.Repeat(0, 32)) + "]}";
        }

        /// <summary>S2C #50 (IndexedPayload): a battle the server starts for the client to compute, with its seed (checksum).</summary>
        internal static string PveStart(int seed, params string[] fighters)
        {
            return "{amount: 1, payload: {checksum: " + seed + ", records: [" + string.Join(", ", fighters) + "]}}";
        }

        /// <summary>
        /// Connected to the server stand-in, with the world's camera as a scene load hands it to the camera controller
        /// (the battle turns it to the field). GameBoot.Login would log in to the town; its login does not reach the
        /// main HUD yet, and a battle needs no more of the world than this.
        /// </summary>
        static void EnterWorld(GameBoot boot)
        {
            boot.Connect();
            boot.ClearSent();
            GameBoot.Globals.GetCameraController().MainCamera = Camera.main;
        }

        static string Text(Ui.BaseWindow window, string name)
        {
            return GameBoot.Find(name, window).GetComponentInChildren<UILabel>().text;
        }

        // Job "Fight a turn-based battle": a battle the server starts with a seed (S2C #50) opens the battle window with
        // the player's side, plays round by round on the local rules (the round shown follows), and its end sends the
        // result to be checked (EventsRequest: result 1, a win, and no touched monster's battle id, 0); once checked (#30) it leaves.
        [Fact]
        public void SeededBattlePlaysInTheBattleWindowAndSendsItsResult()
        {
            using (var boot = new GameBoot())
            {
                EnterWorld(boot);
                boot.Receive(50, PveStart(42,
                    Fighter(1, 1, 2, 110002, 1000, 5, 400, 15001, 15002),
                    Fighter(2, 2, 2, 110001, 900, 3, 100, 15191),
                    Fighter(3, 2, 3, 110001, 800, 2, 100, 15191)));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open(Round) != null, 300), "the battle window did not open");
                Ui.BaseWindow window = GameBoot.Open(Round);
                Assert.Single((System.Collections.IEnumerable)((BattleUi.BattleRoundViewModel)window.DataContext).GetValue(BattleUi.BattleRoundViewModel.SkillsProperty));
                string shown = null;
                Vector3 popped = Vector3.one;
                Assert.True(GameBoot.RunUntil(() =>
                {
                    if (GameBoot.Open(Round) != null)
                    {
                        shown = Text(window, "RoundText");
                        popped = GameBoot.Find("RoundText", window).GetComponentInChildren<TweenScale>().to;
                    }
                    return boot.Sent().Any(s => s.StartsWith("EventsRequest"));
                }, 900), "no result was sent");
                // Seed 42 and these three: the attacker's side wins in round 5; a new round pops the round label (to 3x).
                Assert.Equal("5", shown);
                Assert.Equal(new Vector3(3, 3, 3), popped);
                Assert.Contains("EventsRequest first=1 second=0 third=0 fourth=0", boot.Sent());
                // The server checks it (#30) and rewards the win (#20, scripts/battle.yaml).
                Assert.True(GameBoot.RunUntil(() => boot.Server.Log.Any(l => l.StartsWith("send #20")), 60), "the server did not answer the result");
                // Checked, the battle leaves: its window closes and the main HUD is back.
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open(Round) == null && GameBoot.Open("MainUi.MainUiPanel") != null, 300), "the battle did not leave");
            }
        }
    

        // The same battle start from a newer server (S2C #50 with a field 4 this client does not know, a string after the
        // fields it knows): the field is skipped, and the battle opens and plays to the same win.
        [Fact]
        public void SeededBattleFromANewerServerStillPlays()
        {
            using (var boot = new GameBoot())
            {
                EnterWorld(boot);
                var payload = new Batches.Batch2();
                payload.SetChecksum(42);
                foreach (int[] f in new[] { new[] { 1, 1, 110002, 1000, 5, 400, 15001 }, new[] { 2, 2, 110001, 900, 3, 100, 15191 } })
                {
                    var header = new Messages2.Actor2();
                    header.SetSlot(f[0]);
                    header.SetFaction(Messages2.Actor2.Role.MONSTER);
                    header.SetHealth(f[1]);
                    header.SetAttack(2);
                    header.SetInitiative(f[3]);
                    header.SetDefense(f[3]);
                    header.Level = 1;
                    header.energy = 0;
                    header.SetCooldown(600);
                    header.SetAccuracy(f[6]);
                    header.SetStamina(0);
                    header.SetBonus(f[2]);
                    var squad = new Game.Squads.Squad();
                    squad.SetHeader(header);
                    for (int i = 0; i < 32; i++)
                    {
                        squad.AddUnitId(i == 0 ? f[3] : i == 19 ? 10000 : i == 27 ? f[5] : i == 28 ? f[4] : 0);
                        squad.AddOrderId(0);
                    }
                    payload.AddRecord(squad);
                }
                var start = new global::Progress.IndexedPayload();
                start.SetPayload(payload);
                start.SetAmount(1);
                byte[] extra = System.Text.Encoding.ASCII.GetBytes("Sand Demon's den");
                boot.Receive(50, new ShopJobTests.NewerMessage(start.ToByteArray(), new byte[] { 4 << 3 | 2, (byte)extra.Length }.Concat(extra).ToArray()));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open(Round) != null, 300), "the battle window did not open");
                Assert.True(GameBoot.RunUntil(() => boot.Sent().Any(s => s.StartsWith("EventsRequest")), 900), "no result was sent");
                Assert.Contains("EventsRequest first=1 second=0 third=0 fourth=0", boot.Sent());
            }
        }

        // Job "Fight a turn-based battle" (pause): the battle window's Pause opens UIBattlePause over the battle, and its
        // Continue closes it and lets the battle go on to its end.
        [Fact]
        public void PauseOpensThePauseWindowWhoseContinueLetsTheBattleGoOn()
        {
            using (var boot = new GameBoot())
            {
                EnterWorld(boot);
                boot.Receive(50, PveStart(42,
                    Fighter(1, 1, 2, 110002, 1000, 5, 400, 15001),
                    Fighter(2, 2, 2, 110001, 900, 3, 100, 15191)));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open(Round) != null, 300), "the battle window did not open");
                // The battle's fade-in (0.5 s, 15 frames) takes no pause (BattleSequencer.isBattleStarted).
                GameBoot.Frames(20);
                boot.Click("StackPanel/Pause/Btn", GameBoot.Open(Round));
                Ui.BaseWindow pause = GameBoot.Open("BattlePause.BattlePausePanel");
                Assert.NotNull(pause);
                // Paused, the battle (about 60 frames) stands: no result is sent.
                GameBoot.Frames(150);
                Assert.DoesNotContain(boot.Sent(), s => s.StartsWith("EventsRequest"));
                boot.Click("StackPanel/Continue/Btn", pause);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("BattlePause.BattlePausePanel") == null, 10), "the pause window stayed");
                Assert.True(GameBoot.RunUntil(() => boot.Sent().Any(s => s.StartsWith("EventsRequest first=1")), 900), "the battle did not end");
            }
        }


        // Job "Battle result" (defeat): a dungeon battle that ends without a reward opens the failure page
        // (DungeonManager.OnBattleEnd -> GuiManager.OpenBattleFailure) with its "get stronger" links; Close closes it.
        [Fact]
        public void FailurePageListsItsGetStrongerLinks()
        {
            using (var boot = new GameBoot())
            {
                boot.Login("hero");
                Ui.BaseWindow page = GameBoot.Globals.GetGuiManager().OpenBattleFailure();
                // The hero's login brings skills still to learn (#35), so the page lists that link (BattleFailureConfig row 3).
                Assert.EndsWith("Learn stronger skills", GameBoot.Find("Links", page).GetComponentInChildren<UILabel>().text);
                Assert.Equal("5", Text(page, "TotalPage"));
                boot.Click("StackPanel/Close/Btn", page);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("App.Views2.BattleFailurePage") == null, 10), "the failure page stayed");
            }
        }
    }
}
