/*
 * Backs the normal shop window. Equipment and other tabs are filled from the price table's entries
 * for this shop, split by the item table's kind. The buy-back tab sends a request, and ShopInfo
 * events rebuild the list from the returned item stacks. Setting SelecteItem stores the selection
 * and redraws the details panel, which for equipment includes a stat list built from the equipment
 * and suit tables. A ResourceChange event refreshes the equipment tab only while it is active.
 */
using App.Events;
using System;
using System.Collections.Generic;
using App;
using App.Bindings2;
using App.Collections;
using App.Config.Units;
using App.Equipment.Slots;
using App.Equipment.Templates;
using App.Gods;
using App.Text2;
using ArmyEvents;
using Client.Utilities;
using Game.Client;
using Game.Items4;
using GameDefinitions;
using ItemWrappers;
using Localization;
using Messages;
using ShopMessages2;
using ShopUI;
using x;
using Shops;
using App.Bindings.Sources;
using StatLabels;
using Dependency;

namespace ShopViewModels
{
    class NormalShopViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Set to -1 when a rebuilt list is empty.
        /// </summary>
        public static readonly BindableProperty ItemIndex;
        public static readonly BindableProperty Items;
        /// <summary>
        /// Changing this runs OnPropertyChanged, which updates selectedRecord and the details
        /// panel.
        /// </summary>
        public static readonly BindableProperty SelecteItem;
        public static readonly BindableProperty EquipVisibility;
        public static readonly BindableProperty OtherVisibility;
        public static readonly BindableProperty CanBuy;
        public static readonly BindableProperty CannotBuy;
        /// <summary>
        /// Shown when a ShopInfo event returns no items, and hidden by HideBuyButton.
        /// </summary>
        public static readonly BindableProperty IsBuyBackNone;
        public static BindableProperty ArmorAttribute;
        public static BindableProperty WeaponLimit;
        public static BindableProperty WeaponName;
        public static BindableProperty JobLimit;
        public static BindableProperty LevelLimit;
        public static BindableProperty CurIcon;
        public static BindableProperty CurQuality;
        public static BindableProperty isEqueipMent;
        public static BindableProperty describe;

        //玩家穿的装备属性
        private ObservableList<StatLabel> armorAttributes = null;

        //当前物品的id
        private int currentItemId;
        /// <summary>
        /// Must be set before construction; the constructor resolves shopId from it through the
        /// normal shop entry.
        /// </summary>
        public static int shopPairId;
        public int shopId;
        /// <summary>
        /// Set by SwitchTab before it refreshes, so later events see the new tab.
        /// </summary>
        public NormalShopPanel.TabType tabType;

        /// <summary>
        /// Last selection; RefreshTab uses its ItemId to restore the selection after a rebuild.
        /// </summary>
        public CostItemCell selectedRecord;

        private NormalShopPanel shopWindow;

        //物品页数据列表
        ObservableList<CostItemCell> items = null;

        /// <summary>
        /// Both subscriptions stay active until Dispose unsubscribes them.
        /// </summary>
        EventSubscription shopInfoSubscription;
        EventSubscription resourceChangeSubscription;

