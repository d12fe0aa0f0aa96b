/*
 * Guides the player through enchanting equipment as a two-step lesson, and LessonBase runs the
 * steps in the order GetSteps lists them. Each step polls the GUI manager once per frame until a
 * panel exists. It then places a text arrow at an element's UI-scaled position and a guide box at
 * its screen position, and waits for a panel callback or an event to set a flag. A missing
 * element, an unequipped weapon or an empty bag ends the lesson by writing step -1, the same value
 * written on normal completion. The guideMask field carries a guide from the first step into the
 * second, which destroys it.
 */
namespace Lessons.Armor
{
	using System;
	using System.Collections;
	using App;
	using App.Attributes;
	using App.Events;
	using App.Lessons2;
	using App.Text2;
	using ArmorCompound;
	using ArmorEnchant;
	using ArmyEvents;
	using Client.Utilities;
	using Enchanting;
	using Game.UI.MainHud;
	using GameDefinitions;
	using MainUi;
	using Messages;
	using Ui;
	using UnityEngine;
	using Widgets;
	using UnityDO=UnityEngine.Object;
	
	[Name("Lesson_FUMO")]
	internal class EnchantArmorLesson : LessonBase
	{
		/// <summary>
		/// Guide created when the compound panel opens in ShowDockStep. It is also added to
		/// SpawnedObjects, and ShowEnchantStep destroys it before drawing the tab box.
		/// </summary>
		private GameObject guideMask;

