using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The tower challenge ("Rush"), driven on the booted program against the server stand-in.</summary>
    [Collection("engine")]
    public class TowerJobTests
    {

        // Job "Tower challenge": exciting activity 7007 opens UIRush (OpenRush), which asks for the tower (PairRequestS 1); the
        // reply (S2C #177) builds the floor pages from RushLayerConfig and shows stage 1:1; StartRush sends the stage plus
        // 100 (skip checked), and the reply (S2C #178) starts the rush battle.
        [Fact]
        public void TowerShowsTheFloorsAndAChallengeStartsTheBattle()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.ClearSent();
                Ui.BaseWindow rush = GameBoot.Globals.GetGuiManager().OpenRush();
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

        static string[] Labels(Ui.BaseWindow window)
        {
            return window.GameObject.GetComponentsInChildren<UILabel>().Select(l => l.text).ToArray();
        }

        static Ui.BaseWindow OpenTower(GameBoot boot, string account)
        {
            boot.Login(account);
            boot.ClearSent();
            Ui.BaseWindow rush = GameBoot.Globals.GetGuiManager().OpenRush();
            Assert.True(GameBoot.RunUntil(() => Labels(rush).Contains("50") && GameBoot.Find("Stage/StageRush/text", rush, false) != null, 60), "the stage was not shown");
            return rush;
        }

        // Job "Tower challenge": revive, buffs, challenge, rank. A climber fallen on stage 1's second fight (S2C #177 level 0,
        // 25% health) sees the stage tab with the death notice and the revive button; the free revive (PairRequestS 6) stands
        // it up (#177: full health, the challenge button); a buff's Buff uses it (PairRequestS 5, the buff) and the reply
        // marks it used; the challenge (PairRequestS 3) starts the stage's fight (S2C #178, lost), after which the tower's window
        // opens again (the climber fallen); its rank tab asks (PairRequestS 4) and lists the ranking of S2C #181;
        // the stage tab shows the stage again.
        [Fact]
        public void FallenClimberRevivesUsesABuffAndSeesTheRanking()
        {
            using (GameBoot boot = new GameBoot())
            {
                Ui.BaseWindow rush = OpenTower(boot, "climber");
                Assert.Equal("25%", GameBoot.Text("HpPercent", rush));
                Assert.EndsWith("chuangguan-lijichongsheng", GameBoot.Text("Stage/StageRush/text", rush));
                Ui.BaseWindow box = GameBoot.Open("Game.MessageBox.MessageBox2");
                Assert.EndsWith("chuangguan-siwanggaozhi", GameBoot.Text("StackPanel/Label", box));
                boot.Click("StackPanel/StackPanel/OK/Btn", box);
                boot.ClearSent();
                boot.Click("Stage/StageRush/Btn", rush);
                Assert.Equal("PairRequestS first=6 second=-1", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Text("HpPercent", rush) == "100%", 60), "the revive is not shown");
                Assert.EndsWith("yingxiongfuben-tiaozhananniu", GameBoot.Text("Stage/StageRush/text", rush));
                Assert.Single(Labels(rush), "used");
                boot.ClearSent();
                boot.Click("Buff/Btn", rush);
                Assert.Equal("PairRequestS first=5 second=3", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => Labels(rush).Count(t => t == "used") == 2, 60), "the buff is not marked used");
                Assert.Equal("30", GameBoot.Text("RushEnergy", rush));
                boot.ClearSent();
                boot.Click("Stage/StageRush/Btn", rush);
                Assert.Equal("PairRequestS first=3 second=-1", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("BattleUi.BattleRoundPanel") != null, 300), "the stage's fight did not start");
                // At the fight's end the tower's window opens again, which asks for the tower.
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("RushUi.RushPanel") != null && boot.Sent().Contains("PairRequestS first=1 second=-1"), 3000), "the tower did not come back");
                rush = GameBoot.Open("RushUi.RushPanel");
                GameBoot.Frames(5);
                boot.ClearSent();
                boot.Click("RushRankTab/ToggleBtn", rush);
                Assert.Equal("PairRequestS first=4 second=0", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("Ranks/Items", rush, false) != null && GameBoot.Find("Ranks/Items", rush).transform.childCount == 3, 60), "the ranking is not listed");
                Assert.Contains("[e6c792]阿龙", Labels(rush));
                Assert.Contains("[e6c792]紫霞洞", Labels(rush));
                Assert.Contains("[ffd801]Yun", Labels(rush));
                boot.Click("RushTab/ToggleBtn", rush);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("Stage/StageRush/text", rush, false) != null, 10), "the stage tab did not come back");
                Assert.EndsWith("chuangguan-lijichongsheng", GameBoot.Text("Stage/StageRush/text", rush));
            }
        }

        // Job "Tower challenge": rewards. A cleared stage (S2C #177 level -1) shows the claim button; the claim
        // (PairRequestS 7) is answered with the rewards (S2C #182), which a box lists, and the stage claimed (level -2: Back).
        [Fact]
        public void ClearedStageClaimShowsTheRewards()
        {
            using (GameBoot boot = new GameBoot())
            {
                Ui.BaseWindow rush = OpenTower(boot, "summit");
                Assert.EndsWith("xiaozhushou-lingqujiangli", GameBoot.Text("Stage/StageRush/text", rush));
                boot.ClearSent();
                boot.Click("Stage/StageRush/Btn", rush);
                Assert.Equal("PairRequestS first=7 second=-1", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Game.MessageBox.MessageBox2") != null, 60), "no rewards box");
                Assert.Equal("[e6c792]doushendian-huodejiangli[e6c792]moneyx300，[e6c792]rmbx10，[e6c792]chuangguan-morenxianqix5。",
                    GameBoot.Text("StackPanel/Label", GameBoot.Open("Game.MessageBox.MessageBox2")));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Text("Stage/StageRush/text", rush).EndsWith("daoju-fanhui"), 60), "the claim is not shown");
            }
        }

        // Revives past the free ones (RushCostConfig's tier-0 rows) are paid: the price of the next (its tier) is asked
        // first and OK sends the revive; with the VIP level's paid revives (VIPConfig stat06) used up, a box says so and
        // nothing is sent.
        [Fact]
        public void PaidReviveAsksItsPriceAndNoneLeftIsRefused()
        {
            using (GameBoot boot = new GameBoot())
            {
                Ui.BaseWindow rush = OpenTower(boot, "climber");
                boot.Click("StackPanel/StackPanel/OK/Btn", GameBoot.Open("Game.MessageBox.MessageBox2"));
                boot.Receive(177, "{top: 0, right: 10, bottom: 1, stride: 2, energy: 50, health: 0, armor: 1, level: 0, rank: 3, values: [2]}");
                boot.Click("StackPanel/StackPanel/OK/Btn", GameBoot.Open("Game.MessageBox.MessageBox2"));
                boot.ClearSent();
                boot.Click("Stage/StageRush/Btn", rush);
                Ui.BaseWindow box = GameBoot.Open("Game.MessageBox.MessageBox2");
                Assert.Equal("[e6c792]20", GameBoot.Text("StackPanel/Label", box));
                Assert.Empty(boot.Sent());
                boot.Click("StackPanel/StackPanel/OK/Btn", box);
                Assert.Equal("PairRequestS first=6 second=-1", Assert.Single(boot.Sent()));

                boot.Receive(177, "{top: 0, right: 10, bottom: 1, stride: 2, energy: 50, health: 0, armor: 2, level: 0, rank: 3, values: [2]}");
                boot.Click("StackPanel/StackPanel/OK/Btn", GameBoot.Open("Game.MessageBox.MessageBox2"));
                boot.ClearSent();
                boot.Click("Stage/StageRush/Btn", rush);
                Assert.EndsWith("chuangguan-meiyouchongshengcishu", GameBoot.Text("StackPanel/Label", GameBoot.Open("Game.MessageBox.MessageBox2")));
                Assert.Empty(boot.Sent());
            }
        }

        // The price box of a paid revive can be declined: its Cancel closes it and sends nothing.
        [Fact]
        public void PaidReviveCanBeDeclined()
        {
            using (GameBoot boot = new GameBoot())
            {
                Ui.BaseWindow rush = OpenTower(boot, "climber");
                boot.Click("StackPanel/StackPanel/OK/Btn", GameBoot.Open("Game.MessageBox.MessageBox2"));
                boot.Receive(177, "{top: 0, right: 10, bottom: 1, stride: 2, energy: 50, health: 0, armor: 1, level: 0, rank: 3, values: [2]}");
                boot.Click("StackPanel/StackPanel/OK/Btn", GameBoot.Open("Game.MessageBox.MessageBox2"));
                boot.ClearSent();
                boot.Click("Stage/StageRush/Btn", rush);
                boot.Click("StackPanel/StackPanel/Cancel/Btn", GameBoot.Open("Game.MessageBox.MessageBox2"));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Game.MessageBox.MessageBox2") == null, 10), "the price box stayed");
                Assert.Empty(boot.Sent());
            }
        }

        // With no stage active (S2C #177 bottom 0) and nothing cleared, the first floor's stage 1:1 is the next one to
        // reach: its challenge shows (CanRush), not the locked floor's mark (CannotGetReward).
        [Fact]
        public void NextFloorWithNoActiveStageShowsTheChallenge()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                Ui.BaseWindow rush = GameBoot.Globals.GetGuiManager().OpenRush();
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("RushEnergy", rush).GetComponent<UILabel>()?.text == "50", 60), "the tower state was not shown");
                Dependency.ViewModelBase tower = (Dependency.ViewModelBase)rush.DataContext;
                Assert.Equal(App2.GuiCore.Visibility.Visible, tower.GetValue(RushActivity.RushPageController.CanRush));
                Assert.Equal(App2.GuiCore.Visibility.Hidden, tower.GetValue(RushActivity.RushPageController.CannotGetReward));
            }
        }
    }
}
