/*
 * Drives a six-step partner-recruit tutorial as a chain of coroutines: from the main panel's
 * auto-path button to an NPC, through the recruit window's refresh and recruit buttons, and back
 * to an NPC talk panel. Each step polls once per frame for the window it needs and places an
 * arrow, usually with a guide mask over the target element. It then installs a callback on that
 * window that flips a local flag and waits for the flag. The clickMask field carries a guide from
 * step one into steps two to four, which destroy it before drawing their own. Each step saves its
 * index and advances; several exits save -1 instead, ending the lesson.
 */
using System;
using System.Collections;
using App;
using App.Attributes;
using App.Lessons2;
using App.Partner.Recruit;
using App.Text2;
using Client.Utilities;
using Game.Client;
using Game.MessageBox;
using GameDefinitions;
using MainUi;
using NpcDialog;
using NpcTalk;
using Ui;
using UnityEngine;

namespace Tutorial4
{
    [Name("Lesson_HUOBAN2")]
    internal class HuobanTutorial : LessonBase
    {
        /// <summary>
        /// Sent with SendSingleIdRequest whenever the lesson ends early or the recruit is
        /// confirmed, and checked with Quest.IsCompleted in the last step.
        /// </summary>
        private const int taskId = 100071;
        /// <summary>
        /// Guide created at the end of step one; shared across coroutines so steps two to four can
        /// destroy it before placing their own guide over a button.
        /// </summary>
        private GameObject clickMask;

        #region implemention

        public override GameConstants2.LessonType GetLessonType()
        {
            return GameConstants2.LessonType.LESSON_HUOBAN2;
        }

        protected override Func<IEnumerator>[] GetSteps()
        {
            return new Func<IEnumerator>[]
            {
                ControlStep1,
                ControlStep2,
                ControlStep3,
                ControlStep4,
                ControlStep5,
                ControlStep6,
            };
        }

        #endregion

