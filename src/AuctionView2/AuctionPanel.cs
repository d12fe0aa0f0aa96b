/*
 * Drives the auction window. On construction it sends a request and subscribes to AuctionInfo, and
 * each such message runs Refresh, which rebuilds the row models from the local player's schedule
 * items. Refresh then switches between two layouts on Cards.IsInWindow(). Outside the window it
 * selects the first row and shows the time until the next window. Inside it shows the buy panel,
 * makes rows unselectable, enables or disables each row's buttons by comparing its uid with the
 * main player's, and starts a ten-second coroutine that resends the request when it runs out.
 * Setting SelectedItem or calling ToggleSelection fills the detail fields through
 * UpdateItemDisplay.
 */
using UnityEngine;
using System;
using System.Collections;
namespace AuctionView2
{
    public class AuctionPanel : global::Dependency.ViewModelBase, IDisposable
    {
        public static App.Bindings2.BindableProperty  AuctionItems; 
        public static readonly App.Bindings2.BindableProperty  SelectedItem ; 
        public static readonly App.Bindings2.BindableProperty  TimeText ; 
        public static App.Bindings2.BindableProperty  BuyVisibility; 
        public static App.Bindings2.BindableProperty  GoodsVisibility; 
        public static App.Bindings2.BindableProperty  ItemPriceText; 
        public static App.Bindings2.BindableProperty  ItemNameText; 
        public static App.Bindings2.BindableProperty  ItemIcon; 
        public static App.Bindings2.BindableProperty  ItemDescription; 
        public static App.Bindings2.BindableProperty  ItemMaxCountText; 
        public static App.Bindings2.BindableProperty  ItemHonorText; 
        public static App.Bindings2.BindableProperty  Cost10Text; 
        public static App.Bindings2.BindableProperty  Cost100Text; 
        public static App.Bindings2.BindableProperty  Cost500Text; 
        public static App.Bindings2.BindableProperty  NextTimeText; 
        public static App.Bindings2.BindableProperty  NoteText; 
        public static App.Bindings2.BindableProperty  HeightValue; 
        public static App.Bindings2.BindableProperty  DoubleVisibility; 
        public static App.Bindings2.BindableProperty  QualityValue; 

        /// <summary>
        /// A single list kept for the panel's lifetime. Refresh clears and refills it, and the same
        /// reference is set on AuctionItems each time.
        /// </summary>
        private App.Collections.ObservableList<AuctionModel.AuctionItemModel> auctionItems;
        private App.Events.Groups.SubscriptionGroup subscriptions;
        /// <summary>
        /// Seconds read from Cards. They are shown as whole minutes by integer division, e.g. 179
        /// gives 2.
        /// </summary>
        private int remainingSeconds;
        /// <summary>
        /// Written only by UpdateListHeight. It starts at 0 and keeps its old value when the
        /// schedule count is outside 0 to 2.
        /// </summary>
        private int listHeight;
        /// <summary>
        /// Seconds left before Countdown resends the request. Each in-window Refresh resets it to
        /// 10.
        /// </summary>
        private float countdown;
        private TaskRuntime.TaskHandle countdownTask;
        /// <summary>
        /// Prevents a second Countdown coroutine from starting while one is still ticking. The
        /// coroutine clears it when its loop ends.
        /// </summary>
        private bool countdownRunning;
        /// <summary>
        /// Reassigned on every Refresh to the list returned by GetScheduleItems().
        /// </summary>
        private System.Collections.Generic.List<App.Purchases.Purchase> purchases;