        static NormalShopViewModel()
        {
            ItemIndex = BindableProperty.Register("ItemIndex", typeof(int), typeof(NormalShopViewModel), new PropertyMetadata(-1, null));
            Items = BindableProperty.Register("Items", typeof(ObservableList<CostItemCell>), typeof(NormalShopViewModel), new PropertyMetadata(null));
            SelecteItem = BindableProperty.Register("SelecteItem", typeof(CostItemCell), typeof(NormalShopViewModel), new PropertyMetadata(null));
            EquipVisibility = BindableProperty.Register("EquipVisibility", typeof(GuiCore.Visibility), typeof(NormalShopViewModel), new PropertyMetadata(GuiCore.Visibility.Visible, null));
            OtherVisibility = BindableProperty.Register("OtherVisibility", typeof(GuiCore.Visibility), typeof(NormalShopViewModel), new PropertyMetadata(GuiCore.Visibility.Visible, null));
            CanBuy = BindableProperty.Register("CanBuy", typeof(GuiCore.Visibility), typeof(NormalShopViewModel), new PropertyMetadata(GuiCore.Visibility.Visible, null));
            CannotBuy = BindableProperty.Register("CannotBuy", typeof(GuiCore.Visibility), typeof(NormalShopViewModel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
            IsBuyBackNone = BindableProperty.Register("IsBuyBackNone", typeof(GuiCore.Visibility), typeof(NormalShopViewModel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
            ArmorAttribute = BindableProperty.Register("ArmorAttribute", typeof(ObservableList<StatLabel>), typeof(NormalShopViewModel), new PropertyMetadata(null));
            WeaponLimit = BindableProperty.Register("WeaponLimit", typeof(string), typeof(NormalShopViewModel), new PropertyMetadata("", null));
            WeaponName = BindableProperty.Register("WeaponName", typeof(string), typeof(NormalShopViewModel), new PropertyMetadata("", null));
            JobLimit = BindableProperty.Register("JobLimit", typeof(string), typeof(NormalShopViewModel), new PropertyMetadata("", null));
            LevelLimit = BindableProperty.Register("LevelLimit", typeof(string), typeof(NormalShopViewModel), new PropertyMetadata("", null));
            CurIcon = BindableProperty.Register("CurIcon", typeof(string), typeof(NormalShopViewModel), new PropertyMetadata("", null));
            CurQuality = BindableProperty.Register("CurQuality", typeof(int), typeof(NormalShopViewModel), new PropertyMetadata(0, null));
            isEqueipMent = BindableProperty.Register("isEqueipMent", typeof(GuiCore.Visibility), typeof(NormalShopViewModel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
            describe = BindableProperty.Register("describe", typeof(string), typeof(NormalShopViewModel), new PropertyMetadata("", null));
        }

        public NormalShopViewModel(NormalShopPanel window)
        {
            armorAttributes = new ObservableList<StatLabel>();
            items = new ObservableList<CostItemCell>();

            // ShopInfo events rebuild the list in OnShopListChanged, and ResourceChange events
            // refresh the equipment tab.
            shopInfoSubscription = EventBus.Subscribe(MessageKeys.ShopInfo);
            shopInfoSubscription.Handler = OnShopListChanged;

            resourceChangeSubscription = EventBus.Subscribe(MessageKeys.ResourceChange);
            resourceChangeSubscription.Handler = OnShopBuyBackLItChanged;

            shopWindow = window;
            SetValue(ArmorAttribute, armorAttributes);
            SetValue(Items, items);
            ShopEntry shopEntry = GameHelpers.FindShopItem(GameConstants2.ShopType.SHOP_NORMAL, shopPairId);
            shopId = shopEntry.id;
            // Opens on the equipment tab. If the shop has no equipment, RefreshTab switches to the
            // other tab, and if it has nothing at all, to buy-back.
            RefreshTab(true);

            if (items.Count > 0)
            {
                SetValue(SelecteItem, items[0]);
            }
        }

        private void OnShopBuyBackLItChanged(ArmyEvent message)
        {
            // Only the equipment tab is refreshed; the other tabs keep their list until switched.
            if(tabType == NormalShopPanel.TabType.Equip)
            {
                RefreshTab(true);
            }
        }

        public void Dispose()
        {
            shopInfoSubscription.Unsubscribe();
            resourceChangeSubscription.Unsubscribe();
        }
        public void HideBuyButton()
        {
            SetValue(IsBuyBackNone, GuiCore.Visibility.Hidden);
        }

        /// <summary>
        /// Builds cells from the end of the list, so stacks [A, B, C] become cells C at 0, B at 1
        /// and A at 2. When the player state returns an equipment slot for a stack's itemId, the
        /// slot's itemId is used instead. An empty list clears ItemIndex and shows the cannot-buy
        /// area.
        /// </summary>
        public void RebuildItems(List<ItemStack> list)
        {
            items.Clear();

            int index = 0;
            for (int i = list.Count - 1; i >= 0; i--)
            {
                CostItemCell entity;
                EquipSlot2 itemInfo = GameGlobals.GetInstance().GetLocalPlayerState().FindEquipmentByIndex(list[i].itemId);
                if (itemInfo != null)
                {
                    entity = new CostItemCell(itemInfo.itemId, list[i].GetCount(), index);
                }
                else
                {
                    entity = new CostItemCell(list[i].itemId, list[i].GetCount(), index);
                }
                items.Add(entity);
                ++index;
            }
            if(items.Count > 0)
            {
                SetValue(SelecteItem, items[0]);
            }
            else
            {
                SetValue(ItemIndex, -1);
                SetValue(CannotBuy, GuiCore.Visibility.Visible);
                SetValue(CanBuy, GuiCore.Visibility.Hidden);
            }
        }
        /// <summary>
        /// Resets buy visibility, then sorts the shop's price records by item kind. Only the
        /// requested kind becomes cells, but both flags record whether each kind exists. Records
        /// whose item lookup returns null are skipped.
        /// </summary>
        public void RefreshTab(bool _isEquipment)
        {
            SetValue(CannotBuy, GuiCore.Visibility.Hidden);
            SetValue(CanBuy, GuiCore.Visibility.Visible);
            items.Clear();

            List<Game.Items2.ItemRecord> _lStore = GetShopRecords();
            // An empty shop collapses both tabs and goes straight to buy-back, checking its radio
            // button.
            if(_lStore == null || _lStore.Count == 0)
            {
                SetValue(EquipVisibility, GuiCore.Visibility.Collapsed);
                SetValue(OtherVisibility, GuiCore.Visibility.Collapsed);
                SwitchTab(NormalShopPanel.TabType.BuyBack);
                shopWindow.BuyBackTab.Checked = true;
                return;
            }

            //判断是否有剩余的装备或物品可卖
            bool isHava = false;
            bool other = false;

            foreach (var item in _lStore)
            {
                var temItem = GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(item.itemId);
                if (temItem != null)
                {
                    if (temItem.Value.GetKind() == GameConstants2.ItemType.IT_Equipment)
                    {
                        if (_isEquipment)
                        {
                            // The matching tab's radio button is checked for each added item, so
                            // it ends checked whenever the list is non-empty.
                            shopWindow.EquipTab.Checked = true;
                            CostItemCell entity = new CostItemCell(item.itemId, item.GetValue1());
                            entity.LoadCostInfo();
                            items.Add(entity);
                        }
                        isHava = true;
                    }
                    else
                    {
                        if (!_isEquipment)
                        {
                            shopWindow.OtherTab.Checked = true;
                            CostItemCell entity = new CostItemCell(item.itemId, item.GetValue1());
                            entity.LoadCostInfo();
                            items.Add(entity);
                        }
                        other = true;
                    }
                }
            }
            // The other tab collapses whenever no non-equipment item exists, whichever tab was
            // requested.
            if (!other)
            {
                SetValue(OtherVisibility, GuiCore.Visibility.Collapsed);
            }

            if (!isHava)
            {
                // Without equipment this nested SwitchTab clears and refills items with other
                // items and sets tabType to Other. The selection step below then works on that
                // list.
                if (_isEquipment)
                {
                    SetValue(EquipVisibility, GuiCore.Visibility.Collapsed);
                    SwitchTab(NormalShopPanel.TabType.Other);
                }
            }

            if (items.Count > 0)
            {
                // A previous selection is restored by ItemId. If that item is absent from the new
                // list, SelecteItem keeps its old value.
                if(selectedRecord != null)
                {
                    foreach (var item in items)
                    {
                        if (item.ItemId == selectedRecord.ItemId)
                        {
                            SetValue(SelecteItem, item);
                            break;
                        }
                    }
                }
                else
                {
                    SetValue(SelecteItem, items[0]);
                }
            }
        }

        public void SwitchTab(NormalShopPanel.TabType _type)
        {
            tabType = _type;
            switch (tabType)
            {
                case NormalShopPanel.TabType.Equip:
                    RefreshTab(true);
                    break;
                case NormalShopPanel.TabType.Other:
                    RefreshTab(false);
                    break;
                case NormalShopPanel.TabType.BuyBack:
                    // Buy-back has no local data; the list arrives later through the ShopInfo
                    // handler.
                    RequestSender.GetInstance().SendPairRequestH(GameGlobals.GetInstance().GetNetManager().GetPlayerId(), global::GameConstants.GameConstants2.BuyBackAll);
                    break;
                default:
                    break;
            }
        }

        public void SetItemIndex(int _index)
        {
            SetValue(ItemIndex, _index);
        }

        /// <summary>
        /// Copies the values from the price table's entries for shopId into a new list.
        /// </summary>
        public List<Game.Items2.ItemRecord> GetShopRecords()
        {
            List<Game.Items2.ItemRecord> lStoreTem = new List<Game.Items2.ItemRecord>();
            List<ItemRef<Game.Items2.ItemRecord>> lStore = GameGlobals.GetInstance().GetDataManager().GetItemPriceTable().FindItemIsShowInBag(shopId);

            foreach (var item in lStore)
            {
                lStoreTem.Add(item.Value);
            }

            return lStoreTem;
        }

        protected override void OnPropertyChanged(BindableProperty prop, object oldValue, object newValue)
        {
            base.OnPropertyChanged(prop, oldValue, newValue);

            // Only non-null values update the selection, so clearing SelecteItem leaves the
            // details panel as it was.
            if (ReferenceEquals(prop, SelecteItem) && newValue != null)   //物品详细属性
            {
                selectedRecord = newValue as CostItemCell;
                currentItemId = selectedRecord.ItemId;
                RefreshSelectedItem();
            }
        }

        //穿着属性
        public void RefreshSelectedItem()
        {
            // A non-zero Stat13 is the id of an equipment table entry; zero means a plain item.
            int showEquipmentId = GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(currentItemId).Value.GetStat13();
            if (showEquipmentId != 0)
            {
                SetValue(isEqueipMent, GuiCore.Visibility.Visible);
                SetValue(describe, "");
                EquipmentTemplate equipmentCfgEntry = GameGlobals.GetInstance().GetDataManager().GetEquipmentTable().GetItem(showEquipmentId).Value;
                string Quality = GameGlobals.GetInstance().GetHudManager().GetWeaponText(equipmentCfgEntry.GetWeaponType(), (int)equipmentCfgEntry.GetEquipSlot());
                SetValue(CurIcon, GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(currentItemId).Value.icon);
                // An empty icon is replaced with the string "null", and CurQuality is only updated
                // when an icon exists.
                if (GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(currentItemId).Value.icon == "")
                {
                    SetValue(CurIcon, "null");
                }
                else
                {
                    SetValue(CurQuality, GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(currentItemId).Value.GetStat12());
                }
                SetValue(WeaponLimit, Quality);  //品质
                SetValue(WeaponName, ColorPalette.GetLevelColor(GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(currentItemId).Value.GetStat12()) + equipmentCfgEntry.Name);
                // Any Job value other than 999 is looked up in the job table; 999 uses the fixed
                // text in the else branch instead.
                if (equipmentCfgEntry.Job != 999)
                {
                    SetValue(JobLimit, LocaleHelper.FormatPlaceholders(GameGlobals.GetInstance().GetDataManager().GetLocalizer().Localize("zhuangbei-shihezhiye"), new string[] { "job", GameGlobals.GetInstance().GetDataManager().GetJobTable().GetItem(equipmentCfgEntry.Job).Value.GetJobName() }));
                }
                else
                {
                    SetValue(JobLimit, LocaleHelper.FormatPlaceholders(GameGlobals.GetInstance().GetDataManager().GetLocalizer().Localize("zhuangbei-shihezhiye"), new string[] { "job", "全职业" }));
                }
                SetValue(LevelLimit, LocaleHelper.FormatPlaceholders(GameGlobals.GetInstance().GetDataManager().GetLocalizer().Localize("zhuangbei-xuyaodengji"), new string[] { "level", equipmentCfgEntry.level.ToString() }));

                // The method returns after the equipment branch, so the stat list is only rebuilt
                // for equipment.
                UpdateEquipmentArmorAttribute(equipmentCfgEntry);

                return;
            }
            else
            {
                Game.Items3.ItemRecord itemConfig = GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(currentItemId).Value;

                SetValue(CurIcon, itemConfig.icon);
                SetValue(CurQuality, itemConfig.GetStat12());
                SetValue(WeaponName, ColorPalette.GetLevelColor(GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(currentItemId).Value.GetStat12()) + itemConfig.name);
                SetValue(isEqueipMent, GuiCore.Visibility.Hidden);
                SetValue(describe, itemConfig.des);

                // Plain items clear the three limit texts to null and show the item description
                // instead.
                SetValue(WeaponLimit, null);
                SetValue(LevelLimit, null);
                SetValue(JobLimit, null);
            }
        }
        /// <summary>
        /// Rebuilds the stat rows: a base header, then attr1 and attr2 only when their type is not
        /// NONE, and for weapons a trait header plus attr3. A suit header follows, with one gray
        /// row per suit entry in the group given by Stat1. Example: armour with only attr1 set and
        /// two suit entries gives five rows.
        /// </summary>
        private void UpdateEquipmentArmorAttribute(EquipmentTemplate equipmentCfgEntry)
        {
            armorAttributes.Clear();

            StatLabel it = new StatLabel(GameGlobals.GetInstance().GetDataManager().GetLocalizer().Localize("zhuangbei-jichushuxing"), "");
            armorAttributes.Add(it);

            if (equipmentCfgEntry.GetAttr1Type() != GameConstants2.AttrType.EXTATTR_NONE)
            {
                it = new StatLabel(GameGlobals.GetInstance().GetDataManager().GetLocalizer().Localize(equipmentCfgEntry.GetAttr1Type().ToString()), equipmentCfgEntry.attr1.ToString());
                armorAttributes.Add(it);
            }
            if (equipmentCfgEntry.GetAttr2Type() != GameConstants2.AttrType.EXTATTR_NONE)
            {
                it = new StatLabel(GameGlobals.GetInstance().GetDataManager().GetLocalizer().Localize(equipmentCfgEntry.GetAttr2Type().ToString()), equipmentCfgEntry.attr2.ToString());
                armorAttributes.Add(it);
            }
            if (equipmentCfgEntry.GetEquipSlot() == GameConstants2.EquipSlot.Weapon)
            {
                it = new StatLabel(GameGlobals.GetInstance().GetDataManager().GetLocalizer().Localize("zhuangbei-wuqitexing"), "");
                armorAttributes.Add(it);
                it = new StatLabel(GameGlobals.GetInstance().GetDataManager().GetLocalizer().Localize(equipmentCfgEntry.GetAttr3Type().ToString()), equipmentCfgEntry.GetAttr3Value().ToString());
                armorAttributes.Add(it);
            }
            //添加套装属性
            it = new StatLabel(GameGlobals.GetInstance().GetCurrentUserData().Localize("zhuangbei-taozhuangshuxing"), "");
            armorAttributes.Add(it);
            List<ItemRef<UnitConfig>> lStore = GameGlobals.GetInstance().GetDataManager().Suit().FindGroup(equipmentCfgEntry.GetStat1());
            foreach (var item in lStore)
            {
                // The template's number placeholder takes the suit entry's level, and the value
                // column uses the HUD text for that entry.
                string str2 = LocaleHelper.FormatPlaceholders(GameGlobals.GetInstance().GetDataManager().GetLocalizer().Translate("zhuangbei-taozhuangjianshu", false), new string[] { "number", item.Value.GetLevel().ToString() });
                it = new StatLabel(ColorPalette.GrayColor + str2, ColorPalette.GrayColor + GameGlobals.GetInstance().GetHudManager().GetExtAttrText(item.Value));
                armorAttributes.Add(it);
            }
        }

        /// <summary>
        /// 购买成功
        /// </summary>
        /// <param name="message"></param>
        private void OnShopListChanged(ArmyEvent message)
        {
            // Rebuilds the list from the returned stacks whichever tab is active, and shows
            // IsBuyBackNone when no stacks came back.
            BuyResultMessage res = message as BuyResultMessage;
            List<ItemStack> data = res.Data.Items;
            RebuildItems(data);
            if (data.Count > 0)
            {
                SetValue(IsBuyBackNone, GuiCore.Visibility.Hidden);
            }
            else
            {
                SetValue(IsBuyBackNone, GuiCore.Visibility.Visible);
            }
        }
    }
}
