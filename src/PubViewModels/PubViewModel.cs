/*
 * Backs the tavern window. It sends an info request on construction and rebuilds its state each
 * time a PubInfo message arrives. RefreshPubItems turns the selected room list into
 * PubItemViewModel entries and blocks selection of taken ones. It also fills the order count
 * against the VIP limit, the next order's price, the current time, the rule text and the three
 * time-slot icons set by UpdateTimeIcons. Selecting an item sends a request with its id. Dispose
 * removes the PubInfo subscription.
 */
namespace PubViewModels
{
    using App;
    using App.Bindings2;
    using App.Collections;
    using App.Events.Groups;
    using App.Items2;
    using App.Text2;
    using global::App.Bindings.Sources;
    using ArmyEvents;
    using Client.Utilities;
    using global::Dependency;
    using Game.Client;
    using Messages;
    using App.Protocol.Room;
    using PubModels;
    using System;
    using UnityEngine;

    /// <summary>
    /// 酒馆数据上下文
    /// </summary>
    internal class PubViewModel : ViewModelBase, IDisposable
    {
        #region 属性、字段
        public static BindableProperty PubItemsProperty;
        public static readonly BindableProperty SelectedItemProperty;
        public static BindableProperty BtnEnabled1Property;
        public static BindableProperty BtnEnabled2Property;
        public static BindableProperty BtnEnabled3Property;
        public static BindableProperty NowProperty;
        public static BindableProperty TimesProperty;
        public static BindableProperty RmbProperty;
        public static BindableProperty MorningProperty;
        public static BindableProperty NoonProperty;
        public static BindableProperty NightProperty;
        public static BindableProperty RuleProperty;

        private SubscriptionGroup subscriptions;
        /// <summary>
        /// Item last read from Pets.GetSelectedItem(); its Rooms, Total and Extra drive the
        /// refresh.
        /// </summary>
        private RoomListMessage roomInfo;
        private ObservableList<PubItemViewModel> pubItems;
        /// <summary>
        /// Order limit for the player's progress level, shown as the denominator of Times.
        /// </summary>
        private int maxTimes;
        #endregion

        #region 构造
        /// <summary>
        /// 构造
        /// </summary>
        public PubViewModel()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.pubItems = new ObservableList<PubItemViewModel>();
            // Sent before subscribing; the list stays empty until a PubInfo message triggers
            // RefreshPubItems.
            RequestSender.GetInstance().SendNoArgRequestZ();
            this.subscriptions = new SubscriptionGroup();
            this.subscriptions.SubscribeDefault(MessageKeys.PubInfo, delegate(ArmyEvent args)
            {
                this.RefreshPubItems();
            });
        }
        #endregion

        #region 方法
        public void RefreshPubItems()
        {
            this.roomInfo = GameGlobals.GetInstance().GetLocalPlayerState().Pets.GetSelectedItem();
            this.pubItems.Clear();
            int index = 0;
            // Entries are added in room order, so pubItems[index] is the entry just added for
            // Rooms[index], and height-1 rooms are made unselectable by position.
            while (index < this.roomInfo.Rooms.Count)
            {
                this.pubItems.Add(new PubItemViewModel(this.roomInfo.Rooms[index]));
                if (this.roomInfo.Rooms[index].GetHeight() == 1)
                {
                    ItemsControl.SetCanSelect(this.pubItems[index], false);
                }

                index++;
            }

            this.SetValue(PubViewModel.PubItemsProperty, this.pubItems);
            int lvl = GameGlobals.GetInstance().GetLocalPlayerState().Progress.Lv;
            this.maxTimes = GameGlobals.GetInstance().GetDataManager().Vip().GetItem(lvl).Value.GetPubOrderLimit();
            // Times reads as Total/limit after a yellow prefix, for example 2/5.
            this.SetValue(PubViewModel.TimesProperty, ColorPalette.YellowColor + this.roomInfo.Total + "/" + this.maxTimes);
            this.UpdateTimeIcons();
            // Extra is clamped to one below the vlt() count and written back into roomInfo, so the
            // price lookup at Extra + 1 never exceeds the count. With 5 entries, an Extra of 7
            // becomes 4 and the price of entry 5 is shown.
            int num3 = GameGlobals.GetInstance().GetDataManager().vlt().Count - 1;
            if (this.roomInfo.Extra > num3)
            {
                this.roomInfo.Extra = num3;
            }

            this.SetValue(PubViewModel.RmbProperty, GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("jiuguan-diancanfei", new object[] {
                "Num", GameGlobals.GetInstance().GetDataManager().vlt().GetItem(this.roomInfo.Extra + 1).Value.rmb }));
            // The current time is formatted as HH:mm from GetElapsedSeconds and inserted for the
            // Num placeholder after a green prefix.
            this.SetValue(PubViewModel.NowProperty, ColorPalette.GreenColor + GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormatWith(false, 
                "jiuguan-dangqianshijian", new object[] { "Num", GameHelpers.FormatTimestamp("HH:mm",
                GameGlobals.GetInstance().GetLocalLogic().GetElapsedSeconds()) }));
            this.SetValue(PubViewModel.RuleProperty, ColorPalette.YellowColor + GameGlobals.GetInstance().GetCurrentUserData().Translate("jiuguan-guizeshuoming", false));
        }

