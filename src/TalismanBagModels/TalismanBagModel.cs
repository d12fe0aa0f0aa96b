/*
 * Drives the talisman bag tab. It shows a role list, the selected role's equipment slots, a
 * 32-cell bag of pending talismans and a detail panel for the selected talisman. LoadRoles builds
 * the role list and the bag. Choosing a role rebuilds its slots, and choosing a slot or a bag cell
 * sets SelectedItem and ShowType and fills the detail panel, each choice clearing the other.
 * Server events for talisman info and talisman changes either rebuild both lists or play a
 * promotion effect.
 */
namespace TalismanBagModels
{
    using App;
    using App.Bindings2;
    using App.Collections;
    using App.Events.Groups;
    using App.ItemRecords;
    using App.Items2;
    using App.Labels4;
    using App.Localization;
    using App.Player.Profile;
    using App.Text2;
    using global::App.Bindings.Sources;
    using ArmyEvents;
    using BagItems;
    using BodyItems;
    using global::Dependency;
    using Game.Talismans;
    using GameData.Items;
    using ItemWrappers;
    using Models.Units;
    using RoleItems;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using TalismanBagViews;
    using UiFactories;
    using UnityEngine;
    using Widgets;
    using Visibility = App2.GuiCore.Visibility;

    internal class TalismanBagModel : ViewModelBase, IDisposable
    {
        public static BindableProperty Roles;
        public static BindableProperty SelectedRole;
        public static BindableProperty BodyList;
        public static BindableProperty SelectedBody;
        public static BindableProperty Icon;
        public static BindableProperty ExpDes;
        public static BindableProperty AttrDes;
        public static BindableProperty UpDownText;
        public static BindableProperty BagList;
        public static BindableProperty SelectedBag;
        public static BindableProperty ShowMessage;
        public static BindableProperty NameText;
        public static BindableProperty SplitList;
        public static BindableProperty CannotUp;
        public static BindableProperty UpEnabled;
        public static BindableProperty MaxLv;
        public static BindableProperty NotMax;
        private ObservableList<RoleItem> roleItems;
        /// <summary>
        /// This is the same list instance for the model's whole life. RefreshBag clears and refills
        /// it in place, so the BagList binding always holds this one object.
        /// </summary>
        private ObservableList<BagItem> bagItems;
        /// <summary>
        /// Runs once, and is then cleared, on the next change of SelectedBag, before the new cell
        /// is read.
        /// </summary>
        public Action PendingAction;
        public int SelectedRoleId;
        public ItemRecord SelectedItem;
        /// <summary>
        /// Starts as None. Bag or Body records which list supplied SelectedItem; the refreshes use
        /// it to decide whether to reselect, and UpdateUpDownText uses it to pick the button text.
        /// </summary>
        public CurrShowType ShowType;
        public bool IsPending;
        private SubscriptionGroup subscriptions;
        private TalismanBagTab tab;
        /// <summary>
        /// Set from the last bag cell chosen. RefreshBag uses it to reselect the same position
        /// after the bag is rebuilt.
        /// </summary>
        public int PreferredBagIndex;

        /// <summary>
        /// The constructor only subscribes; the lists stay empty until the tab calls LoadRoles. The
        /// owner tab is kept so the promotion effect can find its "effect" element.
        /// </summary>
        public TalismanBagModel(TalismanBagTab owner)
        {
            this.roleItems = new ObservableList<RoleItem>();
            this.bagItems = new ObservableList<BagItem>();
            this.ShowType = CurrShowType.None;
            Action<ArmyEvent> call = null;
            Action<ArmyEvent> action2 = null;
            this.tab = owner;
            this.subscriptions = new SubscriptionGroup();
            SubscriptionGroup group = this.subscriptions;
            string eventName = "talisman:info";
            if (call == null)
            {
                call = new Action<ArmyEvent>(this.OnTalismanInfo);
            }
            group.SubscribeDefault(eventName, call);
            SubscriptionGroup group2 = this.subscriptions;
            string str2 = "talisman:change";
            if (action2 == null)
            {
                action2 = new Action<ArmyEvent>(this.OnTalismanChange);
            }
            group2.SubscribeDefault(str2, action2);
        }

        public void Dispose()
        {
            if (this.subscriptions != null)
            {
                this.subscriptions.UnsubscribeAll();
            }
        }