        static AuctionPanel()
        {
            // Registered names are what markup binds to, and some differ in spelling from the
            // field, e.g. SelectedItem binds as "SelecteItem" and HeightValue as "heigt".
            AuctionItems = App.Bindings2.BindableProperty.Register("AuctionItems", typeof(App.Collections.ObservableList<AuctionModel.AuctionItemModel>), typeof(AuctionPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
            SelectedItem = App.Bindings2.BindableProperty.Register("SelecteItem", typeof(AuctionModel.AuctionItemModel), typeof(AuctionPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
            TimeText = App.Bindings2.BindableProperty.Register("Time", typeof(string), typeof(AuctionPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
            BuyVisibility = App.Bindings2.BindableProperty.Register("Buy", typeof(App2.GuiCore.Visibility), typeof(AuctionPanel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));
            GoodsVisibility = App.Bindings2.BindableProperty.Register("Goods", typeof(App2.GuiCore.Visibility), typeof(AuctionPanel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Visible));
            ItemPriceText = App.Bindings2.BindableProperty.Register("ItemPrice", typeof(string), typeof(AuctionPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
            ItemNameText = App.Bindings2.BindableProperty.Register("ItemName", typeof(string), typeof(AuctionPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
            ItemIcon = App.Bindings2.BindableProperty.Register("ItemIcon", typeof(string), typeof(AuctionPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
            ItemDescription = App.Bindings2.BindableProperty.Register("ItemDes", typeof(string), typeof(AuctionPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
            ItemMaxCountText = App.Bindings2.BindableProperty.Register("ItemMaxCount", typeof(string), typeof(AuctionPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
            ItemHonorText = App.Bindings2.BindableProperty.Register("ItemHonor", typeof(string), typeof(AuctionPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
            Cost10Text = App.Bindings2.BindableProperty.Register("Shi", typeof(string), typeof(AuctionPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
            Cost100Text = App.Bindings2.BindableProperty.Register("Bai", typeof(string), typeof(AuctionPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
            Cost500Text = App.Bindings2.BindableProperty.Register("Qian", typeof(string), typeof(AuctionPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
            NextTimeText = App.Bindings2.BindableProperty.Register("nexttime", typeof(string), typeof(AuctionPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
            NoteText = App.Bindings2.BindableProperty.Register("note", typeof(string), typeof(AuctionPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
            HeightValue = App.Bindings2.BindableProperty.Register("heigt", typeof(int), typeof(AuctionPanel), new global::App.Bindings.Sources.PropertyMetadata(0));
            DoubleVisibility = App.Bindings2.BindableProperty.Register("double", typeof(App2.GuiCore.Visibility), typeof(AuctionPanel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Visible));
            QualityValue = App.Bindings2.BindableProperty.Register("Quality", typeof(int), typeof(AuctionPanel), new global::App.Bindings.Sources.PropertyMetadata(1));
        }

        public AuctionPanel() : base()
        {
			auctionItems = new App.Collections.ObservableList<AuctionModel.AuctionItemModel>();
			// The first countdown length. In-window Refresh sets the same value again.
			countdown = 10f;
			purchases = new System.Collections.Generic.List<App.Purchases.Purchase>();
        		
		 // Sends the same no-argument request that Countdown resends. Refresh runs only through
		 // the AuctionInfo subscription made below.
		 Game.Client.RequestSender.GetInstance ( ) .SendNoArgRequestW ( ) ;
        subscriptions = new App.Events.Groups.SubscriptionGroup ( ) ;
        subscriptions.SubscribeDefault ( Messages.MessageKeys.AuctionInfo , new Action<ArmyEvents.ArmyEvent> ( OnAuctionInfo ) ) ;
        }
		
		
		/// <summary>
		/// Rebuilds the whole list from the local player state. The result depends on Cards.IsInWindow(),
		/// and each branch sets its own visibilities and time texts.
		/// </summary>
		public void Refresh ()
			{
				purchases.Clear() ;
				// Replaces the list reference with the one from GetScheduleItems(). The Clear on the previous
				// line acts on the old list, not the new one.
				purchases=App.GameGlobals.GetInstance().GetLocalPlayerState().Cards.GetScheduleItems();
				// Rows are rebuilt from scratch in purchase order, one model per Purchase, so
				// earlier models and their selected flags are dropped.
				auctionItems.Clear() ;
				for ( int i=0; i<purchases.Count ;i++)
				{
					auctionItems .Add ( new AuctionModel.AuctionItemModel ( purchases[i] ) ) ;
				}
				// When IsInWindow() is false, the first lot is auto-selected if there is one. With an
				// empty list, no selection is made and the item detail fields keep their previous
				// values.
				if ( App.GameGlobals.GetInstance().GetLocalPlayerState().Cards.IsInWindow() == false)
					{
						if ( auctionItems.Count > 0 )
						{
							SetValue (SelectedItem, auctionItems[0]);
						}
						// Outside the window the goods panel is shown and the buy panel hidden,
						// the reverse of the other branch.
						SetValue (BuyVisibility,App2.GuiCore.Visibility.Hidden);
						SetValue (GoodsVisibility,App2.GuiCore.Visibility.Visible);
						// NextTimeText is only the caption. The minutes go into TimeText below.
						SetValue (NextTimeText, App.Text2.ColorPalette.YellowColor + App.GameGlobals.GetInstance().GetCurrentUserData().Translate("jingbao-xiayilunlengqueshijian", false));
						remainingSeconds= App.GameGlobals.GetInstance().GetLocalPlayerState().Cards.GetTimeUntilNextWindow();
						// Integer division truncates, so 119 seconds shows 1 minute and anything
						// under 60 shows 0.
						SetValue ( TimeText, App.Text2.ColorPalette.GreenColor  + (remainingSeconds/60) + App.GameGlobals.GetInstance().GetCurrentUserData().Translate("unit-fen", false));
					}
					else
					{
						SetValue (BuyVisibility, App2.GuiCore.Visibility.Visible);
						SetValue (GoodsVisibility,App2.GuiCore.Visibility.Hidden);
						// The three price captions come from one localization key, with the Num
						// placeholder set to 10, 100 and 500.
						SetValue ( Cost10Text, App.GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("jingbao-shiyuanbao", new object[] { "Num",10}) );
						SetValue ( Cost100Text, App.GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("jingbao-shiyuanbao", new object[] { "Num",100}) );
						SetValue ( Cost500Text, App.GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("jingbao-shiyuanbao", new object[] { "Num",500}) );
						
						SetValue (NextTimeText,App.Text2.ColorPalette.YellowColor+ App.GameGlobals.GetInstance().GetCurrentUserData().Translate("jingbao-shengyushijian", false));//剩余时间
						for ( int i=0 ;i < auctionItems.Count ;i++)
						{
							// Every row is marked unselectable in the items control while the
							// window is open.
							App.Items2.ItemsControl .SetCanSelect( auctionItems[i] , false );
						}
						remainingSeconds= App.GameGlobals.GetInstance().GetLocalPlayerState().Cards.GetTimeUntilWindowEnd();
						SetValue ( TimeText, App.Text2.ColorPalette.GreenColor + (remainingSeconds/60) + App.GameGlobals.GetInstance().GetCurrentUserData().Translate("unit-fen", false));
						// HeightValue receives listHeight even when UpdateListHeight left it
						// unchanged, for example for a count of -1.
						UpdateListHeight () ;
						SetValue ( HeightValue, listHeight) ;
						// Only one coroutine runs at a time. A Refresh during a run does not start
						// another; it only resets countdown to 10, so the running coroutine starts
						// counting down again from 10.
						if ( !countdownRunning )
						{
							countdownRunning = true;
							countdownTask = App.GameGlobals.GetInstance().TaskManager.StartCoroutine(Countdown(),0) ;
						}
            			
						countdown = 10;
						for ( int i=0 ; i< auctionItems.Count ;i++)
						{
							// Buttons are disabled, and the "max" marker shown, for the lot whose
							// Entry.uid matches the main player's GetActorInfo().Uid. Every other lot is
							// enabled.
							if ( auctionItems[i].Entry.uid==App.GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo().Uid)
							{
								auctionItems[i].SetButtonsEnabled (false) ;
							}
							else
							{
								auctionItems[i].SetButtonsEnabled (true) ;
							}
						}
					}
					// Set after the branch in both cases, so bindings see the rebuilt rows.
					SetValue (AuctionItems,auctionItems);
					// NoteText shows the NOTE wallet balance, shortened by ToAbbreviatedNumber, in
					// both layouts.
					SetValue ( NoteText, Client.Utilities.GameHelpers.ToAbbreviatedNumber ( App.GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.GetWalletBalance(x.Game.WalletType.NOTE) ));
			
				}
		
		/// <summary>
		/// The base handler runs first. Only a change of SelectedItem to a non-null row refills the
		/// details; clearing the selection leaves the old details showing.
		/// </summary>
		protected override void OnPropertyChanged(App.Bindings2.BindableProperty property, object oldValue, object newValue)
		{
			base.OnPropertyChanged(property, oldValue, newValue);
		     
			if (property == SelectedItem)
			{
			    AuctionModel.AuctionItemModel item  = newValue as AuctionModel.AuctionItemModel  ;
			    if (item != null)
			    {
				UpdateItemDisplay (item);
			    }
			}
		}
		/// <summary>
		/// Maps GetScheduleCount() to a list height in steps of 56: 0→224, 1→280, 2→336. A value of -1 hides the
		/// "double" element and keeps the previous height. Any other value changes nothing.
		/// </summary>
		public void UpdateListHeight ()
		{
			int i = App.GameGlobals.GetInstance().GetLocalPlayerState().Cards.GetScheduleCount();
			switch ( i )
				{
					case 0:
						listHeight = 224;
					break ;
					case 1:
						listHeight = 280;
					break ;
					case 2:
						listHeight = 336;
					break ;
					case -1:
						SetValue (DoubleVisibility, App2.GuiCore.Visibility.Hidden);
					break ;
				}
            
		}
		/// <summary>
		/// Flips item.selected without touching SelectedItem. A newly selected item shows the goods
		/// panel and a deselected one shows the buy panel. The details are refilled in both cases.
		/// </summary>
		public void ToggleSelection ( AuctionModel.AuctionItemModel item)
		{
				if (item.selected==false)
				{
					item.selected=true;
					SetValue (BuyVisibility,App2.GuiCore.Visibility.Hidden);
					SetValue (GoodsVisibility,App2.GuiCore.Visibility.Visible);
				}
				else
				{
					item.selected =false;
					SetValue (BuyVisibility, App2.GuiCore.Visibility.Visible);
					SetValue (GoodsVisibility,App2.GuiCore.Visibility.Hidden);
				}
				UpdateItemDisplay (item);
		}
		/// <summary>
		/// Fills the detail panel from the item table for item.itemId. Honour comes from the BuctionItem()
		/// table's fourth value (GetValueFour), and quality comes
		/// from the same stat used for the name colour.
		/// </summary>
		public void  UpdateItemDisplay ( AuctionModel.AuctionItemModel item)
		{
			
				 App.Tables.Lookup.LocalizedLookupTable table  = App.GameGlobals.GetInstance().GetDataManager().Item();
				
				
				SetValue ( ItemNameText, App.Text2.ColorPalette.GetLevelColor (table.GetItem ( item.itemId ).Value.GetStat12()) +  table.GetItem ( item.itemId).Value.name);
				
				
				
				SetValue ( ItemDescription, App.Text2.ColorPalette.WhiteColor  + table.GetItem ( item.itemId ).Value.des);
				
				
				App.Localization.TextLocalizer localizer  = App.GameGlobals.GetInstance().GetDataManager().MultiLanguage();
				
				// Each detail line is "caption: value". The max count comes from GetStat5 and the
				// price on the next line from GetStat8.
				SetValue ( ItemMaxCountText, string.Format ( "{0}: {1}", localizer .Translate("beibao-duidieshuliang", false) ,  table.GetItem ( item.itemId ).Value.GetStat5()) ) ;
				
				
				SetValue ( ItemPriceText, string.Format ( "{0}: {1}",localizer .Localize("beibao-chushoujiage") ,  table.GetItem ( item.itemId ).Value.GetStat8()) );
				
				SetValue ( ItemIcon, table.GetItem ( item.itemId ).Value.icon);//icon
				
				SetValue ( ItemHonorText,string.Format ( "{0}: {1}", localizer .Localize("jingbao-huoderongyu") , App.GameGlobals.GetInstance().GetDataManager().BuctionItem().GetItem ( item.itemId ).Value.GetValueFour ()));
				SetValue ( QualityValue , table.GetItem ( item.itemId ).Value.GetStat12());
					
		}
		/// <summary>
		/// Subtracts each frame's deltaTime until the value reaches zero or below, so a 10-second
		/// countdown at 60 frames per second takes about 600 frames.
		/// </summary>
		private System.Collections.IEnumerator Countdown ()
		{
			while ( countdown > 0f )
			{
				countdown -= UnityEngine .Time. deltaTime ;
                yield return null;
			}
			// The flag is cleared before the request is sent. A Refresh that follows can therefore
			// start a new coroutine.
			countdownRunning = false;
            if ( countdown <= 0 )
            {
            	Game.Client.RequestSender.GetInstance ().SendNoArgRequestW();
            }
			yield return null;
		}
		
		/// <summary>
		/// Disposes the AuctionPanel.
		/// </summary>
		public void Dispose()
		{   
		    // Only the AuctionInfo subscription is released here.
		    if ( subscriptions != null )		    {
		    subscriptions .UnsubscribeAll ( ) ;}
		   }

		/// <summary>
		/// The message content is not read; every AuctionInfo triggers a full Refresh from local
		/// player state.
		/// </summary>
		private void OnAuctionInfo ( ArmyEvents.ArmyEvent message)
		{
	     Refresh ( ) ;
		}
	}
}
