/*
 * Backs the my-army tab. The constructor publishes an ArmyInfo2 for the player's army on
 * ArmyBaseDC, requests the member list and subscribes to its answer. OnArmyMemberInfo then takes
 * the members from local player state, rebuilds the rows, and sets the leader flag and the Change
 * caption. A rebuild sorts the members, remaps two raw rank values, and restores or chooses the
 * selection; the selection handler then sets the four button flags. The view reads SelectedMember
 * and isLeader in its click handlers, and Dispose drops the subscription.
 */
using App;
using App.Bindings2;
using App.Collections;
using App.Events.Groups;
using global::App.Bindings.Sources;
using ArmyEvents;
using ArmyInfoData;
using global::Dependency;
using Game.Client;
using Messages;
using MyArmyMemberItems;
using PlayerProfile;
using System;
using System.Collections.Generic;
namespace MyArmyModel
{
    public class MyArmyViewModel:ViewModelBase, IDisposable
    {
        public static BindableProperty ArmyItems;

        public static BindableProperty JieShao;

        public static BindableProperty GongGao;

        public static BindableProperty Change;

        public static BindableProperty QQ;

        public static readonly BindableProperty SelecteItem;

        public static BindableProperty BtnEnabled;

        public static BindableProperty BtnEnabled1;

        public static BindableProperty BtnEnabled2;

        public static BindableProperty BtnEnabled3;

        public static BindableProperty ArmyBaseDC;

        private ObservableList<MyArmyMemberItem> memberItems;

        private SubscriptionGroup subscriptions;

        /// <summary>
        /// Set on every non-null selection and kept across rebuilds so that the same uid can be
        /// selected again; a null selection does not clear it.
        /// </summary>
        public PlayerProfileData SelectedMember;

        /// <summary>
        /// Replaced, not merged, by the list from local player state on each member answer.
        /// </summary>
        private List<PlayerProfileData> members;

        /// <summary>
        /// Only ever set to true, when GetTertiary returns 1; nothing sets it back to false.
        /// </summary>
        public bool isLeader;

        public MyArmyViewModel()
        {
            this.memberItems = new ObservableList<MyArmyMemberItem>();
            this.members = new List<PlayerProfileData>();
            int armyId = GameGlobals.GetInstance().GetLocalPlayerState().Energy.GetCapacityInfo().GetKind();
            this.SetValue(MyArmyViewModel.ArmyBaseDC, new ArmyInfo2(armyId, true));
            RequestSender.GetInstance().SendArmyInfoRequest(armyId, App.Messages.ArmyInfo.ArmyInfo2.ArmyInfoType.ARMY_MEMBER, 1);
            this.subscriptions = new SubscriptionGroup();
            SubscriptionGroup obj = this.subscriptions;
            string armyMemberInfoRes = MessageKeys.ArmymemberlistInfo;
            obj.SubscribeDefault(armyMemberInfoRes, new Action<ArmyEvent>(this.OnArmyMemberInfo));
        }

        public void RebuildMembers()
        {
            // Sorts by remapped rank in ascending order, then by level with the higher first, then
            // by coins with the more first, then by guild id with the lower first. The comparer
            // may already remap ranks while it sorts.
            this.members.Sort(new Comparison<PlayerProfileData>(this.CompareMembers));
            this.memberItems.Clear();
            for(int i = 0; i < this.members.Count; i++)
            {
                // Rank 500 becomes 4 and rank 3 becomes 5, before position names are looked up.
                // Doing this twice changes nothing, because 4 and 5 match neither test.
                if(this.members[i].GetRank() == 500)
                {
                    this.members[i].SetRank(4);
                }
                else if(this.members[i].GetRank() == 3)
                {
                    this.members[i].SetRank(5);
                }
                this.memberItems.Add(new MyArmyMemberItem(this.members[i]));
            }
            this.SetValue(MyArmyViewModel.ArmyItems, this.memberItems);
            // The selection is matched by uid. If no row matches, this pass sets no selection, and
            // SelectedMember keeps the old profile.
            if(this.SelectedMember != null)
            {
                for(int j = 0; j < this.memberItems.Count; j++)
                {
                    if(this.SelectedMember.uid == this.memberItems[j].member.uid)
                    {
                        this.SetValue(MyArmyViewModel.SelecteItem, this.memberItems[j]);
                    }
                }
                return;
            }
            // Used only when nothing was selected before, and needs at least one member.
            this.SetValue(MyArmyViewModel.SelecteItem, this.memberItems[0]);
        }

