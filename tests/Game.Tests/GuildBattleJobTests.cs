using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The guild's events, activities and guild battle, driven on the booted program from the login against the server
    /// stand-in, whose guild script answers the requests (stubs/Server/scripts/guild.yaml).
    /// </summary>
    [Collection("engine")]
    public class GuildBattleJobTests
    {
        static void Tap(Ui.BaseWindow window, string name)
        {
            UICamera.Notify(GameBoot.Find(name, window).GetComponentsInChildren<UIEventListener>(true)[0].gameObject, "OnClick", null);
            GameBoot.Frames(1);
        }

        static string[] Rows(Ui.BaseWindow window, string list) { return GameBoot.Find(list, window).GetComponentsInChildren<UILabel>(true).Select(l => l.text).ToArray(); }

        static string Plain(string text) { return System.Text.RegularExpressions.Regex.Replace(text, @"\[[0-9a-fA-F]{6}\]", ""); }

        static Ui.BaseWindow Opened(string typeName)
        {
            Assert.True(GameBoot.RunUntil(() => GameBoot.Open(typeName) != null, 120), typeName + " did not open");
            return GameBoot.Open(typeName);
        }

        // The dock's "Army", then the create tab: the hero makes 飞鹰 (army 9, its leader) and the window turns to it.
        static Ui.BaseWindow CreateArmy(GameBoot boot)
        {
            global::Player.PlayerInput.Click("Dock/Army/StackPanel/Button/Btn");
            Ui.BaseWindow army = Opened("ArmyPanels.ArmyPage");
            Tap(army, "MyArmy");
            Ui.BaseWindow create = Opened("App.Army.Create.ArmyCreateTab");
            boot.Type("NewArmyName", "飞鹰", create);
            Tap(create, "Create");
            Ui.BaseWindow mine = Opened("MyArmyView.MyArmyView2");
            Assert.True(GameBoot.RunUntil(() => Rows(mine, "MyMembers").Length > 0, 120));
            return army;
        }

        [Fact]
        public void ArmyEvents()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                Ui.BaseWindow army = CreateArmy(boot);
                boot.ClearSent();
                Tap(army, "ArmyMessage");
                Ui.BaseWindow events = Opened("Game.ArmyMessage.ArmyMessageTab");
                Assert.Equal(new[] { "ArmyInfoRequest questTag=9 type=ARMY_EVENT id=1" }, boot.Sent());
                Assert.True(GameBoot.RunUntil(() => Rows(events, "Events").Length == 2, 120));
                Assert.Equal(new[] { "Yun创建了军团", "阿石加入了军团" }, Rows(events, "Events"));
                Tap(events, "MessageClose");
                Assert.NotNull(Opened("MyArmyView.MyArmyView2"));
            }
        }
    }
}
