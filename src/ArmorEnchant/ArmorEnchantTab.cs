/*
 * Armor enchanting tab that turns button clicks into enchant requests. OnDisplay creates an
 * EnchantPanel as the DataContext, and each click handler reads selection state from it.
 * ClickEnchantArmor picks the armor and marks items of the same required level. ClickEnchantEquip
 * applies the hovered enchant to the selected armor, and ClickSplitEnchant splits the hovered
 * enchant. Items at or above a quality threshold go through an OK/Cancel confirmation first. Its
 * callback is a small context object that holds the values read at click time. Lower items send
 * their request at once.
 */
using System;
using App;
using App.Attributes;
using App.Localization;
using App.Tables.Lookup;
using App.Text2;
using Enchanting;
using Game.Client;
using Game.MessageBox;
using Localization;
using Ui;
using UnityEngine;
using Widgets;

namespace ArmorEnchant
{
	[Name("UIArmorEnchantTab")]
	internal class ArmorEnchantTab : BaseWindow
	{
		public override void OnDisplay()
		{
			base.OnDisplay();
			this.backCollider.enabled = false;
			this.EnchantIcon = this.FindChildElement("EnchantIcon");
			// A new panel is created on every display, so the selection and hover state from an
			// earlier showing are replaced.
			this.DataContext = new EnchantPanel(this);
		}

		private void ClickEnchantArmor(global::Controls.StateButton btn)
		{
			// A pending callback runs at most once, because it is cleared right after it fires. A
			// second click does not repeat it.
			if (this.PendingEnchantCallback != null)
			{
				this.PendingEnchantCallback();
				this.PendingEnchantCallback = null;
			}
			EnchantPanel panel = this.DataContext as EnchantPanel;
			this.selectedArmor = (btn.DataContext as global::ArmorCraft.ArmorCraftViewModel);
			// A button without an armor view model, or an itemId of -1, leaves the previous
			// selection untouched.
			if (this.selectedArmor != null && this.selectedArmor.itemId != -1)
			{
				panel.selectedArmor = this.selectedArmor;
				panel.RefreshSelectedArmorInfo();
				// Each sorted item that shares the selected armor's required level is shown as
				// checked, and all others are hidden. This leaves only the matching level marked.
				foreach (global::ArmorCraft.ArmorCraftViewModel current in panel.sortedItems)
				{
					if (current.requiredLevel != panel.selectedArmor.requiredLevel)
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

		private void ClickEnchantEquip(global::Controls.StateButton btn)
		{
			// The context captures the tab so that the confirmation callback can still reach its
			// panel after this method returns.
			ArmorEnchantTab.EquipEnchantContext context = new ArmorEnchantTab.EquipEnchantContext();
			context.Owner = this;
			if (this.PendingEquipCallback != null)
			{
				this.PendingEquipCallback();
				this.PendingEquipCallback = null;
			}
			TextLocalizer localizer = GameGlobals.GetInstance().GetCurrentUserData();
			LocalizedLookupTable table = GameGlobals.GetInstance().GetDataManager().Item();
			context.armor = (this.DataContext as EnchantPanel).selectedArmor;
			context.enchant = (this.DataContext as EnchantPanel).hoveredItem;
			int quality = table.GetItem(context.enchant.itemId).Value.GetQuality();
			// With the threshold of 4, a quality 3 enchant is sent at once. Quality 4 or higher
			// waits for confirmation.
			if (quality >= this.confirmQualityThreshold)
			{
				// The item name is wrapped in its quality color and reset to the default color
				// before it fills the itemname placeholder.
				string message = LocaleHelper.FormatPlaceholders(localizer.Localize("zhuangbei-fumoqueren"), new string[]
				{
					"itemname",
					ColorPalette.GetLevelColor(quality) + table.GetItem(context.enchant.itemId).Value.name + ColorPalette.DefaultColor
				});
				Gui.GuiManager guiManager = GameGlobals.GetInstance().GetGuiManager();
				guiManager.OpenMessageBox(message, MessageBox2.ButtonType.OkCancel, new Action(context.ApplyEnchant), null, null);
				// Returning here leaves the request to ApplyEnchant, the callback handed to the
				// message box, which uses the armor and enchant captured above.
				return;
			}
			RequestSender.GetInstance().SendTripleRequestE(GameGlobals.GetInstance().GetNetManager().GetResultCode(), context.armor.GetSelectedLevel(), context.enchant.GetSelectedIndex());
			(this.DataContext as EnchantPanel).pendingRefresh = true;
		}

		private void ClickSplitEnchant(global::Controls.StateButton btn)
		{
			ArmorEnchantTab.SplitEnchantContext context = new ArmorEnchantTab.SplitEnchantContext();
			TextLocalizer localizer = GameGlobals.GetInstance().GetCurrentUserData();
			LocalizedLookupTable table = GameGlobals.GetInstance().GetDataManager().Item();
			context.enchant = (this.DataContext as EnchantPanel).hoveredItem;
			int quality = table.GetItem(context.enchant.itemId).Value.GetQuality();
			// Same threshold as equipping. Splitting runs no pending callback before it checks
			// quality.
			if (quality >= this.confirmQualityThreshold)
			{
				string message = LocaleHelper.FormatPlaceholders(localizer.Localize("zhuangbei-fumofenjiequeren"), new string[]
				{
					"itemname",
					ColorPalette.GetLevelColor(quality) + table.GetItem(context.enchant.itemId).Value.name + ColorPalette.DefaultColor
				});
				Gui.GuiManager guiManager = GameGlobals.GetInstance().GetGuiManager();
				guiManager.OpenMessageBox(message, MessageBox2.ButtonType.OkCancel, new Action(context.ApplySplit), null, null);
				return;
			}
			// Unlike equipping, splitting sets no pendingRefresh flag on the panel.
			RequestSender.GetInstance().SendPairRequestK(GameGlobals.GetInstance().GetNetManager().GetResultCode(), context.enchant.GetSelectedIndex());
		}

		public ArmorEnchantTab()
		{
			// The quality at which both equip and split ask for confirmation first.
			this.confirmQualityThreshold = 4;
		}

		public System.Action PendingEnchantCallback;

		public System.Action PendingEquipCallback;

		private int confirmQualityThreshold;

		public GuiElement EnchantIcon = null;

		private global::ArmorCraft.ArmorCraftViewModel selectedArmor = null;

		/// <summary>
		/// Holds the values read at click time, so a delayed confirmation sends the armor and
		/// enchant that were chosen when the dialog opened.
		/// </summary>
		private sealed class EquipEnchantContext
		{
			public void ApplyEnchant()
			{
				RequestSender.GetInstance().SendTripleRequestE(GameGlobals.GetInstance().GetNetManager().GetResultCode(), this.armor.GetSelectedLevel(), this.enchant.GetSelectedIndex());
				(this.Owner.DataContext as EnchantPanel).pendingRefresh = true;
			}

			public global::ArmorCraft.ArmorCraftViewModel armor;

			public global::ArmorCraft.ArmorCraftViewModel enchant;

			public ArmorEnchantTab Owner;
		}

		private sealed class SplitEnchantContext
		{
			public void ApplySplit()
			{
				RequestSender.GetInstance().SendPairRequestK(GameGlobals.GetInstance().GetNetManager().GetResultCode(), this.enchant.GetSelectedIndex());
			}

			public global::ArmorCraft.ArmorCraftViewModel enchant;
		}
	}
}
