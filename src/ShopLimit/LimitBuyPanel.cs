/*
 * Runs a limited-purchase shop panel. The constructor uses the static ShopPointId to find the shop
 * id, subscribes to ShopInfo events and sends a request for that shop. Each ShopInfo event reaches
 * OnShopListChanged, which replaces the item list, the purchase log and the remaining purchase
 * count, lays the items out in pages of nine slots, and restarts a one-second refresh countdown. A
 * second countdown shows the buy cooldown on the Buy text, and only while the view's isPurchased
 * flag is set and the selected item is still buyable. Dispose stops both countdown tasks and drops
 * the subscription.
 */
using TaskRuntime;
using App.Events;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App;
using App.Bindings2;
using App.Collections;
using App.Gods;
using App.Items11;
using App.Shops;
using App.Text2;
using ArmyEvents;
using Client.Utilities;
using Game.Client;
using Game.Items4;
using Game.Items5;
using GameDefinitions;
using Localization;
using Messages;
using Shop.Record;
using ShopMessages2;
using Shops;
using x;
using x.Game;
using App.Bindings.Sources;
using Dependency;

namespace ShopLimit
{
    class LimitBuyPanel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Slots per page; SetItems divides the item count by this to get the page count.
        /// </summary>
        const int length = 9;
        #region 依赖属性
        /// <summary>
        /// SetItems stores the first page's selected ItemId here, not a position; it stays -1 until
        /// then.
        /// </summary>
        public static readonly BindableProperty ItemIndex;

        public static readonly BindableProperty CanBuy;

        public static readonly BindableProperty CannotBuy;
        public static BindableProperty TurnPagesSource;
        /// <summary>
        /// Holds a PagedItemList; OnPropertyChanged derives currentPageNumber and Page from it
        /// whenever it changes.
        /// </summary>
        public static BindableProperty CurrentPage;
        /// <summary>
        /// Total page count, written by SetItems.
        /// </summary>
        public static BindableProperty Pages1;
        /// <summary>
        /// Zero-based copy of the current page number, so page 1 is stored as 0.
        /// </summary>
        public static BindableProperty Page;
        public static BindableProperty RecordsItem;
        public static BindableProperty RefreshTime;
        public static BindableProperty CanBuyNum;
        /// <summary>
        /// Shows either the localized buy label or a red countdown clock of buyCooldown.
        /// </summary>
        public static BindableProperty Buy;
        public static BindableProperty IsLightLimit;
        /// <summary>
        /// Must be set before a panel is constructed, because the constructor uses it to look up
        /// the limit shop entry.
        /// </summary>
        public static int ShopPointId ;
        #endregion
        /// <summary>
        /// One formatted log line per purchase slot; bound once through RecordsItem and then
        /// cleared and refilled in place.
        /// </summary>
        ObservableList<PurchaseRecord> records = null;
        ObservableList<PagedItemList> pages = null;

        //当前页码
        public int currentPageNumber;

        public CostItemCell selectedRecord;
        public List<ItemStack> purchaseItems = null;
        public List<InventoryItem> purchaseRecords = null;
        /// <summary>
        /// Seconds until the shop refreshes, taken from the server flags and decremented once per
        /// second by CreateRefreshRoutine.
        /// </summary>
        public int refreshSeconds = 0;

        //总购买次数
        public int buyCount;
        public int shopId;
        /// <summary>
        /// Seconds left on the buy cooldown; loaded from the record table at construction and again
        /// each time the countdown reaches zero.
        /// </summary>
        int buyCooldown = 0;

        private EventSubscription shopInfoSubscription;
        TaskHandle refreshTask;
        TaskHandle cooldownTask;
        LimitShopView shopView = null;

        /// <summary>
        /// Balances cached by the latest CanAfford call; secondMoney is only updated when the price
        /// has a second currency.
        /// </summary>
        int firstMoney;
        int secondMoney;

        //是否重建页数据
        private bool needRebuildPages = true;

