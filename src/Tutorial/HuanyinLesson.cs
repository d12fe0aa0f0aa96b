/*
 * Runs a five-step scripted tutorial as coroutines. Each step polls once per frame until a popup
 * exists, overlays a guide panel and a labelled arrow on one of its child elements, then waits for
 * a callback the step installs on that window before removing the overlay. SaveLessonStep records
 * progress so a resumed lesson can start part-way through. SetCurrentStep picks what runs next,
 * either by advancing one step or by jumping to a fixed value. The -1 written on the early exits
 * is the same value the last step writes when it finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App;
using App.Attributes;
using App.Events;
using App.Lessons2;
using App.Player.Profile;
using App.Story;
using App.Story.Models;
using App.Text2;
using App.Treasure;
using App.TreasureBox;
using Assistant.ViewModel;
using Client.Utilities;
using GameDefinitions;
using MainUi;
using Messages;
using Partners;
using Ui;
using Widgets;
namespace Tutorial
{
    /// <summary>
    /// Registers the lesson under this string key, which is separate from the enum value that
    /// GetLessonType returns.
    /// </summary>
    [Name("Lesson_HUANYIN")]
    internal class HuanyinLesson : LessonBase
    {
        public override GameConstants2.LessonType GetLessonType()
        {
            return GameConstants2.LessonType.LESSON_HUANYIN;
        }
        
        /// <summary>
        /// Order matters: index 0 is Step1. Any SetCurrentStep jump to a fixed number, such as 3 or
        /// -1, refers to this sequence.
        /// </summary>
        protected override Func<IEnumerator>[] GetSteps()
        {
            return new Func<IEnumerator>[]{ Step1, Step2, Step3, Step4, Step5 };
        }
        /// <summary>
        /// Opening dialog followed by the main-panel prompt. It saves 0 before the player dismisses
        /// the dialog, so a restart after that point resumes from this step.
        /// </summary>
        private IEnumerator Step1()
        {
            // A player who already holds unlock flag 2101 ends the lesson here before any UI is
            // touched. Steps four and five make the same check.
            if (GameGlobals.GetInstance().GetLocalPlayerState().HasUnlockFlag(2101))
            {
                SaveLessonStep(-1);
                SetCurrentStep(-1);
                yield break;
            }
            // The welcome signal goes out on both the UI manager and the event bus with 1. Step
            // five later sends 0 on the UI manager channel once the lesson completes.
            GameGlobals.GetInstance().GetUiManager().DispatchEvent("welcom:info", 1);
            EventBus.BroadcastEmpty(MessageKeys.WelcomeInfo);
            bool next = false;
            StoryTalkView dialogWnd = GameGlobals.GetInstance().GetGuiManager().OpenStoryTalk(false) as StoryTalkView;
            StoryTalkViewModel dataContext = dialogWnd.DataContext as StoryTalkViewModel;
            dataContext.PlayerName = GameGlobals.GetInstance().GetDataManager().GetHeroTable().GetItem(5000).Data.name;
            dataContext.NpcImage = "NPCPic/yutu";
            dataContext.Information = GameGlobals.GetInstance().GetDataManager().GetLanguage().GetText("yindao-kaichang1");
            // The dialog calls this condition when the player advances it. Setting the captured
            // flag releases the wait loop below, and returning true lets the dialog continue.
            dialogWnd.talkCondition = delegate(StoryTalkView self)
            {
                next = true;
                return true;
            };
            SaveLessonStep(0);
            while (!next)
            {
                yield return null;
            }
            // If partner 100001 is already owned, the treasure guidance is pointless. The step
            // saves 3 and jumps straight to step value 3. Step2 repeats this check in case the
            // partner list changed meanwhile.
            List<PlayerProfile2> partners = GameGlobals.GetInstance().GetLocalPlayerState().GetPartners();
            List<PlayerProfile2>.Enumerator enumerator = partners.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    PlayerProfile2 current = enumerator.Current;
                    if (current.partnerId == 100001)
                    {
                        SaveLessonStep(3);
                        SetCurrentStep(3);
                        yield break;
                    }
                }
            }
            finally
            {
                // The enumerator is disposed even when the coroutine exits through yield break
                // inside the loop.
                enumerator.Dispose();
            }
            BaseWindow mainPanel = null;
            // GetPopup returns null until the main panel is open, so this checks again once per
            // frame.
            while (mainPanel == null)
            {
                mainPanel = GameGlobals.GetInstance().GetGuiManager().GetPopup<MainUiPanel>();
                yield return null;
            }
            GameObject guideBlockPanel = new GameObject();
            // Set before the player opens the treasure window, so that window can read it when it
            // appears.
            AssistantViewModel.pendingActivityId = 9011;
            GuiElement treasureElement = mainPanel.FindChildElement("Treasure");
            Vector3 targetPoint = GameHelpers.GetUiScaledPosition(treasureElement.GameObject);
            Vector2 vector = LessonBase.ToScreenPosition(targetPoint);
            // The blocking guide is centred on the screen position of the "Treasure" element with
            // a fixed 100 by 90 hole. The arrow uses the unconverted UI point instead, shifted 114
            // right and 45 down.
            guideBlockPanel = CreateGuide(((int)vector.x), ((int)vector.y), 100, 90);
            string text = GameGlobals.GetInstance().GetCurrentUserData().Translate("longgongxunbao-zhiyin1", false);
            GameObject effectObj = CreateDepthArrow(ColorPalette.WhiteColor + text, ((int)targetPoint.x) + 114, ((int)targetPoint.y) - 45);
            bool clickTreasure = false;
            MainUiPanel mainUiPanel = mainPanel as MainUiPanel;
            // Completion is signalled when the treasure view closes, not when the button is
            // pressed.
            mainUiPanel.onTreasureClosed = delegate
            {
                clickTreasure = true;
            };
            while (!clickTreasure)
            {
                yield return null;
            }
            UnityEngine.Object.Destroy(effectObj);
            UnityEngine.Object.Destroy(guideBlockPanel);
            // Unity's Destroy only takes effect at the end of the frame, and destroyed objects
            // compare equal to null. This loop waits until both are really gone before the next
            // step builds its own overlay.
            while (effectObj != null || guideBlockPanel != null)
            {
                yield return null;
            }
            SetCurrentStep(GetCurrentStep() + 1);
        }
        /// <summary>
        /// Guides through the treasure page, then through the partners window that follows it.
        /// </summary>
        private IEnumerator Step2()
        {
            BaseWindow treasureWnd = null;
            while (treasureWnd == null)
            {
                treasureWnd = GameGlobals.GetInstance().GetGuiManager().GetPopup<TreasurePage>();
                yield return null;
            }
            List<PlayerProfile2> partners = GameGlobals.GetInstance().GetLocalPlayerState().GetPartners();
            List<PlayerProfile2>.Enumerator enumerator = partners.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    PlayerProfile2 current = enumerator.Current;
                    if (current.partnerId == 100001)
                    {
                        SaveLessonStep(3);
                        SetCurrentStep(3);
                        yield break;
                    }
                }
            }
            finally
            {
                enumerator.Dispose();
            }
            GuiElement childElement = null;
            // The target element depends on hero level. Below 10 it is "Check2", otherwise
            // "Check1". The arrow offset changes with it: for a target at x=300, the arrow goes at
            // 325 for level 12 and 300 for level 5. Both cases are drawn 20 units lower.
            if (GameGlobals.GetMainPlayer().GetActorInfo().Level < 10)
            {
                while (childElement == null)
                {
                    childElement = treasureWnd.FindChildElement("Check2");
                    yield return null;
                }
            }
            else
            {
                while (childElement == null)
                {
                    childElement = treasureWnd.FindChildElement("Check1");
                    yield return null;
                }
            }
            if (childElement == null)
            {
                SaveLessonStep(-1);
                SetCurrentStep(-1);
                yield break;
            }
            Vector3 targetPoint = GameHelpers.GetUiScaledPosition(childElement.GameObject);
            Vector2 vector = LessonBase.ToScreenPosition(targetPoint);
            // Here the guide hole uses the element's actual size rather than fixed numbers.
            GameObject guideBlockPanel = CreateGuide(((int)vector.x), ((int)vector.y), childElement.ActualWidth, childElement.ActualHeight);
            bool clickChallenge = false;
            TreasurePage treasurePage = treasureWnd as TreasurePage;
            // Like Step1, this step treats the closing of the treasure page as the player's
            // choice.
            treasurePage.OnClosed = delegate
            {
                clickChallenge = true;
            };
            string text = GameGlobals.GetInstance().GetDataManager().GetLanguage().Translate("yindao-kaichang2", false);
            GameObject effectObj = null;
            if (GameGlobals.GetMainPlayer().GetActorInfo().Level >= 10)
            {
                effectObj = CreateTargetArrow(ColorPalette.WhiteColor + text, ((int)targetPoint.x) + 25, ((int)targetPoint.y) - 10 - 10);
            }
            else
            {
                effectObj = CreateTargetArrow(ColorPalette.WhiteColor + text, ((int)targetPoint.x), ((int)targetPoint.y) - 10 - 10);
            }
            while (!clickChallenge)
            {
                yield return null;
            }
            UnityEngine.Object.Destroy(effectObj);
            UnityEngine.Object.Destroy(guideBlockPanel);
            while (effectObj != null || guideBlockPanel != null)
            {
                yield return null;
            }
            // A zero-sized guide panel stays up while the partners and treasure box popups are
            // still loading. It is destroyed once the target element has been found.
            GameObject guideBlockPanel2 = CreateGuide(0, 0, 0, 0);
            BaseWindow partnersWnd = null;
            while (partnersWnd == null)
            {
                partnersWnd = GameGlobals.GetInstance().GetGuiManager().GetPopup<PartnersWindow>();
                yield return null;
            }
            BaseWindow treasureBoxWnd = null;
            while (treasureBoxWnd == null)
            {
                treasureBoxWnd = GameGlobals.GetInstance().GetGuiManager().GetPopup<TreasureBoxPage>();
                yield return null;
            }
            // The treasure box page is hidden so the partners window element can be pointed at. On
            // the failure path just below, it is shown again before the lesson ends.
            treasureBoxWnd.GameObject.SetActive(false);
            GuiElement targetElement = partnersWnd.FindChildElement("maidian");
            if (targetElement == null)
            {
                treasureBoxWnd.GameObject.SetActive(true);
                SaveLessonStep(-1);
                SetCurrentStep(-1);
                yield break;
            }
            Vector3 targetPoint2 = GameHelpers.GetUiScaledPosition(targetElement.GameObject);
            LessonBase.ToScreenPosition(targetPoint2);
            UnityEngine.Object.Destroy(guideBlockPanel2);
            string text2 = GameGlobals.GetInstance().GetCurrentUserData().Translate("yindao-kaichang3", false);
            // The arrow is placed from the UI-space point, 15 right and 50 down.
            GameObject effectObj2 = CreateTargetArrow(ColorPalette.WhiteColor + text2, ((int)targetPoint2.x) + 15, ((int)targetPoint2.y) - 50);
            bool clickQueDingbtn = false;
            PartnersWindow partnersWindow = partnersWnd as PartnersWindow;
            partnersWindow.OnClosed = delegate
            {
                clickQueDingbtn = true;
            };
            while (!clickQueDingbtn)
            {
                yield return null;
            }
            UnityEngine.Object.Destroy(effectObj2);
            while (effectObj2 != null)
            {
                yield return null;
            }
            // Saves 2 only after the partners window has closed. A restart before then repeats
            // this whole step.
            SaveLessonStep(2);
            SetCurrentStep(GetCurrentStep() + 1);
        }
        /// <summary>
        /// Second dialog. Unlike Step1, it saves progress only after the player dismisses the
        /// dialog.
        /// </summary>
        private IEnumerator Step3()
        {
            GameGlobals.GetInstance().GetUiManager().DispatchEvent("welcom:info", 1);
            EventBus.BroadcastEmpty(MessageKeys.WelcomeInfo);
            bool next = false;
            StoryTalkView dialogWnd = GameGlobals.GetInstance().GetGuiManager().OpenStoryTalk(false) as StoryTalkView;
            StoryTalkViewModel dataContext = dialogWnd.DataContext as StoryTalkViewModel;
            dataContext.PlayerName = GameGlobals.GetInstance().GetDataManager().GetHeroTable().GetItem(5000).Data.name;
            dataContext.NpcImage = "NPCPic/yutu";
            dataContext.Information = GameGlobals.GetInstance().GetDataManager().GetLanguage().GetText("yindao-kaichang4");
            dialogWnd.talkCondition = delegate(StoryTalkView self)
            {
                next = true;
                return true;
            };
            while (!next)
            {
                yield return null;
            }
            SaveLessonStep(3);
            SetCurrentStep(GetCurrentStep() + 1);
        }
        /// <summary>
        /// Points at the main panel's "autoTask" element and waits for its find-path flow to close.
        /// </summary>
        private IEnumerator Step4()
        {
            if (GameGlobals.GetInstance().GetLocalPlayerState().HasUnlockFlag(2101))
            {
                SaveLessonStep(-1);
                SetCurrentStep(-1);
                yield break;
            }
            GameGlobals.GetInstance().GetUiManager().DispatchEvent("welcom:info", 1);
            EventBus.BroadcastEmpty(MessageKeys.WelcomeInfo);
            BaseWindow mainPanel = null;
            while (mainPanel == null)
            {
                mainPanel = GameGlobals.GetInstance().GetGuiManager().GetPopup<MainUiPanel>();
                yield return null;
            }
            GuiElement autoTaskElement = mainPanel.FindChildElement("autoTask");
            Vector3 targetPoint = GameHelpers.GetUiScaledPosition(autoTaskElement.GameObject);
            Vector2 vector = LessonBase.ToScreenPosition(targetPoint);
            string text = GameGlobals.GetInstance().GetCurrentUserData().Translate("yindao-kaichang5", false);
            // The hole is moved 5 units right of the element's converted screen position and sized
            // 144 by 151. The arrow sits 20 right and 80 down from the UI point.
            GameObject guideBlockPanel = CreateGuide(((int)vector.x) + 5, ((int)vector.y), 144, 151);
            GameObject effectObj = CreateTargetArrow(ColorPalette.WhiteColor + text, ((int)targetPoint.x + 20), ((int)targetPoint.y) - 80);
            bool clickAutoPath = false;
            MainUiPanel mainUiPanel = mainPanel as MainUiPanel;
            mainUiPanel.onFindPathClosed = delegate
            {
                clickAutoPath = true;
            };
            while (!clickAutoPath)
            {
                yield return null;
            }
            UnityEngine.Object.Destroy(effectObj);
            UnityEngine.Object.Destroy(guideBlockPanel);
            while (effectObj != null || guideBlockPanel != null)
            {
                yield return null;
            }
            // Writes 3 again rather than a higher value, then advances by one.
            SaveLessonStep(3);
            SetCurrentStep(GetCurrentStep() + 1);
        }
        /// <summary>
        /// Final step: guides the dungeon window, then waits for dungeon progress before closing
        /// the lesson.
        /// </summary>
        private IEnumerator Step5()
        {
            if (GameGlobals.GetInstance().GetLocalPlayerState().HasUnlockFlag(2101))
            {
                SaveLessonStep(-1);
                SetCurrentStep(-1);
                yield break;
            }
            GameGlobals.GetInstance().GetUiManager().DispatchEvent("welcom:info", 1);
            EventBus.BroadcastEmpty(MessageKeys.WelcomeInfo);
            BaseWindow dungeonWnd = null;
            while (dungeonWnd == null)
            {
                dungeonWnd = GameGlobals.GetInstance().GetGuiManager().GetPopup<DungeonWindow.DungeonWindow>();
                yield return null;
            }
            Vector3 targetPoint = GameHelpers.GetUiScaledPosition(dungeonWnd.GameObject);
            string text = GameGlobals.GetInstance().GetCurrentUserData().Translate("xinshouzhiyin-renwustep4", false);
            // The screen position is built by hand from half the screen size, with the y sign
            // flipped, instead of using ToScreenPosition. For a 1280 by 720 screen and a window at
            // (-100, 50), the guide goes to (645, 545). The arrow goes at (x+119, y-302).
            GameObject guideBtnObject = CreateGuide(Gui.GuiManager.ScreenWidth / 2 + ((int)targetPoint.x) + 105, Gui.GuiManager.ScreenHeight / 2 - ((int)targetPoint.y) + 235, 104, 106);
            GameObject effectObj = CreateImageTargetArrow(ColorPalette.WhiteColor + text, ((int)targetPoint.x) + 165 - 46, ((int)targetPoint.y) - 277 - 25, 104);
            bool clickDungeon = false;
            DungeonWindow.DungeonWindow dungeonWindow = dungeonWnd as DungeonWindow.DungeonWindow;
            dungeonWindow.PendingAction = delegate
            {
                clickDungeon = true;
            };
            // The wait also ends if the dungeon window closes without the pending action running,
            // so the lesson cannot hang on a dismissed window.
            while (!clickDungeon && GameGlobals.GetInstance().GetGuiManager().GetPopup<DungeonWindow.DungeonWindow>() != null)
            {
                yield return null;
            }
            UnityEngine.Object.Destroy(effectObj);
            UnityEngine.Object.Destroy(guideBtnObject);
            while (effectObj != null)
            {
                yield return null;
            }
            // Completion waits until MaxMapId reaches 2. It does not end merely because the
            // overlay went away.
            while (GameGlobals.GetMainPlayer().GetDungeonInfo().MaxMapId < 2)
            {
                yield return null;
            }
            SaveLessonStep(-1);
            SetCurrentStep(-1);
            // Sends the welcome signal with 0, on the UI manager channel only, after the lesson
            // has been marked finished.
            GameGlobals.GetInstance().GetUiManager().DispatchEvent("welcom:info", 0);
        }
    }
}
