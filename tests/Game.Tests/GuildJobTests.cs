using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Guild ("Army") jobs driven on the booted program from the login against the server stand-in, whose guild script
    /// answers the requests (stubs/Server/scripts/guild.yaml).
    /// </summary>
    [Collection("engine")]
    public class GuildJobTests
    {
        static void Tap(Ui.BaseWindow window, string name)
        {
            UICamera.Notify(GameBoot.Find(name, window).GetComponentsInChildren<UIEventListener>(true)[0].gameObject, "OnClick", null);
            GameBoot.Frames(1);
        }

        static string[] Rows(Ui.BaseWindow window, string list) { return GameBoot.Find(list, window).GetComponentsInChildren<UILabel>(true).Select(l => l.text).ToArray(); }

        // A label's text without NGUI's colour codes ("[e6c792]").
        static string Plain(string text) { return System.Text.RegularExpressions.Regex.Replace(text, @"\[[0-9a-fA-F]{6}\]", ""); }

        static bool Enabled(Ui.BaseWindow window, string name) { return GameBoot.Find(name, window).GetComponentsInChildren<UIButton>(true)[0].isEnabled; }

        static string Text(Ui.BaseWindow window, string name) { return GameBoot.Find(name, window).GetComponentsInChildren<UILabel>(true)[0].text; }

        // A list row of the named ItemsControl whose label shows this text: a tap on it selects it.
        static void TapRow(Ui.BaseWindow window, string list, string text)
        {
            GameObject row = GameBoot.Find(list, window).GetComponentsInChildren<UILabel>(true).First(l => l.text.EndsWith(text)).gameObject;
            while (row.GetComponent<x.NGUI.MonoBehavior.UIItemsControlItem>() == null) row = row.transform.parent.gameObject;
            UICamera.Notify(row, "OnClick", null);
            GameBoot.Frames(1);
        }

        static Ui.BaseWindow Opened(string typeName)
        {
            Assert.True(GameBoot.RunUntil(() => GameBoot.Open(typeName) != null, 120), typeName + " did not open");
            return GameBoot.Open(typeName);
        }

        // OK in the open message box.
        static void ConfirmBox()
        {
            Ui.BaseWindow box = Opened("Game.MessageBox.MessageBox2");
            UICamera.Notify(box.GameObject.GetComponentsInChildren<UIEventListener>().First(l => l.gameObject.activeInHierarchy).gameObject, "OnClick", null);
            GameBoot.Frames(1);
        }

        // The dock's "Army": out of an army the window opens at once on the army list; in one it asks first (NoArgRequestG)
        // and opens on the reply.
        static Ui.BaseWindow OpenArmy(GameBoot boot)
        {
            boot.ClearSent();
            global::Player.PlayerInput.Click("Dock/Army/StackPanel/Button/Btn");
            return Opened("ArmyPanels.ArmyPage");
        }

        // The hero creates 飞鹰 (army 9, its leader) in the create tab: the window turns to the hero's army.
        static Ui.BaseWindow Create(GameBoot boot, Ui.BaseWindow army)
        {
            Tap(army, "MyArmy");
            Ui.BaseWindow create = Opened("App.Army.Create.ArmyCreateTab");
            boot.ClearSent();
            boot.Type("NewArmyName", "飞鹰", create);
            Tap(create, "Create");
            Ui.BaseWindow mine = Opened("MyArmyView.MyArmyView2");
            Assert.True(GameBoot.RunUntil(() => Rows(mine, "MyMembers").Length > 0 && Text(mine, "BaseArmyName") != "", 120));
            return mine;
        }

        [Fact]
        public void BrowseInspectAndApply()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                OpenArmy(boot);
                Ui.BaseWindow list = Opened("App.Army.List.ArmyListTab");
                Assert.Contains("ArmyInfoRequest questTag=0 type=ARMY_LIST id=1", boot.Sent());
                Assert.True(GameBoot.RunUntil(() => Rows(list, "Armies").Length == 15, 120));
                Assert.Equal(new[] { "1", "龙骑", "3", "阿龙", "40/40", "2", "青云", "2", "小青", "12/30", "3", "白虎", "1", "老白", "5/20" },
                    Rows(list, "Armies").Select(Plain).ToArray());

                TapRow(list, "Armies", "青云");
                boot.ClearSent();
                Tap(list, "ListCheck");
                Ui.BaseWindow other = Opened("App.OtherArmy.OtherArmyPanel");
                Assert.Equal(new[] { "ArmyInfoRequest questTag=2 type=ARMY_BASE id=-1", "ArmyInfoRequest questTag=2 type=ARMY_MEMBER id=1" }, boot.Sent());
                Assert.True(GameBoot.RunUntil(() => Rows(other, "OtherMembers").Length == 8, 120));
                Assert.Equal("青云", Plain(Text(other, "OtherArmyName")));
                Assert.EndsWith("12/30", Plain(Text(other, "OtherMember")));
                Assert.Equal(new[] { "小青", "30", "阿木", "20" }, Rows(other, "OtherMembers").Select(Plain).Where((t, i) => i % 4 < 2).ToArray());

                boot.ClearSent();
                Tap(other, "OtherApply");
                Assert.Equal(new[] { "IdRequestM id=2" }, boot.Sent());
                Assert.False(Enabled(other, "OtherApply"));
            }
        }
    }
}
