using System;
using System.Collections;
using UnityEngine;
using Widgets;
using BattleCore;
using App.Layout;
using App;
using App.Battle.Guide;
using App.Lessons2;
using App.Story;
using App.Story.Models;
using Client.Utilities;
using Phases.Waits;
using UiFactories;

namespace Game.Opening2
{
	internal class OpeningScene2 : BattleGuideBase
	{
		public override void OnBattleSetup(BattleContext a)
		{
			base.OnBattleSetup(a);
			WidgetFactory.LoadAtlas("Head80_Gray", null);
			WidgetFactory.LoadAtlas("SkillIcon", null);
			GameGlobals.GetInstance().GetResourceManager().GetGuiTexture("NPCPic/heshang", null);
			GameGlobals.GetInstance().GetResourceManager().GetGuiTexture("NPCPic/sunwukong", null);
			TaskRuntime.TaskManager.Instance().StartCoroutine(OpeningRoutine(), 0u);
		}

		private IEnumerator OpeningRoutine()
		{
			StoryTalkView dialog;
			StoryTalkViewModel dialogModel;
			GuiElement targetElement;
			Vector3 targetWorldPosition;
			Vector2 targetScreenPosition;
			ArrangeRect highlightRect;
			GameObject highlightObject;
			GameObject guideObject;

			OpeningStepHandlers handlers = new OpeningStepHandlers();
			handlers.Owner = this;
			handlers.next = false;
			// The handler assumes the third event argument is the unit's energy. It advances only
			// when unit 1005 reaches the threshold in MaxEnergy, so damage events from other units keep
			// the routine waiting.
			this.UnitDamaged = new System.Action<BattleUnitConfig, int, int>(handlers.AwaitFirstSkillCast);
			// Each wait is a poll of the shared flag once per frame. Resetting next to false
			// before each wait stops a flag left over from the previous step from skipping the new
			// one.
			while (!handlers.next)
			{
				yield return null;
			}
			// The IsLocked flag on skill 1005 is set for one second and then cleared, which bounds
			// whatever state it drives to the pause before the dialogue.
			this.SkillViewModelsById[1005].IsLocked = true;
			yield return WaitFactory.CreateTimeWait(1f);

			this.SkillViewModelsById[1005].IsLocked = false;
			// The callback is cleared as soon as it has fired. If it stayed attached, later damage
			// events would keep calling SetPaused(true) while the dialogues run.
			this.UnitDamaged = null;
			dialog = GameGlobals.GetInstance().GetGuiManager().OpenStoryTalk(false) as StoryTalkView;
			dialogModel = dialog.DataContext as StoryTalkViewModel;
			dialogModel.PlayerName = this.FindUnitById(1005).Name;
			dialogModel.NpcImage = "NPCPic/heshang";
			dialogModel.Information = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("Opening-Conversation1");
			dialog.talkCondition = new StoryTalkView.TalkCondition(handlers.OnFirstDialogClosed);
			handlers.next = false;
			while (!handlers.next)
			{
				yield return null;
			}
			dialog = null;
			dialogModel = null;
			targetElement = this.SkillItemsById[1005];
			targetWorldPosition = GameHelpers.GetUiScaledPosition(targetElement.GameObject);
			targetScreenPosition = LessonBase.ToScreenPosition(targetWorldPosition);
			highlightRect = default(ArrangeRect);
			highlightRect.X = (int)targetScreenPosition.x;
			highlightRect.Y = (int)targetScreenPosition.y;
			highlightRect.Width = targetElement.ActualWidth;
			highlightRect.Height = targetElement.ActualHeight;
			highlightObject = WidgetFactory.CreateLessonMask(highlightRect);
			// The arrow is placed at half the element height below the widget's world y. For
			// example, a y of 200 with a height of 80 gives 160.
			guideObject = this.CreateGuideArrowAtPosition(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("Opening-Battleguide"), (int)targetWorldPosition.x, (int)targetWorldPosition.y - highlightRect.Height / 2, highlightRect.Width);
			// The energy callback ignores its argument, so any energy change counts as the player
			// following the guide. It calls SetPaused(false), which undoes the SetPaused(true) made when the
			// cast condition was met.
			this.EnergyChanged = new System.Action<int>(handlers.OnFirstGuideDismissed);
			handlers.next = false;
			while (!handlers.next)
			{
				yield return null;
			}
			this.EnergyChanged = null;
			// Both wait handlers set next first, so the mask and arrow are destroyed only after
			// the guided step is done. Destroying them before the energy event would leave the
			// player with no highlight.
			UnityEngine.Object.Destroy(highlightObject);
			UnityEngine.Object.Destroy(guideObject);
			// The routine continues only when both units 1001 and 1002 have Hp of 0 or below. An
			// hp change on any unit re-checks both units.
			this.UnitHpChanged = new System.Action<BattleUnitConfig, int, int>(handlers.AwaitPartyDefeated);
			handlers.next = false;
			while (!handlers.next)
			{
				yield return null;
			}
			this.UnitHpChanged = null;
			yield return WaitFactory.CreateTimeWait(0.5f);

			this.SkillViewModelsById[1003].IsLocked = true;
			dialog = GameGlobals.GetInstance().GetGuiManager().OpenStoryTalk(false) as StoryTalkView;
			dialogModel = dialog.DataContext as StoryTalkViewModel;
			dialogModel.PlayerName = this.FindUnitById(1003).Name;
			dialogModel.NpcImage = "NPCPic/sunwukong";
			dialogModel.Information = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("Opening-Conversation2");
			dialog.talkCondition = new StoryTalkView.TalkCondition(handlers.OnSecondDialogClosed);
			handlers.next = false;
			while (!handlers.next)
			{
				yield return null;
			}
			dialog = null;
			dialogModel = null;
			this.UnitDamaged = new System.Action<BattleUnitConfig, int, int>(handlers.AwaitSecondSkillCast);
			handlers.next = false;
			while (!handlers.next)
			{
				yield return null;
			}
			this.UnitDamaged = null;
			yield return WaitFactory.CreateTimeWait(1f);

			dialog = GameGlobals.GetInstance().GetGuiManager().OpenStoryTalk(false) as StoryTalkView;
			dialogModel = dialog.DataContext as StoryTalkViewModel;
			dialogModel.PlayerName = this.FindUnitById(1003).Name;
			dialogModel.NpcImage = "NPCPic/sunwukong";
			dialogModel.Information = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("Opening-Conversation3");
			dialog.talkCondition = new StoryTalkView.TalkCondition(handlers.OnThirdDialogClosed);
			handlers.next = false;
			while (!handlers.next)
			{
				yield return null;
			}
			dialog = null;
			dialogModel = null;
			targetElement = this.SkillItemsById[1003];
			targetWorldPosition = GameHelpers.GetUiScaledPosition(targetElement.GameObject);
			targetScreenPosition = LessonBase.ToScreenPosition(targetWorldPosition);
			// highlightRect is reused from the first highlight. Every field written here is
			// overwritten, so no earlier value leaks into the second mask.
			highlightRect.X = (int)targetScreenPosition.x;
			highlightRect.Y = (int)targetScreenPosition.y;
			highlightRect.Width = targetElement.ActualWidth;
			highlightRect.Height = targetElement.ActualHeight;
			highlightObject = WidgetFactory.CreateLessonMask(highlightRect);
			guideObject = this.CreateGuideArrowAtPosition(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("Opening-Battleguide"), (int)targetWorldPosition.x, (int)targetWorldPosition.y - highlightRect.Height / 2, highlightRect.Width);
			// In this second pass, IsLocked on 1003 stays set through the dialogue and the skill wait,
			// and is cleared only once the mask is shown.
			this.SkillViewModelsById[1003].IsLocked = false;
			this.EnergyChanged = new System.Action<int>(handlers.OnSecondGuideDismissed);
			handlers.next = false;
			while (!handlers.next)
			{
				yield return null;
			}
			this.EnergyChanged = null;
			UnityEngine.Object.Destroy(highlightObject);
			UnityEngine.Object.Destroy(guideObject);
		}

