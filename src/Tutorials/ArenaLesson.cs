using System;
using System.Collections;
using UnityEngine;
using App;
using App.Attributes;
using App.Lessons2;
using App.Text2;
using Activities3;
using ActivityList;
using Arena;
using Client.Utilities;
using FightTemple;
using GameDefinitions;
using MainUi;
using Ui;
using Widgets;

namespace Tutorials
{
    /// <summary>
    /// Tutorial that leads from the daily task list to the arena, then to a first opponent and its
    /// challenge button; steps run in the order GetSteps returns them.
    /// </summary>
    [Name("Lesson_JINGJICHANG")]
    class ArenaLesson : LessonBase{

        public override GameConstants2.LessonType GetLessonType()
		{
			return GameConstants2.LessonType.LESSON_JINGJICHANG;
		}

		protected override Func<IEnumerator>[] GetSteps()
        {
            return new Func<IEnumerator>[]{
					Tips1,
                     Step2A,
                };
        }
        GameObject m_tips1;
        /// <summary>
        /// Step one: points at the daily task entry, waits for the task window to close, then
        /// points at the arena entry in the activity panel until the player taps it or closes the
        /// panel.
        /// </summary>
        IEnumerator Tips1()
        {
            // Progress is saved as 0 before anything is shown, so a restart during this step
            // begins it again.
            SaveLessonStep(0);
            BaseWindow EveryDayTask = null;
            while (EveryDayTask == null) {
                EveryDayTask = GameGlobals.GetInstance().GetGuiManager().FindWindow<MainUiPanel> ();
                yield return null;
            }
             var EveryDayTaskRect = EveryDayTask.FindChildElement ("EverydayTask"); 
            var EveryDayTaskVector = GameHelpers.GetUiScaledPosition(EveryDayTaskRect.GameObject);
            string tipText = GameGlobals.GetInstance().GetCurrentUserData().GetText ("xinshouzhiyin-jingjichang1", false);
            GameObject everydayTip = CreateDepthArrow(string.Concat(ColorPalette.WhiteColor, tipText), (int)EveryDayTaskVector.x+30-15, (int)EveryDayTaskVector.y-28-18);
            bool isclickEveryday = false;
            (EveryDayTask as MainUiPanel).onQuestDayClosed = ()=>{
                isclickEveryday=true;
                //每日任务解锁竞技场
                ActivityListModel.UnlockType=GameConstants2.FunctionUnlockType.FUNCTION_ARENA;
            };
			while (!isclickEveryday)
			{
                yield return null;
			}
            GameObject.Destroy(everydayTip);
            // Destroy takes effect at the end of the frame; waiting until the object reads as null
            // keeps the next arrow from overlapping the old one.
            while (everydayTip != null)
            {
                yield return null;
            }
            BaseWindow FightGoEndRect = null;
            while (FightGoEndRect == null) {
                FightGoEndRect = GameGlobals.GetInstance().GetGuiManager().FindWindow<ActivityPanel3> ();
                yield return null;
            }
            //设置解锁，自由挑战可以点
            ActivityListModel.UnlockType =GameConstants2.FunctionUnlockType.FUNCTION_NONE;
            var FightGoEndVector = GameHelpers.GetUiScaledPosition(FightGoEndRect.GameObject);
            string tipText1 = GameGlobals.GetInstance().GetCurrentUserData().GetText ("xinshouzhiyin-jingjichang2", false);
            GameObject m_tips2 = CreateTargetArrow(string.Concat(ColorPalette.WhiteColor, tipText1), (int)FightGoEndVector.x+778-15, (int)FightGoEndVector.y-203+3);
            var EndFightPageCell = FightGoEndRect as ActivityPanel3;
            bool isclickFightTemplate = false;
            EndFightPageCell.OnActivity6006 = ()=>{
                isclickFightTemplate=true;
            };
            bool isClickClose = false;
            Action onClose = ()=>{
                isClickClose=true;
            };
            // The close callback is reassigned every frame while waiting; if the player closes the
            // panel, the arrow is removed and the lesson stops without saving, leaving progress at
            // 0.
            while (!isclickFightTemplate)
            {
                EndFightPageCell.OnCloseCallback = onClose;
                if (isClickClose) {
                    GameObject.Destroy(m_tips2);
                    yield break;
                }
                yield return null;
            }
            BaseWindow elementFightRoundZhenrong = null;
            while (elementFightRoundZhenrong == null) {
                elementFightRoundZhenrong = GameGlobals.GetInstance().GetGuiManager().FindWindow<FightTempleView> ();
                yield return null;
            }
            BaseWindow elementHud = null;
            while(elementHud == null)
            {
                elementHud = GameGlobals.GetInstance().GetGuiManager().FindWindow<ArenaTab> ();
                if (elementHud != null) {
                    // A zero-sized guide is created as soon as the arena tab exists and is tracked
                    // in SpawnedObjects; Step2A destroys it again through m_tips1.
                    m_tips1 = CreateGuide (0, 0, 0, 0);
                    this.SpawnedObjects.Add (m_tips1);
                    break;
                }
                yield return null;
            }
            GameObject.Destroy (m_tips2);
            while (m_tips2 != null)
            {
                yield return null;
            }

            // With no opponents there is nothing to point at, so the lesson is marked finished
            // (-1) instead of moving on to Step2A.
            if (GameGlobals.GetInstance().GetLocalPlayerState().Debt.Rank.Opponents.Count == 0)
            {
                SaveLessonStep(-1);
                SetCurrentStep(-1);
            }
            else
            {
                SaveLessonStep(1);
                SetCurrentStep(GetCurrentStep() + 1);
            }
        }

