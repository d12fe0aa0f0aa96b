using System.IO;
using Player;
using Player.Sdk;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs of section H (recharge, VIP, rewards, activities), driven on the booted program against the server stand-in.</summary>
    [Collection("engine")]
    public class ActivityJobTests
    {

        // Job "Spending-reminder switches": System -> Consume opens UIConsumerTips with a row per PayRemindConfig row;
        // switching a row's reminder off is kept in the preferences, and the window opened again shows it off.
        [Fact]
        public void ConsumerTipSwitchIsKeptInThePreferences()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                GameBoot.OpenDock();
                boot.Click("Dock/SystemSet/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                boot.Click("Consume/Btn", GameBoot.Open("App.Systems.SystemPanel"));
                GameBoot.Frames(1);
                Ui.BaseWindow tips = GameBoot.Open("ConsumerTips.ConsumerTipsPanel");
                Assert.Equal("[e6c792]xiaofeitishi-1", GameBoot.Text("Tips/Items/StackPanel/ItemDes", tips));
                Assert.EndsWith("xiaofeitishi-yijianguanbi", GameBoot.Text("OneTipBtn", tips));
                boot.Click("Off/ToggleBtn", tips);
                Assert.EndsWith("xiaofeitishi-yijiandakai", GameBoot.Text("OneTipBtn", tips));
                Assert.Contains("xml/ConsumerTip1\t1", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt")));
                boot.Click("StackPanel/Close/Btn", tips);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("ConsumerTips.ConsumerTipsPanel") == null, 60), "the window stayed open");
                Assert.EndsWith("xiaofeitishi-yijiandakai", GameBoot.Text("OneTipBtn", GameBoot.Globals.GetGuiManager().OpenConsumerTips()));
            }
        }

        // After the switch-all (all off, the rows rebuilt), a row's own switch still turns its reminder back on.
        [Fact]
        public void ConsumerTipRowSwitchWorksAfterTheSwitchAll()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                Ui.BaseWindow tips = GameBoot.Globals.GetGuiManager().OpenConsumerTips();
                boot.Click("OneTip/Btn", tips);
                GameBoot.Frames(1);
                Assert.False(GameBoot.Globals.GetLocalPlayerState().Social.IsPending(1, 0));
                boot.Click("On/ToggleBtn", tips);
                Assert.Single(new[] { 1, 2 }, id => GameBoot.Globals.GetLocalPlayerState().Social.IsPending(id, 0));
            }
        }

        static bool Shown(string path, Ui.BaseWindow window)
        {
            return GameBoot.Find(path, window, false) != null;
        }

        // Job "VIP and recharge": the HUD's ChongZhi opens UIVIPPay on its pay page with the VIP level of the experience the
        // server sent (S2C #10) and the recharge rules (S2C #11); on the gift page the level-1 gift is claimed
        // (PairRequestL 6012), and the server's count of claims today (S2C #119) marks it taken and hides the badge.
        [Fact]
        public void VipGiftIsClaimedAndShownTaken()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("patron");
                boot.Click("Side/ChongZhi_Click/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Ui.BaseWindow vip = GameBoot.Open("Ui.VipPay.VipPayPanel");
                Assert.Equal("[ff8400]1", GameBoot.Text("VIPLevel", vip));
                Assert.Equal("[e6c792]200/1000", GameBoot.Text("MyCurExpPresent", vip));
                Assert.Equal("[ffd801]60 yuanbao", GameBoot.Text("Rules/Items/StackPanel/Title", vip));
                Assert.Equal("[ffffff]30[ffffff]unit-yuan", GameBoot.Find("Rules/Items", vip).transform.GetChild(1).Find("Deposit").GetComponent<UILabel>().text);
                Assert.Equal("[e6c792]1", GameBoot.Text("GiftBagQuan", vip));
                boot.Click("Tabs/GiftBag/ToggleBtn", vip);
                GameBoot.Frames(1);
                Assert.False(Shown("PayPage", vip));
                Assert.Equal("[ffd801]vip-libao-1", GameBoot.Text("Gifts/Items/StackPanel/Title", vip));
                Assert.False(Shown("Gifts/Items/StackPanel/Taken", vip));
                boot.ClearSent();
                boot.Click("Gifts/Items/StackPanel/Get/Btn", vip);
                Assert.True(GameBoot.RunUntil(() => Shown("Gifts/Items/StackPanel/Taken", vip), 120), "the gift was not marked taken");
                Assert.Equal("PairRequestL stateId=0 first=6012 second=-1", Assert.Single(boot.Sent()));
                Assert.False(Shown("Gifts/Items/StackPanel/Get", vip));
                Assert.False(Shown("GiftBagQuan", vip));
            }
        }

        // A recharge goes to the platform SDK (Android path), whose payment answers unpaid: the VIP window is gone, the
        // waiting mark is taken away and nothing is sent to the server.
        [Fact]
        public void RechargeAnsweredUnpaidSendsNothing()
        {
            PlatformAgent.Reset();
            PlatformAgent.Install();
            PlayerLoop.Platform = RuntimePlatform.Android;
            PlatformAgent.Uid = "patron";
            try
            {
                using (GameBoot boot = new GameBoot())
                {
                    // The SDK's login state: the program boots again and logs in through the SDK, then the chooser.
                    PlatformAgent.State = 1;
                    App.GameGlobals before = GameBoot.Globals;
                    App.GameGlobals.ResetSystem();
                    Assert.True(GameBoot.RunUntil(() => GameBoot.Globals != before && GameBoot.Open("Login.UI.ChooseServerView") != null, 900), "the chooser did not open");
                    Ui.BaseWindow chooser = GameBoot.Open("Login.UI.ChooseServerView");
                    System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
                    while (clock.Elapsed.TotalSeconds < 2) GameBoot.Frames(1);
                    boot.Click("StackPanel/StackPanel/Choose/Btn", chooser);
                    Assert.True(GameBoot.RunUntil(() => GameBoot.Find("Server", chooser, false) != null, 300), "the server list did not show");
                    boot.Click("Server/Btn");
                    GameBoot.Frames(2);
                    boot.Click("StackPanel/StackPanel/Join/Btn", chooser);
                    Assert.True(GameBoot.RunUntil(() => GameBoot.Open("MainUi.MainUiPanel") != null, 900), "the HUD did not open");
                    Ui.BaseWindow vip = GameBoot.Globals.GetGuiManager().OpenVipPay();
                    boot.ClearSent();
                    boot.Click("Rules/Items/StackPanel/Buy/Btn", vip);
                    Assert.True(GameBoot.RunUntil(() => PlatformAgent.Calls.Contains("pay(1)"), 60), "the SDK was not asked to pay");
                    GameBoot.Frames(30);
                    Assert.Null(GameBoot.Open("Ui.VipPay.VipPayPanel"));
                    Assert.Empty(boot.Sent());
                }
            }
            finally
            {
                PlayerLoop.Platform = RuntimePlatform.WindowsEditor;
                PlatformAgent.Reset();
            }
        }

        // The daily welfare of the VIP level is claimed once (PairRequestL 6013); once the server counts it, the cell shows
        // it taken with no claim button and the page its note; the next level's welfare is shown, not claimable.
        [Fact]
        public void VipWelfareIsClaimedOnce()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("patron");
                Ui.BaseWindow vip = GameBoot.Globals.GetGuiManager().OpenVipPay();
                boot.Click("Tabs/Welfare/ToggleBtn", vip);
                GameBoot.Frames(1);
                Assert.Equal("[ffd801]vip-fuli-1", GameBoot.Text("Welfare/Items/StackPanel/Title", vip));
                Assert.Equal(2, GameBoot.Find("Welfare/Items", vip).transform.childCount);
                Assert.False(Shown("WordVIPTip", vip));
                boot.ClearSent();
                boot.Click("Welfare/Items/StackPanel/Get/Btn", vip);
                Assert.True(GameBoot.RunUntil(() => Shown("WordVIPTip", vip), 120), "the welfare was not marked taken");
                Assert.Equal("PairRequestL stateId=0 first=6013 second=-1", Assert.Single(boot.Sent()));
                Assert.True(Shown("Welfare/Items/StackPanel/Taken", vip));
                Assert.Null(GameBoot.Find("Welfare/Items/StackPanel/Get/Btn", vip, false));
                Assert.False(Shown("WelfareQuan", vip));
            }
        }

        // Job "7-day login reward": the HUD's ClickLoginReward opens UILoginReward with a card per reward day; the two days
        // logged in (S2C #218) are claimed at once (PairRequestL 6014), and the server's count (S2C #119) marks them taken.
        [Fact]
        public void LoginRewardClaimsTheDaysLoggedIn()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("patron");
                boot.Click("Side/LoginRewardBtn/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Ui.BaseWindow page = GameBoot.Open("LoginRewardUI.LoginRewardPage");
                Transform days = GameBoot.Find("Days/Items", page).transform;
                Assert.Equal(4, days.childCount);
                Assert.Equal("[ffd801]denglujiangli-tianshu1", days.GetChild(0).Find("Day").GetComponent<UILabel>().text);
                Assert.Equal("[ffffff]denglu-2", days.GetChild(1).Find("RewardName").GetComponent<UILabel>().text);
                Assert.Null(GameBoot.Find("Days/Items/StackPanel/Taken", page, false));
                boot.ClearSent();
                boot.Click("lingqu/Btn", page);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("Days/Items/StackPanel/Taken", page, false) != null, 120), "no day was marked taken");
                Assert.Equal("PairRequestL stateId=0 first=6014 second=-1", Assert.Single(boot.Sent()));
                days = GameBoot.Find("Days/Items", page).transform;
                Assert.True(days.GetChild(1).Find("Taken").gameObject.activeInHierarchy);
                Assert.False(days.GetChild(2).Find("Taken").gameObject.activeInHierarchy);
                Assert.Equal("[969696]denglujiangli-tianshu1", days.GetChild(0).Find("Day").GetComponent<UILabel>().text);
            }
        }

        // A claimed day can't be claimed again: with every day logged in taken, the claim button is off and sends nothing;
        // with days to claim and no room in the bag, the claim asks to make room instead of sending.
        [Fact]
        public void LoginRewardClaimNeedsUnclaimedDaysAndRoom()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("patron");
                boot.Receive(119, "{height: 0, items: [{id: 6014, number: 2}]}");
                Ui.BaseWindow page = OpenLoginReward();
                boot.ClearSent();
                boot.Click("lingqu/Btn", page);
                GameBoot.Frames(5);
                Assert.Empty(boot.Sent());
                Assert.True(GameBoot.Find("Days/Items", page).transform.GetChild(1).Find("Taken").gameObject.activeInHierarchy);
            }
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                // No places in the bag: the bought places (bin 1) take back the level's base capacity.
                boot.Receive(101, "{capacity: 0, bins: [{type: 1, value: -" + GameBoot.Globals.GetLocalPlayerState().Progress.GetTotalValue() + "}]}");
                boot.Receive(218, "{height: 2}");
                Ui.BaseWindow page = OpenLoginReward();
                boot.ClearSent();
                boot.Click("lingqu/Btn", page);
                Ui.BaseWindow box = GameBoot.Open("Game.MessageBox.MessageBox2");
                Assert.NotNull(box);
                Assert.EndsWith("denglujiangli-tishi", box.GameObject.transform.Find("StackPanel/Label").GetComponent<UILabel>().text);
                GameBoot.Frames(2);
                Assert.Empty(boot.Sent());
            }
        }

        static Ui.BaseWindow OpenLoginReward()
        {
            GameBoot.Globals.GetGuiManager().OpenLoginReward();
            return GameBoot.Open("LoginRewardUI.LoginRewardPage");
        }

        // Job "First-recharge reward": the HUD's ClickFirstRecharge opens UI_FirstRecharge with its six gifts; recharged
        // (S2C #236 type 0 at the login), it offers the claim, which sends EmptyRequest and closes; the server's #236
        // (type 1, claimed) is kept for the HUD.
        [Fact]
        public void FirstRechargeGiftsAreClaimed()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("patron");
                boot.Click("Side/ShouChongJiangLi/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Ui.BaseWindow gifts = GameBoot.Open("App.FirstRecharge.FirstRechargeWindow");
                Assert.Equal(6, GameBoot.Find("Gifts/Items", gifts).transform.childCount);
                Assert.Equal("shouchong1", GameBoot.Find("Gifts/Items/StackPanel/GiftPic", gifts).GetComponent<UISprite>().spriteName);
                Assert.False(Shown("chongzhi", gifts));
                boot.ClearSent();
                boot.Click("lingqu/Btn", gifts);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Globals.GetLocalPlayerState().Revision == 1, 120), "the claim was not answered");
                Assert.Equal("EmptyRequest", Assert.Single(boot.Sent()));
                Assert.Null(GameBoot.Open("App.FirstRecharge.FirstRechargeWindow"));
            }
        }

        // Not recharged yet (S2C #236 type -1), the window offers the recharge instead, which opens the VIP window.
        [Fact]
        public void FirstRechargeBeforeRechargingOpensTheVipWindow()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.Receive(236, "{type: -1}");
                Ui.BaseWindow gifts = GameBoot.Globals.GetGuiManager().OpenFirstRecharge();
                Assert.False(Shown("lingqu", gifts));
                boot.Click("chongzhi/Btn", gifts);
                Assert.NotNull(GameBoot.Open("Ui.VipPay.VipPayPanel"));
            }
        }

        // Job "Activity lists": the HUD's QuestDay opens UIActivity on the daily list: the functions open to all and the
        // world boss unlocked at the login (S2C #102); an entry's button goes to its function, here the world boss's scene
        // (ChangeScene 80001), and the list closes.
        [Fact]
        public void DailyActivityEntryGoesToItsScene()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("patron");
                boot.Click("Side/QuestDay/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Ui.BaseWindow list = GameBoot.Open("Activities3.ActivityPanel3");
                Assert.Equal("meirirenwu-wenzi", GameBoot.Text("Title", list));
                Transform entries = GameBoot.Find("Entries/Items", list).transform;
                Assert.Equal(3, entries.childCount);
                Assert.Equal("[ff8400]huodong-2001", entries.GetChild(0).Find("ActivityName").GetComponent<UILabel>().text);
                Assert.Equal("[ff8400]huodong-2002", entries.GetChild(1).Find("ActivityName").GetComponent<UILabel>().text);
                Assert.Equal("[ff8400]huodong-2003", entries.GetChild(2).Find("ActivityName").GetComponent<UILabel>().text);
                Assert.Equal("xiaozhushou-canyu", GameBoot.Text("Entries/Items/StackPanel/BtnText", list));
                boot.ClearSent();
                boot.Click("Entries/Items/StackPanel/Enter/Btn", list);
                Assert.True(GameBoot.RunUntil(() => boot.Sent().Count > 0 || GameBoot.Open("Activities3.ActivityPanel3") == null, 60), "nothing happened");
                GameBoot.Frames(10);
                Assert.Contains("ChangeScene stateId=0 sceneId=80001", boot.Sent());
                Assert.Null(GameBoot.Open("Activities3.ActivityPanel3"));
            }
        }

        // The world boss's entries, once it is dead (S2C #31), tell so in a box and go nowhere; a function that is not
        // unlocked (hero has no #102) is not listed.
        [Fact]
        public void DeadWorldBossEntryGoesNowhere()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.Receive(31, "{}");
                GameBoot.Globals.GetGuiManager().OpenEverydayActivity();
                Ui.BaseWindow list = GameBoot.Open("Activities3.ActivityPanel3");
                Assert.Equal(2, GameBoot.Find("Entries/Items", list).transform.childCount);
                boot.ClearSent();
                boot.Click("Entries/Items/StackPanel/Enter/Btn", list);
                Ui.BaseWindow box = GameBoot.Open("Game.MessageBox.MessageBox2");
                Assert.NotNull(box);
                Assert.EndsWith("BOSS-siwang", box.GameObject.transform.Find("StackPanel/Label").GetComponent<UILabel>().text);
                GameBoot.Frames(5);
                Assert.Empty(boot.Sent());
                Assert.NotNull(GameBoot.Open("Activities3.ActivityPanel3"));
            }
        }

        // Job "Activity lists" ("exciting"): the HUD's ClickExcitingActivity opens ExcitingActivity, which asks for the
        // activity counts (PairRequestS 1, NoArgRequestZ); the answers (S2C #119 tries left, #76) build a page per daily
        // activity with tries left, each with its tip; a page picked and GoTo leave the window.
        [Fact]
        public void ExcitingActivityListsTheActivitiesWithTriesLeft()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("patron");
                boot.ClearSent();
                boot.Click("Side/ClickExcitingActivity/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Ui.BaseWindow view = GameBoot.Open("App.ActivityPanel.ActivityView");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("Pages/Items", view).transform.childCount == 2, 120), "the pages were not built");
                Assert.Contains("PairRequestS first=1 second=-1", boot.Sent());
                Assert.Contains("NoArgRequestZ", boot.Sent());
                Assert.Equal("[e6c792]wurenwutishi-19", GameBoot.Text("Pages/Items/StackPanel/Tips/Items/Tip", view));
                boot.Click("Pages/Items/StackPanel/Page/Btn", view);
                boot.Click("GoTo/Btn", view);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("App.ActivityPanel.ActivityView") == null, 60), "the window stayed");
            }
        }

        // The daily list keeps its entries when the activity counts come (S2C #119, as after the world boss): the list
        // reloads its own kind, not the limited-time functions.
        [Fact]
        public void DailyListStaysDailyAfterTheActivityCounts()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("patron");
                boot.Click("Side/QuestDay/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Ui.BaseWindow list = GameBoot.Open("Activities3.ActivityPanel3");
                boot.Receive(119, "{height: 0, items: [{id: 6008, limit: 2}]}");
                Transform entries = GameBoot.Find("Entries/Items", list).transform;
                Assert.Equal(3, entries.childCount);
                Assert.Equal("[ff8400]huodong-2001", entries.GetChild(0).Find("ActivityName").GetComponent<UILabel>().text);
                Assert.Equal("[ff8400]huodong-2002", entries.GetChild(1).Find("ActivityName").GetComponent<UILabel>().text);
            }
        }
    }
}
