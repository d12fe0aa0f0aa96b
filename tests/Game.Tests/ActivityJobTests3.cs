using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>More jobs of section H (treasure draw, operations events, activity lists, assistant), driven on the booted program against the server stand-in.</summary>
    [Collection("engine")]
    public class ActivityJobTests3
    {
        // Job "Treasure draw": the HUD's ClickTreasure asks for the draw's state (NoArgRequestAD) and opens UITreasure on its
        // answer (S2C #234) with the prizes of SpecDrawConfig; the single draw (BoolBoolIntRequest, mode 1) is answered with
        // its result (S2C #234), whose bubble lands in the treasure box, which shows the item drawn.
        [Fact]
        public void SingleDrawShowsItsRewardInTheBox()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("patron");
                boot.ClearSent();
                boot.Click("Side/ClickTreasure/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("App.Treasure.TreasurePage") != null, 120), "the treasure window did not open");
                Assert.Equal("NoArgRequestAD", Assert.Single(boot.Sent()));
                Ui.BaseWindow treasure = GameBoot.Open("App.Treasure.TreasurePage");
                GameBoot.Frames(2);
                Assert.Equal("[28d800]铁剑", GameBoot.Text("WeekName", treasure));
                Assert.Equal(3, GameBoot.Find("LongWangItems/Items", treasure).transform.childCount);
                boot.ClearSent();
                boot.Click("NoVip/One/Btn", treasure);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("App.TreasureBox.TreasureBoxPage") != null, 300), "the treasure box did not open");
                Assert.Equal("BoolBoolIntRequest isContinue=False agreed=False id=1", Assert.Single(boot.Sent()));
                Ui.BaseWindow box = GameBoot.Open("App.TreasureBox.TreasureBoxPage");
                GameBoot.Frames(2);
                Assert.Equal("[28d800]铁剑x1", GameBoot.Text("Rewards/Items/ItemName", box));
                boot.Click("Over/Btn", box);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("App.TreasureBox.TreasureBoxPage") == null, 60), "the box stayed open");
                Assert.NotNull(GameBoot.Open("App.Treasure.TreasurePage"));
            }
        }

        // The paid ten draw (while the charm's countdown runs) checks the yuanbao against DrawRmbConfig row 1 (100): with 120
        // it is sent (mode 2); with 50 a message box tells the shortage and nothing is sent.
        [Fact]
        public void PaidTenDrawChecksTheBalance()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("patron");
                boot.Click("Side/ClickTreasure/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("App.Treasure.TreasurePage") != null, 120), "the treasure window did not open");
                Ui.BaseWindow treasure = GameBoot.Open("App.Treasure.TreasurePage");
                boot.Receive(25, "{flags: 1, level: 12, experience: 0, frames: [{memberId: 3, value: 50}]}");
                boot.ClearSent();
                boot.Click("NoVip/Ten/Btn", treasure);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Game.MessageBox.MessageBox2") != null, 60), "no message box");
                Assert.Empty(boot.Sent());
                boot.Receive(25, "{flags: 1, level: 12, experience: 0, frames: [{memberId: 3, value: 120}]}");
                boot.Click("NoVip/Ten/Btn", treasure);
                Assert.Equal("BoolBoolIntRequest isContinue=False agreed=False id=2", Assert.Single(boot.Sent()));
            }
        }
    }
}
