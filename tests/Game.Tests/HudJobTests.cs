using System.Collections.Generic;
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
            using (new GameBoot())
            {
                GameBoot.Globals.GetLocalPlayerState().UnlockedFunctionIds.Add(999);
                App.Paging2.PageRange list = new App.Paging2.PageRange();
                list.SetEnd(GameConstants.GameConstants2.qem);
                list.SetPages(new List<int> { 1001, 1002 });
                GameBoot.Receive(102, list);
                Assert.Equal(new List<int> { 1001, 1002 }, GameBoot.Globals.GetLocalPlayerState().UnlockedFunctionIds);
            }
        }

        // Job "Notification bar": a mail-info packet (S2C #150) before the HUD exists is kept, with its fields, for the bar.
        [Fact]
        public void MailInfoIsKeptForTheNotificationBar()
        {
            using (new GameBoot())
            {
                Wire.Inventory.InventoryBatch info = new Wire.Inventory.InventoryBatch();
                info.Id = 1004;
                global::Protocol.Text.NamedText field = new global::Protocol.Text.NamedText();
                field.SetTitle("Count");
                field.value = "3";
                info.AddItem(field);
                GameBoot.Receive(150, info);
                Models.Properties.PropertiesRecord kept = Assert.Single(GameBoot.Globals.GetLocalPlayerState().PendingMessages);
                Assert.Equal(1004, kept.abez);
                Assert.Equal("3", kept.abfa["Count"]);
            }
        }

        // Job "Announcements and system messages": a system notice (S2C #147 -> NetSystemMessage) appears as a line in the global message panel.
        [Fact]
        public void SystemNoticeShowsALineInTheMessagePanel()
        {
            using (new GameBoot())
            {
                Wire.Inventory.InventoryBatch notice = new Wire.Inventory.InventoryBatch();
                notice.Id = 5;
                GameBoot.Receive(147, notice);
                UnityEngine.GameObject panel = UnityEngine.GameObject.Find("GlobalMessage");
                Assert.True(GameBoot.RunUntil(() => panel.GetComponentsInChildren<UILabel>().Length > 0, 3), "no notice line appeared");
                // The localisation key is "xitongxiaoxi" and the notice type; the data folder has no text for it, so the key shows.
                Assert.EndsWith("xitongxiaoxi5", Assert.Single(panel.GetComponentsInChildren<UILabel>()).text);
            }
        }

        // Job "Announcements" (S2C #173): the last string opens in the common message box, and its OK button closes it.
        [Fact]
        public void AnnouncementOpensAMessageBoxThatOkCloses()
        {
            using (new GameBoot())
            {
                App.Messages.StringLists.StringList announce = new App.Messages.StringLists.StringList();
                announce.AddName("old");
                announce.AddName("new");
                GameBoot.Receive(173, announce);
                Ui.BaseWindow box = (Ui.BaseWindow)GameBoot.Open("Game.MessageBox.MessageBox2");
                Assert.NotNull(box);
                Assert.Equal("new", ((ConfirmDialogs.ConfirmDialog)box.DataContext).GetValue(ConfirmDialogs.ConfirmDialog.TextProperty));
                GameBoot.Click(box, "OK");
                GameBoot.RunUntil(() => GameBoot.Open("Game.MessageBox.MessageBox2") == null, 3);
                Assert.Null(GameBoot.Open("Game.MessageBox.MessageBox2"));
            }
        }
    }
}
