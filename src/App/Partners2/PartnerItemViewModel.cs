/*
 * Shows one row of the formation screen's partner list: icon, name, race with profession title,
 * bound skill, fighting capacity, star level and status text. The constructor stores the catalog
 * before calling LoadData, because the fighting-capacity lookup reads it during loading. It then
 * subscribes to formation changes, which refresh only the status text, and to combat info, which
 * replaces the fighting capacity from a newer catalog. The subscriptions go into the group passed
 * in by the owner, so the owner removes them along with its own.
 */
namespace App.Partners2 {
    using UnityEngine;
    using System;
    using System.Collections.Generic;

    public class PartnerItemViewModel : global::Dependency.ViewModelBase {

        public static App.Bindings2.BindableProperty Icon;
        public static App.Bindings2.BindableProperty PartnerName;
        public static App.Bindings2.BindableProperty Race;
        public static App.Bindings2.BindableProperty Skill;
        public static App.Bindings2.BindableProperty Fight;
        public static App.Bindings2.BindableProperty StateIcon;
        public static App.Bindings2.BindableProperty StarIcon;
        public static App.Bindings2.BindableProperty HaveStarIcon;

        /// <summary>
        /// MinRoleId stands for the main player. Any other value is looked up in the partner table
        /// and in the player's Partners.
        /// </summary>
        public int PartnerId;
        private App.Catalogs.Catalog3 catalog;

        public PartnerItemViewModel (int a, App.Events.Groups.SubscriptionGroup b, App.Catalogs.Catalog3 c) : 
                base()
        {
            System.Action<ArmyEvents.ArmyEvent> d = null;
            System.Action<ArmyEvents.ArmyEvent> e = null;
            // The id and catalog are set before LoadData, which reads both.
            this.PartnerId = a;
            this.catalog = c;
            this.LoadData();
            App.Events.Groups.SubscriptionGroup f = b;
            string g = "partner:formation";
            if ((object)d == null) {
                d = new System.Action<ArmyEvents.ArmyEvent>(this.OnFormationChanged);
            }
            // The handlers join the owner's group, so they stay active until the owner
            // unsubscribes that group.
            f.SubscribeDefault(g, d);
            App.Events.Groups.SubscriptionGroup h = b;
            string i = global::Messages.MessageKeys.CombatInfo;
            if ((object)e == null) {
                e = new System.Action<ArmyEvents.ArmyEvent>(this.OnCombatInfo);
            }
            h.SubscribeDefault(i, e);
        }

        /// <summary>
        /// Reads the catalog stored at construction. The first product range whose Start equals
        /// PartnerId supplies its End as the value, and 0 is returned when no range matches.
        /// </summary>
        private int GetFightValue (int a)
        {
            App.Ranges2.Range2 b = this.catalog.GetProducts().Find (new System.Predicate<App.Ranges2.Range2>(this.IsOwnRange));
            if (b == null) {
                return 0;
            }
            return b.End;
        }

