/*
 * Drives a bindable view model for an equipment screen with armor, enhance and enchant tabs. It
 * lists the player and working partners, shows the nine equipped slots of the selected character,
 * fills a 24-cell bag grid, and shows details and stat lines for whichever slot or bag item is
 * selected. Selection flows through bindable properties: OnPropertyChanged reacts to
 * SelectCharacter and SelectBagArmor by refreshing slots, bag and details, while event-bus
 * handlers subscribed in the constructor refresh the same views on equip, range, enchant and
 * resource events. SelectedCharacter, SelectedArmor, CurrentTab and CanPutOnEquip are shared state
 * that most refresh methods read, so each must be set before the refreshes that read it. Static
 * flags and ids let other screens request a tab or a character before construction, and Dispose
 * must run to unsubscribe from the event bus.
 */
using System;
using System.Collections.Generic;
using TaskRuntime;
using App.Events;
using App;
using App.Bindings2;
using App.Characters5;
using App.Collections;
using App.Config.Units;
using App.Equipment.Slots;
using App.Equipment.Templates;
using App.Inventory.Containers;
using App.Items2;
using App.Player.Profile;
using App.Player.Vitals;
using App.Text2;
using global::App.Bindings.Sources;
using ArmorCompound;
using ArmorEnchant;
using ArmyEvents;
using CompoundBoxes;
using global::Dependency;
using Enchanting.Ui;
using Game.Attributes2;
using Game.Client;
using Game.Items3;
using Game.LoadoutEntries;
using Game.Loadouts;
using Game.Ranges;
using GameData;
using ItemSlots;
using ItemWrappers;
using Localization;
using Messages;
using Models.Range;
using Trades;
using Ui;
using UiFactories;
using UnityEngine;
using global::StatLabels;
using global::ArmorCraft;
using Widgets;
using Object = UnityEngine.Object;
using Visibility = App2.GuiCore.Visibility;
using Defs = GameDefinitions.GameConstants2;
using UnitDefs = GameConstants.GameConstants2;
using SexConfig = Config.GameConstants2;
using ActorConfigInitInfo = x.Game.MonoBehavior.ActorConfigInitInfo;

namespace Equipment
{
    /// <summary>
    /// View model behind the equipment panel. It owns the bound lists, and the ArmorCompoundPanel
    /// passed in supplies the tab toggles, the selected equip index and the values used for the
    /// compound box and compound requests.
    /// </summary>
    internal class EquipEnchantPanel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Currency strings for the three wallets. RefreshCurrencies writes all three from the
        /// local player's wallets, both in the constructor and on every resource-change event.
        /// </summary>
        public static BindableProperty RmbCurrency =
            BindableProperty.Register("RMB", typeof(string), typeof(EquipEnchantPanel), new PropertyMetadata(null));

        public static BindableProperty MoneyCurrency =
            BindableProperty.Register("Money", typeof(string), typeof(EquipEnchantPanel), new PropertyMetadata(null));

        public static BindableProperty CrystalCurrency =
            BindableProperty.Register("Crystal", typeof(string), typeof(EquipEnchantPanel), new PropertyMetadata(null));

        /// <summary>
        /// The list objects behind CharacterItems, ArmorAttribute, EnchantAttribute,
        /// EnchantedAttribute, ArmorBagItems and EnchantBagItems are bound once in the constructor.
        /// Later refreshes clear and refill those same instances rather than binding new lists.
        /// </summary>
        public static BindableProperty CharacterItems =
            BindableProperty.Register("CharacterItems", typeof(ObservableList<CharacterViewModel>), typeof(EquipEnchantPanel),
                new PropertyMetadata(null));

        /// <summary>
        /// Setting SelectCharacter is observed in OnPropertyChanged, which copies the value into
        /// SelectedCharacter and refreshes the slots and bag. RefreshCharacterList rebinds it to
        /// the rebuilt view model that has the same item id.
        /// </summary>
        public static BindableProperty SelectCharacter =
            BindableProperty.Register("SelectCharacter", typeof(object), typeof(EquipEnchantPanel),
                new PropertyMetadata(null));

        /// <summary>
        /// Holds the bag item picked in the grid. OnPropertyChanged runs any PendingCallback and
        /// then shows that item's details with UpEquip visible.
        /// </summary>
        public static BindableProperty SelectBagArmor =
            BindableProperty.Register("SelectBagArmor", typeof(object), typeof(EquipEnchantPanel),
                new PropertyMetadata(null));

        public static BindableProperty SelectEnchantBag =
            BindableProperty.Register("SelectEnchantBag", typeof(object), typeof(EquipEnchantPanel),
                new PropertyMetadata(null));

        public static BindableProperty ArmorAttribute =
            BindableProperty.Register("ArmorAttribute", typeof(ObservableList<StatLabel>), typeof(EquipEnchantPanel),
                new PropertyMetadata(null));

        public static BindableProperty EnchantAttribute =
            BindableProperty.Register("EnchantAttribute", typeof(ObservableList<StatLabel>), typeof(EquipEnchantPanel),
                new PropertyMetadata(null));

        public static BindableProperty EnchantedAttribute =
            BindableProperty.Register("EnchantedAttribute", typeof(ObservableList<StatLabel>), typeof(EquipEnchantPanel),
                new PropertyMetadata(null));

        public static BindableProperty ArmorBagItems =
            BindableProperty.Register("ArmorBagItems", typeof(ObservableList<ArmorCraftViewModel>), typeof(EquipEnchantPanel),
                new PropertyMetadata(null));

        public static BindableProperty EnchantBagItems =
            BindableProperty.Register("EnchantBagItems", typeof(ObservableList<ArmorCraftViewModel>), typeof(EquipEnchantPanel),
                new PropertyMetadata(null));

        /// <summary>
        /// ArmorTab starts visible and EnchantArmorTab hidden. SwitchTab hides ArmorTab first and
        /// shows it again only when the armor tab is chosen.
        /// </summary>
        public static BindableProperty ArmorTab =
            BindableProperty.Register("ArmorTab", typeof(Visibility), typeof(EquipEnchantPanel),
                new PropertyMetadata(Visibility.Visible, null));

        public static BindableProperty EnchantArmorTab =
            BindableProperty.Register("EnchantArmorTab", typeof(Visibility), typeof(EquipEnchantPanel),
                new PropertyMetadata(Visibility.Hidden, null));

        /// <summary>
        /// UpEquip, NoUpEquip, DownEquip and MergeEquip choose which action area is shown.
        /// SetUpEquipVisibility, FillBagList and RefreshSelectedItemInfo each rewrite them, and
        /// whichever runs last decides the result.
        /// </summary>
        public static BindableProperty UpEquip =
            BindableProperty.Register("UpEquip", typeof(Visibility), typeof(EquipEnchantPanel),
                new PropertyMetadata(Visibility.Visible, null));

        public static BindableProperty NoUpEquip =
            BindableProperty.Register("NoUpEquip", typeof(Visibility), typeof(EquipEnchantPanel),
                new PropertyMetadata(Visibility.Visible, null));

        public static BindableProperty DownEquip =
            BindableProperty.Register("DownEquip", typeof(Visibility), typeof(EquipEnchantPanel),
                new PropertyMetadata(Visibility.Hidden, null));

        public static BindableProperty MergeEquip =
            BindableProperty.Register("MergeEquip", typeof(Visibility), typeof(EquipEnchantPanel),
                new PropertyMetadata(Visibility.Hidden, null));

        public static BindableProperty WeaponLimit =
            BindableProperty.Register("WeaponLimit", typeof(string), typeof(EquipEnchantPanel),
                new PropertyMetadata("", null));

        public static BindableProperty WeaponName =
            BindableProperty.Register("WeaponName", typeof(string), typeof(EquipEnchantPanel),
                new PropertyMetadata("", null));

        public static BindableProperty JobLimit =
            BindableProperty.Register("JobLimit", typeof(string), typeof(EquipEnchantPanel),
                new PropertyMetadata("", null));

        public static BindableProperty LevelLimit =
            BindableProperty.Register("LevelLimit", typeof(string), typeof(EquipEnchantPanel),
                new PropertyMetadata("", null));

        /// <summary>
        /// Describes the selected item's icon. When the item data has an empty icon, CurIcon is set
        /// to the literal string "null" and HaveCurIcon is hidden.
        /// </summary>
        public static BindableProperty CurIcon =
            BindableProperty.Register("CurIcon", typeof(string), typeof(EquipEnchantPanel),
                new PropertyMetadata("", null));

        public static BindableProperty CurQuality =
            BindableProperty.Register("CurQuality", typeof(int), typeof(EquipEnchantPanel),
                new PropertyMetadata(0, null));

        public static BindableProperty HaveCurIcon =
            BindableProperty.Register("HaveCurIcon", typeof(Visibility), typeof(EquipEnchantPanel),
                new PropertyMetadata(Visibility.Visible, null));

        public static BindableProperty Att1Value =
            BindableProperty.Register("Att1Value", typeof(string), typeof(EquipEnchantPanel),
                new PropertyMetadata("", null));

        public static BindableProperty Att2Value =
            BindableProperty.Register("Att2Value", typeof(string), typeof(EquipEnchantPanel),
                new PropertyMetadata("", null));

        /// <summary>
        /// Armor1RadioBtn to Armor9RadioBtn each hold the slot item for one position from 1 to 9.
        /// BindRadioButtons assigns them by requiredLevel, so the order in which they are declared
        /// has no effect.
        /// </summary>
        public static BindableProperty Armor1RadioBtn =
            BindableProperty.Register("Armor1RadioBtn", typeof(ArmorCraftViewModel), typeof(EquipEnchantPanel),
                new PropertyMetadata(null));

        public static BindableProperty Armor2RadioBtn =
            BindableProperty.Register("Armor2RadioBtn", typeof(ArmorCraftViewModel), typeof(EquipEnchantPanel),
                new PropertyMetadata(null));

        public static BindableProperty Armor7RadioBtn =
            BindableProperty.Register("Armor7RadioBtn", typeof(ArmorCraftViewModel), typeof(EquipEnchantPanel),
                new PropertyMetadata(null));

        public static BindableProperty Armor3RadioBtn =
            BindableProperty.Register("Armor3RadioBtn", typeof(ArmorCraftViewModel), typeof(EquipEnchantPanel),
                new PropertyMetadata(null));

        public static BindableProperty Armor8RadioBtn =
            BindableProperty.Register("Armor8RadioBtn", typeof(ArmorCraftViewModel), typeof(EquipEnchantPanel),
                new PropertyMetadata(null));

        public static BindableProperty Armor4RadioBtn =
            BindableProperty.Register("Armor4RadioBtn", typeof(ArmorCraftViewModel), typeof(EquipEnchantPanel),
                new PropertyMetadata(null));

        public static BindableProperty Armor6RadioBtn =
            BindableProperty.Register("Armor6RadioBtn", typeof(ArmorCraftViewModel), typeof(EquipEnchantPanel),
                new PropertyMetadata(null));

        public static BindableProperty Armor5RadioBtn =
            BindableProperty.Register("Armor5RadioBtn", typeof(ArmorCraftViewModel), typeof(EquipEnchantPanel),
                new PropertyMetadata(null));

        public static BindableProperty Armor9RadioBtn =
            BindableProperty.Register("Armor9RadioBtn", typeof(ArmorCraftViewModel), typeof(EquipEnchantPanel),
                new PropertyMetadata(null));

        public static BindableProperty EnchantAttrPre =
            BindableProperty.Register("EnchantAttrPre", typeof(string), typeof(EquipEnchantPanel),
                new PropertyMetadata(null));

