/*
 * View model for an exchange shop screen. On construction it subscribes to resource-change events
 * and reads the shop type handed over through the UI manager. It loads that shop's item group and
 * splits it into pages of eight, one PageItems2 and one TabIconView per page. It then selects the
 * first item and publishes the names and the player's holdings of the one or two currencies that
 * item costs. Changing CurrentPage updates the zero-based Page index and every tab icon; a
 * resource change refreshes all page cells and the owned counts.
 */
using System;
using System.Collections.Generic;
using App;
using App.Bindings2;
using App.Collections;
using App.Events;
using App.Gods;
using ArmyEvents;
using Client.Utilities;
using Exchange.PageItems;
using Game.Items2;
using ItemWrappers;
using Messages;
using Shops;
using TabIconViews;
using global::App.Bindings.Sources;
using global::Dependency;

namespace Exchange.Pages
{
    internal class ExchangePage : ViewModelBase, IDisposable
    {
        private const int ItemsPerPage = 8;

        public static readonly BindableProperty OwnMaterialType1;
        public static readonly BindableProperty OwnMaterialCount1;
        public static readonly BindableProperty OwnMaterialType2;
        public static readonly BindableProperty OwnMaterialCount2;
        public static readonly BindableProperty ItemIndex;
        public static BindableProperty TurnPagesSource;
        public static BindableProperty CurrentPage;
        public static BindableProperty Pages1;
        public static BindableProperty Page;
        public static BindableProperty IsLight;
        public static BindableProperty Checked;
        public static BindableProperty IsSee;
        public static BindableProperty IsSeeOwnCostType1;
        public static BindableProperty IsSeeOwnCostType2;

        public int ItemSlot;
        public int PageSlot;
        List<ItemRef<ItemRecord>> items;
        public CostItemCell SelectedItem;
        ObservableList<TabIconView> turnPages;
        ObservableList<PageItems2> pageList;
        public int SelectedPage;
        /// <summary>
        /// Static and public: whatever value it holds when Init runs selects the shop entry for
        /// every instance.
        /// </summary>
        public static int ShopId = 0;
        public int ShopItemId;
        /// <summary>
        /// Kept so Dispose can remove the resource-change handler.
        /// </summary>
        EventSubscription message;

        public ExchangePage()
        {
            turnPages = new ObservableList<TabIconView>();
            pageList = new ObservableList<PageItems2>();
            Init();
        }

        /// <summary>
        /// Order matters: the item list must be loaded before InitPages, and SelectedItem must be
        /// set before the Update calls, which skip their work while it is null.
        /// </summary>
        private void Init()
        {
            message = EventBus.Subscribe(MessageKeys.ResourceChange);
            message.Handler = OnMessage;
            //获取商店类型;
            GameDefinitions.GameConstants2.ShopType _shopType = (GameDefinitions.GameConstants2.ShopType)GameGlobals.GetInstance().GetUiManager().Take("Exchange:shopType");

            //读取物品;
            ShopEntry shop = GameHelpers.FindShopItem(_shopType, ShopId);
            // The entry's id, not ShopId, keys the item group and every CostItemCell built from
            // it.
            ShopItemId = shop.id;
            items = GameGlobals.GetInstance().GetDataManager().CommonShop().GetGroup(ShopItemId);
            if (items.Count > 0)
            {
                // Gives SelectedItem a value even when the first page has no FirstItem; with an
                // empty list it stays null.
                SelectedItem = new CostItemCell(items[0].Value.itemId, ShopItemId);
                SelectedItem.RefreshMaterials();
            }

            // InitPages builds its own CostItemCells, so the first page's first cell replaces the
            // one made above whenever it exists.
            InitPages();

            // InitPages always adds at least one page only when items is non-empty; with zero
            // items pageList is empty and no page is selected.
            if (pageList.Count > 0 && pageList[0].FirstItem != null)
            {
                SelectedItem = pageList[0].FirstItem;
            }
            SetPanelVisibility(true, GuiCore.Visibility.Visible);
            UpdateItemIndex();
            UpdateMaterialIcons();
            UpdateOwnCosts();
        }

