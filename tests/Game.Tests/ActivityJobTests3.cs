using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>More jobs of section H (treasure draw, operations events, activity lists, assistant), driven on the booted program against the server stand-in.</summary>
    [Collection("engine")]
    public class ActivityJobTests3
    {
        // Job "Treasure draw": the HUD's ClickTreasure asks for the draw's state (NoArgRequestAD) and opens UITreasure on its
        // answer (S2C #234) with the prizes of SpecDrawConfig (the period prize's tip: its item's description); the single draw (BoolBoolIntRequest, mode 1) is answered with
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
                boot.Click("Week/Btn", treasure);
                GameBoot.Frames(1);
                Assert.Equal("[e6c792]中级武器", GameBoot.Find("Tooltip/Text").GetComponent<UILabel>().text);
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
        // it is sent (mode 2); with 50 a message box tells the shortage and nothing is sent. After the intro the partner
        // window (ShowRewardWindow) shows over UITreasure, which lists the ten results (TenReward).
        [Fact]
        public void PaidTenDrawChecksTheBalanceAndListsItsResults()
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
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Partners.PartnersWindow") != null, 300), "the partner window did not open");
                Assert.NotNull(GameBoot.Open("App.Treasure.TreasurePage"));
                Transform results = GameBoot.Find("TenReward/Items/Items", treasure).transform;
                Assert.Equal(10, results.childCount);
                Assert.Equal("[28d800]青铜剑[e6c792] x 1", results.GetChild(0).GetComponent<UILabel>().text);
            }
        }
    
        static bool Shown(string path, Ui.BaseWindow window)
        {
            return GameBoot.Find(path, window, false) != null;
        }

        // Job "Operations events": on a server in 2030 (account eventgoer) the HUD's Operate opens UIOperate with the
        // running events of OperateConfig, the first the top-up reward whose records (S2C #57) reach its first tier
        // (100 of 60 points): the claim badge "1", the tier's bar "60/60" and its claim button; the claim
        // (GetOperateReward) is answered with the claims (S2C #57), and the tier shows claimed, the badge gone.
        [Fact]
        public void OperateTierIsClaimedAndShownTaken()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("eventgoer");
                boot.Click("Side/Operate/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Ui.BaseWindow operate = GameBoot.Open("App.Activities.ActivityWindow");
                GameBoot.Frames(2);
                Transform types = GameBoot.Find("Types/Items", operate).transform;
                Assert.Equal(2, types.childCount);
                Assert.Equal("huodong-leijichongzhi", types.GetChild(0).Find("TypeName").GetComponent<UILabel>().text);
                Assert.Equal("1", types.GetChild(0).Find("Count").GetComponent<UILabel>().text);
                Assert.Equal("[28d800]huodong-leijichongzhi", GameBoot.Text("Title", operate));
                Transform tiers = GameBoot.Find("Tiers/Items", operate).transform;
                Assert.Equal("60/60", tiers.GetChild(0).Find("BarValue").GetComponent<UILabel>().text);
                Assert.Equal("100/300", tiers.GetChild(1).Find("BarValue").GetComponent<UILabel>().text);
                Assert.False(tiers.GetChild(1).Find("Get").gameObject.activeInHierarchy);
                boot.ClearSent();
                boot.Click("Tiers/Items/StackPanel/Get/Btn", operate);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("Tiers/Items", operate).transform.GetChild(0).Find("Taken").gameObject.activeInHierarchy, 120), "the tier was not marked claimed");
                Assert.Equal("GetOperateReward opId=300001", Assert.Single(boot.Sent()));
                Assert.False(GameBoot.Find("Types/Items", operate).transform.GetChild(0).Find("Count").gameObject.activeInHierarchy);
            }
        }

        // A tier follows the event's record: below its points the go button (the event has a top-up type, tierOne), reached
        // and not claimed the claim button, reached and claimed the claimed mark.
        [Fact]
        public void OperateTiersFollowTheRecord()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("eventgoer");
                boot.Receive(57, "{capacity: 1, members: [{category: 300001, num: 1, points: 300}, {category: 300002, num: 0, points: 0}]}");
                Ui.BaseWindow operate = GameBoot.Globals.GetGuiManager().OpenOperate();
                GameBoot.Frames(2);
                Transform tiers = GameBoot.Find("Tiers/Items", operate).transform;
                Assert.True(tiers.GetChild(0).Find("Taken").gameObject.activeInHierarchy);
                Assert.True(tiers.GetChild(1).Find("Get").gameObject.activeInHierarchy);
                Assert.Equal("300/300", tiers.GetChild(1).Find("BarValue").GetComponent<UILabel>().text);
                boot.Receive(57, "{capacity: 1, members: [{category: 300001, num: 0, points: 10}, {category: 300002, num: 0, points: 0}]}");
                tiers = GameBoot.Find("Tiers/Items", operate).transform;
                Assert.True(tiers.GetChild(0).Find("Enter").gameObject.activeInHierarchy);
                Assert.False(tiers.GetChild(0).Find("Get").gameObject.activeInHierarchy);
                Assert.Equal("10/60", tiers.GetChild(0).Find("BarValue").GetComponent<UILabel>().text);
            }
        }

        // A recharge's first-charge ids (S2C #237) leave the top-up tiers as they were: the reached tier keeps its claim button.
        [Fact]
        public void OperateTierKeepsItsClaimAfterARecharge()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("eventgoer");
                boot.Receive(57, "{capacity: 1, members: [{category: 300001, num: 1, points: 300}, {category: 300002, num: 0, points: 0}]}");
                Ui.BaseWindow operate = GameBoot.Globals.GetGuiManager().OpenOperate();
                GameBoot.Frames(2);
                boot.Receive(237, "{version: 1, values: [6]}");
                Transform tiers = GameBoot.Find("Tiers/Items", operate).transform;
                Assert.True(tiers.GetChild(1).Find("Get").gameObject.activeInHierarchy);
                Assert.False(tiers.GetChild(1).Find("Taken").gameObject.activeInHierarchy);
            }
        }

        // Job "Limited-time activity list": the HUD's LimitedTimeActivity opens UIActivity on the limited-time functions of
        // TotalActivityConfig that the account unlocked (S2C #102), open ones first as their times (S2C #63) and today
        // (S2C #120, day 3, 12:00) tell: the treasure draw with its button, the pub (day 6, 19:00-21:00) with its time and
        // none; the draw's button closes the list and goes to its window (NoArgRequestAD, then UITreasure).
        [Fact]
        public void LimitedEntryGoesToItsWindow()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("eventgoer");
                boot.Click("Side/LimitedTimeActivity/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Ui.BaseWindow list = GameBoot.Open("Activities3.ActivityPanel3");
                GameBoot.Frames(2);
                Assert.Equal("xianshihuodong-wenzi", GameBoot.Text("Title", list));
                Transform entries = GameBoot.Find("Entries/Items", list).transform;
                Assert.Equal(2, entries.childCount);
                Assert.Equal("[ff8400]huodong-6018", entries.GetChild(0).Find("ActivityName").GetComponent<UILabel>().text);
                Assert.Equal("[ff8400]huodong-7008", entries.GetChild(1).Find("ActivityName").GetComponent<UILabel>().text);
                Assert.EndsWith("19:00 ~ 21:00", entries.GetChild(1).Find("Time").GetComponent<UILabel>().text);
                Assert.False(entries.GetChild(1).Find("Enter").gameObject.activeInHierarchy);
                boot.ClearSent();
                boot.Click("Entries/Items/StackPanel/Enter/Btn", list);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("App.Treasure.TreasurePage") != null, 120), "the treasure window did not open");
                Assert.Equal("NoArgRequestAD", Assert.Single(boot.Sent()));
                Assert.Null(GameBoot.Open("Activities3.ActivityPanel3"));
            }
        }

        // The limited-time list follows the day and time: on day 6 at 19:30 the pub is open too and shows its button.
        [Fact]
        public void LimitedEntryOpensInItsHours()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("eventgoer");
                boot.Receive(120, "{id: 6, starttime: 6, index: 39}");
                GameBoot.Globals.GetGuiManager().OpenLimitedTimeActivity();
                GameBoot.Frames(2);
                Transform entries = GameBoot.Find("Entries/Items", GameBoot.Open("Activities3.ActivityPanel3")).transform;
                Assert.Equal(2, entries.childCount);
                Assert.True(entries.GetChild(0).Find("Enter").gameObject.activeInHierarchy);
                Assert.True(entries.GetChild(1).Find("Enter").gameObject.activeInHierarchy);
                // Job "Pub" from the list: the pub's button goes to UIPub, which asks for its orders (NoArgRequestZ).
                boot.ClearSent();
                UICamera.Notify(entries.GetChild(1).Find("Enter/Btn").gameObject, "OnClick", null);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("PubUI.PubPage") != null, 120), "the pub did not open");
                Assert.Contains("NoArgRequestZ", boot.Sent());
            }
        }

        // Job "Assistant": the HUD's XiaoZhuShou opens UIAssistant on its daily tab (a task is waiting) with the tasks of
        // HelperConfig up to the character's level (the third, at level 20, stays out) in the states the server sent
        // (S2C #149): the daily list's task done (1/1) with its claim button first, the wheel task going (1/3) with its go
        // button; the claim (StateIdRequestG) is answered with its state claimed (S2C #149) and the card goes. On the achievement tab the achievements (S2C #175) of AchievementConfig:
        // 501 reached (5 of 5) is claimed (IdRequestAG), and the answer (S2C #175, level 1) shows its next level, 5/20.
        [Fact]
        public void AssistantTaskAndAchievementAreClaimed()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("eventgoer");
                boot.Click("Side/XiaoZhuShou/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Ui.BaseWindow assistant = GameBoot.Open("Assistant.UI.AssistantPanel");
                GameBoot.Frames(2);
                Transform cards = GameBoot.Find("Cards/Items", assistant).transform;
                Assert.Equal(2, cards.childCount);
                Assert.Equal("[ffd801]xiaozhushou-meiri", cards.GetChild(0).Find("ActivityName").GetComponent<UILabel>().text);
                Assert.Equal("[e6c792]([28d800]1/1[e6c792])", cards.GetChild(0).Find("Attr").GetComponent<UILabel>().text);
                Assert.True(cards.GetChild(0).Find("GetReward").gameObject.activeInHierarchy);
                Assert.Equal("[e6c792]money [28d800]500", cards.GetChild(1).Find("Reward1").GetComponent<UILabel>().text);
                Assert.True(cards.GetChild(1).Find("Participate").gameObject.activeInHierarchy);
                boot.ClearSent();
                boot.Click("Cards/Items/StackPanel/GetReward/Btn", assistant);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("Cards/Items", assistant).transform.childCount == 1, 120), "the claimed task stayed");
                Assert.Equal("StateIdRequestG stateId=0 id=2", Assert.Single(boot.Sent()));
                Assert.Equal("[ffd801]xiaozhushou-zhuanpan", GameBoot.Find("Cards/Items", assistant).transform.GetChild(0).Find("ActivityName").GetComponent<UILabel>().text);
                boot.Click("Tabs/TabBase1/ToggleBtn", assistant);
                GameBoot.Frames(1);
                Assert.Equal("[ffd801]chengjiu-501-1", GameBoot.Find("Cards/Items", assistant).transform.GetChild(0).Find("ActivityName").GetComponent<UILabel>().text);
                boot.ClearSent();
                boot.Click("Cards/Items/StackPanel/GetReward/Btn", assistant);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("Cards/Items", assistant).transform.GetChild(0).Find("ActivityName").GetComponent<UILabel>().text == "[ffd801]chengjiu-501-2", 120), "the achievement's next level was not shown");
                Assert.Equal("IdRequestAG id=501", Assert.Single(boot.Sent()));
                Transform first = GameBoot.Find("Cards/Items", assistant).transform.GetChild(0);
                Assert.Equal("[e6c792]([ff0000]5/20[e6c792])", first.Find("Attr").GetComponent<UILabel>().text);
                Assert.False(first.Find("GetReward").gameObject.activeInHierarchy);
            }
        }

        // Job "Assistant": a task that a lesson preselects (AssistantViewModel.pendingActivityId, as PeiyangLesson and
        // HuanyinLesson set it before they point at XiaoZhuShou) heads the daily tab once, even when the server lists it
        // done (S2C #149: task 2, state 1); the badge counts it once.
        [Fact]
        public void AssistantListsAPreselectedDoneTaskOnce()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("eventgoer");
                GameBoot.Game.GetType("Assistant.ViewModel.AssistantViewModel", true).GetField("pendingActivityId").SetValue(null, 2);
                boot.Click("Side/XiaoZhuShou/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Ui.BaseWindow assistant = GameBoot.Open("Assistant.UI.AssistantPanel");
                GameBoot.Frames(2);
                Transform cards = GameBoot.Find("Cards/Items", assistant).transform;
                Assert.Equal(2, cards.childCount);
                Assert.Equal("[ffd801]xiaozhushou-meiri", cards.GetChild(0).Find("ActivityName").GetComponent<UILabel>().text);
                Assert.Equal("[ffd801]xiaozhushou-zhuanpan", cards.GetChild(1).Find("ActivityName").GetComponent<UILabel>().text);
                Assert.Equal(2, GameBoot.Globals.Assistant.UnlockedCount);
            }
        }

        // The claim's answer from a newer server (S2C #149: the task's state 2 with a field 4, a varint 8, after its
        // three) is read as before: the field is skipped, and the claimed task's card goes.
        [Fact]
        public void AssistantReadsATaskStateWithAFieldItDoesNotKnow()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("eventgoer");
                boot.Click("Side/XiaoZhuShou/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Ui.BaseWindow assistant = GameBoot.Open("Assistant.UI.AssistantPanel");
                GameBoot.Frames(2);
                Assert.Equal(2, GameBoot.Find("Cards/Items", assistant).transform.childCount);
                global::BattleCounters.CounterValues task = new global::BattleCounters.CounterValues();
                task.SetFirstCount(2);
                task.SetSecondCount(2);
                task.SetThirdCount(1);
                byte[] cell = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(task.Serialize(), new byte[] { 4 << 3, 8 }));
                byte[] states = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(new byte[] { 3 << 3 | 2, (byte)cell.Length }, cell));
                boot.Receive(149, new ShopJobTests.NewerMessage(new global::App.Layouts.Layout2().Serialize(), states));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("Cards/Items", assistant).transform.childCount == 1, 60), "the claimed task stayed");
                Assert.Equal("[ffd801]xiaozhushou-zhuanpan", GameBoot.Find("Cards/Items", assistant).transform.GetChild(0).Find("ActivityName").GetComponent<UILabel>().text);
            }
        }

        static int[] AreaNumbers(Ui.BaseWindow wheel)
        {
            int[] numbers = new int[4];
            for (int i = 0; i < 4; i++) numbers[i] = int.Parse(GameBoot.Text("Area" + i + "/Number", wheel));
            return numbers;
        }

        // Job "Lucky turntable": OpenLuckyTurnTable's one caller is GuiManager.OpenPrizeWindow, the assistant's destination
        // 10: the wheel task's go button opens UILuckyTurntable with four slots of WheelConfig's rewards at the character's
        // level (silver 100*12+1000 = 2200, stones 1*12+5 = 17, potential 10*12+50 = 170). Doubling doubles every slot;
        // start, then stop at three-quarter speed: the pointer stops on one slot, which is marked, and its prize is claimed
        // from the server (TripleStateRequest 6007, reward id: double 1, speed 3, the slot's code).
        [Fact]
        public void WheelStopsOnASlotAndClaimsItDoubled()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("eventgoer");
                boot.Click("Side/XiaoZhuShou/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Ui.BaseWindow assistant = GameBoot.Open("Assistant.UI.AssistantPanel");
                GameBoot.Frames(2);
                boot.Click("Cards/Items/StackPanel/Participate/Btn", assistant);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("App.LuckyTurntable.LuckyTurntableView") != null, 60), "the wheel did not open");
                Ui.BaseWindow wheel = GameBoot.Open("App.LuckyTurntable.LuckyTurntableView");
                GameBoot.Frames(2);
                int[] before = AreaNumbers(wheel);
                Assert.All(before, n => Assert.Contains(n, new[] { 2200, 17, 170 }));
                boot.Click("DoubleReward/Btn", wheel);
                Assert.Equal(System.Array.ConvertAll(before, n => n * 2), AreaNumbers(wheel));
                boot.Click("Speed3/ToggleBtn", wheel);
                boot.ClearSent();
                boot.Click("StartRotate/Btn", wheel);
                GameBoot.Frames(10);
                boot.Click("StopRotate/Btn", wheel);
                Assert.True(GameBoot.RunUntil(() => Shown("StartRotate", wheel), 60), "the wheel did not stop");
                string claim = Assert.Single(boot.Sent());
                Assert.Matches("^TripleStateRequest stateId=0 first=6007 second=13[1-4] third=-1$", claim);
                int landed = -1;
                for (int i = 0; i < 4; i++) if (Shown("Area" + i + "/Select", wheel)) landed = i;
                Assert.True(landed >= 0, "no slot marked");
                int code = claim[claim.IndexOf("second=") + 9] - '0';
                // The marked slot's (first) amount is its code's reward, doubled: 1 silver, 2 stones, 3 potential, 4 all (silver first).
                Assert.Equal(new[] { 0, 2200 * 2, 17 * 2, 170 * 2, 2200 * 2 }[code], AreaNumbers(wheel)[landed]);
            }
        }

        // The wheel follows its spins and mode: with no spin left (S2C #119: 3 of 3 taken) the start button goes and the
        // "no spins" note shows; cancelling the double mode halves the slots again.
        [Fact]
        public void WheelFollowsSpinsAndDoubleMode()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("eventgoer");
                Ui.BaseWindow wheel = GameBoot.Globals.GetGuiManager().OpenLuckyTurnTable();
                GameBoot.Frames(2);
                int[] before = AreaNumbers(wheel);
                boot.Click("DoubleReward/Btn", wheel);
                GameBoot.Frames(1);
                boot.Click("CancelDoubleReward/Btn", wheel);
                GameBoot.Frames(1);
                Assert.Equal(before, AreaNumbers(wheel));
                Assert.True(Shown("StartRotate", wheel));
                Assert.False(Shown("HasNoRotateCount", wheel));
                boot.Receive(119, "{height: 0, items: [{id: 6007, threshold: 3, number: 3}]}");
                Assert.False(Shown("StartRotate", wheel));
                Assert.True(Shown("HasNoRotateCount", wheel));
            }
        }

        // The wheel reopened after the double mode was cancelled shows the plain amounts, not halved ones.
        [Fact]
        public void WheelReopenedAfterCancellingDoubleShowsPlainAmounts()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("eventgoer");
                Ui.BaseWindow wheel = GameBoot.Globals.GetGuiManager().OpenLuckyTurnTable();
                GameBoot.Frames(2);
                boot.Click("DoubleReward/Btn", wheel);
                GameBoot.Frames(1);
                boot.Click("CancelDoubleReward/Btn", wheel);
                boot.Click("Close/Btn", wheel);
                GameBoot.Frames(2);
                wheel = GameBoot.Globals.GetGuiManager().OpenLuckyTurnTable();
                GameBoot.Frames(2);
                Assert.All(AreaNumbers(wheel), n => Assert.Contains(n, new[] { 2200, 17, 170 }));
            }
        }
    
        // Job "Missed-reward make-up": the sign-in window's RewardBack tab lists the activities whose missed tries the
        // server's activity list holds (S2C #119 at patron's login: 6008 two, 6015 one), named by ActivityConfig, with their
        // costs (100 silver or 20 yuanbao a try); the silver make-up (PairRequestR, 0) is answered with the activity's
        // missed tries gone (S2C #119), and its row goes; so does the other's by yuanbao (PairRequestR, 1: patron's 120
        // cover its 100, which the window compares them with).
        [Fact]
        public void MissedRewardIsMadeUpWithSilverAndYuanbao()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("patron");
                boot.Click("Side/JiangLi/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Ui.BaseWindow sign = GameBoot.Open("OnlineRewards.OnlineRewardSignPanel");
                boot.Click("Tabs/RewardBack/ToggleBtn", sign);
                GameBoot.Frames(2);
                Transform rows = GameBoot.Find("RewardBacks/Items", sign).transform;
                Assert.Equal(2, rows.childCount);
                Assert.Equal("[e6c792]huodong-6008", rows.GetChild(0).Find("ActivityName").GetComponent<UILabel>().text);
                Assert.EndsWith("200", rows.GetChild(0).Find("ConsumYinLiang").GetComponent<UILabel>().text);
                Assert.EndsWith("40", rows.GetChild(0).Find("ConsumYuanBao").GetComponent<UILabel>().text);
                Assert.Equal("[e6c792]huodong-6015", rows.GetChild(1).Find("ActivityName").GetComponent<UILabel>().text);
                boot.ClearSent();
                boot.Click("RewardBacks/Items/StackPanel/YinLiang/Btn", sign);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("RewardBacks/Items", sign).transform.childCount == 1, 120), "the made-up row stayed");
                Assert.Equal("PairRequestR first=6008 second=0", Assert.Single(boot.Sent()));
                Assert.Equal("[e6c792]huodong-6015", GameBoot.Find("RewardBacks/Items", sign).transform.GetChild(0).Find("ActivityName").GetComponent<UILabel>().text);
                boot.ClearSent();
                boot.Click("RewardBacks/Items/StackPanel/YuanBao/Btn", sign);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("RewardBacks/Items", sign).transform.childCount == 0, 120), "the made-up row stayed");
                Assert.Equal("PairRequestR first=6015 second=1", Assert.Single(boot.Sent()));
            }
        }

        // The yuanbao make-up checks the yuanbao against the row's silver cost (as the window does): patron's 120 are short
        // of 6008's 200, so a box offers the recharge and nothing is sent.
        [Fact]
        public void YuanbaoMakeUpShortOfTheCostOffersRecharge()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("patron");
                Ui.BaseWindow sign = GameBoot.Globals.GetGuiManager().OpenOnlineRewardSign();
                GameBoot.Frames(2);
                boot.Click("Tabs/RewardBack/ToggleBtn", sign);
                GameBoot.Frames(2);
                boot.ClearSent();
                boot.Click("RewardBacks/Items/StackPanel/YuanBao/Btn", sign);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Game.MessageBox.MessageBox2") != null, 60), "no message box");
                Assert.Empty(boot.Sent());
            }
        }

        // A reload of the limited-time list (the activity counts, S2C #119) while its draw shows the "new" mark (its
        // function just unlocked, S2C #102) stops the replaced entry's bouncing mark: once the list is closed, none runs.
        [Fact]
        public void LimitedListReloadLeavesNoNewMarkBouncing()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("eventgoer");
                boot.Receive(102, "{end: 0, pages: [35]}");
                boot.Click("Side/LimitedTimeActivity/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Ui.BaseWindow list = GameBoot.Open("Activities3.ActivityPanel3");
                GameBoot.Frames(2);
                Assert.True(GameBoot.Find("Entries/Items", list).transform.GetChild(0).Find("New").gameObject.activeInHierarchy);
                boot.Receive(119, "{height: 0, items: [{id: 6007, threshold: 3, number: 0}]}");
                boot.Click("Close/Btn", list);
                GameBoot.Frames(2);
                Assert.Null(GameBoot.Open("Activities3.ActivityPanel3"));
                System.Reflection.FieldInfo running = typeof(TaskRuntime.TaskManager).GetField("runningTasks", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                int bouncing = 0;
                foreach (object task in (System.Collections.IEnumerable)running.GetValue(GameBoot.Globals.TaskManager))
                    if (task.ToString().Contains("AnimateNewMarker")) bouncing++;
                Assert.Equal(0, bouncing);
            }
        }
}
}