        public static BindableProperty EnchantedAttrPre =
            BindableProperty.Register("EnchantedAttrPre", typeof(string), typeof(EquipEnchantPanel),
                new PropertyMetadata(null));

        public static BindableProperty HasEnchant =
            BindableProperty.Register("HasEnchant", typeof(Visibility), typeof(EquipEnchantPanel),
                new PropertyMetadata(Visibility.Visible, null));

        public static BindableProperty HasNoEnchant =
            BindableProperty.Register("HasNoEnchant", typeof(Visibility), typeof(EquipEnchantPanel),
                new PropertyMetadata(Visibility.Visible, null));

        public static BindableProperty HasNoEnchantItem =
            BindableProperty.Register("HasNoEnchantItem", typeof(Visibility), typeof(EquipEnchantPanel),
                new PropertyMetadata(Visibility.Hidden, null));

        public static BindableProperty HasEnchantItem =
            BindableProperty.Register("HasEnchantItem", typeof(Visibility), typeof(EquipEnchantPanel),
                new PropertyMetadata(Visibility.Visible, null));

        /// <summary>
        /// Registered under the name "CanPutOnEquip" and read through the CanPutOnEquip property
        /// below. When it is Visible, the equipment bag lists only items that the selected
        /// character passes the job and level checks for.
        /// </summary>
        public static BindableProperty CanPutOnEquipDescriptor =
            BindableProperty.Register("CanPutOnEquip", typeof(Visibility), typeof(EquipEnchantPanel),
                new PropertyMetadata(Visibility.Hidden, null));

        public static BindableProperty IsUnLockEnchant =
            BindableProperty.Register("IsUnLockEnchant", typeof(Visibility), typeof(EquipEnchantPanel),
                new PropertyMetadata(Visibility.Hidden, null));

        public static BindableProperty IsUnLockEnhance =
            BindableProperty.Register("IsUnLockEnhance", typeof(Visibility), typeof(EquipEnchantPanel),
                new PropertyMetadata(Visibility.Hidden, null));

        public static BindableProperty HasNoArmor =
            BindableProperty.Register("HasNoArmor", typeof(Visibility), typeof(EquipEnchantPanel),
                new PropertyMetadata(Visibility.Visible, null));

        public static BindableProperty HasArmor =
            BindableProperty.Register("HasArmor", typeof(Visibility), typeof(EquipEnchantPanel),
                new PropertyMetadata(Visibility.Visible, null));

        public static BindableProperty EnchantSplit =
            BindableProperty.Register("EnchantSplit", typeof(string), typeof(EquipEnchantPanel),
                new PropertyMetadata("", null));

        public static BindableProperty EnchantNeed =
            BindableProperty.Register("EnchantNeed", typeof(string), typeof(EquipEnchantPanel),
                new PropertyMetadata("", null));

        /// <summary>
        /// Defaults to the literal "empty". MergeCurIcon, MergeCurName and MergeDes below default
        /// to the literal "null". All four defaults are strings, not null references.
        /// </summary>
        public static BindableProperty EnchantNeedType =
            BindableProperty.Register("EnchantNeedType", typeof(string), typeof(EquipEnchantPanel),
                new PropertyMetadata("empty", null));

        public static BindableProperty IsEquip =
            BindableProperty.Register("IsEquip", typeof(Visibility), typeof(EquipEnchantPanel),
                new PropertyMetadata(Visibility.Visible, null));

        public static BindableProperty IsMergeItem =
            BindableProperty.Register("IsMergeItem", typeof(Visibility), typeof(EquipEnchantPanel),
                new PropertyMetadata(Visibility.Visible, null));

        public static BindableProperty ItemIndex =
            BindableProperty.Register("ItemIndex", typeof(int), typeof(EquipEnchantPanel),
                new PropertyMetadata(-1, null));

        /// <summary>
        /// RefreshCharacterList shows this when at least one listed character has an upgradeable
        /// weapon.
        /// </summary>
        public static BindableProperty HasCompoundTip =
            BindableProperty.Register("HasCompoundTip", typeof(Visibility), typeof(EquipEnchantPanel),
                new PropertyMetadata(Visibility.Hidden, null));

        public static BindableProperty MergeCurIcon =
            BindableProperty.Register("MergeCurIcon", typeof(string), typeof(EquipEnchantPanel),
                new PropertyMetadata("null"));

        public static BindableProperty MergeCurName =
            BindableProperty.Register("MergeCurName", typeof(string), typeof(EquipEnchantPanel),
                new PropertyMetadata("null"));

        public static BindableProperty MergeDes =
            BindableProperty.Register("MergeDes", typeof(string), typeof(EquipEnchantPanel),
                new PropertyMetadata("null"));

        /// <summary>
        /// Holds one effect object per slot, created lazily by CreateSlotEffect and destroyed by
        /// DestroySlotEffect. The field number follows the mapped index rather than the equip
        /// position: index 0 is ShowEquipEffect1.
        /// </summary>
        public GameObject ShowEquipEffect1;
        public GameObject ShowEquipEffect2;
        public GameObject ShowEquipEffect3;
        public GameObject ShowEquipEffect4;
        public GameObject ShowEquipEffect5;
        public GameObject ShowEquipEffect6;
        public GameObject ShowEquipEffect7;
        public GameObject ShowEquipEffect8;
        public GameObject ShowEquipEffect9;

        /// <summary>
        /// Other screens set this before construction to preselect a character. The constructor
        /// applies it once and resets it to -1.
        /// </summary>
        public static int CharacterIdToSelect = -1;
        /// <summary>
        /// One-shot requests read by the constructor. OpenArmorTabOnLoad opens the enhance tab and
        /// OpenEnchantTabOnLoad opens the enchant tab, and the constructor clears each flag after
        /// switching to its tab.
        /// </summary>
        public static bool OpenArmorTabOnLoad = false;
        public static bool OpenEnchantTabOnLoad = false;

        /// <summary>
        /// Invoked and then cleared the next time SelectBagArmor changes, whatever the new value
        /// is.
        /// </summary>
        public Action PendingCallback;
        public BaseWindow ActivePanel;

        private ObservableList<CharacterViewModel> characterList = new ObservableList<CharacterViewModel>();
        private ObservableList<StatLabel> armorAttributeList = new ObservableList<StatLabel>();
        private ObservableList<StatLabel> enchantAttributeList = new ObservableList<StatLabel>();
        private ObservableList<StatLabel> enchantedAttributeList = new ObservableList<StatLabel>();

        public ObservableList<ArmorCraftViewModel> ArmorBagList = new ObservableList<ArmorCraftViewModel>();
        public ObservableList<ArmorCraftViewModel> EnchantBagList = new ObservableList<ArmorCraftViewModel>();
        /// <summary>
        /// Scratch list that FillBagList uses to sort the collected bag items before copying them
        /// back.
        /// </summary>
        public List<ArmorCraftViewModel> SortedBagItems = new List<ArmorCraftViewModel>();
        /// <summary>
        /// The currently selected slot or bag item. An itemId of -1 marks an empty slot
        /// placeholder, which switches the panel to the no-armor state.
        /// </summary>
        public ArmorCraftViewModel SelectedArmor;
        public ArmorCraftViewModel SelectedEnchantArmor;
        /// <summary>
        /// Mirrors SelectedArmor.requiredLevel after a slot is picked. FillBagList resets it to -1
        /// when it auto-selects a bag item.
        /// </summary>
        public int SelectedSlot = -1;
        public CharacterViewModel SelectedCharacter;
        public List<ArmorCraftViewModel> SlotItems = new List<ArmorCraftViewModel>();
        public ArmorCompoundPanel.TabType CurrentTab;
        public ArmorCompoundPanel.BagTabType CurrentBagTab;
        /// <summary>
        /// RefreshBagItems fills this with items that fail the wearable checks for the selected
        /// character, clearing it at the start of each such pass.
        /// </summary>
        public List<ArmorCraftViewModel> InvalidBagItems = new List<ArmorCraftViewModel>();
        public int SelectedBagIndex;

        private EventSubscription equipChangeSubscription;
        private EventSubscription extraSubscription;
        private EventSubscription resourceChangeSubscription;
        private EventSubscription rangeSubscription;
        private EventSubscription enchantChangeSubscription;

        /// <summary>
        /// When set, RefreshPlayerModel previews this item on the main player model instead of
        /// showing what is equipped.
        /// </summary>
        public ArmorCraftViewModel PendingEquip;
        /// <summary>
        /// When non-null, RefreshSlotItems reselects the slot at RememberedSlot, and FillBagList
        /// reselects the bag item with the same selected level.
        /// </summary>
        public ArmorCraftViewModel PreviousSelection;
        public TaskHandle ExtraUiState;
        private ArmorCompoundPanel panel;
        public int RememberedSlot;
        /// <summary>
        /// An ActionMode of 1 makes RefreshPlayerModel build the model from the (0, 3) equipped
        /// lookup and set a weapon from BuildMonsterName.
        /// </summary>
        public int ActionMode;
        public int PendingCount;
        public int ReservedCount;
        /// <summary>
        /// When true, RefreshSlotItems clears PreviousSelection after using it once.
        /// </summary>
        public bool KeepSelectionOnRefresh;
        public bool IsRefreshing;
        /// <summary>
        /// Read by SelectCharacterById. Unlike CharacterIdToSelect, nothing in this class resets
        /// it.
        /// </summary>
        public static int CharacterIdToFocus;

        /// <summary>
        /// Wraps CanPutOnEquipDescriptor. ToggleCanPutOnEquip flips it, and RefreshBagItems and
        /// FillBagList check it to decide whether to filter the bag.
        /// </summary>
        public Visibility CanPutOnEquip
        {
            get { return (Visibility) GetValue(CanPutOnEquipDescriptor); }
            set { SetValue(CanPutOnEquipDescriptor, value); }
        }

