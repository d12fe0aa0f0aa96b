using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The exciting-activity list's army auction, tower and pub, and the daily reset.</summary>
    [Collection("engine")]
    public class ExcitingJobTests
    {
        static string[] Labels(Ui.BaseWindow window)
        {
            return window.GameObject.GetComponentsInChildren<UILabel>().Select(l => l.text).ToArray();
        }

        // Jobs "Auction" and "Tower challenge" from the list (the pub, 7008, is a limited-time activity: ActivityJobTests3): the HUD's ClickExcitingActivity opens ExcitingActivity,
        // whose pages (S2C #119 and #76 answering its requests) are the daily activities with tries left: for the army
        // member at VIP 3 (S2C #215, #10, #102) the world boss's two, the army's auction (7006), the tower's paid revives
        // (7007), each with its tip; a page picked and GoTo open its window, which asks the server.
        [Theory]
        [InlineData(3, "wurenwutishi-17", "AuctionView.AuctionView3", "NoArgRequestW", "[ffffff]小明")]
        [InlineData(4, "wurenwutishi-16", "RushUi.RushPanel", "PairRequestS first=1 second=-1", "50")]
        public void ExcitingListOpensTheAuctionAndTower(int page, string tip, string window, string request, string shown)
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("member");
                boot.Click("Side/ClickExcitingActivity/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Ui.BaseWindow view = GameBoot.Open("App.ActivityPanel.ActivityView");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("Pages/Items", view).transform.childCount >= 4, 120), "the pages were not built");
                Assert.Equal("[e6c792]" + tip, GameBoot.Text("Pages/Items/StackPanel/Tips/Items/Tip#" + page, null));
                boot.Click("Pages/Items/StackPanel/Page/Btn#" + page);
                boot.ClearSent();
                boot.Click("GoTo/Btn", view);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open(window) != null, 120), window + " did not open");
                Ui.BaseWindow opened = GameBoot.Open(window);
                Assert.True(GameBoot.RunUntil(() => Labels(opened).Contains(shown), 120), "the reply is not shown");
                Assert.Contains(request, boot.Sent());
                Assert.Null(GameBoot.Open("App.ActivityPanel.ActivityView"));
            }
        }

        // Job "Daily reset": the day rolls over at 02:00 server time (DailyResetChecker, each frame's tick), when
        // TimeTriggerPassDay has the HUD look at the operations again. Logged in at 01:59:50 (S2C #2's server time), the
        // HUD shows the limited-time effect of operations not yet open; the operations that open then (S2C #157, channel 1)
        // leave it until the reset, which takes it away.
        [Fact]
        public void DailyResetAtTwoRefreshesTheHudsOperationsTip()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("owl");
                Transform effect = GameBoot.Find("XianShiHuoDong", GameBoot.Open("MainUi.MainUiPanel")).transform;
                Assert.True(global::Client.Utilities.GameHelpers.GetCurrentServerTime().Hour < 2, "the login came after 02:00");
                Assert.Equal(1, effect.childCount);
                Assert.True(GameBoot.RunUntil(() => effect.childCount == 0, 60), "the reset did not refresh the HUD");
                Assert.Equal(2, global::Client.Utilities.GameHelpers.GetCurrentServerTime().Hour);
            }
        }
    }
}