        /// <summary>
        /// With no SelectedItem no talisman matches.
        /// </summary>
        private bool IsSelectedTalisman(Talisman2 talisman)
        {
            return (this.SelectedItem != null) && (talisman.index == this.SelectedItem.Rank);
        }

        /// <summary>
        /// Builds the resource labels shown for splitting a talisman of the given config at the
        /// given level. It adds one label for each config attribute from 8 to 11 that is positive.
        /// Attributes 10 and 11 share one icon but use different text.
        /// </summary>
        private ObservableList<IconLabel> BuildSplitList(int configId, int level)
        {
            ObservableList<IconLabel> labels = new ObservableList<IconLabel>();
            TextLocalizer localizer = GameGlobals.GetInstance().GetCurrentUserData();
            ItemRef<ItemInfo> item = GameGlobals.GetInstance().GetDataManager().Talisman().GetItem(configId);
            if (item.Value.GetAttr8() > 0)
            {
                int num = item.Value.GetAttr8();
                // The first amount grows with level: each level above 1 adds attribute 12 times a
                // doubling factor. For example, attribute 8 = 10, attribute 12 = 5 and level 3
                // give 10 + 5×1 + 5×2 = 25. A level of 1 or below adds nothing.
                for (int i = 0; i < (level - 1); i++)
                {
                    num += (int)(item.Value.GetAttr12() * Math.Pow(2.0, i));
                }
                labels.Add(new IconLabel("jinghun", ColorPalette.DefaultColor + localizer.Translate("fabao-jinghun", false) + "X" + num));
            }
            if (item.Value.GetAttr9() > 0)
            {
                labels.Add(new IconLabel("zisesuipian", ColorPalette.DefaultColor + localizer.Translate("fabao-zise", false) + "X" + item.Value.GetAttr9()));
            }
            if (item.Value.GetAttr10() > 0)
            {
                labels.Add(new IconLabel("jinsesuipian", ColorPalette.DefaultColor + localizer.Translate("fabao-jinse", false) + "X" + item.Value.GetAttr10()));
            }
            if (item.Value.GetAttr11() > 0)
            {
                labels.Add(new IconLabel("jinsesuipian", ColorPalette.DefaultColor + localizer.Translate("fabao-chengse", false) + "X" + item.Value.GetAttr11()));
            }
            return labels;
        }

        /// <summary>
        /// Fills the role rows: first the main player, then each working partner, then -1
        /// placeholders up to nine rows in all. For example, three partners give 1 + 3 + 5 = 9
        /// rows. With eight or more partners no placeholder is added.
        /// </summary>
        public void LoadRoles()
        {
            this.roleItems.Add(new RoleItem(GameConstants.GameConstants2.MinRoleId));
            List<PlayerProfile2> list = GameGlobals.GetInstance().GetLocalPlayerState().GetWorkingPartners();
            for (int i = 0; i < list.Count; i++)
            {
                this.roleItems.Add(new RoleItem(list[i].partnerId));
            }
            for (int j = list.Count + 1; j < 9; j++)
            {
                this.roleItems.Add(new RoleItem(-1));
            }
            this.SetValue(Roles, this.roleItems);
            // Choosing the first row goes through the SelectedRole branch of OnPropertyChanged.
            // That branch sets SelectedRoleId and builds the slot list before the bag is built
            // below.
            this.SetValue(SelectedRole, this.roleItems[0]);
            this.RefreshBag();
            this.UpdateMessageVisibility();
        }

        /// <summary>
        /// A coroutine that plays two effects in turn on the tab's "effect" element over about two
        /// seconds. A timer starts at 2 and counts down by frame time. The first effect lives until
        /// the timer falls to 1 and is then destroyed. The second effect lives until the timer
        /// reaches 0.
        /// </summary>
        private IEnumerator PlayPromoteEffect()
        {
            GuiElement effectParent = this.tab.FindChildElement("effect");
            float timer = 2f;
            GameObject firstEffect = WidgetFactory.CreateEffect("Comm/UI_Promote01", effectParent, new Vector2(0f, 0f));
            while (timer > 1f)
            {
                timer -= Time.deltaTime;
                yield return null;
            }
            UnityEngine.Object.Destroy(firstEffect);
            GameObject secondEffect = WidgetFactory.CreateEffect("Comm/UI_Promote01_1", effectParent, new Vector2(0f, 0f));
            while (timer > 0f)
            {
                timer -= Time.deltaTime;
                yield return null;
            }
            UnityEngine.Object.Destroy(secondEffect);
        }

