/*
 * View model behind the armor enchanting panel. It lists the player's characters, the nine
 * equipment slots of the selected character and the enchant items in the bag, and it shows enchant
 * attributes before and after for the selected piece and the picked bag item. Refresh drives the
 * rebuild: LoadEnchantBag refills the bag list, LoadArmorSlots rebuilds and reselects the slots,
 * and RefreshSelectedArmorInfo with RefreshEnchantInfo fill the detail properties. Picking a
 * character or a bag item arrives through OnPropertyChanged, which reruns the matching part. The
 * constructor opens two event-bus subscriptions, and Dispose closes them: one replays an effect
 * after an enchant change and one refreshes on resource changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App;
using App.Bindings2;
using App.Characters5;
using App.Collections;
using App.Equipment.Items;
using App.Equipment.Slots;
using App.Equipment.Templates;
using App.Events;
using App.Inventory.Containers;
using App.Items2;
using App.Player.Profile;
using App.Player.Vitals;
using App.Text2;
using ArmorEnchant;
using ArmyEvents;
using Client.Utilities;
using Equipment;
using Game.Attributes2;
using Game.Items3;
using Game.LoadoutEntries;
using Game.Loadouts;
using ItemSlots;
using ItemWrappers;
using Localization;
using Messages;
using Trades;
using UiFactories;
using Widgets;
using global::App.Bindings.Sources;
using global::StatLabels;
using global::ArmorCraft;

namespace Enchanting
{
	internal class EnchantPanel : global::Dependency.ViewModelBase, IDisposable
	{
		public static BindableProperty SelectEnchantBag;

		public static BindableProperty EnchantAttribute;

		public static BindableProperty EnchantedAttribute;

		public static BindableProperty EnchantBagItems;

		public static BindableProperty EnchantArmorTab;

		public static BindableProperty EnchantAttrPre;

		public static BindableProperty EnchantedAttrPre;

		public static BindableProperty HasEnchant;

		public static BindableProperty HasNoEnchant;

		public static BindableProperty HasNoEnchantItem;

		public static BindableProperty HasEnchantItem;

		public static BindableProperty EnchantSplit;

		public static BindableProperty EnchantNeed;

		public static BindableProperty EnchantNeedType;

		public static BindableProperty HasNoArmor;

		public static BindableProperty HasArmor;

		public static BindableProperty Armor1RadioBtn;

		public static BindableProperty Armor2RadioBtn;

		public static BindableProperty Armor7RadioBtn;

		public static BindableProperty Armor3RadioBtn;

		public static BindableProperty Armor8RadioBtn;

		public static BindableProperty Armor4RadioBtn;

		public static BindableProperty Armor6RadioBtn;

		public static BindableProperty Armor5RadioBtn;

		public static BindableProperty Armor9RadioBtn;

		public static BindableProperty CurIcon;

		public static BindableProperty HaveCurIcon;

		public static BindableProperty CurQuality;

		public static BindableProperty WeaponLimit;

		public static BindableProperty WeaponName;

		public static BindableProperty JobLimit;

		public static BindableProperty LevelLimit;

		public static BindableProperty MergeEquip;

		public static BindableProperty CharacterItems;

		public static BindableProperty SelectCharacter;

		public static BindableProperty ArmorBagItems;

		/// <summary>
		/// The constructor hands these collections to the bindings once, so the code below clears
		/// and refills them in place instead of replacing them.
		/// </summary>
		private ObservableList<CharacterViewModel> characterItems;

		private ObservableList<StatLabel> enchantAttributes;

		private ObservableList<StatLabel> enchantedAttributes;

		public ObservableList<ArmorCraftViewModel> bagItems;

		public ObservableList<ArmorCraftViewModel> armorBagItems;

		/// <summary>
		/// Armor slot entries of the selected character, rebuilt by each LoadArmorSlots: filled
		/// pieces sorted by slot first, then empty placeholders with itemId -1 for the slots left
		/// free.
		/// </summary>
		public List<ArmorCraftViewModel> sortedItems;

		public CharacterViewModel selectedCharacter;

		private EventSubscription enchantChangeSubscription;

		private EventSubscription resourceChangeSubscription;

		/// <summary>
		/// The enchant-change handler plays the promote effect only while this is true and then
		/// resets it, so each time it is set the effect plays once.
		/// </summary>
		public bool pendingRefresh = false;

		public ArmorCraftViewModel selectedArmor;

		/// <summary>
		/// Slot number of the selected armor entry, copied from its requiredLevel after each slot
		/// load; it is -1 until the first load.
		/// </summary>
		public int selectedSlotIndex = -1;

		/// <summary>
		/// Bag item the player last picked, whose enchant RefreshEnchantInfo previews on the after
		/// side. Every bag reload resets it to null, which clears that preview.
		/// </summary>
		public ArmorCraftViewModel hoveredItem = null;

		private ArmorEnchantTab armorTab;

		/// <summary>
		/// Runs once on the next bag selection change and is then cleared.
		/// </summary>
		public Action pendingAction;

		/// <summary>
		/// Registers each bindable property with its value type and default. EnchantNeedType starts
		/// as "empty", the same value RefreshEnchantInfo writes when no bag item matches.
		/// </summary>
		static EnchantPanel()
		{
			EnchantPanel.SelectEnchantBag = BindableProperty.Register("SelectEnchantBag", typeof(object), typeof(EnchantPanel), new PropertyMetadata(null));
			EnchantPanel.EnchantAttribute = BindableProperty.Register("EnchantAttribute", typeof(ObservableList<StatLabel>), typeof(EnchantPanel), new PropertyMetadata(null));
			EnchantPanel.EnchantedAttribute = BindableProperty.Register("EnchantedAttribute", typeof(ObservableList<StatLabel>), typeof(EnchantPanel), new PropertyMetadata(null));
			EnchantPanel.EnchantBagItems = BindableProperty.Register("EnchantBagItems", typeof(ObservableList<ArmorCraftViewModel>), typeof(EnchantPanel), new PropertyMetadata(null));
			EnchantPanel.EnchantArmorTab = BindableProperty.Register("EnchantArmorTab", typeof(App2.GuiCore.Visibility), typeof(EnchantPanel), new PropertyMetadata(App2.GuiCore.Visibility.Hidden, null));
			EnchantPanel.EnchantAttrPre = BindableProperty.Register("EnchantAttrPre", typeof(string), typeof(EnchantPanel), new PropertyMetadata(null));
			EnchantPanel.EnchantedAttrPre = BindableProperty.Register("EnchantedAttrPre", typeof(string), typeof(EnchantPanel), new PropertyMetadata(null));
			EnchantPanel.HasEnchant = BindableProperty.Register("HasEnchant", typeof(App2.GuiCore.Visibility), typeof(EnchantPanel), new PropertyMetadata(App2.GuiCore.Visibility.Visible, null));
			EnchantPanel.HasNoEnchant = BindableProperty.Register("HasNoEnchant", typeof(App2.GuiCore.Visibility), typeof(EnchantPanel), new PropertyMetadata(App2.GuiCore.Visibility.Visible, null));
			EnchantPanel.HasNoEnchantItem = BindableProperty.Register("HasNoEnchantItem", typeof(App2.GuiCore.Visibility), typeof(EnchantPanel), new PropertyMetadata(App2.GuiCore.Visibility.Hidden, null));
			EnchantPanel.HasEnchantItem = BindableProperty.Register("HasEnchantItem", typeof(App2.GuiCore.Visibility), typeof(EnchantPanel), new PropertyMetadata(App2.GuiCore.Visibility.Visible, null));
			EnchantPanel.EnchantSplit = BindableProperty.Register("EnchantSplit", typeof(string), typeof(EnchantPanel), new PropertyMetadata("", null));
			EnchantPanel.EnchantNeed = BindableProperty.Register("EnchantNeed", typeof(string), typeof(EnchantPanel), new PropertyMetadata("", null));
			EnchantPanel.EnchantNeedType = BindableProperty.Register("EnchantNeedType", typeof(string), typeof(EnchantPanel), new PropertyMetadata("empty", null));
			EnchantPanel.HasNoArmor = BindableProperty.Register("HasNoArmor", typeof(App2.GuiCore.Visibility), typeof(EnchantPanel), new PropertyMetadata(App2.GuiCore.Visibility.Visible, null));
			EnchantPanel.HasArmor = BindableProperty.Register("HasArmor", typeof(App2.GuiCore.Visibility), typeof(EnchantPanel), new PropertyMetadata(App2.GuiCore.Visibility.Visible, null));
			EnchantPanel.Armor1RadioBtn = BindableProperty.Register("Armor1RadioBtn", typeof(ArmorCraftViewModel), typeof(EnchantPanel), new PropertyMetadata(null));
			EnchantPanel.Armor2RadioBtn = BindableProperty.Register("Armor2RadioBtn", typeof(ArmorCraftViewModel), typeof(EnchantPanel), new PropertyMetadata(null));
			EnchantPanel.Armor7RadioBtn = BindableProperty.Register("Armor7RadioBtn", typeof(ArmorCraftViewModel), typeof(EnchantPanel), new PropertyMetadata(null));
			EnchantPanel.Armor3RadioBtn = BindableProperty.Register("Armor3RadioBtn", typeof(ArmorCraftViewModel), typeof(EnchantPanel), new PropertyMetadata(null));
			EnchantPanel.Armor8RadioBtn = BindableProperty.Register("Armor8RadioBtn", typeof(ArmorCraftViewModel), typeof(EnchantPanel), new PropertyMetadata(null));
			EnchantPanel.Armor4RadioBtn = BindableProperty.Register("Armor4RadioBtn", typeof(ArmorCraftViewModel), typeof(EnchantPanel), new PropertyMetadata(null));
			EnchantPanel.Armor6RadioBtn = BindableProperty.Register("Armor6RadioBtn", typeof(ArmorCraftViewModel), typeof(EnchantPanel), new PropertyMetadata(null));
			EnchantPanel.Armor5RadioBtn = BindableProperty.Register("Armor5RadioBtn", typeof(ArmorCraftViewModel), typeof(EnchantPanel), new PropertyMetadata(null));
			EnchantPanel.Armor9RadioBtn = BindableProperty.Register("Armor9RadioBtn", typeof(ArmorCraftViewModel), typeof(EnchantPanel), new PropertyMetadata(null));
			EnchantPanel.CurIcon = BindableProperty.Register("CurIcon", typeof(string), typeof(EnchantPanel), new PropertyMetadata("", null));
			EnchantPanel.HaveCurIcon = BindableProperty.Register("HaveCurIcon", typeof(App2.GuiCore.Visibility), typeof(EnchantPanel), new PropertyMetadata(App2.GuiCore.Visibility.Visible, null));
			EnchantPanel.CurQuality = BindableProperty.Register("CurQuality", typeof(int), typeof(EnchantPanel), new PropertyMetadata(0, null));
			EnchantPanel.WeaponLimit = BindableProperty.Register("WeaponLimit", typeof(string), typeof(EnchantPanel), new PropertyMetadata("", null));
			EnchantPanel.WeaponName = BindableProperty.Register("WeaponName", typeof(string), typeof(EnchantPanel), new PropertyMetadata("", null));
			EnchantPanel.JobLimit = BindableProperty.Register("JobLimit", typeof(string), typeof(EnchantPanel), new PropertyMetadata("", null));
			EnchantPanel.LevelLimit = BindableProperty.Register("LevelLimit", typeof(string), typeof(EnchantPanel), new PropertyMetadata("", null));
			EnchantPanel.MergeEquip = BindableProperty.Register("MergeEquip", typeof(App2.GuiCore.Visibility), typeof(EnchantPanel), new PropertyMetadata(App2.GuiCore.Visibility.Hidden, null));
			EnchantPanel.CharacterItems = BindableProperty.Register("CharacterItems", typeof(ObservableList<CharacterViewModel>), typeof(EnchantPanel), new PropertyMetadata(null));
			EnchantPanel.SelectCharacter = BindableProperty.Register("SelectCharacter", typeof(object), typeof(EnchantPanel), new PropertyMetadata(null));
			EnchantPanel.ArmorBagItems = BindableProperty.Register("ArmorBagItems", typeof(ObservableList<ArmorCraftViewModel>), typeof(EnchantPanel), new PropertyMetadata(null));
		}

		public static void Dummy()
		{
		}

		public EnchantPanel(ArmorEnchantTab tab)
			: base()
		{
			this.characterItems = new ObservableList<CharacterViewModel>();
			this.enchantAttributes = new ObservableList<StatLabel>();
			this.enchantedAttributes = new ObservableList<StatLabel>();
			this.bagItems = new ObservableList<ArmorCraftViewModel>();
			this.armorBagItems = new ObservableList<ArmorCraftViewModel>();
			this.sortedItems = new List<ArmorCraftViewModel>();
			this.armorTab = tab;
			// Both subscriptions stay live until Dispose unsubscribes them.
			this.enchantChangeSubscription = EventBus.Subscribe("equip:enchantChange");
			this.enchantChangeSubscription.Handler = (ArmyEvent e) =>
			{
				if (!this.pendingRefresh)
				{
					return;
				}
				GameGlobals.GetInstance().TaskManager.StartCoroutine(this.PlayPromoteEffect(), 0u);
				this.pendingRefresh = false;
			};
			this.resourceChangeSubscription = EventBus.Subscribe(MessageKeys.ResourceChange);
			this.resourceChangeSubscription.Handler = (ArmyEvent e) =>
			{
				// Passing false keeps the currently selected slot when resources change, instead
				// of jumping back to the first entry.
				this.Refresh(false);
			};
			// The lists are bound before any loading, so the first fill already reaches the UI.
			base.SetValue(EnchantPanel.EnchantAttribute, this.enchantAttributes);
			base.SetValue(EnchantPanel.EnchantedAttribute, this.enchantedAttributes);
			base.SetValue(EnchantPanel.CharacterItems, this.characterItems);
			base.SetValue(EnchantPanel.ArmorBagItems, this.armorBagItems);
			base.SetValue(EnchantPanel.EnchantBagItems, this.bagItems);
			// This placeholder makes selectedCharacter non-null before LoadCharacters runs.
			// LoadCharacters then clears the list, adds its own first entry and selects it;
			// SelectFirstCharacter may switch to the requested character, and the closing
			// Refresh(true) loads bag and slots for whichever one is selected.
			TradeOffer offer = new TradeOffer(0);
			CharacterViewModel character = new CharacterViewModel(offer);
			this.characterItems.Add(character);
			this.selectedCharacter = character;
			this.LoadCharacters();
			this.SelectFirstCharacter();
			this.Refresh(true);
		}

		/// <summary>
		/// Plays the promote effect on the enchant icon over about two seconds. The first effect
		/// stays until one second has passed and is destroyed, then the finishing effect runs for
		/// the remaining second. Time.deltaTime is subtracted each frame, so at 60 frames per
		/// second each phase lasts about 60 frames.
		/// </summary>
		private IEnumerator PlayPromoteEffect()
		{
			GuiElement icon = this.armorTab.EnchantIcon;
			float remaining = 2f;
			GameObject effect = WidgetFactory.CreateEffect("Comm/UI_Promote01", icon, new Vector2(35f, 35f));
			while (remaining > 1f)
			{
				remaining -= Time.deltaTime;
				yield return null;
			}
			UnityEngine.Object.Destroy(effect);
			GameObject finishEffect = WidgetFactory.CreateEffect("Comm/UI_Promote01_1", icon, new Vector2(35f, 35f));
			while (remaining > 0f)
			{
				remaining -= Time.deltaTime;
				yield return null;
			}
			UnityEngine.Object.Destroy(finishEffect);
		}

		private void SelectFirstCharacter()
		{
			// The parameter must hold a boxed int, because unboxing null or another type throws.
			// If no character has that itemId, the selection made by LoadCharacters stays.
			object obj = GameGlobals.GetInstance().GetUiManager().GetParameter("Enchant:FirstID");
			int k = (int)obj;
			foreach (CharacterViewModel current in this.characterItems)
			{
				if (k == current.characterData.itemId)
				{
					base.SetValue(EnchantPanel.SelectCharacter, current);
					break;
				}
			}
		}

		/// <summary>
		/// Rebuilds the character list. The first entry is built from TradeOffer(0) and marked
		/// primary. Partners follow, grouped as primary, secondary and the rest, each group in
		/// GetPartners order.
		/// </summary>
		private void LoadCharacters()
		{
			List<PlayerProfile2> list = new List<PlayerProfile2>();
			List<PlayerProfile2> list2 = new List<PlayerProfile2>();
			List<PlayerProfile2> list3 = new List<PlayerProfile2>();
			List<PlayerProfile2>.Enumerator enumerator = GameGlobals.GetInstance().GetLocalPlayerState().GetPartners().GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					PlayerProfile2 kvp = enumerator.Current;
					// A partner's position comes from the Tasks entry whose GetHealth() equals its
					// partnerId. A partner with no such entry, or with a GetStamina() that matches
					// neither constant, lands in the third group.
					Vitals2 vitals = GameGlobals.GetInstance().GetLocalPlayerState().Tasks.Find((Vitals2 fm) => fm.GetHealth() == kvp.partnerId);
					if (vitals != null && vitals.GetStamina() == GameConstants.GameConstants2.PrimaryPosType)
					{
						list.Add(kvp);
					}
					else if (vitals != null && vitals.GetStamina() == GameConstants.GameConstants2.SecondaryPosType)
					{
						list2.Add(kvp);
					}
					else
					{
						list3.Add(kvp);
					}
				}
			}
			finally
			{
				enumerator.Dispose();
			}
			this.characterItems.Clear();
			CharacterViewModel character = new CharacterViewModel(new TradeOffer(0));
			character.UpdateStateIcon(GameConstants.GameConstants2.PrimaryPosType);
			this.characterItems.Add(character);
			// The second TradeOffer argument counts up from 2 across all three groups; two primary
			// partners and one other get 2, 3 and 4.
			int num = 2;
			foreach (PlayerProfile2 current in list)
			{
				CharacterViewModel character2 = new CharacterViewModel(new TradeOffer(current.partnerId, num++));
				character2.UpdateStateIcon(GameConstants.GameConstants2.PrimaryPosType);
				this.characterItems.Add(character2);
			}
			foreach (PlayerProfile2 current2 in list2)
			{
				CharacterViewModel character3 = new CharacterViewModel(new TradeOffer(current2.partnerId, num++));
				character3.UpdateStateIcon(GameConstants.GameConstants2.SecondaryPosType);
				this.characterItems.Add(character3);
			}
			foreach (PlayerProfile2 current3 in list3)
			{
				CharacterViewModel character4 = new CharacterViewModel(new TradeOffer(current3.partnerId, num++));
				character4.UpdateStateIcon(GameConstants.GameConstants2.DefaultPosType);
				this.characterItems.Add(character4);
			}
			// On a reload the list holds new objects, so the selection moves to the rebuilt entry
			// with the same itemId. With no break the last match wins, and if none matches,
			// SelectCharacter keeps the old object. Only a first load falls through to select the
			// first entry.
			if (base.GetValue(EnchantPanel.SelectCharacter) != null)
			{
				foreach (CharacterViewModel current4 in this.characterItems)
				{
					if (current4.characterData.itemId == this.selectedCharacter.characterData.itemId)
					{
						base.SetValue(EnchantPanel.SelectCharacter, current4);
					}
				}
				return;
			}
			base.SetValue(EnchantPanel.SelectCharacter, this.characterItems[0]);
		}

		/// <summary>
		/// Reloads the bag, then the armor slots, then the detail of the selected armor; a forces
		/// the slot selection back to the first entry. The bag goes first because it resets
		/// hoveredItem, so the enchant preview redrawn by the slot load starts empty.
		/// </summary>
		private void Refresh(bool a)
		{
			this.LoadEnchantBag(GameDefinitions.GameConstants2.ItemType.IT_Enchant, ref this.bagItems, EnchantPanel.SelectEnchantBag, true);
			this.LoadArmorSlots(a);
			if (this.selectedArmor != null)
			{
				this.RefreshSelectedArmorInfo();
			}
		}

		/// <summary>
		/// Fills b with view models for every bag item whose kind equals a, then pads it with
		/// unselectable placeholders up to 24 entries: 5 matches add placeholders 5 to 23, and 24
		/// or more add none. Enchant items also get their bag slot as selected index, which
		/// RefreshEnchantInfo compares with an enchant container's GetSlotCount().
		/// </summary>
		public void LoadEnchantBag(GameDefinitions.GameConstants2.ItemType a, ref ObservableList<ArmorCraftViewModel> b, BindableProperty c, bool d)
		{
			b.Clear();
			int num = 0;
			if (GameGlobals.GetInstance().GetLocalPlayerState().BagItems != null)
			{
				foreach (KeyValuePair<int, ItemSlot2> current in GameGlobals.GetInstance().GetLocalPlayerState().BagItems)
				{
					ItemSlot2 value = current.Value;
					if (value.itemRef.Value.GetKind() == a)
					{
						ArmorCraftViewModel item = new ArmorCraftViewModel(value.itemId, value.spare);
						if (a == GameDefinitions.GameConstants2.ItemType.IT_Enchant)
						{
							item.SetSelectedIndex(value.slot);
						}
						item.ShowIcon();
						b.Add(item);
						num++;
					}
				}
			}
			// Only an empty enchant bag switches to the no-item view here; other kinds leave this
			// visibility as it was.
			if (num == 0 && a == GameDefinitions.GameConstants2.ItemType.IT_Enchant)
			{
				base.SetValue(EnchantPanel.HasNoEnchantItem, App2.GuiCore.Visibility.Visible);
				base.SetValue(EnchantPanel.HasNoEnchant, App2.GuiCore.Visibility.Hidden);
			}
			for (int i = num; i < 24; i++)
			{
				// Placeholders are built with (i, i), hidden, and marked as not selectable so the
				// bag grid keeps a fixed size.
				ArmorCraftViewModel emptyItem = new ArmorCraftViewModel(i, i);
				emptyItem.HideIcon();
				b.Add(emptyItem);
				ItemsControl.SetCanSelect(emptyItem, false);
			}
			this.hoveredItem = null;
			if (b == null || b.Count == 0)
			{
				this.hoveredItem = null;
			}
			// This reflects the selection from the previous load; LoadArmorSlots sets both
			// properties again after it reselects.
			if (this.selectedArmor != null && this.selectedArmor.itemId == -1)
			{
				base.SetValue(EnchantPanel.HasArmor, App2.GuiCore.Visibility.Hidden);
				base.SetValue(EnchantPanel.HasNoArmor, App2.GuiCore.Visibility.Visible);
			}
			else
			{
				base.SetValue(EnchantPanel.HasArmor, App2.GuiCore.Visibility.Visible);
				base.SetValue(EnchantPanel.HasNoArmor, App2.GuiCore.Visibility.Hidden);
			}
			// When the ArmorEnchant parameter is set, entries with itemId 149013 move to the front
			// and every other entry, placeholders included, keeps its order: [A, X, B] with X of
			// that id becomes [X, A, B]. The copy is needed because b is cleared before it is
			// refilled.
			if (GameGlobals.GetInstance().GetUiManager().GetParameter("ArmorEnchant") != null)
			{
				ObservableList<ArmorCraftViewModel> eventArgList = new ObservableList<ArmorCraftViewModel>();
				foreach (ArmorCraftViewModel current in b)
				{
					eventArgList.Add(current);
				}
				b.Clear();
				using (System.Collections.Generic.IEnumerator<ArmorCraftViewModel> enumerator2 = eventArgList.GetEnumerator())
				{
					while (enumerator2.MoveNext())
					{
						ArmorCraftViewModel item3 = enumerator2.Current;
						if (item3.itemId == 149013)
						{
							b.Add(item3);
						}
					}
				}
				using (System.Collections.Generic.IEnumerator<ArmorCraftViewModel> enumerator3 = eventArgList.GetEnumerator())
				{
					while (enumerator3.MoveNext())
					{
						ArmorCraftViewModel item4 = enumerator3.Current;
						if (item4.itemId != 149013)
						{
							b.Add(item4);
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds the nine slot entries for the selected character and reselects one. The loadout
		/// used is the RoleList entry whose GetVersion() equals the character's itemId. If none
		/// matches, num ends at Count, no pieces are read and all nine slots come out empty.
		/// </summary>
		private void LoadArmorSlots(bool a)
		{
			this.sortedItems.Clear();
			int num = 0;
			foreach (Loadout2 current in GameGlobals.GetInstance().GetLocalPlayerState().RoleList)
			{
				if (current.GetVersion() == this.selectedCharacter.characterData.itemId)
				{
					break;
				}
				num++;
			}
			// Slot numbers 1 to 9. A filled slot is overwritten with -1, and the rest become
			// placeholders after sorting. A loadout entry's slot must lie in 1 to 9, or the index
			// throws.
			int[] array = new int[]
			{
				1,
				2,
				3,
				4,
				5,
				6,
				7,
				8,
				9
			};
			if (GameGlobals.GetInstance().GetLocalPlayerState().RoleList.Count > num)
			{
				foreach (LoadoutEntry current2 in GameGlobals.GetInstance().GetLocalPlayerState().RoleList[num].GetEntries())
				{
					foreach (EquipSlot2 current3 in GameGlobals.GetInstance().GetLocalPlayerState().EquipmentList)
					{
						// Each equipped piece keeps its equipIndex as selected level, which is
						// used to find it again after a reload, and its GetFlag() as selected
						// index, which is matched against enchant containers.
						if (current3.equipIndex == current2.equipIndex)
						{
							ArmorCraftViewModel item = new ArmorCraftViewModel(current3.itemId, current2.slot);
							item.SetSelectedLevel(current3.equipIndex);
							item.SetSelectedIndex(current3.GetFlag());
							item.ShowIcon();
							item.RefreshMergeState(false);
							item.RefreshCreateState(false);
							array[current2.slot - 1] = -1;
							this.sortedItems.Add(item);
						}
					}
				}
			}
			// Orders pieces by requiredLevel, which AssignArmorRadioButtons reads as the slot
			// number; ties fall back to hash codes. Placeholders are added after the sort, so with
			// slots 2 and 5 filled the list is slot 2, slot 5, then empty 1, 3, 4, 6, 7, 8 and 9.
			this.sortedItems.Sort(new Comparison<ArmorCraftViewModel>((ArmorCraftViewModel left, ArmorCraftViewModel right) =>
			{
				if (left.requiredLevel > right.requiredLevel)
				{
					return 1;
				}
				if (left.requiredLevel < right.requiredLevel)
				{
					return -1;
				}
				return left.GetHashCode() - right.GetHashCode();
			}));
			for (int i = 0; i < array.Length; i++)
			{
				if (array[i] != -1)
				{
					ArmorCraftViewModel emptyItem = new ArmorCraftViewModel(-1, array[i]);
					emptyItem.SetSelectedLevel(-1);
					emptyItem.SetSelectedIndex(-1);
					emptyItem.HideIcon();
					this.sortedItems.Add(emptyItem);
				}
			}
			this.AssignArmorRadioButtons();
			if (this.sortedItems != null && this.sortedItems.Count > 0)
			{
				int index = 0;
				// A forced refresh, or no earlier selection, takes the first entry: the lowest
				// filled slot, or empty slot 1 when nothing is equipped.
				if (this.selectedArmor == null || a)
				{
					this.selectedArmor = this.sortedItems[index];
				}
				else
				{
					// Keeps the selection on the same slot and equip index; Find returns null if
					// that pair is gone (the piece taken off, or one put on an empty slot), and the
					// first slot is selected then, as on a forced refresh.
					this.selectedArmor = this.sortedItems.Find((ArmorCraftViewModel candidate) => candidate.requiredLevel == this.selectedArmor.requiredLevel && candidate.GetSelectedLevel() == this.selectedArmor.GetSelectedLevel()) ?? this.sortedItems[index];
				}
				// UpdateSelection acts only on a filled piece; an empty selection is handled just
				// below.
				this.selectedSlotIndex = this.selectedArmor.requiredLevel;
				this.UpdateSelection();
			}
			// Every slot gets an entry, so the list is not empty and selectedArmor is set by this
			// point.
			if (this.selectedArmor.itemId == -1)
			{
				this.sortedItems[0].SetChecked(App2.GuiCore.Visibility.Hidden);
				base.SetValue(EnchantPanel.HasArmor, App2.GuiCore.Visibility.Hidden);
				base.SetValue(EnchantPanel.HasNoArmor, App2.GuiCore.Visibility.Visible);
			}
			else
			{
				base.SetValue(EnchantPanel.HasArmor, App2.GuiCore.Visibility.Visible);
				base.SetValue(EnchantPanel.HasNoArmor, App2.GuiCore.Visibility.Hidden);
			}
		}

		/// <summary>
		/// Binds each entry to the radio button property for its slot number. Values outside 1 to 9
		/// are skipped, and if two entries share a slot the later one wins.
		/// </summary>
		private void AssignArmorRadioButtons()
		{
			if (this.sortedItems != null && this.sortedItems.Count > 0)
			{
				foreach (ArmorCraftViewModel current in this.sortedItems)
				{
					switch (current.requiredLevel)
					{
					case 1:
						base.SetValue(EnchantPanel.Armor1RadioBtn, current);
						break;
					case 2:
						base.SetValue(EnchantPanel.Armor2RadioBtn, current);
						break;
					case 3:
						base.SetValue(EnchantPanel.Armor3RadioBtn, current);
						break;
					case 4:
						base.SetValue(EnchantPanel.Armor4RadioBtn, current);
						break;
					case 5:
						base.SetValue(EnchantPanel.Armor5RadioBtn, current);
						break;
					case 6:
						base.SetValue(EnchantPanel.Armor6RadioBtn, current);
						break;
					case 7:
						base.SetValue(EnchantPanel.Armor7RadioBtn, current);
						break;
					case 8:
						base.SetValue(EnchantPanel.Armor8RadioBtn, current);
						break;
					case 9:
						base.SetValue(EnchantPanel.Armor9RadioBtn, current);
						break;
					}
				}
			}
		}

		/// <summary>
		/// For a filled selection, refreshes its detail and checks only the entries on the same
		/// slot. An empty selection leaves the check marks and the detail as they were.
		/// </summary>
		private void UpdateSelection()
		{
			if (this.selectedArmor != null && this.selectedArmor.itemId != -1)
			{
				this.RefreshSelectedArmorInfo();
				foreach (ArmorCraftViewModel current in this.sortedItems)
				{
					if (current.requiredLevel != this.selectedArmor.requiredLevel)
					{
						current.SetChecked(App2.GuiCore.Visibility.Hidden);
					}
					else
					{
						current.SetChecked(App2.GuiCore.Visibility.Visible);
					}
				}
			}
		}

		/// <summary>
		/// Fills the detail of the selected piece in two lookups: the item record by itemId, then
		/// the equipment template keyed by the record's GetStat13(). With no record, only the
		/// enchant info is redrawn; with no template, the text fields keep their old values.
		/// RefreshEnchantInfo runs in every case.
		/// </summary>
		public void RefreshSelectedArmorInfo()
		{
			ItemRef<ItemRecord> item = GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(this.selectedArmor.itemId);
			if (item != null)
			{
				int key = item.Value.GetStat13();
				ItemRef<EquipmentTemplate> template = GameGlobals.GetInstance().GetDataManager().GetEquipTemplateTable().GetItem(key);
				if (template != null)
				{
					string text = GameGlobals.GetInstance().GetHudManager().GetWeaponText(template.Value.GetWeaponType(), (int)template.Value.GetEquipSlot());
					base.SetValue(EnchantPanel.CurIcon, GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(this.selectedArmor.itemId).Value.icon);
					base.SetValue(EnchantPanel.HaveCurIcon, App2.GuiCore.Visibility.Visible);
					// An empty icon name hides the icon and stores the literal "null". CurQuality
					// is updated only when an icon exists, so otherwise it keeps its last value.
					if (GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(this.selectedArmor.itemId).Value.icon == "")
					{
						base.SetValue(EnchantPanel.CurIcon, "null");
						base.SetValue(EnchantPanel.HaveCurIcon, App2.GuiCore.Visibility.Hidden);
					}
					else
					{
						base.SetValue(EnchantPanel.CurQuality, GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(this.selectedArmor.itemId).Value.GetStat12());
					}
					base.SetValue(EnchantPanel.WeaponLimit, text);
					// The name is prefixed with the color ColorPalette.GetLevelColor gives for the
					// record's GetStat12(), the same value shown as quality.
					base.SetValue(EnchantPanel.WeaponName, ColorPalette.GetLevelColor(GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(this.selectedArmor.itemId).Value.GetStat12()) + template.Value.Name);
					// Job 999 puts a fixed literal in the job placeholder instead of a name from
					// the job table.
					if (template.Value.Job != 999)
					{
						base.SetValue(EnchantPanel.JobLimit, LocaleHelper.FormatPlaceholders(GameGlobals.GetInstance().GetDataManager().GetTextTable().GetText("zhuangbei-shihezhiye"), new string[]
						{
							"job",
							GameGlobals.GetInstance().GetDataManager().GetJobTable().GetItem(template.Value.Job).Value.GetName()
						}));
					}
					else
					{
						base.SetValue(EnchantPanel.JobLimit, LocaleHelper.FormatPlaceholders(GameGlobals.GetInstance().GetDataManager().GetTextTable().GetText("zhuangbei-shihezhiye"), new string[]
						{
							"job",
							"全职业"
						}));
					}
					base.SetValue(EnchantPanel.LevelLimit, LocaleHelper.FormatPlaceholders(GameGlobals.GetInstance().GetDataManager().GetTextTable().GetText("zhuangbei-xuyaodengji"), new string[]
					{
						"level",
						template.Value.level.ToString()
					}));
				}
				// MergeEquip is hidden first and shown again only for a merge piece.
				base.SetValue(EnchantPanel.MergeEquip, App2.GuiCore.Visibility.Hidden);
				if (item.Value.GetStat14() != 0)
				{
					base.SetValue(EnchantPanel.MergeEquip, App2.GuiCore.Visibility.Visible);
				}
			}
			this.RefreshEnchantInfo();
		}

		/// <summary>
		/// Redraws the before and after enchant views. Both sides match enchant containers on
		/// GetSlotCount(): against the selected armor's selected index for the before side, and
		/// against the hovered bag item's selected index for the after side. With an empty
		/// EnchantList both lists stay cleared, and the after-side texts keep their previous
		/// values.
		/// </summary>
		private void RefreshEnchantInfo()
		{
			this.enchantAttributes.Clear();
			this.enchantedAttributes.Clear();
			base.SetValue(EnchantPanel.EnchantAttrPre, GameGlobals.GetInstance().GetCurrentUserData().GetText("zhuangbei-fumoqian"));
			base.SetValue(EnchantPanel.HasNoEnchant, App2.GuiCore.Visibility.Visible);
			base.SetValue(EnchantPanel.HasEnchant, App2.GuiCore.Visibility.Hidden);
			if (GameGlobals.GetInstance().GetLocalPlayerState().EnchantList.Count > 0)
			{
				foreach (ItemContainer current in GameGlobals.GetInstance().GetLocalPlayerState().EnchantList)
				{
					// There is no break, so if several containers match, the last one fills the
					// before side.
					if (current.GetSlotCount() == this.selectedArmor.GetSelectedIndex())
					{
						this.FillAttributes(current, "zhuangbei-fumoqian", EnchantPanel.EnchantAttrPre, ref this.enchantAttributes);
						base.SetValue(EnchantPanel.HasNoEnchant, App2.GuiCore.Visibility.Hidden);
						base.SetValue(EnchantPanel.HasEnchant, App2.GuiCore.Visibility.Visible);
					}
				}
				// Records whether a container matched the hovered bag item; the first match is
				// used.
				bool flag = false;
				using (List<ItemContainer>.Enumerator enumerator2 = GameGlobals.GetInstance().GetLocalPlayerState().EnchantList.GetEnumerator())
				{
					while (enumerator2.MoveNext())
					{
						ItemContainer current2 = enumerator2.Current;
						if (this.hoveredItem != null && current2.GetSlotCount() == this.hoveredItem.GetSelectedIndex())
						{
							ItemRef<ItemRecord> item = GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(140008);
							string text = "";
							if (item != null)
							{
								text = item.Value.name;
							}
							ItemRef<EquipmentItem> item2 = GameGlobals.GetInstance().GetDataManager().GetEquipItemTable().GetItem(this.hoveredItem.itemId);
							string text2 = "";
							string text3 = "";
							if (item2 != null)
							{
								// GetStat2() goes into the split text and GetStat1() into the cost
								// text; both stay empty when the hovered item has no equip-table
								// record.
								int num = item2.Value.GetStat2();
								text2 = num.ToString();
								int num2 = item2.Value.GetStat1();
								text3 = num2.ToString();
							}
							this.FillAttributes(current2, "zhuangbei-fumohou", EnchantPanel.EnchantedAttrPre, ref this.enchantedAttributes);
							base.SetValue(EnchantPanel.EnchantNeed, GameGlobals.GetInstance().GetCurrentUserData().GetText("tab-xiaohao") + ":" + text3);
							base.SetValue(EnchantPanel.EnchantNeedType, GameHelpers.GetWalletIconName(x.Game.WalletType.CRYSTAL));
							base.SetValue(EnchantPanel.EnchantSplit, LocaleHelper.FormatPlaceholders(GameGlobals.GetInstance().GetCurrentUserData().GetText("zhuangbei-fenjie"), new string[]
							{
								"name",
								text,
								"num",
								text2
							}));
							base.SetValue(EnchantPanel.HasEnchantItem, App2.GuiCore.Visibility.Visible);
							base.SetValue(EnchantPanel.HasNoEnchantItem, App2.GuiCore.Visibility.Hidden);
							flag = true;
							break;
						}
					}
				}
				// Without a hovered match, the after side is blanked and the no-item view is
				// shown.
				if (!flag)
				{
					base.SetValue(EnchantPanel.EnchantedAttrPre, "");
					base.SetValue(EnchantPanel.EnchantSplit, "");
					base.SetValue(EnchantPanel.EnchantNeed, "");
					base.SetValue(EnchantPanel.EnchantNeedType, "empty");
					base.SetValue(EnchantPanel.HasEnchantItem, App2.GuiCore.Visibility.Hidden);
					base.SetValue(EnchantPanel.HasNoEnchantItem, App2.GuiCore.Visibility.Visible);
				}
			}
		}

		/// <summary>
		/// Writes the header into property c: the text for key b, two spaces, the level color and
		/// the item name. It then adds one label per attribute of the container's bag. Each
		/// attribute type is cast to AttrType and its enum name is used as the text key; an int
		/// with no named member turns into its digits, such as "57", and that string is looked up
		/// instead. Values get a leading plus sign.
		/// </summary>
		private void FillAttributes(ItemContainer a, string b, BindableProperty c, ref ObservableList<StatLabel> d)
		{
			d.Clear();
			ItemRef<ItemRecord> item = GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(a.GetBag().itemId);
			base.SetValue(c, GameGlobals.GetInstance().GetCurrentUserData().GetText(b) + "  " + ColorPalette.GetLevelColor(item.Value.GetStat12()) + item.Value.name);
			foreach (StatAttribute current in a.GetBag().GetEntries())
			{
				string text = ((GameDefinitions.GameConstants2.AttrType)current.GetAttrType()).ToString();
				StatLabel label = new StatLabel(GameGlobals.GetInstance().GetDataManager().GetTextTable().GetText(text), "+" + current.value);
				d.Add(label);
			}
		}

		/// <summary>
		/// Handles the two selection properties. A new character is stored, published through the
		/// static EquipEnchantPanel.CharacterIdToFocus and fully refreshed with the slot selection
		/// reset; a null character is ignored.
		/// </summary>
		protected override void OnPropertyChanged(BindableProperty a, object b, object c)
		{
			base.OnPropertyChanged(a, b, c);
			if (a == EnchantPanel.SelectCharacter)
			{
				if (c != null)
				{
					CharacterViewModel character = c as CharacterViewModel;
					this.selectedCharacter = character;
					EquipEnchantPanel.CharacterIdToFocus = this.selectedCharacter.characterData.itemId;
					this.Refresh(true);
					return;
				}
			}
			else if (a == EnchantPanel.SelectEnchantBag)
			{
				// The action runs before the new bag item is read and is cleared after it returns.
				if (this.pendingAction != null)
				{
					this.pendingAction();
					this.pendingAction = null;
				}
				// A null bag selection keeps the previous hoveredItem and its preview.
				if (c != null)
				{
					ArmorCraftViewModel j = c as ArmorCraftViewModel;
					this.hoveredItem = j;
					this.RefreshEnchantInfo();
				}
			}
		}

		/// <summary>
		/// Unsubscribes both event handlers; until this runs they keep calling into this panel.
		/// </summary>
		public void Dispose()
		{
			if (this.enchantChangeSubscription != null)
			{
				this.enchantChangeSubscription.Unsubscribe();
			}
			if (this.resourceChangeSubscription != null)
			{
				this.resourceChangeSubscription.Unsubscribe();
			}
		}
	}
}