        /// <summary>
        /// Binds the currency text, event handlers and list instances, builds the character list,
        /// and fills the slots and bag for the selected character. It then applies the unlock flags
        /// and honours the one-shot static requests for a tab and a preselected bag item.
        /// </summary>
        public EquipEnchantPanel(ArmorCompoundPanel panel)
        {
            this.panel = panel;
            RefreshCurrencies();

            // Each subscription is kept in a field so that Dispose can unsubscribe it, and its
            // handler is attached right after subscribing.
            equipChangeSubscription = EventBus.Subscribe(MessageKeys.EquipChange);
            equipChangeSubscription.Handler = OnEquipChanged;
            rangeSubscription = EventBus.Subscribe(MessageKeys.ErrorUpdate);
            rangeSubscription.Handler = OnRangeChanged;
            enchantChangeSubscription = EventBus.Subscribe("equip:enchantChange");
            enchantChangeSubscription.Handler = OnEnchantChanged;
            resourceChangeSubscription = EventBus.Subscribe(MessageKeys.ResourceChange);
            resourceChangeSubscription.Handler = OnResourceChanged;

            // The bound lists are registered before any refresh fills them, because the refreshes
            // only clear and refill these instances.
            SetValue(EnchantAttribute, enchantAttributeList);
            SetValue(EnchantedAttribute, enchantedAttributeList);
            SetValue(CharacterItems, characterList);
            SetValue(ArmorAttribute, armorAttributeList);
            SetValue(ArmorBagItems, ArmorBagList);
            SetValue(EnchantBagItems, EnchantBagList);

            // A provisional player entry built from TradeOffer(0) is selected before
            // RefreshCharacterList runs. That method reads SelectedCharacter.characterData.itemId
            // and rebinds SelectCharacter to the rebuilt entry with the same id.
            TradeOffer playerOffer = new TradeOffer(0);
            CharacterViewModel player = new CharacterViewModel(playerOffer);
            SetValue(SelectCharacter, player);
            characterList.Add(player);
            SelectedCharacter = player;
            RefreshCharacterList(true);
            // For example, a CharacterIdToSelect of 1002 selects the listed character whose item
            // id is 1002, if one exists. Whether or not one matches, the request is reset, so a
            // later construction starts from the player entry.
            if (CharacterIdToSelect != -1)
            {
                foreach (CharacterViewModel character in characterList)
                {
                    if (character.characterData.itemId == CharacterIdToSelect)
                    {
                        SetValue(SelectCharacter, character);
                        break;
                    }
                }

                CharacterIdToSelect = -1;
            }

            // Slots are filled before the bag because RefreshArmorBag reads SelectedArmor, which
            // RefreshSlotItems sets.
            RefreshSlotItems();
            RefreshArmorBag();

            // The unlock checks only toggle visibility; they do not gate the tab switches below.
            if (GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(Defs.FunctionUnlockType.FUNCTION_ENCHANT))
                SetValue(IsUnLockEnchant, Visibility.Visible);
            else
                SetValue(IsUnLockEnchant, Visibility.Hidden);

            if (GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(Defs.FunctionUnlockType.FUNCTION_EQUIPENHANCE))
                SetValue(IsUnLockEnhance, Visibility.Visible);
            else
                SetValue(IsUnLockEnhance, Visibility.Hidden);

            // This request checks only the enhance tab button, switches to EnhanceArmorTab and
            // then clears itself.
            if (OpenArmorTabOnLoad)
            {
                panel.ArmorTabButton.Checked = false;
                panel.EnchantTabButton.Checked = false;
                panel.EnhanceTabButton.Checked = true;
                SwitchTab(ArmorCompoundPanel.TabType.EnhanceArmorTab);
                OpenArmorTabOnLoad = false;
            }

            if (OpenEnchantTabOnLoad)
            {
                panel.ArmorTabButton.Checked = false;
                panel.EnchantTabButton.Checked = true;
                panel.EnhanceTabButton.Checked = false;
                // When the enchant tab is already current, the constructor returns here. In that
                // case OpenEnchantTabOnLoad stays set and the worn-equipment lookup below is
                // skipped.
                if (CurrentTab == ArmorCompoundPanel.TabType.EnchantArmorTab)
                {
                    return;
                }

                SwitchTab(ArmorCompoundPanel.TabType.EnchantArmorTab);
                OpenEnchantTabOnLoad = false;
            }

            // A value stored under "bagToArmor:wearEquip" selects the equipment bag item whose
            // selected level equals it. CreateBagItem sets that level from the bag slot, so the
            // value is compared as a bag slot number.
            object wearEquip = GameGlobals.GetInstance().GetUiManager().Take("bagToArmor:wearEquip");
            if (wearEquip != null)
            {
                int wearEquipIndex = (int) wearEquip;
                foreach (ArmorCraftViewModel bagItem in ArmorBagList)
                {
                    if (bagItem.GetSelectedLevel() == wearEquipIndex)
                    {
                        SetValue(SelectBagArmor, bagItem);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// This checks only the first loadout, RoleList[0], for the panel's selected equip index.
        /// </summary>
        private bool IsSelectedEquipInLoadout()
        {
            // Reads RoleList[0], so at least one loadout must exist. The result stays false when
            // that loadout has no entries, and the loop stops at the first matching entry.
            bool isInLoadout = false;
            foreach (LoadoutEntry entry in GameGlobals.GetInstance().GetLocalPlayerState().RoleList[0].GetEntries())
            {
                if (entry.equipIndex == panel.SelectedEquipIndex)
                {
                    isInLoadout = true;
                    break;
                }
            }

            return isInLoadout;
        }

        public void BindSlotEffects()
        {
            // Opens the compound box for the panel's selected item and required count. Only when
            // the returned window is a CompoundBoxWindow are the slot effects hidden and
            // ShowSlotEffects registered as its CloseCallback, so the effects reappear when that
            // callback runs.
            BaseWindow window = GameGlobals.GetInstance().GetGuiManager().OpenCompoundBox(panel.SelectedItemId, panel.RequiredCount);
            CompoundBoxWindow compoundBox = window as CompoundBoxWindow;
            if (compoundBox != null)
            {
                compoundBox.CloseCallback = ShowSlotEffects;
                HideSlotEffects();
            }
        }

        /// <summary>
        /// Reactivates each slot effect that exists and skips positions without one, so it never
        /// creates effects.
        /// </summary>
        public void ShowSlotEffects()
        {
            if (ShowEquipEffect1 != null)
            {
                ShowEquipEffect1.SetActive(true);
            }

            if (ShowEquipEffect2 != null)
            {
                ShowEquipEffect2.SetActive(true);
            }

            if (ShowEquipEffect3 != null)
            {
                ShowEquipEffect3.SetActive(true);
            }

            if (ShowEquipEffect4 != null)
            {
                ShowEquipEffect4.SetActive(true);
            }

            if (ShowEquipEffect5 != null)
            {
                ShowEquipEffect5.SetActive(true);
            }

            if (ShowEquipEffect6 != null)
            {
                ShowEquipEffect6.SetActive(true);
            }

            if (ShowEquipEffect7 != null)
            {
                ShowEquipEffect7.SetActive(true);
            }

            if (ShowEquipEffect8 != null)
            {
                ShowEquipEffect8.SetActive(true);
            }

            if (ShowEquipEffect9 != null)
            {
                ShowEquipEffect9.SetActive(true);
            }
        }

        /// <summary>
        /// Deactivates the effects without destroying them, so ShowSlotEffects can bring the same
        /// objects back.
        /// </summary>
        public void HideSlotEffects()
        {
            if (ShowEquipEffect1 != null)
            {
                ShowEquipEffect1.SetActive(false);
            }

            if (ShowEquipEffect2 != null)
            {
                ShowEquipEffect2.SetActive(false);
            }

            if (ShowEquipEffect3 != null)
            {
                ShowEquipEffect3.SetActive(false);
            }

            if (ShowEquipEffect4 != null)
            {
                ShowEquipEffect4.SetActive(false);
            }

            if (ShowEquipEffect5 != null)
            {
                ShowEquipEffect5.SetActive(false);
            }

            if (ShowEquipEffect6 != null)
            {
                ShowEquipEffect6.SetActive(false);
            }

            if (ShowEquipEffect7 != null)
            {
                ShowEquipEffect7.SetActive(false);
            }

            if (ShowEquipEffect8 != null)
            {
                ShowEquipEffect8.SetActive(false);
            }

            if (ShowEquipEffect9 != null)
            {
                ShowEquipEffect9.SetActive(false);
            }
        }

        /// <summary>
        /// Selects the listed character whose item id equals CharacterIdToFocus and leaves the
        /// selection unchanged when nothing matches. Setting SelectCharacter leads to the refreshes
        /// in OnPropertyChanged.
        /// </summary>
        public void SelectCharacterById()
        {
            foreach (CharacterViewModel character in characterList)
            {
                if (character.characterData.itemId == CharacterIdToFocus)
                {
                    SetValue(SelectCharacter, character);
                    break;
                }
            }
        }

        /// <summary>
        /// With rebuild set, regroups the working partners and recreates every character entry. In
        /// both modes it then restores the selection and updates the compound icons and
        /// HasCompoundTip.
        /// </summary>
        private void RefreshCharacterList(bool rebuild = true)
        {
            if (rebuild)
            {
                List<PlayerProfile2> primaryPartners = new List<PlayerProfile2>();
                List<PlayerProfile2> secondaryPartners = new List<PlayerProfile2>();
                List<PlayerProfile2> otherPartners = new List<PlayerProfile2>();
                // Each partner is grouped by the stamina of the Tasks entry that CharacterFilter
                // matches. UnitDefs.qdr goes to the first group, UnitDefs.qds to the second, and
                // partners with another value or no matching entry go to the last group.
                foreach (PlayerProfile2 profile in GameGlobals.GetInstance().GetLocalPlayerState().GetWorkingPartners())
                {
                    CharacterFilter filter = new CharacterFilter();
                    filter.PartnerItem = profile;
                    Vitals2 vitals = GameGlobals.GetInstance().GetLocalPlayerState().Tasks.Find(filter.MatchesPartner);
                    if (vitals != null && vitals.GetStamina() == UnitDefs.qdr)
                    {
                        primaryPartners.Add(filter.PartnerItem);
                    }
                    else if (vitals != null && vitals.GetStamina() == UnitDefs.qds)
                    {
                        secondaryPartners.Add(filter.PartnerItem);
                    }
                    else
                    {
                        otherPartners.Add(filter.PartnerItem);
                    }
                }

                // Clearing the bound list and adding fresh view models removes the previous
                // SelectCharacter instance from the list, which is why the loop below rebinds it
                // by item id.
                characterList.Clear();
                CharacterViewModel player = new CharacterViewModel(new TradeOffer(0));
                player.UpdateStateIcon(UnitDefs.qdr);
                characterList.Add(player);
                // Partners get consecutive second arguments starting at 2, in group order. For
                // example, two first-group partners and one last-group partner get 2, 3 and 4. The
                // player entry uses TradeOffer(0) alone.
                int index = 2;
                foreach (PlayerProfile2 partner in primaryPartners)
                {
                    CharacterViewModel character = new CharacterViewModel(new TradeOffer(partner.partnerId, index++));
                    character.UpdateStateIcon(UnitDefs.qdr);
                    characterList.Add(character);
                }

                foreach (PlayerProfile2 partner in secondaryPartners)
                {
                    CharacterViewModel character = new CharacterViewModel(new TradeOffer(partner.partnerId, index++));
                    character.UpdateStateIcon(UnitDefs.qds);
                    characterList.Add(character);
                }

                foreach (PlayerProfile2 partner in otherPartners)
                {
                    CharacterViewModel character = new CharacterViewModel(new TradeOffer(partner.partnerId, index++));
                    character.UpdateStateIcon(UnitDefs.DefaultPosType);
                    characterList.Add(character);
                }
            }

            // When nothing is selected yet, the first entry (the player) is chosen, and the
            // compound-icon pass is skipped for this call.
            if (GetValue(SelectCharacter) == null)
            {
                SetValue(SelectCharacter, characterList[0]);
                return;
            }

            int compoundCount = 0;
            foreach (CharacterViewModel character in characterList)
            {
                // Counts the entries with an upgradeable weapon; any count above zero shows
                // HasCompoundTip.
                if (GameGlobals.GetInstance().GetLocalPlayerState().IsWeaponUpgradeable(character.characterData.itemId))
                {
                    character.SetCompoundIconVisibility(Visibility.Visible);
                    compoundCount++;
                }
                else
                {
                    character.SetCompoundIconVisibility(Visibility.Hidden);
                }

                // Rebinds the selection to the entry with the same item id as SelectedCharacter,
                // so a rebuilt list keeps the current character.
                if (character.characterData.itemId == SelectedCharacter.characterData.itemId)
                {
                    SetValue(SelectCharacter, character);
                }
            }

            if (compoundCount != 0)
            {
                SetValue(HasCompoundTip, Visibility.Visible);
                return;
            }

            SetValue(HasCompoundTip, Visibility.Hidden);
        }

        /// <summary>
        /// Maps an equip position to the index that names both the target element and the effect
        /// field, then creates that effect if it does not exist yet.
        /// </summary>
        public void CreateSlotEffect(int equipPos)
        {
            int equipPosIndex = 0;
            // The position-to-index table is 1→0, 2→1, 3→3, 4→5, 5→7, 6→6, 7→2, 8→4 and 9→8; any
            // other position leaves the index at 0. For example, position 4 maps to 5, so the
            // effect goes under element "Lack5" and into ShowEquipEffect6.
            switch (equipPos)
            {
                case 1:
                    equipPosIndex = 0;
                    break;
                case 2:
                    equipPosIndex = 1;
                    break;
                case 3:
                    equipPosIndex = 3;
                    break;
                case 4:
                    equipPosIndex = 5;
                    break;
                case 5:
                    equipPosIndex = 7;
                    break;
                case 6:
                    equipPosIndex = 6;
                    break;
                case 7:
                    equipPosIndex = 2;
                    break;
                case 8:
                    equipPosIndex = 4;
                    break;
                case 9:
                    equipPosIndex = 8;
                    break;
            }

            string ballName = "";
            switch (equipPosIndex)
            {
                case 0:
                    ballName = "Lack0";
                    break;
                case 1:
                    ballName = "Lack1";
                    break;
                case 2:
                    ballName = "Lack2";
                    break;
                case 3:
                    ballName = "Lack3";
                    break;
                case 4:
                    ballName = "Lack4";
                    break;
                case 5:
                    ballName = "Lack5";
                    break;
                case 6:
                    ballName = "Lack6";
                    break;
                case 7:
                    ballName = "Lack7";
                    break;
                case 8:
                    ballName = "Lack8";
                    break;
            }

            // Looks up the element by the built name. All nine cases pass the same effect path and
            // the same Vector2(25, 12) argument.
            GuiElement element = panel.FindChildElement(ballName);
            // An existing effect is kept, so repeated calls for the same slot do not stack
            // effects.
            switch (equipPosIndex)
            {
                case 0:
                    if (ShowEquipEffect1 == null)
                        ShowEquipEffect1 = WidgetFactory.CreateEffect("Comm/Comm_ShowEquip", element, new Vector2(25, 12));

                    break;
                case 1:
                    if (ShowEquipEffect2 == null)
                        ShowEquipEffect2 = WidgetFactory.CreateEffect("Comm/Comm_ShowEquip", element,
                            new Vector2(25, 12));

                    break;
                case 2:
                    if (ShowEquipEffect3 == null)
                        ShowEquipEffect3 = WidgetFactory.CreateEffect("Comm/Comm_ShowEquip", element,
                            new Vector2(25, 12));

                    break;
                case 3:
                    if (ShowEquipEffect4 == null)
                        ShowEquipEffect4 = WidgetFactory.CreateEffect("Comm/Comm_ShowEquip", element,
                            new Vector2(25, 12));

                    break;
                case 4:
                    if (ShowEquipEffect5 == null)
                        ShowEquipEffect5 = WidgetFactory.CreateEffect("Comm/Comm_ShowEquip", element,
                            new Vector2(25, 12));

                    break;
                case 5:
                    if (ShowEquipEffect6 == null)
                        ShowEquipEffect6 = WidgetFactory.CreateEffect("Comm/Comm_ShowEquip", element,
                            new Vector2(25, 12));

                    break;
                case 6:
                    if (ShowEquipEffect7 == null)
                        ShowEquipEffect7 = WidgetFactory.CreateEffect("Comm/Comm_ShowEquip", element,
                            new Vector2(25, 12));

                    break;
                case 7:
                    if (ShowEquipEffect8 == null)
                        ShowEquipEffect8 = WidgetFactory.CreateEffect("Comm/Comm_ShowEquip", element,
                            new Vector2(25, 12));

                    break;
                case 8:
                    if (ShowEquipEffect9 == null)
                        ShowEquipEffect9 = WidgetFactory.CreateEffect("Comm/Comm_ShowEquip", element, new Vector2(25, 12));

                    break;
            }
        }

        /// <summary>
        /// Uses the same position-to-index table as CreateSlotEffect, so a given position destroys
        /// the effect that CreateSlotEffect made for it.
        /// </summary>
        public void DestroySlotEffect(int equipPos)
        {
            int equipPosIndex = 0;
            switch (equipPos)
            {
                case 1:
                    equipPosIndex = 0;
                    break;
                case 2:
                    equipPosIndex = 1;
                    break;
                case 3:
                    equipPosIndex = 3;
                    break;
                case 4:
                    equipPosIndex = 5;
                    break;
                case 5:
                    equipPosIndex = 7;
                    break;
                case 6:
                    equipPosIndex = 6;
                    break;
                case 7:
                    equipPosIndex = 2;
                    break;
                case 8:
                    equipPosIndex = 4;
                    break;
                case 9:
                    equipPosIndex = 8;
                    break;
            }

            // The field is not cleared after Destroy. Unity reports a destroyed object as equal to
            // null once destruction completes after the current frame's update, which lets
            // CreateSlotEffect create a new effect later; within the same frame the field still
            // compares as non-null.
            switch (equipPosIndex)
            {
                case 0:
                    if (ShowEquipEffect1 != null)
                        Object.Destroy(ShowEquipEffect1);

                    break;
                case 1:
                    if (ShowEquipEffect2 != null)
                        Object.Destroy(ShowEquipEffect2);

                    break;
                case 2:
                    if (ShowEquipEffect3 != null)
                        Object.Destroy(ShowEquipEffect3);

                    break;
                case 3:
                    if (ShowEquipEffect4 != null)
                        Object.Destroy(ShowEquipEffect4);

                    break;
                case 4:
                    if (ShowEquipEffect5 != null)
                        Object.Destroy(ShowEquipEffect5);

                    break;
                case 5:
                    if (ShowEquipEffect6 != null)
                        Object.Destroy(ShowEquipEffect6);

                    break;
                case 6:
                    if (ShowEquipEffect7 != null)
                        Object.Destroy(ShowEquipEffect7);

                    break;
                case 7:
                    if (ShowEquipEffect8 != null)
                        Object.Destroy(ShowEquipEffect8);

                    break;
                case 8:
                    if (ShowEquipEffect9 != null)
                        Object.Destroy(ShowEquipEffect9);

                    break;
            }
        }

        /// <summary>
        /// Formats each wallet value with ToString. Called at construction and from
        /// OnResourceChanged.
        /// </summary>
        private void RefreshCurrencies()
        {
            SetValue(MoneyCurrency, GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.Wallets[x.Game.WalletType.MONEY].ToString());
            SetValue(RmbCurrency, GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.Wallets[x.Game.WalletType.RMB].ToString());
            SetValue(CrystalCurrency, GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.Wallets[x.Game.WalletType.CRYSTAL].ToString());
        }

        /// <summary>
        /// Hidden becomes Visible, and any other value, Collapsed included, becomes Hidden.
        /// </summary>
        public void ToggleCanPutOnEquip()
        {
            if (CanPutOnEquip == Visibility.Hidden)
            {
                CanPutOnEquip = Visibility.Visible;
                return;
            }

            CanPutOnEquip = Visibility.Hidden;
        }

        /// <summary>
        /// Re-applies the wearable checks to the current bag list when the filter is on, or refills
        /// the list from the bag when it is off. An empty or missing list is left as it is.
        /// </summary>
        public void RefreshBagItems()
        {
            if (ArmorBagList == null || ArmorBagList.Count == 0)
            {
                return;
            }

            if (CanPutOnEquip == Visibility.Visible)
            {
                InvalidBagItems.Clear();
                for (int i = 0; i < ArmorBagList.Count; i++)
                {
                    // Items missing from the item data are skipped and stay in the list.
                    ItemRef<ItemRecord> item = GameGlobals.GetInstance().GetDataManager().Item().GetItem(ArmorBagList[i].itemId);
                    if (item == null)
                        continue;

                    // The item record's GetStat13 value is the equipment template id. The job
                    // compared is the main player's unless a partner is selected.
                    EquipmentTemplate template = GameGlobals.GetInstance().GetDataManager().Equip().GetItem(item.Value.GetStat13()).Value;
                    int job = GameGlobals.GetMainPlayer().GetActorInfo().Job;
                    int characterId = SelectedCharacter.characterData.itemId;
                    // Partners use the hero's GetCharm value as their job, and they also fail when
                    // a weapon template's type differs from the hero's weapon type; the main role
                    // gets no weapon-type check. Both paths compare the template level with the
                    // main player's level, so a level 40 template fails while the main player is
                    // level 35.
                    if (characterId != UnitDefs.MinRoleId)
                    {
                        HeroData hero = GameGlobals.GetInstance().GetDataManager().Partner().GetItem(characterId).Value;
                        job = GameGlobals.GetInstance().GetDataManager().Partner().GetItem(characterId).Value.GetCharm();
                        if ((template.Job != 999 && job != template.Job) ||
                            (hero.GetWeaponType() != template.GetWeaponType() && template.GetEquipSlot() == Defs.EquipSlot.Weapon) ||
                            template.level > GameGlobals.GetMainPlayer().GetActorInfo().Level)
                        {
                            InvalidBagItems.Add(ArmorBagList[i]);
                        }
                    }
                    else if ((template.Job != 999 && job != template.Job) ||
                             template.level > GameGlobals.GetMainPlayer().GetActorInfo().Level)
                    {
                        InvalidBagItems.Add(ArmorBagList[i]);
                    }
                }

                // Each invalid item is removed, and a hidden, unselectable blank is appended at
                // the end. The grid keeps its cell count while the remaining items close up.
                foreach (ArmorCraftViewModel invalidItem in InvalidBagItems)
                {
                    ArmorCraftViewModel emptyItem = new ArmorCraftViewModel(0, 0);
                    emptyItem.HideIcon();
                    ArmorBagList.Add(emptyItem);
                    ItemsControl.SetCanSelect(emptyItem, false);
                    ArmorBagList.Remove(invalidItem);
                }
            }
            else
            {
                // With the filter off, the whole equipment bag is rebuilt and a new item may be
                // auto-selected.
                FillBagList(Defs.ItemType.IT_Equipment, ref ArmorBagList, SelectBagArmor, true);
            }
        }

        /// <summary>
        /// Orders higher level first, then higher GetStat12, then higher id. For example, two level
        /// 30 items with GetStat12 values of 3 and 1 put the 3 first. When all three are equal, the
        /// comparison falls back to the difference of the records' hash codes.
        /// </summary>
        private int CompareBagItems(ArmorCraftViewModel x, ArmorCraftViewModel y)
        {
            ItemRecord xItem = GameGlobals.GetInstance().GetDataManager().Item().GetItem(x.itemId).Value;
            ItemRecord yItem = GameGlobals.GetInstance().GetDataManager().Item().GetItem(y.itemId).Value;

            if (xItem.lv > yItem.lv)
                return -1;
            if (xItem.lv < yItem.lv)
                return 1;
            if (xItem.GetStat12() > yItem.GetStat12())
                return -1;
            if (xItem.GetStat12() < yItem.GetStat12())
                return 1;
            if (xItem.id > yItem.id)
                return -1;
            if (xItem.id < yItem.id)
                return 1;

            return xItem.GetHashCode() - yItem.GetHashCode();
        }

        /// <summary>
        /// Formats seconds as hh:mm:ss with two-digit minutes and seconds. For example, 3725 gives
        /// h=1, m=2, s=5 and returns "01:02:05". Hours of 100 or more print every digit, so 360000
        /// gives "100:00:00".
        /// </summary>
        private string GetTimeFormat(int seconds)
        {
            int h = seconds / 3600;
            int m = (seconds - h * 3600) / 60;
            int s = seconds - h * 3600 - m * 60;
            string hh = h + ":";
            if (h < 10)
                hh = "0" + hh;
            if (m < 10)
                hh += "0" + m + ":";
            else
                hh += m + ":";
            if (s < 10)
                hh += "0" + s;
            else
                hh += s;
            return hh;
        }

        /// <summary>
        /// Rebuilds the main player model, either to preview PendingEquip or to show what is
        /// equipped.
        /// </summary>
        private void RefreshPlayerModel()
        {
            if (PendingEquip != null)
            {
                // The pending item's GetStat13 value is its equipment template id.
                // UpdateMainPlayerModel uses that template to choose the body path or the weapon
                // path.
                int equipId = GameGlobals.GetInstance().GetDataManager().Item().GetItem(PendingEquip.itemId).Value.GetStat13();
                EquipmentTemplate template = GameGlobals.GetInstance().GetDataManager().Equip().GetItem(equipId).Value;
                UpdateMainPlayerModel(equipId, template);
            }
            else
            {
                var actors = GameGlobals.GetInstance().GetActorManager();
                // In ActionMode 1, the model is built with the (0, 3) equipped lookup's id, or -1
                // when there is none, and 0 as the last argument. The weapon is then set from
                // BuildMonsterName with 1 as its last argument.
                if (ActionMode == 1)
                {
                    GameGlobals.GetInstance().GetLocalPlayerState().FindEquippedLevelData(0, 1);
                    EquipmentTemplate backEquip = GameGlobals.GetInstance().GetLocalPlayerState().FindEquippedLevelData(0, 3);
                    string prefabName = actors.BuildClientPlayerName(actors.MainPlayer.GetActorInfo().Job, actors.MainPlayer.GetActorInfo().Sex,
                        backEquip == null ? -1 : backEquip.Id, 0);
                    actors.MainPlayer.ChangeModel(prefabName, ActorConfigInitInfo.CreateMainPlayer());
                    string matPath = actors.BuildMonsterName(actors.MainPlayer.GetActorInfo().Job, actors.MainPlayer.GetActorInfo().Sex, 1);
                    actors.MainPlayer.ChangeWeapon(matPath);
                    return;
                }

                // Otherwise the model gets -1 as its third argument and the (0, 1) equipped
                // lookup's id, or 0 when there is none, as its fourth; the weapon is left
                // unchanged.
                EquipmentTemplate bodyEquip = GameGlobals.GetInstance().GetLocalPlayerState().FindEquippedLevelData(0, 1);
                string defaultPrefabName = actors.BuildClientPlayerName(actors.MainPlayer.GetActorInfo().Job, actors.MainPlayer.GetActorInfo().Sex,
                    -1, bodyEquip == null ? 0 : bodyEquip.Id);
                actors.MainPlayer.ChangeModel(defaultPrefabName, ActorConfigInitInfo.CreateMainPlayer());
            }
        }

        /// <summary>
        /// Applies a template to the main player model. Only body and weapon templates change
        /// anything; templates for other slots leave the model as it is.
        /// </summary>
        private void UpdateMainPlayerModel(int equipId, EquipmentTemplate template)
        {
            var actors = GameGlobals.GetInstance().GetActorManager();
            // Body template: the equip id fills the third argument and the (0, 1) lookup fills the
            // fourth. If that lookup found an item, the weapon is then set from its label with the
            // player's sex applied.
            if (template.GetEquipSlot() == Defs.EquipSlot.Body)
            {
                EquipmentTemplate bodyEquip = GameGlobals.GetInstance().GetLocalPlayerState().FindEquippedLevelData(0, 1);
                string prefabName = actors.BuildClientPlayerName(actors.MainPlayer.GetActorInfo().Job, actors.MainPlayer.GetActorInfo().Sex,
                    equipId, bodyEquip == null ? 0 : bodyEquip.Id);
                actors.MainPlayer.ChangeModel(prefabName, ActorConfigInitInfo.CreateMainPlayer());
                if (bodyEquip != null)
                {
                    actors.MainPlayer.ChangeWeapon(SexConfig.ApplySex(bodyEquip.GetLabel(), GameGlobals.GetMainPlayer().GetActorInfo().Sex));
                }
            }
            else if (template.GetEquipSlot() == Defs.EquipSlot.Weapon)
            {
                // Weapon template: the model is rebuilt from the equipped (0, 3) and (0, 1)
                // lookups, and the weapon comes from the new template's label with the player's
                // sex applied.
                EquipmentTemplate bodyEquip = GameGlobals.GetInstance().GetLocalPlayerState().FindEquippedLevelData(0, 1);
                EquipmentTemplate backEquip = GameGlobals.GetInstance().GetLocalPlayerState().FindEquippedLevelData(0, 3);
                string prefabName = actors.BuildClientPlayerName(actors.MainPlayer.GetActorInfo().Job, actors.MainPlayer.GetActorInfo().Sex,
                    backEquip == null ? -1 : backEquip.Id, bodyEquip == null ? 0 : bodyEquip.Id);
                actors.MainPlayer.ChangeModel(prefabName, ActorConfigInitInfo.CreateMainPlayer());
                if (template != null)
                {
                    actors.MainPlayer.ChangeWeapon(SexConfig.ApplySex(template.GetLabel(), GameGlobals.GetMainPlayer().GetActorInfo().Sex));
                }
            }
        }

        /// <summary>
        /// Unsubscribes every handler the constructor attached. extraSubscription is null-checked
        /// because it may never have been set.
        /// </summary>
        public void Dispose()
        {
            equipChangeSubscription.Unsubscribe();
            resourceChangeSubscription.Unsubscribe();
            rangeSubscription.Unsubscribe();
            if (extraSubscription != null)
            {
                extraSubscription.Unsubscribe();
            }

            enchantChangeSubscription.Unsubscribe();
        }

        /// <summary>
        /// Shows UpEquip or DownEquip but never both, and hides MergeEquip and NoUpEquip before
        /// anything else. ApplySelectedSlot passes Hidden after a slot is picked, and
        /// OnPropertyChanged passes Visible after a bag item is picked.
        /// </summary>
        public void SetUpEquipVisibility(Visibility can)
        {
            SetValue(MergeEquip, Visibility.Hidden);
            SetValue(UpEquip, can);
            SetValue(NoUpEquip, Visibility.Hidden);

            if (can == Visibility.Hidden)
            {
                // The current bag tab is refilled without auto-selecting, after UpEquip and
                // NoUpEquip have been set, so an empty equipment bag can still switch NoUpEquip to
                // Visible inside FillBagList.
                SwitchBagTab(CurrentBagTab, false);
                SetValue(DownEquip, Visibility.Visible);
            }
            else
            {
                SetValue(DownEquip, Visibility.Hidden);
            }
        }

        /// <summary>
        /// Both tabs fill ArmorBagList: ArmorTab with equipment items and MergeTab with merge
        /// items. Any other tab value only records CurrentBagTab.
        /// </summary>
        public void SwitchBagTab(ArmorCompoundPanel.BagTabType tabType, bool keepSelection)
        {
            CurrentBagTab = tabType;
            switch (tabType)
            {
                case ArmorCompoundPanel.BagTabType.ArmorTab:
                    FillBagList(Defs.ItemType.IT_Equipment, ref ArmorBagList, SelectBagArmor, keepSelection);
                    break;
                case ArmorCompoundPanel.BagTabType.MergeTab:
                    FillBagList(Defs.ItemType.IT_Merge, ref ArmorBagList, SelectBagArmor, keepSelection);
                    break;
            }
        }

        /// <summary>
        /// Releases any open enhance or enchant popup before switching, so switching never leaves
        /// the previous tab's popup open.
        /// </summary>
        public void SwitchTab(ArmorCompoundPanel.TabType curTabType)
        {
            SetValue(ArmorTab, Visibility.Hidden);
            EnhanceTab enhanceTab = GameGlobals.GetInstance().GetGuiManager().GetPopup<EnhanceTab>();
            if (enhanceTab != null)
                enhanceTab.Release();
            ArmorEnchantTab enchantTab = GameGlobals.GetInstance().GetGuiManager().GetPopup<ArmorEnchantTab>();
            if (enchantTab != null)
                enchantTab.Release();

            // CurrentTab is set before the refresh because RefreshArmorTab's helpers read it to
            // decide which slots to mark and whether to rebuild the attribute list.
            CurrentTab = curTabType;
            switch (curTabType)
            {
                case ArmorCompoundPanel.TabType.ArmorTab:
                    SetValue(ArmorTab, Visibility.Visible);
                    RefreshArmorTab();
                    break;
                case ArmorCompoundPanel.TabType.EnhanceArmorTab:
                    ActivePanel = GameGlobals.GetInstance().GetGuiManager().OpenArmorEnhanceTab();
                    break;
                // The enchant popup opens only when RoleList has at least one loadout; otherwise
                // ActivePanel keeps its previous value.
                case ArmorCompoundPanel.TabType.EnchantArmorTab:
                    if (GameGlobals.GetInstance().GetLocalPlayerState().RoleList.Count > 0 &&
                        GameGlobals.GetInstance().GetLocalPlayerState().RoleList[0].GetEntries().Count >= 0)
                    {
                        ActivePanel = GameGlobals.GetInstance().GetGuiManager().OpenArmorEnchantTab();
                    }
                    break;
            }
        }

        public string GetEnhanceLevelText(int level, bool isNewSystem)
        {
            if (isNewSystem == false)
            {
                // Old system: returns "+" followed by the max of the first EquipSlots range whose
                // min equals level. For example, a range of 5 to 12 with a level of 5 gives "+12",
                // and no match returns the empty string.
                foreach (ValueRange range in GameGlobals.GetInstance().GetLocalPlayerState().EquipSlots)
                {
                    if (range.GetMin() == level)
                    {
                        return "+" + range.GetMax();
                    }
                }
            }
            else
            {
                // New system: level is cast to an EquipSlot, and that slot's unlock level replaces
                // the "lv" placeholder in the localized text.
                int unlockLevel = GameGlobals.GetInstance().GetDataManager().EquipSlotEnhance().GetBySlot((Defs.EquipSlot) level).Value.level;
                string levelText = unlockLevel.ToString();
                return LocaleHelper.FormatPlaceholders(
                    GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("shenshou-jiesuo"),
                    new string[] {"lv", levelText});
            }

            return "";
        }

        /// <summary>
        /// Order matters: RefreshSlotItems sets SelectedArmor and SlotItems, which RefreshArmorBag
        /// and RefreshSlotEffects then read.
        /// </summary>
        private void RefreshArmorTab()
        {
            RefreshSlotItems();
            RefreshArmorBag();
            RefreshSlotEffects();
        }

        /// <summary>
        /// Refills the equipment bag with auto-select on, then refreshes the detail area unless
        /// SelectedArmor is an empty slot placeholder with itemId -1.
        /// </summary>
        private void RefreshArmorBag()
        {
            FillBagList(Defs.ItemType.IT_Equipment, ref ArmorBagList, SelectBagArmor, true);
            if (SelectedArmor.itemId != -1)
            {
                RefreshSelectedItemInfo();
            }
        }

        /// <summary>
        /// requiredLevel carries the slot position from 1 to 9 here. A slot that reports lacking
        /// material gets an effect, and every other slot has its effect destroyed.
        /// </summary>
        private void RefreshSlotEffects()
        {
            foreach (ArmorCraftViewModel slotItem in SlotItems)
            {
                if (slotItem.IsLackMaterial())
                {
                    CreateSlotEffect(slotItem.requiredLevel);
                }
                else
                {
                    DestroySlotEffect(slotItem.requiredLevel);
                }
            }
        }

        /// <summary>
        /// Wraps a bag slot. For equipment, the bag slot becomes the selected level, and the flag
        /// of the EquipmentList entry with that equipIndex becomes the selected index; the last
        /// match wins. Enchant items store the bag slot as the selected index, and other kinds set
        /// neither.
        /// </summary>
        private ArmorCraftViewModel CreateBagItem(ItemSlot2 bagSlot, Defs.ItemType itemType)
        {
            ArmorCraftViewModel bagItem = new ArmorCraftViewModel(bagSlot.itemId, bagSlot.spare);
            if (itemType == Defs.ItemType.IT_Equipment)
            {
                bagItem.SetSelectedLevel(bagSlot.slot);
                foreach (EquipSlot2 equipSlot in GameGlobals.GetInstance().GetLocalPlayerState().EquipmentList)
                {
                    if (equipSlot.equipIndex == bagItem.GetSelectedLevel())
                    {
                        bagItem.SetSelectedIndex(equipSlot.GetFlag());
                    }
                }
            }
            else if (itemType == Defs.ItemType.IT_Enchant)
            {
                bagItem.SetSelectedIndex(bagSlot.slot);
            }

            bagItem.ShowIcon();
            return bagItem;
        }

        /// <summary>
        /// Rebuilds bagList from the player's bag for one item kind: filtered by the wearable
        /// checks, sorted, padded to 24 cells, and then given a restored or auto-picked selection.
        /// Every call in this class passes ArmorBagList, which the selection code below also reads
        /// directly.
        /// </summary>
        public void FillBagList(Defs.ItemType itemType, ref ObservableList<ArmorCraftViewModel> bagList,
            BindableProperty selectProperty, bool isSelectNew)
        {
            // Keeps the two bag tab toggles in step. Equipment checks EquipBagTab, and any other
            // kind, merge included, checks EnchantBagTab. This is skipped when either toggle is
            // missing.
            if (panel.EnchantBagTab != null && panel.EquipBagTab != null)
            {
                if (itemType == Defs.ItemType.IT_Equipment)
                {
                    panel.EnchantBagTab.Checked = false;
                    panel.EquipBagTab.Checked = true;
                }
                else
                {
                    panel.EnchantBagTab.Checked = true;
                    panel.EquipBagTab.Checked = false;
                }
            }

            bagList.Clear();
            int itemCount = 0;
            if (GameGlobals.GetInstance().GetLocalPlayerState().BagItems != null)
            {
                foreach (KeyValuePair<int, ItemSlot2> pair in GameGlobals.GetInstance().GetLocalPlayerState().BagItems)
                {
                    ItemSlot2 bagSlot = pair.Value;
                    // Lists only slots whose item kind equals itemType and skips the rest.
                    if (bagSlot.itemRef.Value.GetKind() != itemType)
                        continue;

                    bool isEquip = false;
                    // With the wearable filter on, equipment that fails the job or level check is
                    // dropped entirely rather than replaced by a blank as in RefreshBagItems.
                    if (itemType == Defs.ItemType.IT_Equipment && CanPutOnEquip == Visibility.Visible)
                    {
                        isEquip = true;
                        EquipmentTemplate template = GameGlobals.GetInstance().GetDataManager().Equip()
                            .GetItem(bagSlot.itemRef.Value.GetStat13()).Value;
                        int job = GameGlobals.GetMainPlayer().GetActorInfo().Job;
                        int characterId = SelectedCharacter.characterData.itemId;
                        // Partners take their job from hero data (GetCharm). The main role
                        // (MinRoleId) keeps the main player's Job.
                        if (characterId != UnitDefs.MinRoleId)
                        {
                            job = GameGlobals.GetInstance().GetDataManager().Partner().GetItem(characterId).Value.GetCharm();
                            // A template job of 999 matches any job. The level check always uses
                            // the main player's Level, even for partners.
                            if ((template.Job == 999 || job == template.Job) &&
                                GameGlobals.GetMainPlayer().GetActorInfo().Level >= template.level)
                            {
                                ArmorCraftViewModel bagItem = CreateBagItem(bagSlot, itemType);
                                bagList.Add(bagItem);
                                itemCount++;
                            }
                        }
                        else if (template.Job == 999 || job == template.Job)
                        {
                            if (GameGlobals.GetMainPlayer().GetActorInfo().Level >= template.level)
                            {
                                ArmorCraftViewModel bagItem = CreateBagItem(bagSlot, itemType);
                                // Only the main-role path calls RefreshMergeState(false); partner
                                // items are added without that call.
                                bagItem.RefreshMergeState(false);
                                bagList.Add(bagItem);
                                itemCount++;
                            }
                        }
                    }

                    // When the filter is off, or for non-equipment kinds, every matching slot is
                    // added.
                    if (isEquip == false)
                    {
                        ArmorCraftViewModel bagItem = CreateBagItem(bagSlot, itemType);
                        bagItem.RefreshMergeState(false);
                        bagList.Add(bagItem);
                        itemCount++;
                    }
                }
            }

            // An empty result sets the empty-state flags: enchant shows HasNoEnchantItem, and
            // equipment hides UpEquip and shows NoUpEquip. An empty merge result changes no flags.
            if (itemCount == 0)
            {
                if (itemType == Defs.ItemType.IT_Enchant)
                {
                    SetValue(HasNoEnchantItem, Visibility.Visible);
                    SetValue(HasNoEnchant, Visibility.Hidden);
                }
                else if (itemType == Defs.ItemType.IT_Equipment)
                {
                    SetValue(UpEquip, Visibility.Hidden);
                    SetValue(NoUpEquip, Visibility.Visible);
                }
            }

            // Collects items from the front of the list up to, but not including, the first whose
            // itemId is at most 140000. The loop stops there rather than skipping that item.
            SortedBagItems.Clear();
            for (int i = 0; i < bagList.Count; i++)
            {
                if (bagList[i].itemId <= 140000)
                {
                    break;
                }

                SortedBagItems.Add(bagList[i]);
            }

            // Sorts with CompareBagItems, then copies the first itemCount sorted items back into
            // the cleared bag list.
            SortedBagItems.Sort(CompareBagItems);
            bagList.Clear();

            for (int i = 0; i < itemCount; i++)
            {
                bagList.Add(SortedBagItems[i]);
            }

            // Pads to 24 cells with hidden, unselectable placeholders whose ids are their cell
            // indexes. For example, 5 items get 19 placeholders numbered 5 to 23, and 24 or more
            // items get none.
            for (int j = itemCount; j < 24; j++)
            {
                ArmorCraftViewModel emptyItem = new ArmorCraftViewModel(j, j);
                emptyItem.HideIcon();
                bagList.Add(emptyItem);
                ItemsControl.SetCanSelect(emptyItem, false);
            }

            // Cleared on every fill. In this class it is set again only by the enchant-tab
            // auto-select below.
            SelectedEnchantArmor = null;

            if (SelectedArmor != null)
            {
                // Auto-select picks the first bag item only when the current selection is an empty
                // slot placeholder or the enchant tab is open, and only when isSelectNew is set
                // and the bag has items. On the enchant tab, that item also becomes
                // SelectedEnchantArmor and the no-item hint is hidden.
                if (SelectedArmor.itemId == -1 || CurrentTab == ArmorCompoundPanel.TabType.EnchantArmorTab)
                {
                    if (isSelectNew && itemCount != 0 && bagList != null && bagList.Count > 0)
                    {
                        ArmorCraftViewModel firstItem = ArmorBagList[0];
                        SetValue(selectProperty, firstItem);
                        SelectedArmor = firstItem;
                        if (CurrentTab == ArmorCompoundPanel.TabType.EnchantArmorTab)
                        {
                            SelectedEnchantArmor = firstItem;
                            SetValue(HasNoEnchantItem, Visibility.Hidden);
                            SetValue(HasNoEnchant, Visibility.Visible);
                        }

                        // A SelectedSlot of -1 records that the selection came from the bag rather
                        // than from a slot.
                        SelectedSlot = -1;
                    }
                }
            }

            // A pending PreviousSelection picks the bag item with the same selected level and
            // falls back to the first cell. This runs after auto-select and overrides it.
            if (PreviousSelection != null)
            {
                SetValue(selectProperty, ArmorBagList[0]);
                foreach (ArmorCraftViewModel bagItem in ArmorBagList)
                {
                    if (bagItem.GetSelectedLevel() == PreviousSelection.GetSelectedLevel())
                    {
                        SetValue(selectProperty, bagItem);
                        break;
                    }
                }
            }

            if (CurrentTab == ArmorCompoundPanel.TabType.EnchantArmorTab)
            {
                if (bagList == null || bagList.Count == 0)
                {
                    SelectedEnchantArmor = null;
                }
            }

            // HasArmor and HasNoArmor follow SelectedArmor: an empty slot placeholder (itemId -1)
            // shows the no-armor state.
            if (SelectedArmor != null && SelectedArmor.itemId == -1)
            {
                SetValue(HasArmor, Visibility.Hidden);
                SetValue(HasNoArmor, Visibility.Visible);
                return;
            }

            SetValue(HasArmor, Visibility.Visible);
            SetValue(HasNoArmor, Visibility.Hidden);
        }

        /// <summary>
        /// Builds the slot entries for the selected character and selects one of them.
        /// </summary>
        private void RefreshSlotItems()
        {
            SlotItems.Clear();
            int dataIndex = 0;
            // dataIndex becomes the position of the loadout whose GetVersion equals the selected
            // character's item id. With no match it equals RoleList.Count, and no equipped items
            // are added.
            foreach (Loadout2 loadout in GameGlobals.GetInstance().GetLocalPlayerState().RoleList)
            {
                if (loadout.GetVersion() == SelectedCharacter.characterData.itemId)
                    break;
                dataIndex++;
            }

            // Positions 1 to 9 start out free. An equipped entry marks its position -1 through
            // entry.slot - 1, so entry.slot must be between 1 and 9.
            int[] isExitEquipPos = {1, 2, 3, 4, 5, 6, 7, 8, 9};

            if (GameGlobals.GetInstance().GetLocalPlayerState().RoleList.Count > dataIndex)
            {
                foreach (LoadoutEntry entry in GameGlobals.GetInstance().GetLocalPlayerState().RoleList[dataIndex].GetEntries())
                {
                    foreach (EquipSlot2 equipSlot in GameGlobals.GetInstance().GetLocalPlayerState().EquipmentList)
                    {
                        // Each loadout entry is paired with the EquipmentList entry that has the
                        // same equipIndex. The slot number is passed as the view model's second
                        // constructor argument and read back as requiredLevel elsewhere.
                        if (equipSlot.equipIndex == entry.equipIndex)
                        {
                            ArmorCraftViewModel slotItem = new ArmorCraftViewModel(equipSlot.itemId, entry.slot);
                            slotItem.SetSelectedLevel(equipSlot.equipIndex);
                            slotItem.SetSelectedIndex(equipSlot.GetFlag());
                            slotItem.ShowIcon();
                            slotItem.RefreshMergeState(true);
                            slotItem.RefreshCreateState(true);
                            isExitEquipPos[entry.slot - 1] = -1;
                            SlotItems.Add(slotItem);
                        }
                    }
                }
            }

            // Free positions get placeholders with itemId -1. For example, entries in slots 2 and
            // 5 give SlotItems [2, 5, 1, 3, 4, 6, 7, 8, 9]: equipped items first in entry order,
            // then free positions in ascending order.
            for (int i = 0; i < isExitEquipPos.Length; i++)
            {
                if (isExitEquipPos[i] != -1)
                {
                    ArmorCraftViewModel emptyItem = new ArmorCraftViewModel(-1, isExitEquipPos[i]);
                    emptyItem.SetSelectedLevel(-1);
                    emptyItem.SetSelectedIndex(-1);
                    emptyItem.HideIcon();
                    SlotItems.Add(emptyItem);
                }
            }

            BindRadioButtons();

            if (SlotItems != null && SlotItems.Count > 0)
            {
                int selectIndex = 0;
                // With a PreviousSelection, the last slot whose position equals RememberedSlot is
                // selected. Otherwise the first entry is selected, which is an equipped item
                // whenever any exist.
                if (PreviousSelection != null)
                {
                    for (int i = 0; i < SlotItems.Count; i++)
                    {
                        if (SlotItems[i].requiredLevel == RememberedSlot)
                        {
                            selectIndex = i;
                        }
                    }

                    // KeepSelectionOnRefresh makes the remembered selection one-shot by clearing
                    // PreviousSelection here.
                    if (KeepSelectionOnRefresh)
                    {
                        PreviousSelection = null;
                    }
                }

                SelectedArmor = SlotItems[selectIndex];
                SelectedSlot = SelectedArmor.requiredLevel;
                ApplySelectedSlot();
            }

            // When the selection is an empty placeholder, the first entry is unmarked and the
            // no-armor state is shown.
            if (SelectedArmor.itemId == -1)
            {
                SlotItems[0].SetChecked(Visibility.Hidden);
                SetValue(HasArmor, Visibility.Hidden);
                SetValue(HasNoArmor, Visibility.Visible);
                return;
            }

            SetValue(HasArmor, Visibility.Visible);
            SetValue(HasNoArmor, Visibility.Hidden);
        }

        /// <summary>
        /// Acts only on real items (itemId not -1). It refreshes the details and, on the armor or
        /// enchant tab, marks only the slot at the selected position; on the armor tab it also
        /// shows DownEquip through SetUpEquipVisibility(Hidden).
        /// </summary>
        private void ApplySelectedSlot()
        {
            if (SelectedArmor != null && SelectedArmor.itemId != -1)
            {
                RefreshSelectedItemInfo();
                if (CurrentTab == ArmorCompoundPanel.TabType.ArmorTab ||
                    CurrentTab == ArmorCompoundPanel.TabType.EnchantArmorTab)
                {
                    foreach (ArmorCraftViewModel slotItem in SlotItems)
                    {
                        if (slotItem.requiredLevel != SelectedArmor.requiredLevel)
                        {
                            slotItem.SetChecked(Visibility.Hidden);
                        }
                        else
                        {
                            slotItem.SetChecked(Visibility.Visible);
                        }
                    }

                    if (CurrentTab == ArmorCompoundPanel.TabType.ArmorTab)
                    {
                        SetUpEquipVisibility(Visibility.Hidden);
                    }
                }
            }
        }

        /// <summary>
        /// Publishes each slot entry to the bound property for its position. Positions outside 1 to
        /// 9 are ignored, and when two entries share a position the later one wins.
        /// </summary>
        private void BindRadioButtons()
        {
            if (SlotItems != null && SlotItems.Count > 0)
            {
                foreach (ArmorCraftViewModel slotItem in SlotItems)
                {
                    switch (slotItem.requiredLevel)
                    {
                        case 1:
                            SetValue(Armor1RadioBtn, slotItem);
                            break;
                        case 2:
                            SetValue(Armor2RadioBtn, slotItem);
                            break;
                        case 3:
                            SetValue(Armor3RadioBtn, slotItem);
                            break;
                        case 4:
                            SetValue(Armor4RadioBtn, slotItem);
                            break;
                        case 5:
                            SetValue(Armor5RadioBtn, slotItem);
                            break;
                        case 6:
                            SetValue(Armor6RadioBtn, slotItem);
                            break;
                        case 7:
                            SetValue(Armor7RadioBtn, slotItem);
                            break;
                        case 8:
                            SetValue(Armor8RadioBtn, slotItem);
                            break;
                        case 9:
                            SetValue(Armor9RadioBtn, slotItem);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Fills the detail area for SelectedArmor from the item and equipment template data. It
        /// does nothing when the item id is not found in the item data.
        /// </summary>
        public void RefreshSelectedItemInfo()
        {
            ItemRef<ItemRecord> item = GameGlobals.GetInstance().GetDataManager().Item().GetItem(SelectedArmor.itemId);
            if (item == null)
                return;

            // Starts in the equipment view. The GetStat14 check at the end switches to the merge
            // view instead.
            SetValue(IsEquip, Visibility.Visible);
            SetValue(IsMergeItem, Visibility.Collapsed);
            int templateId = item.Value.GetStat13();
            // The item record's GetStat13 value is the equipment template id. Without a template,
            // only the merge check below runs.
            ItemRef<EquipmentTemplate> template = GameGlobals.GetInstance().GetDataManager().Equip().GetItem(templateId);
            if (template != null)
            {
                string weaponLimit = GameGlobals.GetInstance().GetHudManager()
                    .GetWeaponText(template.Value.GetWeaponType(), (int) template.Value.GetEquipSlot());
                SetValue(CurIcon, GameGlobals.GetInstance().GetDataManager().Item().GetItem(SelectedArmor.itemId).Value.icon);
                SetValue(HaveCurIcon, Visibility.Visible);
                // An empty icon string replaces CurIcon with the literal "null" and hides it.
                // CurQuality is updated only when an icon exists.
                if (GameGlobals.GetInstance().GetDataManager().Item().GetItem(SelectedArmor.itemId).Value.icon == "")
                {
                    SetValue(CurIcon, "null");
                    SetValue(HaveCurIcon, Visibility.Hidden);
                }
                else
                {
                    SetValue(CurQuality, GameGlobals.GetInstance().GetDataManager().Item().GetItem(SelectedArmor.itemId).Value.GetStat12());
                }

                SetValue(WeaponLimit, weaponLimit);
                SetValue(WeaponName,
                    ColorPalette.GetLevelColor(GameGlobals.GetInstance().GetDataManager().Item().GetItem(SelectedArmor.itemId).Value.GetStat12()) +
                    template.Value.Name);

                // A template job of 999 shows a fixed text in green. Any other template job is
                // shown in green when it matches the selected character's job (GetCharm for
                // partners) and in red when it does not.
                if (template.Value.Job != 999)
                {
                    int job = GameGlobals.GetMainPlayer().GetActorInfo().Job;
                    int characterId = SelectedCharacter.characterData.itemId;
                    if (characterId != UnitDefs.MinRoleId)
                    {
                        job = GameGlobals.GetInstance().GetDataManager().Partner().GetItem(characterId).Value.GetCharm();
                    }

                    string jobColor = template.Value.Job == job ? ColorPalette.GreenColor : ColorPalette.RedColor;
                    SetValue(JobLimit, GameGlobals.GetInstance().GetDataManager().MultiLanguage().LocalizeFormat("zhuangbei-shihezhiye",
                        new object[]
                        {
                            "job",
                            jobColor + GameGlobals.GetInstance().GetDataManager().Profession().GetItem(template.Value.Job).Value.GetTitle()
                        }));
                }
                else
                {
                    SetValue(JobLimit, GameGlobals.GetInstance().GetDataManager().MultiLanguage().LocalizeFormat("zhuangbei-shihezhiye",
                        new object[] {"job", ColorPalette.GreenColor + "全职业"}));
                }

                // The level requirement is green when the main player's level meets it, so level
                // 35 against a requirement of 40 shows red. Partners are judged by the main
                // player's level as well.
                string levelColor = GameGlobals.GetMainPlayer().GetActorInfo().Level >= template.Value.level
                    ? ColorPalette.GreenColor
                    : ColorPalette.RedColor;
                SetValue(LevelLimit, GameGlobals.GetInstance().GetDataManager().MultiLanguage().LocalizeFormat("zhuangbei-xuyaodengji",
                    new object[] {"level", levelColor + template.Value.level.ToString()}));

                // The attribute lines are rebuilt only on the armor tab.
                if (CurrentTab == ArmorCompoundPanel.TabType.ArmorTab)
                {
                    RefreshArmorAttributes(template.Value);
                }
            }

            // A non-zero GetStat14 marks a merge item. The merge panel replaces the equipment view
            // and hides the up, no-up and down action flags, overriding whatever
            // SetUpEquipVisibility set before this call.
            if (item.Value.GetStat14() != 0)
            {
                SetValue(IsEquip, Visibility.Collapsed);
                SetValue(IsMergeItem, Visibility.Visible);
                SetValue(MergeEquip, Visibility.Visible);
                SetValue(UpEquip, Visibility.Hidden);
                SetValue(NoUpEquip, Visibility.Hidden);
                SetValue(DownEquip, Visibility.Hidden);
                SetValue(MergeCurIcon, item.Value.icon);
                SetValue(MergeCurName, ColorPalette.GetLevelColor(item.Value.GetStat12()) + item.Value.name);
                SetValue(MergeDes, item.Value.des);
            }
        }

        /// <summary>
        /// Rebuilds the armor attribute list in sections: base attributes, weapon traits for
        /// weapons, the enchant found for the selected item, and suit tiers.
        /// </summary>
        private void RefreshArmorAttributes(EquipmentTemplate template)
        {
            armorAttributeList.Clear();
            // The enchant name comes from the partner item id linked to SelectedArmor's selected
            // index, and -1 leaves the name empty. Its color code is "c" plus GetStat12 + 1, so a
            // GetStat12 of 2 gives "c3".
            int enchantItemId = GameGlobals.GetInstance().GetLocalPlayerState().GetPartnerItemId(SelectedArmor.GetSelectedIndex());
            string enchantName = "";
            if (enchantItemId != -1)
            {
                ItemRecord enchantItem = GameGlobals.GetInstance().GetDataManager().Item().GetItem(enchantItemId).Value;
                string name = enchantItem.name;
                string color = ColorPalette.GetColorCode("c" + (enchantItem.GetStat12() + 1));
                enchantName = color + name;
            }

            StatLabel label = new StatLabel(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("zhuangbei-jichushuxing"), "");
            armorAttributeList.Add(label);

            // Each base attribute is skipped when its type is EXTATTR_NONE.
            if (template.GetAttr1Type() != Defs.AttrType.EXTATTR_NONE)
            {
                // When the enhance level is above zero, the bonus is (int)(attr × primary stat +
                // secondary stat), shown after the base value. For example, attr1 100 with a
                // primary stat of 0.1 and a secondary stat of 5 shows " (+15)".
                int enhanceLevel = GameGlobals.GetInstance().GetLocalPlayerState().GetEquipSlotLevel((int) template.GetEquipSlot());
                string addAttr = "";
                if (enhanceLevel > 0)
                {
                    addAttr = ColorPalette.GreenColor + " (+" +
                              (int) (template.attr1 * GameGlobals.GetInstance().GetLocalPlayerState().GetItemPrimaryStat(enhanceLevel, (int) template.GetEquipSlot()) +
                                     GameGlobals.GetInstance().GetLocalPlayerState().GetItemSecondaryStat(enhanceLevel, (int) template.GetEquipSlot())) + ")";
                }

                label = new StatLabel(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize(template.GetAttr1Type().ToString()),
                    template.attr1.ToString() + addAttr);
                armorAttributeList.Add(label);
            }

            if (template.GetAttr2Type() != Defs.AttrType.EXTATTR_NONE)
            {
                // Uses the same bonus rule as attr1, with attr2 and the same slot enhance level.
                int enhanceLevel = GameGlobals.GetInstance().GetLocalPlayerState().GetEquipSlotLevel((int) template.GetEquipSlot());
                string addAttr = "";
                if (enhanceLevel > 0)
                {
                    addAttr = ColorPalette.GreenColor + " (+" +
                              (int) (template.attr2 * GameGlobals.GetInstance().GetLocalPlayerState().GetItemPrimaryStat(enhanceLevel, (int) template.GetEquipSlot()) +
                                     GameGlobals.GetInstance().GetLocalPlayerState().GetItemSecondaryStat(enhanceLevel, (int) template.GetEquipSlot())) + ")";
                }

                label = new StatLabel(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize(template.GetAttr2Type().ToString()),
                    template.attr2.ToString() + addAttr);
                armorAttributeList.Add(label);
            }

            // Weapons add a trait header and one line for attribute 3.
            if (template.GetEquipSlot() == Defs.EquipSlot.Weapon)
            {
                label = new StatLabel(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("zhuangbei-wuqitexing"), "");
                armorAttributeList.Add(label);
                label = new StatLabel(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize(template.GetAttr3Type().ToString()),
                    template.GetAttr3Value().ToString());
                armorAttributeList.Add(label);
            }

            // Shows only the first EnchantList container whose GetSlotCount equals the selected
            // index. Each of its attributes is labelled by its AttrType name.
            foreach (ItemContainer container in GameGlobals.GetInstance().GetLocalPlayerState().EnchantList)
            {
                if (container.GetSlotCount() == SelectedArmor.GetSelectedIndex())
                {
                    label = new StatLabel(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("zhuangbei-fumoshuxing"), enchantName);
                    armorAttributeList.Add(label);

                    foreach (StatAttribute attr in container.GetBag().GetEntries())
                    {
                        string nameType = ((Defs.AttrType) attr.GetAttrType()).ToString();
                        label = new StatLabel(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize(nameType), attr.value.ToString());
                        armorAttributeList.Add(label);
                    }

                    break;
                }
            }

            // The suit header is localized through the current user data, unlike the other headers
            // here.
            label = new StatLabel(GameGlobals.GetInstance().GetCurrentUserData().Localize("zhuangbei-taozhuangshuxing"), "");
            armorAttributeList.Add(label);

            // Suit tiers come from the group given by template.GetStat1(), and wearCount counts
            // the selected character's equipment in that group.
            List<ItemRef<UnitConfig>> suits = GameGlobals.GetInstance().GetDataManager().Suit().FindGroup(template.GetStat1());
            int wearCount = GameGlobals.GetInstance().GetLocalPlayerState().CountAffinityEquipments(SelectedCharacter.characterData.itemId, template.GetStat1());
            foreach (ItemRef<UnitConfig> suit in suits)
            {
                string countText = LocaleHelper.FormatPlaceholders(
                    GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("zhuangbei-taozhuangjianshu", false),
                    new string[] {"number", suit.Value.GetLevel().ToString()});
                // A tier is shown in the default color when wearCount reaches its level, and in
                // gray otherwise. For example, wearing 3 pieces with tiers at 2 and 4 lights only
                // tier 2.
                if (wearCount >= suit.Value.GetLevel())
                {
                    label = new StatLabel(ColorPalette.DefaultColor + countText,
                        ColorPalette.DefaultColor + GameGlobals.GetInstance().GetHudManager().GetExtAttrText(suit.Value));
                }
                else
                {
                    label = new StatLabel(ColorPalette.GrayColor + countText,
                        ColorPalette.GrayColor + GameGlobals.GetInstance().GetHudManager().GetExtAttrText(suit.Value));
                }

                armorAttributeList.Add(label);
            }
        }

        /// <summary>
        /// Returns the translated name and value of only the first non-zero part, in the fixed
        /// order below, reading each part through DurationSeconds. When every part is zero, the
        /// result is the empty string.
        /// </summary>
        private string GetSuitAttributeText(UnitConfig config)
        {
            var texts = GameGlobals.GetInstance().GetDataManager().MultiLanguage();
            string text = "";
            if (config.GetPart4().DurationSeconds() != 0f)
                text = texts.Translate("EXTATTR_STR", false) + config.GetPart4().DurationSeconds();
            else if (config.GetPart5().DurationSeconds() != 0f)
                text = texts.Translate("EXTATTR_INT", false) + config.GetPart5().DurationSeconds();
            else if (config.GetPart6().DurationSeconds() != 0f)
                text = texts.Translate("EXTATTR_DEX", false) + config.GetPart6().DurationSeconds();
            else if (config.GetPart7().DurationSeconds() != 0f)
                text = texts.Translate("EXTATTR_CON", false) + config.GetPart7().DurationSeconds();
            else if (config.GetPart8().DurationSeconds() != 0f)
                text = texts.Translate("EXTATTR_PATK", false) + config.GetPart8().DurationSeconds();
            else if (config.GetPart9().DurationSeconds() != 0f)
                text = texts.Translate("EXTATTR_MATK", false) + config.GetPart9().DurationSeconds();
            else if (config.GetPart10().DurationSeconds() != 0f)
                text = texts.Translate("EXTATTR_MDEF", false) + config.GetPart10().DurationSeconds();
            else if (config.GetPart11().DurationSeconds() != 0f)
                text = texts.Translate("EXTATTR_HP", false) + config.GetPart11().DurationSeconds();
            else if (config.speed.DurationSeconds() != 0f)
                text = texts.Translate("EXTATTR_SPEED", false) + config.speed.DurationSeconds();
            else if (config.GetPart13().DurationSeconds() != 0f)
                text = texts.Translate("EXTATTR_TAO", false) + config.GetPart13().DurationSeconds();
            else if (config.GetPart14().DurationSeconds() != 0f)
                text = texts.Translate("EXTATTR_PDEF_ANTI", false) + config.GetPart14().DurationSeconds();
            else if (config.GetPart15().DurationSeconds() != 0f)
                text = texts.Translate("EXTATTR_MDEF_ANTI", false) + config.GetPart15().DurationSeconds();
            else if (config.GetPart16().DurationSeconds() != 0f)
                text = texts.Translate("EXTATTR_PARP", false) + config.GetPart16().DurationSeconds();
            else if (config.GetPart17().DurationSeconds() != 0f)
                text = texts.Translate("EXTATTR_CRIP", false) + config.GetPart17().DurationSeconds();
            else if (config.GetPart18().DurationSeconds() != 0f)
                text = texts.Translate("EXTATTR_PENP", false) + config.GetPart18().DurationSeconds();
            else if (config.GetPart19().DurationSeconds() != 0f)
                text = texts.Translate("EXTATTR_DODP", false) + config.GetPart19().DurationSeconds();
            else if (config.GetPart20().DurationSeconds() != 0f)
                text = texts.Translate("EXTATTR_RESP", false) + config.GetPart20().DurationSeconds();
            else if (config.GetPart21().DurationSeconds() != 0f)
                text = texts.Translate("EXTATTR_HITP", false) + config.GetPart21().DurationSeconds();
            return text;
        }

        /// <summary>
        /// The base handler runs first. Then character and bag selections trigger the refreshes
        /// that keep the slots, bag and details in step.
        /// </summary>
        protected override void OnPropertyChanged(BindableProperty property, object oldValue, object newValue)
        {
            base.OnPropertyChanged(property, oldValue, newValue);
            if (ReferenceEquals(property, SelectCharacter))
            {
                // A null character is ignored. The chosen id is stored under "Enchant:FirstID"
                // after Take on that key. The armor tab is then refreshed before RefreshBagItems,
                // so the wearable checks use the new character.
                if (newValue != null)
                {
                    SelectedCharacter = newValue as CharacterViewModel;
                    GameGlobals.GetInstance().GetUiManager().Take("Enchant:FirstID");
                    GameGlobals.GetInstance().GetUiManager().SetValue("Enchant:FirstID", SelectedCharacter.characterData.itemId);
                    RefreshArmorTab();
                    RefreshBagItems();
                }
            }
            else if (ReferenceEquals(property, SelectBagArmor))
            {
                // PendingCallback runs on any bag selection change, null included, before the new
                // item is handled.
                if (PendingCallback != null)
                {
                    PendingCallback();
                    PendingCallback = null;
                }

                if (newValue != null)
                {
                    ArmorCraftViewModel bagArmor = newValue as ArmorCraftViewModel;
                    // The previously selected slot or bag item is unmarked before the bag item
                    // takes over SelectedArmor. The details are refreshed last, so a merge item
                    // can override the flags set just before.
                    SelectedArmor.SetChecked(Visibility.Hidden);
                    SelectedArmor = bagArmor;
                    SetUpEquipVisibility(Visibility.Visible);
                    RefreshSelectedItemInfo();
                }
            }
        }

        /// <summary>
        /// Refreshes the slots and bag for the new equipment. The player model is rebuilt only when
        /// the selected character's characterData.quantity is 1. The character list is updated
        /// without a rebuild, so only the compound icons and the selection binding change.
        /// </summary>
        private void OnEquipChanged(ArmyEvent evt)
        {
            RefreshArmorTab();
            if (SelectedCharacter.characterData.quantity == 1)
            {
                RefreshPlayerModel();
            }

            RefreshCharacterList(false);
            RefreshBagItems();
        }

        private void OnRangeChanged(ArmyEvent evt)
        {
            RangeRecord range = (object) evt as RangeRecord;
            // Only a range event with Min 0 and Max 24 (matching the 24-cell bag) triggers a full
            // refresh and a list rebuild.
            if (range.Min == 0 && range.Max == 24)
            {
                // BindSlotEffects opens the compound box and hides the slot effects until its
                // CloseCallback runs; the character list is then rebuilt.
                RefreshArmorTab();
                BindSlotEffects();
                RefreshCharacterList(true);
            }
        }

        /// <summary>
        /// Acts only when the panel's selected equip index is no longer a bag key but does appear
        /// in the first loadout. It then updates the model from the template of the item whose id
        /// is panel.RequiredCount.
        /// </summary>
        private void OnEnchantChanged(ArmyEvent evt)
        {
            if (!GameGlobals.GetInstance().GetLocalPlayerState().BagItems.ContainsKey(panel.SelectedEquipIndex) &&
                IsSelectedEquipInLoadout())
            {
                int equipId = GameGlobals.GetInstance().GetDataManager().Item().GetItem(panel.RequiredCount).Value.GetStat13();
                EquipmentTemplate template = GameGlobals.GetInstance().GetDataManager().Equip().GetItem(equipId).Value;
                UpdateMainPlayerModel(equipId, template);
            }
        }

        /// <summary>
        /// Refreshes the currency text. When the panel's HasInvalidCompound flag is set, it sends
        /// one request with the result code, the selected character id, the selected equipment
        /// index and 1, then clears the flag so only one request is sent per flag.
        /// </summary>
        private void OnResourceChanged(ArmyEvent evt)
        {
            RefreshCurrencies();
            if (panel.HasInvalidCompound)
            {
                RequestSender.GetInstance().SendQuadRequest(GameGlobals.GetInstance().GetNetManager().GetResultCode(),
                    SelectedCharacter.characterData.itemId,
                    GameGlobals.GetInstance().GetLocalPlayerState().SelectedEquipment.equipIndex, 1);
                panel.HasInvalidCompound = false;
            }
        }

        /// <summary>
        /// Captures one partner so that MatchesPartner can serve as the predicate for Tasks.Find in
        /// RefreshCharacterList.
        /// </summary>
        private sealed class CharacterFilter
        {
            public PlayerProfile2 PartnerItem;

            /// <summary>
            /// Matches the vitals entry whose GetHealth value equals the partner id.
            /// </summary>
            public bool MatchesPartner(Vitals2 vitals)
            {
                return vitals.GetHealth() == PartnerItem.partnerId;
            }
        }
    }
}
