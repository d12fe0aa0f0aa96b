/*
 * Runs a four-step guided tutorial over the talisman windows. GetSteps returns the steps in order,
 * and each step is a coroutine that polls once per frame until the window it needs exists. It then
 * places a hint arrow and a highlight guide over one child element and sets a callback on that
 * window or its model. The callback sets a captured local flag, and the step waits for that flag.
 * Once it is set, the step destroys its hint objects, waits until they are gone, saves its
 * progress and moves to the next step. The blockerOverlay field is the only state passed between
 * steps, going from the dock step to the find-treasure step.
 */
using App.Events;
namespace Tutorials
{
    using System;
    using System.Collections;
    using App;
    using App.Attributes;
    using App.Events;
    using App.Lessons2;
    using App.Talismans;
    using App.Text2;
    using ArmyEvents;
    using Client.Utilities;
    using Game.UI.MainHud;
    using GameDefinitions;
    using MainUi;
    using Messages;
    using TalismanBagModels;
    using TalismanBagViews;
    using Ui;
    using Ui.Talisman;
    using UnityEngine;
    using Widgets;

    [Name("Lesson_FABAO")]
    class FaBaoGuideLesson : LessonBase
    {
        /// <summary>
        /// Created as a zero-sized guide in OpenDockStep once TalismanPanel appears and added to
        /// SpawnedObjects. FindTreasureStep destroys it just before drawing its own highlight.
        /// </summary>
        private GameObject blockerOverlay;

        public override GameConstants2.LessonType GetLessonType()
        {
            return GameConstants2.LessonType.LESSON_FABAO;
        }

        protected override Func<IEnumerator>[] GetSteps()
        {
            // Order matters because each step waits for a window that the player opens while
            // acting on the previous step. The value saved at the end of the step at index i is i
            // + 1, which is the index of the next step; the last step saves -1.
            return new Func<IEnumerator>[] { OpenDockStep, FindTreasureStep, OneFindStep, FaBaoStep };
        }

        private IEnumerator OpenDockStep()
        {
            // Records 0 as soon as the step starts, before any waiting.
            SaveLessonStep(0);
            BaseWindow mainUi = null;
            // The yield also runs on the frame the window is found, so the element lookup happens
            // one frame later.
            while (mainUi == null)
            {
                mainUi = GameGlobals.GetInstance().GetGuiManager().FindWindow<MainUiPanel>();
                yield return null;
            }
            GuiElement element = mainUi.FindChildElement("LSDock");
            Vector3 pos = GameHelpers.GetUiScaledPosition(element.GameObject);
            string text = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-dianjizhankai", false);
            // The arrow sits 27 units below the dock (20 + 7). For example, a dock at (300, 150)
            // puts the arrow at (300, 123). This text comes from the current user data, while most
            // later hints read the data manager's text table.
            GameObject dockHint = CreateDepthArrow(ColorPalette.WhiteColor + text, (int) pos.x, (int) pos.y - 20 - 7);
            bool open = false;
            // The handler unsubscribes itself, so only the first LessonDockOpen message sets the
            // captured flag that the loop below polls.
            EventSubscription sub = EventBus.Subscribe(MessageKeys.LessonDockOpen);
            sub.Handler = delegate (ArmyEvent args) {
                open = true;
                sub.Unsubscribe();
            };
            while (!open)
            {
                yield return null;
            }
            // Unity destroys objects at the end of the frame, and a destroyed object compares
            // equal to null, so this loop waits until the arrow is actually gone.
            UnityEngine.Object.Destroy(dockHint);
            while (dockHint != null)
            {
                yield return null;
            }
            // If the main UI object has been destroyed in the meantime, the step ends without
            // saving or advancing.
            if (mainUi.GameObject == null)
            {
                yield break;
            }
            // Subtracts frame time from the timer, so about half a second passes before the
            // Talisman element is looked up.
            float waitTimer = 0.5f;
            while (waitTimer > 0f)
            {
                waitTimer -= Time.deltaTime;
                yield return null;
            }
            GuiElement element2 = mainUi.FindChildElement("Talisman");
            // Every bail-out in this class records -1 as both the saved step and the current step.
            if (element2 == null)
            {
                SaveLessonStep(-1);
                SetCurrentStep(-1);
                yield break;
            }
            Vector3 vector2 = GameHelpers.GetUiScaledPosition(element2.GameObject);
            string text2 = GameGlobals.GetInstance().GetDataManager().GetTextTable().GetText("xinshouzhiyin-wabao1", false);
            // The arrow is offset by +23 on x and -72 on y from the element's scaled position.
            GameObject talismanHint = CreateDepthArrow(ColorPalette.WhiteColor + text2, (int) vector2.x + 23, (int) vector2.y - 70 - 2);
            BaseWindow talismanPanel = null;
            // The loop ends in one of two ways. If TalismanPanel appears, a zero-sized guide is
            // kept in blockerOverlay and SpawnedObjects. If the MainHudPanel behind mainUi reports
            // it is closed, the arrow is removed and the step ends without progress.
            while (talismanPanel == null)
            {
                talismanPanel = GameGlobals.GetInstance().GetGuiManager().FindWindow<TalismanPanel>();
                if (talismanPanel != null)
                {
                    blockerOverlay = CreateGuide(0, 0, 0, 0);
                    SpawnedObjects.Add(blockerOverlay);
                    break;
                }
                if (!(mainUi.DataContext as MainHudPanel).IsOpen)
                {
                    UnityEngine.Object.Destroy(talismanHint);
                    while (talismanHint != null)
                    {
                        yield return null;
                    }
                    yield break;
                }
                yield return null;
            }
            UnityEngine.Object.Destroy(talismanHint);
            while (talismanHint != null)
            {
                yield return null;
            }
            // Saves 1 and advances to FindTreasureStep.
            SaveLessonStep(1);
            SetCurrentStep(GetCurrentStep() + 1);
        }

