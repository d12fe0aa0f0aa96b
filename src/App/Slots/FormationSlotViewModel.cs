/*
 * Drives one formation position. It shows the main player, a partner or an empty placeholder, plus
 * a rank text computed by sorting the battle positions by power, unlock hints for assist places,
 * and a highlight for the current selection. ApplyData does all the display work. It runs from the
 * constructor and again on each "partner:formation" event, when the nested refresh context finds
 * the entry now at this slot number and position type in Tasks. FormationSelect and FormationClear
 * broadcasts switch the highlight, and all three handlers are added to the group passed in by the
 * owner. A PartnerId of -2 marks an empty slot throughout.
 */
namespace App.Slots {
    internal class FormationSlotViewModel : global::Dependency.ViewModelBase {

        public static App.Bindings2.BindableProperty Icon;
        public static App.Bindings2.BindableProperty Num;
        public static App.Bindings2.BindableProperty Text;
        public static App.Bindings2.BindableProperty Description;
        public static App.Bindings2.BindableProperty HighLight;
        public static App.Bindings2.BindableProperty NoIcon;
        public static App.Bindings2.BindableProperty Unlock;
        public static App.Bindings2.BindableProperty ShowPosDes;

        /// <summary>
        /// -2 for an empty slot, MinRoleId for the main player, otherwise a partner id. It is
        /// matched against an entry's GetHealth.
        /// </summary>
        public int PartnerId;
        /// <summary>
        /// Slot number within its position type, starting at 1. It is matched against an entry's
        /// GetMana.
        /// </summary>
        public int SlotNumber;
        public int PositionType;
        /// <summary>
        /// Row label shown in Num while the slot is empty. It is kept so that refreshes can reapply
        /// it.
        /// </summary>
        public string PlaceholderText;

        /// <summary>
        /// a is the occupant or -2, b the slot number, c the position type, d the shared
        /// subscription group and e the placeholder text.
        /// </summary>
        public FormationSlotViewModel (int a, int b, int c, App.Events.Groups.SubscriptionGroup d, string e) : 
                base()
        {
            System.Action<ArmyEvents.ArmyEvent> f, g, h;
            // The context keeps the position type and this instance, so the "partner:formation"
            // handler can find this slot's entry later.
            FormationSlotViewModel.SlotRefreshContext i = new FormationSlotViewModel.SlotRefreshContext();
            i.posType = c;
            this.PartnerId = -2;
            f = null;
            g = null;
            h = null;
            i.Owner = this;
            this.ApplyData(a, b, i.posType, e);
            App.Events.Groups.SubscriptionGroup l = d;
            string m = "partner:formation";
            if ((object)f == null) {
                f = new System.Action<ArmyEvents.ArmyEvent>(i.OnPartnerChanged);
            }
            l.SubscribeDefault(m, f);
            App.Events.Groups.SubscriptionGroup o = d;
            string p = global::Messages.MessageKeys.FormationSelect;
            if ((object)g == null) {
                g = new System.Action<ArmyEvents.ArmyEvent>(this.OnFormationSelect);
            }
            o.SubscribeDefault(p, g);
            App.Events.Groups.SubscriptionGroup r = d;
            string s = global::Messages.MessageKeys.FormationClear;
            if ((object)h == null) {
                h = new System.Action<ArmyEvents.ArmyEvent>(this.OnFormationClear);
            }
            r.SubscribeDefault(s, h);
        }