        /// <summary>
        /// Worked cases: ranks 1 and 5 put rank 1 first; equal ranks with levels 30 and 20 put
        /// level 30 first; with all else equal, guild ids 7 and 9 put 7 first. Ranks are remapped
        /// on the profiles themselves, as in RebuildMembers.
        /// </summary>
        private int CompareMembers(PlayerProfileData one, PlayerProfileData other)
        {
            if(one.GetRank() == 500)
            {
                one.SetRank(4);
            }
            if(other.GetRank() == 500)
            {
                other.SetRank(4);
            }
            if(one.GetRank() == 3)
            {
                one.SetRank(5);
            }
            if(other.GetRank() == 3)
            {
                other.SetRank(5);
            }
            if(one.GetRank() > other.GetRank())
            {
                return 1;
            }
            if(one.GetRank() < other.GetRank())
            {
                return -1;
            }
            if(one.GetRank() == other.GetRank())
            {
                if(one.lv > other.lv)
                {
                    return -1;
                }
                if(one.lv < other.lv)
                {
                    return 1;
                }
                if(one.lv == other.lv)
                {
                    if(one.GetCoins() > other.GetCoins())
                    {
                        return -1;
                    }
                    if(one.GetCoins() < other.GetCoins())
                    {
                        return 1;
                    }
                    if(one.GetCoins() == other.GetCoins())
                    {
                        if(one.GetGuildId() > other.GetGuildId())
                        {
                            return 1;
                        }
                        if(one.GetGuildId() < other.GetGuildId())
                        {
                            return -1;
                        }
                    }
                }
            }
            // When every key is equal, the order falls to the difference of the two hash codes.
            return one.GetHashCode() - other.GetHashCode();
        }

        /// <summary>
        /// Ranks 1, 2 and 5 each have their own localization key. Any other value, including 4
        /// remapped from 500, gets the fourth key.
        /// </summary>
        public static string GetPositionName(int index)
        {
            if(index == 1)
            {
                return GameGlobals.GetInstance().GetCurrentUserData().Localize("juntuan-tuanzhang");
            }
            if(index == 2)
            {
                return GameGlobals.GetInstance().GetCurrentUserData().Localize("juntuan-futuanzhang");
            }
            if(index == 5)
            {
                return GameGlobals.GetInstance().GetCurrentUserData().Localize("juntuan-chengyuan");
            }
            return GameGlobals.GetInstance().GetCurrentUserData().Localize("juntuan-rongyuzhanglao");
        }

        public void Dispose()
        {
            if(this.subscriptions != null)
            {
                this.subscriptions.UnsubscribeAll();
            }
        }

        protected override void OnPropertyChanged(BindableProperty dp, object old, object curr)
        {
            base.OnPropertyChanged(dp, old, curr);
            if(dp == MyArmyViewModel.SelecteItem)
            {
                MyArmyMemberItem item = curr as MyArmyMemberItem;
                if(item != null)
                {
                    this.SelectedMember = item.member;
                    // The starting state is BtnEnabled1 on and BtnEnabled off; the branches below
                    // adjust these flags and BtnEnabled3.
                    this.SetValue(MyArmyViewModel.BtnEnabled1, true);
                    this.SetValue(MyArmyViewModel.BtnEnabled, false);
                    int armyLv = GameGlobals.GetInstance().GetLocalPlayerState().Energy.GetCapacityInfo().GetLevel();
                    // On the player's own row, BtnEnabled, BtnEnabled1 and BtnEnabled3 are all
                    // turned off.
                    if(this.SelectedMember.uid == GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo().Uid)
                    {
                        this.SetValue(MyArmyViewModel.BtnEnabled, false);
                        this.SetValue(MyArmyViewModel.BtnEnabled1, false);
                        this.SetValue(MyArmyViewModel.BtnEnabled3, false);
                    }
                    else if(GameGlobals.GetInstance().GetLocalPlayerState().Energy.IsRallyActive())
                    {
                        this.SetValue(MyArmyViewModel.BtnEnabled, true);
                        this.SetValue(MyArmyViewModel.BtnEnabled3, true);
                    }
                    else if(armyLv != 3 && this.SelectedMember.GetRank() == 5)
                    {
                        this.SetValue(MyArmyViewModel.BtnEnabled3, true);
                    }
                    else
                    {
                        this.SetValue(MyArmyViewModel.BtnEnabled3, false);
                    }
                    // BtnEnabled2 is worked out again only for non-leaders: it is on while a rally
                    // is active and the row is not the player's own. For a leader it keeps the
                    // true value set in OnArmyMemberInfo.
                    if(!this.isLeader)
                    {
                        if(GameGlobals.GetInstance().GetLocalPlayerState().Energy.IsRallyActive() && this.SelectedMember.uid != GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo().Uid)
                        {
                            this.SetValue(MyArmyViewModel.BtnEnabled2, true);
                            return;
                        }
                        this.SetValue(MyArmyViewModel.BtnEnabled2, false);
                    }
                }
                else
                {
                    // BtnEnabled2 is left as it was.
                    this.SetValue(MyArmyViewModel.BtnEnabled, false);
                    this.SetValue(MyArmyViewModel.BtnEnabled1, false);
                    this.SetValue(MyArmyViewModel.BtnEnabled3, false);
                }
            }
        }