        private IEnumerator FindTreasureStep()
        {
            bool clickFindTreasure = false;
            BaseWindow window = null;
            while (window == null)
            {
                // Waits for the TalismanFindTab window, which is a different window from the
                // TalismanPanel found in the previous step.
                window = GameGlobals.GetInstance().GetGuiManager().FindWindow<TalismanFindTab>();
                yield return null;
            }
            GuiElement element = window.FindChildElement("FindTreasure");
            if (element == null)
            {
                SaveLessonStep(-1);
                SetCurrentStep(-1);
                yield break;
            }
            Vector3 pos = GameHelpers.GetUiScaledPosition(element.GameObject);
            // The guide takes screen coordinates, while the arrows below use the UI-scaled
            // position.
            Vector2 vector2 = ToScreenPosition(pos);
            UnityEngine.Object.Destroy(this.blockerOverlay);
            GameObject holeArea = CreateGuide((int) vector2.x, (int) vector2.y, element.ActualWidth, element.ActualHeight);
            TalismanFindTab findTab = window as TalismanFindTab;
            clickFindTreasure = false;
            // The callback is assigned rather than added, so it replaces whatever FindCallback
            // held before.
            findTab.FindCallback = delegate {
                clickFindTreasure = true;
            };
            string text2 = GameGlobals.GetInstance().GetDataManager().GetTextTable().GetText("xinshouzhiyin-wabao2", false);
            // The arrow is offset by +10 on x and -22 on y (10 + 12).
            GameObject hint = CreateTargetArrow(ColorPalette.WhiteColor + text2, (int) pos.x + 10, (int) pos.y - 10 - 12);
            while (!clickFindTreasure)
            {
                yield return null;
            }
            UnityEngine.Object.Destroy(hint);
            UnityEngine.Object.Destroy(holeArea);
            while ((hint != null) || (holeArea != null))
            {
                yield return null;
            }
            // Saves 2 and advances to OneFindStep.
            SaveLessonStep(2);
            SetCurrentStep(GetCurrentStep() + 1);
        }