        //点击活动日志 寻找要招募的伙伴
        IEnumerator ControlStep1()
        {
            // Local flags captured by the lambdas below; the window callbacks set them and the
            // loops poll them once per frame.
            var clickAutoPath = false;
            var open = false;
            var isClose = false;

            // Saving 0 first records that the lesson has started before any waiting begins.
            SaveLessonStep(0);

            // 等待活动面板
            BaseWindow taskWindow = null;

            // FindWindow returns null until the main panel exists, so this loop yields one frame
            // per attempt.
            while (taskWindow == null)
            {
                taskWindow = GameGlobals.GetInstance().GetGuiManager().FindWindow<MainUiPanel>();
                yield return null;
            }

            var element = taskWindow.FindChildElement("autoTask");

            var pos = GameHelpers.GetUiScaledPosition(element.GameObject);

            var content = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-huobanstep8", false);

            // The arrow sits up and right of the autoTask element, e.g. a scaled position of (500,
            // 200) gives an arrow at (520, 120).
            var renderObject = CreateDepthArrow(ColorPalette.WhiteColor + content, (int)pos.x + 20, (int)pos.y - 80);

            clickAutoPath = false;

            var lt = taskWindow as MainUiPanel;
            // The flag set here is one of two ways out of the wait further down.
            lt.onFindPathClosed = () => { clickAutoPath = true; };

            BaseWindow partnerWindow = null;

            while (partnerWindow == null)
            {
                // Checked every frame while waiting for a talk panel; when it reports true the
                // lesson ends at -1 and the taskId request is sent.
                if (GameGlobals.GetInstance().GetLocalPlayerState().HasCompleted(100002))
                {
                    SaveLessonStep(-1);
                    SetCurrentStep(-1);

                    RequestSender.GetInstance().SendSingleIdRequest(taskId);
                    yield break;
                }

                partnerWindow = GameGlobals.GetInstance().GetGuiManager().FindWindow<NpcTalkPanel>();

                yield return null;
            }

            // The panel's DataContext is cast to NpcDialogPanel to get the NPC id, which is then
            // looked up in the NPC table to read its function type.
            var npcId = (partnerWindow.DataContext as NpcDialogPanel).GetNpcTaskId();
            var uiData = GameGlobals.GetInstance().GetDataManager().GetNpcTable().GetItem(npcId);

            // Stops waiting as soon as either the find-path flow has closed or the NPC being
            // talked to is a partner NPC.
            while (!clickAutoPath && uiData.Value.GetFunctionType() != GameConstants2.NPCFuncType.NPCFUNC_PARTNER)
            {
                yield return null;
            }

            // Destroy is deferred in Unity, and the destroyed object only compares equal to null
            // afterwards, so the next loop waits at least until that has happened.
            GameObject.Destroy(renderObject);

            //点击了前往
            while (renderObject != null)
            {
                yield return null;
            }

            // 点击了npc
            while (partnerWindow == null)
            {
                partnerWindow = GameGlobals.GetInstance().GetGuiManager().FindWindow<NpcTalkPanel>();

                yield return null;
            }

            npcId = (partnerWindow.DataContext as NpcDialogPanel).GetNpcTaskId();
            uiData = GameGlobals.GetInstance().GetDataManager().GetNpcTable().GetItem(npcId);

            // The talk panel is re-found each frame because the player may now be talking to
            // another NPC; while no panel is open the last looked-up NPC data is kept.
            while (uiData.Value.GetFunctionType() != GameConstants2.NPCFuncType.NPCFUNC_PARTNER)
            {
                yield return null;

                partnerWindow = GameGlobals.GetInstance().GetGuiManager().FindWindow<NpcTalkPanel>();
                if (partnerWindow != null)
                {
                    npcId = (partnerWindow.DataContext as NpcDialogPanel).GetNpcTaskId();
                    uiData = GameGlobals.GetInstance().GetDataManager().GetNpcTable().GetItem(npcId);
                }
            }

            // The NPC_Content element anchors the next arrow, placed at (x + 10, y - 25).
            var info1 = partnerWindow.FindChildElement("NPC_Content");

            var pos1 = GameHelpers.GetUiScaledPosition(info1.GameObject);

            var content1 = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-huobanstep1", false);

            var renderObject1 = CreateTargetArrow(ColorPalette.WhiteColor + content1, (int)pos1.x + 10, (int)pos1.y - 20 - 5);

            open = false;
            isClose = false;

            // open is set when the panel's partner flow closes, isClose when the talk panel itself
            // is closed.
            Action action1 = () => { open = true; };
            Action action2 = () => { isClose = true; };

            var lt1 = partnerWindow as NpcTalkPanel;
            lt1.onPartnerClosed = action1;
            lt1.onCloseCallback = action2;

            // 点击了前往
            while (!open)
            {
                // Closing the talk panel before that removes the arrow and ends this coroutine
                // without saving or advancing the step.
                if (isClose)
                {
                    isClose = false;
                    GameObject.Destroy(renderObject1);
                    yield break;
                }

                yield return null;
            }

            BaseWindow renderingObject = null;

            // Polls once per frame until the recruit window exists.
            while (renderingObject == null)
            {
                renderingObject = GameGlobals.GetInstance().GetGuiManager().FindWindow<PartnerRecruitWindow>();

                if (renderingObject != null)
                {
                    // Created only once the recruit window is found; it is also added to
                    // SpawnedObjects besides being kept in clickMask.
                    clickMask = CreateGuide(0, 0, 0, 0);
                    SpawnedObjects.Add(clickMask);
                    break;
                }
                yield return null;
            }

            GameObject.Destroy(renderObject1);
            // Records step 1 as done and moves on to the refresh step.
            SaveLessonStep(1);
            SetCurrentStep(GetCurrentStep() + 1);
        }

