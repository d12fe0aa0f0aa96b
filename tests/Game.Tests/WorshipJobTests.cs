using Xunit;

namespace Game.Tests
{
    /// <summary>Job "Worship" of section F (companions): the offerings of the gods' window.</summary>
    [Collection("engine")]
    public class WorshipJobTests
    {
        private static string Text(string name, Ui.BaseWindow window)
        {
            return GameBoot.Find(name, window).GetComponent<UILabel>().text;
        }

        // The HUD's LuckyTurntable button opens WorshipGod, which shows each offering's offerings left and price from the
        // tables; the essence-stone offering sends StateIdRequestP(6020), and the server's #119 (one of three made today)
        // shows two left and the next offering's price and reward.
        [Fact]
        public void OfferingSendsItsRequestAndShowsTheOfferingsLeft()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                // Today's offerings (none made, three a day each), as a login's #119 lists them.
                boot.Receive(119, "{height: 1, items: [{id: 6019, number: 0, threshold: 3}, {id: 6020, number: 0, threshold: 3}, {id: 6021, number: 0, threshold: 3}]}");
                boot.Click("Side/LuckyTurntable/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Ui.BaseWindow worship = GameBoot.Open("App.WorshipPanel.WorshipWindow");
                Assert.NotNull(worship);
                Assert.Contains("剩余次数：[28d800]3", Text("JingShiBuyCount", worship));
                Assert.EndsWith("花费：10", Text("JingShiCostRMB", worship));
                boot.ClearSent();
                boot.Click("JingShi/Btn", worship);
                Assert.Equal("StateIdRequestP stateId=0 id=6020", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => Text("JingShiBuyCount", worship).Contains("剩余次数：[28d800]2"), 30), Text("JingShiBuyCount", worship));
                // The next offering's price and reward: WheelConfig's second row.
                Assert.EndsWith("花费：20", Text("JingShiCostRMB", worship));
                Assert.EndsWith("获得精石34", Text("GetJingShi", worship));
            }
        }
    }
}