        /// <summary>
        /// Rebuilds the 32 bag cells from the pending talismans. Cells past the end of the list get
        /// a null record and are made unselectable, and records beyond the 32nd are not shown.
        /// </summary>
        public void RefreshBag()
        {
            this.bagItems.Clear();
            List<ItemRecord> list = GameGlobals.GetInstance().GetLocalPlayerState().Craft.GetPendingTalismans();
            for (int i = 0; i < 32; i++)
            {
                if (i < list.Count)
                {
                    this.bagItems.Add(new BagItem(list[i], i));
                    continue;
                }
                BagItem item = new BagItem(null, i);
                this.bagItems.Add(item);
                ItemsControl.SetCanSelect(item, false);
            }
            this.SetValue(BagList, this.bagItems);
            // Keeps the previous bag selection, limited to the last real item. A preferred index
            // of 0 falls through to the branch that selects the first cell; an empty bag selects none.
            if ((this.ShowType == CurrShowType.Bag) && (this.PreferredBagIndex != 0) && (list.Count > 0))
            {
                this.PreferredBagIndex = Mathf.Min(this.PreferredBagIndex, list.Count - 1);
                this.SetValue(SelectedBag, this.bagItems[this.PreferredBagIndex]);
                this.ShowType = CurrShowType.Bag;
            }
            else if ((this.ShowType == CurrShowType.Bag) && (list.Count > 0))
            {
                this.SetValue(SelectedBag, this.bagItems[0]);
            }
            if (this.bagItems.Count == 0)
            {
                this.HideMessage();
            }
        }

        /// <summary>
        /// Builds the slots for SelectedRoleId as a new list each time: records first, then empty
        /// slots up to eight in all, numbered from 1. If one of them holds the selected talisman,
        /// it is reselected and ShowType becomes Body.
        /// </summary>
        public void RefreshBody()
        {
            ObservableList<BodyItem> bodyItems = new ObservableList<BodyItem>();
            List<ItemRecord> list = GameGlobals.GetInstance().GetLocalPlayerState().Craft.GetTalismansByGroup(this.SelectedRoleId);
            int rank = -1;
            for (int i = 0; i < list.Count; i++)
            {
                bodyItems.Add(new BodyItem(list[i], i + 1, this.SelectedRoleId));
                // Rank is compared rather than the record object, so a rebuilt record for the same
                // talisman is still found. If several records match, the last one wins.
                if ((this.SelectedItem != null) && (list[i].Rank == this.SelectedItem.Rank))
                {
                    rank = i;
                }
            }
            for (int j = list.Count; j < 8; j++)
            {
                bodyItems.Add(new BodyItem(null, j + 1, this.SelectedRoleId));
            }
            this.SetValue(BodyList, bodyItems);
            if (rank != -1)
            {
                this.SetValue(SelectedBody, bodyItems[rank]);
                this.ShowType = CurrShowType.Body;
            }
        }

        /// <summary>
        /// Expects SelectedItem to be non-null. It chooses one of three layouts. When attribute 12
        /// is zero, it shows the level and a fixed description and hides the upgrade controls. When
        /// the level equals attribute 2, it shows the max-level text with upgrading disabled.
        /// Otherwise it shows the level-up and skill texts and the cap, with upgrading enabled.
        /// </summary>
        public void RefreshItemDetails()
        {
            this.SetValue(ShowMessage, Visibility.Visible);
            if (this.SelectedItem.Config.GetAttr12() == 0)
            {
                this.SetValue(CannotUp, Visibility.Hidden);
                this.SetValue(ExpDes, ColorPalette.GreenColor + "LV" + this.SelectedItem.Slot);
                this.SetValue(AttrDes, GameGlobals.GetInstance().GetCurrentUserData().Localize("fabao-jinghunshi"));
                this.SetValue(MaxLv, "");
                this.SetValue(NotMax, Visibility.Hidden);
            }
            else if (this.SelectedItem.Config.GetAttr2() == this.SelectedItem.Slot)
            {
                this.SetValue(CannotUp, Visibility.Visible);
                this.SetValue(UpEnabled, false);
                this.SetValue(ExpDes, "Lv: " + this.SelectedItem.Slot + GameGlobals.GetInstance().GetCurrentUserData().Localize("fabao-yidashangxian"));
                this.SetValue(AttrDes, GameGlobals.GetInstance().GetLocalPlayerState().Craft.BuildSkillText(this.SelectedItem.ConfigId, this.SelectedItem.Slot));
                this.SetValue(MaxLv, "");
                this.SetValue(NotMax, Visibility.Hidden);
            }
            else
            {
                this.SetValue(CannotUp, Visibility.Visible);
                this.SetValue(UpEnabled, true);
                this.SetValue(ExpDes, GameGlobals.GetInstance().GetLocalPlayerState().Craft.BuildLevelUpText(this.SelectedItem.ConfigId, this.SelectedItem.Slot));
                this.SetValue(AttrDes, GameGlobals.GetInstance().GetLocalPlayerState().Craft.BuildSkillText(this.SelectedItem.ConfigId, this.SelectedItem.Slot));
                this.SetValue(MaxLv, GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("fabao-shangxian", new object[] { "num", this.SelectedItem.Config.GetAttr2() }));
                this.SetValue(NotMax, Visibility.Visible);
            }
            // These parts are set for all three layouts: the icon, the split list for the current
            // level, the coloured name, and the equip button text taken from ShowType.
            this.SetValue(Icon, this.SelectedItem.Config.icon);
            this.SetValue(SplitList, this.BuildSplitList(this.SelectedItem.ConfigId, this.SelectedItem.Slot));
            this.SetValue(NameText, ColorPalette.GetLevelColor(this.SelectedItem.Config.GetAttr1()) + this.SelectedItem.Config.name);
            this.UpdateUpDownText();
        }

