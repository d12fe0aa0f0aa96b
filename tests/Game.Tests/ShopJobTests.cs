using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs of section G (shops and economy), driven on the booted program against the server stand-in.</summary>
    [Collection("engine")]
    public class ShopJobTests
    {
        // The shop id an NPC's shop button sets before it opens the shop (NpcTalkPanel.ClickOpenUI: the NPC's rank).
        static void SetNpcShop(string type, string field, int rank)
        {
            GameBoot.Game.GetType(type, true).GetField(field).SetValue(null, rank);
        }

        // A tap on the list row (the item of an ItemsControl) that shows this text: rows share their object names.
        static void TapRow(Ui.BaseWindow window, string text)
        {
            UILabel label = window.GameObject.GetComponentsInChildren<UILabel>().First(l => l.text.EndsWith(text));
            Transform row = label.transform;
            while (row.GetComponent(GameBoot.Game.GetType("x.NGUI.MonoBehavior.UIItemsControlItem", true)) == null) row = row.parent;
            UICamera.Notify(row.gameObject, "OnClick", null);
            GameBoot.Frames(1);
        }

        static string[] Labels(Ui.BaseWindow window)
        {
            return window.GameObject.GetComponentsInChildren<UILabel>().Select(l => l.text).ToArray();
        }

        // Job "Normal shop: buy": the shop button's request (PairRequestH, NormalShopId) is answered with the shop info
        // (S2C #56), which opens UINormalShop with the goods of CommonShopConfig; Buy asks, OK sends the purchase, and the
        // reply (S2C #25) puts the money and the goods into the player's wallet and bag.
        [Fact]
        public void NormalShopListsTheGoodsAndBuyChangesMoneyAndBag()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Connect();
                SetNpcShop("ShopViewModels.NormalShopViewModel", "shopPairId", 1);
                boot.ClearSent();
                GameBoot.Globals.GetGuiManager().OpenNormalShop();
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("ShopUI.NormalShopPanel") != null, 120), "UINormalShop did not open");
                Assert.Equal("PairRequestH first=0 second=1", boot.Sent().First());
                Ui.BaseWindow shop = GameBoot.Open("ShopUI.NormalShopPanel");
                Assert.Contains("[ffffff]小还丹", Labels(shop));
                Assert.Contains("[28d800]大还丹", Labels(shop));

                boot.ClearSent();
                boot.Click("StackPanel/Buy/Btn", shop);
                Ui.BaseWindow box = GameBoot.Open("Game.MessageBox.MessageBox2");
                Assert.NotNull(box);
                boot.Click("StackPanel/StackPanel/Button/Btn", box);
                Assert.Equal("QuadOptionalRequest first=0 second=2001 third=101 fourth=1", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Globals.GetLocalPlayerState().GetWalletBalance(x.Game.WalletType.MONEY) == 4950, 60));
                Assert.Equal(1, GameBoot.Globals.GetLocalPlayerState().BagItems[2001].count);
            }
        }

        // Too little money: the goods the player cannot pay shows its price in red, and the server refuses its purchase
        // with error -1318, which the program shows in a message box with FailTipConfig's text.
        [Fact]
        public void NormalShopPurchaseTooDearIsRefused()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Connect();
                SetNpcShop("ShopViewModels.NormalShopViewModel", "shopPairId", 1);
                GameBoot.Globals.GetGuiManager().OpenNormalShop();
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("ShopUI.NormalShopPanel") != null, 120), "UINormalShop did not open");
                Ui.BaseWindow shop = GameBoot.Open("ShopUI.NormalShopPanel");
                Assert.Contains("[e6c792]moneyx[ff0000]80", Labels(shop));
                TapRow(shop, "大还丹");
                boot.Click("StackPanel/Buy/Btn", shop);
                boot.ClearSent();
                boot.Click("StackPanel/StackPanel/Button/Btn", GameBoot.Open("Game.MessageBox.MessageBox2"));
                Assert.Equal("QuadOptionalRequest first=0 second=2002 third=101 fourth=1", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Game.MessageBox.MessageBox2") != null
                    && Labels(GameBoot.Open("Game.MessageBox.MessageBox2")).Contains("银两不足"), 60), "no refusal box");
                Assert.Equal(0, GameBoot.Globals.GetLocalPlayerState().GetWalletBalance(x.Game.WalletType.MONEY));
            }
        }
    }
}
