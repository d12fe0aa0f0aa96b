/*
 * Builds one tavern list entry from an order message. The message's width is the id of a tavern
 * table item, which supplies the icon, the quality-colored name, the quality and the base
 * experience. The message's height marks whether the item is taken. The experience shown scales
 * with the main player's level. A null message leaves every property at its registered default.
 */
namespace PubModels
{
    using App;
    using App.Bindings2;
    using App.Messages.Size;
    using App.Text2;
    using global::App.Bindings.Sources;
    using global::Dependency;
    using GameData.Cards;
    using ItemWrappers;

    public class PubItemViewModel : ViewModelBase
    {
        #region 属性、字段
        /// <summary>
        /// Tavern item id taken from the message's width; PubViewModel sends it in a request when
        /// this entry is selected.
        /// </summary>
        public int itemId;
        public static BindableProperty ItemIconProperty;
        public static BindableProperty ItemNameProperty;
        public static BindableProperty ItemExpProperty;
        public static BindableProperty ItemEatenProperty;
        public static BindableProperty QualityProperty;
        public static BindableProperty TypeNameProperty;
        #endregion

        #region 构造
        public PubItemViewModel(SizeMessage foodOrderInfo)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            if (foodOrderInfo != null)
            {
                ItemRef<CardInfo> foodInfo = GameGlobals.GetInstance().GetDataManager().Tavern().GetItem(foodOrderInfo.GetWidth());
                // The level color prefix comes from GetExtra2, which also becomes Quality.
                string prefix = ColorPalette.GetLevelColor(foodInfo.Value.GetExtra2());
                this.SetValue(PubItemViewModel.ItemIconProperty, foodInfo.Value.icon);
                string str2 = GameGlobals.GetInstance().GetCurrentUserData().Localize("exp");
                this.SetValue(PubItemViewModel.TypeNameProperty, str2);
                this.SetValue(PubItemViewModel.ItemNameProperty, prefix + foodInfo.Value.name);
                // issueId holds the main player's Level, which feeds the experience formula below.
                int issueId = GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo().Level;
                // Shown experience is (Level * 40 + 160) * base exp, so Level 2 and base exp 10 give
                // 2400.
                string str3 = " : " + ColorPalette.CyanColor + ((((issueId * 40) + 160) * foodInfo.Value.exp));
                this.SetValue(PubItemViewModel.ItemExpProperty, str3);
                this.SetValue(PubItemViewModel.QualityProperty, foodInfo.Value.GetExtra2());
                this.itemId = foodOrderInfo.GetWidth();
                // Height 1 shows the "yishou" marker; any other height sets the text "null".
                // PubViewModel also makes height-1 entries unselectable.
                if (foodOrderInfo.GetHeight() == 1)
                {
                    this.SetValue(PubItemViewModel.ItemEatenProperty, "yishou");
                }
                else
                {
                    this.SetValue(PubItemViewModel.ItemEatenProperty, "null");
                }
            }
        }
        #endregion

        /// <summary>
        /// Icon, exp and eaten default to the text "null", not a null reference. Name and type name
        /// default to empty, and quality defaults to 0.
        /// </summary>
        static PubItemViewModel() // 类构造器
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            ItemIconProperty = BindableProperty.Register("ItemIcon", typeof(string), typeof(PubItemViewModel),
                new PropertyMetadata("null"));
            ItemNameProperty = BindableProperty.Register("ItemName", typeof(string), typeof(PubItemViewModel),
                new PropertyMetadata(""));
            ItemExpProperty = BindableProperty.Register("ItemExp", typeof(string), typeof(PubItemViewModel),
                new PropertyMetadata("null"));
            ItemEatenProperty = BindableProperty.Register("ItemBEat", typeof(string), typeof(PubItemViewModel),
                new PropertyMetadata("null"));
            QualityProperty = BindableProperty.Register("Quality", typeof(int), typeof(PubItemViewModel),
                new PropertyMetadata(0));
            TypeNameProperty = BindableProperty.Register("TypeName", typeof(string), typeof(PubItemViewModel),
                new PropertyMetadata(""));
        }
    }
}
