/*
 * Drives one armor or weapon slot in a crafting panel: bindable visibility flags tell the view
 * whether the item can be created, merged or collected, and whether materials suffice.
 * RefreshCreateState and RefreshMergeState pick a merge record from the bag, store it in
 * mergeTargetId and call RefreshMaterialState to set EnoughMaterial, LackMaterial and
 * MaterialText. The private level helpers GetNextArmorLevel and GetNextSuitLevel also overwrite
 * mergeTargetId as a side effect, so the field holds whatever the last of these wrote. Item ids
 * 144258 through 144284 take a separate create path gated by player level. CanCreateOrMerge and
 * IsLackMaterial read the flags back, so they are only current after a refresh.
 */
using Game.Items3;
using ItemSlots;
using global::Dependency;

namespace ArmorCraft
{
	internal class ArmorCraftViewModel : ViewModelBase
	{
		/// <summary>
		/// Icon path for the item; ShowIcon fills it from the item record and HideIcon resets it to
		/// an empty string.
		/// </summary>
		public static global::App.Bindings2.BindableProperty ArmorIcon = global::App.Bindings2.BindableProperty.Register("ArmorIcon", typeof(string), typeof(ArmorCraftViewModel), new global::App.Bindings.Sources.PropertyMetadata("", null));
		/// <summary>
		/// Visible by default, unlike most flags here; ShowIcon and HideIcon toggle it and HasIcon
		/// reads it back.
		/// </summary>
		public static global::App.Bindings2.BindableProperty HaveIcon = global::App.Bindings2.BindableProperty.Register("HaveIcon", typeof(GuiCore.Visibility), typeof(ArmorCraftViewModel), new global::App.Bindings.Sources.PropertyMetadata(GuiCore.Visibility.Visible, null));
		public static global::App.Bindings2.BindableProperty HaveUnLockIcon = global::App.Bindings2.BindableProperty.Register("HaveUnLockIcon", typeof(GuiCore.Visibility), typeof(ArmorCraftViewModel), new global::App.Bindings.Sources.PropertyMetadata(GuiCore.Visibility.Visible, null));
		public static global::App.Bindings2.BindableProperty RadioBtnVisibility = global::App.Bindings2.BindableProperty.Register("RadioBtnVisibility", typeof(GuiCore.Visibility), typeof(ArmorCraftViewModel), new global::App.Bindings.Sources.PropertyMetadata(GuiCore.Visibility.Visible, null));
		public static global::App.Bindings2.BindableProperty UnLockIcon = global::App.Bindings2.BindableProperty.Register("UnLockIcon", typeof(GuiCore.Visibility), typeof(ArmorCraftViewModel), new global::App.Bindings.Sources.PropertyMetadata(GuiCore.Visibility.Hidden, null));
		public static global::App.Bindings2.BindableProperty ArmorText = global::App.Bindings2.BindableProperty.Register("ArmorText", typeof(string), typeof(ArmorCraftViewModel), new global::App.Bindings.Sources.PropertyMetadata("", null));
		/// <summary>
		/// Registered under the lower-case name isChecked and typed as a visibility, while
		/// IsNoChecked below is a bool registered as isNoChecked; bindings must use these
		/// registered names.
		/// </summary>
		public static global::App.Bindings2.BindableProperty IsChecked = global::App.Bindings2.BindableProperty.Register("isChecked", typeof(GuiCore.Visibility), typeof(ArmorCraftViewModel), new global::App.Bindings.Sources.PropertyMetadata(GuiCore.Visibility.Hidden, null));
		public static global::App.Bindings2.BindableProperty IsNoChecked = global::App.Bindings2.BindableProperty.Register("isNoChecked", typeof(bool), typeof(ArmorCraftViewModel), new global::App.Bindings.Sources.PropertyMetadata(false, null));
		/// <summary>
		/// Filled from the item record's GetStat12 by ShowIcon; defaults to 1.
		/// </summary>
		public static global::App.Bindings2.BindableProperty Quality = global::App.Bindings2.BindableProperty.Register("Quality", typeof(int), typeof(ArmorCraftViewModel), new global::App.Bindings.Sources.PropertyMetadata(1, null));
		public static global::App.Bindings2.BindableProperty CanUpgrade = global::App.Bindings2.BindableProperty.Register("CanUpgrade", typeof(GuiCore.Visibility), typeof(ArmorCraftViewModel), new global::App.Bindings.Sources.PropertyMetadata(GuiCore.Visibility.Hidden, null));
		public static global::App.Bindings2.BindableProperty CanCreate = global::App.Bindings2.BindableProperty.Register("CanCreate", typeof(GuiCore.Visibility), typeof(ArmorCraftViewModel), new global::App.Bindings.Sources.PropertyMetadata(GuiCore.Visibility.Hidden, null));
		/// <summary>
		/// RefreshMaterialState sets LackMaterial and EnoughMaterial as a pair; the create and
		/// collect paths hide both.
		/// </summary>
		public static global::App.Bindings2.BindableProperty LackMaterial = global::App.Bindings2.BindableProperty.Register("LackMaterial", typeof(GuiCore.Visibility), typeof(ArmorCraftViewModel), new global::App.Bindings.Sources.PropertyMetadata(GuiCore.Visibility.Hidden, null));
		public static global::App.Bindings2.BindableProperty EnoughMaterial = global::App.Bindings2.BindableProperty.Register("EnoughMaterial", typeof(GuiCore.Visibility), typeof(ArmorCraftViewModel), new global::App.Bindings.Sources.PropertyMetadata(GuiCore.Visibility.Hidden, null));
		public static global::App.Bindings2.BindableProperty CanCollectMerge = global::App.Bindings2.BindableProperty.Register("CanCollectMerge", typeof(GuiCore.Visibility), typeof(ArmorCraftViewModel), new global::App.Bindings.Sources.PropertyMetadata(GuiCore.Visibility.Hidden, null));
		public static global::App.Bindings2.BindableProperty MaterialText = global::App.Bindings2.BindableProperty.Register("MaterialText", typeof(string), typeof(ArmorCraftViewModel), new global::App.Bindings.Sources.PropertyMetadata("", null));
		/// <summary>
		/// Item record id this slot represents; every 144258 to 144284 range test in the class is
		/// applied to it.
		/// </summary>
		public int itemId;
		public int requiredLevel;
		public int addValue;
		/// <summary>
		/// Merge record id chosen by the last refresh or level helper that ran;
		/// RefreshMaterialState reads its requirements from this record.
		/// </summary>
		public int mergeTargetId;
		public int selectedLevel;
		private int selectedIndex;

