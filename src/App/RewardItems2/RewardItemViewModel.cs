/*
 * View model for one exchange reward row in the activity detail pane, built from the activity and
 * one exchange entry. The constructor subscribes three refresh handlers, then binds the icon, the
 * description and up to four reward slots. The activity's group id chooses the path that shapes
 * the buttons and progress bar: 17 uses RefreshMonthCard, 1 uses RefreshMonthProgress and every
 * other group uses ReadyRefreshNumber. Each handler has its own guard: ReadyRefreshNumber skips
 * only group 1, RefreshMonthCard acts only on group 17, and RefreshMonthProgress takes its full
 * path only for group 1.
 */
namespace App.RewardItems2
{
    using App;
    using App.Events.Groups;
    using Game.Items3;
    using global::Data.Activities;
    using global::Data.Items;
    using GameData;
    using global::Dependency;
    using ArmyEvents;
    using UnityEngine;
    using App.Bindings2;
    using global::App.Bindings.Sources;
    using App.Messages.Score3;
    using App.Text2;
    using Client.Utilities;
    using global::Messages;
    using System;
    using App2.GuiCore;

    public class RewardItemViewModel : ViewModelBase
    {
        public RewardItemViewModel(ActivityData info, ItemData exchange, SubscriptionGroup ib)
        {
            // The handlers go into the caller's group rather than one owned by this row, so they
            // are removed only when that group unsubscribes.
            ib.SubscribeDefault(MessageKeys.OperateInfo, new Action<ArmyEvent>(ReadyRefreshNumber));
            ib.SubscribeDefault(MessageKeys.OperateMonthInfo, new Action<ArmyEvent>(RefreshMonthProgress));
            ib.SubscribeDefault(MessageKeys.VipFirstCharge, new Action<ArmyEvent>(RefreshMonthCard));

            item = info;
            RewardInfo = exchange;

            this.SetProperty(IconName, exchange.icon);
            // A non-zero tier seven replaces the exchange's star value as the "num" argument of
            // the description text.
            if (info.GetTierSeven() == 0)
            {
                this.SetProperty(Des, GameGlobals.GetInstance().GetCurrentUserData().GetFormattedText(exchange.des, new object[] { "num", exchange.GetStars() }));
            }
            else
            {
                this.SetProperty(Des, GameGlobals.GetInstance().GetCurrentUserData().GetFormattedText(exchange.des, new object[] { "num", info.GetTierSeven() }));
            }

            // With zero stars the reward area is hidden and the four slots keep their registered
            // defaults: icons hidden and texts empty.
            if (exchange.GetStars() == 0)
            {
                this.SetProperty(HaveReward, Visibility.Hidden);
            }
            else
            {
                // The four slot ids pair by index with the four counts and with the Icon, ShowIcon
                // and Text properties of the same number.
                int[] vid = new int[] { exchange.GetRarity(), exchange.GetQuality(), exchange.GetSlot(), exchange.GetWeight() };
                int[] vcount = new int[] { exchange.value1, exchange.value2, exchange.GetCapacity(), exchange.GetPrice() };
                BindableProperty[] vicon = new BindableProperty[] { Icon1, Icon2, Icon3, Icon4 };
                BindableProperty[] vshoow = new BindableProperty[] { ShowIcon1, ShowIcon2, ShowIcon3, ShowIcon4 };
                BindableProperty[] vtext = new BindableProperty[] { Text1, Text2, Text3, Text4 };

                for (int i = 0; i < vid.Length; i++)
                {
                    int id = vid[i];
                    // Id 0 hides the slot and clears its text. Ids strictly between 100000 and
                    // 110000 are looked up as heroes, and ids strictly between 140000 and 169999
                    // as item records.
                    if (id != 0)
                    {
                        if (id > 100000 && id < 110000)
                        {
                            HeroData einfo = GameGlobals.GetInstance().GetDataManager().GetHeroConfig().GetItem(id).Value;
                            this.SetProperty(vshoow[i], Visibility.Hidden);
                            // The slot icon is hidden and the name is colored by GetLevelColor of
                            // the hero's wisdom value, then "X1" follows in the default color
                            // whatever the slot count is.
                            this.SetProperty(vtext[i], ColorPalette.GetLevelColor(einfo.GetWisdom()) + einfo.name + ColorPalette.DefaultColor + "X1");
                        }
                        else if (id > 140000 && id < 169999)
                        {
                            ItemRecord einfo = GameGlobals.GetInstance().GetDataManager().GetItemRecordConfig().GetItem(id).Value;
                            this.SetProperty(vshoow[i], Visibility.Hidden);
                            // For example, id 150000 with count 3 gives the record's name colored
                            // by its stat twelve value, then "X3" in the default color.
                            this.SetProperty(vtext[i], ColorPalette.GetLevelColor(einfo.GetStat12()) + einfo.name + ColorPalette.DefaultColor + "X" + vcount[i]);
                        }
                        else
                        {
                            this.SetProperty(vshoow[i], Visibility.Visible);
                            // Every other non-zero id shows an icon from GetWalletIconKey and the
                            // bare count in the default color.
                            this.SetProperty(vicon[i], GameHelpers.GetWalletIconKey(id));
                            this.SetProperty(vtext[i], ColorPalette.DefaultColor + vcount[i]);
                        }
                    }
                    else
                    {
                        this.SetProperty(vshoow[i], Visibility.Hidden);
                        this.SetProperty(vtext[i], "");
                    }
                }
            }

            // Group 17 rows return here, so ReadyRefreshNumber and RefreshMonthProgress do not run
            // while they are built.
            if (item.GetGroupId() == 17)
            {
                RefreshMonthCard(null);
                return;
            }

            ReadyRefreshNumber(null);

            RefreshMonthProgress(null);

        }