        /// <summary>
        /// Stores the arguments and fills the display for occupant a. Per-type rules follow: battle
        /// positions (qdr) clear Text, while assist positions (qds) hide the rank and show an
        /// unlock hint while the level is too low.
        /// </summary>
        public void ApplyData (int a, int b, int c, string d)
        {
            this.PartnerId = a;
            this.SlotNumber = b;
            this.PositionType = c;
            this.PlaceholderText = d;
            ItemWrappers.ItemRef<Game.Weapons.WeaponData> e;
            Actor.ActorController f;
            string g;
            ItemWrappers.ItemRef<GameData.HeroData> h;
            // The main player's icon comes from the job's player data, adjusted by ApplySex for
            // the player's sex.
            if (a == GameConstants.GameConstants2.MinRoleId) {
                e = App.GameGlobals.GetInstance().GetDataManager().Player().GetItem(App.GameGlobals.GetMainPlayer().GetActorInfo().Job);
                this.SetValue (FormationSlotViewModel.NoIcon, App2.GuiCore.Visibility.Visible);
                this.SetValue (FormationSlotViewModel.Num, "");
                f = App.GameGlobals.GetInstance().GetActorManager().MainPlayer;
                g = global::Config.GameConstants2.ApplySex(e.Value.icon, f.GetActorInfo().Sex);
                this.SetValue (FormationSlotViewModel.Icon, g);
                this.SetValue (FormationSlotViewModel.Description, this.GetPositionDescription());
                this.SetValue (FormationSlotViewModel.ShowPosDes, App2.GuiCore.Visibility.Visible);
            } else if (a > GameConstants.GameConstants2.MinRoleId) {
                h = App.GameGlobals.GetInstance().GetDataManager().Partner().GetItem(this.PartnerId);
                this.SetValue (FormationSlotViewModel.NoIcon, App2.GuiCore.Visibility.Visible);
                this.SetValue (FormationSlotViewModel.Icon, h.Value.icon);
                this.SetValue (FormationSlotViewModel.Num, "");
                this.SetValue (FormationSlotViewModel.Description, this.GetPositionDescription());
                this.SetValue (FormationSlotViewModel.ShowPosDes, App2.GuiCore.Visibility.Visible);
            } else {
                this.SetValue (FormationSlotViewModel.NoIcon, App2.GuiCore.Visibility.Hidden);
                this.SetValue (FormationSlotViewModel.Num, App.Text2.ColorPalette.DefaultColor + d);
                this.SetValue (FormationSlotViewModel.Description, "");
                this.SetValue (FormationSlotViewModel.ShowPosDes, App2.GuiCore.Visibility.Hidden);
            }
            int i = App.GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo().Level;
            if (c == GameConstants.GameConstants2.qdr) {
                this.SetValue (FormationSlotViewModel.Text, "");
                return;
            }
            if (c == GameConstants.GameConstants2.qds) {
                this.SetValue (FormationSlotViewModel.ShowPosDes, App2.GuiCore.Visibility.Hidden);
                // Assist slot 1 unlocks at AssistPlaceLevel1 and slot 2 at AssistPlaceLevel2.
                // Below that level, Text shows the required level through the "lv" argument, Num
                // is cleared so the placeholder does not show, and Unlock is hidden. For example,
                // with AssistPlaceLevel1 at 30 and the player at level 25, slot 1 asks for level
                // 30. At or above the level, only Text is cleared. Assist slot numbers other than
                // 1 and 2 get no further changes.
                if (b == 1) {
                    if (i >= GameConstants.GameConstants2.AssistPlaceLevel1) {
                        this.SetValue (FormationSlotViewModel.Text, "");
                        return;
                    }
                    App.Localization.TextLocalizer l = App.GameGlobals.GetInstance().GetCurrentUserData();
                    this.SetValue (FormationSlotViewModel.Text, l.LocalizeFormat ("huoban-kaiqi", new object[] {
                                    "lv",
                                    GameConstants.GameConstants2.AssistPlaceLevel1
                                }));
                    this.SetValue (FormationSlotViewModel.Num, "");
                    this.SetValue (FormationSlotViewModel.Unlock, App2.GuiCore.Visibility.Hidden);
                    this.SetValue (FormationSlotViewModel.Description, this.GetPositionDescription());
                    return;
                }
                if (b == 2) {
                    if (i >= GameConstants.GameConstants2.AssistPlaceLevel2) {
                        this.SetValue (FormationSlotViewModel.Text, "");
                        return;
                    }
                    App.Localization.TextLocalizer m = App.GameGlobals.GetInstance().GetCurrentUserData();
                    this.SetValue (FormationSlotViewModel.Text, m.LocalizeFormat ("huoban-kaiqi", new object[] {
                                    "lv",
                                    GameConstants.GameConstants2.AssistPlaceLevel2
                                }));
                    this.SetValue (FormationSlotViewModel.Num, "");
                    this.SetValue (FormationSlotViewModel.Unlock, App2.GuiCore.Visibility.Hidden);
                }
            }
        }

        /// <summary>
        /// Ranks this slot's occupant among the battle-position (qdr) entries by power, highest
        /// first. It returns DefaultColor, the 1-based rank and a localized suffix, so the second
        /// strongest gives 2. If the occupant is not among those entries, FindIndex gives -1 and
        /// the rank shown is 0.
        /// </summary>
        public string GetPositionDescription ()
        {
            System.Collections.Generic.List<App.Player.Vitals.Vitals2> a = App.GameGlobals.GetInstance().GetLocalPlayerState().Tasks;
            System.Collections.Generic.List<App.Player.Vitals.Vitals2> b = new System.Collections.Generic.List<App.Player.Vitals.Vitals2>();
            foreach (App.Player.Vitals.Vitals2 c in a) {
                if (c.GetStamina () == GameConstants.GameConstants2.qdr) {
                    b.Add(c);
                }
            }
            b.Sort(new System.Comparison<App.Player.Vitals.Vitals2>(this.CompareByPower));
            {
                int d = b.FindIndex(new System.Predicate<App.Player.Vitals.Vitals2>(this.IsThisPartner));
                {
                    App.Localization.TextLocalizer e = App.GameGlobals.GetInstance().GetCurrentUserData();
                    return App.Text2.ColorPalette.DefaultColor + (d + 1) + e.Localize ("huoban-gong");
                }
            }
        }

