using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The tower challenge ("Rush", area D), driven on the booted program against the server stand-in.</summary>
    [Collection("engine")]
    public class TowerJobTests
    {

        // Job "Tower challenge": exciting activity 7007 opens UIRush (acug), which asks for the tower (PairRequestS 1); the
        // reply (S2C #177) builds the floor pages from RushLayerConfig and shows stage 1:1; StartRush sends the stage plus
        // 100 (skip checked), and the reply (S2C #178) starts the rush battle.
        [Fact]
        public void TowerShowsTheFloorsAndAChallengeStartsTheBattle()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.ClearSent();
                Ui.BaseWindow rush = GameBoot.Globals.GetGuiManager().acug();
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("RushEnergy", rush).GetComponent<UILabel>()?.text == "50", 60), "the tower state was not shown");
                Assert.Contains("PairRequestS first=1 second=-1", boot.Sent());
                Assert.Equal(new[] { "青云峰", "紫霞洞" }, new[] { GameBoot.Text("LayerName1", rush), GameBoot.Text("LayerName2", rush) });
                Assert.EndsWith("10~15", GameBoot.Text("MonsterLevel", rush));
                Assert.EndsWith("小还丹", GameBoot.Text("LayerReward", rush));
                boot.ClearSent();
                boot.Click("StartRush/Btn", rush);
                Assert.Equal("PairRequestS first=2 second=101", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("BattleUi.BattleRoundPanel") != null, 300), "the battle did not start");
            }
        }
    }
}