        public void SetPanelVisibility(bool isLight, GuiCore.Visibility isSee)
        {
            SetValue(IsLight, isLight);
            SetValue(IsSee, isSee);
        }

        /// <summary>
        /// 翻页工具
        /// </summary>
        private void InitPages()
        {
            int pages = 1;
            // Pages use ceiling division by eight: 17 items give 17 / 8 = 2 plus 1 for the
            // remainder, so 3 pages; 16 items give exactly 2; 0 items give 0.
            int shopsCount = items.Count;

            //页数计算;
            pages = shopsCount %8== 0 ? shopsCount / 8 : shopsCount / 8 + 1;

            // Both lists are cleared so a repeat call rebuilds the pages instead of appending;
            // page n's PageItems2 and TabIconView sit at the same index.
            turnPages.Clear();
            pageList.Clear();
            for (int page = 1; page <= pages; page++)
            {
                PageItems2 tp = new PageItems2(page, items, ShopItemId);
                pageList.Add(tp);
                TabIconView mp = new TabIconView(page);
                turnPages.Add(mp);
            }

            // TurnPagesSource receives the page view models, not the tab views; turnPages is
            // reached only from OnPropertyChanged.
            SetValue(Pages1, pages);
            SetValue(TurnPagesSource, pageList);
            // With no pages there is no current page to set.
            if (pageList.Count > 0)
            {
                // Through OnPropertyChanged this also sets Page to 0 and passes page number 1 to
                // every tab.
                SetValue(CurrentPage, pageList[0]);
            }
        }

        /// <summary>
        /// Refreshes the cells of every page, not only the visible one.
        /// </summary>
        void RefreshItems()
        {
            foreach (PageItems2 tp in pageList)
            {
                tp.RefreshItems();
            }
        }

        public void UpdateItemIndex()
        {
            // A non-empty item list means Init gave SelectedItem a value, so the count check also
            // covers the dereference; with no items ItemIndex keeps its default of -1.
            if (items.Count > 0)
            {
                SetValue(ItemIndex, SelectedItem.ItemId);
            }
        }

        /// <summary>
        /// The payload is ignored: any resource change refreshes all cells and the owned counts,
        /// but not the currency names.
        /// </summary>
        void OnMessage(ArmyEvent msg)
        {
            RefreshItems();
            UpdateOwnCosts();
        }

        /// <summary>
        /// Handles up to two currency slots for the selected item. A nonzero id from GetValue3 or
        /// GetValue5 makes its slot visible and fills the owned amount. That amount comes from the
        /// bag when GameHelpers.IsPartnerId accepts the id and from the wallet otherwise. A zero id
        /// hides the slot and leaves its count unchanged.
        /// </summary>
        public void UpdateOwnCosts()
        {
            if (SelectedItem == null)
            {
                return;
            }
            int walletType = SelectedItem.CostInfo.GetValue3();
            if (walletType != 0)
            {
                SetValue(IsSeeOwnCostType1, GuiCore.Visibility.Visible);
                int ownMoney1 = 0;
                if (GameHelpers.IsPartnerId(walletType))
                {
                    ownMoney1 = GameGlobals.GetInstance().GetLocalPlayerState().GetBagCount(walletType);
                }
                else
                {
                    ownMoney1 = GameGlobals.GetInstance().GetLocalPlayerState().GetWalletBalance((x.Game.WalletType)walletType);
                }
                SetValue(OwnMaterialCount1, ownMoney1);
            }
            else
            {
                SetValue(IsSeeOwnCostType1, GuiCore.Visibility.Hidden);
            }

            // The second slot follows the same rule on its own, so it can be visible while the
            // first is hidden.
            int walletType2 = SelectedItem.CostInfo.GetValue5();
            if (walletType2 != 0)
            {
                SetValue(IsSeeOwnCostType2, GuiCore.Visibility.Visible);
                int ownMoney2 = 0;
                if (GameHelpers.IsPartnerId(walletType2))
                {
                    ownMoney2 = GameGlobals.GetInstance().GetLocalPlayerState().GetBagCount(walletType2);
                }
                else
                {
                    ownMoney2 = GameGlobals.GetInstance().GetLocalPlayerState().GetWalletBalance((x.Game.WalletType)walletType2);
                }
                SetValue(OwnMaterialCount2, ownMoney2);
            }
            else
            {
                SetValue(IsSeeOwnCostType2, GuiCore.Visibility.Hidden);
            }
        }