        private void LoadData ()
        {
            App.Localization.TextLocalizer a = App.GameGlobals.GetInstance().GetCurrentUserData();
            // The main player takes its data from the actor and the player tables. The name is
            // prefixed with PurpleColor, the profession title comes from the Profession entry for
            // the job, and the icon from the job's player data is adjusted by ApplySex for the
            // player's sex.
            if (this.PartnerId == GameConstants.GameConstants2.MinRoleId) {
                ItemWrappers.ItemRef<App.Profiles.PlayerProfile2> b = App.GameGlobals.GetInstance().GetDataManager().Profession().GetItem(App.GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo().Job);
                this.SetValue (PartnerItemViewModel.PartnerName, App.Text2.ColorPalette.PurpleColor + App.GameGlobals.GetMainPlayer().GetActorInfo().Name);
                this.SetValue (PartnerItemViewModel.Race, a.Localize ("huoban-zhujue") + "   " + b.Value.Title);
                this.SetSkillText (PartnerItemViewModel.Skill, GameConstants.GameConstants2.MinRoleId);
                this.SetValue (PartnerItemViewModel.Fight, a.Localize ("fightingcapacity") + " : " + this.GetFightValue (GameConstants.GameConstants2.MinRoleId));
                Actor.ActorController c = App.GameGlobals.GetInstance().GetActorManager().MainPlayer;
                ItemWrappers.ItemRef<Game.Weapons.WeaponData> d = App.GameGlobals.GetInstance().GetDataManager().Player().GetItem(c.GetActorInfo().Job);
                string e = global::Config.GameConstants2.ApplySex(d.Value.icon, c.GetActorInfo().Sex);
                this.SetValue (PartnerItemViewModel.Icon, e);
            } else {
                // A partner's profession title comes from the Profession entry keyed by GetCharm,
                // and the race text uses the ethnicity label of the hero data.
                ItemWrappers.ItemRef<GameData.HeroData> f = App.GameGlobals.GetInstance().GetDataManager().Partner().GetItem(this.PartnerId);
                ItemWrappers.ItemRef<App.Profiles.PlayerProfile2> g = App.GameGlobals.GetInstance().GetDataManager().Profession().GetItem(f.Value.GetCharm());
                this.SetValue (PartnerItemViewModel.Icon, f.Value.icon);
                this.SetValue (PartnerItemViewModel.PartnerName, f.Value.name);
                this.SetValue (PartnerItemViewModel.Race, Client.Utilities.GameHelpers.GetEthnicityLabel(f.Value.GetEthnicityType()) + "   " + g.Value.Title);
                this.SetSkillText (PartnerItemViewModel.Skill, f.Value.id);
                this.SetValue (PartnerItemViewModel.Fight, a.Localize ("fightingcapacity") + " : " + this.GetFightValue (this.PartnerId));
                // Partners is indexed by the partner id itself to read the owned partner's level.
                App.Player.Profile.PlayerProfile2 h = App.GameGlobals.GetInstance().GetLocalPlayerState().Partners[this.PartnerId];
                // Stars appear only for a level above 0. Otherwise StarIcon stays empty and
                // HaveStarIcon keeps its Hidden default.
                if (h.GetLevel() > 0) {
                    this.SetValue (PartnerItemViewModel.StarIcon, Client.Utilities.GameHelpers.GetStarText(h.GetLevel()));
                    this.SetValue (PartnerItemViewModel.HaveStarIcon, App2.GuiCore.Visibility.Visible);
                }
            }
            // Runs for both the main player and partners, so StateIcon is filled on creation and
            // not only after a formation change.
            this.UpdateStateIcon();
        }

        /// <summary>
        /// Writes the localized skill label, a colon and the skill name into property a. The name
        /// comes from the first RoleSkillBindings entry whose GetX equals role id b, looked up in
        /// the skill table by its GetY. With no binding, the localized no-skill text is used
        /// instead.
        /// </summary>
        private void SetSkillText (App.Bindings2.BindableProperty a, int b)
        {
            App.Localization.TextLocalizer c;
            System.Collections.Generic.List<App.Player.Position.Position3> d;
            App.Player.Position.Position3 e;
            ItemWrappers.ItemRef<Game.Cards.CardData> f;
            PartnerItemViewModel.PartnerIdFilter g = new PartnerItemViewModel.PartnerIdFilter();
            g.roldID = b;
            c = App.GameGlobals.GetInstance().GetCurrentUserData();
            d = App.GameGlobals.GetInstance().GetLocalPlayerState().RoleSkillBindings;
            e = d.Find (new System.Predicate<App.Player.Position.Position3>(g.MatchesRoleId));
            if (e != null) {
                f = App.GameGlobals.GetInstance().GetDataManager().Skill().GetItem(e.GetY());
                this.SetValue (a, c.Localize ("btn-jineng") + ":" + f.Value.name);
                return;
            }
            this.SetValue (a, c.Localize ("btn-jineng") + ":" + c.Localize ("jineng-none"));
        }

