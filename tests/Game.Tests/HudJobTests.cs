using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs of section B (world, HUD, notices), driven on the booted program.</summary>
    [Collection("engine")]
    public class HudJobTests
    {
        // Job "Unlock notices and function gating": a full unlock list (S2C #102) replaces the unlocked function ids.
        [Fact]
        public void FullUnlockListReplacesTheUnlockedIds()
        {
            using (GameBoot boot = new GameBoot())
            {
                GameBoot.Globals.GetLocalPlayerState().UnlockedFunctionIds.Add(999);
                boot.Receive(102, "{end: " + GameConstants.GameConstants2.FullList + ", pages: [1001, 1002]}");
                Assert.Equal(new List<int> { 1001, 1002 }, GameBoot.Globals.GetLocalPlayerState().UnlockedFunctionIds);
            }
        }

        // Job "Main HUD hub": the side button FunctionToUnlock opens UI_FunctionToUnlock on function 12 (friends), its
        // text from FunctionUnlockConfig; Close closes it. A side button shows as the panel tells: the assistant's
        // (XiaoZhuShou, function 27) stays hidden for the hero, who has not unlocked it.
        [Fact]
        public void FunctionToUnlockButtonShowsTheFriendsNotice()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                Assert.Null(GameBoot.Find("Side/XiaoZhuShou/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"), false));
                boot.Click("UIRoot/DependencyObject/StackPanel/Side/FunctionToUnlock/Btn");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("FunctionUnlock.FunctionUnlockWindow") != null, 30), "the notice did not open");
                Ui.BaseWindow notice = GameBoot.Open("FunctionUnlock.FunctionUnlockWindow");
                Assert.Equal("Friends can now be added.", GameBoot.Find("StackPanel/Describe", notice).GetComponent<UILabel>().text);
                boot.Click("StackPanel/Close/Btn", notice);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("FunctionUnlock.FunctionUnlockWindow") == null, 30), "the notice stayed open");
            }
        }

        // Job "Announcements and system messages": the chat line "notice" brings a system notice (S2C #147 -> NetSystemMessage,
        // scripts/notices.yaml), which appears as a line in the global message panel.
        [Fact]
        public void SystemNoticeShowsALineInTheMessagePanel()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                WorldJobTests.Say(boot, "notice");
                // The line shows for about two seconds of game time: it is looked for from the line's sending on, not after the ack.
                GameObject panel = GameBoot.Find("UIRoot/GlobalMessage");
                Assert.True(GameBoot.RunUntil(() => panel.GetComponentsInChildren<UILabel>().Length > 0, 30), "no notice line appeared");
                // The localisation key is "xitongxiaoxi" and the notice type; the data folder has no text for it, so the key shows.
                Assert.EndsWith("xitongxiaoxi5", Assert.Single(panel.GetComponentsInChildren<UILabel>()).text);
            }
        }

        // Job "Announcements" (S2C #173, the chat line "announce"): the last string shows in the common message box, and its OK
        // button closes it; an account warning (#156, event type 3: the line "warning") shows its box.
        [Fact]
        public void AnnouncementOpensAMessageBoxThatOkCloses()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                WorldJobTests.Say(boot, "announce");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Game.MessageBox.MessageBox2") != null, 60), "no box opened");
                Ui.BaseWindow box = GameBoot.Open("Game.MessageBox.MessageBox2");
                Assert.Equal("The server restarts at 02:00.", GameBoot.Find("StackPanel/Label", box).GetComponent<UILabel>().text);
                boot.Click("StackPanel/StackPanel/OK/Btn", box);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Game.MessageBox.MessageBox2") == null, 3), "the box stayed open");
                WorldJobTests.Say(boot, "warning");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Game.MessageBox.MessageBox2") != null, 60), "no warning box");
                Assert.StartsWith("[e6c792]spamming ", GameBoot.Text("StackPanel/Label", GameBoot.Open("Game.MessageBox.MessageBox2")));
            }
        }
    }
}
