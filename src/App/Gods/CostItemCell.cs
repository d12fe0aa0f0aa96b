/*
 * Serves as the bindable view model for one cost cell, coloring prices green or red against the
 * local player's wallet or bag. The static constructor registers every BindableProperty with its
 * default value. The instance methods then fill those properties from the item table and from a
 * shop cost record. The (id, level) constructor only stores the lookup keys, so LoadCostInfo or
 * RefreshMaterials must run to fetch the record into CostInfo. The (id, num, tier) constructor
 * fills the name, icon and money text at once through RefreshFromItem. RefreshCost, BuildCostText
 * and GetSelectElementColor all read CostInfo and expect it to be non-null.
 */
using App;
using App.Bindings2;
using App.Text2;
using global::App.Bindings.Sources;
using Client.Utilities;
using global::Dependency;
using Game.Items2;
using ItemWrappers;
using x;
using x.Game;

namespace App.Gods
{
    /// <summary>
    /// 单个物品的DataModel
    /// </summary>
    public class CostItemCell : ViewModelBase
    {
        /// <summary>
        /// Bindable keys shared by all cells; each instance stores its own values through SetValue.
        /// </summary>
        public static readonly BindableProperty ItemIcon;
        public static readonly BindableProperty Quality;
        public static readonly BindableProperty ItemName;
        public static readonly BindableProperty MoneyCount1;
        public static readonly BindableProperty CostTypeIcon;
        public static readonly BindableProperty ItemCount;
        public static readonly BindableProperty MaterialType1;
        public static readonly BindableProperty MaterialCount1;
        public static readonly BindableProperty MaterialType2;
        public static readonly BindableProperty MaterialCount2;
        public static BindableProperty IsSeeCostType1;
        public static BindableProperty IsSeeCostType2;
        public static BindableProperty Checked;

        /// <summary>
        /// Key for both the item-table lookup and the shop lookup, which also uses Level.
        /// </summary>
        public int ItemId;
        /// <summary>
        /// Shop cost record: GetValue3/GetValue4 give the first cost type and amount, and
        /// GetValue5/GetValue6 give the second, where a type of 0 means that cost is absent.
        /// </summary>
        public ItemRecord CostInfo;
        public int Quantity;
        public int Tier;
        public string DisplayName;
        public int Level;
        /// <summary>
        /// Per-unit money price taken from the item's GetStat8 in RefreshFromItem.
        /// </summary>
        public int UnitCost;

        static CostItemCell()
        {
            // Defaults: strings are empty, Quality is 1, MaterialCount2 is an int 0, both
            // visibilities are Visible and Checked is false.
            ItemIcon = BindableProperty.Register("ItemIcon", typeof(string), typeof(CostItemCell), new PropertyMetadata("", null));
            Quality = BindableProperty.Register("Quality", typeof(int), typeof(CostItemCell), new PropertyMetadata(1, null));
            ItemName = BindableProperty.Register("ItemName", typeof(string), typeof(CostItemCell), new PropertyMetadata("", null));
            MoneyCount1 = BindableProperty.Register("MoneyCount1", typeof(string), typeof(CostItemCell), new PropertyMetadata("", null));
            CostTypeIcon = BindableProperty.Register("CostTypeIcon", typeof(string), typeof(CostItemCell), new PropertyMetadata("", null));
            ItemCount = BindableProperty.Register("ItemCount", typeof(string), typeof(CostItemCell), new PropertyMetadata("", null));
            MaterialType1 = BindableProperty.Register("MaterialType1", typeof(string), typeof(CostItemCell), new PropertyMetadata("", null));
            MaterialCount1 = BindableProperty.Register("MaterialCount1", typeof(string), typeof(CostItemCell), new PropertyMetadata("", null));
            MaterialType2 = BindableProperty.Register("MaterialType2", typeof(string), typeof(CostItemCell), new PropertyMetadata("", null));
            MaterialCount2 = BindableProperty.Register("MaterialCount2", typeof(int), typeof(CostItemCell), new PropertyMetadata(0, null));
            IsSeeCostType1 = BindableProperty.Register("IsSeeCostType1", typeof(GuiCore.Visibility), typeof(CostItemCell), new PropertyMetadata(GuiCore.Visibility.Visible, null));
            IsSeeCostType2 = BindableProperty.Register("IsSeeCostType2", typeof(GuiCore.Visibility), typeof(CostItemCell), new PropertyMetadata(GuiCore.Visibility.Visible, null));
            Checked = BindableProperty.Register("Checked", typeof(bool), typeof(CostItemCell), new PropertyMetadata(false, null));
        }

