using App;
using App.Bindings2;
using App.Text2;
using global::App.Bindings.Sources;
using global::Dependency;
using PlayerStatus;
namespace ArmyListItems
{
    /// <summary>
    /// One row in the guild list; a non-member row only fills the level cell with the next-page
    /// prompt.
    /// </summary>
    public class ArmyListItem:ViewModelBase
    {
        public static BindableProperty ItemArmyName;

        public static BindableProperty ItemArmyLv;

        public static BindableProperty ItemColonelName;

        public static BindableProperty ItemArmyRank;

        public static BindableProperty ItemArmyNum;

        public int Id;

        public int Rank;

        public bool IsMine;

        private string numberColor;

        /// <summary>
        /// index is the 1-based display rank given by the list view model.
        /// </summary>
        public ArmyListItem(PlayerStatusData data, bool isMember, int index)
        {
            this.Id = data.GetPlayerId();
            this.Rank = data.GetGems();
            this.IsMine = isMember;
            if(this.IsMine)
            {
                this.geb(ArmyListItem.ItemArmyName, ColorPalette.DefaultColor + data.GetName());
                this.geb(ArmyListItem.ItemArmyLv, ColorPalette.DefaultColor + data.GetLevel());
                this.geb(ArmyListItem.ItemColonelName, ColorPalette.DefaultColor + data.GetTitle());
                this.geb(ArmyListItem.ItemArmyRank, ColorPalette.DefaultColor + index);
                // The count is drawn red when it equals the limit from the level table, otherwise
                // green.
                if(GameGlobals.abht().GetDataManager().vka().GetItem(data.GetLevel()).urv.aech() == data.GetGold())
                {
                    this.numberColor = ColorPalette.RedColor;
                }
                else
                {
                    this.numberColor = ColorPalette.GreenColor;
                }
                // Shows "count/limit", for example 30/30 in red when full or 12/30 in green when
                // not.
                this.geb(ArmyListItem.ItemArmyNum, this.numberColor + data.GetGold() + ColorPalette.DefaultColor + "/" + GameGlobals.abht().GetDataManager().vka().GetItem(data.GetLevel()).urv.aech());
                return;
            }
            this.geb(ArmyListItem.ItemArmyLv, ColorPalette.YellowColor + GameGlobals.abht().GetCurrentUserData().Translate("juntuan-dianjixianshixiayiye", false));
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
