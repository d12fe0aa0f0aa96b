/*
 * Backs the view of another army's member list and its apply button. The constructor reads the
 * viewed army id and an apply value from the UI manager's stored values, requests that army's
 * members, and subscribes to the members-loaded event. PlayerMembers then rebuilds the rows and
 * selects the first one, and OnPropertyChanged records the selected profile and whether it is the
 * local player. Dispose drops the subscription, and DisableButton turns the apply button off.
 */
using System;
using System.Collections.Generic;
using App;
using App.ArmyMembers;
using App.Bindings2;
using App.Collections;
using App.Events.Groups;
using global::App.Bindings.Sources;
using ArmyEvents;
using global::Dependency;
using Game.Client;
using Messages;
using PlayerProfile;

namespace App.OtherArmy.Models
{//军团查看类型
    public class OtherArmyModel : ViewModelBase, IDisposable
    {
        #region members 成员
        //成员列表                                                         
        public static BindableProperty ArmyItemsProp =
            BindableProperty.Register("ArmyItems", typeof(ObservableList<ArmyMemberItem>), typeof(OtherArmyModel), new PropertyMetadata(null));
        //当前的选中项
        public static readonly BindableProperty SelectedItemProp =
            BindableProperty.Register("SelecteItem", typeof(ArmyMemberItem), typeof(OtherArmyModel), new PropertyMetadata(null));

        public static BindableProperty BtnEnabledProp =
       BindableProperty.Register("BtnEnabled", typeof(bool), typeof(OtherArmyModel), new PropertyMetadata(null));
        /// <summary>
        /// Bound under "BtnEnabled1". It is true when the selected member is someone other than the
        /// main player.
        /// </summary>
        public static BindableProperty IsNotSelfProp =
        BindableProperty.Register("BtnEnabled1", typeof(bool), typeof(OtherArmyModel), new PropertyMetadata(false));

        //军团的基本信息-序列值
        public static BindableProperty ArmyBaseProp = BindableProperty.Register("ArmyBaseDC", typeof(ArmyInfoData.ArmyInfo2), typeof(OtherArmyModel), new PropertyMetadata(null));

        //有所有成员的列表数据
        private List<PlayerProfileData> totalPlayerInfos;
        #endregion

        #region logic
        public OtherArmyModel()
        {
            items = new ObservableList<ArmyMemberItem>();
            totalPlayerInfos = new List<PlayerProfileData>();

            // Members are requested only when an army id is stored; without one, nothing is
            // requested here.
            object userWantJoin = GameGlobals.GetInstance().GetUiManager().QueryValue("ArmyId:info");
            if (userWantJoin != null)
            {
                SetValue(ArmyBaseProp, new ArmyInfoData.ArmyInfo2((int)userWantJoin, true));
                RequestSender.GetInstance().SendArmyInfoRequest((int)userWantJoin, App.Messages.ArmyInfo.ArmyInfo2.ArmyInfoType.ARMY_MEMBER, 1);

            }

            // The subscription is made whether or not an army id was stored.
            axe = new SubscriptionGroup();

            Action<ArmyEvent> action = new Action<ArmyEvent>(PlayerMembers);
            axe.SubscribeDefault(MessageKeys.ArmyMembersLoaded, action);


            //找出当前查看的军团  
            object userWantJoinA = GameGlobals.GetInstance().GetUiManager().QueryValue("ArmyApply:info");
            if (userWantJoinA != null)
            {
                // Apply is disabled when the player already belongs to a guild, or when the viewed
                // army is ranked 1 (the rank the army list stores on selection).
                if (GameGlobals.GetInstance().GetLocalPlayerState().Army.IsMyArmy() || ((int)userWantJoinA) == 1)
                {
                    SetValue(BtnEnabledProp, false);
                    return;
                }
                else
                {
                    SetValue(BtnEnabledProp, true);
                }
            }
            else
            {
                // Without an apply value, only membership decides: a player who is already in an
                // army gets a disabled button.
                if (GameGlobals.GetInstance().GetLocalPlayerState().Army.IsMyArmy())
                {
                    SetValue(BtnEnabledProp, false);
                    return;
                }
                else
                {
                    SetValue(BtnEnabledProp, true);
                }
            }
        }   

        public void RefreshItems()
        {
            // Clears and refills the same bound list, then selects the first row, or null when
            // there are none.
            items.Clear();
            // Ranks 500 and 3 are rewritten to 4 and 5 on the profiles before the rows are built,
            // matching the order used by the reward tab's sort. A rank that was already rewritten
            // stays as it is on later refreshes.
            for (int i = 0; i < totalPlayerInfos.Count; i++)
            {
                //在成员面板替换掉军衔
                if (totalPlayerInfos[i].GetRank() == 500) totalPlayerInfos[i].SetRank(4);
                else if (totalPlayerInfos[i].GetRank() == 3) totalPlayerInfos[i].SetRank(5);

                items.Add(new ArmyMemberItem(totalPlayerInfos[i]));
            }
            SetValue(ArmyItemsProp, items);
            SetValue(SelectedItemProp, items.Count > 0 ? items[0] : null);
        }

        /// <summary>
        /// Positions 1, 2 and 3 map to their own text keys and every other value to the last key.
        /// For example, 4 and 5, the values RefreshItems writes, get the last key's text.
        /// </summary>
        public static string GetArmyTitle(int armyPosition)
        {
            if (armyPosition == 1)
                return GameGlobals.GetInstance().GetCurrentUserData().GetString("juntuan-tuanzhang");
            if (armyPosition == 2)
                return GameGlobals.GetInstance().GetCurrentUserData().GetString("juntuan-futuanzhang");
            if (armyPosition == 3)
                return GameGlobals.GetInstance().GetCurrentUserData().GetString("juntuan-jingying");
            return GameGlobals.GetInstance().GetCurrentUserData().GetString("juntuan-chengyuan");
        }

        #endregion 

        public void Dispose()
        {
            if (axe != null)
            {
                axe.UnsubscribeAll();
            }
        }

        protected override void OnPropertyChanged(BindableProperty property, object oldValue, object newValue)
        {
            base.OnPropertyChanged(property, oldValue, newValue);
            // Only a non-null selection is handled, so a null selection keeps the previous
            // SelectedMember and IsNotSelf value. A selected uid equal to the main player's sets
            // IsNotSelf to false.
            if (property == SelectedItemProp)
            {
                ArmyMemberItem item = newValue as ArmyMemberItem;
                if (item != null)
                {
                    SelectedMember = item.MemberData;
                    if (SelectedMember.uid != GameGlobals.GetInstance().GetActorManager().MainPlayer.GetInfo().Uid)
                    {
                        SetValue(IsNotSelfProp, true);

                    }
                    else
                    {
                        SetValue(IsNotSelfProp, false);
                    }
                }
            }
        }

        private SubscriptionGroup axe;

        //创建的成员列表
        private ObservableList<ArmyMemberItem> items;
        //处理选中的玩家信息-记录起来
        public PlayerProfileData SelectedMember;

        //获取到的成员数据列表回调

        private void PlayerMembers(ArmyEvent obj)
        {
            // Replaces the whole list with the one held in the local player's army member info.
            // The event argument is not read.
            totalPlayerInfos = GameGlobals.GetInstance().GetLocalPlayerState().Army.GetMemberInfo().GetMembers();
            RefreshItems();
        }

        /// <summary>
        /// Called by the panel after the join request goes out, so apply stays off for this view.
        /// </summary>
        public void DisableButton()
        {
            SetValue(BtnEnabledProp, false);
        }
    }
}