        /// <summary>
        /// Sorts by descending power. On equal power, the entry whose partner id appears earlier in
        /// Tasks comes first, and entries that find the same index compare as equal.
        /// </summary>
        private int CompareByPower (App.Player.Vitals.Vitals2 a, App.Player.Vitals.Vitals2 b)
        {
            int c, d, e, f;
            System.Predicate<App.Player.Vitals.Vitals2> g = null;
            System.Predicate<App.Player.Vitals.Vitals2> h = null;
            FormationSlotViewModel.PartnerComparisonContext i = new FormationSlotViewModel.PartnerComparisonContext();
            i.data1 = a;
            i.data2 = b;
            c = this.GetPower(i.data1);
            d = this.GetPower(i.data2);
            if (c > d) {
                return -1;
            }
            if (c < d) {
                return 1;
            }
            System.Collections.Generic.List<App.Player.Vitals.Vitals2> l = App.GameGlobals.GetInstance().GetLocalPlayerState().Tasks;
            if ((object)g == null) {
                g = new System.Predicate<App.Player.Vitals.Vitals2>(i.MatchesFirstPartner);
            }
            e = l.FindIndex(g);
            System.Collections.Generic.List<App.Player.Vitals.Vitals2> m = App.GameGlobals.GetInstance().GetLocalPlayerState().Tasks;
            if ((object)h == null) {
                h = new System.Predicate<App.Player.Vitals.Vitals2>(i.MatchesSecondPartner);
            }
            f = m.FindIndex(h);
            if (e < f) {
                return -1;
            }
            // Equal indexes mean the same entry, which compares as equal.
            return e > f ? 1 : 0;
        }

        /// <summary>
        /// The main player's power is the job's Price plus 10 for each level above 1, so level 5
        /// adds 40. A partner's power is its hero data's GetStamina. Both then add the tower bonus
        /// for their range, truncated to int, and the skill and equipment values for the partner
        /// id.
        /// </summary>
        private int GetPower (App.Player.Vitals.Vitals2 a)
        {
            int b = 0;
            if (a.GetHealth () == GameConstants.GameConstants2.MinRoleId) {
                b = App.GameGlobals.GetInstance().GetDataManager().Player().GetItem(App.GameGlobals.GetMainPlayer().GetActorInfo().Job).Value.GetPrice() + (App.GameGlobals.GetMainPlayer().GetActorInfo().Level - 1) * 10;
            } else {
                b = App.GameGlobals.GetInstance().GetDataManager().Partner().GetItem(a.GetHealth()).Value.GetStamina();
            }
            if (a.GetHealth () == GameConstants.GameConstants2.MinRoleId) {
                b += (int) App.GameGlobals.GetInstance().GetLocalPlayerState().Tower.GetSpeedBonus(GameDefinitions.GameConstants2.PassiveSkillRange.Player);
            } else {
                b += (int) App.GameGlobals.GetInstance().GetLocalPlayerState().Tower.GetSpeedBonus(GameDefinitions.GameConstants2.PassiveSkillRange.Partner);
            }
            b += App.GameGlobals.GetInstance().GetLocalPlayerState().CalculateSkillSpeed(a.GetHealth());
            b += App.GameGlobals.GetInstance().GetLocalPlayerState().CalculateEquipAttribute(a.GetHealth());
            return b;
        }

        /// <summary>
        /// FormationView broadcasts the clicked slot's partner id in Slot. Every slot holding that
        /// id is highlighted and all others lose their highlight, while an empty slot (-2) never
        /// highlights.
        /// </summary>
        private void OnFormationSelect (ArmyEvents.ArmyEvent a)
        {
            global::Models.Slot.SlotRecord b = (object)a as global::Models.Slot.SlotRecord;
            if (this.PartnerId != -2 && b != null && b.Slot == this.PartnerId) {
                this.SetValue (FormationSlotViewModel.HighLight, App2.GuiCore.Visibility.Visible);
                return;
            }
            this.SetValue (FormationSlotViewModel.HighLight, App2.GuiCore.Visibility.Hidden);
        }

