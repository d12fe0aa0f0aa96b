/*
 * Builds the state of the formation screen. It holds a list of the main player plus each working
 * partner and ten slot view models for the positions. It also keeps a summary of how many
 * positions are filled against how many the player's level unlocks, and a put-down visibility flag
 * for the selected partner. RefreshPartners must run before the slots, Items or Text hold
 * anything, because it fills the list, creates the slots and writes the summary. Formation entries
 * in the local player state's Tasks are read as partner id in GetHealth, position type in
 * GetStamina and slot number in GetMana, the same fields FormationView writes when it sends a
 * drop. One SubscriptionGroup is handed to every child view model, so Dispose removes their
 * handlers together with this class's own.
 */
namespace App.Formation2 {
    using UnityEngine;
    using System;
    using System.Collections.Generic;

    internal class FormationViewModel : global::Dependency.ViewModelBase, System.IDisposable {

        /// <summary>
        /// Runs at most once: the next non-null SelectItem value invokes it and then clears it,
        /// before the new selection is recorded.
        /// </summary>
        public System.Action PendingAction;

        public static App.Bindings2.BindableProperty SelectItem;
        public static App.Bindings2.BindableProperty Items;
        public static App.Bindings2.BindableProperty InFItem0;
        public static App.Bindings2.BindableProperty InFItem1;
        public static App.Bindings2.BindableProperty InFItem2;
        public static App.Bindings2.BindableProperty InFItem3;
        public static App.Bindings2.BindableProperty InFItem4;
        public static App.Bindings2.BindableProperty InFItem5;
        public static App.Bindings2.BindableProperty InFItem6;
        public static App.Bindings2.BindableProperty InFItem7;
        public static App.Bindings2.BindableProperty InFItem8;
        public static App.Bindings2.BindableProperty InFItem9;
        public static App.Bindings2.BindableProperty PutDown;
        public static App.Bindings2.BindableProperty Text;

        private App.Collections.ObservableList<App.Partners2.PartnerItemViewModel> partners;
        private System.Collections.Generic.List<App.Bindings2.BindableProperty> slotProperties;
        private App.Catalogs.Catalog3 catalog;
        /// <summary>
        /// Partner id of the current list selection, or -1 for none. It is -1 after construction
        /// and after each "partner:formation" event, and set by OnPropertyChanged when an item is
        /// picked.
        /// </summary>
        public int SelectedPartnerId;
        public int PreviousPartnerId;
        /// <summary>
        /// Set to DefaultPosType when a partner is selected and to -1 when the formation changes.
        /// </summary>
        public int SelectionState;
        /// <summary>
        /// Passed to every PartnerItemViewModel and FormationSlotViewModel created here, so their
        /// subscriptions live in this one group and are removed together by Dispose.
        /// </summary>
        private App.Events.Groups.SubscriptionGroup subscriptions;

        public FormationViewModel () : 
                base()
        {
            this.partners = new App.Collections.ObservableList<App.Partners2.PartnerItemViewModel>();
            this.SelectedPartnerId = -1;
            this.PreviousPartnerId = -1;
            System.Action<ArmyEvents.ArmyEvent> a = null;
            System.Action<ArmyEvents.ArmyEvent> b = null;
            this.subscriptions = new App.Events.Groups.SubscriptionGroup();
            App.Events.Groups.SubscriptionGroup c = this.subscriptions;
            string d = "partner:formation";
            if ((object)a == null) {
                a = new System.Action<ArmyEvents.ArmyEvent>(this.OnFormationChanged);
            }
            // A formation change refreshes the summary and resets the selection. A clear-list
            // broadcast, which FormationView sends at the start of a drop, empties SelectItem.
            c.SubscribeDefault(d, a);
            App.Events.Groups.SubscriptionGroup e = this.subscriptions;
            string f = global::Messages.MessageKeys.FormationClearList;
            if ((object)b == null) {
                b = new System.Action<ArmyEvents.ArmyEvent>(this.OnFormationClearList);
            }
            e.SubscribeDefault(f, b);
        }