        private void OnArmyMemberInfo(ArmyEvent e)
        {
            // RebuildMembers sorts this list and remaps ranks in it.
            this.members = GameGlobals.GetInstance().GetLocalPlayerState().Energy.GetMarch().GetMembers();
            // The rebuild runs before isLeader is set, so on the first answer the selection
            // handler works out BtnEnabled2 as for a non-leader. The leader check below then
            // forces it to true.
            this.RebuildMembers();
            if(GameGlobals.GetInstance().GetLocalPlayerState().Energy.GetMarch().GetTertiary() == 1)
            {
                this.isLeader = true;
                this.SetValue(MyArmyViewModel.BtnEnabled2, true);
            }
            // The Change caption uses one translated key while a rally is active and the other key
            // otherwise.
            if(GameGlobals.GetInstance().GetLocalPlayerState().Energy.IsRallyActive())
            {
                this.SetValue(MyArmyViewModel.Change, GameGlobals.GetInstance().GetCurrentUserData().Translate("juntuan-tuanzhangshanrang", false));
                return;
            }
            this.SetValue(MyArmyViewModel.Change, GameGlobals.GetInstance().GetCurrentUserData().Translate("juntuan-tanhe", false));
        }

        static MyArmyViewModel()
        {
            ArmyItems = BindableProperty.Register("ArmyItems", typeof(ObservableList<MyArmyMemberItem>), typeof(MyArmyViewModel), new PropertyMetadata(null));
            JieShao = BindableProperty.Register("JieShao", typeof(string), typeof(MyArmyViewModel), new PropertyMetadata(""));
            GongGao = BindableProperty.Register("GongGao", typeof(string), typeof(MyArmyViewModel), new PropertyMetadata(""));
            Change = BindableProperty.Register("Change", typeof(string), typeof(MyArmyViewModel), new PropertyMetadata(""));
            QQ = BindableProperty.Register("QQ", typeof(string), typeof(MyArmyViewModel), new PropertyMetadata(""));
            SelecteItem = BindableProperty.Register("SelecteItem", typeof(MyArmyMemberItem), typeof(MyArmyViewModel), new PropertyMetadata(null));
            BtnEnabled = BindableProperty.Register("BtnEnabled", typeof(bool), typeof(MyArmyViewModel), new PropertyMetadata(false));
            BtnEnabled1 = BindableProperty.Register("BtnEnabled1", typeof(bool), typeof(MyArmyViewModel), new PropertyMetadata(false));
            BtnEnabled2 = BindableProperty.Register("BtnEnabled2", typeof(bool), typeof(MyArmyViewModel), new PropertyMetadata(false));
            BtnEnabled3 = BindableProperty.Register("BtnEnabled3", typeof(bool), typeof(MyArmyViewModel), new PropertyMetadata(false));
            ArmyBaseDC = BindableProperty.Register("ArmyBaseDC", typeof(ArmyInfo2), typeof(MyArmyViewModel), new PropertyMetadata(null));
        }
    }
}