        protected override void OnPropertyChanged(BindableProperty p, object oldValue, object newValue)
        {
            base.OnPropertyChanged(p, oldValue, newValue);

            // Selecting a PubItemViewModel sends SendIdRequestAF with its itemId; clearing the
            // selection or setting another type sends nothing.
            if (p == SelectedItemProperty && newValue != null)
            {
                PubItemViewModel imageContext = newValue as PubItemViewModel;
                if (imageContext != null)
                {
                    RequestSender.GetInstance().SendIdRequestAF(imageContext.itemId);
                }
            }
        }

        /// <summary>
        /// All three icons start as "shijiantishi", and later checks override earlier ones based on
        /// RecordIndex. Above 19 grays Morning, 25 or more grays Noon, and above 39 grays Night.
        /// Ranges 17-19, 23-24 and 37-38 set Morning, Noon and Night to click. Traced: 18 sets only
        /// Morning to click; 24 grays Morning and sets Noon to click; 30 grays Morning and Noon; 45
        /// grays all three.
        /// </summary>
        public void UpdateTimeIcons()
        {
            int shiJianTiShi = GameGlobals.GetInstance().GetLocalLogic().RecordIndex;
            this.SetValue(PubViewModel.MorningProperty, "shijiantishi");
            this.SetValue(PubViewModel.NoonProperty, "shijiantishi");
            this.SetValue(PubViewModel.NightProperty, "shijiantishi");
            // 0x27 is 39, 0x13 is 19 and 0x19 is 25; the click ranges use 0x11 = 17, 0x17 = 23 and
            // 0x25 = 37.
            if (shiJianTiShi > 0x27)
            {
                this.SetValue(PubViewModel.NightProperty, "shijiantishi_gray");
            }

            if (shiJianTiShi > 0x13)
            {
                this.SetValue(PubViewModel.MorningProperty, "shijiantishi_gray");
            }

            if (shiJianTiShi >= 0x19)
            {
                this.SetValue(PubViewModel.NoonProperty, "shijiantishi_gray");
            }

            if ((shiJianTiShi >= 0x11) && (shiJianTiShi <= 0x13))
            {
                this.SetValue(PubViewModel.MorningProperty, "shijiantishi_click");
            }

            if ((shiJianTiShi >= 0x17) && (shiJianTiShi < 0x19))
            {
                this.SetValue(PubViewModel.NoonProperty, "shijiantishi_click");
            }

            if ((shiJianTiShi >= 0x25) && (shiJianTiShi < 0x27))
            {
                this.SetValue(PubViewModel.NightProperty, "shijiantishi_click");
            }
        }
        #endregion

        #region 补丁方法
        /// <summary>
        /// Removes the PubInfo handler, so later messages no longer call RefreshPubItems.
        /// </summary>
        public void Dispose()
        {
            if (this.subscriptions != null)
            {
                this.subscriptions.UnsubscribeAll();
            }
        }
        #endregion

        static PubViewModel() // 类构造器
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            PubItemsProperty = BindableProperty.Register("PubItems", typeof(ObservableList<PubItemViewModel>),
                typeof(PubViewModel), new PropertyMetadata(null));
            // Registered as "SelecteItem"; bindings must use that spelling.
            SelectedItemProperty = BindableProperty.Register("SelecteItem", typeof(PubItemViewModel), typeof(PubViewModel),
                new PropertyMetadata(null));
            // The three button flags default to true and are not changed anywhere in this class.
            BtnEnabled1Property = BindableProperty.Register("BtnEnabled1", typeof(bool), typeof(PubViewModel),
                new PropertyMetadata(true));
            BtnEnabled2Property = BindableProperty.Register("BtnEnabled2", typeof(bool), typeof(PubViewModel),
                new PropertyMetadata(true));
            BtnEnabled3Property = BindableProperty.Register("BtnEnabled3", typeof(bool), typeof(PubViewModel),
                new PropertyMetadata(true));
            NowProperty = BindableProperty.Register("Now", typeof(string), typeof(PubViewModel),
                new PropertyMetadata(""));
            TimesProperty = BindableProperty.Register("Times", typeof(string), typeof(PubViewModel),
                new PropertyMetadata(""));
            RmbProperty = BindableProperty.Register("Rmb", typeof(string), typeof(PubViewModel),
                new PropertyMetadata(""));
            // The time-slot icons default to the text "null" until UpdateTimeIcons runs.
            MorningProperty = BindableProperty.Register("Morning", typeof(string), typeof(PubViewModel),
                new PropertyMetadata("null"));
            NoonProperty = BindableProperty.Register("Noon", typeof(string), typeof(PubViewModel),
                new PropertyMetadata("null"));
            NightProperty = BindableProperty.Register("Night", typeof(string), typeof(PubViewModel),
                new PropertyMetadata("null"));
            RuleProperty = BindableProperty.Register("Rule", typeof(string), typeof(PubViewModel),
                new PropertyMetadata(""));
        }
    }
}
