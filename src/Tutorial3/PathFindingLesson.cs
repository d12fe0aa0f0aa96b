/*
 * Runs a guided tutorial as a chain of coroutine steps. Each step polls once per frame until a
 * window exists (the main UI panel, the NPC talk panel or the dungeon window). It then places a
 * hint arrow with a localized text near that window and hooks a callback on the window that sets a
 * captured local flag, yielding until the flag is set. Afterwards the arrow is destroyed, and the
 * routine waits for Unity to finish destroying it before it saves progress with SaveLessonStep and
 * increments the current step. Dialog steps end without saving or advancing when the dialog's NPC
 * task id does not match the current quest, or when the dialog closes.
 */
namespace Tutorial3
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using App;
    using App.Attributes;
    using App.Lessons2;
    using App.Quests.Book;
    using App.Quests.Entries;
    using App.Text2;
    using Client.Utilities;
    using GameDefinitions;
    using MainUi;
    using NpcDialog;
    using NpcTalk;
    using Ui;
    using Widgets;

    /// <summary>
    /// The lesson is registered under the name given in this attribute, and GetLessonType returns
    /// the enum member with the same spelling.
    /// </summary>
    [Name("Lesson_XUNLU")]
    internal class PathFindingLesson : LessonBase
    {
        public override GameConstants2.LessonType GetLessonType()
        {
            return GameConstants2.LessonType.LESSON_XUNLU;
        }

        /// <summary>
        /// The order of this array is the order in which the routines run, because each routine
        /// that finishes normally increments the current step by one. The numbers passed to
        /// SaveLessonStep are separate from these indices. For example, the routine at index 3
        /// saves 4.
        /// </summary>
        protected override Func<IEnumerator>[] GetSteps()
        {
            return new Func<IEnumerator>[] { this.AutoTaskStep1Routine, this.QuestStep2Routine, this.AutoTaskStep3Routine, this.QuestStep5Routine, this.AutoTaskStep5Routine, this.QuestStep6Routine, this.AutoTaskStep3bRoutine, this.DungeonStep4Routine };
        }

        private IEnumerator AutoTaskStep1Routine()
        {
            QuestBook questBook = GameGlobals.GetInstance().Quest.QuestBook;
            List<QuestEntry> runningQuests = questBook.Quests;
            // FindIndex returns -1 when no entry matches. A match means quest 100001 is present in
            // any state other than CAN_ACCEPT.
            int num = runningQuests.FindIndex(a => (a.Config.ID == 100001) && (a.State != x.Game.QuestStateEnum.CAN_ACCEPT));
            // The whole lesson is skipped by setting the step to -1 when the player is above level
            // 1 or has already moved quest 100001 past CAN_ACCEPT. For example, a level 1 player
            // whose quest 100001 is still CAN_ACCEPT gets num = -1 and continues.
            if ((GameGlobals.GetMainPlayer().GetActorInfo().Level > 1) || (num != -1))
            {
                this.SetCurrentStep(-1);
                yield break;
            }
            // Progress is saved as 0 before any waiting, so the lesson counts as started even if
            // the player never reaches the button.
            this.SaveLessonStep(0);
            BaseWindow taskElement = null;
            // FindWindow returns null until the panel is open. Yielding null waits one frame
            // between attempts.
            while (taskElement == null)
            {
                taskElement = GameGlobals.GetInstance().GetGuiManager().FindWindow<MainUiPanel>();
                yield return null;
            }
            GuiElement autoTaskElement = taskElement.FindChildElement("autoTask");
            // Without the "autoTask" child there is nothing to point at. Both the saved step and
            // the current step become -1, the same values the final routine writes when it ends.
            if (autoTaskElement == null)
            {
                this.SaveLessonStep(-1);
                this.SetCurrentStep(-1);
                yield break;
            }
            UnityEngine.Vector3 screenPosition = GameHelpers.GetUiScaledPosition(autoTaskElement.GameObject);
            string hintText = GameGlobals.GetInstance().GetCurrentUserData().GetString("xinshouzhiyin-renwustep1", false);
            // The arrow is offset by +20 on x and -80 on y from the button's scaled position, so
            // (300, 500) gives (320, 420). This is the only step that uses CreateDepthArrow.
            UnityEngine.GameObject hintObject = this.CreateDepthArrow(ColorPalette.WhiteColor + hintText, ((int) screenPosition.x) + 20, ((int) screenPosition.y) - 80);
            bool clickAutoPath = false;
            MainUiPanel chatElement = taskElement as MainUiPanel;
            // The callback is assigned with =, not added with +=. The lambda writes the captured
            // local, which is what the loop below checks each frame.
            chatElement.onFindPathClosed = () => clickAutoPath = true;
            while (!clickAutoPath)
            {
                yield return null;
            }
            // Unity's Destroy is deferred until the end of the frame, and a destroyed object then
            // compares equal to null. The loop therefore keeps the next step from starting while
            // the old arrow still exists.
            UnityEngine.Object.Destroy(hintObject);
            while (hintObject != null)
            {
                yield return null;
            }
            this.SetCurrentStep(this.GetCurrentStep() + 1);
        }

        private IEnumerator QuestStep2Routine()
        {
            QuestEntry questState = GameGlobals.GetInstance().Quest.GetCurrentQuest();
            // The current quest may not be loaded yet, so it is re-read every frame until it is
            // non-null.
            while (questState == null)
            {
                questState = GameGlobals.GetInstance().Quest.GetCurrentQuest();
                yield return null;
            }
            // The NPC id the quest expects comes from GetPower on the quest's config. The open
            // dialog must show that NPC's task for the hint to appear.
            int expectedId = questState.Config.Value.GetPower();
            BaseWindow taskElement = null;
            while (taskElement == null)
            {
                taskElement = GameGlobals.GetInstance().GetGuiManager().FindWindow<NpcTalkPanel>();
                yield return null;
            }
            int currentId = (taskElement.DataContext as NpcDialogPanel).GetNpcTaskId();
            // When the ids differ, the routine ends with no arrow and no change to the saved or
            // current step.
            if (expectedId != currentId)
            {
                yield break;
            }
            UnityEngine.Vector3 screenPosition = GameHelpers.GetUiScaledPosition(taskElement.GameObject);
            string hintText = GameGlobals.GetInstance().GetCurrentUserData().GetString("xinshouzhiyin-renwustep2", false);
            // The x offset is 0x20d - 0x44 = +457 and the y offset is -(0xf3 + 6) = -249. For
            // example, a panel at (100, 600) puts the arrow at (557, 351).
            UnityEngine.GameObject hintObject = this.CreateTargetArrow(ColorPalette.WhiteColor + hintText, (((int) screenPosition.x) + 0x20d) - 0x44, (((int) screenPosition.y) - 0xf3) - 6);
            bool open = false;
            NpcTalkPanel chatItem = taskElement as NpcTalkPanel;
            (chatItem.DataContext as NpcDialogPanel).OnAcceptCallback = () => open = true;
            while (!open)
            {
                // The panel is looked up again every frame. If it has closed before the quest is
                // accepted, the arrow is destroyed and the routine ends without saving or
                // advancing.
                taskElement = GameGlobals.GetInstance().GetGuiManager().FindWindow<NpcTalkPanel>();
                if (taskElement == null)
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
            // Progress is saved only after the quest has been accepted and the arrow is gone.
            this.SaveLessonStep(2);
            this.SetCurrentStep(this.GetCurrentStep() + 1);
        }

        /// <summary>
        /// Follows the same flow as the first routine, but with no level or quest check and no save
        /// on entry. It uses CreateTargetArrow and the step 3 text, and it saves 3 only after the
        /// button's callback fires.
        /// </summary>
        private IEnumerator AutoTaskStep3Routine()
        {
            BaseWindow taskElement = null;
            while (taskElement == null)
            {
                taskElement = GameGlobals.GetInstance().GetGuiManager().FindWindow<MainUiPanel>();
                yield return null;
            }
            GuiElement autoTaskElement = taskElement.FindChildElement("autoTask");
            if (autoTaskElement == null)
            {
                this.SaveLessonStep(-1);
                this.SetCurrentStep(-1);
                yield break;
            }
            UnityEngine.Vector3 screenPosition = GameHelpers.GetUiScaledPosition(autoTaskElement.GameObject);
            string hintText = GameGlobals.GetInstance().GetCurrentUserData().GetString("xinshouzhiyin-renwustep3", false);
            UnityEngine.GameObject hintObject = this.CreateTargetArrow(ColorPalette.WhiteColor + hintText, ((int) screenPosition.x) + 20, ((int) screenPosition.y) - 80);
            bool clickAutoPath = false;
            MainUiPanel chatItem = taskElement as MainUiPanel;
            chatItem.onFindPathClosed = () => clickAutoPath = true;
            while (!clickAutoPath)
            {
                yield return null;
            }
            UnityEngine.Object.Destroy(hintObject);
            while (hintObject != null)
            {
                yield return null;
            }
            this.SaveLessonStep(3);
            this.SetCurrentStep(this.GetCurrentStep() + 1);
        }

        private IEnumerator QuestStep5Routine()
        {
            // The quest is read before the dialog appears, polling until it is available. Its
            // CompleteTargetId is then compared with the NPC in the dialog.
            QuestEntry questState = GameGlobals.GetInstance().Quest.GetCurrentQuest();
            while (questState == null)
            {
                questState = GameGlobals.GetInstance().Quest.GetCurrentQuest();
                yield return null;
            }
            BaseWindow taskElement = null;
            while (taskElement == null)
            {
                taskElement = GameGlobals.GetInstance().GetGuiManager().FindWindow<NpcTalkPanel>();
                yield return null;
            }
            int currentId = (taskElement.DataContext as NpcDialogPanel).GetNpcTaskId();
            // Unlike the accept steps, this step matches on the quest's CompleteTargetId rather
            // than on GetPower from its config.
            if (questState.CompleteTargetId != currentId)
            {
                yield break;
            }
            UnityEngine.Vector3 screenPosition = GameHelpers.GetUiScaledPosition(taskElement.GameObject);
            string hintText = GameGlobals.GetInstance().GetCurrentUserData().GetString("xinshouzhiyin-renwustep5", false);
            UnityEngine.GameObject hintObject = this.CreateTargetArrow(ColorPalette.WhiteColor + hintText, (((int) screenPosition.x) + 0x20d) - 0x44, (((int) screenPosition.y) - 0xf3) - 6);
            bool open = false;
            NpcTalkPanel chatItem = taskElement as NpcTalkPanel;
            (chatItem.DataContext as NpcDialogPanel).OnCompleteCallback = () => open = true;
            while (!open)
            {
                taskElement = GameGlobals.GetInstance().GetGuiManager().FindWindow<NpcTalkPanel>();
                if (taskElement == null)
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
            // The value 4 is saved, although this routine sits at index 3 of the step array.
            this.SaveLessonStep(4);
            this.SetCurrentStep(this.GetCurrentStep() + 1);
        }

        /// <summary>
        /// Repeats the third routine, with the same text key, offsets and wait for the main panel's
        /// callback, and differs only in saving 5.
        /// </summary>
        private IEnumerator AutoTaskStep5Routine()
        {
            BaseWindow taskElement = null;
            while (taskElement == null)
            {
                taskElement = GameGlobals.GetInstance().GetGuiManager().FindWindow<MainUiPanel>();
                yield return null;
            }
            GuiElement autoTaskElement = taskElement.FindChildElement("autoTask");
            if (autoTaskElement == null)
            {
                this.SaveLessonStep(-1);
                this.SetCurrentStep(-1);
                yield break;
            }
            UnityEngine.Vector3 screenPosition = GameHelpers.GetUiScaledPosition(autoTaskElement.GameObject);
            string hintText = GameGlobals.GetInstance().GetCurrentUserData().GetString("xinshouzhiyin-renwustep3", false);
            UnityEngine.GameObject hintObject = this.CreateTargetArrow(ColorPalette.WhiteColor + hintText, ((int) screenPosition.x) + 20, ((int) screenPosition.y) - 80);
            bool clickAutoPath3 = false;
            MainUiPanel chatItem = taskElement as MainUiPanel;
            chatItem.onFindPathClosed = () => clickAutoPath3 = true;
            while (!clickAutoPath3)
            {
                yield return null;
            }
            UnityEngine.Object.Destroy(hintObject);
            while (hintObject != null)
            {
                yield return null;
            }
            this.SaveLessonStep(5);
            this.SetCurrentStep(this.GetCurrentStep() + 1);
        }

        /// <summary>
        /// Matches the second routine, except that the dialog is found before the current quest is
        /// read. The quest lookup therefore happens only once a dialog is open. This routine saves
        /// 6.
        /// </summary>
        private IEnumerator QuestStep6Routine()
        {
            BaseWindow taskElement = null;
            while (taskElement == null)
            {
                taskElement = GameGlobals.GetInstance().GetGuiManager().FindWindow<NpcTalkPanel>();
                yield return null;
            }
            QuestEntry questState = GameGlobals.GetInstance().Quest.GetCurrentQuest();
            while (questState == null)
            {
                questState = GameGlobals.GetInstance().Quest.GetCurrentQuest();
                yield return null;
            }
            int expectedId = questState.Config.Value.GetPower();
            int currentId = (taskElement.DataContext as NpcDialogPanel).GetNpcTaskId();
            if (expectedId != currentId)
            {
                yield break;
            }
            UnityEngine.Vector3 screenPosition = GameHelpers.GetUiScaledPosition(taskElement.GameObject);
            string hintText = GameGlobals.GetInstance().GetCurrentUserData().GetString("xinshouzhiyin-renwustep2", false);
            UnityEngine.GameObject hintObject = this.CreateTargetArrow(ColorPalette.WhiteColor + hintText, (((int) screenPosition.x) + 0x20d) - 0x44, (((int) screenPosition.y) - 0xf3) - 6);
            bool open = false;
            NpcTalkPanel chatItem = taskElement as NpcTalkPanel;
            (chatItem.DataContext as NpcDialogPanel).OnAcceptCallback = () => open = true;
            while (!open)
            {
                taskElement = GameGlobals.GetInstance().GetGuiManager().FindWindow<NpcTalkPanel>();
                if (taskElement == null)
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
            this.SaveLessonStep(6);
            this.SetCurrentStep(this.GetCurrentStep() + 1);
        }

        /// <summary>
        /// Same as the other auto-task routines, except that it calls no SaveLessonStep. The saved
        /// value stays at whatever the previous routine stored, while the current step still
        /// increments.
        /// </summary>
        private IEnumerator AutoTaskStep3bRoutine()
        {
            BaseWindow taskElement = null;
            while (taskElement == null)
            {
                taskElement = GameGlobals.GetInstance().GetGuiManager().FindWindow<MainUiPanel>();
                yield return null;
            }
            GuiElement autoTaskElement = taskElement.FindChildElement("autoTask");
            if (autoTaskElement == null)
            {
                this.SaveLessonStep(-1);
                this.SetCurrentStep(-1);
                yield break;
            }
            UnityEngine.Vector3 screenPosition = GameHelpers.GetUiScaledPosition(autoTaskElement.GameObject);
            string hintText = GameGlobals.GetInstance().GetCurrentUserData().GetString("xinshouzhiyin-renwustep3", false);
            UnityEngine.GameObject hintObject = this.CreateTargetArrow(ColorPalette.WhiteColor + hintText, ((int) screenPosition.x) + 20, ((int) screenPosition.y) - 80);
            bool clickAutoPath = false;
            MainUiPanel chatItem = taskElement as MainUiPanel;
            chatItem.onFindPathClosed = () => clickAutoPath = true;
            while (!clickAutoPath)
            {
                yield return null;
            }
            UnityEngine.Object.Destroy(hintObject);
            while (hintObject != null)
            {
                yield return null;
            }
            this.SetCurrentStep(this.GetCurrentStep() + 1);
        }

        /// <summary>
        /// Last step. It points at the dungeon window and finishes the lesson whether the player
        /// acts in the window or simply closes it.
        /// </summary>
        private IEnumerator DungeonStep4Routine()
        {
            BaseWindow taskElement = null;
            while (taskElement == null)
            {
                taskElement = GameGlobals.GetInstance().GetGuiManager().FindWindow<DungeonWindow.DungeonWindow>();
                yield return null;
            }
            UnityEngine.Vector3 screenPosition = GameHelpers.GetUiScaledPosition(taskElement.GameObject);
            string hintText = GameGlobals.GetInstance().GetCurrentUserData().GetString("xinshouzhiyin-renwustep4", false);
            // The x offset is 0xa5 - 0x2e = +119 and the y offset is -(0x115 + 0x19) = -302, so
            // (200, 700) gives (319, 398). The final argument 0x68 is 104, passed as given.
            UnityEngine.GameObject hintObject = this.CreateImageTargetArrow(ColorPalette.WhiteColor + hintText, (((int) screenPosition.x) + 0xa5) - 0x2e, (((int) screenPosition.y) - 0x115) - 0x19, 0x68);
            bool clickDungeon = false;
            DungeonWindow.DungeonWindow dungeonElement = taskElement as DungeonWindow.DungeonWindow;
            // Assigning PendingAction replaces any delegate the window already held. Invoking the
            // delegate only sets the local flag.
            dungeonElement.PendingAction = () => clickDungeon = true;
            // The loop exits when the flag is set or when FindWindow no longer finds the dungeon
            // window. Either path leads to the same cleanup below.
            while (!clickDungeon && (GameGlobals.GetInstance().GetGuiManager().FindWindow<DungeonWindow.DungeonWindow>() != null))
            {
                yield return null;
            }
            UnityEngine.Object.Destroy(hintObject);
            while (hintObject != null)
            {
                yield return null;
            }
            // Writing -1 to both the saved step and the current step marks the end of the lesson.
            // The same pair is used earlier when the "autoTask" child is missing.
            this.SaveLessonStep(-1);
            this.SetCurrentStep(-1);
        }
    }
}