		public int GetSelectedIndex()
		{
			return this.selectedIndex;
		}

		public void SetSelectedIndex(int value)
		{
			this.selectedIndex = value;
		}

		public int GetSelectedLevel()
		{
			return this.selectedLevel;
		}

		public void SetSelectedLevel(int value)
		{
			this.selectedLevel = value;
		}

		public ArmorCraftViewModel(int eArmorId, int eArmorPos)
		{
			this.itemId = eArmorId;
			this.requiredLevel = eArmorPos;
		}

		/// <summary>
		/// Decides whether the slot can be created or merged. CanCreate is hidden first so a failed
		/// check never leaves an earlier Visible value.
		/// </summary>
		public void RefreshCreateState(bool isDemo = false)
		{
			SetValue(ArmorCraftViewModel.CanCreate, GuiCore.Visibility.Hidden);
			// GetNextArmorLevel runs only for in-range ids because of the && short-circuit, and it
			// also sets mergeTargetId. An in-range id below that level matches neither branch, so
			// the method ends with only CanCreate hidden and the material flags as they were.
			if ((this.itemId >= 144258 && this.itemId <= 144284) && App.GameGlobals.GetMainPlayer().GetActorInfo().Level >= this.GetNextArmorLevel())
			{
				SetValue(ArmorCraftViewModel.CanCreate, GuiCore.Visibility.Visible);
				SetValue(ArmorCraftViewModel.EnoughMaterial, GuiCore.Visibility.Hidden);
				SetValue(ArmorCraftViewModel.LackMaterial, GuiCore.Visibility.Hidden);
				return;
			}
			if (this.itemId < 144258 || this.itemId > 144284)
			{
				// Out-of-range ids look in the bag for a merge-kind item whose result weapon
				// outranks this one.
				global::App.Tables.Lookup.LocalizedLookupTable config = App.GameGlobals.GetInstance().GetDataManager().Item();
				global::ItemWrappers.ItemRef<ItemRecord> item = config.GetItem(this.itemId);
				global::ItemWrappers.ItemRef<global::App.Equipment.Templates.EquipmentTemplate> armorItem = null;
				if (item != null)
				{
					armorItem = App.GameGlobals.GetInstance().GetDataManager().Equip().GetItem(item.Value.GetStat13());
				}
				// armorItem stays null when the item lookup fails; such an item offers no merge.
				if (armorItem == null)
				{
					return;
				}
				// The equipment template's GetStat2 is the value compared: a bag candidate must
				// have a strictly greater GetStat2.
				int iAttr = armorItem.Value.GetStat2();
				foreach (global::System.Collections.Generic.KeyValuePair<int, ItemSlot2> kv in App.GameGlobals.GetInstance().GetLocalPlayerState().BagItems)
				{
					var playerItemData = kv.Value;
					// Only merge-kind bag items count; each is resolved through its GetStat14 item
					// id to that item's equipment template.
					if (playerItemData.ItemData().GetKind() != global::GameDefinitions.GameConstants2.ItemType.IT_Merge)
					{
						continue;
					}
					global::ItemWrappers.ItemRef<ItemRecord> playerItem = App.GameGlobals.GetInstance().GetDataManager().Item().GetItem(playerItemData.ItemData().GetStat14());
					global::ItemWrappers.ItemRef<global::App.Equipment.Templates.EquipmentTemplate> playerArmorItem = null;
					if (playerItem != null)
					{
						playerArmorItem = App.GameGlobals.GetInstance().GetDataManager().Equip().GetItem(playerItem.Value.GetStat13());
					}
					// Only weapon-slot templates with the same weapon type as this item pass;
					// armor candidates never qualify here.
					if (playerArmorItem == null || armorItem == null || playerArmorItem.Value.GetEquipSlot() != global::GameDefinitions.GameConstants2.EquipSlot.Weapon || playerArmorItem.Value.GetWeaponType() != armorItem.Value.GetWeaponType())
					{
						continue;
					}
					// The material is the GetStat15 id of the bag item's own record, and that
					// record must be of material kind.
					int eMaterialId = config.GetItem(playerItemData.ItemData().id).Value.GetStat15();
					if (playerArmorItem.Value.GetStat2() > iAttr && config.GetItem(eMaterialId).Value.GetKind() == global::GameDefinitions.GameConstants2.ItemType.IT_Material)
					{
						// There is no break, so every qualifying bag item calls
						// RefreshMaterialState and the last one in enumeration order decides
						// mergeTargetId and the flags.
						this.mergeTargetId = playerItemData.ItemData().id;
						this.RefreshMaterialState(this.mergeTargetId, isDemo);
					}
				}
			}
		}