        /// <summary>
        /// Acts on group 17 only. If NewItemIds holds no id equal to this entry's star value, both
        /// buttons are hidden and the ShowYiLingQu marker shows on the dark background.
        /// </summary>
        void RefreshMonthCard(ArmyEvent n)
        {
            if (item.GetGroupId() != 17)
            {
                return;
            }
            int sx = GameGlobals.GetInstance().GetLocalPlayerState().NewItemIds.FindIndex(_ => _ == RewardInfo.GetStars());
            if (sx == -1)
            {
                SetProperty(HaveGet, Visibility.Hidden);
                SetProperty(HaveEnter, Visibility.Hidden);
                SetProperty(ShowYiLingQu, Visibility.Visible);
                SetProperty(BackGround, "beijing-wenzi-12-dark");
                return;
            }

            // When the id is present, the get button stays hidden. The enter button shows the
            // product name for tier one, unless tier one is 0, which leaves no button visible.
            string topupProductID = GameGlobals.GetInstance().GetLocalPlayerState().ActivityState.GetProductName(item.GetTierOne());

            this.SetProperty(ShowYiLingQu, Visibility.Hidden);
            this.SetProperty(HaveGet, Visibility.Hidden);
            if (item.GetTierOne() == 0)
            {
                this.SetProperty(HaveEnter, Visibility.Hidden);
            }
            else
            {
                this.SetProperty(HaveEnter, Visibility.Visible);
                this.SetProperty(BtnName, topupProductID);
            }
        }