        //点击刷新
        IEnumerator ControlStep2()
        {
            var clickbtn = false;
            var clickQueDingbtn = false;

            // Same early exit as in step one, checked once before anything is drawn.
            if (GameGlobals.GetInstance().GetLocalPlayerState().HasCompleted(100002))
            {
                SaveLessonStep(-1);
                SetCurrentStep(-1);
                RequestSender.GetInstance().SendSingleIdRequest(taskId);
                yield break;
            }

            // 等待活动面板
            BaseWindow refreshWindow = null;

            while (refreshWindow == null)
            {
                refreshWindow = GameGlobals.GetInstance().GetGuiManager().FindWindow<PartnerRecruitWindow>();

                yield return null;
            }

            var element = refreshWindow.FindChildElement("Refresh");

            var pos = GameHelpers.GetUiScaledPosition(element.GameObject);
            // The guide mask takes ToScreenPosition coordinates while the arrow keeps the scaled
            // UI position, so both values are kept.
            var renderPos = ToScreenPosition(pos);

            // Removes the guide left by step one before placing a guide over the Refresh button.
            GameObject.Destroy(clickMask);
            var tempMask = CreateGuide((int)renderPos.x, (int)renderPos.y, element.ActualWidth, element.ActualHeight);

            var content = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-huobanstep9", false);

            // For a Refresh button at (300, 400) the arrow lands at (320, 365).
            var renderObject = CreateTargetArrow(ColorPalette.WhiteColor + content, (int)pos.x + 20, (int)pos.y - 30 - 5);
            clickbtn = false;

            Action action = () => { clickbtn = true; };
            var wt = refreshWindow as PartnerRecruitWindow;
            // Pressing Refresh sets clickbtn, ending the wait below.
            wt.RefreshCallback = action;

            // 点击刷新
            while (!clickbtn)
            {
                yield return null;
            }

            GameObject.Destroy(renderObject);
            GameObject.Destroy(tempMask);

            // Waits until both the arrow and the mask are really gone before showing anything new.
            while (renderObject != null || tempMask != null)
            {
                yield return null;
            }

            // Stays up only until the confirmation message box is found, then is replaced by a
            // guide over its right button.
            var overlayMask = CreateGuide(0, 0, 0, 0);

            BaseWindow renderingObject = null;

            while (renderingObject == null)
            {
                renderingObject = GameGlobals.GetInstance().GetGuiManager().FindWindow<MessageBox2>();

                yield return null;
            }

            // RightBtn is the button whose OkCallback is hooked below; the arrow is placed at (x +
            // 15, y - 23) from it.
            var element_ = renderingObject.FindChildElement("RightBtn");
            var pos_ = GameHelpers.GetUiScaledPosition(element_.GameObject);
            var renderPos_ = ToScreenPosition(pos_);

            GameObject.Destroy(overlayMask);
            var tempMask_ = CreateGuide((int)renderPos_.x, (int)renderPos_.y, element_.ActualWidth, element_.ActualHeight);

            // The same text key as the refresh arrow is reused for the confirmation arrow.
            var content_ = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-huobanstep9", false);

            var renderObject_ = CreateTargetArrow(ColorPalette.WhiteColor + content_, (int)pos_.x + 15, (int)pos_.y - 23);
            clickQueDingbtn = false;

            Action action_ = () => { clickQueDingbtn = true; };
            var lt_ = renderingObject as MessageBox2;
            // Only the OK path sets the flag, so the coroutine keeps waiting until that button is
            // used.
            lt_.OkCallback = action_;

            // 点击确定按钮
            while (!clickQueDingbtn)
            {
                yield return null;
            }

            GameObject.Destroy(renderObject_);
            GameObject.Destroy(tempMask_);

            while (renderObject_ != null || tempMask_ != null)
            {
                yield return null;
            }

            // Saves 2 only after the dialog's arrow and mask have been destroyed.
            SaveLessonStep(2);
            SetCurrentStep(GetCurrentStep() + 1);
        }

        //再次点击刷新
        IEnumerator ControlStep3()
        {
            var clickbtn = false;
            var clickQueDingbtn = false;

            // Repeats the refresh-and-confirm flow of step two with the huobanstep10 text, saving
            // 3 at the end.
            if (GameGlobals.GetInstance().GetLocalPlayerState().HasCompleted(100002))
            {
                SaveLessonStep(-1);
                SetCurrentStep(-1);
                RequestSender.GetInstance().SendSingleIdRequest(taskId);
                yield break;
            }

            BaseWindow refreshWindow = null;

            while (refreshWindow == null)
            {
                refreshWindow = GameGlobals.GetInstance().GetGuiManager().FindWindow<PartnerRecruitWindow>();

                yield return null;
            }

            var element = refreshWindow.FindChildElement("Refresh");

            var pos = GameHelpers.GetUiScaledPosition(element.GameObject);
            var renderPos = ToScreenPosition(pos);

            GameObject.Destroy(clickMask);
            var tempMask = CreateGuide((int)renderPos.x, (int)renderPos.y, element.ActualWidth, element.ActualHeight);

            var content = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-huobanstep10", false);

            var renderObject = CreateTargetArrow(ColorPalette.WhiteColor + content, (int)pos.x + 20, (int)pos.y - 30 - 5);
            clickbtn = false;

            Action action = () => { clickbtn = true; };
            var wt = refreshWindow as PartnerRecruitWindow;
            wt.RefreshCallback = action;

            // 点击刷新
            while (!clickbtn)
            {
                yield return null;
            }

            GameObject.Destroy(renderObject);
            GameObject.Destroy(tempMask);

            while (renderObject != null || tempMask != null)
            {
                yield return null;
            }

            var overlayMask = CreateGuide(0, 0, 0, 0);

            BaseWindow renderingObject = null;

            while (renderingObject == null)
            {
                renderingObject = GameGlobals.GetInstance().GetGuiManager().FindWindow<MessageBox2>();

                yield return null;
            }

            var element_ = renderingObject.FindChildElement("RightBtn");
            var pos_ = GameHelpers.GetUiScaledPosition(element_.GameObject);
            var renderPos_ = ToScreenPosition(pos_);

            GameObject.Destroy(overlayMask);
            var tempMask_ = CreateGuide((int)renderPos_.x, (int)renderPos_.y, element_.ActualWidth, element_.ActualHeight);

            var content_ = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-huobanstep10", false);

            var renderObject_ = CreateTargetArrow(ColorPalette.WhiteColor + content_, (int)pos_.x + 15, (int)pos_.y - 23);
            clickQueDingbtn = false;

            Action action_ = () => { clickQueDingbtn = true; };
            var lt_ = renderingObject as MessageBox2;
            lt_.OkCallback = action_;

            // 点击确定按钮
            while (!clickQueDingbtn)
            {
                yield return null;
            }

            GameObject.Destroy(renderObject_);
            GameObject.Destroy(tempMask_);

            while (renderObject_ != null || tempMask_ != null)
            {
                yield return null;
            }

            // Records the second refresh as done so the next step guides the recruit button.
            SaveLessonStep(3);
            SetCurrentStep(GetCurrentStep() + 1);
        }

