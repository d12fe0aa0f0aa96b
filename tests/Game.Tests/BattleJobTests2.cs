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

        // Job "Watch replays": a battle report (S2C #18, BattleInit) replays through FromBattleRecord in the battle
        // window to its end, and the battle leaves (the main HUD is back).
        [Fact]
        public void BattleReportReplaysToItsEnd()
        {
            using (var boot = new GameBoot())
            {
                boot.Login("hero");
                boot.ClearSent();
                boot.Receive(18, "{slot: 1, target: {result: LEFT_WIN, squads: [" + Unit(1, 1, 2, 1000, 110002) + ", " + Unit(2, 2, 2, 900, 110001) + "]}}");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open(Round) != null, 300), "the battle window did not open");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open(Round) == null && GameBoot.Open("MainUi.MainUiPanel") != null, 900), "the replay did not end");
            }
        }
    }
}