        public CostItemCell(int id, int level)
        {
            ItemId = id;
            Level = level;
        }

        public void LoadCostInfo()
        {
            // RefreshCost runs only when a record is found; otherwise the bindings keep their
            // defaults.
            CostInfo = GameGlobals.GetInstance().GetDataManager().CommonShop().FindItem(ItemId, Level);
            if (CostInfo != null)
            {
                RefreshCost();
            }
        }

        public void SetUnchecked()
        {
            SetValue(Checked, false);
        }

        public void SetChecked()
        {
            SetValue(Checked, true);
        }

        public CostItemCell(int id, int num, int tier)
        {
            ItemId = id;
            Quantity = num;
            Tier = tier;
            RefreshFromItem();
        }

        public void RefreshFromItem()
        {
            ItemRef<Game.Items3.ItemRecord> item = GameGlobals.GetInstance().GetDataManager().Item().GetItem(ItemId);
            if (item != null)
            {
                // The name is the level-color prefix, then the name, then "x" and the quantity;
                // for example a quantity of 3 ends the text with "x3".
                DisplayName = ColorPalette.GetLevelColor(item.Value.GetStat12()) + item.Value.name + "x" + Quantity;
                SetValue(ItemName, DisplayName);
                SetValue(ItemIcon, item.Value.icon);
                SetValue(Quality, item.Value.GetStat12());
                UnitCost = item.Value.GetStat8();

                string color = "";
                // The comparison is strict: with a unit cost of 100, a quantity of 3 and a balance
                // of exactly 300 the text is red, while 301 makes it green.
                if (UnitCost * Quantity < GameGlobals.GetInstance().GetLocalPlayerState().GetWalletBalance(WalletType.MONEY))
                {
                    color += ColorPalette.GreenColor;
                }
                else
                {
                    color += ColorPalette.RedColor;
                }
                // Builds "<wallet text>x{0}" with {0} filled by the color plus the total, for
                // example color + "300".
                SetValue(MoneyCount1,
                    string.Format(GameHelpers.GetWalletText(WalletType.MONEY, true) + "x{0}",
                    color + (item.Value.GetStat8() * Quantity)));
                SetValue(CostTypeIcon, GameHelpers.GetWalletIconName(WalletType.MONEY));
            }
        }

        public void SetQuantity(int count)
        {
            Quantity = count;
            string color = ColorPalette.DefaultColor;
            // A count of 0 is shown in red, and any other count uses the default color.
            if (count == 0)
            {
                color = ColorPalette.RedColor;
            }
            SetValue(ItemCount, color + Quantity.ToString());
        }

        public void RefreshCost()
        {
            ItemRef<Game.Items3.ItemRecord> item = GameGlobals.GetInstance().GetDataManager().Item().GetItem(ItemId);
            // If the item is missing, the name, icon and quality keep their previous values, but
            // the cost text below is still set.
            if (item != null)
            {
                // 物品ICON
                DisplayName = ColorPalette.GetLevelColor(item.Value.GetStat12()) + item.Value.name;
                SetValue(ItemName, DisplayName);
                SetValue(ItemIcon, item.Value.icon);
                SetValue(Quality, item.Value.GetStat12());
            }
            
            // A zero primary amount skips the money text and icon, leaving whatever was bound
            // before.
            if (CostInfo.GetValue4() != 0)
            {
                SetValue(MoneyCount1, string.Format(GameHelpers.GetWalletText((WalletType)CostInfo.GetValue3(), true) + "x{0}",
                 BuildCostText() + CostInfo.GetValue4()));
                SetValue(CostTypeIcon, GameHelpers.GetWalletIconName((WalletType)CostInfo.GetValue3()));
            }
        }