        /// <summary>
        /// For groups other than 1 this only hides the top-up part and sets the "huode" text. For
        /// group 1 the button label is the product name for tier one and the bar is shown; the rest
        /// depends on whether the player has a month card.
        /// </summary>
        void RefreshMonthProgress(ArmyEvent n)
        {
            if (item.GetGroupId() != 1)
            {
                this.SetProperty(HaveTopup, Visibility.Hidden);
                this.SetProperty(HuoDeDes, GameGlobals.GetInstance().GetCurrentUserData().GetText("huode"));
                return;
            }

            string topupProductID = GameGlobals.GetInstance().GetLocalPlayerState().ActivityState.GetProductName(item.GetTierOne());
            this.SetProperty(BtnName, topupProductID);
            this.SetProperty(ShowBar, Visibility.Visible);

            // Without a month card the bar shows progress against the entry's star value, and the
            // enter button is shown. For example, progress 3 with 30 stars gives "3/30", CurValue
            // 3 and MaxValue 30.
            if (!GameGlobals.GetInstance().GetLocalPlayerState().ActivityState.HasMonthCard())
            {
                this.SetProperty(HaveGet, Visibility.Hidden);
                this.SetProperty(HaveEnter, Visibility.Visible);
                this.SetProperty(ShowYiLingQu, Visibility.Hidden);
                this.SetProperty(HaveTopup, Visibility.Hidden);
                int progress = GameGlobals.GetInstance().GetLocalPlayerState().ActivityState.GetMonthCardProgress();
                this.SetProperty(BarValue, progress + "/" + RewardInfo.GetStars());
                this.SetProperty(CurValue, (float)progress);
                this.SetProperty(MaxValue, (float)RewardInfo.GetStars());
                this.SetProperty(HuoDeDes, GameGlobals.GetInstance().GetCurrentUserData().GetText("meitianhuode"));
                return;
            }

            // With a month card, the gain text is formatted with the days left as its "num"
            // argument.
            int daysLeft = GameGlobals.GetInstance().GetLocalPlayerState().ActivityState.GetMonthCardDaysLeft();
            this.SetProperty(HuoDeDes, GameGlobals.GetInstance().GetCurrentUserData().GetFormattedText("shengyuhuode", new object[] { "num", daysLeft }));

            // The next-month bar uses the same GetMonthCardProgress call as the no-card bar above.
            if (GameGlobals.GetInstance().GetLocalPlayerState().ActivityState.HasNextMonthCard())
            {
                this.SetProperty(HaveTopup, Visibility.Visible);
                int nextProgress = GameGlobals.GetInstance().GetLocalPlayerState().ActivityState.GetMonthCardProgress();
                this.SetProperty(NextMonthBarValue, nextProgress + "/" + RewardInfo.GetStars());
                this.SetProperty(NextMonthCurValue, (float)nextProgress);
                this.SetProperty(NextMonthMaxValue, (float)RewardInfo.GetStars());
                this.SetProperty(NextMonthDes, GameGlobals.GetInstance().GetCurrentUserData().GetText("xiayueyuekajindu"));
            }
            else
            {
                this.SetProperty(HaveTopup, Visibility.Hidden);
            }

            // With a month card the main bar is full, stars over stars, for example "30/30".
            this.SetProperty(ShowBar, Visibility.Visible);
            this.SetProperty(BarValue, RewardInfo.GetStars() + "/" + RewardInfo.GetStars());
            this.SetProperty(CurValue, (float)RewardInfo.GetStars());
            this.SetProperty(MaxValue, (float)RewardInfo.GetStars());

            // A claimable card shows the get button; otherwise the row shows the ShowYiLingQu
            // marker on the dark background.
            if (GameGlobals.GetInstance().GetLocalPlayerState().ActivityState.CanClaimMonthCard())
            {
                this.SetProperty(HaveGet, Visibility.Visible);
                this.SetProperty(HaveEnter, Visibility.Hidden);
                this.SetProperty(ShowYiLingQu, Visibility.Hidden);
                return;
            }

            this.SetProperty(HaveGet, Visibility.Hidden);
            this.SetProperty(HaveEnter, Visibility.Hidden);
            this.SetProperty(ShowYiLingQu, Visibility.Visible);
            // BackGround is only ever set to the dark value in this class, so a row that turns
            // dark stays dark on later refreshes.
            this.SetProperty(BackGround, "beijing-wenzi-12-dark");
        }

