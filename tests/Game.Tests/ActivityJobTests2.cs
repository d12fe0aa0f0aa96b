using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>More jobs of section H (online rewards and sign-in), driven on the booted program against the server stand-in.</summary>
    [Collection("engine")]
    public class ActivityJobTests2
    {

        // Job "Daily sign-in": the HUD's JiangLi opens UIOnlineRewardSign on its sign page with the month's calendar (the
        // login's server time is 1 January 1970, a Thursday: four blank cells first), the cumulative-sign tabs of
        // RegistConfig and the online rewards of OnlineRewardConfig; signing (NoArgRequestI) is answered with the
        // calendar (S2C #151), and today's cell shows signed, the button "qiandao-yiqiandao" and off.
        [Fact]
        public void TodayIsSignedAndShownSigned()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("patron");
                boot.Click("Side/JiangLi/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Ui.BaseWindow sign = GameBoot.Open("OnlineRewards.OnlineRewardSignPanel");
                Transform days = GameBoot.Find("Calendar/Items", sign).transform;
                Assert.Equal(42, days.childCount);
                Assert.Null(days.GetChild(3).Find("Day"));
                Assert.Equal("[e6c792]1", days.GetChild(4).Find("Day").GetComponent<UILabel>().text);
                Assert.Null(days.GetChild(4).Find("Signed"));
                Assert.Equal("[ff8400]3", days.GetChild(6).Find("Day").GetComponent<UILabel>().text);
                Assert.Equal("qiandao-qiandao", GameBoot.Text("SignText", sign));
                Assert.Equal("[e6c792]moneyX1000", GameBoot.Text("LittleTabDes", sign));
                Assert.Equal("[e6c792]moneyX500", GameBoot.Text("OnlineRewards/Items/StackPanel/RewardThings", sign));
                boot.ClearSent();
                boot.Click("Sign/Btn", sign);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("Calendar/Items", sign).transform.GetChild(4).Find("Signed") != null, 120), "today was not marked signed");
                Assert.Equal("NoArgRequestI", Assert.Single(boot.Sent()));
                Assert.Equal("qiandao-yiqiandao", GameBoot.Text("SignText", sign));
                Assert.False(GameBoot.Find("Sign/Btn", sign).GetComponent<UIButton>().isEnabled);
            }
        }

        static bool Shown(string path, Ui.BaseWindow window)
        {
            return GameBoot.Find(path, window, false) != null;
        }

        // Job "Online rewards": five minutes online at the login (S2C #151's start time), the first online reward of
        // OnlineRewardConfig (300 s) is due and the next one not yet active; its claim (PairRequestL 6002) is answered
        // with the count claimed (S2C #119), which marks it received, and the next one counts down.
        [Fact]
        public void DueOnlineRewardIsClaimedAndShownReceived()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("patron");
                boot.Click("Side/JiangLi/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Ui.BaseWindow sign = GameBoot.Open("OnlineRewards.OnlineRewardSignPanel");
                Transform rewards = GameBoot.Find("OnlineRewards/Items", sign).transform;
                Assert.True(rewards.GetChild(0).Find("Get").gameObject.activeInHierarchy);
                Assert.False(rewards.GetChild(0).Find("Received").gameObject.activeInHierarchy);
                Assert.Equal("[e6c792]qiandao-weijihuo", rewards.GetChild(1).Find("Wei").GetComponent<UILabel>().text);
                Assert.False(rewards.GetChild(1).Find("Get").gameObject.activeInHierarchy);
                boot.ClearSent();
                boot.Click("OnlineRewards/Items/StackPanel/Get/Btn", sign);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("OnlineRewards/Items", sign).transform.GetChild(0).Find("Received").gameObject.activeInHierarchy, 120), "the reward was not marked received");
                Assert.Equal("PairRequestL stateId=0 first=6002 second=-1", Assert.Single(boot.Sent()));
                rewards = GameBoot.Find("OnlineRewards/Items", sign).transform;
                Assert.False(rewards.GetChild(0).Find("Get").gameObject.activeInHierarchy);
                Assert.StartsWith("[28d800]", rewards.GetChild(1).Find("Wei").GetComponent<UILabel>().text);
            }
        }

        // The sign page follows the signed days: a day after today is never shown signed, the cumulative tab first shown
        // is the first whose count is not yet reached (5 days: the 10-day tab, not received), and a reached tab shows
        // received; with today signed the sign button is off from the start.
        [Fact]
        public void SignPageFollowsTheSignedDays()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("patron");
                boot.Receive(151, "{value1: 1970, value2: 1, value3: 0, numbers: [1, 2, 3, 4, 5]}");
                Ui.BaseWindow sign = GameBoot.Globals.GetGuiManager().OpenOnlineRewardSign();
                GameBoot.Frames(2);
                Transform days = GameBoot.Find("Calendar/Items", sign).transform;
                Assert.NotNull(days.GetChild(4).Find("Signed"));
                Assert.Null(days.GetChild(5).Find("Signed"));
                Assert.Equal("qiandao-yiqiandao", GameBoot.Text("SignText", sign));
                Assert.False(GameBoot.Find("Sign/Btn", sign).GetComponent<UIButton>().isEnabled);
                Assert.Equal("[e6c792]moneyX5000", GameBoot.Text("LittleTabDes", sign));
                Assert.False(Shown("TabReceived", sign));
                boot.Click("LittleTabs/TabTwo/ToggleBtn", sign);
                GameBoot.Frames(1);
                Assert.Equal("[e6c792]moneyX2000\n[e6c792]rmbX10", GameBoot.Text("LittleTabDes", sign));
                Assert.True(Shown("TabReceived", sign));
            }
        }
    }
}
