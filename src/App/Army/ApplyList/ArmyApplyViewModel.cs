/*
 * Backs the application window. It asks the server for a page of applications for the local
 * player's army kind. When the application message arrives, it copies the formation slots from the
 * local player state and rebuilds the bound rows from them. Selecting a row records its id for the
 * window's buttons; selecting the placeholder also raises the page number and requests the next
 * page. A data-update message removes the applicant whose uid matches the owner's, and both
 * subscriptions stay live until Dispose.
 */
namespace App.Army.ApplyList
{
    using App.Army.ApplyItems;
    using App.Bindings2;
    using App.Collections;
    using App.Events.Groups;
    using global::App.Bindings.Sources;
    using ArmyEvents;
    using ArmyInfoData;
    using global::Dependency;
    using Game.Client;
    using global::Messages;
    using PlayerInfo;
    using System;
    using System.Collections.Generic;

    public class ArmyApplyViewModel : ViewModelBase, IDisposable
    {
        public static BindableProperty ArmyItems;
        public static readonly BindableProperty SelecteItem;
        public static BindableProperty BtnEnabled;
        public static BindableProperty BtnEnabled1;
        public static BindableProperty BtnEnabled2;
        public static BindableProperty BtnEnabled3;
        public static BindableProperty ArmyBaseDC;
        /// <summary>
        /// Rebuilt in place by RefreshItems, and the same list instance is set on ArmyItems each
        /// time.
        /// </summary>
        private ObservableList<ArmyApplyItem> items;
        private SubscriptionGroup subscriptions;
        /// <summary>
        /// Copy of the latest formation slots. Each application message replaces it rather than
        /// extending it.
        /// </summary>
        private List<PlayerInfoData> applicants;
        /// <summary>
        /// Read by ArmyApplyTab's buttons. It is 0 on the placeholder, and it keeps its last value
        /// when the selection is cleared.
        /// </summary>
        public int selectedArmyId;
        /// <summary>
        /// Page number sent with each application request. It starts at 1, grows by 1 for every
        /// placeholder selection and is never reset.
        /// </summary>
        public int applyCount;

        static ArmyApplyViewModel()
        {
            ArmyItems = BindableProperty.Register("ArmyItems", typeof(ObservableList<ArmyApplyItem>), typeof(ArmyApplyViewModel), new PropertyMetadata(null));
            SelecteItem = BindableProperty.Register("SelecteItem", typeof(ArmyApplyItem), typeof(ArmyApplyViewModel), new PropertyMetadata(null));
            BtnEnabled = BindableProperty.Register("BtnEnabled", typeof(bool), typeof(ArmyApplyViewModel), new PropertyMetadata(null));
            BtnEnabled1 = BindableProperty.Register("BtnEnabled1", typeof(bool), typeof(ArmyApplyViewModel), new PropertyMetadata(null));
            BtnEnabled2 = BindableProperty.Register("BtnEnabled2", typeof(bool), typeof(ArmyApplyViewModel), new PropertyMetadata(null));
            BtnEnabled3 = BindableProperty.Register("BtnEnabled3", typeof(bool), typeof(ArmyApplyViewModel), new PropertyMetadata(null));
            ArmyBaseDC = BindableProperty.Register("ArmyBaseDC", typeof(ArmyInfo2), typeof(ArmyApplyViewModel), new PropertyMetadata(null));
        }

        public ArmyApplyViewModel()
        {
            this.items = new ObservableList<ArmyApplyItem>();
            this.applicants = new List<PlayerInfoData>();
            this.applyCount = 1;
            // The army kind from the local player's capacity info, used both for the ArmyInfo2
            // binding and for the first request.
            int alyr = GameGlobals.GetInstance().GetLocalPlayerState().Energy.GetCapacityInfo().GetKind();
            this.SetValue(ArmyBaseDC, new ArmyInfo2(alyr, true));
            RequestSender.GetInstance().SendArmyInfoRequest(alyr, App.Messages.ArmyInfo.ArmyInfo2.ArmyInfoType.ARMY_APPLICATION, this.applyCount);
            this.subscriptions = new SubscriptionGroup();
            this.subscriptions.SubscribeDefault(MessageKeys.ArmyapplicationInfo, new Action<ArmyEvent>(this.OnApplicationsReceived));
            this.subscriptions.SubscribeDefault(MessageKeys.ArmyDataupdataInfo, new Action<ArmyEvent>(this.OnApplicationRemoved));
            // Sets all four buttons from the rally state. Later row selections override the first
            // three of them.
            this.UpdateButtons();
        }

