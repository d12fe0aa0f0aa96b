/*
 * Holds the display state of one day card in the login reward list, built from a reward catalog
 * entry. ApplyState fills the bound properties from the entry. A claimed day gets the gray atlas,
 * gray text and a visible claimed marker; an unclaimed day gets the normal atlas, yellow day text
 * and a white name. The day label comes from seven localized keys chosen by the entry's number.
 * The count comes from one of three catalog numbers chosen by the main player's Job. The static
 * constructor registers the properties under the names the views bind to.
 */
namespace LoginRewardItems
{
    using App;
    using App.Bindings2;
    using App.Localization;
    using App.Text2;
    using global::App.Bindings.Sources;
    using global::Dependency;
    using Messages.Catalog;
    using UnityEngine;

    /// <summary>
    /// 登录奖励单日数据
    /// </summary>
    internal class LoginRewardDayItem : ViewModelBase
    {
        #region 属性、字段
        public static BindableProperty ItemAtlasProperty;
        public static BindableProperty DayProperty;
        public static BindableProperty NameProperty;
        public static BindableProperty IconProperty;
        public static BindableProperty CountProperty;
        public static BindableProperty BackgroundProperty;
        public static BindableProperty YiLingQuVisibilityProperty;
        /// <summary>
        /// Entry description, used by LoginRewardPage as the tooltip text when this card is
        /// clicked.
        /// </summary>
        public string ItemTitle;
        public CatalogEntry rewardItem;
        #endregion

        #region 构造
        /// <summary>
        /// 构造
        /// </summary>
        public LoginRewardDayItem(CatalogEntry entry)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.rewardItem = entry;
            // The description is read once here, so ItemTitle keeps that string for the life of
            // the card.
            this.ItemTitle = this.rewardItem.GetDescription();
        }
        #endregion

        #region 方法
        /// <summary>
        /// The constructor sets no bound values, so a card shows only registered defaults until
        /// this runs. Claimed picks "Item_gray", gray day and name text and shows the YiLingQu
        /// marker. Unclaimed picks "Item", yellow day text and a white name, and hides the marker.
        /// Colors are prefixed onto the text, for example GrayColor followed by the day label.
        /// </summary>
        public void ApplyState(bool claimed)
        {
            string dayText = null;
            string nameText = null;
            if (claimed)
            {
                this.SetValue(LoginRewardDayItem.ItemAtlasProperty, "Item_gray");
                dayText = ColorPalette.GrayColor + this.GetDayText();
                nameText = ColorPalette.GrayColor + this.rewardItem.name;
                this.SetValue(LoginRewardDayItem.YiLingQuVisibilityProperty, App2.GuiCore.Visibility.Visible);
            }
            else
            {
                this.SetValue(LoginRewardDayItem.ItemAtlasProperty, "Item");
                dayText = ColorPalette.YellowColor + this.GetDayText();
                nameText = ColorPalette.WhiteColor + this.rewardItem.name;
                this.SetValue(LoginRewardDayItem.YiLingQuVisibilityProperty, App2.GuiCore.Visibility.Hidden);
            }

            // The count does not depend on the claimed state; it is computed the same way in both
            // branches.
            string countText = string.Empty;
            countText = this.GetCountText();
            this.SetValue(LoginRewardDayItem.DayProperty, dayText);
            // The icon is the entry's icon string in both states; between claimed and unclaimed
            // only the atlas and the text colors differ.
            this.SetValue(LoginRewardDayItem.IconProperty, this.rewardItem.icon);
            this.SetValue(LoginRewardDayItem.CountProperty, countText);
            this.SetValue(LoginRewardDayItem.NameProperty, nameText);
        }

        /// <summary>
        /// Which catalog number is shown depends on the player's Job (1 rank, 2 limit, 3
        /// tier); any other value or a zero result shows no count.
        /// </summary>
        private string GetCountText()
        {
            int num = 0;
            // Job is read on every call, so cards rebuilt after a Job change show the other
            // catalog number.
            int rankType = GameGlobals.GetMainPlayer().GetActorInfo().Job;
            int num2 = rankType;
            switch (num2)
            {
                case 1:
                    num = this.rewardItem.GetRank();
                    break;

                case 2:
                    num = this.rewardItem.GetLimit();
                    break;

                case 3:
                    num = this.rewardItem.GetTier();
                    break;
            }

            if (num == 0)
            {
                return "";
            }

            return num.ToString();
        }

        /// <summary>
        /// Sets the card frame sprite name; LoginRewardViewModel passes a gray, a highlighted or a
        /// plain name depending on the day's position.
        /// </summary>
        public void SetCardBackground(string bgStr)
        {
            this.SetValue(LoginRewardDayItem.BackgroundProperty, bgStr);
        }

        /// <summary>
        /// Numbers 1 to 7 map to the keys denglujiangli-tianshu1 through denglujiangli-tianshu7.
        /// Any other number, such as 0 or 8, yields a single space rather than null, so
        /// ApplyState's color prefix still has text after it.
        /// </summary>
        private string GetDayText()
        {
            string str = null;
            TextLocalizer texts = GameGlobals.GetInstance().GetDataManager().MultiLanguage();
            switch (this.rewardItem.number)
            {
                case 1:
                    str = texts.Translate("denglujiangli-tianshu1", false);
                    break;

                case 2:
                    str = texts.Translate("denglujiangli-tianshu2", false);
                    break;

                case 3:
                    str = texts.Translate("denglujiangli-tianshu3", false);
                    break;

                case 4:
                    str = texts.Translate("denglujiangli-tianshu4", false);
                    break;

                case 5:
                    str = texts.Translate("denglujiangli-tianshu5", false);
                    break;

                case 6:
                    str = texts.Translate("denglujiangli-tianshu6", false);
                    break;

                case 7:
                    str = texts.Translate("denglujiangli-tianshu7", false);
                    break;

                default:
                    str = " ";
                    break;
            }

            return str;
        }
        #endregion

        /// <summary>
        /// Registers each property once per type. DayProperty, NameProperty, IconProperty and
        /// CountProperty bind as LoginRewardDay, LoginRewardName, LoginRewardIcon and
        /// LoginRewardCount, and BackgroundProperty binds as IconBackGround. The claimed marker
        /// defaults to Hidden.
        /// </summary>
        static LoginRewardDayItem() // 类构造器
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            ItemAtlasProperty = BindableProperty.Register("ItemAtlas", typeof(string), typeof(LoginRewardDayItem), new PropertyMetadata(null));
            DayProperty = BindableProperty.Register("LoginRewardDay", typeof(string), typeof(LoginRewardDayItem), new PropertyMetadata(null));
            NameProperty = BindableProperty.Register("LoginRewardName", typeof(string), typeof(LoginRewardDayItem), new PropertyMetadata(null));
            IconProperty = BindableProperty.Register("LoginRewardIcon", typeof(string), typeof(LoginRewardDayItem), new PropertyMetadata(null));
            CountProperty = BindableProperty.Register("LoginRewardCount", typeof(string), typeof(LoginRewardDayItem), new PropertyMetadata(null));
            BackgroundProperty = BindableProperty.Register("IconBackGround", typeof(string), typeof(LoginRewardDayItem), new PropertyMetadata(null));
            YiLingQuVisibilityProperty = BindableProperty.Register("ShowYiLingQu", typeof(App2.GuiCore.Visibility), 
                typeof(LoginRewardDayItem), new PropertyMetadata(App2.GuiCore.Visibility.Hidden, null));
        }
    }
}