        private IEnumerator OneFindStep()
        {
            bool clickOneFindTreasure = false;
            BaseWindow window = null;
            while (window == null)
            {
                window = GameGlobals.GetInstance().GetGuiManager().FindWindow<TalismanFindTab>();
                yield return null;
            }
            // A zero-sized guide is shown while the OneFind element is looked up; it is replaced
            // by the highlight once the element's position is known.
            GameObject holeArea = CreateGuide(0, 0, 0, 0);
            TalismanFindTab findTab = window as TalismanFindTab;
            GuiElement element = window.FindChildElement("OneFind");
            if (element == null)
            {
                SaveLessonStep(-1);
                SetCurrentStep(-1);
                yield break;
            }
            Vector3 pos = GameHelpers.GetUiScaledPosition(element.GameObject);
            Vector2 vector2 = ToScreenPosition(pos);
            UnityEngine.Object.Destroy(holeArea);
            GameObject hintOverlay = CreateGuide((int) vector2.x, (int) vector2.y, element.ActualWidth, element.ActualHeight);
            clickOneFindTreasure = false;
            // This button is detected through AutoGetCallback instead of the FindCallback used in
            // the previous step.
            findTab.AutoGetCallback = delegate {
                clickOneFindTreasure = true;
            };
            string text2 = GameGlobals.GetInstance().GetDataManager().GetTextTable().GetText("xinshouzhiyin-wabao3", false);
            GameObject hint = CreateTargetArrow(ColorPalette.WhiteColor + text2, (int) pos.x + 10, (int) pos.y - 10 - 12);
            while (!clickOneFindTreasure)
            {
                yield return null;
            }
            UnityEngine.Object.Destroy(hint);
            UnityEngine.Object.Destroy(hintOverlay);
            while ((hint != null) || (hintOverlay != null))
            {
                yield return null;
            }
            // Saves 3 and advances to FaBaoStep.
            SaveLessonStep(3);
            SetCurrentStep(GetCurrentStep() + 1);
        }