        public void RefreshPartners (ArmyEvents.ArmyEvent a)
        {
            // The event payload must be a TaskRecord. Its Catalog is kept and passed to each item
            // view model for the fighting-capacity lookup, and any other payload makes the cast
            // null before Catalog is read.
            this.catalog = ((object)a as global::Models.Task.TaskRecord).Catalog;
            // The main player always comes first, under MinRoleId, which PartnerItemViewModel
            // renders from the player's own actor and job data instead of the partner table.
            App.Partners2.PartnerItemViewModel b = new App.Partners2.PartnerItemViewModel(GameConstants.GameConstants2.MinRoleId, this.subscriptions, this.catalog);
            this.partners.Add(b);
            System.Collections.Generic.List<App.Player.Profile.PlayerProfile2> c = App.GameGlobals.GetInstance().GetLocalPlayerState().GetWorkingPartners();
            // One item per working partner follows, in the order the player state returns them.
            for (int d = 0; d < c.Count; d++) {
                App.Player.Profile.PlayerProfile2 e = c[d];
                App.GameGlobals.GetInstance().GetDataManager().Partner().GetItem(e.partnerId);
                App.Partners2.PartnerItemViewModel f = new App.Partners2.PartnerItemViewModel(e.partnerId, this.subscriptions, this.catalog);
                this.partners.Add(f);
            }
            // Items is set once the list holds every entry, then the slots and summary are built
            // from the same player state.
            this.SetValue(FormationViewModel.Items, this.partners);
            this.BuildSlots();
            this.UpdateSummaryText();
        }

        /// <summary>
        /// Writes Text as two colored counts. The first compares partners on battle positions (type
        /// qdr, main player excluded) with the rows the level unlocks. The second compares entries
        /// on assist positions (type qds) with the assist places unlocked.
        /// </summary>
        private void UpdateSummaryText ()
        {
            App.Localization.TextLocalizer a = App.GameGlobals.GetInstance().GetCurrentUserData();
            string b = "";
            string c = App.Text2.ColorPalette.DefaultColor;
            string d = App.Text2.ColorPalette.DefaultColor;
            int e = 0;
            int f = 0;
            int g = 0;
            // g counts unlocked assist places, from 0 to 2, one for each of AssistPlaceLevel1 and
            // AssistPlaceLevel2 that the level reaches.
            int h = App.GameGlobals.GetMainPlayer().GetActorInfo().Level;
            if (h >= GameConstants.GameConstants2.AssistPlaceLevel1) {
                g++;
            }
            if (h >= GameConstants.GameConstants2.AssistPlaceLevel2) {
                g++;
            }
            System.Collections.Generic.List<App.Player.Vitals.Vitals2> i = App.GameGlobals.GetInstance().GetLocalPlayerState().Tasks;
            foreach (App.Player.Vitals.Vitals2 l in i) {
                // e counts qdr entries whose partner id is not the main player's. f counts every
                // qds entry, whoever holds it.
                if (l.GetStamina () == GameConstants.GameConstants2.qdr && l.GetHealth () != GameConstants.GameConstants2.MinRoleId) {
                    e++;
                } else if (l.GetStamina () == GameConstants.GameConstants2.qds) {
                    f++;
                }
            }
            {
                // m counts unlocked battle rows, from 0 to 4, one for each BattleRowLevel
                // threshold the level reaches.
                int m = 0;
                if (App.GameGlobals.GetMainPlayer().GetActorInfo().Level >= GameConstants.GameConstants2.BattleRowLevel1) {
                    m++;
                }
                if (App.GameGlobals.GetMainPlayer().GetActorInfo().Level >= GameConstants.GameConstants2.BattleRowLevel2) {
                    m++;
                }
                if (App.GameGlobals.GetMainPlayer().GetActorInfo().Level >= GameConstants.GameConstants2.BattleRowLevel3) {
                    m++;
                }
                if (App.GameGlobals.GetMainPlayer().GetActorInfo().Level >= GameConstants.GameConstants2.BattleRowLevel4) {
                    m++;
                }
                // A count turns green while there is room left. With m = 3 and e = 2 the first
                // count is green, and once e reaches 3 it falls back to DefaultColor. The assist
                // count works the same way with f and g.
                if (e < m) {
                    c = App.Text2.ColorPalette.GreenColor;
                }
                if (f < g) {
                    d = App.Text2.ColorPalette.GreenColor;
                }
                {
                    string p = b;
                    // Each part starts with two spaces and its color code. The format receives
                    // amount1 as the used count and amount2 as the unlocked count.
                    b = p + "  " + c + a.LocalizeFormatWith (false, "huoban-canzhanhuobanshu", new object[] {
                                "amount1",
                                e,
                                "amount2",
                                m
                            }) + "  " + d + a.LocalizeFormatWith (false, "huoban-luezhenhuobanshu", new object[] {
                                "amount1",
                                f,
                                "amount2",
                                g
                            });
                    this.SetValue (FormationViewModel.Text, b);
                }
            }
        }