        static LimitBuyPanel()
        {
            ItemIndex = BindableProperty.Register("ItemIndex", typeof(int), typeof(LimitBuyPanel), new PropertyMetadata(-1, null));
            // CanBuy starts hidden and CannotBuy visible; OnShopListChanged flips both once shop
            // data arrives.
            CanBuy = BindableProperty.Register("CanBuy", typeof(GuiCore.Visibility), typeof(LimitBuyPanel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
            CannotBuy = BindableProperty.Register("CannotBuy", typeof(GuiCore.Visibility), typeof(LimitBuyPanel), new PropertyMetadata(GuiCore.Visibility.Visible, null));
            TurnPagesSource = BindableProperty.Register("TurnPagesSource", typeof(ObservableList<PagedItemList>), typeof(LimitBuyPanel), new PropertyMetadata(null));
            CurrentPage = BindableProperty.Register("CurrentPage", typeof(object), typeof(LimitBuyPanel), new PropertyMetadata(null));
            Pages1 = BindableProperty.Register("Pages1", typeof(int), typeof(LimitBuyPanel), new PropertyMetadata(0));
            Page = BindableProperty.Register("Page", typeof(int), typeof(LimitBuyPanel), new PropertyMetadata(0));
            RecordsItem = BindableProperty.Register("RecordsItem", typeof(ObservableList<PurchaseRecord>), typeof(LimitBuyPanel), new PropertyMetadata(null));
            RefreshTime = BindableProperty.Register("RefreshTime", typeof(string), typeof(LimitBuyPanel), new PropertyMetadata("00:00:00", null));
            CanBuyNum = BindableProperty.Register("CanBuyNum", typeof(string), typeof(LimitBuyPanel), new PropertyMetadata(null));
            Buy = BindableProperty.Register("Buy", typeof(string), typeof(LimitBuyPanel), new PropertyMetadata("", null));
            IsLightLimit = BindableProperty.Register("IsLightLimit", typeof(bool), typeof(LimitBuyPanel), new PropertyMetadata(false, null));
        }

        public LimitBuyPanel(LimitShopView _tabshop)
        {
            shopView = _tabshop;
            records = new ObservableList<PurchaseRecord>();
            pages = new ObservableList<PagedItemList>();
            // The cooldown length comes from the record table's SHOP_LIMIT_BUY_CD_TIME entry and
            // is reused as the starting value of every countdown.
            buyCooldown = GameGlobals.GetInstance().GetDataManager().GetRecordTable().LookupPairType(GameConstants2.PairType.SHOP_LIMIT_BUY_CD_TIME).value;
            SetValue(RecordsItem, records);
            
            // The handler is attached before the shop request is sent below.
            shopInfoSubscription = EventBus.Subscribe(MessageKeys.ShopInfo);
            shopInfoSubscription.Handler = OnShopListChanged;

            //通过商点id 获取商店id
            ShopEntry shopEntry = GameHelpers.FindShopItem(GameConstants2.ShopType.SHOP_LIMIT, ShopPointId);
            // The shop id is resolved from ShopPointId and then passed with the player id in the
            // request.
            shopId = shopEntry.id;
            RequestSender.GetInstance().SendPairRequestH(GameGlobals.GetInstance().GetNetManager().GetPlayerId(), shopId);
        }

        /// <summary>
        /// Looks up the selected item's price entry by ItemId and Level. Value3/Value4 give the
        /// first currency type and amount, and Value5/Value6 give the second. A Value5 of 0 means
        /// only the first currency is checked. Example: a price of 100 in the first currency with a
        /// balance of 150 and Value5 = 0 returns true. Requires selectedRecord to be set, which
        /// SetItems does on its first run.
        /// </summary>
        public bool CanAfford()
        {
            //先通过Item表查询，该物品需要的钱的类型，看该玩家是否有足够的钱购买(首先获取需要的钱的类型)
            var itemCostEntry = GameGlobals.GetInstance().GetDataManager().GetItemPriceTable().QueryPayType(selectedRecord.ItemId, selectedRecord.Level);

            var moneyNeed = itemCostEntry.GetValue3();
            WalletType firstType = GameHelpers.ToWalletType(moneyNeed);
            firstMoney = GameGlobals.GetInstance().GetLocalPlayerState().GetWalletBalance(firstType);

            moneyNeed = itemCostEntry.GetValue5();
            if (moneyNeed == 0)
            {
                //只有一个货币种类
                if (firstMoney >= itemCostEntry.GetValue4())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            WalletType secondType = GameHelpers.ToWalletType(moneyNeed);
            secondMoney = GameGlobals.GetInstance().GetLocalPlayerState().GetWalletBalance(secondType);
            // With two currencies both balances must cover their amounts; 200 of 150 needed plus
            // 40 of 50 needed returns false.
            if (firstMoney >= itemCostEntry.GetValue4() && secondMoney >= itemCostEntry.GetValue6())
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public void UpdateLightLimit(int iCount, int iBuybackPrice)
        {
            // CanAfford runs last, so the cached balances only change when both the count and the
            // quantity are positive.
            if (iCount > 0 && iBuybackPrice > 0 && CanAfford())
            {
                SetValue(IsLightLimit, true);
            }
            else
            {
                SetValue(IsLightLimit, false);
            }
        }

        /// <summary>
        /// Counts buyCooldown down once per second and writes a red clock into Buy. On reaching
        /// exactly zero it reloads the cooldown from the table, clears the view's isPurchased flag,
        /// restores the buy label and ends.
        /// </summary>
        public IEnumerator CreateBuyCooldownRoutine()
        {
            float time = 1;
            while (true)
            {
                time = 1;
                // Accumulates frame time until just over one second has passed, yielding once per
                // frame.
                while (time >= 0)
                {
                    time -= Time.deltaTime;
                    yield return null;
                }
                --buyCooldown;
                if (buyCooldown==0)
                {
                    buyCooldown = GameGlobals.GetInstance().GetDataManager().GetRecordTable().LookupPairType(GameConstants2.PairType.SHOP_LIMIT_BUY_CD_TIME).value;
                    shopView.isPurchased = false;
                    SetValue(Buy, GameGlobals.GetInstance().GetCurrentUserData().Localize("shangdian-goumai"));
                    yield break;
                }
                // A value that is already negative keeps looping and decrementing without updating
                // the text.
                if (buyCooldown < 0)
                {
                    continue;
                }

                SetValue(Buy, ColorPalette.RedColor + GameHelpers.FormatClock(buyCooldown));
            }
        }

        /// <summary>
        /// Counts refreshSeconds down once per second with a green clock. It never ends by itself;
        /// OnShopListChanged replaces it and Dispose stops it.
        /// </summary>
        public IEnumerator CreateRefreshRoutine()
        {
            //刷新倒计时
            float time = 1;
            while (true)
            {
                time = 1;
                while (time >= 0)
                {
                    time -= Time.deltaTime;
                    yield return null;
                }
                --refreshSeconds;
                // Below zero the label keeps its last value, so the countdown stops showing at
                // 00:00:00-style zero.
                if (refreshSeconds < 0)
                {
                    continue;
                }
                SetValue(RefreshTime, ColorPalette.GreenColor + GameHelpers.FormatClock(refreshSeconds));
            }
        }


        //设置翻页数据
        public void SetItemIndex(int num)
        {
            SetValue(ItemIndex, num);
        }

        /// <summary>
        /// Rebuilds the log from the end of purchaseRecords, so the last slot is shown first. Each
        /// line fills the localized template with the player name wrapped in purple and the item's
        /// display name.
        /// </summary>
        private void SetRecordItems()
        {
            records.Clear();
            for (int i = purchaseRecords.Count - 1; i >= 0; i--)
            {
                string str = LocaleHelper.FormatPlaceholders(GameGlobals.GetInstance().GetCurrentUserData().Localize("shangdian-goumaijilu"), new string[] { "PlayerName", ColorPalette.PurpleColor + purchaseRecords[i].name + ColorPalette.DefaultColor, "ItemName", GameHelpers.GetItemDisplayName(purchaseRecords[i].itemId) });
                PurchaseRecord entity = new PurchaseRecord(str);
                records.Add(entity);
            }
        }

        /// <summary>
        /// 物品数据 
        /// </summary>
        private void SetItems()
        {
            //根据商品数和每页格子数，计算出总页数
            int num = 0;
            // Integer division plus one: 20 items give 20 / 9 = 2, plus 1, which is 3 pages, and 0
            // items still give one page, so pages[0] always exists.
            num = purchaseItems.Count / length + 1;
            PagedItemList firstValue = null;
            // Only the first call after construction builds new pages and picks the selection from
            // page one.
            if (needRebuildPages)
            {
                pages.Clear();
                //创建页
                for (int i = 1; i <= num; ++i)
                {
                    PagedItemList page = new PagedItemList(i, purchaseItems, shopId);
                    pages.Add(page);
                }
                // The first page's SelectedItem becomes the panel's selection; CanAfford and
                // OnShopListChanged read selectedRecord after this.
                selectedRecord = pages[0].SelectedItem;
                SetItemIndex(selectedRecord.ItemId);
            }
            else
            {
                // Later calls keep the existing page objects and their count, renumbering them
                // from 1 and handing each the new item list before it refreshes.
                int i = 1;
                foreach (var item in pages)
                {
                    item.PageNumber = i;
                    item.AllItems = purchaseItems;
                    item.RefreshPageItems();
                    ++i;
                }
            }
            
            firstValue = pages[0];

            // Publishes the count and the list, then sets CurrentPage to page one, which also
            // updates Page through OnPropertyChanged.
            SetValue(Pages1, pages.Count);
            SetValue(TurnPagesSource, pages);
            if(firstValue != null)
            {
                SetValue(CurrentPage, firstValue);
            }
            needRebuildPages = false;
        }


        protected override void OnPropertyChanged(BindableProperty prop, object oldValue, object newValue)
        {
            base.OnPropertyChanged(prop, oldValue, newValue);

            // newValue is cast to PagedItemList; page 3 sets currentPageNumber to 3 and Page to 2.
            if (ReferenceEquals(prop, CurrentPage) && newValue != null)
            {
                var page = newValue as PagedItemList;
                int index = page.PageNumber;
                currentPageNumber = index;
                SetValue(Page, currentPageNumber - 1);
            }
        }

        // 当不再被需要时，释放相关资源
        public void Dispose()
        {
            // Each task is stopped only if it was started and is still running; the subscription
            // is then dropped so no further ShopInfo events reach this panel.
            if (refreshTask != null && !refreshTask.IsFinished)
            {
                GameGlobals.GetInstance().TaskManager.StopTask(refreshTask, null);
            }
            if (cooldownTask != null && !cooldownTask.IsFinished)
            {
                GameGlobals.GetInstance().TaskManager.StopTask(cooldownTask, null);
            }

            shopInfoSubscription.Unsubscribe();
        }

        private void OnShopListChanged(ArmyEvent message)
        {
            // ShopInfo events are treated as BuyResultMessage; Data supplies the items, purchase
            // slots, remaining count and refresh flags.
            BuyResultMessage res = message as BuyResultMessage;


            purchaseItems = res.Data.Items;
            purchaseRecords = res.Data.GetSlots();
            // Remaining purchase count; zero is drawn red and any other value green, followed by
            // the localized suffix.
            buyCount = res.Data.GetPendingCode();
            string temStr = ColorPalette.DefaultColor;
            if (buyCount == 0)
            {
                temStr = ColorPalette.RedColor;
            }
            else
            {
                temStr = ColorPalette.GreenColor;
            }
            SetValue(CanBuyNum, temStr + buyCount.ToString() + ColorPalette.DefaultColor + GameGlobals.GetInstance().GetCurrentUserData().Localize("shangdian-ci"));


            // Converted to seconds relative to now; the label is set at once only when positive,
            // because the countdown first updates one second later.
            refreshSeconds = GameGlobals.GetInstance().GetLocalLogic().GetRelativeTime(res.Data.GetFlags());

            if (refreshSeconds > 0)
            {
                SetValue(RefreshTime, ColorPalette.GreenColor + GameHelpers.FormatClock(refreshSeconds));
            }

            //关闭协程计时器
            if (refreshTask != null && !refreshTask.IsFinished)
            {
                // The old refresh countdown is stopped before a new one starts, so only one
                // routine decrements refreshSeconds.
                GameGlobals.GetInstance().TaskManager.StopTask(refreshTask, null);
            }
            //启动一个协程计时器
            refreshTask = GameGlobals.GetInstance().TaskManager.StartCoroutine(CreateRefreshRoutine(), 0u);

            //设置物品数据
            SetRecordItems();
            // Runs before the checks below because the first SetItems call is what assigns
            // selectedRecord.
            SetItems();


            // Once data arrives the buy area is shown and the cannot-buy area hidden.
            SetValue(CanBuy, GuiCore.Visibility.Visible);
            SetValue(CannotBuy, GuiCore.Visibility.Hidden);
            // The cooldown runs only when a purchase was just made, the selected item has quantity
            // left, the player can pay and purchases remain. Otherwise the plain buy label is
            // shown and isPurchased is cleared.
            if (shopView.isPurchased && selectedRecord.Quantity != 0 && CanAfford() && buyCount != 0)
            {
                SetValue(Buy, ColorPalette.RedColor + GameHelpers.FormatClock(buyCooldown));
                //关闭协程计时器
                if (cooldownTask != null && !cooldownTask.IsFinished)
                {
                    GameGlobals.GetInstance().TaskManager.StopTask(cooldownTask, null);
                }
                //启动一个协程计时器
                cooldownTask = GameGlobals.GetInstance().TaskManager.StartCoroutine(CreateBuyCooldownRoutine(), 0u);                           
            }
            else
            {
                SetValue(Buy, GameGlobals.GetInstance().GetCurrentUserData().Localize("shangdian-goumai"));
                shopView.isPurchased = false;
            }
            // The selected item's Quantity is passed as the price argument, so the highlight needs
            // both a positive count and a positive quantity.
            UpdateLightLimit(buyCount, selectedRecord.Quantity);
        }
    }
}
