/*
 * View model that turns a stage reward id into bound icon, coloured name and quality colour key
 * values. Ids 100000–109999 are read from the head table, with quality from wisdom. Ids
 * 140000–169999 are read from the item table, with quality from stat 12. Any other id is treated
 * as a currency with quality 1. Only the first two cases set ItemSource and a name.
 */
using App;
using App.Bindings2;
using App.Text2;
using global::App.Bindings.Sources;
using Client.Utilities;
using global::Dependency;
using Game.Items3;
using Game.Stages;
using GameData;

namespace ItemBriefs
{
    public class ItemBrief : ViewModelBase
    {
        public static readonly BindableProperty ItemIcon;
        public static readonly BindableProperty ItemName;
        public static readonly BindableProperty Quality;
        public ItemRecord ItemConfig;
        public HeroData HeadConfig;
        public string ItemSource;
        public ItemBrief(StageData ele)
        {
            int id = ele.GetStars();
            int quality = 1;
			string imgName = "";
			string itemName = "";
            if (id >= 100000 && id < 110000)
            {
                HeadConfig = GameGlobals.GetInstance().GetDataManager().GetHeadTable().GetItem(id).Value;
                quality = HeadConfig.GetWisdom();
				imgName = HeadConfig.icon;
				ItemSource = ele.des;
				itemName = HeadConfig.name;
            }
            else if (id >= 140000 && id <= 169999)
            {
				ItemConfig = GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(id).Value;
				quality = ItemConfig.GetStat12();
				imgName = ItemConfig.icon;
				ItemSource = ele.des;
				itemName = ItemConfig.name;
            }else{
				quality = 1;
				// The name stays empty here, so ItemName holds only the colour prefix.
				imgName = GameHelpers.GetWalletIconKey((int)GameHelpers.ToWalletType(id));
			}
			
			SetPVal(ItemIcon, imgName);
			SetPVal(ItemName, ColorPalette.GetLevelColor(quality) + itemName);
			// The quality colour key comes from the local player's dungeon state.
			SetPVal(Quality, GameGlobals.GetInstance().GetLocalPlayerState().Dungeon.GetQualityColorKey(quality));
        }
        static ItemBrief()
        {
			// A static constructor runs before any instance constructor, so the properties exist
			// before SetPVal uses them.
			ItemIcon = BindableProperty.Register("ItemIcon", typeof(string), typeof(ItemBrief), new PropertyMetadata("null"));
			ItemName = BindableProperty.Register("ItemName", typeof(string), typeof(ItemBrief), new PropertyMetadata(""));
			Quality = BindableProperty.Register("Quality", typeof(string), typeof(ItemBrief), new PropertyMetadata("null"));
        }
    }
}