        //选择一个伙伴招募
        IEnumerator ControlStep4()
        {
            var clickbtn = false;
            var isStop = false;
            var clickQueDingbtn = false;

            if (GameGlobals.GetInstance().GetLocalPlayerState().HasCompleted(100002))
            {
                SaveLessonStep(-1);
                SetCurrentStep(-1);
                RequestSender.GetInstance().SendSingleIdRequest(taskId);
                yield break;
            }

            // 等待伙伴面板
            BaseWindow refreshWindow = null;

            while (refreshWindow == null)
            {
                refreshWindow = GameGlobals.GetInstance().GetGuiManager().FindWindow<PartnerRecruitWindow>();

                yield return null;
            }

            // The Recruit element is targeted here instead of Refresh; the arrow goes at (x + 15,
            // y - 23).
            var element = refreshWindow.FindChildElement("Recruit");

            var pos = GameHelpers.GetUiScaledPosition(element.GameObject);
            var renderPos = ToScreenPosition(pos);

            GameObject.Destroy(clickMask);
            var tempMask = CreateGuide((int)renderPos.x, (int)renderPos.y, element.ActualWidth, element.ActualHeight);

            var content = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-huobanstep11", false);

            var renderObject = CreateTargetArrow(ColorPalette.WhiteColor + content, (int)pos.x + 5 + 10, (int)pos.y - 5 - 18);
            clickbtn = false;
            isStop = false;

            // The window passes a bool with the click; clickbtn ends the wait and isStop keeps the
            // bool for the check after cleanup.
            Action<bool> action = (can) =>
            {
                clickbtn = true;
                isStop = can;
            };

            var wt = refreshWindow as PartnerRecruitWindow;
            wt.RecruitCallback = action;

            // 点击伙伴按钮
            while (!clickbtn)
            {
                yield return null;
            }

            GameObject.Destroy(renderObject);
            GameObject.Destroy(tempMask);

            while (renderObject != null || tempMask != null)
            {
                yield return null;
            }

            // When the recruit was not allowed the lesson is closed and ends here.
            if (!isStop)
            {
                SaveLessonStep(-1);
                SetCurrentStep(-1);
                yield break;
            }

            // Reached only when the recruit callback passed true; guides the player to the
            // confirmation dialog that follows.
            var overlayMask = CreateGuide(0, 0, 0, 0);

            BaseWindow renderingObject = null;

            while (renderingObject == null)
            {
                renderingObject = GameGlobals.GetInstance().GetGuiManager().FindWindow<MessageBox2>();

                yield return null;
            }

            var element_ = renderingObject.FindChildElement("RightBtn");
            var pos_ = GameHelpers.GetUiScaledPosition(element_.GameObject);
            var renderPos_ = ToScreenPosition(pos_);

            GameObject.Destroy(overlayMask);
            var tempMask_ = CreateGuide((int)renderPos_.x, (int)renderPos_.y, element_.ActualWidth, element_.ActualHeight);

            // Uses the huobanstep2 text for the confirm arrow.
            var content_ = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-huobanstep2", false);

            var renderObject_ = CreateTargetArrow(ColorPalette.WhiteColor + content_, (int)pos_.x + 15, (int)pos_.y - 23);
            clickQueDingbtn = false;

            Action action_ = () => { clickQueDingbtn = true; };

            var lt_ = renderingObject as MessageBox2;
            lt_.OkCallback = action_;

            // 点击确定按钮
            while (!clickQueDingbtn)
            {
                yield return null;
            }

            GameObject.Destroy(renderObject_);
            GameObject.Destroy(tempMask_);

            while (renderObject_ != null || tempMask_ != null)
            {
                yield return null;
            }

            // Sent only after the recruit was confirmed, before saving step 4.
            RequestSender.GetInstance().SendSingleIdRequest(taskId);

            SaveLessonStep(4);
            SetCurrentStep(GetCurrentStep() + 1);
        }

