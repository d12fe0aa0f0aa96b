/*
 * Drives the reward distribution tab. It requests the army's reward stock and member list, and
 * rebuilds the bound lists when the matching loaded events reach getArmyReward and
 * getPlayerMembers, which call UpdatePrize and LoadMembers. The give button is enabled only while
 * an item and a member are picked by an army leader. The picked ids live in static fields shared
 * by every instance, and each constructor resets them to 0. Dispose drops the event subscriptions.
 */
using System;
using System.Collections.Generic;
using App;
using App.ArmyReward.Items;
using App.Bindings2;
using App.Collections;
using App.Events.Groups;
using App.Text2;
using global::App.Bindings.Sources;
using ArmyEvents;
using global::Dependency;
using Game.Client;
using Messages;
using Models.Gem;
using PlayerProfile;
using UiText;
using Wire.Tally;

namespace App.ArmyReward.Models
{
    //军团福利发放
    public class ArmyRewardModel : ViewModelBase, IDisposable
    {
        #region members 成员
        public static BindableProperty RewardItemsProp =
         BindableProperty.Register("Items", typeof(ObservableList<RewardItem>), typeof(ArmyRewardModel), new PropertyMetadata(null));
        public static readonly BindableProperty SelectedRewardProp =
            BindableProperty.Register("SelecteItem", typeof(RewardItem), typeof(ArmyRewardModel), new PropertyMetadata(null));

        public static BindableProperty MembersProp =
          BindableProperty.Register("Members", typeof(ObservableList<TextLabel>), typeof(ArmyRewardModel), new PropertyMetadata(null));

        public static readonly BindableProperty SelectedMemberProp =
      BindableProperty.Register("SelecteMember", typeof(TextLabel), typeof(ArmyRewardModel), new PropertyMetadata(null));

        public static readonly BindableProperty ButtonEnabledProp =
       BindableProperty.Register("BtnEnabled", typeof(bool), typeof(ArmyRewardModel), new PropertyMetadata(false));

        /// <summary>
        /// Starts hidden. UpdatePrize shows it only when no item with a positive count remains.
        /// </summary>
        public static BindableProperty NoRewardVisibilityProp = BindableProperty.Register("NoReward", typeof(App2.GuiCore.Visibility), typeof(ArmyRewardModel), new PropertyMetadata(App2.GuiCore.Visibility.Hidden));

        //军团的基本信息-序列值
        public static BindableProperty ArmyBaseProp = BindableProperty.Register("ArmyBaseDC", typeof(ArmyInfoData.ArmyInfo2), typeof(ArmyRewardModel), new PropertyMetadata(null));

        /// <summary>
        /// Static, so the last picks carry over between models until a constructor resets them. A
        /// value of 0 means nothing is picked, which keeps the button disabled.
        /// </summary>
        public static int SelectedMemberId;
        public static int SelectedItemId;
        #endregion

        #region logic
        public ArmyRewardModel()
        {
            items = new ObservableList<RewardItem>();
            int armyID = GameGlobals.GetInstance().GetLocalPlayerState().Army.GetArmyInfo().GetArmyId();
            SetValue(ArmyBaseProp, new ArmyInfoData.ArmyInfo2(armyID, true));
            // Both requests go out before the subscriptions below are made. The handlers expect
            // the answers as ArmyRewardLoaded and ArmyMembersLoaded events.
            RequestSender.GetInstance().SendArmyInfoRequest(armyID, App.Messages.ArmyInfo.ArmyInfo2.ArmyInfoType.ARMY_REWARD, 1);
            RequestSender.GetInstance().SendArmyInfoRequest(armyID, App.Messages.ArmyInfo.ArmyInfo2.ArmyInfoType.ARMY_MEMBER, 1);

            SelectedItemId = 0;
            SelectedMemberId = 0;

            action = new SubscriptionGroup();
            action.SubscribeDefault(MessageKeys.ArmyRewardLoaded, new Action<ArmyEvent>(getArmyReward));
            action.SubscribeDefault(MessageKeys.ArmyMembersLoaded, new Action<ArmyEvent>(getPlayerMembers));
        }

        public void LoadMembers()
        {
            ObservableList<TextLabel> playersList = new ObservableList<TextLabel>();
            //有数据列表
            List<PlayerProfileData> datas = GameGlobals.GetInstance().GetLocalPlayerState().Army.GetMemberInfo().GetMembers();

            // Sorts the list returned by GetMembers in place, using the comparer below.
            datas.Sort(Sort);

            for (int i = 0; i < datas.Count; i++)
            {//成员名称，序列值
                // Each label carries the member's uid as extra data, which OnPropertyChanged casts
                // back to int as SelectedMemberId.
                playersList.Add(new TextLabel(ColorPalette.DefaultColor + datas[i].GetName(), datas[i].uid));
            }

            //成员列表
            SetValue(MembersProp, playersList);
        }

