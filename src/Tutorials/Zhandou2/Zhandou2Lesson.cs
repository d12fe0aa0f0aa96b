/*
 * Runs a two-step tutorial tied to quest 100118. The auto-path step starts only when that quest is
 * in the quest book past CAN_ACCEPT. It points an arrow at the main panel's autoTask element and
 * waits for its find-path-closed callback. The NPC talk step waits for an NPC talk window whose
 * task id equals the current start quest's GetPower value, points at it and waits for the
 * battle-guide callback. On success it sets the saved and current step to -1 and sends a single-id
 * request for 100118.
 */
namespace Tutorials.Zhandou2
{
    using App;
    using App.Attributes;
    using App.Lessons2;
    using App.Quests.Entries;
    using App.Text2;
    using Client.Utilities;
    using Game.Client;
    using GameDefinitions;
    using MainUi;
    using NpcDialog;
    using NpcTalk;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Ui;
    using UnityEngine;
    using Widgets;
    using x.Game;

    [Name("Lesson_ZHANDOU2")]
    internal class Zhandou2Lesson : LessonBase
    {
        public override GameConstants2.LessonType GetLessonType()
        {
            return GameConstants2.LessonType.LESSON_ZHANDOU2;
        }

        protected override Func<IEnumerator>[] GetSteps()
        {
            // With only two steps, the second finishes the lesson by setting the step to -1 itself
            // rather than advancing.
            return new Func<IEnumerator>[] { PlayAutoPathStep, PlayNpcTalkStep };
        }

        private static bool IsBattleQuestStarted(QuestEntry quest)
        {
            return quest.Config.ID == 100118 && quest.State != QuestStateEnum.CAN_ACCEPT;
        }

        private IEnumerator PlayAutoPathStep()
        {
            bool clickAutoPath = false;
            List<QuestEntry> quests = GameGlobals.GetInstance().Quest.QuestBook.Quests;
            // No matching quest, or an empty list, sets the step to -1 before anything is shown.
            if (quests.FindIndex(IsBattleQuestStarted) == -1)
            {
                SetCurrentStep(-1);
                yield break;
            }
            SaveLessonStep(0);
            BaseWindow taskPanel = null;
            while (taskPanel == null)
            {
                taskPanel = GameGlobals.GetInstance().GetGuiManager().FindWindow<MainUiPanel>();
                yield return null;
            }
            GuiElement autoTaskElement = taskPanel.FindChildElement("autoTask");
            Vector3 autoTaskPosition = GameHelpers.GetUiScaledPosition(autoTaskElement.GameObject);
            string autoTaskText = GameGlobals.GetInstance().GetCurrentUserData().GetText("zhandouzhiyin-25", false);
            // The arrow is offset by +20 in x and -80 in y from the autoTask position, cast to
            // int.
            GameObject hintObject = CreateDepthArrow(ColorPalette.WhiteColor + autoTaskText, (int)autoTaskPosition.x + 20, (int)autoTaskPosition.y - 80);
            clickAutoPath = false;
            MainUiPanel taskPanelView = taskPanel as MainUiPanel;
            taskPanelView.onFindPathClosed = () => clickAutoPath = true;
            while (!clickAutoPath)
            {
                yield return null;
            }
            UnityEngine.Object.Destroy(hintObject);
            // A destroyed Unity object compares equal to null only after the end of the frame, so
            // this waits for the arrow to really go.
            while (hintObject != null)
            {
                yield return null;
            }
            SetCurrentStep(GetCurrentStep() + 1);
        }

        private IEnumerator PlayNpcTalkStep()
        {
            QuestEntry questElement = GameGlobals.GetInstance().Quest.GetCurrentStartQuestNode();
            while (questElement == null)
            {
                questElement = GameGlobals.GetInstance().Quest.GetCurrentStartQuestNode();
                yield return null;
            }
            // The expected dialog id comes from GetPower here, not from a GetCost value.
            int stepId = questElement.Config.Value.GetPower();
            BaseWindow panel = null;
            while (panel == null)
            {
                panel = GameGlobals.GetInstance().GetGuiManager().FindWindow<NpcTalkPanel>();
                yield return null;
            }
            int panelStepId = (panel.DataContext as NpcDialogPanel).GetNpcTaskId();
            // A dialog for another task ends the step without saving or advancing.
            if (stepId != panelStepId)
            {
                yield break;
            }
            bool open = false;
            Vector3 panelPosition = GameHelpers.GetUiScaledPosition(panel.GameObject);
            string hintText = GameGlobals.GetInstance().GetCurrentUserData().GetText("zhandouzhiyin-27", false);
            ToScreenPosition(panelPosition);
            // The offsets work out to x + 473 and y - 327; for example a panel at (100, 500) puts
            // the arrow at (573, 173).
            GameObject hintObject = CreateTargetArrow(ColorPalette.WhiteColor + hintText, (int)panelPosition.x + 541 - 68, (int)panelPosition.y - 243 - 6 - 78);
            open = false;
            NpcTalkPanel panelView = panel as NpcTalkPanel;
            (panelView.DataContext as NpcDialogPanel).OnBattleGuideCallback = () => open = true;
            while (!open)
            {
                // The window is re-checked each frame; if it closes before the callback, the arrow
                // is destroyed and the lesson state is left unchanged.
                panel = GameGlobals.GetInstance().GetGuiManager().FindWindow<NpcTalkPanel>();
                if (panel == null)
                {
                    UnityEngine.Object.Destroy(hintObject);
                    yield break;
                }
                yield return null;
            }
            UnityEngine.Object.Destroy(hintObject);
            while (hintObject != null)
            {
                yield return null;
            }
            // Only after the arrow is gone are the saved and current steps set to -1 and the
            // request for 100118 sent.
            SaveLessonStep(-1);
            SetCurrentStep(-1);
            RequestSender.GetInstance().SendSingleIdRequest(100118);
        }
    }
}
