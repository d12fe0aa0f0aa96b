/*
 * A view model for the list of friends whose servants can be rescued. The constructor sends a
 * request and subscribes to FriendServantInfo. Each such event runs RefreshFriends, which rebuilds
 * the card list from the reservation's fusion config, leaving out the main player. It also updates
 * the empty-list marker, the remaining-count text and the list caption. Until the first event, the
 * bound properties keep their registered defaults. Dispose drops the subscription.
 */
using System;
using App;
using App.Bindings2;
using App.Collections;
using App.Events.Groups;
using App.Text2;
using global::App.Bindings.Sources;
using ArmyEvents;
using global::Dependency;
using Game.Client;
using Messages;
using SoulBinding;
using Social;

namespace SalvationSoulData
{
    public class SalvationSoulData2 : ViewModelBase, IDisposable
    {
        public static BindableProperty FriendsItemsProperty;
        public static readonly BindableProperty SelectedItemProperty;
        public static BindableProperty CountProperty;
        public static BindableProperty FriendListProperty;
        public static BindableProperty NoFriendsProperty;

        SubscriptionGroup m_sub;

        ObservableList<SoulCardItem> m_friendItem;
        /// <summary>
        /// The fusion config read by the latest refresh, replaced on each call.
        /// </summary>
        Profile3 m_fiReqSucc;

        public SalvationSoulData2() 
        {
            m_friendItem = new ObservableList<SoulCardItem>();
            RequestSender.GetInstance().SendNoArgRequestAI();

            m_sub = new SubscriptionGroup();
            m_sub.SubscribeDefault(MessageKeys.FriendServantInfo, delegate(ArmyEvent a) { 
                RefreshFriends(); 
            });
        }

        /// <summary>
        /// 初始化列表
        /// </summary>
        public void RefreshFriends()
        {
            m_fiReqSucc = GameGlobals.GetInstance().GetLocalPlayerState().Reservation.FusionConfig;

            m_friendItem.Clear();

            for (int i = 0; i < m_fiReqSucc.friends.Count; i++)
            {
                // Skips the entry whose uid matches the main player.
                if (GameGlobals.GetMainPlayer().GetProfile().Uid != m_fiReqSucc.friends[i].uid)
                {
                    m_friendItem.Add(new SoulCardItem(m_fiReqSucc.friends[i]));
                }
            }
            // Example: a friend list holding only the main player yields no cards, so NoFriends
            // becomes visible.
            if (m_friendItem.Count <= 0)
            {
                SetValue(NoFriendsProperty, App2.GuiCore.Visibility.Visible);
            }
            else
            {
                SetValue(NoFriendsProperty, App2.GuiCore.Visibility.Hidden);
            }
            SetValue(FriendsItemsProperty, m_friendItem);
            // The format gets a "Count" argument: the remaining free count wrapped in green and
            // default colour codes.
            SetValue(CountProperty, GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("lianhun-shengyuzhengjiucishu", new object[] { "Count", ColorPalette.GreenColor + GameGlobals.GetInstance().GetLocalPlayerState().Reservation.GetRemainingFreeCount() + ColorPalette.DefaultColor }));
            SetValue(FriendListProperty, ColorPalette.OrangeColor + GameGlobals.GetInstance().GetCurrentUserData().Translate("lianhun-haoyouliebiao", false));
        }
        public void OnReset()
        {

        }
        public void Dispose()
        {
            if (m_sub != null)
            {
                m_sub.UnsubscribeAll();
            }
        }

        static SalvationSoulData2()
        {
            // The registered names differ from the field names ("FrendsItems", "SelecteItem",
            // "num", "haoyouliebiao"), and templates bind through these strings.
            FriendsItemsProperty = BindableProperty.Register("FrendsItems", typeof(ObservableList<SoulCardItem>), typeof(SalvationSoulData2), new PropertyMetadata(null));
            SelectedItemProperty = BindableProperty.Register("SelecteItem", typeof(SoulCardItem), typeof(SalvationSoulData2), new PropertyMetadata(null));
            CountProperty = BindableProperty.Register("num", typeof(string), typeof(SalvationSoulData2), new PropertyMetadata(null));
            FriendListProperty = BindableProperty.Register("haoyouliebiao", typeof(string), typeof(SalvationSoulData2), new PropertyMetadata(null));
            NoFriendsProperty = BindableProperty.Register("NoFriends", typeof(App2.GuiCore.Visibility), typeof(SalvationSoulData2), new PropertyMetadata(App2.GuiCore.Visibility.Hidden));
        }
    }
}