        /// <summary>
        /// Orders by remapped rank ascending, then level descending, then coins descending, then by
        /// hash code. For example, rank 1 at level 30 comes before rank 1 at level 20. Ranks 500
        /// and 3 are compared as 4 and 5.
        /// </summary>
        int Sort(PlayerProfileData p12, PlayerProfileData p11)
        {
            int r12 = p12.GetRank();
            int r11 = p11.GetRank();
            // With this remap, ranks 1, 2, 500 and 3 sort in exactly that order.
            if (r12 == 500)
            {
                r12 = 4;
            }
            
            if (r11 == 500)
            {
                r11 = 4;
            }
            

            if (r12 == 3)
            {
                r12 = 5;
            }
            if (r11 == 3)
            {
                r11 = 5;
            }

            if (r12 > r11)
            {
                return 1;
            }

            if (r12 < r11)
            {
                return -1;
            }
            if (r12 == r11)
            {

                //等级
                if (p12.lv > p11.lv)
                {
                    return -1;
                }
                if (p12.lv < p11.lv)
                {
                    return 1;
                }
     
                if (p12.lv == p11.lv)
                {
                    //贡献进行排序
                    if (p12.GetCoins() > p11.GetCoins())
                    {
                        return -1;
                    }

                    if (p12.GetCoins() < p11.GetCoins())
                    {
                        return 1;
                    }

                }
            }

            return p12.GetHashCode() - p11.GetHashCode();
        }

        /// <summary>
        /// Rebuilds the reward list in place from the tally. Each entry gets a row model, but only
        /// entries with a positive count are listed. If an entry matches the remembered
        /// SelectedItemId, its new row becomes the selection, so a pick carries over a reload.
        /// </summary>
        private void UpdatePrize(TallyList arr)
        {
            items.Clear();

            RewardItem select = null;
        
            for (int i = 0; i < arr.item.Count; i++)
            {

                // The row, including its item table lookup, is built before the count check, so
                // zero-count entries are looked up and then dropped.
                RewardItem AC = new RewardItem(arr.item[i].itemId, arr.item[i].GetCount());

                if (arr.item[i].GetCount() > 0)
                {
                    items.Add(AC);

                    if (SelectedItemId == arr.item[i].itemId)
                    {
                        select = AC;
                    }
                }
            }

            // With nothing listed, the button state is recomputed at once, and an items.Count of 0
            // makes SetBtnVisiable disable it.
            if (items.Count <= 0)
            {
                SetValue(NoRewardVisibilityProp, App2.GuiCore.Visibility.Visible);
                SetBtnVisiable();
            }
            else
            {
                SetValue(NoRewardVisibilityProp, App2.GuiCore.Visibility.Hidden);
            }

            SetValue(RewardItemsProp, items);
            // select stays null when the remembered item is gone or has no stock.
            SetValue(SelectedRewardProp, select);

        }

        public void Dispose()
        {
            action.UnsubscribeAll();
        }

        /// <summary>
        /// Records the picked reward or member and recomputes the button state. A null selection
        /// does not clear the stored id, so the previous id stays in place.
        /// </summary>
        protected override void OnPropertyChanged(BindableProperty property, object oldValue, object newValue)
        {
            base.OnPropertyChanged(property, oldValue, newValue);

            if (property == SelectedRewardProp)
            {
                RewardItem item = newValue as RewardItem;
                if (item != null)
                {
                    SelectedItemId = item.ItemId;
                }

                SetBtnVisiable();
                return;
            }

            if (property == SelectedMemberProp)
            {
                TextLabel member = newValue as TextLabel;
                if (member != null)
                {
                    // extraData holds the uid stored by LoadMembers, unboxed back to int.
                    SelectedMemberId = (int)member.extraData;
                }

                SetBtnVisiable();
            }

        }

        /// <summary>
        /// 设置按钮的显示
        /// </summary>
        private void SetBtnVisiable()
        {
            // All four conditions must hold: a positive item id, a positive member id, the local
            // player is army leader, and the list has at least one row. For example, a leader who
            // has picked item 5 and member 7 still gets a disabled button if the list is empty.
            if (SelectedItemId > 0 && SelectedMemberId > 0 && GameGlobals.GetInstance().GetLocalPlayerState().Army.IsLeader() && items.Count>0)
            {
                SetValue(ButtonEnabledProp, true);
            }
            else
            {
                SetValue(ButtonEnabledProp, false);
            }
        }
        #endregion


        /// <summary>
        /// Subscriptions made in the constructor. Dispose releases them all.
        /// </summary>
        SubscriptionGroup action;
        //本地构建的奖励列表
        private ObservableList<RewardItem> items;

        private void getArmyReward(ArmyEvent obj)
        {
            // Expects the event object to be a GemRecord and passes its tally on to UpdatePrize.
            GemRecord list = (object)obj as GemRecord;
            UpdatePrize(list.Tally);
        }

        private void getPlayerMembers(ArmyEvent obj)
        {
            // Reloads the members from the local player's army state. The event argument is not
            // read.
            LoadMembers();
        }
    }
}