        /// <summary>
        /// Returns only a color prefix. The result is green when every required balance meets its
        /// amount (&gt;=), and red otherwise. For example, a cost of 100 of the first type and 20
        /// of the second, against balances of 100 and 19, is red.
        /// </summary>
        public string BuildCostText()
        {
            string color = "";
            WalletType walletType1;
            WalletType walletType2;
            int itemCount1;
            int itemCount2;
            walletType1 = GameHelpers.ToWalletType(CostInfo.GetValue3());
            // Converted even when GetValue5 is 0, but it is read only in the two-cost branch.
            walletType2 = GameHelpers.ToWalletType(CostInfo.GetValue5());
            if (CostInfo.GetValue5() == 0)
            {
                itemCount1 = GameGlobals.GetInstance().GetLocalPlayerState().GetWalletBalance(walletType1);
                if (itemCount1 >= CostInfo.GetValue4())
                {
                    color += ColorPalette.GreenColor;
                }
                else
                {
                    color += ColorPalette.RedColor;
                }
            }
            else
            {
                itemCount1 = GameGlobals.GetInstance().GetLocalPlayerState().GetWalletBalance(walletType1);
                itemCount2 = GameGlobals.GetInstance().GetLocalPlayerState().GetWalletBalance(walletType2);
                if (itemCount2 >= CostInfo.GetValue6() && itemCount1 >= CostInfo.GetValue4())
                {
                    color += ColorPalette.GreenColor;
                }
                else
                {
                    color += ColorPalette.RedColor;
                }
            }
            return color;
        }

        public void RefreshMaterials()
        {
            // Reloads CostInfo on each call. When a record is found, the item lookup is
            // dereferenced without a null check.
            CostInfo = GameGlobals.GetInstance().GetDataManager().CommonShop().FindItem(ItemId, Level);
            ItemRef<Game.Items3.ItemRecord> item = GameGlobals.GetInstance().GetDataManager().Item().GetItem(ItemId);
            if (CostInfo != null)
            {
                DisplayName = ColorPalette.GetLevelColor(item.Value.GetStat12()) + item.Value.name;
                SetValue(ItemName, ColorPalette.GetLevelColor(item.Value.GetStat12()) + DisplayName);
                SetValue(ItemIcon, item.Value.icon);
                SetValue(Quality, item.Value.GetStat12());

                // The first material row shows only when a first cost type exists; its count is
                // colored by GetSelectElementColor.
                if (CostInfo.GetValue3() != 0)
                {
                    SetValue(IsSeeCostType1, GuiCore.Visibility.Visible);
                    GameHelpers.GetRewardName(ItemId);
                    SetValue(MaterialType1, GameHelpers.GetRewardName(CostInfo.GetValue3()));

                    string color = GetSelectElementColor(CostInfo.GetValue3());
                    SetValue(MaterialCount1, color + CostInfo.GetValue4());
                }
                else
                {
                    SetValue(IsSeeCostType1, GuiCore.Visibility.Hidden);
                }

                if (CostInfo.GetValue5() != 0)
                {
                    SetValue(IsSeeCostType2, GuiCore.Visibility.Visible);
                    SetValue(MaterialType2, GameHelpers.GetRewardName(CostInfo.GetValue5()));
                    // The second count is bound as a bare int with no color prefix, matching
                    // MaterialCount2's int type.
                    SetValue(MaterialCount2, CostInfo.GetValue6());
                }
                else
                {
                    SetValue(IsSeeCostType2, GuiCore.Visibility.Hidden);
                }
            }
        }

        /// <summary>
        /// Partner ids are counted from the bag and any other type from the wallet. The count is
        /// always compared with the first cost amount, GetValue4, whatever type is passed in.
        /// </summary>
        private string GetSelectElementColor(int type)
        {
            int itemCount1 = 0;
            if (GameHelpers.IsPartnerId(type))
            {
                itemCount1 = GameGlobals.GetInstance().GetLocalPlayerState().GetBagCount(type);
            }
            else
            {
                itemCount1 = GameGlobals.GetInstance().GetLocalPlayerState().GetWalletBalance(
                    (WalletType)type);
            }
            string color = "";
            if (itemCount1 >= CostInfo.GetValue4())
            {
                color += ColorPalette.GreenColor;
            }
            else
            {
                color += ColorPalette.RedColor;
            }
            return color;
        }
    }
}