		public override GameConstants2.LessonType GetLessonType()
		{
			return GameConstants2.LessonType.LESSON_FUMO;
		}
		/// <summary>
		/// Order matters: ShowEnchantStep expects the compound panel that ShowDockStep waited for,
		/// and ShowDockStep saves step 1 before handing over.
		/// </summary>
		protected override Func<IEnumerator>[] GetSteps()
		{
			return new Func<IEnumerator>[]
			{
				ShowDockStep,
				ShowEnchantStep,
			};
		}
		/// <summary>
		/// Points at the dock, waits for it to open, then points at the armor entry until the
		/// compound panel appears; step 1 is saved only on that last path.
		/// </summary>
		private IEnumerator ShowDockStep()
		{
			var closeWatcher = new ArmorCloseWatcher();
			// Both steps set this value, so it holds whichever step the lesson starts from.
			GameGlobals.GetInstance().GetUiManager().SetValue("ArmorEnchant", 1);
			SaveLessonStep(0);
			BaseWindow dockHost = null;
			// Polls once per frame, and the loop yields even after a hit, so the panel is used one
			// frame after it is found.
			while (dockHost == null)
			{
				dockHost = GameGlobals.GetInstance().GetGuiManager().GetElement<MainUiPanel>();
				yield return null;
			}
			GuiElement lsDock = dockHost.FindChildElement("LSDock");
			Vector3 dockPosition = GameHelpers.GetUiScaledPosition(lsDock.GameObject);
			string dockImageName = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-dianjizhankai", false);
			// The arrow sits 27 units above the dock: a dock at (100, 300) puts it at (100, 273).
			GameObject dockImage = CreateDepthArrow(ColorPalette.WhiteColor + dockImageName, (int)dockPosition.x, (int)dockPosition.y - 20 - 7);
			closeWatcher.open = false;
			// The handler sets open and then unsubscribes, so only the first dock-open event after
			// this point counts.
			closeWatcher.sub = EventBus.Subscribe(MessageKeys.LessonDockOpen);
			closeWatcher.sub.Handler = closeWatcher.OnArmorDockClosed;
			while (!closeWatcher.open)
			{
				yield return null;
			}
			UnityDO.Destroy(dockImage);
			// Unity destroys objects at the end of the frame, so this waits until the reference
			// compares equal to null before going on.
			while (dockImage != null)
			{
				yield return null;
			}
			// If the main panel is gone, the step ends without saving and the current step stays
			// as it was.
			if (dockHost.GameObject == null)
				yield break;
			// Waits about half a second by subtracting each frame's deltaTime, for example about
			// 30 frames at 60 fps.
			float waitSeconds = 0.5f;
			while (waitSeconds > 0f)
			{
				waitSeconds -= UnityEngine.Time.deltaTime;
				yield return null;
			}
			GuiElement armorElement = dockHost.FindChildElement("Armor");
			if (armorElement == null)
			{
				SaveLessonStep(-1);
				SetCurrentStep(-1);
				yield break;
			}
			Vector3 armorPosition = GameHelpers.GetUiScaledPosition(armorElement.GameObject);
			string armorImageName = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-fumo1", false);
			// Offsets are +23 in x and -72 in y: an entry at (400, 500) gives an arrow at (423,
			// 428).
			GameObject armorImage = CreateDepthArrow(ColorPalette.WhiteColor + armorImageName, (int)armorPosition.x + 23, (int)armorPosition.y - 70 - 2);
			BaseWindow armorHost = null;
			while (armorHost == null)
			{
				armorHost = GameGlobals.GetInstance().GetGuiManager().GetElement<ArmorCompoundPanel>();
				if (armorHost != null)
				{
					guideMask = CreateGuide(0, 0, 0, 0);
					SpawnedObjects.Add(guideMask);
					break;
				}
				// Closing the main HUD before the compound panel appears removes the arrow and
				// exits without saving, so the step does not advance.
				if (!(dockHost.DataContext as MainHudPanel).IsOpen)
				{
					UnityDO.Destroy(armorImage);
					while (armorImage != null)
					{
						yield return null;
					}
					yield break;
				}
				yield return null;
			}
			UnityDO.Destroy(armorImage);
			while (armorImage != null)
			{
				yield return null;
			}
			// Saved and current step move on only after the compound panel has opened.
			SaveLessonStep(1);
			SetCurrentStep(GetCurrentStep() + 1);
		}
		/// <summary>
		/// Shares the flag and the subscription between ShowDockStep and the event handler, which
		/// runs outside the coroutine.
		/// </summary>
		private sealed class ArmorCloseWatcher
		{
			public bool open = false;
			public App.Events.EventSubscription sub;
			public void OnArmorDockClosed(ArmyEvent args)
			{
				open = true;
				sub.Unsubscribe();
			}
		}
		/// <summary>
		/// Leads through the enchant tab, the weapon slot, a fixed slot box and the equip button,
		/// waiting for each panel callback in turn. It ends with -1 whether it finishes or aborts.
		/// </summary>
		private IEnumerator ShowEnchantStep()
		{
			var clickFlags = new ArmorClickFlags();
			GameGlobals.GetInstance().GetUiManager().SetValue("ArmorEnchant", 1);
			BaseWindow tabHost = null;
			// Yields before the first lookup, so at least one frame passes even if the panel is
			// already open.
			while (tabHost == null)
			{
				yield return null;
				tabHost = GameGlobals.GetInstance().GetGuiManager().GetElement<ArmorCompoundPanel>();
			}
			GuiElement tabElement = tabHost.FindChildElement("TabEnchant");
			if (tabElement == null)
			{
				SaveLessonStep(-1);
				SetCurrentStep(-1);
				yield break;
			}
			Vector3 tabPosition = GameHelpers.GetUiScaledPosition(tabElement.GameObject);
			// Guide boxes use screen positions from ToScreenPosition, while arrows use the
			// UI-scaled position directly.
			Vector2 tabScreenPos = ToScreenPosition(tabPosition);
			UnityDO.Destroy(guideMask);
			GameObject tabBox = CreateGuide((int)tabScreenPos.x, (int)tabScreenPos.y, tabElement.ActualWidth, tabElement.ActualHeight);
			var tabView = tabHost as ArmorCompoundPanel;
			clickFlags.click = false;
			// The flag is cleared before the callback is attached, so only a click after this
			// point releases the wait.
			tabView.EnchantTabCallback = clickFlags.MarkArmorTabClicked;
			string tabImageName = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-zhuangbeistep2", false);
			GameObject tabImage = CreateImageTargetArrow(ColorPalette.WhiteColor + tabImageName, (int)tabPosition.x, (int)tabPosition.y - 10 - 15, tabElement.ActualWidth);
			while (!clickFlags.click)
			{
				yield return null;
			}
			UnityDO.Destroy(tabImage);
			UnityDO.Destroy(tabBox);
			while (tabImage != null || tabBox != null)
			{
				yield return null;
			}
			BaseWindow weaponHost = null;
			while (weaponHost == null)
			{
				weaponHost = GameGlobals.GetInstance().GetGuiManager().GetElement<ArmorEnchantTab>();
				yield return null;
			}
			// The lesson ends here unless a weapon is equipped.
			if (!GameHelpers.IsSlotEquipped(GameConstants2.EquipSlot.Weapon))
			{
				SaveLessonStep(-1);
				SetCurrentStep(-1);
				yield break;
			}
			// This guide lasts only until the weapon element is found, and is destroyed before the
			// box is drawn.
			GameObject weaponMask = CreateGuide(0, 0, 0, 0);
			GuiElement weaponElement = weaponHost.FindChildElement("wuqi");
			if (weaponElement == null)
			{
				SaveLessonStep(-1);
				SetCurrentStep(-1);
				yield break;
			}
			Vector3 weaponPosition = GameHelpers.GetUiScaledPosition(weaponElement.GameObject);
			Vector2 weaponScreenPos = ToScreenPosition(weaponPosition);
			UnityDO.Destroy(weaponMask);
			GameObject weaponBox = CreateGuide((int)weaponScreenPos.x, (int)weaponScreenPos.y, weaponElement.ActualWidth, weaponElement.ActualHeight);
			var weaponView = weaponHost as ArmorEnchantTab;
			clickFlags.click1 = false;
			weaponView.PendingEnchantCallback = clickFlags.MarkWeaponClicked;
			string weaponImageName = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-fumo4", false);
			GameObject weaponImage = CreateTargetArrow(ColorPalette.WhiteColor + weaponImageName, (int)weaponPosition.x + 10, (int)weaponPosition.y - 10 - 12);
			while (!clickFlags.click1)
			{
				yield return null;
			}
			UnityDO.Destroy(weaponBox);
			UnityDO.Destroy(weaponImage);
			while (weaponBox != null || weaponImage != null)
			{
				yield return null;
			}
			// Ends the lesson when the local player's bag holds none of item 149013.
			if (GameGlobals.GetInstance().GetLocalPlayerState().GetBagCount(149013) == 0)
			{
				SaveLessonStep(-1);
				SetCurrentStep(-1);
				yield break;
			}
			GameObject enchantMask = CreateGuide(0, 0, 0, 0);
			BaseWindow tabLookup = null;
			while (tabLookup == null)
			{
				tabLookup = GameGlobals.GetInstance().GetGuiManager().GetElement<ArmorCompoundPanel>();
				yield return null;
			}
			Vector3 weaponWorldPos = GameHelpers.GetUiScaledPosition(weaponHost.GameObject);
			Vector3 tabWorldPos = GameHelpers.GetUiScaledPosition(tabLookup.GameObject);
			Vector2 tabSlotScreenPos = ToScreenPosition(tabWorldPos);
			UnityDO.Destroy(enchantMask);
			// The box sits at a fixed offset from the compound panel: a panel screen position of
			// (40, 20) gives a 78 by 67 box at (693, 190).
			GameObject slotBox = CreateGuide((int)tabSlotScreenPos.x + 652 + 1, (int)tabSlotScreenPos.y + 170, 78, 67);
			// This callback is set on the tab's EnchantPanel data context, not on the tab itself.
			clickFlags.click2 = false;
			(weaponView.DataContext as EnchantPanel).pendingAction = clickFlags.MarkSlotBoostClicked;
			string slotImageName = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-fumo3", false);
			// The arrow uses the enchant tab's UI-scaled position, with the same 653 x offset and
			// 198 units above it.
			GameObject slotImage = CreateTargetArrow(ColorPalette.WhiteColor + slotImageName, (int)weaponWorldPos.x + 652 + 1, (int)weaponWorldPos.y - 198);
			while (!clickFlags.click2)
			{
				yield return null;
			}
			UnityDO.Destroy(slotBox);
			UnityDO.Destroy(slotImage);
			while (slotBox != null || slotImage != null)
			{
				yield return null;
			}
			GameObject equipMask = CreateGuide(0, 0, 0, 0);
			GuiElement enchantElement = weaponHost.FindChildElement("EnchantEquip");
			if (enchantElement == null)
			{
				SaveLessonStep(-1);
				SetCurrentStep(-1);
				yield break;
			}
			Vector3 enchantPosition = GameHelpers.GetUiScaledPosition(enchantElement.GameObject);
			Vector2 enchantScreenPos = ToScreenPosition(enchantPosition);
			UnityDO.Destroy(equipMask);
			GameObject enchantBox = CreateGuide((int)enchantScreenPos.x, (int)enchantScreenPos.y, enchantElement.ActualWidth, enchantElement.ActualHeight);
			var enchantView = weaponHost as ArmorEnchantTab;
			clickFlags.click3 = false;
			enchantView.PendingEquipCallback = clickFlags.MarkEnchantEquipClicked;
			string enchantImageName = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-fumo5", false);
			GameObject enchantImage = CreateTargetArrow(ColorPalette.WhiteColor + enchantImageName, (int)enchantPosition.x + 10, (int)enchantPosition.y - 10 - 12);
			// Waits for the equip button callback, the last of the four clicks.
			while (!clickFlags.click3)
			{
				yield return null;
			}
			UnityDO.Destroy(enchantBox);
			UnityDO.Destroy(enchantImage);
			while (enchantBox != null || enchantImage != null)
			{
				yield return null;
			}
			// Normal completion writes -1, just as the aborts do.
			SaveLessonStep(-1);
			SetCurrentStep(-1);
		}
		/// <summary>
		/// Holds one flag per click the step waits for, in order: tab, weapon, slot box and equip
		/// button. Each Mark method is handed to a panel as its callback.
		/// </summary>
		private sealed class ArmorClickFlags
		{
			public bool click;
			public bool click1;
			public bool click2;
			public bool click3;
			public void MarkArmorTabClicked()
			{
				this.click = true;
			}
			public void MarkWeaponClicked()
			{
				this.click1 = true;
			}
			public void MarkSlotBoostClicked()
			{
				this.click2 = true;
			}
			public void MarkEnchantEquipClicked()
			{
				this.click3 = true;
			}
		}
	}
}