        //关闭选择伙伴界面
        IEnumerator ControlStep5()
        {
            var clickbtn = false;

            // 等待伙伴面板
            BaseWindow closeWindow = null;

            while (closeWindow == null)
            {
                closeWindow = GameGlobals.GetInstance().GetGuiManager().FindWindow<PartnerRecruitWindow>();

                yield return null;
            }

            // The close button gets only an arrow and no guide mask, unlike the earlier steps.
            var element = closeWindow.FindChildElement("close");

            var pos = GameHelpers.GetUiScaledPosition(element.GameObject);

            var content = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-guanbijiemian", false);

            var renderObject = CreateTargetArrow(ColorPalette.WhiteColor + content, (int)pos.x + 20, (int)pos.y - 30 - 5);
            clickbtn = false;

            Action action = () => { clickbtn = true; };
            var wt = closeWindow as PartnerRecruitWindow;
            // Pressing close sets clickbtn; nothing else on this window ends the wait.
            wt.CloseCallback = action;

            // 点击关闭按钮
            while (!clickbtn)
            {
                yield return null;
            }

            // The step is saved right away, without waiting for the arrow to be destroyed.
            GameObject.Destroy(renderObject);

            SaveLessonStep(5);
            SetCurrentStep(GetCurrentStep() + 1);
        }

        //去接取伙伴日常任务
        IEnumerator ControlStep6()
        {
            // Ends the lesson only when HasCompleted(100002) reports true and the quest taskId is
            // not yet completed; otherwise it goes on to guide the NPC talk.
            if (GameGlobals.GetInstance().GetLocalPlayerState().HasCompleted(100002) && !GameGlobals.GetInstance().Quest.IsCompleted(taskId))
            {
                SaveLessonStep(-1);
                SetCurrentStep(-1);
                RequestSender.GetInstance().SendSingleIdRequest(taskId);
                yield break;
            }

            // Read once before waiting, so the comparison below uses the quest current at the
            // start of this step.
            var questInfo = GameGlobals.GetInstance().Quest.GetCurrentQuest();
            BaseWindow info = null;

            while (info == null)
            {
                info = GameGlobals.GetInstance().GetGuiManager().FindWindow<NpcTalkPanel>();

                yield return null;
            }

            var npcId = (info.DataContext as NpcDialogPanel).GetNpcTaskId();

            // When the open talk panel belongs to another NPC the coroutine ends without saving
            // -1, leaving step 5 as the saved step.
            if (questInfo.CompleteTargetId != npcId)
            {
                yield break;
            }

            var open = false;

            var pos = GameHelpers.GetUiScaledPosition(info.GameObject);

            var content = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-renwustep5", false);

            // The arrow is placed relative to the panel itself: a panel at (100, 500) puts it at
            // (573, 251).
            var renderObject = CreateTargetArrow(ColorPalette.WhiteColor + content, (int)pos.x + 541 - 68, (int)pos.y - 243 - 6);
            open = false;

            Action action = () => { open = true; };
            var ct = info as NpcTalkPanel;
            var dataContext = ct.DataContext as NpcDialogPanel;
            // The callback is set on the dialog data context, not on the panel.
            dataContext.OnCompleteCallback = action;

            // 点击了前往
            while (!open)
            {
                // Re-found each frame; if the talk panel closes first the arrow is removed and the
                // coroutine ends without saving.
                info = GameGlobals.GetInstance().GetGuiManager().FindWindow<NpcTalkPanel>();

                if (info == null)
                {
                    GameObject.Destroy(renderObject);
                    yield break;
                }

                yield return null;
            }

            GameObject.Destroy(renderObject);

            while (renderObject != null)
            {
                yield return null;
            }

            // Saving and setting -1 here marks the whole lesson as complete.
            SaveLessonStep(-1);
            SetCurrentStep(-1);

            // 完成引导
            yield break;
        }
    }
}