		public void CheckWeaponMerge()
		{
			SetValue(ArmorCraftViewModel.CanCreate, GuiCore.Visibility.Hidden);
			global::App.Tables.Lookup.LocalizedLookupTable config = App.GameGlobals.GetInstance().GetDataManager().Item();
			global::ItemWrappers.ItemRef<ItemRecord> item = config.GetItem(this.itemId);
			global::ItemWrappers.ItemRef<global::App.Equipment.Templates.EquipmentTemplate> armorItem = null;
			if (item != null)
			{
				armorItem = App.GameGlobals.GetInstance().GetDataManager().Equip().GetItem(item.Value.GetStat13());
			}
			foreach (global::System.Collections.Generic.KeyValuePair<int, ItemSlot2> kv in App.GameGlobals.GetInstance().GetLocalPlayerState().BagItems)
			{
				var playerItemData = kv.Value;
				if (playerItemData.ItemData().GetKind() != global::GameDefinitions.GameConstants2.ItemType.IT_Merge)
				{
					continue;
				}
				global::ItemWrappers.ItemRef<ItemRecord> playerItem = App.GameGlobals.GetInstance().GetDataManager().Item().GetItem(playerItemData.ItemData().GetStat14());
				global::ItemWrappers.ItemRef<global::App.Equipment.Templates.EquipmentTemplate> playerArmorItem = null;
				if (playerItem != null)
				{
					playerArmorItem = App.GameGlobals.GetInstance().GetDataManager().Equip().GetItem(playerItem.Value.GetStat13());
				}
				if (playerArmorItem != null && armorItem != null && playerArmorItem.Value.GetEquipSlot() == global::GameDefinitions.GameConstants2.EquipSlot.Weapon)
				{
					global::GameDefinitions.GameConstants2.WeaponType iAttr = playerArmorItem.Value.GetWeaponType();
					global::GameDefinitions.GameConstants2.WeaponType iAttr1 = armorItem.Value.GetWeaponType();
				}
			}
		}

