/*
 * Feeds the army shop tab. The constructor requests ARMY_BASE data and subscribes to the base
 * answer, which calls RebuildShopItems. That method derives RankLimit from the local units,
 * gathers the ArmyShop table pages into records, wraps each record as a cell and pads the list to
 * eight cells. Selecting a cell fills the detail properties from the Item table and turns the buy
 * button on only when the record's level does not exceed RankLimit. The view sends SelectedItemId
 * when buying, and Dispose drops the subscription.
 */
using App;
using App.Bindings2;
using App.Collections;
using App.Events.Groups;
using App.Items2;
using App.Messages.ArmyInfo;
using App.Tables.Lookup;
using App.Text2;
using global::App.Bindings.Sources;
using ArmyEvents;
using ArmyManagement;
using ArmyShopItems;
using global::Dependency;
using Game.Client;
using ItemMessages;
using Messages;
using System;
using System.Collections.Generic;
namespace ArmyShopModel
{
    public class ArmyShopViewModel:ViewModelBase, IDisposable
    {
        public static readonly BindableProperty Items;

        public static readonly BindableProperty SelecteItem;

        public static BindableProperty BtnEnabled;

        public static BindableProperty Goods;

        public static BindableProperty GoodsIcon;

        public static BindableProperty GoodsName;

        public static BindableProperty GoodsMoney;

        public static BindableProperty GoodsNum;

        public static BindableProperty Goodsrongyu;

        public static BindableProperty di;

        public static BindableProperty Quality;

        public static readonly BindableProperty BuyLv;

        /// <summary>
        /// Set to the TechLevel of a unit whose Kind is 5 and capped at 7. It is not reset between
        /// rebuilds, so with no such unit it keeps its previous value, which starts at 0.
        /// </summary>
        public int RankLimit;

        /// <summary>
        /// Item id of the last selected real cell; a null selection leaves it unchanged and turns
        /// BtnEnabled off instead.
        /// </summary>
        public int SelectedItemId;

        private SubscriptionGroup subscriptions;

        private ObservableList<ArmyShopItem> shopItems;

        private List<ItemRecord> records;

        public ArmyShopViewModel()
        {
            this.shopItems = new ObservableList<ArmyShopItem>();
            this.records = new List<ItemRecord>();
            RequestSender.GetInstance().SendArmyInfoRequest(GameGlobals.GetInstance().GetLocalPlayerState().Energy.GetCapacityInfo().GetKind(), ArmyInfo2.ArmyInfoType.ARMY_BASE, 1);
            this.subscriptions = new SubscriptionGroup();
            SubscriptionGroup obj = this.subscriptions;
            string idd = MessageKeys.ArmybaseInfo;
            obj.SubscribeDefault(idd, new Action<ArmyEvent>(this.OnArmyBaseInfo));
        }

        public void Reset()
        {
        }

        public void RebuildShopItems()
        {
            this.shopItems.Clear();
            this.records.Clear();
            List<ArmyManager.ArmyUnit> list = GameGlobals.GetInstance().GetLocalPlayerState().Energy.GetUnits();
            // When several units have Kind 5, the last one in the list sets RankLimit.
            for(int i = 0; i < list.Count; i++)
            {
                if(list[i].Kind == 5)
                {
                    this.RankLimit = list[i].TechLevel;
                }
            }
            List<ItemRecord> list2 = new List<ItemRecord>();
            // E.g. a TechLevel of 9 gives a RankLimit of 7, while 5 stays 5.
            if(this.RankLimit > 7)
            {
                this.RankLimit = 7;
            }
            int num = GameGlobals.GetInstance().GetDataManager().ArmyShop().GetTypeCount();
            // Walks the pages from the highest number down to 1, so records holds the highest
            // page's entries first; e.g. with three pages the order is page 3, then 2, then 1.
            for(int j = num; j >= 1; j--)
            {
                list2 = GameGlobals.GetInstance().GetDataManager().ArmyShop().GetEntries(j);
                // records is emptied at the start of each rebuild, so every page is appended only
                // once per base answer.
                this.records.AddRange(list2);
            }
            for(int k = 0; k < this.records.Count; k++)
            {
                this.shopItems.Add(new ArmyShopItem(this.records[k]));
            }
            // Pads the list up to eight cells; e.g. 5 records add three null cells at positions 5
            // to 7. Each padding cell is marked unselectable, and l indexes the right cell because
            // the records' cells were added first. With eight or more records, nothing is added.
            for(int l = this.records.Count; l < 8; l++)
            {
                this.shopItems.Add(new ArmyShopItem(null));
                ItemsControl.SetCanSelect(this.shopItems[l], false);
            }
            this.SetValue(ArmyShopViewModel.Items, this.shopItems);
        }

        public void Dispose()
        {
            if(this.subscriptions != null)
            {
                this.subscriptions.UnsubscribeAll();
            }
        }

