/*
 * Builds one bindable row of the army list from a PlayerStatusData record. The static constructor
 * registers five string properties for the view to bind, and the instance constructor fills them.
 * A member row gets a name, level, title and position, each with a palette colour prefix, plus a
 * gold-over-limit figure. A non-member row sets only the level slot, to a yellow localized text,
 * and leaves the other four at null.
 */
using App;
using App.Bindings2;
using App.Text2;
using global::App.Bindings.Sources;
using global::Dependency;
using PlayerStatus;
namespace ArmyListItems
{
    public class ArmyListItem:ViewModelBase
    {
        public static BindableProperty ItemArmyName;

        public static BindableProperty ItemArmyLv;

        public static BindableProperty ItemColonelName;

        public static BindableProperty ItemArmyRank;

        public static BindableProperty ItemArmyNum;

        /// <summary>
        /// Player id of the record; ArmyListViewModel copies it into its selected id when this row
        /// is selected.
        /// </summary>
        public int Id;

        /// <summary>
        /// Holds the record's GetGems value; ArmyListViewModel passes it to the UI manager and
        /// turns BtnEnabled1 off when it equals 1.
        /// </summary>
        public int Rank;

        /// <summary>
        /// True gives a fully filled row; selecting a row where this is false makes
        /// ArmyListViewModel request the next page.
        /// </summary>
        public bool IsMine;

        private string numberColor;

        public ArmyListItem(PlayerStatusData data, bool isMember, int index)
        {
            this.Id = data.GetPlayerId();
            this.Rank = data.GetGems();
            this.IsMine = isMember;
            if(this.IsMine)
            {
                this.SetValue(ArmyListItem.ItemArmyName, ColorPalette.DefaultColor + data.GetName());
                this.SetValue(ArmyListItem.ItemArmyLv, ColorPalette.DefaultColor + data.GetLevel());
                this.SetValue(ArmyListItem.ItemColonelName, ColorPalette.DefaultColor + data.GetTitle());
                this.SetValue(ArmyListItem.ItemArmyRank, ColorPalette.DefaultColor + index);
                // The figure is red when gold equals GetField3 of the ArmyLv table entry for this
                // level, and green otherwise; e.g. with a field value of 30 and gold of 30 the row
                // shows a red 30 followed by "/30" in the default colour.
                if(GameGlobals.GetInstance().GetDataManager().ArmyLv().GetItem(data.GetLevel()).Value.GetField3() == data.GetGold())
                {
                    this.numberColor = ColorPalette.RedColor;
                }
                else
                {
                    this.numberColor = ColorPalette.GreenColor;
                }
                // Looks up the same ArmyLv entry again to print the limit after the slash; the
                // colour chosen above covers only the gold number.
                this.SetValue(ArmyListItem.ItemArmyNum, this.numberColor + data.GetGold() + ColorPalette.DefaultColor + "/" + GameGlobals.GetInstance().GetDataManager().ArmyLv().GetItem(data.GetLevel()).Value.GetField3());
                return;
            }
            // Non-member rows show only this translated text, in the level column.
            this.SetValue(ArmyListItem.ItemArmyLv, ColorPalette.YellowColor + GameGlobals.GetInstance().GetCurrentUserData().Translate("juntuan-dianjixianshixiayiye", false));
        }

        static ArmyListItem()
        {
            ItemArmyName = BindableProperty.Register("ItemArmyName", typeof(string), typeof(ArmyListItem), new PropertyMetadata(null));
            ItemArmyLv = BindableProperty.Register("ItemArmyLv", typeof(string), typeof(ArmyListItem), new PropertyMetadata(null));
            ItemColonelName = BindableProperty.Register("ItemColonelName", typeof(string), typeof(ArmyListItem), new PropertyMetadata(null));
            ItemArmyRank = BindableProperty.Register("ItemArmyRank", typeof(string), typeof(ArmyListItem), new PropertyMetadata(null));
            ItemArmyNum = BindableProperty.Register("ItemArmyNum", typeof(string), typeof(ArmyListItem), new PropertyMetadata(null));
        }
    }
}
