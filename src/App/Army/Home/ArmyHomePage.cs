/*
 * View model for the army home page. It lists the local player's army units as rows, sorted by a
 * table value, and shows a text line built from localized labels and the leader attack count. Rows
 * are rebuilt on both the tech and base messages, and the tech message also rebuilds the text.
 * After each rebuild, and after a popup appears for three particular Min values of an error
 * record, the selected tech row's two buttons are turned back on through the owning ArmyTechPanel.
 */
namespace App.Army.Home
{
    using App.ArmyTech;
    using App.Army.Items;
    using App.Bindings2;
    using App.Collections;
    using App.Events.Groups;
    using App.Profiles2;
    using App.Text2;
    using global::App.Bindings.Sources;
    using ArmyEvents;
    using ArmyInfoData;
    using ArmyManagement;
    using global::Dependency;
    using Game.Client;
    using Game.MessageBox;
    using global::Messages;
    using global::Models.Range;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using global::Ui;

    public class ArmyHomePage : ViewModelBase, IDisposable
    {
        public static BindableProperty Items;
        public static readonly BindableProperty SelecteItem;
        public static BindableProperty text;
        public static BindableProperty ArmyBaseDC;
        private List<ArmyManager.ArmyUnit> units;
        private ObservableList<ArmyItemModel> items;
        private SubscriptionGroup subscriptions;
        /// <summary>
        /// Read fresh from the local state on each Refresh. Its Exp and Level feed the kind 1 unit.
        /// </summary>
        private PlayerProfile2 profile;
        /// <summary>
        /// Null when the window given to the constructor is not an ArmyTechPanel. Refresh and
        /// WaitForPopup both dereference it, so the window passed in must be one.
        /// </summary>
        private ArmyTechPanel techPanel;

        static ArmyHomePage()
        {
            Items = BindableProperty.Register("Items", typeof(ObservableList<ArmyItemModel>), typeof(ArmyHomePage), new PropertyMetadata(null));
            SelecteItem = BindableProperty.Register("SelecteItem", typeof(ArmyItemModel), typeof(ArmyHomePage), new PropertyMetadata(null));
            text = BindableProperty.Register("text", typeof(string), typeof(ArmyHomePage), new PropertyMetadata(null));
            ArmyBaseDC = BindableProperty.Register("ArmyBaseDC", typeof(ArmyInfo2), typeof(ArmyHomePage), new PropertyMetadata(null));
        }

        public ArmyHomePage(BaseWindow a)
        {
            this.items = new ObservableList<ArmyItemModel>();
            int d = GameGlobals.GetInstance().GetLocalPlayerState().Energy.GetCapacityInfo().GetKind();
            this.SetValue(ArmyBaseDC, new ArmyInfo2(d, true));
            // The constructor does not call Refresh, so the rows stay empty until a base or tech
            // message arrives.
            RequestSender.GetInstance().SendNoArgRequestG();
            this.techPanel = a as ArmyTechPanel;
            this.subscriptions = new SubscriptionGroup();
            this.subscriptions.SubscribeDefault(MessageKeys.AemyTechInfo, new Action<ArmyEvent>(this.OnInfoChanged));
            this.subscriptions.SubscribeDefault(MessageKeys.ArmybaseInfo, new Action<ArmyEvent>(this.OnUnitsChanged));
            this.subscriptions.SubscribeDefault(MessageKeys.ErrorUpdate, new Action<ArmyEvent>(this.OnRangeEvent));
        }

        public void Dispose()
        {
            if (this.subscriptions != null)
            {
                this.subscriptions.UnsubscribeAll();
            }
        }

        public void UpdateText()
        {
            this.SetValue(text, this.BuildInfoText());
        }

