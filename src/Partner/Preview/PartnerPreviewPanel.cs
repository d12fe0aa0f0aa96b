/*
 * Drives the partner recruitment preview. The constructor sends a request carrying DefaultIndex
 * and subscribes to the PartnerInfo message, and each message stores its manifest and rebuilds the
 * row list through RefreshEntries. The list starts with the player's own row, then one row per
 * partner id found in the manifest's parts, padded with unselectable empty rows to at least eight
 * partner slots. Selecting a row through SelectItem routes to DisplayPlayer or DisplayPartner,
 * which fill the bound text fields, swap the player and partner panes and change the shared
 * preview actor's model. The actor is created by the LoadModel task when none exists and is reused
 * after that, and Dispose releases the actor, the render object, the subscription and any load
 * task.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Partner.Preview
{
    ///////////////////////////////////////////////////////////////////////////////
    //伙伴招募
    ///////////////////////////////////////////////////////////////////////////////
    class PartnerPreviewPanel : global::Dependency.ViewModelBase, IDisposable
    {
        /// <summary>
        /// Selection binding; RefreshEntries sets it to the player row after each rebuild, and
        /// OnPropertyChanged reacts to every change of it.
        /// </summary>
        public static App.Bindings2.BindableProperty SelectItem = App.Bindings2.BindableProperty.Register("SelectItem", typeof(object), typeof(PartnerPreviewPanel), new global::App.Bindings.Sources.PropertyMetadata(null));//选中项
        public static App.Bindings2.BindableProperty Items = App.Bindings2.BindableProperty.Register("Items", typeof(App.Collections.ObservableList<Partner.Entries.PartnerListEntry>), typeof(PartnerPreviewPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty Attrs = App.Bindings2.BindableProperty.Register("Attrs", typeof(System.String), typeof(PartnerPreviewPanel), new global::App.Bindings.Sources.PropertyMetadata(""));//属性

        public static App.Bindings2.BindableProperty Icon = App.Bindings2.BindableProperty.Register("Icon", typeof(System.String), typeof(PartnerPreviewPanel), new global::App.Bindings.Sources.PropertyMetadata("foto"));//属性
        public static App.Bindings2.BindableProperty PartnerName = App.Bindings2.BindableProperty.Register("PartnerName", typeof(System.String), typeof(PartnerPreviewPanel), new global::App.Bindings.Sources.PropertyMetadata(""));//属性
        public static App.Bindings2.BindableProperty Race = App.Bindings2.BindableProperty.Register("Race", typeof(System.String), typeof(PartnerPreviewPanel), new global::App.Bindings.Sources.PropertyMetadata(""));//属性
        public static App.Bindings2.BindableProperty Type = App.Bindings2.BindableProperty.Register("Type", typeof(System.String), typeof(PartnerPreviewPanel), new global::App.Bindings.Sources.PropertyMetadata(""));//属性
        public static App.Bindings2.BindableProperty Weapon = App.Bindings2.BindableProperty.Register("Weapon", typeof(System.String), typeof(PartnerPreviewPanel), new global::App.Bindings.Sources.PropertyMetadata(""));//属性
        public static App.Bindings2.BindableProperty Fighting = App.Bindings2.BindableProperty.Register("Fighting", typeof(System.String), typeof(PartnerPreviewPanel), new global::App.Bindings.Sources.PropertyMetadata(""));//属性
        public static App.Bindings2.BindableProperty Lv = App.Bindings2.BindableProperty.Register("Lv", typeof(System.String), typeof(PartnerPreviewPanel), new global::App.Bindings.Sources.PropertyMetadata(""));//属性
        public static App.Bindings2.BindableProperty Job = App.Bindings2.BindableProperty.Register("Job", typeof(System.String), typeof(PartnerPreviewPanel), new global::App.Bindings.Sources.PropertyMetadata(""));//属性

        public static App.Bindings2.BindableProperty Attr1 = App.Bindings2.BindableProperty.Register("Attr1", typeof(System.String), typeof(PartnerPreviewPanel), new global::App.Bindings.Sources.PropertyMetadata(""));//属性
        public static App.Bindings2.BindableProperty Attr2 = App.Bindings2.BindableProperty.Register("Attr2", typeof(System.String), typeof(PartnerPreviewPanel), new global::App.Bindings.Sources.PropertyMetadata(""));//属性
        public static App.Bindings2.BindableProperty Attr3 = App.Bindings2.BindableProperty.Register("Attr3", typeof(System.String), typeof(PartnerPreviewPanel), new global::App.Bindings.Sources.PropertyMetadata(""));//属性
        public static App.Bindings2.BindableProperty Attr1Value = App.Bindings2.BindableProperty.Register("Attr1Value", typeof(System.String), typeof(PartnerPreviewPanel), new global::App.Bindings.Sources.PropertyMetadata(""));//属性
        public static App.Bindings2.BindableProperty Attr2Value = App.Bindings2.BindableProperty.Register("Attr2Value", typeof(System.String), typeof(PartnerPreviewPanel), new global::App.Bindings.Sources.PropertyMetadata(""));//属性
        /// <summary>
        /// ShowPlayer and ShowPartner start opposite, with the player pane visible, and
        /// DisplayPlayer and DisplayPartner each set both of them together.
        /// </summary>
        public static App.Bindings2.BindableProperty ShowPlayer = App.Bindings2.BindableProperty.Register("ShowPlayer", typeof(App2.GuiCore.Visibility), typeof(PartnerPreviewPanel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Visible));//属性
        public static App.Bindings2.BindableProperty ShowPartner = App.Bindings2.BindableProperty.Register("ShowPartner", typeof(App2.GuiCore.Visibility), typeof(PartnerPreviewPanel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));//属性
        /// <summary>
        /// Receives the actor's root object once LoadModel has created and positioned it.
        /// </summary>
        public static App.Bindings2.BindableProperty PlayerModel = App.Bindings2.BindableProperty.Register("PlayerModel", typeof(UnityEngine.GameObject), typeof(PartnerPreviewPanel), new global::App.Bindings.Sources.PropertyMetadata(null));//属性
        /// <summary>
        /// Made visible only by DisplayPartner, when the partner's star level is above zero; Star
        /// then holds the star text.
        /// </summary>
        public static App.Bindings2.BindableProperty HaveStar = App.Bindings2.BindableProperty.Register("HaveStar", typeof(App2.GuiCore.Visibility), typeof(PartnerPreviewPanel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));//属性
        public static App.Bindings2.BindableProperty Star = App.Bindings2.BindableProperty.Register("Star", typeof(System.String), typeof(PartnerPreviewPanel), new global::App.Bindings.Sources.PropertyMetadata(""));//属性
        /////////////////////////////////////////////////////////////////////////////////////
        private App.Collections.ObservableList<Partner.Entries.PartnerListEntry> partnerEntries;
        /// <summary>
        /// Instantiated in the constructor and owned by this panel; Dispose destroys its
        /// GameObject.
        /// </summary>
        private x.Game.MonoBehavior.MountRender mountRender; //模型显示
        /// <summary>
        /// Handle of the LoadModel task, kept so Dispose can stop it.
        /// </summary>
        private TaskRuntime.TaskHandle loadTask; //加载真实模型loading tag
        /// <summary>
        /// Set only by OnMessage, so it is null until the first PartnerInfo message; DisplayPlayer
        /// returns early while it is null.
        /// </summary>
        private App.Manifests.Manifest2 manifest; //数据
        /// <summary>
        /// Static, so every panel instance sends the same value in its constructor request.
        /// </summary>
        public static int DefaultIndex = 0; //类型
        /// <summary>
        /// Shared preview actor; it stays null until LoadModel runs, and both display methods skip
        /// model changes while it is null.
        /// </summary>
        Actor.ActorController actor;
        /// <summary>
        /// Id of the last selected real row; padding rows never change it.
        /// </summary>
        public int SelectedId = 0;
        App.Events.EventSubscription subscription;

        public static void Dummy()
        {
        }

        ///////////////////////////////////////////////////////////////////////////////
        public PartnerPreviewPanel()
        {
            partnerEntries = new App.Collections.ObservableList<Partner.Entries.PartnerListEntry>();
            // Clones the MountView GUI prefab loaded through the resource manager, giving the
            // panel its own render view for the actor.
            mountRender = UnityEngine.Object.Instantiate(App.Assets.ResourceManager.GetInstance().LoadGui<x.Game.MonoBehavior.MountRender>("Comm/MountView")) as x.Game.MonoBehavior.MountRender;
            // Sends a request carrying DefaultIndex; the panel fills itself only when a
            // PartnerInfo message reaches OnMessage.
            Game.Client.RequestSender.GetInstance().SendIdRequestQ(DefaultIndex);
            subscription = App.Events.EventBus.Subscribe(Messages.MessageKeys.PartnerInfo);
            // OnMessage casts each event to QuestRecord and rebuilds the list from its manifest.
            subscription.Handler = new System.Action<ArmyEvents.ArmyEvent>(OnMessage);
        }

        /// <summary>
        /// Rebuilds the rows from the current manifest, selects the player row and then updates or
        /// creates the preview actor. It needs manifest set, which OnMessage does just before
        /// calling it.
        /// </summary>
        private void RefreshEntries()
        {
            this.partnerEntries.Clear();
            // The player's own row always comes first, keyed by MinRoleId and named from the
            // manifest.
            Partner.Entries.PartnerListEntry data = new Partner.Entries.PartnerListEntry(GameConstants.GameConstants2.MinRoleId, this.manifest.name);
            this.partnerEntries.Add(data);
            System.Collections.Generic.List<System.Int32> list = this.GetPartnerIds();
            // Example: three partner ids give Max(3, 8) = 8 iterations, so rows 0 to 2 name
            // partners and rows 3 to 7 are padding; ten ids give ten partner rows and no padding.
            int num = global::UnityEngine.Mathf.Max(list.Count, 8);
            for (int i = 0; i < num; i++)
            {
                Partner.Entries.PartnerListEntry data2 = null;
                if (i < list.Count)
                {
                    // Each partner id is used as a hero table key to get the row's display name.
                    ItemWrappers.ItemRef<GameData.HeroData> item = App.GameGlobals.GetInstance().GetDataManager().GetHeroTable().GetItem(list[i]);
                    data2 = new Partner.Entries.PartnerListEntry(list[i], item.Value.name);
                }
                else
                {
                    // Padding rows use id -1 and are marked unselectable; OnPropertyChanged also
                    // ignores id -1 should one get selected.
                    data2 = new Partner.Entries.PartnerListEntry(-1, "");
                    App.Items2.ItemsControl.SetCanSelect(data2, false);
                }
                this.partnerEntries.Add(data2);
            }
            // The same ObservableList instance is reused across rebuilds: it was cleared at the
            // top and is set again here.
            this.SetValue(Items, this.partnerEntries);
            // The player row is a new object on each rebuild, so setting it is a change that runs
            // OnPropertyChanged and through it DisplayPlayer.
            this.SetValue(SelectItem, data);
            // The model name is built from four manifest values, and the equipment table row keyed
            // by GetRank supplies the weapon, which stays empty when that row is missing.
            string modelname = Players.PlayerManager.GetInstance().BuildClientPlayerName(this.manifest.GetSize(), this.manifest.GetPriority(), this.manifest.GetWeight(), this.manifest.GetRank());
            ItemWrappers.ItemRef<App.Equipment.Templates.EquipmentTemplate> item2 = App.GameGlobals.GetInstance().GetDataManager().GetEquipmentTable().GetItem(this.manifest.GetRank());
            string weaponModel = "";
            if (item2 != null)
            {
                weaponModel = Config.GameConstants2.ApplySex(item2.Value.GetLabel(), this.manifest.GetPriority());
            }
            // Without an actor, LoadModel creates one as a task whose handle is kept for Dispose;
            // an existing actor is switched to the player model in place instead.
            if (this.actor == null)
            {

                loadTask = App.GameGlobals.GetInstance().TaskManager.StartTask(this.LoadModel(modelname, weaponModel), 0/*默认0使用*/);
            }
            else
            {
                this.actor.ChangeModel(modelname, x.Game.MonoBehavior.ActorConfigInitInfo.CreateOtherPlayer());
                this.actor.ChangeWeapon(weaponModel);
                // Each model switch in this class resets the yaw to 180 degrees.
                this.actor.SetRotation(global::UnityEngine.Quaternion.Euler(0f, 180f, 0f));
            }
        }
        /// <summary>
        /// Collects the GetScore value of every part except the MinRoleId one, in part order; these
        /// values are then used as hero table keys for the partner rows.
        /// </summary>
        private System.Collections.Generic.List<System.Int32> GetPartnerIds()
        {
            System.Collections.Generic.List<System.Int32> list = new System.Collections.Generic.List<System.Int32>();
            for (int i = 0; i < this.manifest.GetParts().Count; i++)
            {
                if (this.manifest.GetParts()[i].GetScore() != GameConstants.GameConstants2.MinRoleId)
                {
                    list.Add(this.manifest.GetParts()[i].GetScore());
                }
            }
            return list;
        }

        /// <summary>
        /// Returns GetBonus of the first part whose GetScore equals id, or 0 when no part matches;
        /// the result is printed as the fighting value.
        /// </summary>
        private int GetFightingCapacity(int id)
        {
            int result;
            using (System.Collections.Generic.List<Scoring.ScoreTable>.Enumerator enumerator = this.manifest.GetParts().GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    Scoring.ScoreTable current = enumerator.Current;
                    if (current.GetScore() == id)
                    {
                        result = current.GetBonus();
                        return result;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Same scan as GetFightingCapacity but returns GetExtra; 0 for no match, which
        /// DisplayPartner treats as having no stars.
        /// </summary>
        private int GetStarLevel(int id)
        {
            int result;
            using (System.Collections.Generic.List<Scoring.ScoreTable>.Enumerator enumerator = this.manifest.GetParts().GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    Scoring.ScoreTable current = enumerator.Current;
                    if (current.GetScore() == id)
                    {
                        result = current.GetExtra();
                        return result;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Routes selection changes: a null or padding (-1) row is ignored and leaves SelectedId
        /// unchanged, MinRoleId shows the player, and any other id shows that partner.
        /// </summary>
        protected override void OnPropertyChanged(App.Bindings2.BindableProperty pp, System.Object oldValue, System.Object newValue)
        {
            base.OnPropertyChanged(pp, oldValue, newValue);
            if (pp == SelectItem)
            {
                Partner.Entries.PartnerListEntry entry = (Partner.Entries.PartnerListEntry)newValue;
                if (entry == null) return;
                if (entry.EntryId == -1) return;
                SelectedId = entry.EntryId;

                if (entry.EntryId == GameConstants.GameConstants2.MinRoleId)
                {
                    this.DisplayPlayer();
                }
                else
                {
                    this.DisplayPartner(entry.EntryId);
                }
            }
        }

        /// <summary>
        /// Fills the bound fields for the player's own row from the manifest; GetSize keys both the
        /// weapon table and the job table.
        /// </summary>
        private void DisplayPlayer()
        {
            // Guards against a selection made before the first PartnerInfo message has set the
            // manifest.
            if (manifest == null) return;

            this.SetValue(ShowPartner, App2.GuiCore.Visibility.Hidden);
            this.SetValue(ShowPlayer, App2.GuiCore.Visibility.Visible);
            // Only DisplayPartner shows the star badge, so it is hidden for the player row.
            this.SetValue(HaveStar, App2.GuiCore.Visibility.Hidden);
            ItemWrappers.ItemRef<Game.Weapons.WeaponData> item = App.GameGlobals.GetInstance().GetDataManager().GetWeaponTable().GetItem(manifest.GetSize());
            ItemWrappers.ItemRef<App.Profiles.PlayerProfile2> item2 = App.GameGlobals.GetInstance().GetDataManager().GetJobTable().GetItem(manifest.GetSize());
            App.Localization.TextLocalizer localizer = App.GameGlobals.GetInstance().GetCurrentUserData();
            this.SetValue(PartnerName, App.Text2.ColorPalette.PurpleColor + manifest.name);
            this.SetValue(Race, localizer.Localize("huoban-zhujue") + " : " + item2.Value.Title);

            this.SetValue(Fighting, string.Concat(localizer.Localize("fightingcapacity"), " : ", this.GetFightingCapacity(GameConstants.GameConstants2.MinRoleId)));
            // The weapon line joins the labels of the primary and secondary weapon types with a
            // slash and passes them after the "weapon" argument of the localized format.
            this.SetValue(Weapon, localizer.LocalizeFormat("huobanzhaomu-wuqixianding", new object[]
            {
                "weapon",
                Client.Utilities.GameHelpers.GetWeaponLabel(item.Value.GetPrimaryType(), true) + "/" + Client.Utilities.GameHelpers.GetWeaponLabel(item.Value.GetSecondaryType(), true)
            }));
            // Type is cleared because only the partner view fills it, from the hero's title.
            this.SetValue(Type, "");
            this.SetValue(Icon, Config.GameConstants2.ApplySex(item.Value.icon, manifest.GetPriority()));
            this.SetValue(Lv, App.Text2.ColorPalette.GreenColor + "LV" + this.manifest.Level);

            // While no actor exists this step is skipped; RefreshEntries starts LoadModel with the
            // player model right after it selects this row.
            if (this.actor != null)
            {
                string modelname = Players.PlayerManager.GetInstance().BuildClientPlayerName(this.manifest.GetSize(), this.manifest.GetPriority(), this.manifest.GetWeight(), this.manifest.GetRank());
                ItemWrappers.ItemRef<App.Equipment.Templates.EquipmentTemplate> item3 = App.GameGlobals.GetInstance().GetDataManager().GetEquipmentTable().GetItem(this.manifest.GetRank());
                string weaponModel = "";
                if (item3 != null)
                {
                    weaponModel = Config.GameConstants2.ApplySex(item3.Value.GetLabel(), this.manifest.GetPriority());
                }

                this.actor.ChangeModel(modelname, x.Game.MonoBehavior.ActorConfigInitInfo.CreatePreviewActor());
                this.actor.ChangeWeapon(weaponModel);
                this.actor.SetRotation(global::UnityEngine.Quaternion.Euler(0f, 180f, 0f));
            }
            // Player attributes come from the part whose GetScore is MinRoleId.
            this.ShowAttributes(this.FindScore(GameConstants.GameConstants2.MinRoleId));
        }

        /// <summary>
        /// Returns the first part whose GetScore equals id, or null when none matches; both display
        /// methods pass the result straight to ShowAttributes.
        /// </summary>
        private Scoring.ScoreTable FindScore(System.Int32 id)
        {
            Scoring.ScoreTable result;
            using (System.Collections.Generic.List<Scoring.ScoreTable>.Enumerator enumerator = this.manifest.GetParts().GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    Scoring.ScoreTable current = enumerator.Current;
                    if (current.GetScore() == id)
                    {
                        result = current;
                        return result;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Formats the part's primary and secondary integer lists into four blocks: Attrs, the
        /// Attr1 and Attr1Value pair, the Attr2 and Attr2Value pair, and Attr3. It reads fixed
        /// indexes, so secondary needs at least 30 entries and primary at least 10.
        /// </summary>
        private void ShowAttributes(Scoring.ScoreTable score)
        {
            System.Collections.Generic.List<int> primary = score.GetPrimaryValues();
            System.Collections.Generic.List<int> secondary = score.GetSecondaryValues();
            string text = "";
            System.String str = text;
            text = str + App.GameGlobals.GetInstance().GetCurrentUserData().Localize("EXTATTR_HP") + "  " + secondary[0] + "\n";
            text = text + App.GameGlobals.GetInstance().GetCurrentUserData().Localize("EXTATTR_SPEED") + "  " + secondary[28] + "\n";
            text = text + App.GameGlobals.GetInstance().GetCurrentUserData().Localize("EXTATTR_STR") + "  " + primary[0] + "\n";
            text = text + App.GameGlobals.GetInstance().GetCurrentUserData().Localize("EXTATTR_INT") + "  " + primary[1] + "\n";
            text = text + App.GameGlobals.GetInstance().GetCurrentUserData().Localize("EXTATTR_DEX") + "  " + primary[2] + "\n";
            text = text + App.GameGlobals.GetInstance().GetCurrentUserData().Localize("EXTATTR_CON") + "  " + primary[3] + "\n";
            // The last line of this block passes its value through FormatDuration instead of
            // printing it raw, and it has no trailing newline.
            text = text + App.GameGlobals.GetInstance().GetCurrentUserData().Localize("EXTATTR_TAO") + "  " + Client.Utilities.GameHelpers.FormatDuration(secondary[29]);
            this.SetValue(PartnerPreviewPanel.Attrs, text);
            // Attr1 holds the label column and Attr1Value the matching value column; the eight
            // labels and eight values line up line by line.
            string format = "";
            string format2 = "";
            format += App.GameGlobals.GetInstance().GetCurrentUserData().Localize("EXTATTR_PATK") + "  \n";
            format += App.GameGlobals.GetInstance().GetCurrentUserData().Localize("EXTATTR_PDEF") + "  \n";
            format += App.GameGlobals.GetInstance().GetCurrentUserData().Localize("EXTATTR_PDEF_ANTI") + "  \n";
            format += App.GameGlobals.GetInstance().GetCurrentUserData().Localize("EXTATTR_HITP") + "  \n";
            format += App.GameGlobals.GetInstance().GetCurrentUserData().Localize("EXTATTR_CRIP") + "  \n";
            format += App.GameGlobals.GetInstance().GetCurrentUserData().Localize("EXTATTR_PENP") + "  \n";
            format += App.GameGlobals.GetInstance().GetCurrentUserData().Localize("EXTATTR_CRIX") + "  \n";
            format += App.GameGlobals.GetInstance().GetCurrentUserData().Localize("EXTATTR_DAM_REVISE") + "  ";
            // The value column starts with one orange color prefix; the last two values are
            // divided by 100 and shown with a percent sign, so 1250 prints as 12.5%.
            format2 = string.Format("{0}{1}\n{2}\n{3}\n{4}\n{5}\n{6}\n{7}%\n{8}%\n", new object[]
            {
                App.Text2.ColorPalette.OrangeColor,
                secondary[11],
                secondary[13],
                secondary[15],
                primary[6],
                primary[4],
                primary[8],
                (secondary[23] / 100.0f).ToString("0.##"),
                (secondary[25] / 100.0f).ToString("0.##")
            });
            this.SetValue(PartnerPreviewPanel.Attr1, format);
            this.SetValue(PartnerPreviewPanel.Attr1Value, format2);
            string format3 = "";
            string format4 = "";
            // Same layout as the Attr1 pair, built from the neighbouring indexes of the same
            // lists.
            format3 += App.GameGlobals.GetInstance().GetCurrentUserData().Localize("EXTATTR_MATK") + "  \n";
            format3 += App.GameGlobals.GetInstance().GetCurrentUserData().Localize("EXTATTR_MDEF") + "  \n";
            format3 += App.GameGlobals.GetInstance().GetCurrentUserData().Localize("EXTATTR_MDEF_ANTI") + "  \n";
            format3 += App.GameGlobals.GetInstance().GetCurrentUserData().Localize("EXTATTR_DODP") + "  \n";
            format3 += App.GameGlobals.GetInstance().GetCurrentUserData().Localize("EXTATTR_RESP") + "  \n";
            format3 += App.GameGlobals.GetInstance().GetCurrentUserData().Localize("EXTATTR_PARP") + "  \n";
            format3 += App.GameGlobals.GetInstance().GetCurrentUserData().Localize("EXTATTR_PARX") + "  \n";
            format3 += App.GameGlobals.GetInstance().GetCurrentUserData().Localize("EXTATTR_DAM_ANTI") + "  \n";
            format4 = string.Format("{0}{1}\n{2}\n{3}\n{4}\n{5}\n{6}\n{7}%\n{8}%\n", new object[]
            {
                App.Text2.ColorPalette.OrangeColor,
                secondary[12],
                secondary[14],
                secondary[16],
                primary[7],
                primary[5],
                primary[9],
                (secondary[24] / 100.0f).ToString("0.##"),
                (secondary[26] / 100.0f).ToString("0.##")
            });
            this.SetValue(PartnerPreviewPanel.Attr2, format3);
            this.SetValue(PartnerPreviewPanel.Attr2Value, format4);
            // The last block prints five secondary values, indexes 6 to 10, each after its own
            // label.
            string str2 = "";
            str2 += App.GameGlobals.GetInstance().GetCurrentUserData().Localize("EXTATTR_EDEF_MET") + "  " + secondary[6] + "\n";
            str2 += App.GameGlobals.GetInstance().GetCurrentUserData().Localize("EXTATTR_EDEF_WOO") + "  " + secondary[7] + "\n";
            str2 += App.GameGlobals.GetInstance().GetCurrentUserData().Localize("EXTATTR_EDEF_WAT") + "  " + secondary[8] + "\n";
            str2 += App.GameGlobals.GetInstance().GetCurrentUserData().Localize("EXTATTR_EDEF_FIR") + "  " + secondary[9] + "\n";
            str2 += App.GameGlobals.GetInstance().GetCurrentUserData().Localize("EXTATTR_EDEF_EAR") + "  " + secondary[10] + "\n";
            this.SetValue(PartnerPreviewPanel.Attr3, str2);
        }

        /// <summary>
        /// Fills the bound fields for a partner row from the hero table entry for id and from the
        /// manifest part with the same id, then switches the actor to the hero's model without
        /// weapons.
        /// </summary>
        private void DisplayPartner(System.Int32 id)
        {
            App.Localization.TextLocalizer localizer = App.GameGlobals.GetInstance().GetCurrentUserData();
            ItemWrappers.ItemRef<GameData.HeroData> item = App.GameGlobals.GetInstance().GetDataManager().GetHeroTable().GetItem(id);
            this.SetValue(Icon, item.Value.icon);
            this.SetValue(PartnerName, item.Value.name);
            this.SetValue(Race, localizer.Localize("chakantaren-zhongzu") + " : " + Client.Utilities.GameHelpers.GetEthnicityLabel(item.Value.GetEthnicityType()));
            this.SetValue(Type, item.Value.GetTitle().ToString());

            this.SetValue(Fighting, string.Concat(localizer.Localize("fightingcapacity"), " : ", this.GetFightingCapacity(item.ID)));

            this.SetValue(Weapon, localizer.LocalizeFormat("huobanzhaomu-wuqixianding", new object[]
            {
                "weapon",
                Client.Utilities.GameHelpers.GetWeaponLabel(item.Value.GetWeaponType(), true)
            }));
            this.SetValue(Lv, App.Text2.ColorPalette.GreenColor + "LV" + this.manifest.Level);

            this.ShowAttributes(this.FindScore(id));

            if (this.actor != null)
            {
                // The hero's GetDescription gives the model name, and ClearWeapons removes any
                // weapon the player model was carrying.
                this.actor.ChangeModel(item.Value.GetDescription(), x.Game.MonoBehavior.ActorConfigInitInfo.CreatePreviewActor());
                this.actor.ClearWeapons();
                this.actor.SetRotation(global::UnityEngine.Quaternion.Euler(0f, 180f, 0f));
            }
            // The partner pane is shown and the player pane hidden, the reverse of DisplayPlayer.
            this.SetValue(PartnerPreviewPanel.ShowPartner, App2.GuiCore.Visibility.Visible);
            this.SetValue(PartnerPreviewPanel.ShowPlayer, App2.GuiCore.Visibility.Hidden);
            // Example: a star level of 3 shows GetStarText(3) with the badge visible; 0, which
            // GetStarLevel also returns when no part matches, hides the badge.
            int num = this.GetStarLevel(item.ID);
            if (num > 0)
            {
                this.SetValue(PartnerPreviewPanel.Star, Client.Utilities.GameHelpers.GetStarText(num));
                this.SetValue(PartnerPreviewPanel.HaveStar, App2.GuiCore.Visibility.Visible);
            }
            else
            {
                this.SetValue(PartnerPreviewPanel.HaveStar, App2.GuiCore.Visibility.Hidden);
            }
        }
        /// <summary>
        /// Releases what the panel holds: it unregisters the actor, destroys the cloned MountView
        /// object, unsubscribes so OnMessage stops running, and stops the load task. Every step is
        /// null-checked, so it can run before any message has arrived.
        /// </summary>
        public void Dispose()
        {
            if (this.actor != null) this.actor.Unregister();
            if (this.mountRender != null) 
                UnityEngine.Object.Destroy(this.mountRender.gameObject);
            if(subscription != null)
            {
                subscription.Unsubscribe();
            }
            if(loadTask != null)
            {
                App.GameGlobals.GetInstance().TaskManager.StopTask(loadTask, null);
            }
            
        }

      

        //加载UobjectModel 导致帧数下降，改成时序分步加载
        private IEnumerator LoadModel(string modelname, System.String weaponModel)
        {
             
            // Creates the preview actor for modelname, equips weaponModel or clears weapons when
            // it is empty, hooks the scaling handler, places the root in the MountRender view and
            // publishes it through PlayerModel. An actor already present is unregistered before a
            // new one takes its place.
            if (actor != null)
            {
                actor.Unregister();
            }
            actor = Players.PlayerManager.GetInstance().CreatePreviewNpc(-99999, modelname);
            if (!string.IsNullOrEmpty(weaponModel))
            {
                actor.ChangeWeapon(weaponModel);
            }
            else
            {
                actor.ClearWeapons();
            }

            actor.SetRotation(global::UnityEngine.Quaternion.Euler(0f, 180f, 0f));
            UnityEngine.Vector3 pos;
            // OnModelChanged rescales the model each time this actor raises ModelChanged.
            actor.ModelChanged += OnModelChanged;
            mountRender.SetModel(actor.GetRootObject());

            pos = actor.GetRootObject().transform.localPosition;
            //初始模型偏低一点，引导情况以此方式呈现
            actor.GetRootObject().transform.localPosition = new UnityEngine.Vector3(pos.x, pos.y - 3,pos.z); 
            this.SetValue(PartnerPreviewPanel.PlayerModel, actor.GetRootObject()); 
            
            // All the work is done before this single yield, so the task ends after its first
            // step.
            yield return null; 
        }
#region 自动缩放模型
        /// <summary>
        /// Takes the manifest from the QuestRecord carried by the message and rebuilds the list;
        /// each message replaces the previous manifest and resets the selection to the player row.
        /// </summary>
        private void OnMessage(ArmyEvents.ArmyEvent msg)
        {
            Models.Quest.QuestRecord record = msg as Models.Quest.QuestRecord;
            manifest = record.Manifest;
            RefreshEntries();
        }

        //按模型高度自动调整缩放
        private void OnModelChanged(x.Game.ModelType modelType)
        {
            // Uniform scale that maps the model's configured height to 10.5 units: a height of 3.5
            // gives scale 3, and a height of 21 gives 0.5.
            float rad = 10.5f;
            float scale = rad / this.actor.GetModelConfig().m_height;
            this.actor.GetModelObject().transform.localScale = new UnityEngine.Vector3(scale, scale, scale);
        }
#endregion
    }
}