		/// <summary>
		/// Works like RefreshCreateState, but matches merge records either by their target id or by
		/// a higher-level weapon of the same type, and falls back to offering CanCollectMerge.
		/// </summary>
		public void RefreshMergeState(bool isDemo = false)
		{
			SetValue(ArmorCraftViewModel.CanUpgrade, GuiCore.Visibility.Hidden);
			global::App.Tables.Lookup.LocalizedLookupTable config = App.GameGlobals.GetInstance().GetDataManager().Item();
			global::App.Tables.Suits.SuitTable equipConfig = App.GameGlobals.GetInstance().GetDataManager().Equip();
			// Same in-range create check as RefreshCreateState; GetNextArmorLevel also resets
			// mergeTargetId here.
			if ((this.itemId >= 144258 && this.itemId <= 144284) && App.GameGlobals.GetMainPlayer().GetActorInfo().Level >= this.GetNextArmorLevel())
			{
				SetValue(ArmorCraftViewModel.CanCreate, GuiCore.Visibility.Visible);
				SetValue(ArmorCraftViewModel.EnoughMaterial, GuiCore.Visibility.Hidden);
				SetValue(ArmorCraftViewModel.LackMaterial, GuiCore.Visibility.Hidden);
				return;
			}
			// Set once any merge candidate is found; it suppresses the CanCollectMerge fallback
			// after the loop.
			bool isCanNotComp = false;
			if (this.itemId < 144258 || this.itemId > 144284)
			{
				foreach (global::System.Collections.Generic.KeyValuePair<int, ItemSlot2> kv in App.GameGlobals.GetInstance().GetLocalPlayerState().BagItems)
				{
					var playerItemData = kv.Value;
					int id = playerItemData.ItemData().id;
					// The record is fetched before the kind test, so every bag item, merge-kind or
					// not, is looked up in the item table.
					ItemRecord playerItem = config.GetItem(id).Value;
					if (playerItemData.ItemData().GetKind() != global::GameDefinitions.GameConstants2.ItemType.IT_Merge)
					{
						continue;
					}
					// A merge record whose GetStat15 names this item is a direct match: it wins
					// outright and stops the scan.
					if (playerItemData.ItemData().GetStat15() == this.itemId)
					{
						this.mergeTargetId = playerItemData.ItemData().id;
						this.RefreshMaterialState(this.mergeTargetId, isDemo);
						isCanNotComp = true;
						break;
					}
					else
					{
						// Otherwise, when this item is a weapon, a merge record qualifies if its
						// result weapon has the same type, a level above this item's lv and no
						// higher than the player's level. Such a match does not break, so a later
						// direct match still replaces it.
						if (equipConfig.GetItem(config.GetItem(this.itemId).Value.GetStat13()) != null && equipConfig.GetItem(config.GetItem(this.itemId).Value.GetStat13()).Value.GetEquipSlot() == global::GameDefinitions.GameConstants2.EquipSlot.Weapon)
						{
							global::App.Equipment.Templates.EquipmentTemplate playerEquipItem = equipConfig.GetItem(config.GetItem(playerItem.GetStat14()).Value.GetStat13()).Value;
							if (playerEquipItem.GetEquipSlot() == global::GameDefinitions.GameConstants2.EquipSlot.Weapon && playerEquipItem.level > config.GetItem(this.itemId).Value.lv 
								&& playerEquipItem.level <= App.GameGlobals.GetMainPlayer().GetActorInfo().Level
								&& playerEquipItem.GetWeaponType() == equipConfig.GetItem(config.GetItem(this.itemId).Value.GetStat13()).Value.GetWeaponType())
							{
								this.mergeTargetId = playerItemData.ItemData().id;
								this.RefreshMaterialState(this.mergeTargetId, isDemo);
								isCanNotComp = true;
							}
						}
					}
				}
				// The fallback runs only when no candidate was found and the equipment template
				// exists; only then is GetNextSuitLevel called, which also sets mergeTargetId.
				if (!isCanNotComp && equipConfig.GetItem(config.GetItem(this.itemId).Value.GetStat13()) != null)
				{
					if (App.GameGlobals.GetMainPlayer().GetActorInfo().Level >= this.GetNextSuitLevel())
					{
						// Collect mode hides the create and material indicators so only
						// CanCollectMerge shows.
						SetValue(ArmorCraftViewModel.CanCollectMerge, GuiCore.Visibility.Visible);
						SetValue(ArmorCraftViewModel.CanCreate, GuiCore.Visibility.Hidden);
						SetValue(ArmorCraftViewModel.EnoughMaterial, GuiCore.Visibility.Hidden);
						SetValue(ArmorCraftViewModel.LackMaterial, GuiCore.Visibility.Hidden);
					}
				}
			}
		}