		/// <summary>
		/// This holds the state shared between the coroutine and the event callbacks. Owner must be
		/// set before any handler that reads it is attached.
		/// </summary>
		private sealed class OpeningStepHandlers
		{
			public bool next;
			
			public void AwaitFirstSkillCast(BattleUnitConfig a, int delta, int energy)
			{
				if (a.Id == 1005 && energy >= a.MaxEnergy)
				{
					GameGlobals.GetInstance().GetBattleManager().SetPaused(true);
					next = true;
				}
			}
			
			public bool OnFirstDialogClosed(StoryTalkView self)
			{
				next = true;
				// Returning true ends the talk. The same pattern is used by all three dialogue
				// callbacks.
				return true;
			}
			
			public void OnFirstGuideDismissed(int position)
			{
				GameGlobals.GetInstance().GetBattleManager().SetPaused(false);
				next = true;
			}
			
			public void AwaitPartyDefeated(BattleUnitConfig a, int delta, int hp)
			{
				if (Owner.FindUnitById(1001).Hp <= 0 && Owner.FindUnitById(1002).Hp <= 0)
				{
					GameGlobals.GetInstance().GetBattleManager().SetPaused(true);
					next = true;
				}
			}
			
			public bool OnSecondDialogClosed(StoryTalkView self)
			{
				// This SetPaused(false) pairs with the SetPaused(true) in AwaitPartyDefeated, so the battle
				// resumes only after the second dialogue closes.
				GameGlobals.GetInstance().GetBattleManager().SetPaused(false);
				next = true;
				return true;
			}
			
			public void AwaitSecondSkillCast(BattleUnitConfig a, int delta, int energy)
			{
				if (a.Id == 1003 && energy >= a.MaxEnergy)
				{
					GameGlobals.GetInstance().GetBattleManager().SetPaused(true);
					next = true;
				}
			}
			
			public bool OnThirdDialogClosed(StoryTalkView self)
			{
				next = true;
				return true;
			}
			
			public void OnSecondGuideDismissed(int position)
			{
				GameGlobals.GetInstance().GetBattleManager().SetPaused(false);
				next = true;
			}
			
			public OpeningScene2 Owner;
		}
	}
}