        public void RefreshItems()
        {
            this.items.Clear();
            for (int i = 0; i < this.applicants.Count; i++)
            {
                // Example: 3 applicants with a formation that is not full give two normal rows and
                // a placeholder third row. With only 1 applicant, the single row is the
                // placeholder.
                if (!GameGlobals.GetInstance().GetLocalPlayerState().Energy.IsFormationFull() && (i == (this.applicants.Count - 1)))
                {
                    this.items.Add(new ArmyApplyItem(this.applicants[i], true));
                }
                else
                {
                    this.items.Add(new ArmyApplyItem(this.applicants[i], false));
                }
            }
            this.SetValue(ArmyItems, this.items);
            // Selecting the first row here also runs OnPropertyChanged, which enables the buttons
            // for an applicant, and requests the next page if that row is the placeholder.
            if (this.items.Count > 0)
            {
                this.SetValue(SelecteItem, this.items[0]);
            }
        }

        public void Dispose()
        {
            if (this.subscriptions != null)
            {
                this.subscriptions.UnsubscribeAll();
            }
        }

        public void UpdateButtons()
        {
            // BtnEnabled3 is set only here, so it follows the rally state alone, while the other
            // three also follow the selection.
            if (GameGlobals.GetInstance().GetLocalPlayerState().Energy.IsRallyStarted())
            {
                this.SetValue(BtnEnabled, true);
                this.SetValue(BtnEnabled1, true);
                this.SetValue(BtnEnabled2, true);
                this.SetValue(BtnEnabled3, true);
            }
            else
            {
                this.SetValue(BtnEnabled, false);
                this.SetValue(BtnEnabled1, false);
                this.SetValue(BtnEnabled2, false);
                this.SetValue(BtnEnabled3, false);
            }
        }

        protected override void OnPropertyChanged(BindableProperty a, object b, object c)
        {
            base.OnPropertyChanged(a, b, c);
            // c is the new value, and a null c means the selection was cleared.
            if (ReferenceEquals(a, SelecteItem))
            {
                ArmyApplyItem item = c as ArmyApplyItem;
                if (item != null)
                {
                    this.selectedArmyId = item.armyId;
                    if (item.isPlaceholder)
                    {
                        // Every placeholder selection moves to the next page, including the
                        // automatic one made in RefreshItems.
                        this.applyCount++;
                        RequestSender.GetInstance().SendArmyInfoRequest(GameGlobals.GetInstance().GetLocalPlayerState().Energy.GetCapacityInfo().GetKind(), App.Messages.ArmyInfo.ArmyInfo2.ArmyInfoType.ARMY_APPLICATION, this.applyCount);
                    }
                    // The placeholder is no applicant: its id 0 would make Ignore the ignore-all
                    // request, so the answer buttons stay off on it.
                    this.SetValue(BtnEnabled, !item.isPlaceholder);
                    this.SetValue(BtnEnabled1, !item.isPlaceholder);
                    this.SetValue(BtnEnabled2, !item.isPlaceholder);
                }
                else
                {
                    this.SetValue(BtnEnabled, false);
                    this.SetValue(BtnEnabled1, false);
                    this.SetValue(BtnEnabled2, false);
                }
            }
        }

        private void OnApplicationsReceived(ArmyEvent event_type)
        {
            this.applicants.Clear();
            // The rows come from the local player state. The event argument is never read.
            List<PlayerInfoData> slots = GameGlobals.GetInstance().GetLocalPlayerState().Energy.GetFormationSlots();
            for (int i = 0; i < slots.Count; i++)
            {
                this.applicants.Add(slots[i]);
            }
            this.RefreshItems();
        }

        private void OnApplicationRemoved(ArmyEvent event_type)
        {
            for (int i = 0; i < this.applicants.Count; i++)
            {
                // Each applicant is compared with the owner uid from the local state. RefreshItems
                // then rebuilds the rows and reselects the first one.
                if (GameGlobals.GetInstance().GetLocalPlayerState().Energy.GetOwner().uid == this.applicants[i].uid)
                {
                    this.applicants.Remove(this.applicants[i]);
                }
            }
            this.RefreshItems();
        }
    }
}