        public void Refresh()
        {
            this.items.Clear();
            this.units = GameGlobals.GetInstance().GetLocalPlayerState().Energy.GetUnits();
            // List.Sort reorders the list returned by GetUnits in place, using CompareUnits.
            this.units.Sort((a, b) => this.CompareUnits(a, b));
            this.profile = GameGlobals.GetInstance().GetLocalPlayerState().Energy.GetTarget();
            int index = 0;
            while (index < this.units.Count)
            {
                // Only kind 1 has its numbers overwritten. Example: a profile with Level 4 and Exp
                // 120 gives the unit Level 120, a Power equal to the exp field of ArmyLv row 4,
                // and TechLevel 4.
                if (this.units[index].Kind == 1)
                {
                    this.units[index].Level = this.profile.Exp;
                    this.units[index].Power = GameGlobals.GetInstance().GetDataManager().ArmyLv().GetItem(this.profile.Level).Value.exp;
                    this.units[index].TechLevel = this.profile.Level;
                }
                this.items.Add(new ArmyItemModel(this.units[index]));
                index++;
            }
            this.SetValue(Items, this.items);
            // Turns both buttons of the panel's selected tech row back on after each rebuild.
            if (this.techPanel.SelectedTech != null)
            {
                this.techPanel.SelectedTech.SetBtnEnabled(true);
                this.techPanel.SelectedTech.SetBtnEnabledAlt(true);
            }
        }

        /// <summary>
        /// Orders by the value read from each unit kind's data row, ascending; ties fall back to
        /// the hash code difference. The value is the row's attribute 5, the one column before the ten
        /// tech-level powers that nothing else reads (the column is chosen).
        /// </summary>
        private int CompareUnits(ArmyManager.ArmyUnit a, ArmyManager.ArmyUnit b)
        {
            int valueToParse = GameGlobals.GetInstance().GetDataManager().ArmyTech().GetItem(a.Kind).Value.GetAttribute5();
            int num2 = GameGlobals.GetInstance().GetDataManager().ArmyTech().GetItem(b.Kind).Value.GetAttribute5();
            // Example: values 3 and 5 return -1, and 5 and 3 return 1.
            return ((valueToParse <= num2) ? ((valueToParse >= num2) ? (a.GetHashCode() - b.GetHashCode()) : -1) : 1);
        }

        public string BuildInfoText()
        {
            int num = GameGlobals.GetInstance().GetLocalPlayerState().Energy.GetLeaderAttack();
            // The 50000, the cap of 10 and the 100 are fixed in the text. Only the count num comes
            // from state, shown as num/10 and followed by the default color code.
            return ($"{GameGlobals.GetInstance().GetCurrentUserData().Localize("juntuan-yinliangjuanxian")}:50000         ({GameGlobals.GetInstance().GetCurrentUserData().Localize("juntuan-yinliangjuanxiancishu-1")}{num}/10{ColorPalette.DefaultColor})    {GameGlobals.GetInstance().GetCurrentUserData().Localize("juntuan-yuanbaojuanxian")}:100");
        }

        private void OnInfoChanged(ArmyEvent event_type)
        {
            this.UpdateText();
            this.Refresh();
        }

        private void OnUnitsChanged(ArmyEvent event_type)
        {
            this.Refresh();
        }

        private void OnRangeEvent(ArmyEvent event_type)
        {
            RangeRecord record = event_type as RangeRecord;
            // Only these three Min values start the wait, and other records are ignored. Every
            // message on this key must be a RangeRecord, since the cast result is dereferenced.
            if (record.Min == -1448 || record.Min == -1447 || record.Min == -1446)
            {
                GameGlobals.GetInstance().TaskManager.StartCoroutine(this.WaitForPopup(), 0);
            }
        }

        private IEnumerator WaitForPopup()
        {
            BaseWindow armyBase = null;
            // Polls once per frame until a MessageBox2 popup is open.
            while (armyBase == null)
            {
                armyBase = GameGlobals.GetInstance().GetGuiManager().GetPopup<MessageBox2>();
                if (armyBase != null)
                {
                    // Waits three frames after the popup is found, then re-enables the selected
                    // tech row's buttons. The loop ends after one more frame because armyBase is
                    // now set.
                    yield return null;
                    yield return null;
                    yield return null;
                    if (this.techPanel.SelectedTech != null)
                    {
                        this.techPanel.SelectedTech.SetBtnEnabled(true);
                        this.techPanel.SelectedTech.SetBtnEnabledAlt(true);
                    }
                }
                yield return null;
            }
        }
    }
}
