/*
 * Skill window that takes a SkillPanelController, built from this panel in OnDisplay, as its data
 * context and forwards clicks to that controller or to RequestSender. The button handlers read the
 * controller's SelectedSkill and SelectedCharacter, check the player's level where required, and
 * send requests, some of them only after an OK/Cancel message box. Each one-shot callback is
 * called at most once and then cleared, and the Requested flags record that a button was used.
 * ArrangeOverride resets the skill list's scroll whenever the controller marks the list dirty.
 */
using System;
using System.Collections;
using global::Controls;
using App.Layout;
using App;
using App.Attributes;
using App.Widgets.Radio;
using Game.Client;
using Game.MessageBox;
using Localization;
using SkillPanel;
using Ui;
using Ui.Scrolling;
using UiMarkup;
using Widgets;

namespace SkillPanels
{
	[NameAttribute("UISkill")]
	public class SkillPanel2 : BaseWindow
	{
		/// <summary>
		/// The upgrade, choose and preview callbacks are each called on their button's next click
		/// and then set to null, so each fires once per assignment.
		/// </summary>
		public Action UpgradeCallback;
		
		public Action ChooseCallback;
		
		public Action PreviewCallback;
		
		public GuiElement ActivitySkillIcon;
		
		public GuiElement PassiveSkillIcon;
		
		public GuiElement ActivityTab;
		
		public GuiElement UnActivityTab;
		
		public ScrollViewer SkillScrollViewer;
		
		/// <summary>
		/// Set to true by their buttons and never reset here; StudySkill and ForgetSkill both set
		/// StudyRequested.
		/// </summary>
		public bool UpgradeRequested;
		
		public bool ChooseRequested;
		
		public bool StudyRequested;
		
		public override void OnDisplay()
		{
			base.OnDisplay();
			// The tab elements are looked up before the controller is created from this panel.
			this.ActivityTab = this.FindChildElement("ActivityTab");
			this.UnActivityTab = this.FindChildElement("UnActivityTab");
			SkillPanelController controller = new SkillPanelController(this);
			base.DataContext = controller;
		}
		
		public override IEnumerator DoGenerateGameObjects()
		{
			// Steps the base generation to its end, yielding one unit of loader work per step; the
			// child lookups run only after that.
			IEnumerator baseEnumerator = base.DoGenerateGameObjects();
			while (baseEnumerator.MoveNext())
			{
				yield return MarkupLoader.AddWork(1);
			}
			this.ActivitySkillIcon = this.FindChildElement("ActivitySkillIcon");
			this.PassiveSkillIcon = this.FindChildElement("PassiveSkillIcon");
			this.SkillScrollViewer = this.FindChildElement("SkillScrollViewer") as ScrollViewer;
		}
		
		private void Close(StateButton btn)
		{
			this.Release();
		}
		
		private void ClickSkillPreview(StateButton btn)
		{
			if (this.PreviewCallback != null)
			{
				this.PreviewCallback();
				this.PreviewCallback = null;
			}
			SkillPanelController controller = base.DataContext as SkillPanelController;
			GameGlobals.GetInstance().GetUiManager().SetValue("PvE:skillPreview", controller.SelectedSkill.SkillData.dropId + ":" + controller.SelectedCharacter.characterData.itemId);
			GameGlobals.GetInstance().GetBattleManager().PreviewSkill(controller.SelectedSkill.SkillData.dropId, controller.SelectedCharacter.characterData.itemId);
			this.Release();
		}
		
		private void ClickActivitySkill(RadioButton btn)
		{
			// A click on the tab already shown is ignored, unless the other-skill view is showing,
			// in which case the same tab is switched to again.
			if ((base.DataContext as SkillPanelController).CurrentTab == TabType.Activity && !(base.DataContext as SkillPanelController).IsOtherSkillShown)
			{
				return;
			}
			(base.DataContext as SkillPanelController).SwitchTab(TabType.Activity);
		}
		
		private void ClickUnActivitySkill(RadioButton btn)
		{
			if ((base.DataContext as SkillPanelController).CurrentTab == TabType.UnActivity && !(base.DataContext as SkillPanelController).IsOtherSkillShown)
			{
				return;
			}
			(base.DataContext as SkillPanelController).SwitchTab(TabType.UnActivity);
		}
		
		private void ClickNormalSkill(RadioButton btn)
		{
			(base.DataContext as SkillPanelController).RefreshOtherSkillView();
		}
		
