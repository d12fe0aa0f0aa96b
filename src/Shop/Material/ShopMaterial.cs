/*
 * Bindable cell for one secret-shop item. The constructor records the item id and count, and Load
 * fills every display property from the item table and the secret-shop cost table. Load works out
 * which one or two currencies the item costs and its price, and colours the price by whether the
 * player holds enough of the first set currency. It switches between the buy and bought states by
 * count. The shop view model and screen read the public fields it sets to build the purchase
 * prompt and the request.
 */
using App;
using App.Bindings2;
using App.DataTables;
using App.Localization;
using App.Text2;
using Client.Utilities;
using Game.Items3;
using ItemWrappers;
using Messages.Inventory;
using global::App.Bindings.Sources;
using global::Dependency;

namespace Shop.Material
{
    internal class ShopMaterial : ViewModelBase
    {
        public static BindableProperty Icon;
        public static BindableProperty MaterialName;
        public static BindableProperty TotalCount;
        public static BindableProperty TotalPrice;
        public static BindableProperty BuyedWord;
        public static BindableProperty Quality;
        public static BindableProperty IsBuyed;
        public static BindableProperty IsBuy;
        public static BindableProperty MoneyIcon;

        public int ItemId;
        /// <summary>
        /// The count passed in; zero marks the item as bought and not buyable.
        /// </summary>
        public int OwnedCount;
        public int Price;
        public string ItemName;
        public string IconPath;
        /// <summary>
        /// True only when the count is nonzero.
        /// </summary>
        public bool CanBuy;
        public int ItemType;
        /// <summary>
        /// A wallet id stays 0 when the cost row does not use that slot.
        /// </summary>
        public int PrimaryWallet;
        public int SecondaryWallet;

        public ShopMaterial(int itemId, int count)
        {
            ItemId = itemId;
            OwnedCount = count;
            Load(itemId);
        }

        private void Load(int itemId)
        {
            DataTable<ItemRecord> itemTable = GameGlobals.GetInstance().GetDataManager().Item();
            ItemRef<ItemRecord> item = itemTable.GetItem(itemId);
            DataTable<ItemData> costTable = GameGlobals.GetInstance().GetDataManager().SecretShop();
            ItemRef<ItemData> cost = costTable.GetItem(itemId);
            ItemName = item.Value.name;
            IconPath = item.Value.icon;
            ItemType = cost.Value.type;
            // The fifth and seventh values are wallet ids, paired with the sixth and eighth as
            // amounts. With both set, Price is the sum, for example 100 + 20 = 120. With one set,
            // Price is that amount alone. With neither, both wallets and Price stay 0.
            if (cost.Value.GetFifthValue() != 0 && cost.Value.GetSeventhValue() != 0)
            {
                PrimaryWallet = cost.Value.GetFifthValue();
                SecondaryWallet = cost.Value.GetSeventhValue();
                Price = cost.Value.GetSixthValue() + cost.Value.GetEighthValue();
            }
            else if (cost.Value.GetFifthValue() != 0 && cost.Value.GetSeventhValue() == 0)
            {
                PrimaryWallet = cost.Value.GetFifthValue();
                Price = cost.Value.GetSixthValue();
            }
            else if (cost.Value.GetFifthValue() == 0 && cost.Value.GetSeventhValue() != 0)
            {
                SecondaryWallet = cost.Value.GetSeventhValue();
                Price = cost.Value.GetEighthValue();
            }
            // Quality holds the raw GetStat12 value, which also picks the colour prefix of the
            // name.
            SetValue(Quality, item.Value.GetStat12());
            SetValue(Icon, IconPath);
            SetValue(MaterialName, ColorPalette.GetLevelColor(item.Value.GetStat12()) + ItemName);
            SetValue(TotalCount, OwnedCount);
            // Affordability is checked against one currency only, the first when it is set, even
            // when Price includes the second.
            x.Game.WalletType walletType = GameHelpers.ToWalletType(cost.Value.GetFifthValue() != 0 ? cost.Value.GetFifthValue() : cost.Value.GetSeventhValue());
            int ownedMoney = GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.GetWalletBalance(walletType);
            string moneyIcon = GameHelpers.GetWalletIconName(walletType);
            // A price of 120 shows red against a balance of 100 and green against a balance of
            // 120.
            if (ownedMoney < Price)
            {
                SetValue(TotalPrice, ColorPalette.RedColor + Price);
            }
            else
            {
                SetValue(TotalPrice, ColorPalette.GreenColor + Price);
            }
            SetValue(MoneyIcon, moneyIcon);
            // A zero count shows the bought label in red and hides the buy control; any other
            // count shows the buy control.
            if (OwnedCount == 0)
            {
                SetValue(IsBuy, GuiCore.Visibility.Hidden);
                SetValue(IsBuyed, GuiCore.Visibility.Visible);
                TextLocalizer localizer = GameGlobals.GetInstance().GetDataManager().MultiLanguage();
                string word = ColorPalette.RedColor + localizer.Translate("shangdian-yigoumai", false);
                CanBuy = false;
                SetValue(BuyedWord, word);
                return;
            }
            SetValue(IsBuy, GuiCore.Visibility.Visible);
            SetValue(IsBuyed, GuiCore.Visibility.Hidden);
            CanBuy = true;
        }

        /// <summary>
        /// Quality defaults to 1, IsBuy to Visible and IsBuyed to Hidden, which is the buyable
        /// state.
        /// </summary>
        static ShopMaterial()
        {
            Icon = BindableProperty.Register("Icon", typeof(string), typeof(ShopMaterial), new PropertyMetadata(null));
            MaterialName = BindableProperty.Register("MaterialName", typeof(string), typeof(ShopMaterial), new PropertyMetadata(null));
            TotalCount = BindableProperty.Register("TotalCount", typeof(int), typeof(ShopMaterial), new PropertyMetadata(null));
            TotalPrice = BindableProperty.Register("TotalPrice", typeof(string), typeof(ShopMaterial), new PropertyMetadata(null));
            BuyedWord = BindableProperty.Register("BuyedWord", typeof(string), typeof(ShopMaterial), new PropertyMetadata(null));
            Quality = BindableProperty.Register("Quality", typeof(int), typeof(ShopMaterial), new PropertyMetadata(1));
            IsBuyed = BindableProperty.Register("IsBuyed", typeof(GuiCore.Visibility), typeof(ShopMaterial), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
            IsBuy = BindableProperty.Register("IsBuy", typeof(GuiCore.Visibility), typeof(ShopMaterial), new PropertyMetadata(GuiCore.Visibility.Visible, null));
            MoneyIcon = BindableProperty.Register("MoneyIcon", typeof(string), typeof(ShopMaterial), new PropertyMetadata(null));
        }
    }
}