        public void HideMessage()
        {
            this.SetValue(ShowMessage, Visibility.Hidden);
        }

        /// <summary>
        /// Rebuilds the slots first, so RefreshBody can reselect a slot and set ShowType to Body
        /// before RefreshBag checks ShowType. If the selected talisman no longer has an entry for
        /// its Rank, ShowType becomes None and the detail panel is hidden.
        /// </summary>
        private void OnTalismanInfo(ArmyEvent e)
        {
            this.RefreshBody();
            this.RefreshBag();
            if ((this.SelectedItem != null) && (GameGlobals.GetInstance().GetLocalPlayerState().Craft.GetTalismanEntry(this.SelectedItem.Rank) == null))
            {
                this.ShowType = CurrShowType.None;
            }
            this.UpdateMessageVisibility();
        }

        private void OnTalismanChange(ArmyEvent e)
        {
            // The event itself carries the updated talisman list. The talisman whose index equals
            // SelectedItem.Rank is taken as the selected one.
            UnitsRecord record = (object)e as UnitsRecord;
            List<Talisman2> talismans = record.Talismans;
            Talisman2 talisman = talismans.Find(new Predicate<Talisman2>(this.IsSelectedTalisman));
            // The promote effect plays only when the server reports a higher level than the one
            // cached in SelectedItem; with no selection no talisman is found.
            if ((talisman != null) && (talisman.lv > this.SelectedItem.Slot))
            {
                GameGlobals.GetInstance().TaskManager.StartCoroutine(this.PlayPromoteEffect(), 0);
            }
        }

        /// <summary>
        /// When ShowType is None, the button text keeps its last value.
        /// </summary>
        public void UpdateUpDownText()
        {
            TextLocalizer localizer = GameGlobals.GetInstance().GetCurrentUserData();
            if (this.ShowType == CurrShowType.Bag)
            {
                this.SetValue(UpDownText, localizer.Translate("fabao-peidai", false));
            }
            else if (this.ShowType == CurrShowType.Body)
            {
                this.SetValue(UpDownText, localizer.Translate("btn-xiexia", false));
            }
        }

        /// <summary>
        /// This only ever hides the panel; showing it is done by RefreshItemDetails.
        /// </summary>
        public void UpdateMessageVisibility()
        {
            if (this.ShowType == CurrShowType.None)
            {
                this.SetValue(ShowMessage, Visibility.Hidden);
            }
        }

