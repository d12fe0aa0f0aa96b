/*
 * Drives the army list panel. The constructor requests page 1 of the army list and subscribes to
 * the list answer and to a data-update message. Each list answer appends the local player state's
 * group units to armies and rebuilds the rows with the first row selected. Selecting a row records
 * its Id, sends its Rank to the UI manager and sets the two button flags; selecting a non-member
 * row also requests the next page. Dispose drops both subscriptions.
 */
using App;
using App.Bindings2;
using App.Collections;
using App.Events.Groups;
using App.Messages.ArmyInfo;
using global::App.Bindings.Sources;
using ArmyEvents;
using ArmyListItems;
using global::Dependency;
using Game.Client;
using Messages;
using PlayerStatus;
using System;
using System.Collections.Generic;
using Wire.Stamp;
namespace ArmyPanel
{
    public class ArmyListViewModel:ViewModelBase, IDisposable
    {
        public static BindableProperty ArmyItems;

        public static readonly BindableProperty SelecteItem;

        public static BindableProperty BtnEnabled;

        public static BindableProperty BtnEnabled1;

        /// <summary>
        /// A single list is reused: each rebuild clears and refills it, then sets it on ArmyItems
        /// again.
        /// </summary>
        private ObservableList<ArmyListItem> items;

        private int selectedId;

        /// <summary>
        /// Starts at 1 to match the constructor's request and rises by one each time a non-member
        /// row is selected; nothing lowers it.
        /// </summary>
        private int page;

        private SubscriptionGroup subscriptions;

        /// <summary>
        /// OnArmyListInfo appends to this list without clearing it first, so it grows with every
        /// list answer.
        /// </summary>
        private List<PlayerStatusData> armies;

        private List<StampRecord> stamps;

        public ArmyListViewModel()
        {
            items = new ObservableList<ArmyListItem>();
            page = 1;
            armies = new List<PlayerStatusData>();
            stamps = new List<StampRecord>();
            ArmyInfo2.ArmyInfoType type = ArmyInfo2.ArmyInfoType.ARMY_LIST;
            int times = 1;
            RequestSender.GetInstance().SendArmyInfoRequest(GameGlobals.GetInstance().GetLocalPlayerState().Energy.GetCapacityInfo().GetKind(), type, times);
            subscriptions = new SubscriptionGroup();
            SubscriptionGroup obj = subscriptions;
            string armyListInfoRes = MessageKeys.ArmylistInfo;
            obj.SubscribeDefault(armyListInfoRes, new Action<ArmyEvent>(this.OnArmyListInfo));
            SubscriptionGroup obj2 = subscriptions;
            string armyListChangeRank = MessageKeys.ArmyDataupdataInfo;
            obj2.SubscribeDefault(armyListChangeRank, new Action<ArmyEvent>(this.OnArmyRankChanged));
        }

        public void Reset()
        {
        }

        public void Dispose()
        {
            if(this.subscriptions != null)
            {
                this.subscriptions.UnsubscribeAll();
            }
        }

        public void RebuildItems(int index = 0)
        {
            this.items.Clear();
            GameGlobals.GetInstance().GetLocalPlayerState().Energy.GetGroupCount();
            for(int i = 0; i < this.armies.Count; i++)
            {
                // Only the last army becomes a non-member row, and only while the group is not
                // full; e.g. with three armies and a group that is not full, rows 1 and 2 are
                // member rows and row 3 is the non-member row. The index passed in is i + 1, so
                // positions are 1-based.
                if(!GameGlobals.GetInstance().GetLocalPlayerState().Energy.IsGroupFull() && i == this.armies.Count - 1)
                {
                    this.items.Add(new ArmyListItem(this.armies[i], false, i + 1));
                }
                else
                {
                    this.items.Add(new ArmyListItem(this.armies[i], true, i + 1));
                }
            }
            this.SetValue(ArmyListViewModel.ArmyItems, this.items);
            // Setting the selection runs OnPropertyChanged below. Callers pass either 0 or the
            // index of an army that exists, and they call this only after armies has at least one
            // entry.
            this.SetValue(ArmyListViewModel.SelecteItem, this.items[index]);
        }