		/// <summary>
		/// Returns the level of the first body-suit template at the next suit index (this
		/// template's GetStat1 plus 1), or 999 when that index has none. For example, GetStat1 3
		/// reads GetBodySuits(4)[0].level. The level comes from body suits even for weapons; only
		/// the mergeTargetId choice differs by slot.
		/// </summary>
		private int GetNextSuitLevel()
		{
			int iLvNextEquip = 999;
			global::App.Tables.Lookup.LocalizedLookupTable config = App.GameGlobals.GetInstance().GetDataManager().Item();
			int iEquipId = config.GetItem(this.itemId).Value.GetStat13();
			global::App.Tables.Suits.SuitTable equipConfig = App.GameGlobals.GetInstance().GetDataManager().Equip();
			global::App.Equipment.Templates.EquipmentTemplate equipItem = equipConfig.GetItem(iEquipId).Value;
			int nIndex = equipItem.GetStat1();
			int bIndexNext = nIndex + 1;
			global::System.Collections.Generic.List<global::App.Equipment.Templates.EquipmentTemplate> listNextEquip = equipConfig.GetBodySuits(bIndexNext);
			if (listNextEquip.Count != 0)
			{
				iLvNextEquip = listNextEquip[0].level;
			}
			// Non-weapons take the FindByKeyTwo record for this item as the merge target.
			if (equipItem.GetEquipSlot() != global::GameDefinitions.GameConstants2.EquipSlot.Weapon)
			{
				this.mergeTargetId = config.FindByKeyTwo(this.itemId).id;
			}
			else
			{
				global::System.Collections.Generic.List<global::App.Equipment.Templates.EquipmentTemplate> playerWeaponList = equipConfig.GetWeaponSuits(bIndexNext);
				// Weapons pick, among next-index weapon suits, one with the same GetStat12 and
				// weapon type. Without a break the last such entry wins, and with none
				// mergeTargetId keeps its previous value.
				foreach (global::App.Equipment.Templates.EquipmentTemplate item in playerWeaponList)
				{
					ItemRecord itemNext = config.FindByKeyOne(item.Id);
					if (itemNext.GetStat12() == config.GetItem(this.itemId).Value.GetStat12() && equipItem.GetWeaponType() == item.GetWeaponType())
					{
						this.mergeTargetId = config.FindByKeyThree(itemNext.id).id;
					}
				}
			}
			return iLvNextEquip;
		}