        /// <summary>
        /// Reacts to the three selection properties. Several branches set other selection
        /// properties, which re-enter this method with those values.
        /// </summary>
        protected override void OnPropertyChanged(BindableProperty pro, object oldVal, object newVal)
        {
            base.OnPropertyChanged(pro, oldVal, newVal);
            if (pro == SelectedRole)
            {
                RoleItem role = newVal as RoleItem;
                if (role != null)
                {
                    // Changing role rebuilds that role's slots and clears the slot selection. A
                    // selection that came from a slot is dropped, while a bag selection stays
                    // shown.
                    this.SelectedRoleId = role.RoleId;
                    this.RefreshBody();
                    // Setting SelectedBody to null re-enters the SelectedBody branch with a null
                    // value, which does nothing.
                    this.SetValue(SelectedBody, null);
                    if (this.ShowType == CurrShowType.Body)
                    {
                        this.ShowType = CurrShowType.None;
                    }
                    this.UpdateMessageVisibility();
                }
            }
            else if (pro == SelectedBody)
            {
                BodyItem body = newVal as BodyItem;
                if (body != null)
                {
                    // ShowType is set before RefreshItemDetails so that the button text shows the
                    // slot case. The bag selection is then cleared.
                    this.ShowType = CurrShowType.Body;
                    this.SelectedItem = body.Item;
                    this.RefreshItemDetails();
                    this.SetValue(SelectedBag, null);
                }
            }
            else if (pro == SelectedBag)
            {
                // This runs on every change of the bag selection, including a change to null.
                if (this.PendingAction != null)
                {
                    this.PendingAction();
                    this.PendingAction = null;
                }
                BagItem bag = newVal as BagItem;
                if (bag != null)
                {
                    // The cell's position is kept so that RefreshBag can reselect it after a
                    // rebuild.
                    this.PreferredBagIndex = bag.BagIndex;
                    this.ShowType = CurrShowType.Bag;
                    this.SelectedItem = bag.Item;
                    // An empty cell clears the selection again. That nested change to null finds
                    // PendingAction already cleared and the value null, so it does nothing more.
                    if (this.SelectedItem == null)
                    {
                        this.HideMessage();
                        this.SetValue(SelectedBag, null);
                    }
                    else
                    {
                        this.RefreshItemDetails();
                    }
                    this.SetValue(SelectedBody, null);
                }
            }
        }

        static TalismanBagModel()
        {
            Roles = BindableProperty.Register("Roles", typeof(ObservableList<RoleItem>), typeof(TalismanBagModel), new PropertyMetadata(null));
            SelectedRole = BindableProperty.Register("SelectedRole", typeof(object), typeof(TalismanBagModel), new PropertyMetadata(null));
            BodyList = BindableProperty.Register("BodyList", typeof(ObservableList<BodyItem>), typeof(TalismanBagModel), new PropertyMetadata(null));
            SelectedBody = BindableProperty.Register("SelectedBody", typeof(object), typeof(TalismanBagModel), new PropertyMetadata(null));
            Icon = BindableProperty.Register("Icon", typeof(string), typeof(TalismanBagModel), new PropertyMetadata(""));
            ExpDes = BindableProperty.Register("ExpDes", typeof(string), typeof(TalismanBagModel), new PropertyMetadata(""));
            AttrDes = BindableProperty.Register("AttrDes", typeof(string), typeof(TalismanBagModel), new PropertyMetadata(""));
            UpDownText = BindableProperty.Register("UpDownText", typeof(string), typeof(TalismanBagModel), new PropertyMetadata(""));
            BagList = BindableProperty.Register("BagList", typeof(ObservableList<BagItem>), typeof(TalismanBagModel), new PropertyMetadata(null));
            SelectedBag = BindableProperty.Register("SelectedBag", typeof(object), typeof(TalismanBagModel), new PropertyMetadata(null));
            // The detail panel starts hidden until a selection fills it.
            ShowMessage = BindableProperty.Register("ShowMessage", typeof(Visibility), typeof(TalismanBagModel), new PropertyMetadata(Visibility.Hidden));
            NameText = BindableProperty.Register("NameText", typeof(string), typeof(TalismanBagModel), new PropertyMetadata(""));
            SplitList = BindableProperty.Register("SplitList", typeof(ObservableList<IconLabel>), typeof(TalismanBagModel), new PropertyMetadata(null));
            CannotUp = BindableProperty.Register("CannotUp", typeof(Visibility), typeof(TalismanBagModel), new PropertyMetadata(Visibility.Visible));
            UpEnabled = BindableProperty.Register("UpEnabled", typeof(bool), typeof(TalismanBagModel), new PropertyMetadata(true));
            MaxLv = BindableProperty.Register("MaxLv", typeof(string), typeof(TalismanBagModel), new PropertyMetadata(""));
            NotMax = BindableProperty.Register("NotMax", typeof(Visibility), typeof(TalismanBagModel), new PropertyMetadata(Visibility.Visible));
        }

        /// <summary>
        /// None means no talisman is selected and the detail panel is hidden.
        /// </summary>
        public enum CurrShowType
        {
            Bag,
            Body,
            None
        }
    }
}
