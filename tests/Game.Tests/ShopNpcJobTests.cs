using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The limit shop, exchange shop and businessman reached as a user reaches them: their NPCs in town 1001.</summary>
    [Collection("engine")]
    public class ShopNpcJobTests
    {
        // Jobs "Limit shop", "Exchange shop", "Mysterious businessman": a tap on the shop's NPC in the town (NPCTalkConfig
        // row, placed at its spawner slot) walks the player to it and opens UINpcTalk with its name; its function button
        // opens the shop of the NPC's type (NpcTalkPanel.ClickOpenUI), which shows the goods of town 1001's shop.
        [Theory]
        [InlineData(6, -4, "Trader", "App.Shops.LimitShopView", "小还丹", "PairRequestH first=0 second=301")]
        [InlineData(-6, -4, "Quartermaster", "Shop.Exchange.ExchangeDialog", "修炼丹", null)]
        [InlineData(0, 8, "Stranger", "Npc.Businessman.BusinessmanScreen", "小还丹", "PairRequestH first=0 second=401")]
        public void TapOnAShopNpcTalksAndItsButtonOpensTheShop(float x, float z, string npc, string window, string goods, string request)
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Globals.GetLocalPlayerController().IsIdle(), 120), "input stayed blocked");
                UICamera.GetTouch(-1).pos = Camera.main.WorldToScreenPoint(new Vector3(x, 0, z));
                UICamera.Notify(null, "OnPress", true);
                UICamera.Notify(null, "OnPress", false);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("NpcTalk.NpcTalkPanel") != null, 300), "the talk window did not open");
                Ui.BaseWindow talk = GameBoot.Open("NpcTalk.NpcTalkPanel");
                Assert.EndsWith(npc, GameBoot.Find("StackPanel/NpcName", talk).GetComponentInChildren<UILabel>().text);
                boot.ClearSent();
                boot.Click("StackPanel/Function/Btn", talk);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open(window) != null, 120), window + " did not open");
                // The exchange shop lists its goods from the tables and asks nothing.
                if (request != null) Assert.Contains(request, boot.Sent());
                else Assert.DoesNotContain(boot.Sent(), s => s.StartsWith("PairRequestH"));
                Ui.BaseWindow shop = GameBoot.Open(window);
                Assert.True(GameBoot.RunUntil(() => shop.GameObject.GetComponentsInChildren<UILabel>().Any(l => l.text.EndsWith(goods)), 60), "no goods shown");
            }
        }
    }
}
