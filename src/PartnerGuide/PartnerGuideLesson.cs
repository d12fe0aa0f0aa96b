/*
 * Runs a two-step tutorial as coroutines: GetSteps yields GuideAutoTask and then GuideRecruit.
 * Each step polls once per frame for popups, points at UI elements with arrows and guide
 * highlights, and waits on callbacks it installs on those windows. GuideAutoTask skips the whole
 * lesson when a working partner has id 100021. Otherwise it leads from the main UI's auto-task
 * button to a partner NPC's dialog. It then leaves a zero-size guide as shieldObject, which
 * GuideRecruit destroys before highlighting the Recruit button and the confirm box's right button.
 * Step -1 is saved both on the normal finish and when an expected UI element is missing.
 */
using System.Collections;
using System.Collections.Generic;
using App;
using App.Attributes;
using App.Lessons2;
using App.Partner.Recruit;
using App.Player.Profile;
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

namespace PartnerGuide
{
    [Name("Lesson_HUOBAN")]
    class PartnerGuideLesson : LessonBase
    {
        /// <summary>
        /// Sent by SendSingleIdRequest both when the lesson is skipped and when it finishes.
        /// </summary>
        private const int NPCInstanceId = 100003;
        private GameObject shieldObject;
        public override GameConstants2.LessonType GetLessonType()
        {
            return GameConstants2.LessonType.LESSON_HUOBAN;
        }
        protected override System.Func<IEnumerator>[] GetSteps()
        {
            return new System.Func<IEnumerator>[]
            {
            () => GuideAutoTask(), 
            () => GuideRecruit()
            };
        }
        private IEnumerator GuideAutoTask()
        {
            // Records step 0 before any waiting; it is saved again once the recruit window is
            // open.
            this.SaveLessonStep(0);
            List<PlayerProfile2> _team = GameGlobals.GetInstance().GetLocalPlayerState().GetWorkingPartners();
            foreach (PlayerProfile2 role in _team)
            {
                // A working partner with this id means the lesson is skipped outright, with the
                // same request and step -1 as the normal finish.
                if (role.partnerId == 100021)
                {
                    this.SaveLessonStep(-1);
                    this.SetCurrentStep(-1);
                    RequestSender.GetInstance().SendSingleIdRequest(NPCInstanceId);
                    yield break;
                }
            }
            var _autoQuest = null as BaseWindow;
            // Waits without a timeout until the main UI popup exists.
            while (_autoQuest == null)
            {
                _autoQuest = GameGlobals.GetInstance().GetGuiManager().GetPopup<MainUiPanel>();
                yield return null;
            }
            var quest = _autoQuest.FindChildElement("autoTask");
            if (quest == null)
            {
                this.SaveLessonStep(-1);
                this.SetCurrentStep(-1);
                yield break;
            }
            var questPos = GameHelpers.GetUiScaledPosition(quest.GameObject);
            var questText = GameGlobals.GetInstance().GetCurrentUserData().Translate("xinshouzhiyin-huobanstep8", false);
            var http1 = this.CreateDepthArrow(ColorPalette.WhiteColor + questText, (int)questPos.x + 20, (int)questPos.y - 80);
            var clickAutoPath = false;
            var handle = _autoQuest as MainUiPanel;
            // Assignment replaces any handler already on the panel; the same holds for the other
            // callbacks set below.
            handle.onFindPathClosed = () =>
            {
                clickAutoPath = true;
            };
            while (!clickAutoPath)
            {
                yield return null;
            }
            GameObject.Destroy(http1);
            // Destroy takes effect at the end of the frame. The loop waits until Unity's null
            // comparison reports the arrow gone before moving on.
            while (http1 != null)
            {
                yield return null;
            }
            var ui = null as BaseWindow;
            while (ui == null)
            {
                ui = GameGlobals.GetInstance().GetGuiManager().GetPopup<NpcTalkPanel>();
                yield return null;
            }
            var npcId = (ui.DataContext as NpcDialogPanel).GetNpcTaskId();
            var npcTypeId = GameGlobals.GetInstance().GetDataManager().NpcTalk().GetItem(npcId);
            // Waits until the open NPC offers the partner function; the NPC is read again each frame.
            while (npcTypeId.Value.GetFunctionType() != GameConstants2.NPCFuncType.NPCFUNC_PARTNER)
            {
                yield return null;
                // If the talk panel has closed, ui is null and the old NPC id is kept, so the loop
                // keeps waiting. For the same reason ui is non-null once the loop ends.
                ui = GameGlobals.GetInstance().GetGuiManager().GetPopup<NpcTalkPanel>();
                if (ui != null)
                {
                    npcId = (ui.DataContext as NpcDialogPanel).GetNpcTaskId();
                    npcTypeId = GameGlobals.GetInstance().GetDataManager().NpcTalk().GetItem(npcId);
                }
            }
            var npcContent = ui.FindChildElement("NPC_Content");
            if (npcContent == null)
            {
                this.SaveLessonStep(-1);
                this.SetCurrentStep(-1);
                yield break;
            }
            var npcPos = GameHelpers.GetUiScaledPosition(npcContent.GameObject);
            var npcText = GameGlobals.GetInstance().GetCurrentUserData().Translate("xinshouzhiyin-huobanstep1", false);
            var npcTip = this.CreateTargetArrow(ColorPalette.WhiteColor + npcText, (int)npcPos.x + 10, (int)npcPos.y - 20 - 5);
            var open = false;
            var isClose = false;
            var npcUi = ui as NpcTalkPanel;
            npcUi.onPartnerClosed = () =>
            {
                open = true;
            };
            npcUi.onCloseCallback = () =>
            {
                isClose = true;
            };
            // The step stops if the talk panel disappears or its close callback fires. The arrow
            // is removed, and the step is neither saved nor changed.
            while (!open)
            {
                if (GameGlobals.GetInstance().GetGuiManager().GetPopup<NpcTalkPanel>() == null)
                {
                    GameObject.Destroy(npcTip);
                    yield break;
                }
                if (isClose)
                {
                    isClose = false;
                    GameObject.Destroy(npcTip);
                    yield break;
                }
                yield return null;
            }
            var npcRecruitUi = null as PartnerRecruitWindow;
            // Polls once per frame until the window exists.
            while (npcRecruitUi == null)
            {
                npcRecruitUi = GameGlobals.GetInstance().GetGuiManager().GetPopup<PartnerRecruitWindow>();
                if (npcRecruitUi != null)
                {
                    // The zero-size guide is tracked in SpawnedObjects and kept in shieldObject so
                    // GuideRecruit can destroy it.
                    this.shieldObject = this.CreateGuide(0, 0, 0, 0);
                    this.SpawnedObjects.Add(this.shieldObject);
                    break;
                }
                yield return null;
            }
            GameObject.Destroy(npcTip);
            this.SaveLessonStep(0);
            this.SetCurrentStep(this.GetCurrentStep() + 1);
        }
        private IEnumerator GuideRecruit()
        {
            // These flags are written only by the recruit callback installed below.
            var clickbtn = false;
            var isStop = false;
            var npcRecruitUi = null as BaseWindow;
            while (npcRecruitUi == null)
            {
                npcRecruitUi = GameGlobals.GetInstance().GetGuiManager().GetPopup<PartnerRecruitWindow>();
                yield return null;
            }
            var recruit = npcRecruitUi.FindChildElement("Recruit");
            if (recruit == null)
            {
                this.SaveLessonStep(-1);
                this.SetCurrentStep(-1);
                yield break;
            }

            var recruitPos = GameHelpers.GetUiScaledPosition(recruit.GameObject);
            // Guides are placed with the converted screen position, while arrows use the scaled UI
            // position directly.
            var recruitScreenPos = ToScreenPosition(recruitPos);
            GameObject.Destroy(this.shieldObject);
            var aim = this.CreateGuide((int)recruitScreenPos.x, (int)recruitScreenPos.y, recruit.ActualWidth, recruit.ActualHeight);

            var recruitText = GameGlobals.GetInstance().GetCurrentUserData().Translate("xinshouzhiyin-huobanstep2", false);
            var http2 = this.CreateTargetArrow(ColorPalette.WhiteColor + recruitText, (int)recruitPos.x + 5 + 10, (int)recruitPos.y - 5 - 18);
            clickbtn = false;
            isStop = false;
            var npcRecruitUiHandle = npcRecruitUi as PartnerRecruitWindow;
            npcRecruitUiHandle.RecruitCallback = (can) =>
               {
                   clickbtn = true;
                   isStop = can;
               };
            var Confirm_RecruitUi = null as BaseWindow;
            // Ends on the recruit callback or as soon as a MessageBox2 appears, whichever happens
            // first. If the box comes first, isStop is still false and the check below ends the
            // lesson.
            while (!clickbtn && Confirm_RecruitUi == null)
            {
                Confirm_RecruitUi = GameGlobals.GetInstance().GetGuiManager().GetPopup<MessageBox2>();
                yield return null;
            }
            GameObject.Destroy(http2);
            GameObject.Destroy(aim);
            while (http2 != null || aim != null)
            {
                yield return null;
            }
            // A recruit that reports false ends the lesson.
            if (!isStop)
            {
                this.SaveLessonStep(-1);
                this.SetCurrentStep(-1);
                yield break;
            }

            // A temporary zero-size guide covers the wait for the confirm box and is destroyed
            // before the right button is highlighted.
            var shield = this.CreateGuide(0, 0, 0, 0);
            while (Confirm_RecruitUi == null)
            {
                Confirm_RecruitUi = GameGlobals.GetInstance().GetGuiManager().GetPopup<MessageBox2>();
                yield return null;
            }
            var rightBtn = Confirm_RecruitUi.FindChildElement("RightBtn");
            if (rightBtn == null)
            {
                this.SaveLessonStep(-1);
                this.SetCurrentStep(-1);
                yield break;
            }

            var rightBtnPos = GameHelpers.GetUiScaledPosition(rightBtn.GameObject);
            var rightBtnScreenPos = ToScreenPosition(rightBtnPos);
            GameObject.Destroy(shield);
            var aim1 = this.CreateGuide((int)rightBtnScreenPos.x, (int)rightBtnScreenPos.y, rightBtn.ActualWidth, rightBtn.ActualHeight);
            var RecuritRightText = GameGlobals.GetInstance().GetCurrentUserData().Translate("xinshouzhiyin-huobanstep2", false);
            var http3 = this.CreateTargetArrow(ColorPalette.WhiteColor + RecuritRightText, (int)rightBtnPos.x + 15, (int)rightBtnPos.y-23);
            var clickQueDingbtn = false;
            var Confirm_RecruitUiHandle = Confirm_RecruitUi as MessageBox2;
            Confirm_RecruitUiHandle.OkCallback = () =>
            {
                clickQueDingbtn = true;
            };
            // Only the OK callback advances; closing the box some other way leaves this loop
            // waiting.
            while (!clickQueDingbtn)
            {
                yield return null;
            }
            GameObject.Destroy(http3);
            GameObject.Destroy(aim1);
            while (http3 != null || aim1 != null)
            {
                yield return null;
            }
            // Finishing sends the same NPC request as the skip path, then sets step -1.
            RequestSender.GetInstance().SendSingleIdRequest(NPCInstanceId);
            this.SaveLessonStep(-1);
            this.SetCurrentStep(-1);
        }
    }
}
