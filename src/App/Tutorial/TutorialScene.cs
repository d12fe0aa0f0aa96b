/*
 * Scripts a guided tutorial battle that alternates paused explanation steps with stretches of live
 * play. Each step shows localized text in a story dialog or as guide arrows and red cell loops. It
 * holds for two seconds or until the player advances, then destroys what it created. Waits on the
 * battle install a UnitTurnStarted, EnergyChanged or RoundStarted handler that sets the shared
 * next flag, poll that flag every frame, and clear the handler afterward.
 */
using BattleCore;
using App.Assets;
using App.Battle.Guide;
using App.Story;
using App.Story.Models;
using BattleViews;
using Client.Utilities;
using Phases.Waits;
using System.Collections;
using UnityEngine;
using x.Game;

namespace App.Tutorial
{
	internal class TutorialScene:BattleGuideBase
	{
		public override void OnBattleSetup(BattleContext a)
		{
			base.OnBattleSetup(a);
			// Pausing before the coroutine starts keeps the battle still through the opening
			// dialog.
			GameGlobals.GetInstance().GetBattleManager().SetPaused(true);
			TaskRuntime.TaskManager.Instance().StartCoroutine(this.RunTutorial(), 0u);
		}
		
		/// <summary>
		/// Loads the refresh prefab and parents a new instance to the skill item of unit 1001,
		/// offset by 66 and -137 in local space; callers destroy it themselves.
		/// </summary>
		private GameObject CreateRefreshEffect()
		{
			GameObject a = ResourceManager.GetInstance().LoadObject<GameObject>("Comm/UI_MPrefresh01");
			GameObject b = UnityEngine.Object.Instantiate(a) as GameObject;
			b.transform.parent = base.SkillItemsById[1001].GameObject.transform;
			b.transform.localPosition = new Vector3(66f, -137f, 0f);
			return b;
		}
		
