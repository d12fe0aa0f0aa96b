using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs of section H (recharge, VIP, rewards, activities), driven on the booted program against the server stand-in.</summary>
    [Collection("engine")]
    public class ActivityJobTests
    {
        static string Text(string path, Ui.BaseWindow window)
        {
            return GameBoot.Find(path, window).GetComponent<UILabel>().text;
        }

        // Job "Spending-reminder switches": System -> Consume opens UIConsumerTips with a row per PayRemindConfig row;
        // switching a row's reminder off is kept in the preferences, and the window opened again shows it off.
        [Fact]
        public void ConsumerTipSwitchIsKeptInThePreferences()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.Click("Dock/SystemSet/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                boot.Click("Consume/Btn", GameBoot.Open("App.Systems.SystemPanel"));
                GameBoot.Frames(1);
                Ui.BaseWindow tips = GameBoot.Open("ConsumerTips.ConsumerTipsPanel");
                Assert.Equal("[e6c792]xiaofeitishi-1", Text("Tips/Items/StackPanel/ItemDes", tips));
                Assert.EndsWith("xiaofeitishi-yijianguanbi", Text("OneTipBtn", tips));
                boot.Click("Off/ToggleBtn", tips);
                Assert.EndsWith("xiaofeitishi-yijiandakai", Text("OneTipBtn", tips));
                Assert.Contains("xml/ConsumerTip1\t1", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt")));
                boot.Click("StackPanel/Close/Btn", tips);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("ConsumerTips.ConsumerTipsPanel") == null, 60), "the window stayed open");
                Assert.EndsWith("xiaofeitishi-yijiandakai", Text("OneTipBtn", GameBoot.Globals.GetGuiManager().OpenConsumerTips()));
            }
        }
    }
}
