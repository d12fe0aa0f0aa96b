/*
 * Builds one row of the auction list from a Purchase record. The constructor copies itemId, price
 * and the record itself, reads the item table for the coloured name, icon and quality, and reads
 * the count from the BuctionItem() table. It then sets the initial state of both buttons from
 * Cards.IsInWindow(). The ten bindable properties are registered once in the static constructor,
 * under the string names the bound markup uses and each with a default. After construction the
 * owning panel may call SetButtonsEnabled to switch BuyEnabled and the max marker, and it flips
 * the selected flag directly in ToggleSelection.
 */
using UnityEngine;
namespace AuctionModel
{
    public  class AuctionItemModel : global::Dependency.ViewModelBase
    {
        /// <summary>
        /// Registered as "icon" with the literal string "null" as its default, not a null
        /// reference.
        /// </summary>
        public static App.Bindings2.BindableProperty  IconPath; 
        public static App.Bindings2.BindableProperty  ItemNameText; 
        public static App.Bindings2.BindableProperty  PlayerName; 
        public static App.Bindings2.BindableProperty  MoneyText; 
        public static App.Bindings2.BindableProperty  NumText; 
        /// <summary>
        /// Registered as "BtnEnabled". SecondaryButtonEnabled below is the separate "BtnEnabled1".
        /// </summary>
        public static App.Bindings2.BindableProperty  BuyEnabled; 
        /// <summary>
        /// Stays Hidden until SetButtonsEnabled runs. It is then the inverse of the buy button's
        /// enabled state.
        /// </summary>
        public static App.Bindings2.BindableProperty  MaxVisibility; 
        public static App.Bindings2.BindableProperty  QualityValue; 
        public static App.Bindings2.BindableProperty  SecondaryButtonEnabled; 
        public static App.Bindings2.BindableProperty  ItemCountText; 
        public int itemId;
        public int price = 0; 
        /// <summary>
        /// Read and flipped by AuctionPanel.ToggleSelection. This class never sets it.
        /// </summary>
        public bool selected ; 
        /// <summary>
        /// Kept so the panel can compare Entry.uid with the main player's uid when deciding which
        /// lot's buttons to disable.
        /// </summary>
        public App.Purchases.Purchase  Entry;

        static AuctionItemModel()
        {
            // The first argument is the name markup binds to and often differs from the field
            // name, e.g. ItemNameText binds as "ItemName" and NumText as "num".
            IconPath = App.Bindings2.BindableProperty.Register("icon", typeof(string), typeof(AuctionItemModel), new global::App.Bindings.Sources.PropertyMetadata("null"));
            ItemNameText = App.Bindings2.BindableProperty.Register("ItemName", typeof(string), typeof(AuctionItemModel), new global::App.Bindings.Sources.PropertyMetadata(""));
            PlayerName = App.Bindings2.BindableProperty.Register("PlayerName", typeof(string), typeof(AuctionItemModel), new global::App.Bindings.Sources.PropertyMetadata(""));
            MoneyText = App.Bindings2.BindableProperty.Register("Money", typeof(string), typeof(AuctionItemModel), new global::App.Bindings.Sources.PropertyMetadata(""));
            NumText = App.Bindings2.BindableProperty.Register("num", typeof(string), typeof(AuctionItemModel), new global::App.Bindings.Sources.PropertyMetadata(""));
            BuyEnabled = App.Bindings2.BindableProperty.Register("BtnEnabled", typeof(bool), typeof(AuctionItemModel), new global::App.Bindings.Sources.PropertyMetadata(false));
            MaxVisibility = App.Bindings2.BindableProperty.Register("max", typeof(App2.GuiCore.Visibility), typeof(AuctionItemModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));
            QualityValue = App.Bindings2.BindableProperty.Register("Quality", typeof(int), typeof(AuctionItemModel), new global::App.Bindings.Sources.PropertyMetadata(1));
            SecondaryButtonEnabled = App.Bindings2.BindableProperty.Register("BtnEnabled1", typeof(bool), typeof(AuctionItemModel), new global::App.Bindings.Sources.PropertyMetadata(false));
            ItemCountText = App.Bindings2.BindableProperty.Register("ItemNum", typeof(string), typeof(AuctionItemModel), new global::App.Bindings.Sources.PropertyMetadata(""));
        }

        public AuctionItemModel( App.Purchases.Purchase   purchase) : base()
        {
        	// One table reference serves every lookup below; each lookup reads
        	// GetItem(itemId).Value again.
        	App.Tables.Lookup.LocalizedLookupTable table  = App.GameGlobals.GetInstance().GetDataManager().Item();
		Entry=purchase;
        	
        	itemId = purchase.itemId;
        	price = purchase.price;
        	// NumText holds the price, not a quantity. The count shown for the row comes from
        	// ItemCountText.
        	SetValue ( NumText , purchase.price .ToString ());
         	// The player name is prefixed with the colour code for the item's GetStat12 value, so
         	// the name and the item text share the item's level colour.
         	SetValue ( PlayerName , App.Text2.ColorPalette.GetLevelColor( table.GetItem( itemId ).Value.GetStat12()) + purchase .Name);//playername 
            	SetValue ( IconPath , table.GetItem( purchase . itemId ).Value.icon );//icon
         	SetValue ( ItemNameText , App.Text2.ColorPalette.GetLevelColor( table.GetItem( itemId ).Value.GetStat12()) + table.GetItem( purchase . itemId ).Value.name );//itemname
            
            	// Only a caption, the localized text followed by ":". The amount itself is in
            	// NumText.
            	SetValue ( MoneyText , App.GameGlobals.GetInstance().GetCurrentUserData().Localize("jingbao-dangqianjiage") + ":" );
            		SetValue ( QualityValue , table.GetItem(itemId).Value.GetStat12());
            		// ItemNum comes from the BuctionItem() table's GetValueTwo(), not from the purchase.
            		SetValue ( ItemCountText , App.GameGlobals.GetInstance().GetDataManager().BuctionItem().GetItem ( itemId ).Value.GetValueTwo ( ).ToString ());
      // The initial button state follows IsInWindow(). Refresh may override BuyEnabled afterwards through
      // SetButtonsEnabled.
      if ( App.GameGlobals.GetInstance().GetLocalPlayerState().Cards.IsInWindow()==true)
      {
       	SetValue ( BuyEnabled , true);
       	SetValue ( SecondaryButtonEnabled , true);
      	} else
      	{
       	SetValue ( BuyEnabled , false);   
       	SetValue ( SecondaryButtonEnabled , false); 
      	}
      	
        }
        /// <summary>
        /// Changes BuyEnabled only; SecondaryButtonEnabled keeps its constructor value. Passing
        /// false shows the max marker and passing true hides it.
        /// </summary>
        public void SetButtonsEnabled ( bool  enabled )
        {
        	SetValue ( BuyEnabled , enabled);   
	        if ( enabled == false )
	        {
	         	SetValue ( MaxVisibility , App2.GuiCore.Visibility .Visible); 
	        } else
	        {
                SetValue ( MaxVisibility , App2.GuiCore.Visibility .Hidden); 
	        }
        }
    }
}
