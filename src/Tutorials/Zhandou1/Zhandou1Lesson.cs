/*
 * Guides the player through a three-step tutorial tied to quest 100117, with each step a coroutine
 * returned by GetSteps. The first step runs only once that quest is in the quest book in a state
 * other than CAN_ACCEPT. It points an arrow at the main panel's autoTask element and waits for the
 * panel's find-path-closed callback. The second and third steps each wait for an NPC talk window
 * whose task id matches the current start quest, point at it, and wait for the dialog's
 * battle-guide or complete callback. Each step destroys its arrow and waits until it is gone
 * before touching the saved or current step.
 */
namespace Tutorials.Zhandou1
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

    [Name("Lesson_ZHANDOU1")]
    internal class Zhandou1Lesson : LessonBase
    {
        public override GameConstants2.LessonType GetLessonType()
        {
            return GameConstants2.LessonType.LESSON_ZHANDOU1;
        }

        protected override Func<IEnumerator>[] GetSteps()
        {
            // The first two steps move the current step on by one when they finish and the last
            // sets it to -1, so this array order is the order they are expected to run in.
            return new Func<IEnumerator>[] { PlayAutoPathStep, PlayNpcTalkStep, PlayTutorialStep };
        }

        /// <summary>
        /// Matches only quest 100117 once it has left CAN_ACCEPT, so a quest still waiting to be
        /// accepted does not start the lesson.
        /// </summary>
        private static bool IsBattleQuestStarted(QuestEntry quest)
        {
            return quest.Config.ID == 100117 && quest.State != QuestStateEnum.CAN_ACCEPT;
        }

        private IEnumerator PlayAutoPathStep()
        {
            bool clickAutoPath = false;
            List<QuestEntry> quests = GameGlobals.GetInstance().Quest.QuestBook.Quests;
            // FindIndex gives -1 when no quest matches, including on an empty list; the step is
            // then set to -1 and no arrow is shown.
            if (quests.FindIndex(IsBattleQuestStarted) == -1)
            {
                SetCurrentStep(-1);
                yield break;
            }
            SaveLessonStep(0);
            BaseWindow taskPanel = null;
            // The main panel may not exist yet, so poll once per frame until FindWindow returns
            // it.
            while (taskPanel == null)
            {
                taskPanel = GameGlobals.GetInstance().GetGuiManager().FindWindow<MainUiPanel>();
                yield return null;
            }
            GuiElement autoTaskElement = taskPanel.FindChildElement("autoTask");
            Vector3 autoTaskPosition = GameHelpers.GetUiScaledPosition(autoTaskElement.GameObject);
            string autoTaskText = GameGlobals.GetInstance().GetCurrentUserData().GetText("zhandouzhiyin-25", false);
            // The arrow is offset by +20 in x and -80 in y from the autoTask position, truncated
            // to int; for example (300, 400) gives (320, 320).
            GameObject hintObject = CreateDepthArrow(ColorPalette.WhiteColor + autoTaskText, (int)autoTaskPosition.x + 20, (int)autoTaskPosition.y - 80);
            clickAutoPath = false;
            MainUiPanel taskPanelView = taskPanel as MainUiPanel;
            // Assignment replaces any handler already on onFindPathClosed; the lambda sets the
            // captured local that the loop below polls each frame.
            taskPanelView.onFindPathClosed = () => clickAutoPath = true;
            while (!clickAutoPath)
            {
                yield return null;
            }
            UnityEngine.Object.Destroy(hintObject);
            // Unity destroys objects at the end of the frame and a destroyed object compares equal
            // to null, so this waits until the arrow is really gone.
            while (hintObject != null)
            {
                yield return null;
            }
            SetCurrentStep(GetCurrentStep() + 1);
        }

        private IEnumerator PlayNpcTalkStep()
        {
            QuestEntry questData = GameGlobals.GetInstance().Quest.GetCurrentStartQuestNode();
            // Polls each frame until the quest system reports a current start quest.
            while (questData == null)
            {
                questData = GameGlobals.GetInstance().Quest.GetCurrentStartQuestNode();
                yield return null;
            }
            // The task id expected on the NPC dialog comes from the quest config's GetCost value.
            int stepId = questData.Config.Value.GetCost();
            BaseWindow panel = null;
            while (panel == null)
            {
                panel = GameGlobals.GetInstance().GetGuiManager().FindWindow<NpcTalkPanel>();
                yield return null;
            }
            int panelStepId = (panel.DataContext as NpcDialogPanel).GetNpcTaskId();
            // If the open dialog belongs to another task, the step ends without saving or
            // advancing.
            if (stepId != panelStepId)
            {
                yield break;
            }
            bool open = false;
            Vector3 panelPosition = GameHelpers.GetUiScaledPosition(panel.GameObject);
            string hintText = GameGlobals.GetInstance().GetCurrentUserData().GetText("zhandouzhiyin-26", false);
            ToScreenPosition(panelPosition);
            // The offsets work out to x + 473 and y - 247; for example a panel at (100, 500) puts
            // the arrow at (573, 253).
            GameObject hintObject = CreateTargetArrow(ColorPalette.WhiteColor + hintText, (int)panelPosition.x + 541 - 68, (int)panelPosition.y - 163 - 6 - 78);
            open = false;
            NpcTalkPanel panelView = panel as NpcTalkPanel;
            (panelView.DataContext as NpcDialogPanel).OnBattleGuideCallback = () => open = true;
            while (!open)
            {
                // If the NPC window closes before the callback fires, the arrow is removed and the
                // step ends without saving or advancing.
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
            // The step is saved as -1 and the counter moved on to the tutorial step before the
            // single-id request for 100117 is sent.
            SaveLessonStep(-1);
            SetCurrentStep(GetCurrentStep() + 1);
            RequestSender.GetInstance().SendSingleIdRequest(100117);
        }

        private IEnumerator PlayTutorialStep()
        {
            QuestEntry questData = GameGlobals.GetInstance().Quest.GetCurrentStartQuestNode();
            BaseWindow panel = null;
            while (panel == null)
            {
                panel = GameGlobals.GetInstance().GetGuiManager().FindWindow<NpcTalkPanel>();
                yield return null;
            }
            int panelStepId = (panel.DataContext as NpcDialogPanel).GetNpcTaskId();
            // Here the dialog must match the start quest's CompleteTargetId rather than the config
            // value used in the previous step; otherwise nothing is shown.
            if (questData.CompleteTargetId != panelStepId)
            {
                yield break;
            }
            bool open = false;
            Vector3 panelPosition = GameHelpers.GetUiScaledPosition(panel.GameObject);
            string hintText = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-renwustep5", false);
            // The offsets work out to x + 473 and y - 249 from the panel position.
            GameObject hintObject = CreateTargetArrow(ColorPalette.WhiteColor + hintText, (int)panelPosition.x + 541 - 68, (int)panelPosition.y - 243 - 6);
            open = false;
            NpcTalkPanel panelView = panel as NpcTalkPanel;
            (panelView.DataContext as NpcDialogPanel).OnCompleteCallback = () => open = true;
            while (!open)
            {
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
            // Ending here saves -1 and sets the current step to -1, with no further request.
            SaveLessonStep(-1);
            SetCurrentStep(-1);
        }
    }
}
