/*
 * Drives a two-slot partner inheritance screen. It lists the main player plus each owned partner,
 * and for whichever of LeftItem and RightItem is filled it pushes a name, four attribute lines, an
 * accumulated-experience line, an icon, a star badge and a money cost into bindable properties.
 * The constructor subscribes to the combat-info and partner-update messages. LoadInheritance must
 * run next: it takes the catalog from its event, fills the list, blanks both slots and adds the
 * culture-info subscription. Every experience figure comes from GetExpMultiplier, which scales a
 * partner's base exp by a per-level table. Nothing in this class assigns LeftItem or RightItem; it
 * only reads them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App;
using App.Bindings2;
using App.Catalogs;
using App.Collections;
using App.Events.Groups;
using App.Partners2;
using App.Text2;
using ArmyEvents;
using Client.Utilities;
using global::Dependency;
using Messages;
using Models.Task;
using Rewards;

namespace InheritanceUi
{
    /// <summary>
    /// View model behind the inheritance window; Dispose must be called to drop the message
    /// subscriptions made in the constructor and in LoadInheritance.
    /// </summary>
    internal class InheritancePanel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Static registrations of the bindable properties the view binds to, filled once by the
        /// static constructor; values are written through Set.
        /// </summary>
        public static BindableProperty Items;
        public static BindableProperty SelectItem;
        public static BindableProperty LeftIcon;
        public static BindableProperty RightIcon;
        public static BindableProperty LeftName;
        public static BindableProperty LeftStrength;
        public static BindableProperty LeftIntelligence;
        public static BindableProperty LeftDexterity;
        public static BindableProperty LeftConstitution;
        public static BindableProperty LeftExperience;
        public static BindableProperty RightName;
        public static BindableProperty RightStrength;
        public static BindableProperty RightIntelligence;
        public static BindableProperty RightDexterity;
        public static BindableProperty RightConstitution;
        public static BindableProperty RightExperience;
        public static BindableProperty NeedMoney;
        /// <summary>
        /// CanInheritance and CanNotInheritance are kept opposite to each other by
        /// SetInheritanceVisibility.
        /// </summary>
        public static BindableProperty CanInheritance;
        public static BindableProperty CanNotInheritance;
        public static BindableProperty LeftCurStarPic;
        public static BindableProperty LeftIsShowStarLv;
        public static BindableProperty RightCurStarPic;
        public static BindableProperty RightIsShowStarLv;
        /// <summary>
        /// Mirrors the SelectItem binding through OnPropertyChanged; UpdateSide clears it after
        /// applying a pick.
        /// </summary>
        public PartnerItemViewModel SelectedPartner;
        // The window names the selected partner CurrentItem.
        public PartnerItemViewModel CurrentItem { get { return SelectedPartner; } set { SelectedPartner = value; } }
        /// <summary>
        /// The two inheritance slots; a null slot counts as empty, and most cost and attribute
        /// methods read PartnerId on both without a null check.
        /// </summary>
        public PartnerItemViewModel LeftItem;
        public PartnerItemViewModel RightItem;
        /// <summary>
        /// ShowWarning and WarningText are written as a side effect of GetCappedLevel.
        /// </summary>
        public bool ShowWarning;
        public string WarningText;
        /// <summary>
        /// Totals of experience up to each side's maximum breakthrough, written by GetCappedLevel.
        /// </summary>
        public int LeftTotal;
        public int RightTotal;
        /// <summary>
        /// Cost last computed by UpdateSide when both slots are filled; it is compared against the
        /// RMB wallet.
        /// </summary>
        public int RequiredMoney;
        private ObservableList<PartnerItemViewModel> items;
        private Inheritance.InheritancePanel model;
        /// <summary>
        /// Handed to every PartnerItemViewModel built by RefreshItems; replaced by LoadInheritance
        /// and OnCombatInfo.
        /// </summary>
        private Catalog3 catalog;
        /// <summary>
        /// Shared by every list entry, which receive it in their constructor, and holding the
        /// combat-info and partner-update handlers.
        /// </summary>
        private SubscriptionGroup partnerEvents;
        /// <summary>
        /// Receives its only subscription in LoadInheritance, so before that call Dispose has
        /// nothing to remove from it.
        /// </summary>
        private SubscriptionGroup selectionEvents;
        /// <summary>
        /// Maps a level index to a multiplier on the partner's base exp: indices 0 to 4 give 3, 4,
        /// 5, 6 and 8, and any other index gives 0 in GetExpMultiplier.
        /// </summary>
        private Dictionary<int, int> expMultipliers;

        /// <summary>
        /// Registers every bindable property once for the type. Text fields default to empty, the
        /// icons default to the literal text "null", and the star badges default to Visible.
        /// CanInheritance starts Hidden and CanNotInheritance starts Visible.
        /// </summary>
        static InheritancePanel()
        {
            Items = BindableProperty.Register(
                "Items",
                typeof(ObservableList<PartnerItemViewModel>),
                typeof(InheritancePanel),
                new global::App.Bindings.Sources.PropertyMetadata(null)
            );
            SelectItem = BindableProperty.Register(
                "SelectItem",
                typeof(PartnerItemViewModel),
                typeof(InheritancePanel),
                new global::App.Bindings.Sources.PropertyMetadata(null)
            );
            LeftIcon = BindableProperty.Register(
                "LeftIcon",
                typeof(string),
                typeof(InheritancePanel),
                new global::App.Bindings.Sources.PropertyMetadata("null", null)
            );
            RightIcon = BindableProperty.Register(
                "RightIcon",
                typeof(string),
                typeof(InheritancePanel),
                new global::App.Bindings.Sources.PropertyMetadata("null", null)
            );
            LeftName = BindableProperty.Register(
                "LeftName",
                typeof(string),
                typeof(InheritancePanel),
                new global::App.Bindings.Sources.PropertyMetadata("", null)
            );
            // The strength, intelligence, dexterity, constitution and experience properties are
            // registered under shortened names such as "LeftStre", so view bindings must use those
            // strings and not the field names.
            LeftStrength = BindableProperty.Register(
                "LeftStre",
                typeof(string),
                typeof(InheritancePanel),
                new global::App.Bindings.Sources.PropertyMetadata("", null)
            );
            LeftIntelligence = BindableProperty.Register(
                "LeftInte",
                typeof(string),
                typeof(InheritancePanel),
                new global::App.Bindings.Sources.PropertyMetadata("", null)
            );
            LeftDexterity = BindableProperty.Register(
                "LeftDext",
                typeof(string),
                typeof(InheritancePanel),
                new global::App.Bindings.Sources.PropertyMetadata("", null)
            );
            LeftConstitution = BindableProperty.Register(
                "LeftCons",
                typeof(string),
                typeof(InheritancePanel),
                new global::App.Bindings.Sources.PropertyMetadata("", null)
            );
            LeftExperience = BindableProperty.Register(
                "LeftExp",
                typeof(string),
                typeof(InheritancePanel),
                new global::App.Bindings.Sources.PropertyMetadata("", null)
            );
            RightName = BindableProperty.Register(
                "RightName",
                typeof(string),
                typeof(InheritancePanel),
                new global::App.Bindings.Sources.PropertyMetadata("", null)
            );
            RightStrength = BindableProperty.Register(
                "RightStre",
                typeof(string),
                typeof(InheritancePanel),
                new global::App.Bindings.Sources.PropertyMetadata("", null)
            );
            RightIntelligence = BindableProperty.Register(
                "RightInte",
                typeof(string),
                typeof(InheritancePanel),
                new global::App.Bindings.Sources.PropertyMetadata("", null)
            );
            RightDexterity = BindableProperty.Register(
                "RightDext",
                typeof(string),
                typeof(InheritancePanel),
                new global::App.Bindings.Sources.PropertyMetadata("", null)
            );
            RightConstitution = BindableProperty.Register(
                "RightCons",
                typeof(string),
                typeof(InheritancePanel),
                new global::App.Bindings.Sources.PropertyMetadata("", null)
            );
            RightExperience = BindableProperty.Register(
                "RightExp",
                typeof(string),
                typeof(InheritancePanel),
                new global::App.Bindings.Sources.PropertyMetadata("", null)
            );
            NeedMoney = BindableProperty.Register(
                "NeedMoney",
                typeof(string),
                typeof(InheritancePanel),
                new global::App.Bindings.Sources.PropertyMetadata("", null)
            );
            CanInheritance = BindableProperty.Register(
                "CanInheritance",
                typeof(App2.GuiCore.Visibility),
                typeof(InheritancePanel),
                new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden)
            );
            CanNotInheritance = BindableProperty.Register(
                "CanNotInheritance",
                typeof(App2.GuiCore.Visibility),
                typeof(InheritancePanel),
                new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Visible)
            );
            LeftCurStarPic = BindableProperty.Register(
                "LeftCurStarPic",
                typeof(string),
                typeof(InheritancePanel),
                new global::App.Bindings.Sources.PropertyMetadata("")
            );
            LeftIsShowStarLv = BindableProperty.Register(
                "LeftIsShowStarLv",
                typeof(App2.GuiCore.Visibility),
                typeof(InheritancePanel),
                new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Visible, null)
            );
            RightCurStarPic = BindableProperty.Register(
                "RightCurStarPic",
                typeof(string),
                typeof(InheritancePanel),
                new global::App.Bindings.Sources.PropertyMetadata("")
            );
            RightIsShowStarLv = BindableProperty.Register(
                "RightIsShowStarLv",
                typeof(App2.GuiCore.Visibility),
                typeof(InheritancePanel),
                new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Visible, null)
            );
        }

        /// <summary>
        /// Only sets up state and the subscriptions; the list and the slots are filled later by
        /// LoadInheritance.
        /// </summary>
        public InheritancePanel(Inheritance.InheritancePanel model)
        {
            WarningText  = "";

            items = new ObservableList<PartnerItemViewModel>();

            selectionEvents = new SubscriptionGroup();
            expMultipliers = new Dictionary<int, int>
            {
                { 0, 3 },
                { 1, 4 },
                { 2, 5 },
                { 3, 6 },
                { 4, 8 }
            };
            this.model  = model;
            partnerEvents = new SubscriptionGroup();
            partnerEvents.SubscribeDefault(MessageKeys.CombatInfo, new Action<ArmyEvent>(OnCombatInfo));
            // A partner update re-runs OnSelectionChanged, so both filled slots and the list are
            // rebuilt from the current player state.
            partnerEvents.SubscribeDefault(MessageKeys.PartnerUpdate, new Action<ArmyEvent>(OnSelectionChanged));
        }

        /// <summary>
        /// The event must be a TaskRecord. Any other type makes the as-cast yield null, and the
        /// Catalog read then throws. The catalog is taken before RefreshItems because every new
        /// list entry receives it.
        /// </summary>
        public void LoadInheritance(ArmyEvent eventArgs)
        {
            catalog = (eventArgs as TaskRecord).Catalog;
            RefreshItems();
            // Both sides are blanked after the list is built, so the panel opens with empty slots,
            // a cost of 0 and inheritance hidden.
            ResetSide(true);
            ResetSide(false);
            selectionEvents.SubscribeDefault(MessageKeys.CultureInfo, new Action<ArmyEvent>(OnSelectionChanged));
        }

        /// <summary>
        /// Rebuilds the list from scratch with new view models on each call.
        /// </summary>
        public void RefreshItems()
        {
            items.Clear();
            // The first entry uses MinRoleId, which the rest of the class treats as the main
            // player rather than a partner.
            var root = new PartnerItemViewModel(GameConstants.GameConstants2.MinRoleId, partnerEvents, catalog);
            items.Add(root);
            foreach (var partners in GameGlobals.GetInstance().GetLocalPlayerState().GetPartners())
            {
                GameGlobals.GetInstance().GetDataManager().Partner().GetItem(partners.partnerId);
                var partner = new PartnerItemViewModel(partners.partnerId, partnerEvents, catalog);
                items.Add(partner);
            }
            // The list is published only after it has been fully rebuilt.
            Set(InheritancePanel.Items, items);
        }

        /// <summary>
        /// Updates only the slots that are set; UpdateSide and AnimateSide read PartnerId
        /// without a null check.
        /// </summary>
        public void OnSelectionChanged(ArmyEvent ev)
        {
            if (LeftItem != null)
            {
                UpdateSide(LeftItem, true);
                // UpdateSide sets the final text first; the coroutine then flickers it and also
                // ends on ShowAttributes, so the text settles on the same values.
                GameGlobals.GetInstance().TaskManager.StartCoroutine(AnimateSide(LeftItem, true), 0u);
            }
            if (RightItem != null)
            {
                UpdateSide(RightItem, false);
                GameGlobals.GetInstance().TaskManager.StartCoroutine(
                    AnimateSide(RightItem, false),
                    0u
                );
            }
            // The list is rebuilt after both slots so the entries reflect the updated partner
            // data.
            RefreshItems();
        }

        /// <summary>
        /// Runs three rounds. Each round shows the rolling text and then the final text, and each
        /// lasts a random 0.05 to 0.1 seconds, counted down with deltaTime one frame at a time. A
        /// round therefore takes about 0.1 to 0.2 seconds.
        /// </summary>
        private IEnumerator AnimateSide(PartnerItemViewModel w, bool isLeft)
        {
            var r = GameGlobals.GetInstance().GetCurrentUserData();
            var selfDatas = GetPartnerAttributes(w.PartnerId);
            if (selfDatas != null)
            {
                for (var i = 0; i < 3; i++)
                {
                    ShowRollingAttributes(selfDatas, isLeft, w);
                    var starTime = UnityEngine.Random.Range(0.05f, 0.1f);
                    while (starTime > 0)
                    {
                        starTime -= UnityEngine.Time.deltaTime;
                        yield return null;
                    }

                    ShowAttributes(selfDatas, isLeft, w);
                    var endTime = UnityEngine.Random.Range(0.05f, 0.1f);
                    while (endTime > 0)
                    {
                        endTime -= UnityEngine.Time.deltaTime;
                        yield return null;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the interim frame of the flicker. Values use DefaultColor instead of green, the
        /// name has no "+level" suffix, there is no colon after the experience label, and the other
        /// side is never touched.
        /// </summary>
        private void ShowRollingAttributes(int[] itemData, bool isLeft, PartnerItemViewModel vd)
        {
            var r = GameGlobals.GetInstance().GetCurrentUserData();
            var num = 0;
            var strDes = r.Localize("huobanshengxing14");
            var nameStr = "";
            var ren_items = GameGlobals.GetInstance().GetDataManager().Partner();
            // For a partner the experience line shows its accumulated cost; for the main player it
            // shows the huobanshengxing15 text instead.
            if (vd.PartnerId != GameConstants.GameConstants2.MinRoleId)
            {
                num = CalcInheritCost(vd);
                strDes += ColorPalette.GreenColor + num;
                nameStr = ren_items.GetItem(vd.PartnerId).Value.name;
            }
            else
            {
                strDes += r.Localize("huobanshengxing15");
                nameStr = ColorPalette.PurpleColor + GameGlobals.GetMainPlayer().GetActorInfo().Name;
            }

            // itemData entries 0 to 3 go to the Strength, Intelligence, Dexterity and Constitution
            // properties in that order, matching the order from GetPartnerAttributes.
            var strIten = r.Localize("chuancheng-liliang") + ":" + ColorPalette.DefaultColor + itemData[0];
            var strZhi = r.Localize("chuancheng-zhili") + ":" + ColorPalette.DefaultColor + itemData[1];
            var strMin = r.Localize("chuancheng-minjie") + ":" + ColorPalette.DefaultColor + itemData[2];
            var strTi = r.Localize("chuancheng-tizhi") + ":" + ColorPalette.DefaultColor + itemData[3];
            if (isLeft)
            {
                Set(LeftName, nameStr);
                Set(LeftStrength, strIten);
                Set(LeftIntelligence, strZhi);
                Set(LeftDexterity, strMin);
                Set(LeftConstitution, strTi);
                Set(LeftExperience, strDes);
            }
            else
            {
                Set(RightName, nameStr);
                Set(RightStrength, strIten);
                Set(RightIntelligence, strZhi);
                Set(RightDexterity, strMin);
                Set(RightConstitution, strTi);
                Set(RightExperience, strDes);
            }
        }

        /// <summary>
        /// Writes one side's settled text and may also rewrite the other side's experience line. A
        /// null vd is the blank state from ResetSide: an empty name and a green 0 cost. The main
        /// player gets a purple name, and a partner gets "name+level".
        /// </summary>
        private void ShowAttributes(int[] itemData, bool isLeft, PartnerItemViewModel vd)
        {
            var rrr = 0;
            var r = GameGlobals.GetInstance().GetCurrentUserData();

            var nameStr = "";
            var strDes = r.Localize("huobanshengxing14") + ":";

            if (vd != null)
            {
                if (vd.PartnerId == GameConstants.GameConstants2.MinRoleId)
                {
                    nameStr = ColorPalette.PurpleColor + GameGlobals.GetMainPlayer().GetActorInfo().Name;
                    strDes += r.Localize("huobanshengxing15");

                    // When the main player fills this side, the other filled side's experience
                    // line is switched to the huobanshengxing15 text as well.
                    if (isLeft)
                    {
                        if (RightItem != null)
                        {
                            Set(
                                RightExperience,
                                r.Localize("huobanshengxing14") + ":" + r.Localize("huobanshengxing15")
                            );
                        }
                    }
                    else
                    {
                        if (LeftItem != null)
                        {
                            Set(
                                LeftExperience,
                                r.Localize("huobanshengxing14") + ":" + r.Localize("huobanshengxing15")
                            );
                        }
                    }
                }
                else
                {
                    // The Partners indexer is keyed by partner id, so the partner must be owned by
                    // the local player.
                    var rr = GameGlobals.GetInstance().GetLocalPlayerState().Partners[vd.PartnerId];
                    var ren_items = GameGlobals.GetInstance().GetDataManager().Partner();

                    rrr = CalcInheritCost(vd);
                    // A partner named X at level 3 shows as "X+3".
                    nameStr = ren_items.GetItem(vd.PartnerId).Value.name + "+" + rr.GetLevel();

                    if (isLeft)
                    {
                        if (RightItem != null)
                        {
                            // If the other slot holds the main player, this side shows the
                            // huobanshengxing15 text instead of its cost. Otherwise the other
                            // side's line is refreshed with its own cost, and this side shows rrr.
                            if (RightItem.PartnerId == GameConstants.GameConstants2.MinRoleId)
                            {
                                strDes += r.Localize("huobanshengxing15");
                            }
                            else
                            {
                                Set(
                                    RightExperience,
                                    r.Localize("huobanshengxing14")
                                        + ":"
                                        + ColorPalette.GreenColor
                                        + CalcInheritCost(RightItem)
                                );
                                strDes = strDes + ColorPalette.GreenColor + rrr;
                            }
                        }
                        else
                        {
                            strDes = strDes + ColorPalette.GreenColor + rrr;
                        }
                    }
                    else
                    {
                        if (LeftItem != null)
                        {
                            if (LeftItem.PartnerId == GameConstants.GameConstants2.MinRoleId)
                            {
                                strDes += r.Localize("huobanshengxing15");
                            }
                            else
                            {
                                Set(
                                    LeftExperience,
                                    r.Localize("huobanshengxing14")
                                        + ":"
                                        + ColorPalette.GreenColor
                                        + CalcInheritCost(LeftItem)
                                );
                                strDes = strDes + ColorPalette.GreenColor + rrr;
                            }
                        }
                        else
                        {
                            strDes = strDes + ColorPalette.GreenColor + rrr;
                        }
                    }
                }
            }
            else
            {
                strDes = strDes + ColorPalette.GreenColor + rrr;
            }

            var strIten = r.Localize("chuancheng-liliang") + ":" + ColorPalette.GreenColor + itemData[0];
            var strZhi = r.Localize("chuancheng-zhili") + ":" + ColorPalette.GreenColor + itemData[1];
            var strMin = r.Localize("chuancheng-minjie") + ":" + ColorPalette.GreenColor + itemData[2];
            var strTi = r.Localize("chuancheng-tizhi") + ":" + ColorPalette.GreenColor + itemData[3];
            if (isLeft)
            {
                Set(LeftName, nameStr);
                Set(LeftStrength, strIten);
                Set(LeftIntelligence, strZhi);
                Set(LeftDexterity, strMin);
                Set(LeftConstitution, strTi);
                Set(LeftExperience, strDes);
            }
            else
            {
                Set(RightName, nameStr);
                Set(RightStrength, strIten);
                Set(RightIntelligence, strZhi);
                Set(RightDexterity, strMin);
                Set(RightConstitution, strTi);
                Set(RightExperience, strDes);
            }
        }

        /// <summary>
        /// Returns the experience a partner has accumulated: the multipliers for every level below
        /// its current one plus its exp toward the next. Example: base exp 100, level 3 and exp 50
        /// give 500 + 400 + 300 + 50 = 1250. At level 0 only exp counts.
        /// </summary>
        public int CalcInheritCost(PartnerItemViewModel e)
        {
            var rankData = GameGlobals.GetInstance().GetLocalPlayerState().Partners[e.PartnerId];
            var expNum = 0;
            for (var i = rankData.GetLevel() - 1; i >= 0; i--)
            {
                expNum += GetExpMultiplier(i, e.PartnerId);
            }

            expNum += rankData.exp;
            return expNum;
        }

        /// <summary>
        /// Any value other than Visible shows CanNotInheritance.
        /// </summary>
        public void SetInheritanceVisibility(App2.GuiCore.Visibility vi)
        {
            Set(CanInheritance, vi);
            if (vi == App2.GuiCore.Visibility.Visible)
            {
                Set(CanNotInheritance, App2.GuiCore.Visibility.Hidden);
            }
            else
            {
                Set(CanNotInheritance, App2.GuiCore.Visibility.Visible);
            }
        }

        /// <summary>
        /// Scans Shop.ItemList for the first entry whose GetHealth equals id and returns its
        /// GetMana, GetDefense, GetAttack and GetSpeed values in that order. With no match it
        /// returns four zeros, so the result is never null.
        /// </summary>
        public int[] GetPartnerAttributes(int id)
        {
            foreach (var i in GameGlobals.GetInstance().GetLocalPlayerState().Shop.ItemList)
            {
                if (i.GetHealth() == id)
                {
                    return new[] { i.GetMana(), i.GetDefense(), i.GetAttack(), i.GetSpeed() };
                }
            }

            return new[] { 0, 0, 0, 0 };
        }

        /// <summary>
        /// Returns the larger of the two slots' attribute sums, for example left {1,2,3,4} = 10 and
        /// right {5,0,0,0} = 5 give 10. Both slots must be filled.
        /// </summary>
        public int GetAttributeSum()
        {
            var li = GetPartnerAttributes(LeftItem.PartnerId);
            var la = GetPartnerAttributes(RightItem.PartnerId);
            if (li != null && la != null)
            {
                var llA = 0;
                for (var i = 0; i < li.Length; i++)
                {
                    llA += li[i];
                }

                var llB = 0;
                for (var i = 0; i < la.Length; i++)
                {
                    llB += la[i];
                }

                if (llA < llB)
                {
                    return llB;
                }

                return llA;
            }

            return 0;
        }

        /// <summary>
        /// Returns the experience figure used in the cost, or 0 when either slot holds the main
        /// player. The side with more accumulated experience (ties go left) contributes its total,
        /// capped at the other side's maximum-breakthrough total.
        /// </summary>
        public int GetCappedLevel()
        {
            if (LeftItem.PartnerId != GameConstants.GameConstants2.MinRoleId && RightItem.PartnerId != GameConstants.GameConstants2.MinRoleId)
            {
                var ra = GameGlobals.GetInstance().GetDataManager().Partner().GetItem(LeftItem.PartnerId);
                var rb = GameGlobals.GetInstance().GetDataManager().Partner().GetItem(RightItem.PartnerId);
                var da = GameGlobals.GetInstance().GetLocalPlayerState().Partners[LeftItem.PartnerId];
                var db = GameGlobals.GetInstance().GetLocalPlayerState().Partners[RightItem.PartnerId];
                // Each maximum star count comes from the partner's wisdom via GetMaxBreakthrough;
                // summing the multipliers below it gives that partner's ceiling, stored in
                // LeftTotal and RightTotal.
                var starCountLeft = GameHelpers.GetMaxBreakthrough(ra.Value.GetWisdom());
                var starCountRight = GameHelpers.GetMaxBreakthrough(rb.Value.GetWisdom());
                int levelLeftSaveExp = 0;
                int levelRightSaveExp = 0;
                for (int i = starCountLeft - 1;
                     i >= 0;
                     i--)
                {
                    levelLeftSaveExp += GetExpMultiplier(i, LeftItem.PartnerId);
                }

                for (int i = starCountRight - 1;
                     i >= 0;
                     i--)
                {
                    levelRightSaveExp +=
                        GetExpMultiplier(i, RightItem.PartnerId);
                }

                this.LeftTotal = levelLeftSaveExp;
                this.RightTotal = levelRightSaveExp;

                int saveExpPower = 0;
                int saveExpPowerRight = 0;
                int powerLevel = 0;
                int powerLevelRight = 0;
                for (int i = da.GetLevel() - 1;
                     i >= 0;
                     i--)
                {
                    saveExpPower +=
                        GetExpMultiplier(i, LeftItem.PartnerId);
                }

                for (int i = db.GetLevel() - 1;
                     i >= 0;
                     i--)
                {
                    saveExpPowerRight +=
                        GetExpMultiplier(i, RightItem.PartnerId);
                }

                // Same formula as CalcInheritCost: levels below the current one plus the current
                // exp.
                powerLevel = saveExpPower + da.exp;
                powerLevelRight =
                    saveExpPowerRight + db.exp;

                // Entries in ActiveSkillSlots whose GetCooldown matches the larger side's id are
                // counted. If the count exceeds FindAffordableLevel(the other side's experience,
                // that id) + 3, a warning is raised with the name tinted by wisdom colour.
                List<RewardEntry> stepAll = GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.ActiveSkillSlots;
                if (powerLevel >= powerLevelRight)
                {
                    var allCounts = 0;
                    foreach (var step in stepAll)
                    {
                        if (step.GetCooldown() == LeftItem.PartnerId)
                        {
                            allCounts += 1;
                        }
                    }

                    var toMaxNum = FindAffordableLevel(powerLevelRight, LeftItem.PartnerId);
                    if (allCounts > toMaxNum + 3)
                    {
                        ShowWarning = true;
                        WarningText = ColorPalette.GetLevelColor(ra.Value.GetWisdom()) + ra.Value.name;
                    }
                    else
                    {
                        ShowWarning = false;
                        WarningText = "";
                    }

                    // Example: left holds 1250, right holds 400, and right's ceiling is 600 (base
                    // 50, three stars: 250 + 200 + 150). The result is min(1250, 600) = 600.
                    if (powerLevel >= levelRightSaveExp)
                    {
                        return levelRightSaveExp;
                    }
                    else
                    {
                        return powerLevel;
                    }
                }
                else
                {
                    var allCounts = 0;
                    foreach (var step in stepAll)
                    {
                        if (step.GetCooldown() == RightItem.PartnerId)
                        {
                            allCounts += 1;
                        }
                    }

                    var toMaxNum = FindAffordableLevel(powerLevel, RightItem.PartnerId);
                    if (allCounts > toMaxNum + 3)
                    {
                        ShowWarning = true;
                        WarningText = ColorPalette.GetLevelColor(rb.Value.GetWisdom()) + rb.Value.name;
                    }
                    else
                    {
                        ShowWarning = false;
                        WarningText = "";
                    }

                    if (powerLevelRight >= levelLeftSaveExp)
                    {
                        return levelLeftSaveExp;
                    }
                    else
                    {
                        return powerLevelRight;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Starts at the partner's current level and steps down until the level's cumulative cost
        /// fits in exp. Example: base 100 at level 3 with exp 800 gives SumExpBelow(3) = 1200 &gt;
        /// 800, then SumExpBelow(2) = 700 ≤ 800, so the result is 2. For non-negative exp the
        /// search stops by 0 at the latest, since SumExpBelow(0) is 0.
        /// </summary>
        public int FindAffordableLevel(int exp, int id)
        {
            var a = GameGlobals.GetInstance().GetDataManager().Partner().GetItem(id);
            var ra = GameGlobals.GetInstance().GetLocalPlayerState().Partners[id];
            var starCount = ra.GetLevel();
            while (exp < (long)this.SumExpBelow(starCount, id))
            {
                starCount -= 1;
            }

            return starCount;
        }

        /// <summary>
        /// Sums the multipliers for levels 0 to count - 1; a count of 0 or less returns 0.
        /// </summary>
        public int SumExpBelow(int count, int teamId)
        {
            var allNums = 0;
            for (int i = count - 1;
                 i >= 0;
                 i--)
            {
                allNums +=
                    GetExpMultiplier(i, teamId);
            }

            return allNums;
        }
        
        /// <summary>
        /// Returns the partner's base exp times the table value for the level, for example 100 × 8
        /// = 800 at level 4. Levels missing from the table give 0. The id must exist in the partner
        /// data.
        /// </summary>
        public int GetExpMultiplier(int leveL, int id)
        {
            var a = GameGlobals.GetInstance().GetDataManager().Partner().GetItem(id);
            var b = a.Value.exp;

            var nums = 0;
            foreach (var i in expMultipliers)
            {
                if (i.Key == leveL)
                {
                    nums = b * i.Value;
                }
            }

            return nums;
        }

        /// <summary>
        /// Blanks one side: four zero attributes and a null item go through ShowAttributes. The
        /// icon becomes the literal "null" text, the star badge and the inheritance button are
        /// hidden, and the cost shows ":0". LeftItem and RightItem are not cleared here.
        /// </summary>
        public void ResetSide(bool isLeft)
        {
            var starDatas = new int[4];
            var nullItem = starDatas;
            ShowAttributes(nullItem, isLeft, null);
            if (isLeft)
            {
                Set(LeftIcon, "null");
                Set(LeftIsShowStarLv, App2.GuiCore.Visibility.Hidden);
            }
            else
            {
                Set(RightIcon, "null");
                Set(RightIsShowStarLv, App2.GuiCore.Visibility.Hidden);
            }

            SetInheritanceVisibility(App2.GuiCore.Visibility.Hidden);
            Set(NeedMoney, ":" + 0);
            return;
        }

        /// <summary>
        /// Refreshes one side's icon, star badge and attributes from selectVd. When both slots are
        /// filled it also recomputes the cost and the button state, and it finishes by clearing the
        /// selection.
        /// </summary>
        public void UpdateSide(PartnerItemViewModel selectVd, bool isLeft)
        {
            if (selectVd.PartnerId == GameConstants.GameConstants2.MinRoleId)
            {
                // The main player's icon comes from the player data for its job, passed through
                // ApplySex with its sex; there is no star badge.
                var player = GameGlobals.GetInstance().GetActorManager().MainPlayer;
                var d = GameGlobals.GetInstance().GetDataManager().Player().GetItem(player.GetActorInfo().Job);
                var iconName = Config.GameConstants2.ApplySex(d.Value.icon, player.GetActorInfo().Sex);
                if (isLeft)
                {
                    Set(LeftIcon, iconName);
                    Set(LeftIsShowStarLv, App2.GuiCore.Visibility.Hidden);
                }
                else
                {
                    Set(RightIcon, iconName);
                    Set(RightIsShowStarLv, App2.GuiCore.Visibility.Hidden);
                }
            }
            else
            {
                var a = GameGlobals.GetInstance().GetDataManager().Partner().GetItem(selectVd.PartnerId);
                var ra = GameGlobals.GetInstance().GetLocalPlayerState().Partners[selectVd.PartnerId];
                var starCount = ra.GetLevel();
                if (isLeft)
                {
                    Set(LeftIcon, a.Value.icon);
                    // The star badge appears only above level 0, with its picture from
                    // GetStarText.
                    if (starCount > 0)
                    {
                        var starCurIcon = GameHelpers.GetStarText(starCount);
                        Set(LeftCurStarPic, starCurIcon);
                        Set(LeftIsShowStarLv, App2.GuiCore.Visibility.Visible);
                    }
                    else
                    {
                        Set(LeftIsShowStarLv, App2.GuiCore.Visibility.Hidden);
                    }
                }
                else
                {
                    if (starCount > 0)
                    {
                        var starCurIcon = GameHelpers.GetStarText(starCount);
                        Set(RightCurStarPic, starCurIcon);
                        Set(RightIsShowStarLv, App2.GuiCore.Visibility.Visible);
                    }
                    else
                    {
                        Set(RightIsShowStarLv, App2.GuiCore.Visibility.Hidden);
                    }

                    Set(RightIcon, a.Value.icon);
                }
            }

            var li = GetPartnerAttributes(selectVd.PartnerId);
            if (li != null)
            {
                ShowAttributes(li, isLeft, selectVd);
            }

            if (this.LeftItem != null && this.RightItem != null)
            {
                SetInheritanceVisibility(App2.GuiCore.Visibility.Visible);
                GetAttributeSum();
                GetCappedLevel();
                // Cost is the truncated sum^0.75 plus the truncated capped^0.35. Example: sum 16
                // and capped 600 give 8 + 9 = 17. A main-player slot makes the capped value 0, so
                // only the first term counts.
                RequiredMoney = (int)UnityEngine.Mathf.Pow(GetAttributeSum(), 0.75f) +
                      (int)UnityEngine.Mathf.Pow(GetCappedLevel(), 0.35f);
                Set(NeedMoney, ":" + RequiredMoney);
                // If the cost exceeds the RMB wallet, the button is hidden again after being shown
                // above.
                if (RequiredMoney > GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.Wallets[x.Game.WalletType.RMB])
                {
                    SetInheritanceVisibility(App2.GuiCore.Visibility.Hidden);
                }
            }
            else
            {
                SetInheritanceVisibility(App2.GuiCore.Visibility.Hidden);
                Set(NeedMoney, ":" + 0);
            }

            // Both the field and the binding are reset to null, so the next pick starts from no
            // selection.
            SelectedPartner = null;
            Set(SelectItem, null);
        }

        /// <summary>
        /// Copies non-null SelectItem values into SelectedPartner. Clearing the binding does not
        /// clear the field here, which is why UpdateSide nulls the field itself.
        /// </summary>
        protected override void OnPropertyChanged(BindableProperty p, object o, object n)
        {
            base.OnPropertyChanged(p, o, n);
            if (p == SelectItem)
            {
                if (n != null)
                {
                    SelectedPartner = n as PartnerItemViewModel;
                }
            }
        }

        /// <summary>
        /// Unsubscribes both groups; either may be null-checked, but the constructor always creates
        /// both.
        /// </summary>
        public void Dispose()
        {
            if (selectionEvents != null)
            {
                selectionEvents.UnsubscribeAll();
            }

            if (partnerEvents != null)
            {
                partnerEvents.UnsubscribeAll();
            }
        }

        /// <summary>
        /// Swaps the catalog, which the existing list entries already received when they were
        /// built. Only entries created by a later RefreshItems get the new one.
        /// </summary>
        private void OnCombatInfo(ArmyEvent eventArgs)
        {
            catalog = (eventArgs as TaskRecord).Catalog;
        }
    }
}