		private IEnumerator RunTutorial()
		{
			// One captured flag is shared by every callback below, and each wait resets it to
			// false before polling, so a callback that fired for an earlier step cannot skip this
			// one.
			bool next;
			StoryTalkView dialogWindow = GameGlobals.GetInstance().GetGuiManager().OpenStoryTalk(false) as StoryTalkView;
			StoryTalkViewModel dialogData = dialogWindow.DataContext as StoryTalkViewModel;
			dialogData.PlayerName = this.FindUnitById(1001).Name;
			dialogData.NpcImage = "NPCPic/taishanglaojun";
			dialogData.Information = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("zhandouzhiyin-7");
			next = false;
			// The coroutine stays on this dialog until the view invokes this condition.
			dialogWindow.talkCondition = new StoryTalkView.TalkCondition(self =>
			{
				next = true;
				return true;
			});
			while(!next)
			{
				yield return null;
			}

			GameObject primaryEffect = this.CreateGuideArrowAtCell(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("zhandouzhiyin-8"), BattleField.Side.Defender, BattleField.Position.M1);
			GameObject effectLeft = this.CreateRedLoopAtCell(BattleField.Side.Defender, BattleField.Position.L1);
			GameObject effectMiddle = this.CreateRedLoopAtCell(BattleField.Side.Defender, BattleField.Position.M1);
			GameObject effectRight = this.CreateRedLoopAtCell(BattleField.Side.Defender, BattleField.Position.R1);
			// Each highlight group stays up for two seconds while the battle is still paused from
			// setup.
			yield return WaitFactory.CreateTimeWait(2f);

			UnityEngine.Object.Destroy(primaryEffect);
			UnityEngine.Object.Destroy(effectLeft);
			UnityEngine.Object.Destroy(effectMiddle);
			UnityEngine.Object.Destroy(effectRight);
			primaryEffect = this.CreateGuideArrowAtCell(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("zhandouzhiyin-9"), BattleField.Side.Defender, BattleField.Position.L2);
			effectLeft = this.CreateRedLoopAtCell(BattleField.Side.Defender, BattleField.Position.L2);
			effectMiddle = this.CreateRedLoopAtCell(BattleField.Side.Defender, BattleField.Position.M2R);
			effectRight = this.CreateRedLoopAtCell(BattleField.Side.Defender, BattleField.Position.L3);
			GameObject effectMiddleBack = this.CreateRedLoopAtCell(BattleField.Side.Defender, BattleField.Position.M3);
			GameObject effectRightBack = this.CreateRedLoopAtCell(BattleField.Side.Defender, BattleField.Position.R3);
			yield return WaitFactory.CreateTimeWait(2f);

			UnityEngine.Object.Destroy(primaryEffect);
			UnityEngine.Object.Destroy(effectLeft);
			UnityEngine.Object.Destroy(effectMiddle);
			UnityEngine.Object.Destroy(effectRight);
			UnityEngine.Object.Destroy(effectMiddleBack);
			UnityEngine.Object.Destroy(effectRightBack);
			primaryEffect = this.CreateGuideArrowAtCell(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("zhandouzhiyin-10"), BattleField.Side.Defender, BattleField.Position.L1);
			effectLeft = this.CreateRedLoopAtCell(BattleField.Side.Attacker, BattleField.Position.R1);
			effectMiddle = this.CreateRedLoopAtCell(BattleField.Side.Defender, BattleField.Position.L1);
			yield return WaitFactory.CreateTimeWait(2f);

			UnityEngine.Object.Destroy(primaryEffect);
			UnityEngine.Object.Destroy(effectLeft);
			UnityEngine.Object.Destroy(effectMiddle);
			// The battle runs until unit 1001 starts a turn; the handler pauses at that moment and
			// lets other units' turns pass.
			GameGlobals.GetInstance().GetBattleManager().SetPaused(false);
			this.UnitTurnStarted = (BattleUnitConfig ai, int skillid) =>
			{
				if(ai.Id == 1001)
				{
					GameGlobals.GetInstance().GetBattleManager().SetPaused(true);
					next = true;
				}
			};
			next = false;
			while(!next)
			{
				yield return null;
			}
			// Cleared so that later turns of unit 1001 do not pause the battle again.
			this.UnitTurnStarted = null;
			GameObject refreshIcon = this.CreateRefreshEffect();
			// The icon position is read once here and reused, truncated to integers, for every
			// later arrow: 143 units below it, and 60 for the last one.
			Vector3 iconPosition = GameHelpers.GetUiScaledPosition(this.SkillItemsById[1001].GameObject);
			BattleActorView uiSlot = this.SkillViewModelsById[1001];
			// isFinished stays true until the energy step further down sets it back to false.
			uiSlot.isFinished = true;
			primaryEffect = this.CreateGuideArrowAtPosition(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("zhandouzhiyin-11"), (int)iconPosition.x, (int)iconPosition.y - 143, 0);
			yield return WaitFactory.CreateTimeWait(2f);

			UnityEngine.Object.Destroy(refreshIcon);
			UnityEngine.Object.Destroy(primaryEffect);
			GameGlobals.GetInstance().GetBattleManager().SetPaused(false);
			// Same wait pattern as above, this time for unit 1002.
			this.UnitTurnStarted = (BattleUnitConfig ai, int skillid) =>
			{
				if(ai.Id == 1002)
				{
					GameGlobals.GetInstance().GetBattleManager().SetPaused(true);
					next = true;
				}
			};
			next = false;
			while(!next)
			{
				yield return null;
			}
			this.UnitTurnStarted = null;
			refreshIcon = this.CreateRefreshEffect();
			primaryEffect = this.CreateGuideArrowAtPosition(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("zhandouzhiyin-12"), (int)iconPosition.x, (int)iconPosition.y - 143, 0);
			yield return WaitFactory.CreateTimeWait(2f);

			UnityEngine.Object.Destroy(primaryEffect);
			UnityEngine.Object.Destroy(refreshIcon);
			GameGlobals.GetInstance().GetBattleManager().SetPaused(false);
			this.UnitTurnStarted = (BattleUnitConfig ai, int skillid) =>
			{
				if(ai.Id == 1001)
				{
					GameGlobals.GetInstance().GetBattleManager().SetPaused(true);
					next = true;
				}
			};
			next = false;
			while(!next)
			{
				yield return null;
			}
			this.UnitTurnStarted = null;
			refreshIcon = this.CreateRefreshEffect();
			primaryEffect = this.CreateGuideArrowAtPosition(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("zhandouzhiyin-13"), (int)iconPosition.x, (int)iconPosition.y - 143, 0);
			yield return WaitFactory.CreateTimeWait(2f);

			UnityEngine.Object.Destroy(primaryEffect);
			UnityEngine.Object.Destroy(refreshIcon);
			primaryEffect = this.CreateGuideArrowAtPosition(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("zhandouzhiyin-14"), (int)iconPosition.x, (int)iconPosition.y - 60, 0);
			uiSlot.isFinished = false;
			// Here the handler unpauses the battle itself, and any energy change ends the step,
			// whatever position it reports.
			this.EnergyChanged = (int position) =>
			{
				GameGlobals.GetInstance().GetBattleManager().SetPaused(false);
				next = true;
			};
			next = false;
			while(!next)
			{
				yield return null;
			}
			this.EnergyChanged = null;
			UnityEngine.Object.Destroy(primaryEffect);
			// Waits for the next round to begin and pauses there for the closing dialog.
			this.RoundStarted = () =>
			{
				GameGlobals.GetInstance().GetBattleManager().SetPaused(true);
				next = true;
			};
			next = false;
			while(!next)
			{
				yield return null;
			}
			this.RoundStarted = null;

			dialogWindow = GameGlobals.GetInstance().GetGuiManager().OpenStoryTalk(false) as StoryTalkView;
			dialogData = dialogWindow.DataContext as StoryTalkViewModel;
			dialogData.PlayerName = this.FindUnitById(1001).Name;
			dialogData.NpcImage = "NPCPic/taishanglaojun";
			dialogData.Information = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("zhandouzhiyin-15");
			dialogWindow.talkCondition = new StoryTalkView.TalkCondition(self =>
			{
				next = true;
				return true;
			});
			next = false;
			while(!next)
			{
				yield return null;
			}
			// Every handler this routine installed has been cleared by now, so unpausing returns
			// the battle to normal play.
			GameGlobals.GetInstance().GetBattleManager().SetPaused(false);
		}

		public TutorialScene()
		{
		}
	}
}
