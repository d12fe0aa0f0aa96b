using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The debug panel's local mode driven on the booted program from the login against the server stand-in.
    /// </summary>
    [Collection("engine")]
    public class LocalModeJobTests
    {
        // Job "Debug tools: local mode": the panel's LocalMode loads dongsheng001 with a monster (LocalModeAi) on each
        // spawner slot, out of its reach, so no battle starts by itself; a tap on the first slot's monster walks the
        // player up to it, and its battle (BattleType.LocalMode: LocalModeAi's hundred casts of skill 1000, each -10 to
        // three units) opens UIBattleRound and plays on the client to its end, which closes the battle window and, in
        // local mode, opens no HUD (GuiManager.OpenMainPanel). Every unit took its 50 hits (hp 0 - 500).
        [Fact]
        public void LocalModeMonsterFightsThePlayerWhoWalksUpToIt()
        {
            using (GameBoot boot = new GameBoot())
            try
            {
                boot.Login("hero");
                PlayerLoop.CallOnGUI = true;
                try
                {
                    GUI.Press("");
                    GameBoot.Frames(1);
                    GUI.Press("LocalMode");
                    GameBoot.Frames(1);
                }
                finally { PlayerLoop.CallOnGUI = false; }
                Assert.True(GameBoot.RunUntil(() => GameObject.Find("/Monster[0]") != null && GameBoot.Globals.GetLocalPlayerController().IsIdle(), 300), "the local mode's monsters were not placed");
                GameBoot.Frames(150);
                Assert.Null(GameBoot.Globals.GetBattleManager().CurrentBattle());
                Vector2 slot;
                float angle;
                GameBoot.Globals.GetGameFlow().GetMainSpawner().GetSlotTransform(0, out slot, out angle);
                UICamera.GetTouch(-1).pos = Camera.main.WorldToScreenPoint(new Vector3(slot.x, 0f, slot.y));
                UICamera.Notify(null, "OnPress", true);
                UICamera.Notify(null, "OnPress", false);
                boot.ClearSent();
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("BattleUi.BattleRoundPanel") != null, 600), "UIBattleRound did not open");
                Ui.BaseWindow round = GameBoot.Open("BattleUi.BattleRoundPanel");
                global::Battle.BattleController battle = ((BattleUi.BattleRoundViewModel)round.DataContext).Context;
                Assert.Equal(x.Game.BattleType.LocalMode, battle.BattleContext.Type);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("BattleUi.BattleRoundPanel") == null, 900), "the battle did not end");
                Assert.True(battle.IsRoutineFinished);
                Assert.Equal(new[] { -500, -500, -500, -500, -500, -500 }, battle.BattleContext.Units.ConvertAll(u => u.Hp).ToArray());
                Assert.Null(GameBoot.Open("MainUi.MainUiPanel"));
                // A local battle is not checked by the server: its end sends no result (EventsRequest).
                Assert.DoesNotContain(boot.Sent(), l => l.StartsWith("EventsRequest"));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Globals.GetBattleManager().CurrentBattle() == null, 30), "the battle stayed current");
            }
            finally
            {
                // The local mode lasts until the program ends (SpawnerController's static flag keeps the HUD and the
                // quest NPCs away); the next boot in this process starts as a new program does.
                GameBoot.Game.GetType("Spawning.SpawnerController", true).GetField("initialized", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, false);
            }
        }
    }
}