        /// <summary>
        /// FormationViewModel broadcasts this when the list selection changes, and FormationView
        /// broadcasts it at the start of a drop.
        /// </summary>
        private void OnFormationClear (ArmyEvents.ArmyEvent a)
        {
            this.SetValue (FormationSlotViewModel.HighLight, App2.GuiCore.Visibility.Hidden);
        }

        /// <summary>
        /// Used by GetPositionDescription to find this slot's occupant in the sorted list.
        /// </summary>
        private bool IsThisPartner (App.Player.Vitals.Vitals2 a)
        {
            return a.GetHealth () == this.PartnerId;
        }

        /// <summary>
        /// Description is registered under the name "Des", so bindings must use that name. Unlock
        /// and ShowPosDes start Visible, while HighLight and NoIcon start Hidden.
        /// </summary>
        static FormationSlotViewModel()
        {
            FormationSlotViewModel.Icon = App.Bindings2.BindableProperty.Register("Icon", typeof(string), typeof(FormationSlotViewModel), new global::App.Bindings.Sources.PropertyMetadata(""));
            FormationSlotViewModel.Num = App.Bindings2.BindableProperty.Register("Num", typeof(string), typeof(FormationSlotViewModel), new global::App.Bindings.Sources.PropertyMetadata(""));
            FormationSlotViewModel.Text = App.Bindings2.BindableProperty.Register("Text", typeof(string), typeof(FormationSlotViewModel), new global::App.Bindings.Sources.PropertyMetadata(""));
            FormationSlotViewModel.Description = App.Bindings2.BindableProperty.Register("Des", typeof(string), typeof(FormationSlotViewModel), new global::App.Bindings.Sources.PropertyMetadata(""));
            FormationSlotViewModel.HighLight = App.Bindings2.BindableProperty.Register("HighLight", typeof(App2.GuiCore.Visibility), typeof(FormationSlotViewModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));
            FormationSlotViewModel.NoIcon = App.Bindings2.BindableProperty.Register("NoIcon", typeof(App2.GuiCore.Visibility), typeof(FormationSlotViewModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));
            FormationSlotViewModel.Unlock = App.Bindings2.BindableProperty.Register("Unlock", typeof(App2.GuiCore.Visibility), typeof(FormationSlotViewModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Visible));
            FormationSlotViewModel.ShowPosDes = App.Bindings2.BindableProperty.Register("ShowPosDes", typeof(App2.GuiCore.Visibility), typeof(FormationSlotViewModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Visible));
        }

        /// <summary>
        /// Keeps the owner and the position type given at construction for the "partner:formation"
        /// handler.
        /// </summary>
        private sealed class SlotRefreshContext {
            public FormationSlotViewModel Owner;
            public int posType;

            /// <summary>
            /// Reapplies the owner with the occupant now found at its slot number and position
            /// type, or with -2 when no entry is there. Slot number, position type and placeholder
            /// stay as they were.
            /// </summary>
            public void OnPartnerChanged (ArmyEvents.ArmyEvent args)
            {
                System.Collections.Generic.List<App.Player.Vitals.Vitals2> a = App.GameGlobals.GetInstance().GetLocalPlayerState().Tasks;
                App.Player.Vitals.Vitals2 b = a.Find(new System.Predicate<App.Player.Vitals.Vitals2>((App.Player.Vitals.Vitals2 data) => {
                            return data.GetMana () == this.Owner.SlotNumber && data.GetStamina () == this.posType;
                        }));
                if (b == null) {
                    this.Owner.ApplyData(-2, this.Owner.SlotNumber, this.Owner.PositionType, this.Owner.PlaceholderText);
                    return;
                }
                this.Owner.ApplyData(b.GetHealth(), this.Owner.SlotNumber, this.Owner.PositionType, this.Owner.PlaceholderText);
            }

            public bool MatchesSlot (App.Player.Vitals.Vitals2 data)
            {
                return data.GetMana () == this.Owner.SlotNumber && data.GetStamina () == this.posType;
            }
        }

        /// <summary>
        /// Holds the two entries being compared, so the tie-break in CompareByPower can find each
        /// one's partner id in Tasks.
        /// </summary>
        private sealed class PartnerComparisonContext {
            public App.Player.Vitals.Vitals2 data1;
            public App.Player.Vitals.Vitals2 data2;

            public bool MatchesFirstPartner (App.Player.Vitals.Vitals2 data)
            {
                return data.GetHealth () == this.data1.GetHealth ();
            }

            public bool MatchesSecondPartner (App.Player.Vitals.Vitals2 data)
            {
                return data.GetHealth () == this.data2.GetHealth ();
            }
        }
    }
}
