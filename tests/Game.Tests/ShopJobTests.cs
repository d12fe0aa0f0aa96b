using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs of section G (shops and economy), driven on the booted program against the server stand-in.</summary>
    [Collection("engine")]
    public class ShopJobTests
    {
        // The shop id an NPC's shop button sets before it opens the shop (NpcTalkPanel.ClickOpenUI: the NPC's rank, its
        // town 1001).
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

        // A tap on the clickable caption of the list's radio button that shows this text.
        static void TapRadio(Ui.BaseWindow window, string text)
        {
            UILabel label = window.GameObject.GetComponentsInChildren<UILabel>().First(l => l.text.EndsWith(text));
            UICamera.Notify(label.gameObject, "OnClick", null);
            GameBoot.Frames(1);
        }

        static string[] Labels(Ui.BaseWindow window)
        {
            return window.GameObject.GetComponentsInChildren<UILabel>().Select(l => l.text).ToArray();
        }

        // Job "Normal shop: buy": the Merchant's talk window (NPC 1102 of town 1001, reached: GuiManager.OpenNpcTalk) has
        // the shop button, whose request (PairRequestH, NormalShopId) is answered with the shop info (S2C #56), which opens
        // UINormalShop with the goods of CommonShopConfig; Buy asks, OK sends the purchase, and the reply (S2C #25) puts
        // the money and the goods into the player's wallet and bag, and the HUD shows the money left.
        [Fact]
        public void NormalShopListsTheGoodsAndBuyChangesMoneyAndBag()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                GameBoot.Globals.GetLocalPlayerController().pendingNpcId = 1102;
                Ui.BaseWindow talk = GameBoot.Globals.GetGuiManager().OpenNpcTalk();
                boot.ClearSent();
                boot.Click("StackPanel/Function/Btn", talk);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("ShopUI.NormalShopPanel") != null, 120), "UINormalShop did not open");
                Assert.Equal("PairRequestH first=0 second=1", boot.Sent().First());
                Ui.BaseWindow shop = GameBoot.Open("ShopUI.NormalShopPanel");
                Assert.Contains("[ffffff]小还丹", Labels(shop));
                Assert.Contains("[e6c792]moneyx[28d800]50", Labels(shop));
                Assert.Contains("[28d800]大还丹", Labels(shop));

                boot.ClearSent();
                boot.Click("StackPanel/Buy/Btn", shop);
                Ui.BaseWindow box = GameBoot.Open("Game.MessageBox.MessageBox2");
                Assert.NotNull(box);
                boot.Click("StackPanel/StackPanel/OK/Btn", box);
                Assert.Equal("QuadOptionalRequest first=0 second=2001 third=101 fourth=1", Assert.Single(boot.Sent()));
                Ui.BaseWindow hud = GameBoot.Open("MainUi.MainUiPanel");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("Money", hud).GetComponentInChildren<UILabel>().text.EndsWith("4950"), 60), "the HUD's money did not change");
                Assert.Equal(1, GameBoot.Globals.GetLocalPlayerState().BagItems[2001].count);
            }
        }

        // The buy-back tab asks for the goods sold back (PairRequestH 100) and lists the reply's (S2C #56) newest first;
        // buying one back asks, then sends its place in the list (PairRequestG).
        [Fact]
        public void NormalShopBuyBackTabListsTheSoldGoodsAndBuysOneBack()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                SetNpcShop("ShopViewModels.NormalShopViewModel", "shopPairId", 1001);
                GameBoot.Globals.GetGuiManager().OpenNormalShop();
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("ShopUI.NormalShopPanel") != null, 120), "UINormalShop did not open");
                Ui.BaseWindow shop = GameBoot.Open("ShopUI.NormalShopPanel");
                boot.ClearSent();
                UICamera.Notify(GameBoot.Find("StackPanel/BuyBackTab/text", shop), "OnClick", null);
                Assert.Equal("PairRequestH first=0 second=100", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => Labels(shop).Contains("[28d800]大还丹x1") && Labels(shop).Contains("[ffffff]小还丹x2"), 60), "no buy-back list");
                boot.Click("StackPanel/Buy/Btn", shop);
                boot.ClearSent();
                boot.Click("StackPanel/StackPanel/OK/Btn", GameBoot.Open("Game.MessageBox.MessageBox2"));
                Assert.Equal("PairRequestG first=0 second=0", Assert.Single(boot.Sent()));
            }
        }

        // Too little money: the goods the player cannot pay shows its price in red, and the server refuses its purchase
        // with error -1318, which the program shows in a message box with FailTipConfig's text.
        [Fact]
        public void NormalShopPurchaseTooDearIsRefused()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                SetNpcShop("ShopViewModels.NormalShopViewModel", "shopPairId", 1001);
                GameBoot.Globals.GetGuiManager().OpenNormalShop();
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("ShopUI.NormalShopPanel") != null, 120), "UINormalShop did not open");
                Ui.BaseWindow shop = GameBoot.Open("ShopUI.NormalShopPanel");
                Assert.Contains("[e6c792]moneyx[ff0000]8000", Labels(shop));
                TapRow(shop, "大还丹");
                boot.Click("StackPanel/Buy/Btn", shop);
                boot.ClearSent();
                boot.Click("StackPanel/StackPanel/OK/Btn", GameBoot.Open("Game.MessageBox.MessageBox2"));
                Assert.Equal("QuadOptionalRequest first=0 second=2002 third=101 fourth=1", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Game.MessageBox.MessageBox2") != null
                    && Labels(GameBoot.Open("Game.MessageBox.MessageBox2")).Contains("银两不足"), 60), "no refusal box");
                Assert.Equal(5000, GameBoot.Globals.GetLocalPlayerState().GetWalletBalance(x.Game.WalletType.MONEY));
            }
        }
    
        // Job "Exchange shop": UI_Exchange lists the exchange goods with their prestige prices; the goods that is exchanged
        // by amount asks for it in the InputBox, whose input refuses 0 (it stays 1) and amounts past 99 (the third digit is
        // dropped); OK sends the exchange and the reply (S2C #25) changes the prestige the window shows.
        [Fact]
        public void ExchangeAsksTheAmountAndTheReplyChangesThePrestigeShown()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                SetNpcShop("Exchange.Pages.ExchangePage", "ShopId", 1001);
                GameBoot.Globals.GetUiManager().SetSessionValue("Exchange:shopType", GameDefinitions.GameConstants2.ShopType.SHOP_EXCHANGE);
                Ui.BaseWindow exchange = GameBoot.Globals.GetGuiManager().OpenExchange();
                GameBoot.Frames(2);
                Assert.Contains("[28d800][28d800]修炼丹", Labels(exchange));
                TapRadio(exchange, "修炼丹");
                boot.Click("StackPanel/Exchange/Btn", exchange);
                Ui.BaseWindow input = GameBoot.Open("App.InputBox.InputBoxView");
                Assert.NotNull(input);
                boot.Type("InputBoxText", "0", input);
                Assert.Equal("1", GameBoot.Find("InputBoxText", input).GetComponentInChildren<UIInput>().value);
                boot.Type("InputBoxText", "150", input);
                Assert.Equal("15", GameBoot.Find("InputBoxText", input).GetComponentInChildren<UIInput>().value);
                boot.Type("InputBoxText", "3", input);
                boot.ClearSent();
                boot.Click("StackPanel/InputBoxOk/Btn", input);
                Assert.Equal("QuadOptionalRequest first=0 second=2003 third=201 fourth=3", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("OwnMaterialCount1", exchange).GetComponent<UILabel>().text == "76", 60), "the prestige shown did not change");
            }
        }
    
        // Job "Limit shop": UILimitShop asks for its shop info (PairRequestH 301) and shows the buys left, the stock and
        // other players' purchases; the sold-out goods disables Buy, the goods in stock is bought after the confirmation,
        // the reply (S2C #56) shows one buy fewer, and Refresh shows the shop anew.
        [Fact]
        public void LimitShopRefusesTheSoldOutGoodsAndBuysOneInStock()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                SetNpcShop("ShopLimit.LimitBuyPanel", "ShopPointId", 1001);
                boot.ClearSent();
                Ui.BaseWindow shop = GameBoot.Globals.GetGuiManager().OpenLimitShop();
                Assert.Equal("PairRequestH first=0 second=301", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("CanBuyNum", shop).GetComponent<UILabel>().text.StartsWith("[28d800]3"), 60), "no shop info shown");
                Assert.Contains(Labels(shop), t => t.Contains("小明"));

                TapRadio(shop, "大还丹");
                boot.Click("StackPanel/Buy/Btn", shop);
                Assert.Null(GameBoot.Open("Game.MessageBox.MessageBox2"));

                TapRadio(shop, "小还丹");
                boot.Click("StackPanel/Buy/Btn", shop);
                boot.ClearSent();
                boot.Click("StackPanel/StackPanel/OK/Btn", GameBoot.Open("Game.MessageBox.MessageBox2"));
                Assert.Equal("QuadOptionalRequest first=0 second=2001 third=301 fourth=1", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("CanBuyNum", shop).GetComponent<UILabel>().text.StartsWith("[28d800]2"), 60), "the buys left did not change");

                // Refresh asks for the shop info again, whose reply (the day's stock anew) shows 3 buys left.
                boot.ClearSent();
                boot.Click("StackPanel/Refresh/Btn", shop);
                Assert.Equal("PairRequestH first=0 second=301", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("CanBuyNum", shop).GetComponent<UILabel>().text.StartsWith("[28d800]3"), 60), "the shop was not refreshed");
            }
        }

        // A shop info with fewer goods (S2C #56: 大还丹 no longer sold) drops that goods' cell from the page.
        [Fact]
        public void LimitShopDropsTheGoodsNoLongerSold()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                SetNpcShop("ShopLimit.LimitBuyPanel", "ShopPointId", 1001);
                Ui.BaseWindow shop = GameBoot.Globals.GetGuiManager().OpenLimitShop();
                Assert.True(GameBoot.RunUntil(() => Labels(shop).Any(t => t.EndsWith("大还丹")), 60), "no shop info shown");
                boot.Receive(56, "{pendingCode: 3, flags: 3600, items: [{itemId: 2001, count: 5}], slots: [{name: 小明, itemId: 2001}]}");
                GameBoot.Frames(2);
                Assert.DoesNotContain(Labels(shop), t => t.EndsWith("大还丹"));
                Assert.Contains(Labels(shop), t => t.EndsWith("小还丹"));
            }
        }

        // A message as a newer server writes it: the fields this client knows, then one it does not know.
        internal sealed class NewerMessage : global::MessageBase
        {
            readonly byte[] bytes;
            public NewerMessage(byte[] known, params byte[] newer) { bytes = known.Concat(newer).ToArray(); }
            public void WriteTo(System.IO.BinaryWriter writer) { writer.Write(bytes); }
        }

        // The same shop info from a newer server, with a field 7 (a varint, 30) after its own six, is read as before: the
        // field is skipped and the page drops the goods no longer sold.
        [Fact]
        public void LimitShopReadsAShopInfoWithAFieldItDoesNotKnow()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                SetNpcShop("ShopLimit.LimitBuyPanel", "ShopPointId", 1001);
                Ui.BaseWindow shop = GameBoot.Globals.GetGuiManager().OpenLimitShop();
                Assert.True(GameBoot.RunUntil(() => Labels(shop).Any(t => t.EndsWith("大还丹")), 60), "no shop info shown");
                global::Messages.Inventory2.Inventory3 info = new global::Messages.Inventory2.Inventory3();
                info.SetPendingCode(3);
                info.SetFlags(3600);
                global::Game.Items4.ItemStack goods = new global::Game.Items4.ItemStack();
                goods.itemId = 2001;
                goods.SetCount(5);
                info.AddItem(goods);
                boot.Receive(56, new NewerMessage(info.ToByteArray(), 7 << 3, 30));
                GameBoot.Frames(2);
                Assert.DoesNotContain(Labels(shop), t => t.EndsWith("大还丹"));
                Assert.Contains(Labels(shop), t => t.EndsWith("小还丹"));
            }
        }
    
        // Job "Mysterious businessman": its shop info (PairRequestH 401) opens the screen with the random stock; the
        // goods bought shows as sold after the reply, and Refresh, confirmed at its RMB price, sends the refresh
        // (PairRequestI) whose reply brings new stock.
        [Fact]
        public void BusinessmanBuysAndRefreshesItsStock()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                SetNpcShop("Npc.Shop.BusinessmanViewModel", "ShopIdValue", 1001);
                boot.ClearSent();
                GameBoot.Globals.GetGuiManager().OpenMysteriousBusinessman(401);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Npc.Businessman.BusinessmanScreen") != null, 120), "the businessman did not open");
                Assert.Equal("PairRequestH first=0 second=401", boot.Sent().First());
                Ui.BaseWindow screen = GameBoot.Open("Npc.Businessman.BusinessmanScreen");

                TapRow(screen, "小还丹");
                boot.Click("StackPanel/Purchase/Btn", screen);
                boot.ClearSent();
                boot.Click("StackPanel/StackPanel/OK/Btn", GameBoot.Open("Game.MessageBox.MessageBox2"));
                Assert.Equal("QuadOptionalRequest first=0 second=2001 third=401 fourth=1", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => Labels(screen).Contains("[ff0000]已购买"), 60), "the goods bought is not shown as sold");

                boot.Click("StackPanel/Refresh/Btn", screen);
                Ui.BaseWindow box = GameBoot.Open("Game.MessageBox.MessageBox2");
                Assert.Contains(Labels(box), t => t.EndsWith("花费10元宝刷新商品？"));
                boot.ClearSent();
                boot.Click("StackPanel/StackPanel/OK/Btn", box);
                Assert.Contains("PairRequestI first=0 second=401", boot.Sent());
                Assert.True(GameBoot.RunUntil(() => !Labels(screen).Contains("[ff0000]已购买"), 60), "no new stock");
            }
        }

        // Job "Auction": UIAuction asks for the auction (NoArgRequestW) and lists the lots of the reply (S2C #62) with their
        // top bidders; a bid (+10 notes) sends TripleRequestH for the lot and its price, and the reply shows the hero on top.
        [Fact]
        public void AuctionListsTheLotsAndABidPutsTheHeroOnTop()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.ClearSent();
                Ui.BaseWindow auction = GameBoot.Globals.GetGuiManager().OpenAuction();
                Assert.True(GameBoot.RunUntil(() => Labels(auction).Contains("[ffffff]小明") && Labels(auction).Contains("[28d800]小红"), 60), "no lots shown");
                Assert.Equal("NoArgRequestW", Assert.Single(boot.Sent()));
                boot.ClearSent();
                boot.Click("StackPanel/Lots/Items/StackPanel/AddShi/Btn", auction);
                Assert.Equal("TripleRequestH first=2001 second=100 third=0", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => Labels(auction).Contains("[ffffff]Yun") && Labels(auction).Contains("110"), 60), "the bid is not shown");
                // One clock asks again 10 s after the last reply, however many replies came before.
                boot.ClearSent();
                GameBoot.Frames(330);
                Assert.Equal(new[] { "NoArgRequestW" }, boot.Sent());
            }
        }

        // Job "BuyNote purchase confirmation": the auction's "buy any amount" opens the BuyNote box, whose field takes digits
        // only (letters leave it empty, and OK then sends nothing); its OK sends the typed amount of notes (PairRequestT
        // amount, -1), and the reply's wallets and auction show the notes held.
        [Fact]
        public void BuyNoteSendsTheTypedAmountAndTheNotesShow()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                Ui.BaseWindow auction = GameBoot.Globals.GetGuiManager().OpenAuction();
                Assert.True(GameBoot.RunUntil(() => Labels(auction).Contains("[ffffff]小明"), 60), "no lots shown");
                boot.Click("StackPanel/BuyNotes/BuyAny/Btn", auction);
                Ui.BaseWindow note = GameBoot.Open("BuyNoteDialogs.BuyNoteDialog");
                Assert.NotNull(note);
                boot.ClearSent();
                boot.Type("BuyNoteAmount", "abc", note);
                Assert.Equal("", GameBoot.Find("BuyNoteAmount", note).GetComponentInChildren<UIInput>().value);
                boot.Click("StackPanel/BuyNoteOk/Btn", note);
                GameBoot.Frames(5);
                Assert.Empty(boot.Sent());
                Assert.NotNull(GameBoot.Open("BuyNoteDialogs.BuyNoteDialog"));
                boot.Type("BuyNoteAmount", "20", note);
                boot.Click("StackPanel/BuyNoteOk/Btn", note);
                Assert.Contains("PairRequestT first=20 second=-1", boot.Sent());
                Assert.Null(GameBoot.Open("BuyNoteDialogs.BuyNoteDialog"));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("Notes", auction).GetComponent<UILabel>().text == "20", 60), "the notes held are not shown");
                Assert.Equal(100, GameBoot.Globals.GetLocalPlayerState().GetWalletBalance(x.Game.WalletType.RMB));
            }
        }

        // Job "Pub": UIPub asks for today's orders (NoArgRequestZ) and lists the reply's dishes (S2C #76) with the orders
        // used; choosing a dish eats it (IdRequestAF), and a paid order, confirmed at its price (TavernRmbConfig), sends
        // NoArgRequestAA whose reply adds a dish and counts the order.
        [Fact]
        public void PubListsTheOrdersEatsOneAndOrdersAnother()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.ClearSent();
                Ui.BaseWindow pub = GameBoot.Globals.GetGuiManager().OpenPub();
                Assert.True(GameBoot.RunUntil(() => Labels(pub).Contains("[ffffff]烤鸡") && Labels(pub).Contains("[28d800]女儿红"), 60), "no orders shown");
                Assert.Equal("NoArgRequestZ", Assert.Single(boot.Sent()));
                Assert.Equal("[ffd801]1/3", GameBoot.Find("PubTimes", pub).GetComponent<UILabel>().text);

                boot.ClearSent();
                TapRow(pub, "烤鸡");
                Assert.Equal("IdRequestAF id=3001", Assert.Single(boot.Sent()));

                boot.Click("StackPanel/Order/Btn", pub);
                Ui.BaseWindow box = GameBoot.Open("Game.MessageBox.MessageBox2");
                Assert.Contains(Labels(box), t => t.EndsWith("花费10元宝点餐？"));
                boot.ClearSent();
                boot.Click("StackPanel/StackPanel/OK/Btn", box);
                Assert.Contains("NoArgRequestAA", boot.Sent());
                Assert.True(GameBoot.RunUntil(() => Labels(pub).Any(t => t.EndsWith("佛跳墙")), 60), "the new dish is not shown");
                Assert.Equal("[ffd801]2/3", GameBoot.Find("PubTimes", pub).GetComponent<UILabel>().text);
            }
        }
    
        // Job "Buy stamina": with today's stamina purchases (activity 6011 of the login's S2C #119) and RMB, the HUD's HP
        // button asks to confirm the price of the next purchase (BuyVitalityConfig, PayRemindConfig's text); OK sends it
        // (PairRequestL 6011, 1) after the spend notice (BoolFlagRequest of the confirmation), and the reply (S2C #25, #119)
        // sets the stamina and RMB wallets and the purchases. The box shows once in a run, and its reminder stays on (no
        // "do not ask again"): the second purchase (40 RMB) goes at once.
        [Fact]
        public void HudHpButtonConfirmsAndBuysStamina()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                Ui.BaseWindow hud = GameBoot.Open("MainUi.MainUiPanel");
                boot.Click("BuyHp/Btn", hud);
                Ui.BaseWindow box = GameBoot.Open("Game.MessageBox.MessageBox2");
                Assert.NotNull(box);
                Assert.Contains(Labels(box), t => t.EndsWith("花费20元宝购买体力？"));
                boot.ClearSent();
                boot.Click("StackPanel/StackPanel/OK/Btn", box);
                Assert.Equal(new[] { "BoolFlagRequest id=10 value=20 flag=0", "PairRequestL stateId=0 first=6011 second=1" }, boot.Sent());
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("YuanBao", hud).GetComponentInChildren<UILabel>().text.EndsWith("100"), 60), "the HUD's RMB did not change");
                Assert.Equal(60, GameBoot.Globals.GetLocalPlayerState().GetWalletBalance(x.Game.WalletType.STAMINA));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Globals.GetLocalPlayerState().Activities.GetActivity(6011).Number == 1, 60), "the purchases stayed");
                boot.ClearSent();
                boot.Click("BuyHp/Btn", hud);
                Assert.Null(GameBoot.Open("Game.MessageBox.MessageBox2"));
                Assert.True(GameBoot.RunUntil(() => boot.Sent().Count > 0, 60), "the second purchase was not sent");
                Assert.Equal(new[] { "PairRequestL stateId=0 first=6011 second=2" }, boot.Sent());
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("YuanBao", hud).GetComponentInChildren<UILabel>().text.EndsWith("60"), 60), "the HUD's RMB did not change");
                Assert.True(GameBoot.Globals.GetLocalPlayerState().Social.IsPending(SpendingTips.ActivityConfig.ConfirmType, 0), "the reminder was switched off");
            }
        }
    
        // Buying stamina is refused by the program itself: with too little RMB for the next purchase it says so, and once
        // today's purchases are used up it says that; neither sends a request.
        [Fact]
        public void StaminaPurchaseRefusedWithoutRmbOrPurchasesLeft()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                Ui.BaseWindow hud = GameBoot.Open("MainUi.MainUiPanel");
                boot.Receive(119, "{height: 1, items: [{id: 6011, number: 0, threshold: 5}]}");
                boot.Receive(25, "{level: 12, frames: [{memberId: 3, value: 10}]}");
                boot.ClearSent();
                boot.Click("BuyHp/Btn", hud);
                Ui.BaseWindow box = GameBoot.Open("Game.MessageBox.MessageBox2");
                Assert.Contains("[e6c792]20", Labels(box));
                boot.Click("StackPanel/StackPanel/OK/Btn", box);
                GameBoot.Frames(2);

                boot.Receive(119, "{height: 1, items: [{id: 6011, number: 5, threshold: 5}]}");
                boot.Click("BuyHp/Btn", hud);
                Assert.Contains(Labels(GameBoot.Open("Game.MessageBox.MessageBox2")), t => t.EndsWith("huoli-goumaihuoli"));
                Assert.Empty(boot.Sent());
            }
        }
    
        // The businessman's refreshes of the day are the VIP level's (VIPConfig stat13: 3 at VIP 0); with them used up
        // (the shop info's lastCode) Refresh is disabled and asks nothing.
        [Fact]
        public void BusinessmanRefreshDisabledOnceTheDaysRefreshesAreUsed()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                SetNpcShop("Npc.Shop.BusinessmanViewModel", "ShopIdValue", 1001);
                GameBoot.Globals.GetGuiManager().OpenMysteriousBusinessman(401);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Npc.Businessman.BusinessmanScreen") != null, 120), "the businessman did not open");
                Ui.BaseWindow screen = GameBoot.Open("Npc.Businessman.BusinessmanScreen");
                boot.Receive(56, "{lastCode: 3, flags: 3600, items: [{itemId: 2001, count: 5}, {itemId: 2002, count: 1}]}");
                boot.Click("StackPanel/Refresh/Btn", screen);
                Assert.Null(GameBoot.Open("Game.MessageBox.MessageBox2"));
            }
        }
    }
}