        /// <summary>
        /// Refreshes exchange rows of every group except 1. Points come from the player's exchange
        /// info for the activity and are compared with the entry's star value; the used count is
        /// compared with the entry's num. A missing info record counts as 0 points and 0 used.
        /// </summary>
        void ReadyRefreshNumber(ArmyEvent n)
        {
            if (item.GetGroupId() == 1)
            {
                return;
            }
            int ynum = 0;
            int usedNum = 0;
            ScoreMessage info = GameGlobals.GetInstance().GetLocalPlayerState().ActivityState.GetExchangeNumInfo(item.id);
            if (info != null)
            {
                usedNum = info.Num;
                ynum = info.GetPoints();
            }

            // Tier three equal to 1 shows a bar clamped to the star value, so 45 points against 30
            // stars shows "30/30".
            if (item.GetTierThree() == 1)
            {
                this.SetProperty(ShowBar, Visibility.Visible);
                int showYNum = Mathf.Min(ynum, RewardInfo.GetStars());
                this.SetProperty(BarValue, showYNum + "/" + RewardInfo.GetStars());
                this.SetProperty(CurValue, (float)showYNum);
                this.SetProperty(MaxValue, (float)RewardInfo.GetStars());
            }
            else
            {
                this.SetProperty(ShowBar, Visibility.Hidden);
            }


            // The product name is looked up before the branches because both the tier seven path
            // and the not-reached path label the enter button with it.
            string topupProductID = GameGlobals.GetInstance().GetLocalPlayerState().ActivityState.GetProductName(item.GetTierOne());

            // A non-zero tier seven shows the enter button labelled with the product name,
            // whatever the points are.
            if (item.GetTierSeven() != 0)
            {
                this.SetProperty(HaveEnter, Visibility.Visible);
                this.SetProperty(HaveGet, Visibility.Hidden);
                this.SetProperty(ShowYiLingQu, Visibility.Hidden);
                this.SetProperty(BtnName, topupProductID);
                return;
            }
            // Take 30 stars and num 1. With 30 points and 0 used the row shows the get button.
            // With 30 points and 1 used it shows ShowYiLingQu on the dark background. With 20
            // points it falls to the last branch, where the enter button shows only if tier one is
            // non-zero.
            if (ynum >= RewardInfo.GetStars() && usedNum < RewardInfo.num)
            {
                this.SetProperty(BtnName, GameGlobals.GetInstance().GetCurrentUserData().GetText("shouchong-lingqu"));
                this.SetProperty(HaveGet, Visibility.Visible);
                this.SetProperty(HaveEnter, Visibility.Hidden);
                this.SetProperty(ShowYiLingQu, Visibility.Hidden);
            }
            else if (ynum >= RewardInfo.GetStars() && usedNum >= RewardInfo.num)
            {
                this.SetProperty(HaveGet, Visibility.Hidden);
                this.SetProperty(HaveEnter, Visibility.Hidden);
                this.SetProperty(ShowYiLingQu, Visibility.Visible);
                this.SetProperty(BackGround, "beijing-wenzi-12-dark");
            }
            else
            {
                this.SetProperty(ShowYiLingQu, Visibility.Hidden);
                this.SetProperty(HaveGet, Visibility.Hidden);
                if (item.GetTierOne() == 0)
                {
                    this.SetProperty(HaveEnter, Visibility.Hidden);
                }
                else
                {
                    this.SetProperty(HaveEnter, Visibility.Visible);
                    this.SetProperty(BtnName, topupProductID);
                }
            }
        }

        public new static void Dummy()
        {
        }

        public static BindableProperty IconName;
        public static BindableProperty Des;
        public static BindableProperty BtnName;
        public static BindableProperty HaveGet;
        public static BindableProperty HaveEnter;
        public static BindableProperty ShowYiLingQu;
        public static BindableProperty HaveTopup;
        public static BindableProperty Text1;
        public static BindableProperty Icon1;
        public static BindableProperty ShowIcon1;
        public static BindableProperty Text2;
        public static BindableProperty Icon2;
        public static BindableProperty ShowIcon2;
        public static BindableProperty Text3;
        public static BindableProperty Icon3;
        public static BindableProperty ShowIcon3;
        public static BindableProperty Text4;
        public static BindableProperty Icon4;
        public static BindableProperty ShowIcon4;
        public static BindableProperty HaveReward;
        public static BindableProperty ShowBar;
        public static BindableProperty BarValue;
        public static BindableProperty MaxValue;
        public static BindableProperty CurValue;

        public static BindableProperty NextMonthMaxValue;
        public static BindableProperty NextMonthCurValue;
        public static BindableProperty NextMonthBarValue;
        public static BindableProperty NextMonthDes;
        public static BindableProperty HuoDeDes;
        public static BindableProperty BackGround;

        /// <summary>
        /// The activity and exchange entry for this row; set in the constructor and read by every
        /// refresh handler.
        /// </summary>
        public ActivityData item;
        public ItemData RewardInfo;