        /// <summary>
        /// Removes every handler in the shared group, including those of the partner items and
        /// slots created by RefreshPartners and BuildSlots.
        /// </summary>
        public void Dispose ()
        {
            if (this.subscriptions != null) {
                this.subscriptions.UnsubscribeAll();
            }
        }

        /// <summary>
        /// Shows PutDown only when two conditions hold: the selected partner has a formation entry
        /// whose slot number (GetMana) differs from DefaultPosType, and the selection is not the
        /// main player. Otherwise PutDown is hidden.
        /// </summary>
        public void UpdatePutDownVisibility ()
        {
            System.Collections.Generic.List<App.Player.Vitals.Vitals2> a = App.GameGlobals.GetInstance().GetLocalPlayerState().Tasks;
            if (a.Find (new System.Predicate<App.Player.Vitals.Vitals2>(this.IsSelectedPartnerPlaced)) != null && this.SelectedPartnerId != GameConstants.GameConstants2.MinRoleId) {
                this.SetValue (FormationViewModel.PutDown, App2.GuiCore.Visibility.Visible);
                return;
            }
            this.SetValue (FormationViewModel.PutDown, App2.GuiCore.Visibility.Hidden);
        }

        /// <summary>
        /// Creates one FormationSlotViewModel for each of the ten InFItem properties, in list
        /// order, and stores it in that property.
        /// </summary>
        private void BuildSlots ()
        {
            this.slotProperties = new System.Collections.Generic.List<App.Bindings2.BindableProperty>() {
                            FormationViewModel.InFItem0,
                            FormationViewModel.InFItem1,
                            FormationViewModel.InFItem2,
                            FormationViewModel.InFItem3,
                            FormationViewModel.InFItem4,
                            FormationViewModel.InFItem5,
                            FormationViewModel.InFItem6,
                            FormationViewModel.InFItem7,
                            FormationViewModel.InFItem8,
                            FormationViewModel.InFItem9
                        };
            System.Collections.Generic.List<App.Player.Vitals.Vitals2> a = App.GameGlobals.GetInstance().GetLocalPlayerState().Tasks;
            int b;
            App.Player.Vitals.Vitals2 c;
            App.Slots.FormationSlotViewModel d;
            FormationViewModel.SlotFilter g;
            for (b = 0; b < this.slotProperties.Count; b++) {
                g = new FormationViewModel.SlotFilter();
                // Index 0 to 7 becomes battle slot 1 to 8 of type qdr, and index 8 or 9 becomes
                // assist slot 1 or 2 of type qds. For example, index 9 gives pos 10, which is
                // above 8, so it becomes type qds with pos 2.
                g.pos = b + 1;
                g.positionType = GameConstants.GameConstants2.qdr;
                if (g.pos > 8) {
                    g.positionType = GameConstants.GameConstants2.qds;
                    g.pos -= 8;
                }
                // The occupant is the first Tasks entry with this slot number and position type.
                c = a.Find (new System.Predicate<App.Player.Vitals.Vitals2>(g.MatchesPosition));
                if (c != null) {
                    d = new App.Slots.FormationSlotViewModel(c.GetHealth(), g.pos, g.positionType, this.subscriptions, this.GetRowLabel(b));
                } else {
                    // -2 marks an empty slot. FormationSlotViewModel then shows the row label as
                    // its placeholder text.
                    d = new App.Slots.FormationSlotViewModel(-2, g.pos, g.positionType, this.subscriptions, this.GetRowLabel(b));
                }
                this.SetValue (this.slotProperties[b], d);
            }
        }