        protected override void OnPropertyChanged(BindableProperty dp, object old, object curr)
        {
            base.OnPropertyChanged(dp, old, curr);
            if(dp == ArmyShopViewModel.SelecteItem)
            {
                ArmyShopItem item = curr as ArmyShopItem;
                if(item != null)
                {
                    // Reading item.item depends on the padding cells, whose item is null, having
                    // been marked unselectable in RebuildShopItems.
                    this.SelectedItemId = item.item.itemId;
                    LocalizedLookupTable itemTable = GameGlobals.GetInstance().GetDataManager().Item();
                    this.SetValue(ArmyShopViewModel.Goods, itemTable.GetItem(this.SelectedItemId).Value.des);
                    this.SetValue(ArmyShopViewModel.GoodsIcon, itemTable.GetItem(this.SelectedItemId).Value.icon);
                    this.SetValue(ArmyShopViewModel.GoodsName, ColorPalette.GetLevelColor(itemTable.GetItem(this.SelectedItemId).Value.GetQuality()) + itemTable.GetItem(this.SelectedItemId).Value.name);
                    this.SetValue(ArmyShopViewModel.GoodsNum, GameGlobals.GetInstance().GetCurrentUserData().Translate("beibao-duidieshuliang", false) + "  " + itemTable.GetItem(this.SelectedItemId).Value.GetStat5());
                    this.SetValue(ArmyShopViewModel.GoodsMoney, GameGlobals.GetInstance().GetCurrentUserData().Translate("beibao-chushoujiage", false) + "  " + item.item.honor);
                    this.SetValue(ArmyShopViewModel.Quality, itemTable.GetItem(this.SelectedItemId).Value.GetQuality());
                    this.SetValue(ArmyShopViewModel.Goodsrongyu, "rongyu");
                    this.SetValue(ArmyShopViewModel.di, "icon-di");
                    string text;
                    // E.g. with RankLimit 4, an item of level 5 shows red and disables buying,
                    // while level 4 shows green and enables it.
                    if(item.item.lv > this.RankLimit)
                    {
                        text = ColorPalette.RedColor;
                        this.SetValue(ArmyShopViewModel.BtnEnabled, false);
                    }
                    else
                    {
                        text = ColorPalette.GreenColor;
                        this.SetValue(ArmyShopViewModel.BtnEnabled, true);
                    }
                    // Fills the key's "Num" placeholder with the coloured level followed by the
                    // default colour code.
                    this.SetValue(ArmyShopViewModel.BuyLv, GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("juntuan-juntuanshangdianwupindengji", new object[]
                    {
                        "Num",
                        text + item.item.lv + ColorPalette.DefaultColor
                    }));
                    return;
                }
                // A null selection disables buying but leaves the detail texts showing the last
                // selected item.
                this.SetValue(ArmyShopViewModel.BtnEnabled, false);
            }
        }

        private void OnArmyBaseInfo(ArmyEvent e)
        {
            this.RebuildShopItems();
        }

        static ArmyShopViewModel()
        {
            Items = BindableProperty.Register("Items", typeof(ObservableList<ArmyShopItem>), typeof(ArmyShopViewModel), new PropertyMetadata(null));
            SelecteItem = BindableProperty.Register("SelecteItem", typeof(ArmyShopItem), typeof(ArmyShopViewModel), new PropertyMetadata(null));
            BtnEnabled = BindableProperty.Register("BtnEnabled", typeof(bool), typeof(ArmyShopViewModel), new PropertyMetadata(false));
            Goods = BindableProperty.Register("Goods", typeof(string), typeof(ArmyShopViewModel), new PropertyMetadata(null));
            GoodsIcon = BindableProperty.Register("GoodsIcon", typeof(string), typeof(ArmyShopViewModel), new PropertyMetadata(""));
            GoodsName = BindableProperty.Register("GoodsName", typeof(string), typeof(ArmyShopViewModel), new PropertyMetadata(null));
            GoodsMoney = BindableProperty.Register("GoodsMoney", typeof(string), typeof(ArmyShopViewModel), new PropertyMetadata(null));
            GoodsNum = BindableProperty.Register("GoodsNum", typeof(string), typeof(ArmyShopViewModel), new PropertyMetadata(null));
            Goodsrongyu = BindableProperty.Register("Goodsrongyu", typeof(string), typeof(ArmyShopViewModel), new PropertyMetadata("null"));
            di = BindableProperty.Register("di", typeof(string), typeof(ArmyShopViewModel), new PropertyMetadata("null"));
            Quality = BindableProperty.Register("Quality", typeof(int), typeof(ArmyShopViewModel), new PropertyMetadata(0));
            BuyLv = BindableProperty.Register("BuyLv", typeof(string), typeof(ArmyShopViewModel), new PropertyMetadata(""));
        }
    }
}