		/// <summary>
		/// Returns the lv of the next item in 144258..144284 that has a higher lv and the same
		/// weapon type, or 999 if none. It also points mergeTargetId at this item's material
		/// record.
		/// </summary>
		private int GetNextArmorLevel()
		{
			global::App.Tables.Lookup.LocalizedLookupTable config = App.GameGlobals.GetInstance().GetDataManager().Item();
			int iEquipId = config.GetItem(this.itemId).Value.GetStat13();
			global::App.Tables.Suits.SuitTable equipConfig = App.GameGlobals.GetInstance().GetDataManager().Equip();
			global::App.Equipment.Templates.EquipmentTemplate equipItem = equipConfig.GetItem(iEquipId).Value;
			int iLvNextEquip = 999;
			int i = 0;
			// The last three ids restart the scan at 144258; any other id scans only the ids after
			// it up to 144284, without wrapping. For example, 144283 scans the whole range, while
			// 144270 scans 144271 to 144284.
			if (this.itemId >= 144282 && this.itemId <= 144284)
			{
				i = 144258;
			}				
			else
			{
				i = this.itemId + 1;
			}
			for (; i <= 144284; i++)
			{
				int armorEquipItemId = config.GetItem(i).Value.GetStat13();
				global::App.Equipment.Templates.EquipmentTemplate armorEquipItem = equipConfig.GetItem(armorEquipItemId).Value;
				if (config.GetItem(i).Value.lv > config.GetItem(this.itemId).Value.lv && armorEquipItem.GetWeaponType() == equipItem.GetWeaponType())
				{
					iLvNextEquip = config.GetItem(i).Value.lv;
					break;
				}
			}
			// This overwrites mergeTargetId every time a level is computed, including from the
			// condition in RefreshCreateState and RefreshMergeState.
			this.mergeTargetId = this.FindMaterialId(this.itemId);
			return iLvNextEquip;
		}

		/// <summary>
		/// Returns the first id in 145249..145272 whose record's GetStat15 equals armorId. With no
		/// match the lower bound 145249 is returned, the same value as a match on the first id.
		/// </summary>
		private int FindMaterialId(int armorId)
		{
			int MaterialIdMin = 145249;
			int id = 145249;
			global::App.Tables.Lookup.LocalizedLookupTable config = App.GameGlobals.GetInstance().GetDataManager().Item();
			for (; id <= 145272; id++)
			{
				if (armorId == config.GetItem(id).Value.GetStat15())
				{
					MaterialIdMin = id;
					break;
				}
			}
			return MaterialIdMin;
		}

		/// <summary>
		/// Sets EnoughMaterial, LackMaterial and MaterialText from the requirement in merge record
		/// eMergeId and the contents of the player's bag.
		/// </summary>
		private void RefreshMaterialState(int eMergeId, bool isDemo)
		{
			global::App.Tables.Lookup.LocalizedLookupTable config = App.GameGlobals.GetInstance().GetDataManager().Item();
			global::ItemWrappers.ItemRef<ItemRecord> mergeItem = config.GetItem(eMergeId);
			global::App.Tables.Suits.SuitTable equipConfig = App.GameGlobals.GetInstance().GetDataManager().Equip();
			int eItemId = mergeItem.Value.GetStat15();
			int eCount = mergeItem.Value.GetStat16();
			int iCount = 0;
			// If the primary requirement (GetStat15 item, GetStat16 count) is not a material and a
			// secondary GetStat17 id is set, the requirement switches to GetStat17 with count
			// GetStat18.
			if (config.GetItem(eItemId).Value.GetKind() != global::GameDefinitions.GameConstants2.ItemType.IT_Material && mergeItem.Value.GetStat17() != 0)
			{
				eItemId = mergeItem.Value.GetStat17();
				eCount = mergeItem.Value.GetStat18();
			}
			foreach (global::System.Collections.Generic.KeyValuePair<int, ItemSlot2> kv in App.GameGlobals.GetInstance().GetLocalPlayerState().BagItems)
			{
				// Only the first bag slot holding the item is counted; further slots with the same
				// id are not added.
				if (kv.Value.itemId == eItemId)
				{
					iCount = kv.Value.count;
					break;
				}
			}
			// In demo mode an equipment-kind requirement counts one more than the bag holds.
			if (isDemo && config.GetItem(eItemId).Value.GetKind() == global::GameDefinitions.GameConstants2.ItemType.IT_Equipment)
			{
				iCount++;
			}
			// When the merge record's lv is above the player's level, no flag is touched and the
			// earlier values remain.
			if (mergeItem.Value.lv <= App.GameGlobals.GetMainPlayer().GetActorInfo().Level)
			{
				if (iCount >= eCount)
				{
					SetValue(ArmorCraftViewModel.EnoughMaterial, GuiCore.Visibility.Visible);
					SetValue(ArmorCraftViewModel.LackMaterial, GuiCore.Visibility.Hidden);
				}
				else
				{
					SetValue(ArmorCraftViewModel.EnoughMaterial, GuiCore.Visibility.Hidden);
					SetValue(ArmorCraftViewModel.LackMaterial, GuiCore.Visibility.Visible);
					// Shows held over needed after the red color prefix; for example, 3 held of 5
					// needed gives 3/5.
					SetValue(ArmorCraftViewModel.MaterialText, global::App.Text2.ColorPalette.RedColor + iCount + "/" + eCount);
				}
			}
		}