        private IEnumerator FaBaoStep()
        {
            // One flag for each of the three clicks this step waits for in turn: the FaBao
            // element, the first item in the bag, and ChanShang.
            bool clickFaBao = false;
            bool clickTheFirstFaBao = false;
            bool clickAdorn = false;
            BaseWindow window = null;
            while (window == null)
            {
                window = GameGlobals.GetInstance().GetGuiManager().FindWindow<TalismanPanel>();
                yield return null;
            }
            GameObject holeArea = CreateGuide(0, 0, 0, 0);
            TalismanPanel talismanPanel = window as TalismanPanel;
            GuiElement element = window.FindChildElement("FaBao");
            Vector3 pos = GameHelpers.GetUiScaledPosition(element.GameObject);
            Vector2 vector2 = ToScreenPosition(pos);
            UnityEngine.Object.Destroy(holeArea);
            GameObject fabaoOverlay = CreateGuide((int) vector2.x, (int) vector2.y, element.ActualWidth, element.ActualHeight);
            clickFaBao = false;
            // A click on the panel is detected through its PendingAction.
            talismanPanel.PendingAction = delegate {
                clickFaBao = true;
            };
            string text2 = GameGlobals.GetInstance().GetDataManager().GetTextTable().GetText("xinshouzhiyin-wabao4", false);
            // The offset here is -25 on y (10 + 15), while the other find steps use -22.
            GameObject fabaoHint = CreateTargetArrow(ColorPalette.WhiteColor + text2, (int) pos.x + 10, (int) pos.y - 10 - 15);
            while (!clickFaBao)
            {
                yield return null;
            }
            UnityEngine.Object.Destroy(fabaoHint);
            UnityEngine.Object.Destroy(fabaoOverlay);
            while ((fabaoHint != null) || (fabaoOverlay != null))
            {
                yield return null;
            }
            BaseWindow bagWindow = null;
            while (bagWindow == null)
            {
                // Waits for the TalismanBagTab window, which is reached after the FaBao click.
                bagWindow = GameGlobals.GetInstance().GetGuiManager().FindWindow<TalismanBagTab>();
                yield return null;
            }
            holeArea = CreateGuide(0, 0, 0, 0);
            TalismanBagTab bagTab = bagWindow as TalismanBagTab;
            Vector3 vector3 = GameHelpers.GetUiScaledPosition(bagWindow.GameObject);
            Vector3 vector5 = GameHelpers.GetUiScaledPosition(window.GameObject);
            Vector2 vector4 = ToScreenPosition(vector5);
            UnityEngine.Object.Destroy(holeArea);
            // The guide is placed from the TalismanPanel window's screen position using fixed
            // offsets of +581 and +199 and a fixed size of 78 by 67. For example, a window at
            // (100, 50) puts the guide at (681, 249).
            GameObject firstOverlay = CreateGuide((int) vector4.x + 580 + 1, (int) vector4.y + 198 + 1, 78, 67);
            // The flag for this click is set through the PendingAction of the bag tab's model, not
            // of the view.
            clickTheFirstFaBao = false;
            (bagTab.DataContext as TalismanBagModel).PendingAction = delegate {
                clickTheFirstFaBao = true;
            };
            string text3 = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-wabao5", false);
            // The arrow is placed from the bag window's scaled position at +595 on x and -233 on
            // y.
            GameObject firstHint = CreateTargetArrow(ColorPalette.WhiteColor + text3, (int) vector3.x + 625 - 30, (int) vector3.y - 238 + 5);
            // Sets a two-second grace period for the case where there are no pending talismans to
            // click.
            float waitTimer = 2f;
            while (!clickTheFirstFaBao)
            {
                // When the pending list is empty, the inner loop spends all of the remaining timer
                // without rechecking the list. The timer is never reset, so once it has run out,
                // any frame with an empty list ends the lesson. For example, if items appear at
                // 1.5 s, the check after 2 s finds them and the wait for the click goes on.
                if (GameGlobals.GetInstance().GetLocalPlayerState().Craft.GetPendingTalismans().Count < 1)
                {
                    while (waitTimer > 0f)
                    {
                        waitTimer -= Time.deltaTime;
                        yield return null;
                    }
                }
                if ((waitTimer <= 0f) && (GameGlobals.GetInstance().GetLocalPlayerState().Craft.GetPendingTalismans().Count < 1))
                {
                    SaveLessonStep(-1);
                    SetCurrentStep(-1);
                    yield break;
                }
                yield return null;
            }
            UnityEngine.Object.Destroy(firstHint);
            UnityEngine.Object.Destroy(firstOverlay);
            while ((firstHint != null) || (firstOverlay != null))
            {
                yield return null;
            }
            holeArea = CreateGuide(0, 0, 0, 0);
            // ChanShang is looked up on the bag window, not on the TalismanPanel.
            GuiElement chanShang = bagWindow.FindChildElement("ChanShang");
            if (chanShang == null)
            {
                SaveLessonStep(-1);
                SetCurrentStep(-1);
                yield break;
            }
            Vector3 vector6 = GameHelpers.GetUiScaledPosition(chanShang.GameObject);
            Vector2 chanShangScreenPos = ToScreenPosition(vector6);
            UnityEngine.Object.Destroy(holeArea);
            GameObject adornOverlay = CreateGuide((int) chanShangScreenPos.x, (int) chanShangScreenPos.y, chanShang.ActualWidth, chanShang.ActualHeight);
            clickAdorn = false;
            // The final click is detected through the bag tab view's PendingAction, which is
            // separate from the model's PendingAction used for the previous click.
            bagTab.PendingAction = delegate {
                clickAdorn = true;
            };
            string text4 = GameGlobals.GetInstance().GetDataManager().GetTextTable().GetText("xinshouzhiyin-wabao6", false);
            GameObject adornHint = CreateTargetArrow(ColorPalette.WhiteColor + text4, (int) vector6.x + 10, (int) vector6.y - 10 - 12);
            while (!clickAdorn)
            {
                yield return null;
            }
            UnityEngine.Object.Destroy(adornHint);
            UnityEngine.Object.Destroy(adornOverlay);
            while ((adornHint != null) || (adornOverlay != null))
            {
                yield return null;
            }
            // Finishing the lesson records the same -1 pair that the bail-out paths record.
            SaveLessonStep(-1);
            SetCurrentStep(-1);
        }
    }
}