		private void UpgradeOrAdvanceSkill(StateButton btn)
		{
			this.UpgradeRequested = true;
			if (this.UpgradeCallback != null)
			{
				this.UpgradeCallback();
				this.UpgradeCallback = null;
			}
			string format = " ";
			SkillPanelController controller = base.DataContext as SkillPanelController;
			// Without an advance, the click sends an upgrade request directly, and only when the
			// player's Level is at least SkillData.lifetime. With an advance, a confirmation box
			// opens first.
			if (!controller.IsAdvanceAvailable)
			{
				if (GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo().Level >= controller.SelectedSkill.SkillData.lifetime)
				{
					// A character with quantity 1 sends 0 as the middle value; any other quantity
					// sends the skill's GetCooldown value.
					if (controller.SelectedCharacter.characterData.quantity == 1)
					{
						RequestSender.GetInstance().SendTripleRequest32(GameGlobals.GetInstance().GetNetManager().GetResultCode(), 0, controller.SelectedSkill.SkillData.dropId);
					}
					else
					{
						RequestSender.GetInstance().SendTripleRequest32(GameGlobals.GetInstance().GetNetManager().GetResultCode(), controller.SelectedSkill.SkillData.GetCooldown(), controller.SelectedSkill.SkillData.dropId);
					}
				}
			}
			else
			{
				format = LocaleHelper.FormatPlaceholders(GameGlobals.GetInstance().GetCurrentUserData().Localize("jinengjinjie-1"), new string[]
				{
					"name",
					controller.SelectedSkill.SkillData.rangedItemRef.Value.name
				});
				// The first delegate sends the advance request using the same quantity rule; the
				// other two delegates both remove the UIAuto_Skill_Change setting.
				GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(format, MessageBox2.ButtonType.OKCancel, delegate
				{
					if (controller.SelectedCharacter.characterData.quantity == 1)
					{
						RequestSender.GetInstance().SendTripleRequest25(GameGlobals.GetInstance().GetNetManager().GetResultCode(), 0, controller.SelectedSkill.SkillData.dropId);
						return;
					}
					RequestSender.GetInstance().SendTripleRequest25(GameGlobals.GetInstance().GetNetManager().GetResultCode(), controller.SelectedSkill.SkillData.GetCooldown(), controller.SelectedSkill.SkillData.dropId);
				}, delegate
				{
					GameGlobals.GetInstance().GetGuiManager().RemoveAccountSetting("UIAuto_Skill_Change");
				}, delegate
				{
					GameGlobals.GetInstance().GetGuiManager().RemoveAccountSetting("UIAuto_Skill_Change");
				});
				return;
			}
		}
		
		private void ChooseSkill(StateButton btn)
		{
			this.ChooseRequested = true;
			if (this.ChooseCallback != null)
			{
				this.ChooseCallback();
				this.ChooseCallback = null;
			}
			SkillPanelController controller = base.DataContext as SkillPanelController;
			// Same level check and quantity rule as the upgrade path, but with a different
			// request.
			if (GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo().Level >= controller.SelectedSkill.SkillData.lifetime)
			{
				if (controller.SelectedCharacter.characterData.quantity == 1)
				{
					RequestSender.GetInstance().SendTripleRequestB(GameGlobals.GetInstance().GetNetManager().GetResultCode(), 0, controller.SelectedSkill.SkillData.dropId);
				}
				else
				{
					RequestSender.GetInstance().SendTripleRequestB(GameGlobals.GetInstance().GetNetManager().GetResultCode(), controller.SelectedSkill.SkillData.GetCooldown(), controller.SelectedSkill.SkillData.dropId);
				}
			}
		}
		
		private void StudySkill(StateButton btn)
		{
			this.StudyRequested = true;
			SkillPanelController controller = base.DataContext as SkillPanelController;
			// Unlike choose and upgrade, study sends at once, with the skill's itemIndex and the
			// character's itemId, and without a level check.
			RequestSender.GetInstance().SendTripleRequestC(GameGlobals.GetInstance().GetNetManager().GetResultCode(), controller.SelectedSkill.itemIndex, controller.SelectedCharacter.characterData.itemId);
		}
		
		private void ForgetSkill(StateButton btn)
		{
			this.StudyRequested = true;
			SkillPanelController controller = base.DataContext as SkillPanelController;
			string format = "";
			// When plainItemRef is null, the box opens with an empty message.
			if (controller.SelectedSkill.SkillData.plainItemRef != null)
			{
				format = LocaleHelper.FormatPlaceholders(GameGlobals.GetInstance().GetCurrentUserData().Localize("jineng-yiwangtishi"), new string[]
				{
					"skill",
					controller.SelectedSkill.SkillData.plainItemRef.Value.name
				});
			}
			GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(format, MessageBox2.ButtonType.OKCancel, delegate
			{
				// Sent only when the box's first delegate runs.
				RequestSender.GetInstance().SendTripleRequestD(GameGlobals.GetInstance().GetNetManager().GetResultCode(), controller.SelectedCharacter.characterData.itemId, controller.SelectedSkill.SkillData.dropId);
			}, null, null);
		}
		
		public override void ArrangeOverride(ArrangeRect sizeInfo)
		{
			base.ArrangeOverride(sizeInfo);
			SkillPanelController controller = base.DataContext as SkillPanelController;
			if (controller != null && controller.IsSkillListDirty)
			{
				// The flag is cleared first so the reset happens once per dirty mark; the viewer
				// can be null until DoGenerateGameObjects has found it.
				controller.IsSkillListDirty = false;
				if (this.SkillScrollViewer != null)
				{
					// Moving to 1f and then to 0f makes the position change even when it was
					// already 0f, and it ends at the top.
					this.SkillScrollViewer.ScrollPosition = 1f;
					this.SkillScrollViewer.ScrollPosition = 0f;
				}
			}
		}
		
		public enum TabType
		{
			Activity,
			
			UnActivity
		}
	}
}