        /// <summary>
        /// Maps a slot index to its row label. Indices 0-2, 3-4 and 5-7 get three different
        /// localized labels, and the assist indices 8-9 get an empty string. An index outside 0-9
        /// throws when the array is indexed.
        /// </summary>
        private string GetRowLabel (int a)
        {
            App.Localization.TextLocalizer b = App.GameGlobals.GetInstance().GetCurrentUserData();
            string[] c = new string[] {
                            b.Localize ("huoban-qian"),
                            b.Localize ("huoban-qian"),
                            b.Localize ("huoban-qian"),
                            b.Localize ("huoban-zhong"),
                            b.Localize ("huoban-zhong"),
                            b.Localize ("huoban-hou"),
                            b.Localize ("huoban-hou"),
                            b.Localize ("huoban-hou"),
                            "",
                            ""
                        };
            return c[a];
        }

        protected override void OnPropertyChanged (App.Bindings2.BindableProperty a, object b, object c)
        {
            base.OnPropertyChanged(a, b, c);
            // Only a non-null selection acts here. OnFormationClearList sets SelectItem to null,
            // which passes through with only the base call.
            if (a == FormationViewModel.SelectItem && c != null) {
                if ((object)this.PendingAction != null) {
                    this.PendingAction();
                    this.PendingAction = null;
                }
                // The selected value must be a PartnerItemViewModel, the type Items holds.
                App.Partners2.PartnerItemViewModel d = c as App.Partners2.PartnerItemViewModel;
                this.SelectedPartnerId = d.PartnerId;
                this.SelectionState = GameConstants.GameConstants2.DefaultPosType;
                // FormationClear makes every slot drop its highlight. PutDown stays hidden until
                // UpdatePutDownVisibility runs again on the next formation change.
                App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.FormationClear);
                this.SetValue (FormationViewModel.PutDown, App2.GuiCore.Visibility.Hidden);
            }
        }

        private void OnFormationChanged (ArmyEvents.ArmyEvent a)
        {
            this.UpdateSummaryText();
            // Selection ids are reset before UpdatePutDownVisibility, so it runs with no selected
            // partner (-1).
            this.SelectedPartnerId = -1;
            this.PreviousPartnerId = -1;
            this.SelectionState = -1;
            this.UpdatePutDownVisibility();
        }

        private void OnFormationClearList (ArmyEvents.ArmyEvent a)
        {
            // Clearing SelectItem to null leaves SelectedPartnerId and PendingAction untouched,
            // since OnPropertyChanged ignores null.
            this.SetValue (FormationViewModel.SelectItem, null);
        }

        /// <summary>
        /// Predicate for UpdatePutDownVisibility: the entry belongs to the selected partner and its
        /// slot number is not DefaultPosType.
        /// </summary>
        private bool IsSelectedPartnerPlaced (App.Player.Vitals.Vitals2 a)
        {
            return a.GetHealth () == this.SelectedPartnerId && !(a.GetMana () == GameConstants.GameConstants2.DefaultPosType);
        }