        /// <summary>
        /// HaveGet and HaveEnter are registered as Visible and BackGround as "beijing-wenzi-12";
        /// the refresh methods above override them for each row.
        /// </summary>
        static RewardItemViewModel()
        {
            IconName = BindableProperty.Register("IconName", typeof(string), typeof(RewardItemViewModel), new PropertyMetadata(null));
            Des = BindableProperty.Register("Des", typeof(string), typeof(RewardItemViewModel), new PropertyMetadata(null));
            BtnName = BindableProperty.Register("BtnName", typeof(string), typeof(RewardItemViewModel), new PropertyMetadata(""));
            HaveGet = BindableProperty.Register("HaveGet", typeof(Visibility), typeof(RewardItemViewModel), new PropertyMetadata(Visibility.Visible));
            HaveEnter = BindableProperty.Register("HaveEnter", typeof(Visibility), typeof(RewardItemViewModel), new PropertyMetadata(Visibility.Visible));
            ShowYiLingQu = BindableProperty.Register("ShowYiLingQu", typeof(Visibility), typeof(RewardItemViewModel), new PropertyMetadata(Visibility.Hidden));
            HaveTopup = BindableProperty.Register("HaveTopup", typeof(Visibility), typeof(RewardItemViewModel), new PropertyMetadata(Visibility.Hidden));
            Text1 = BindableProperty.Register("Text1", typeof(string), typeof(RewardItemViewModel), new PropertyMetadata(""));
            Icon1 = BindableProperty.Register("Icon1", typeof(string), typeof(RewardItemViewModel), new PropertyMetadata(""));
            ShowIcon1 = BindableProperty.Register("ShowIcon1", typeof(Visibility), typeof(RewardItemViewModel), new PropertyMetadata(Visibility.Hidden));
            Text2 = BindableProperty.Register("Text2", typeof(string), typeof(RewardItemViewModel), new PropertyMetadata(""));
            Icon2 = BindableProperty.Register("Icon2", typeof(string), typeof(RewardItemViewModel), new PropertyMetadata(""));
            ShowIcon2 = BindableProperty.Register("ShowIcon2", typeof(Visibility), typeof(RewardItemViewModel), new PropertyMetadata(Visibility.Hidden));
            Text3 = BindableProperty.Register("Text3", typeof(string), typeof(RewardItemViewModel), new PropertyMetadata(""));
            Icon3 = BindableProperty.Register("Icon3", typeof(string), typeof(RewardItemViewModel), new PropertyMetadata(""));
            ShowIcon3 = BindableProperty.Register("ShowIcon3", typeof(Visibility), typeof(RewardItemViewModel), new PropertyMetadata(Visibility.Hidden));
            Text4 = BindableProperty.Register("Text4", typeof(string), typeof(RewardItemViewModel), new PropertyMetadata(""));
            Icon4 = BindableProperty.Register("Icon4", typeof(string), typeof(RewardItemViewModel), new PropertyMetadata(""));
            ShowIcon4 = BindableProperty.Register("ShowIcon4", typeof(Visibility), typeof(RewardItemViewModel), new PropertyMetadata(Visibility.Hidden));
            HaveReward = BindableProperty.Register("HaveReward", typeof(Visibility), typeof(RewardItemViewModel), new PropertyMetadata(Visibility.Visible));
            ShowBar = BindableProperty.Register("ShowBar", typeof(Visibility), typeof(RewardItemViewModel), new PropertyMetadata(Visibility.Hidden));
            BarValue = BindableProperty.Register("BarValue", typeof(string), typeof(RewardItemViewModel), new PropertyMetadata(""));
            MaxValue = BindableProperty.Register("MaxValue", typeof(float), typeof(RewardItemViewModel), new PropertyMetadata(1f));
            CurValue = BindableProperty.Register("CurValue", typeof(float), typeof(RewardItemViewModel), new PropertyMetadata(0f));
            NextMonthMaxValue = BindableProperty.Register("NextMonthMaxValue", typeof(float), typeof(RewardItemViewModel), new PropertyMetadata(1f));
            NextMonthCurValue = BindableProperty.Register("NextMonthCurValue", typeof(float), typeof(RewardItemViewModel), new PropertyMetadata(0f));
            NextMonthBarValue = BindableProperty.Register("NextMonthBarValue", typeof(string), typeof(RewardItemViewModel), new PropertyMetadata(""));
            NextMonthDes = BindableProperty.Register("NextMonthDes", typeof(string), typeof(RewardItemViewModel), new PropertyMetadata(""));
            HuoDeDes = BindableProperty.Register("HuoDeDes", typeof(string), typeof(RewardItemViewModel), new PropertyMetadata(""));
            BackGround = BindableProperty.Register("BackGround", typeof(string), typeof(RewardItemViewModel), new PropertyMetadata("beijing-wenzi-12"));
        }
    }
}