        protected override void OnPropertyChanged(BindableProperty dp, object old, object curr)
        {
            base.OnPropertyChanged(dp, old, curr);
            if(dp == ArmyListViewModel.SelecteItem)
            {
                ArmyListItem item = curr as ArmyListItem;
                if(item != null)
                {
                    this.selectedId = item.Id;
                    GameGlobals.GetInstance().GetUiManager().SetValue("ArmyApply:info", item.Rank);
                    this.SetValue(ArmyListViewModel.BtnEnabled, true);
                    this.SetValue(ArmyListViewModel.BtnEnabled1, true);
                    // BtnEnabled1 stays on only when Rank is not 1 and HasCapacityUsed is false;
                    // e.g. a Rank of 1 turns it off even when no capacity is used.
                    if(item.Rank == 1 || GameGlobals.GetInstance().GetLocalPlayerState().Energy.HasCapacityUsed())
                    {
                        this.SetValue(ArmyListViewModel.BtnEnabled1, false);
                    }
                    // The request for the incremented page leads to a later list answer, which
                    // appends the new armies and rebuilds the rows with row 0 selected.
                    if(!item.IsMine)
                    {
                        this.page++;
                        ArmyInfo2.ArmyInfoType type = ArmyInfo2.ArmyInfoType.ARMY_LIST;
                        int times = this.page;
                        RequestSender.GetInstance().SendArmyInfoRequest(GameGlobals.GetInstance().GetLocalPlayerState().Energy.GetCapacityInfo().GetKind(), type, times);
                        return;
                    }
                }
                else
                {
                    // A null selection turns both buttons off but keeps the last selectedId.
                    this.SetValue(ArmyListViewModel.BtnEnabled, false);
                    this.SetValue(ArmyListViewModel.BtnEnabled1, false);
                }
            }
        }

        public int GetSelectedId()
        {
            return this.selectedId;
        }

        private void OnArmyListInfo(ArmyEvent e)
        {
            for(int i = 0; i < GameGlobals.GetInstance().GetLocalPlayerState().Energy.GetGroupUnits().Count; i++)
            {
                this.armies.Add(GameGlobals.GetInstance().GetLocalPlayerState().Energy.GetGroupUnits()[i]);
            }
            if(this.armies.Count > 0)
            {
                this.RebuildItems(0);
            }
        }

        private void OnArmyRankChanged(ArmyEvent e)
        {
            // Each army whose player id equals GetOwner().GetVertical() gets gems set to 1 and is
            // selected again through a rebuild. That reruns the selection handler, which now sees
            // Rank 1 and turns BtnEnabled1 off.
            for(int i = 0; i < this.armies.Count; i++)
            {
                if(GameGlobals.GetInstance().GetLocalPlayerState().Energy.GetOwner().GetVertical() == this.armies[i].GetPlayerId())
                {
                    this.armies[i].SetGems(1);
                    this.RebuildItems(i);
                }
            }
        }

        static ArmyListViewModel()
        {
            ArmyItems = BindableProperty.Register("ArmyItems", typeof(ObservableList<ArmyListItem>), typeof(ArmyListViewModel), new PropertyMetadata(null));
            SelecteItem = BindableProperty.Register("SelecteItem", typeof(ArmyListItem), typeof(ArmyListViewModel), new PropertyMetadata(null));
            BtnEnabled = BindableProperty.Register("BtnEnabled", typeof(bool), typeof(ArmyListViewModel), new PropertyMetadata(false));
            BtnEnabled1 = BindableProperty.Register("BtnEnabled1", typeof(bool), typeof(ArmyListViewModel), new PropertyMetadata(false));
        }
    }
}
