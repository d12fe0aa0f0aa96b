using System;
using System.Collections;
using UnityEngine;
using App;
using App.Attributes;
using App.Lessons2;
using App.Text2;
using App.WorshipPanel;
using Activities3;
using ActivityList;
using Client.Utilities;
using GameDefinitions;
using MainUi;
using Ui;
using Widgets;

namespace Tutorials
{
    /// <summary>
    /// Tutorial that leads from the daily task list to the lucky wheel and then to its speed
    /// button.
    /// </summary>
    [Name("Lesson_XINGYUNZHUANPAN")]
    class LuckyWheelLesson : LessonBase{

        public override GameConstants2.LessonType GetLessonType()
		{
			return GameConstants2.LessonType.LESSON_XINGYUNZHUANPAN;
		}

		protected override Func<IEnumerator>[] GetSteps()
        {
            return new Func<IEnumerator>[]{
					Task1,
                     Task2,
                };
        }
        GameObject m_task1;
        /// <summary>
        /// Step one: the same daily task and activity panel flow as the arena lesson, but the
        /// unlock and callback target the wheel entry.
        /// </summary>
        IEnumerator Task1()
        {
            SaveLessonStep(0);
            BaseWindow everyDayTask = null;
            while ( everyDayTask==null)
            {
                everyDayTask = GameGlobals.GetInstance().GetGuiManager().FindWindow<MainUiPanel> ();
                yield return null;
            }
            var everyDayTaskRect = everyDayTask.FindChildElement ("EverydayTask");
            var everyDayTaskVector = GameHelpers.GetUiScaledPosition(everyDayTaskRect.GameObject);
            // Reuses the arena lesson's first text key for the daily task hint.
            string tipText = GameGlobals.GetInstance().GetCurrentUserData().GetText ("xinshouzhiyin-jingjichang1", false);
            GameObject everydayTip = CreateDepthArrow(string.Concat(ColorPalette.WhiteColor, tipText), (int)everyDayTaskVector.x+30-15, (int)everyDayTaskVector.y-28-18);

            bool isclickEveryday = false;
            (everyDayTask as MainUiPanel).onQuestDayClosed = ()=>{
                isclickEveryday=true;
                //每日任务解锁转盘
                ActivityListModel.UnlockType=GameConstants2.FunctionUnlockType.FUNCTION_WHEEL;
            };
			while (!isclickEveryday)
			{
                yield return null;
			}
            GameObject.Destroy (everydayTip);
            while(everydayTip!=null)
            {
                yield return null;
            }
            BaseWindow elementCellTurnTable = null;
            while (elementCellTurnTable == null) {
                elementCellTurnTable = GameGlobals.GetInstance().GetGuiManager().FindWindow<ActivityPanel3> ();
                yield return null;
            }
            //设置解锁，大转盘可以点
            ActivityListModel.UnlockType =GameConstants2.FunctionUnlockType.FUNCTION_NONE;
           var DzzVec3 = GameHelpers.GetUiScaledPosition(elementCellTurnTable.GameObject);
            string tipText1 = GameGlobals.GetInstance().GetCurrentUserData().GetText ("xinshouzhiyin-dazhuanpan1", false);
            GameObject m_tips2 = CreateTargetArrow(string.Concat(ColorPalette.WhiteColor, tipText1), (int)DzzVec3.x+778-15, (int)DzzVec3.y-203+3);
            var EndFightPageCell = elementCellTurnTable as ActivityPanel3;
            bool isclickTurnTable = false;
            EndFightPageCell.OnActivity6007 = ()=>{
                isclickTurnTable=true;
            };
            bool isClickClose = false;
            Action onClose = ()=>{
                isClickClose=true;
            };
            // Closing the panel stops the lesson with progress still at 0, so it starts over next
            // time.
            while (!isclickTurnTable)
            {
                EndFightPageCell.OnCloseCallback = onClose;
                if (isClickClose) {
                    GameObject.Destroy (m_tips2);
                    yield break;
                }
                yield return null;
            }
			BaseWindow elementWheel = null;
			while (elementWheel == null) {
				elementWheel = GameGlobals.GetInstance().GetGuiManager().FindWindow<WorshipWindow> ();
                if (elementWheel != null) {
                    // The zero-sized guide only exists between finding the wheel window and the
                    // cleanup below, which destroys it and the arrow together.
                    m_task1 = CreateGuide (0, 0, 0, 0);
                    this.SpawnedObjects.Add (m_task1);
                    break;
                }
				yield return null;
			}
            GameObject.Destroy (m_tips2);
            GameObject.Destroy (m_task1);
            while (m_tips2 != null || m_task1 != null)
            {
                yield return null;
            }

            // Saved as 1 only after both objects are gone, so a restart resumes at Task2.
            SaveLessonStep(1);
            SetCurrentStep(GetCurrentStep() + 1);
        }

        IEnumerator Task2()
        {
			BaseWindow elementWheel = null;
            while (elementWheel == null)
            {
                elementWheel = GameGlobals.GetInstance().GetGuiManager().FindWindow<WorshipWindow> ();
                yield return null;
            }
            // Tells the UI the wheel lesson is active before the speed button is looked up.
            GameGlobals.GetInstance().GetUiManager().Notify("Lesson:wheel", true);
            var NextSpace = elementWheel.FindChildElement("YinLiang");
            // A missing speed button ends the lesson as finished instead of waiting forever.
            if (NextSpace == null)
			{
				SaveLessonStep(-1);
				SetCurrentStep(-1);
				yield break;
			}
			var NextSpaceVecor3 = GameHelpers.GetUiScaledPosition(NextSpace.GameObject);
			var NextSpaceVecor2 = LessonBase.ToScreenPosition(NextSpaceVecor3);
            // Fixed 97 by 55 guide size instead of the element's own size, unlike the arena
            // challenge button.
            GameObject m_tips1 = CreateGuide((int)NextSpaceVecor2.x, (int)NextSpaceVecor2.y, 97, 55);
			var optView1 = (elementWheel as WorshipWindow);
			bool clickSpeed1 = false;
            optView1.ClaimCallback = () =>
            {
                clickSpeed1 = true;
            };
            string tipText = GameGlobals.GetInstance().GetDataManager().GetTextTable().GetText("xinshouzhiyin-dazhuanpan7", false);
            GameObject clickSpeed = CreateTargetArrow(string.Concat(ColorPalette.WhiteColor, tipText), (int)NextSpaceVecor3.x+20, (int)NextSpaceVecor3.y-23);
			while (!clickSpeed1)
			{
				yield return null;
			}

            GameObject.Destroy(clickSpeed);
            GameObject.Destroy(m_tips1);
            while(clickSpeed!=null||m_tips1!=null)
            {
                yield return null;
            }

			SaveLessonStep(-1);
			SetCurrentStep(-1);
		}
    }
}