        /// <summary>
        /// Step two: points at the first opponent, then at the challenge button, and marks the
        /// lesson finished once it is tapped.
        /// </summary>
        IEnumerator Step2A()
        {
            BaseWindow elementFightRound = null;
            while (elementFightRound == null)
            {
                elementFightRound = GameGlobals.GetInstance().GetGuiManager().FindWindow<FightTempleView> ();
                yield return null;
            }
            BaseWindow elementHud = null;
            while (elementHud == null)
            {
                elementHud = GameGlobals.GetInstance().GetGuiManager().FindWindow<ArenaTab> ();
                yield return null;
            }
            var elementHudVector =  GameHelpers.GetUiScaledPosition(elementFightRound.GameObject);
            GameHelpers.GetUiScaledPosition(elementHud.GameObject);
            // Only the fight temple view position is used; the second GetUiScaledPosition result
            // is discarded.
            Vector2 pos = LessonBase.ToScreenPosition (elementHudVector);
            GameObject.Destroy (m_tips1);
            // The 70 by 70 guide and the arrow share the same +327 x offset from the view; the
            // arrow's y is mirrored (-166) because it uses scaled UI coordinates, not screen ones.
            GameObject m_TipsTheFirstOpp = CreateGuide ((int)pos.x+327+3, (int)pos.y+166+3, 70, 70);
            bool clickTheFirstOpp = false;
            (elementHud.DataContext as BattleViewModel).OnOpponentSelected = () => {
                clickTheFirstOpp = true;
            };
            string tipText = GameGlobals.GetInstance().GetCurrentUserData().GetText ("xinshouzhiyin-jingjichang3", false);
            var m_TipsTheFirstOpp1 = CreateTargetArrow(string.Concat(ColorPalette.WhiteColor, tipText), (int)elementHudVector.x+327+12, (int)elementHudVector.y-166-38);
            while (!clickTheFirstOpp)
            {
                yield return null;
            }
            GameObject.Destroy (m_TipsTheFirstOpp1);
            GameObject.Destroy (m_TipsTheFirstOpp);
            while (m_TipsTheFirstOpp1!=null||m_TipsTheFirstOpp!=null)
            {
                yield return null;
            }
            // A zero-sized guide covers the lookup of the challenge button and is removed before
            // the real guide is drawn.
            GameObject blocker = CreateGuide(0, 0, 0, 0);
			var elementBtnChallenge = elementHud.FindChildElement("BtnChallenge");
			// Without the challenge button the lesson cannot go on, so it is marked finished
			// rather than left waiting.
			if (elementBtnChallenge == null)
			{
				SaveLessonStep(-1);
				SetCurrentStep(-1);
				yield break;
			}
            //添加挑战按钮 
			var elementBtnChallengeVector = GameHelpers.GetUiScaledPosition(elementBtnChallenge.GameObject);
			var elementBtnChallengeVector2 = LessonBase.ToScreenPosition(elementBtnChallengeVector);
            GameObject.Destroy(blocker);
            GameObject m_ArenaAttack = CreateGuide((int)elementBtnChallengeVector2.x, (int)elementBtnChallengeVector2.y, elementBtnChallenge.ActualWidth, elementBtnChallenge.ActualHeight);
			var optView1 = elementHud as ArenaTab;
			bool clickChallenge = false;
			optView1.PendingCallback = () => {
				clickChallenge = true;
			};
			tipText = GameGlobals.GetInstance().GetDataManager().GetTextTable().GetText ("xinshouzhiyin-jingjichang4", false);
			GameObject clickArenaAttack = CreateTargetArrow (string.Concat(ColorPalette.WhiteColor, tipText), (int)elementBtnChallengeVector.x+10, (int)elementBtnChallengeVector.y-10-10);
			while (!clickChallenge)
			{
				yield return null;
			}

            GameObject.Destroy(clickArenaAttack);
            GameObject.Destroy(m_ArenaAttack);
            while(clickArenaAttack!=null ||m_ArenaAttack!=null)
            {
                yield return null;
            }

			SaveLessonStep(-1);
			SetCurrentStep(-1);
		}
    }
}
