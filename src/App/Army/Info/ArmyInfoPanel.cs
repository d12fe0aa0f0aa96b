/*
 * View model for the army activity list. It loads the ArmyActivity table records, orders them by
 * field 3 in ascending order, and shows one ArmyUnlockItem for each record except id 2. It also
 * sets the ArmyBaseDC binding and requests base army info, page 1, for the local player's army
 * kind. The constructor builds the rows through Refresh.
 */
namespace App.Army.Info
{
    using App.Army.UnlockItems;
    using App.Bindings2;
    using App.Collections;
    using App.Events.Groups;
    using global::App.Bindings.Sources;
    using ArmyEvents;
    using ArmyInfoData;
    using global::Dependency;
    using Game.Client;
    using global::Messages;
    using ProfileMessages;
    using System;
    using System.Collections.Generic;

    public class ArmyInfoPanel : ViewModelBase, IDisposable
    {
        public static BindableProperty Items;
        public static readonly BindableProperty SelecteItem;
        public static BindableProperty ArmyBaseDC;
        private ObservableList<ArmyUnlockItem> items;
        private List<ProfileRecord> records;
        private SubscriptionGroup subscriptions;
        /// <summary>
        /// Created once and shared by all instances, so each instance subscribes the same delegate.
        /// </summary>
        private static Action<ArmyEvent> cachedHandler;

        static ArmyInfoPanel()
        {
            Items = BindableProperty.Register("Items", typeof(ObservableList<ArmyUnlockItem>), typeof(ArmyInfoPanel), new PropertyMetadata(null));
            SelecteItem = BindableProperty.Register("SelecteItem", typeof(ArmyUnlockItem), typeof(ArmyInfoPanel), new PropertyMetadata(null));
            ArmyBaseDC = BindableProperty.Register("ArmyBaseDC", typeof(ArmyInfo2), typeof(ArmyInfoPanel), new PropertyMetadata(null));
        }

        public ArmyInfoPanel()
        {
            this.items = new ObservableList<ArmyUnlockItem>();
            this.records = new List<ProfileRecord>();
            int alyr = GameGlobals.GetInstance().GetLocalPlayerState().Energy.GetCapacityInfo().GetKind();
            this.SetValue(ArmyBaseDC, new ArmyInfo2(alyr, true));
            RequestSender.GetInstance().SendArmyInfoRequest(alyr, App.Messages.ArmyInfo.ArmyInfo2.ArmyInfoType.ARMY_BASE, 1);
            this.subscriptions = new SubscriptionGroup();
            if (cachedHandler == null)
            {
                cachedHandler = new Action<ArmyEvent>(ArmyInfoPanel.OnArmyBaseChanged);
            }
            this.subscriptions.SubscribeDefault(MessageKeys.ArmybaseInfo, cachedHandler);
            this.Refresh();
        }

        public void Dispose()
        {
            if (this.subscriptions != null)
            {
                this.subscriptions.UnsubscribeAll();
            }
        }

        public void Refresh()
        {
            // Replaces records with the table's list, which SortArmyList then reorders in place.
            this.records = GameGlobals.GetInstance().GetDataManager().ArmyActivity().GetItems();
            this.SortArmyList();
            this.items.Clear();
            for (int i = 0; i < this.records.Count; i++)
            {
                // Record id 2 gets no row. Each row is keyed by the record's field 8, not by its
                // id.
                if (this.records[i].id != 2)
                {
                    this.items.Add(new ArmyUnlockItem(this.records[i], this.records[i].GetField8()));
                }
            }
            this.SetValue(Items, this.items);
        }

        /// <summary>
        /// Bubble sort by field 3, ascending. Each pass moves the largest remaining value to the
        /// end, and equal values keep their order because only strictly greater values swap.
        /// Example: 5, 2, 9, 2 becomes 2, 5, 2, 9 after the first pass and 2, 2, 5, 9 after the
        /// second.
        /// </summary>
        public void SortArmyList()
        {
            for (int i = 0; i < this.records.Count; i++)
            {
                for (int j = 0; j < ((this.records.Count - i) - 1); j++)
                {
                    if (this.records[j].GetField3() > this.records[j + 1].GetField3())
                    {
                        ProfileRecord efd = this.records[j];
                        this.records[j] = this.records[j + 1];
                        this.records[j + 1] = efd;
                    }
                }
            }
        }

        private static void OnArmyBaseChanged(ArmyEvent event_type)
        {
        }
    }
}