        private void UpdateStateIcon ()
        {
            this.SetValue (PartnerItemViewModel.StateIcon, Client.Utilities.GameHelpers.GetPartnerStatusText(this.PartnerId));
        }

        /// <summary>
        /// A formation change refreshes only the status text. Name, skill and fighting capacity
        /// keep what LoadData set.
        /// </summary>
        private void OnFormationChanged (ArmyEvents.ArmyEvent a)
        {
            this.UpdateStateIcon();
        }

        private void OnCombatInfo (ArmyEvents.ArmyEvent a)
        {
            // The payload must be a TaskRecord, like the one RefreshPartners reads.
            App.Catalogs.Catalog3 b = ((object)a as global::Models.Task.TaskRecord).Catalog;
            App.Ranges2.Range2 c = b.GetProducts().Find (new System.Predicate<App.Ranges2.Range2>(this.IsOwnCombatRange));
            // Unlike GetFightValue, finding no range leaves Fight unchanged instead of showing 0.
            // The catalog field also keeps the one given at construction.
            if (c != null) {
                this.SetValue (PartnerItemViewModel.Fight, App.GameGlobals.GetInstance().GetCurrentUserData().Localize ("fightingcapacity") + " : " + c.End);
            }
        }

        /// <summary>
        /// Both this predicate and IsOwnRange match a range whose Start equals PartnerId.
        /// </summary>
        private bool IsOwnCombatRange (App.Ranges2.Range2 a)
        {
            return a.Start == this.PartnerId;
        }

        private bool IsOwnRange (App.Ranges2.Range2 a)
        {
            return a.Start == this.PartnerId;
        }

        /// <summary>
        /// Every text property starts empty and HaveStarIcon starts Hidden, so a partner without
        /// stars shows no star.
        /// </summary>
        static PartnerItemViewModel()
        {
            PartnerItemViewModel.Icon = App.Bindings2.BindableProperty.Register("Icon", typeof(string), typeof(PartnerItemViewModel), new global::App.Bindings.Sources.PropertyMetadata(""));
            PartnerItemViewModel.PartnerName = App.Bindings2.BindableProperty.Register("PartnerName", typeof(string), typeof(PartnerItemViewModel), new global::App.Bindings.Sources.PropertyMetadata(""));
            PartnerItemViewModel.Race = App.Bindings2.BindableProperty.Register("Race", typeof(string), typeof(PartnerItemViewModel), new global::App.Bindings.Sources.PropertyMetadata(""));
            PartnerItemViewModel.Skill = App.Bindings2.BindableProperty.Register("Skill", typeof(string), typeof(PartnerItemViewModel), new global::App.Bindings.Sources.PropertyMetadata(""));
            PartnerItemViewModel.Fight = App.Bindings2.BindableProperty.Register("Fight", typeof(string), typeof(PartnerItemViewModel), new global::App.Bindings.Sources.PropertyMetadata(""));
            PartnerItemViewModel.StateIcon = App.Bindings2.BindableProperty.Register("StateIcon", typeof(string), typeof(PartnerItemViewModel), new global::App.Bindings.Sources.PropertyMetadata(""));
            PartnerItemViewModel.StarIcon = App.Bindings2.BindableProperty.Register("StarIcon", typeof(string), typeof(PartnerItemViewModel), new global::App.Bindings.Sources.PropertyMetadata(""));
            PartnerItemViewModel.HaveStarIcon = App.Bindings2.BindableProperty.Register("HaveStarIcon", typeof(App2.GuiCore.Visibility), typeof(PartnerItemViewModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));
        }

        /// <summary>
        /// Carries a role id into List.Find for SetSkillText. MatchesRoleId compares it with an
        /// entry's GetX.
        /// </summary>
        private sealed class PartnerIdFilter {
            public int roldID;

            public bool MatchesRoleId (App.Player.Position.Position3 rs)
            {
                return rs.GetX() == this.roldID;
            }
        }
    }
}
