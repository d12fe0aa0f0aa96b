/*
 * Window for the armor enhance tab. On display it creates an EnhanceArmorPanel as data context and
 * gives it the sprite names of the nine slot icons. Its click handlers pass the picked slot to the
 * panel or send requests for the panel's selected slot.
 */
using System;
using UnityEngine;
using App;
using App.Attributes;
using App.Widgets.Radio;
using EquipEnhance;
using Game.Client;
using Game.MessageBox;
using Localization;
using Ui;
using Ui.Sprites;
using Widgets;
using global::Controls;
using global::ArmorCraft;

namespace Enchanting.Ui
{
	[Name("UIArmorEnhanceTab")]
	internal class EnhanceTab : BaseWindow
	{
		public Action EnhanceDone;

		public GuiElement EnhanceIconElement;

		public GuiElement EnhancedIconElement;

		private ArmorCraftViewModel selectedArmor;

		private EnhanceArmorPanel panel;

		public static void Dummy()
		{
		}

		public override void OnDisplay()
		{
			base.OnDisplay();
			this.backCollider.enabled = false;
			this.EnhanceIconElement = this.FindChildElement("EnhanceIcon");
			this.EnhancedIconElement = this.FindChildElement("EnhancedIcon");
			this.DataContext = new EnhanceArmorPanel(this);
			// Children EnhanceArmor1Icon to EnhanceArmor9Icon map to slots 1 to 9; each must be a
			// SpriteWidget, or reading SpriteName throws.
			for (int i = 1; i < 10; i++)
			{
				GuiElement element = this.FindChildElement("EnhanceArmor" + i + "Icon");
				(this.DataContext as EnhanceArmorPanel).ItemNameById.Add(i, (element as SpriteWidget).SpriteName);
			}
			(this.DataContext as EnhanceArmorPanel).ShowItemIcon((this.DataContext as EnhanceArmorPanel).SelectedOption.requiredLevel);
			this.panel = (this.DataContext as EnhanceArmorPanel);
		}

		private void ClickEnhance(StateButton btn)
		{
			// EnhanceDone runs once and is cleared before the request is sent.
			if (this.EnhanceDone != null)
			{
				this.EnhanceDone();
				this.EnhanceDone = null;
			}
			RequestSender.GetInstance().SendPairRequestJ(GameGlobals.GetInstance().GetNetManager().GetResultCode(), (this.DataContext as EnhanceArmorPanel).SelectedOption.requiredLevel);
		}

		private void ClickEnhanceArmor(RadioButton btn)
		{
			this.selectedArmor = (btn.DataContext as ArmorCraftViewModel);
			// A piece whose addValue equals the main player's level gets the max-level visibility
			// pair.
			if (this.selectedArmor.addValue == GameGlobals.GetMainPlayer().GetStats().Level)
			{
				(this.DataContext as EnhanceArmorPanel).SetMaxLvVisibility(App2.GuiCore.Visibility.Collapsed, App2.GuiCore.Visibility.Visible);
			}
			else
			{
				(this.DataContext as EnhanceArmorPanel).SetMaxLvVisibility(App2.GuiCore.Visibility.Visible, App2.GuiCore.Visibility.Collapsed);
			}
			(this.DataContext as EnhanceArmorPanel).SelectedOption = this.selectedArmor;
			(this.DataContext as EnhanceArmorPanel).RefreshUpgradeInfo(this.selectedArmor.requiredLevel, this.selectedArmor.addValue);
		}

		private void ClickClearEnhanceCD(StateButton btn)
		{
			int num = (this.DataContext as EnhanceArmorPanel).CurrentCooldown;
			// num / 60 uses integer division: a cooldown of 3600 gives 4 + 60^0.6 ≈ 15.66, cast to
			// 15, and anything below 60 gives 4.
			int num2 = (int)(4f + Mathf.Pow(num / 60, 0.6f));
			string text = LocaleHelper.FormatPlaceholders(GameGlobals.GetInstance().GetCurrentUserData().GetText("zhuangbeiqianghua-lengqueqingchu"), new string[]
			{
				"Num",
				num2.ToString()
			});
			// The first callback sends the reset request for the selected slot; the other
			// callbacks are null.
			GameGlobals.GetInstance().GetGuiManager().ShowMessageBox(text, MessageBox2.ButtonType.OKCancel, delegate
			{
				RequestSender.GetInstance().SendStateIdRequestM((this.DataContext as EnhanceArmorPanel).SelectedOption.requiredLevel);
			}, null, null);
		}
	}
}