        /// <summary>
        /// Registers the bindable properties. PutDown starts Hidden, Text starts as a single
        /// apostrophe until UpdateSummaryText replaces it, and the others start null.
        /// </summary>
        static FormationViewModel()
        {
            FormationViewModel.SelectItem = App.Bindings2.BindableProperty.Register("SelectItem", typeof(object), typeof(FormationViewModel), new global::App.Bindings.Sources.PropertyMetadata(null));
            FormationViewModel.Items = App.Bindings2.BindableProperty.Register("Items", typeof(App.Collections.ObservableList<App.Partners2.PartnerItemViewModel>), typeof(FormationViewModel), new global::App.Bindings.Sources.PropertyMetadata(null));
            FormationViewModel.InFItem0 = App.Bindings2.BindableProperty.Register("InFItem0", typeof(App.Slots.FormationSlotViewModel), typeof(FormationViewModel), new global::App.Bindings.Sources.PropertyMetadata(null));
            FormationViewModel.InFItem1 = App.Bindings2.BindableProperty.Register("InFItem1", typeof(App.Slots.FormationSlotViewModel), typeof(FormationViewModel), new global::App.Bindings.Sources.PropertyMetadata(null));
            FormationViewModel.InFItem2 = App.Bindings2.BindableProperty.Register("InFItem2", typeof(App.Slots.FormationSlotViewModel), typeof(FormationViewModel), new global::App.Bindings.Sources.PropertyMetadata(null));
            FormationViewModel.InFItem3 = App.Bindings2.BindableProperty.Register("InFItem3", typeof(App.Slots.FormationSlotViewModel), typeof(FormationViewModel), new global::App.Bindings.Sources.PropertyMetadata(null));
            FormationViewModel.InFItem4 = App.Bindings2.BindableProperty.Register("InFItem4", typeof(App.Slots.FormationSlotViewModel), typeof(FormationViewModel), new global::App.Bindings.Sources.PropertyMetadata(null));
            FormationViewModel.InFItem5 = App.Bindings2.BindableProperty.Register("InFItem5", typeof(App.Slots.FormationSlotViewModel), typeof(FormationViewModel), new global::App.Bindings.Sources.PropertyMetadata(null));
            FormationViewModel.InFItem6 = App.Bindings2.BindableProperty.Register("InFItem6", typeof(App.Slots.FormationSlotViewModel), typeof(FormationViewModel), new global::App.Bindings.Sources.PropertyMetadata(null));
            FormationViewModel.InFItem7 = App.Bindings2.BindableProperty.Register("InFItem7", typeof(App.Slots.FormationSlotViewModel), typeof(FormationViewModel), new global::App.Bindings.Sources.PropertyMetadata(null));
            FormationViewModel.InFItem8 = App.Bindings2.BindableProperty.Register("InFItem8", typeof(App.Slots.FormationSlotViewModel), typeof(FormationViewModel), new global::App.Bindings.Sources.PropertyMetadata(null));
            FormationViewModel.InFItem9 = App.Bindings2.BindableProperty.Register("InFItem9", typeof(App.Slots.FormationSlotViewModel), typeof(FormationViewModel), new global::App.Bindings.Sources.PropertyMetadata(null));
            FormationViewModel.PutDown = App.Bindings2.BindableProperty.Register("PutDown", typeof(App2.GuiCore.Visibility), typeof(FormationViewModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));
            FormationViewModel.Text = App.Bindings2.BindableProperty.Register("Text", typeof(string), typeof(FormationViewModel), new global::App.Bindings.Sources.PropertyMetadata("'"));
        }

        /// <summary>
        /// Carries one slot position into List.Find for BuildSlots. MatchesPosition compares an
        /// entry's slot number with pos and its position type with positionType.
        /// </summary>
        private sealed class SlotFilter {
            public int pos;
            public int positionType;

            public bool MatchesPosition (App.Player.Vitals.Vitals2 data)
            {
                return data.GetMana () == this.pos && data.GetStamina () == this.positionType;
            }
        }
    }
}
