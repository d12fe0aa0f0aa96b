/*
 * View model for an item shown with a count. It picks the icon atlas, icon, "name x num" label and
 * quality colour key from the same id ranges as ItemBrief. Head ids use the "Head80" atlas and an
 * uncoloured name. Item ids use the "Item" atlas with a name coloured by quality. Other ids become
 * currencies with a prefixed icon key, a cyan label and quality 1. Example: num 5 ends the label
 * with the default colour and " x 5".
 */
using App;
using App.Bindings2;
using App.Text2;
using global::App.Bindings.Sources;
using Client.Utilities;
using global::Dependency;

namespace ItemTooltips
{
	public class ItemDisplay : ViewModelBase
	{
		public static readonly BindableProperty IconAtlars;
		public static readonly BindableProperty ItemIcon;
		public static readonly BindableProperty ItemName;
		public static BindableProperty Quality;
		public ItemDisplay(int equipId,int num){
			int quality = 0;
			string imgName ;
			string itemName;
			string iconAtlars ="";
			if (equipId>=100000&&equipId<110000) {
				// Each field re-reads the head table entry; the three lookups read the same row.
				imgName = GameGlobals.GetInstance().GetDataManager().GetHeadTable().GetItem(equipId).Value.icon;
				quality = GameGlobals.GetInstance().GetDataManager().GetHeadTable().GetItem(equipId).Value.GetWisdom();
				itemName = GameGlobals.GetInstance().GetDataManager().GetHeadTable().GetItem(equipId).Value.name +  ColorPalette.DefaultColor+" x "+num;
				iconAtlars = "Head80";
			}
			else if(equipId >= 140000 &&equipId <= 169999){
				iconAtlars = "Item";
				quality = GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(equipId).Value.GetStat12();
				imgName =  GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(equipId).Value.icon;
				itemName = ColorPalette.GetLevelColor(quality)+GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(equipId).Value.name+ ColorPalette.DefaultColor+" x "+num;
			}else{
				iconAtlars = "Item";
				quality = 1;
				imgName ="ICON-huobi-"+GameHelpers.GetWalletIconKey((int)GameHelpers.ToWalletType(equipId));
				itemName = ColorPalette.CyanColor+GameHelpers.GetWalletLabel((int)GameHelpers.ToWalletType(equipId), false) + ColorPalette.DefaultColor+" x "+num;
			}
			this.SetValue (IconAtlars,iconAtlars);
			this.SetValue (ItemIcon,imgName);
			this.SetValue (ItemName,itemName);
			// The quality colour key is taken from the local player's dungeon state.
			this.SetValue (Quality,GameGlobals.GetInstance().GetLocalPlayerState().Dungeon.GetQualityColorKey(quality));
		}

		/// <summary>
		/// Registered in the static constructor, which runs before the instance constructor sets
		/// the values.
		/// </summary>
		static ItemDisplay(){
			ItemIcon = BindableProperty.Register("ItemIcon", typeof(string), typeof(ItemDisplay), new PropertyMetadata("null"));
			ItemName = BindableProperty.Register("ItemName", typeof(string), typeof(ItemDisplay), new PropertyMetadata(""));
			Quality = BindableProperty.Register("Quality", typeof(string), typeof(ItemDisplay), new PropertyMetadata(""));
			IconAtlars = BindableProperty.Register("IconAtlars", typeof(string), typeof(ItemDisplay), new PropertyMetadata("null"));
		}

	}
}