		public bool IsLackMaterial()
		{
			if ((GuiCore.Visibility)GetValue(ArmorCraftViewModel.LackMaterial) == GuiCore.Visibility.Visible)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Writes the bonus as +N into ArmorText, so 5 gives +5. SetUnlockLevel writes the same
		/// property, so whichever runs later wins.
		/// </summary>
		public void SetAddValue(int iValue)
		{
			this.addValue = iValue;
			SetValue(ArmorCraftViewModel.ArmorText, "+" + this.addValue);
		}

		public void SetUnlockLevel(int eEquip)
		{
			// eEquip is cast to an equipment slot and looked up in the slot-enhance table; that
			// level fills the level placeholder of a localized string.
			int playerLevel = App.GameGlobals.GetInstance().GetDataManager().EquipSlotEnhance().GetBySlot((global::GameDefinitions.GameConstants2.EquipSlot)eEquip).Value.level;
			SetValue(ArmorCraftViewModel.ArmorText, global::Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData().Localize("zhuangbei-tutengjiesuo"), new string[] {
				"level",
				playerLevel.ToString()
			}));
		}

		/// <summary>
		/// Locked state: shows UnLockIcon and hides HaveUnLockIcon and the radio button.
		/// </summary>
		public void ShowUnlockState()
		{
			SetValue(ArmorCraftViewModel.UnLockIcon, GuiCore.Visibility.Visible);
			SetValue(ArmorCraftViewModel.HaveUnLockIcon, GuiCore.Visibility.Hidden);
			SetValue(ArmorCraftViewModel.RadioBtnVisibility, GuiCore.Visibility.Hidden);
		}

		/// <summary>
		/// Reads the icon and the GetStat12 quality from the item record, then shows both the icon
		/// and the radio button.
		/// </summary>
		public void ShowIcon()
		{
			SetValue(ArmorCraftViewModel.ArmorIcon, App.GameGlobals.GetInstance().GetDataManager().Item().GetItem(this.itemId).Value.icon);
			SetValue(ArmorCraftViewModel.Quality, App.GameGlobals.GetInstance().GetDataManager().Item().GetItem(this.itemId).Value.GetStat12());
			SetValue(ArmorCraftViewModel.HaveIcon, GuiCore.Visibility.Visible);
			SetValue(ArmorCraftViewModel.RadioBtnVisibility, GuiCore.Visibility.Visible);
		}

		public void SetChecked(GuiCore.Visibility iV)
		{
			SetValue(ArmorCraftViewModel.IsChecked, iV);
		}

		public void HideIcon()
		{
			SetValue(ArmorCraftViewModel.ArmorIcon, "");
			SetValue(ArmorCraftViewModel.HaveIcon, GuiCore.Visibility.Hidden);
			SetValue(ArmorCraftViewModel.RadioBtnVisibility, GuiCore.Visibility.Hidden);
		}

		public bool HasIcon
		{
			get
			{
				return (GuiCore.Visibility)GetValue(ArmorCraftViewModel.HaveIcon) == GuiCore.Visibility.Visible;
			}
		}

		/// <summary>
		/// True when materials suffice or the create path is open; both flags come from the last
		/// refresh.
		/// </summary>
		public bool CanCreateOrMerge()
		{
			if ((GuiCore.Visibility)GetValue(ArmorCraftViewModel.EnoughMaterial) == GuiCore.Visibility.Visible || (GuiCore.Visibility)GetValue(ArmorCraftViewModel.CanCreate) == GuiCore.Visibility.Visible)
			{
				return true;
			}
			return false;
		}
	}
}