        // 更新按钮上的属性图标;
        public void UpdateMaterialIcons()
        {
            // Only nonzero ids write a name; a zero id leaves that name at its previous value (the
            // empty string at first), while UpdateOwnCosts hides the slot.
            if (SelectedItem == null)
            {
                return;
            }
            if (SelectedItem.CostInfo.GetValue3() != 0)
            {
                SetValue(OwnMaterialType1, GameHelpers.GetRewardName(SelectedItem.CostInfo.GetValue3()));
            }
            if (SelectedItem.CostInfo.GetValue5() != 0)
            {
                SetValue(OwnMaterialType2, GameHelpers.GetRewardName(SelectedItem.CostInfo.GetValue5()));
            }
        }

        protected override void OnPropertyChanged(BindableProperty prop, object oldValue, object newValue)
        {
            base.OnPropertyChanged(prop, oldValue, newValue);
            if (prop == CurrentPage)
            {
                if (newValue != null)
                {
                    // CurrentPage holds a PageItems2. Page receives its zero-based index, so
                    // PageNumber 3 gives Page 2, and every tab's UpdateIcon receives the 1-based
                    // number.
                    PageItems2 tp = newValue as PageItems2;
                    int page = tp.PageNumber;
                    SelectedPage = page;
                    SetValue(Page, SelectedPage - 1);

                    foreach (TabIconView p in turnPages)
                    {
                        p.UpdateIcon(page);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the resource-change subscription made in Init.
        /// </summary>
        public void Dispose()
        {
            message.Unsubscribe();
        }

        /// <summary>
        /// Registers each bindable property with its default; ItemIndex starts at -1 and the three
        /// visibility properties start Visible.
        /// </summary>
        static ExchangePage()
        {
            OwnMaterialType1 = BindableProperty.Register("OwnMaterialType1", typeof(string), typeof(ExchangePage), new PropertyMetadata("", null));
            OwnMaterialCount1 = BindableProperty.Register("OwnMaterialCount1", typeof(int), typeof(ExchangePage), new PropertyMetadata(0));
            OwnMaterialType2 = BindableProperty.Register("OwnMaterialType2", typeof(string), typeof(ExchangePage), new PropertyMetadata("", null));
            OwnMaterialCount2 = BindableProperty.Register("OwnMaterialCount2", typeof(int), typeof(ExchangePage), new PropertyMetadata(0));
            ItemIndex = BindableProperty.Register("ItemIndex", typeof(int), typeof(ExchangePage), new PropertyMetadata(-1, null));
            TurnPagesSource = BindableProperty.Register("TurnPagesSource", typeof(ObservableList<PageItems2>), typeof(ExchangePage), new PropertyMetadata(null));
            CurrentPage = BindableProperty.Register("CurrentPage", typeof(object), typeof(ExchangePage), new PropertyMetadata(null));
            Pages1 = BindableProperty.Register("Pages1", typeof(int), typeof(ExchangePage), new PropertyMetadata(0));
            Page = BindableProperty.Register("Page", typeof(int), typeof(ExchangePage), new PropertyMetadata(0));
            IsLight = BindableProperty.Register("IsLight", typeof(bool), typeof(ExchangePage), new PropertyMetadata(0));
            Checked = BindableProperty.Register("Checked", typeof(bool), typeof(ExchangePage), new PropertyMetadata(0));
            IsSee = BindableProperty.Register("IsSee", typeof(GuiCore.Visibility), typeof(ExchangePage), new PropertyMetadata(GuiCore.Visibility.Visible, null));
            IsSeeOwnCostType1 = BindableProperty.Register("IsSeeOwnCostType1", typeof(GuiCore.Visibility), typeof(ExchangePage), new PropertyMetadata(GuiCore.Visibility.Visible, null));
            IsSeeOwnCostType2 = BindableProperty.Register("IsSeeOwnCostType2", typeof(GuiCore.Visibility), typeof(ExchangePage), new PropertyMetadata(GuiCore.Visibility.Visible, null));
        }
    }
}
