/*
 * Runs a tutorial that walks the player from expanding the main HUD dock, to opening the bag, to
 * clicking the bag's Cost tab and then its DaKai element, drawing arrows and highlight guides at
 * each target. Each step is a coroutine that polls once per frame with yield return null until its
 * window exists or its click flag is set. Steps hand off through SetCurrentStep and SaveLessonStep
 * and share the guideObject field, which the first step creates and the second destroys. The
 * lesson ends at step -1, either early when the bag lacks item 160053 or after the final click.
 */
using App.Events;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App;
using App.Attributes;
using App.Lessons2;
using App.Text2;
using ArmyEvents;
using Bag.Views;
using Client.Utilities;
using Game.UI.MainHud;
using GameDefinitions;
using MainUi;
using Messages;
using Ui;
using Widgets;
namespace Lessons
{
    /// <summary>
    /// The Name attribute value matches the LessonType member returned by GetLessonType.
    /// </summary>
    [Name("Lesson_HECHENGZHUANGBEI")]
    class ComposeEquipmentLesson : LessonBase
    {
        //合成锻造装备台
        private const int ForgeItemId = 160053;
        /// <summary>
        /// Zero-sized guide created in OpenDockStep once the bag window appears, and destroyed at
        /// the start of OpenCostTabStep.
        /// </summary>
        private GameObject guideObject;
        public override GameConstants2.LessonType GetLessonType()
        { return GameConstants2.LessonType.LESSON_HECHENGZHUANGBEI; }
        /// <summary>
        /// Steps run in array order; the first two move on with SetCurrentStep(GetCurrentStep() +
        /// 1), while OpenButtonStep finishes by setting -1.
        /// </summary>
        protected override Func<IEnumerator>[] GetSteps()
        { return new Func<IEnumerator>[] { OpenDockStep, OpenCostTabStep, OpenButtonStep }; }
        IEnumerator OpenDockStep()
        {
            SaveLessonStep(0);
            BaseWindow mainPanel = null;
            // The dock element is looked up on the main HUD window, so this polls every frame
            // until that window exists.
            while (mainPanel == null)
            {
                mainPanel = GameGlobals.GetInstance().GetGuiManager().GetWindow<MainUiPanel>();
                yield return null;
            }
            GuiElement dockElement = mainPanel.FindChildElement("LSDock");
            Vector3 dockPosition = GameHelpers.GetUiScaledPosition(dockElement.GameObject);
            // The arrow's y is the dock's scaled y minus 27 (20 + 7); for example, a dock at y=300
            // puts the arrow at y=273.
            string dockText = GameGlobals.GetInstance().GetCurrentUserData().GetLocalizedString("xinshouzhiyin-dianjizhankai", false); GameObject dockArrow = CreateDepthArrow(ColorPalette.WhiteColor + dockText, (int)dockPosition.x,
            (int)dockPosition.y - 20 - 7);
            bool open = false;
            // The handler unsubscribes itself, so only the first LessonDockOpen event after this
            // point sets open.
            EventSubscription sub = EventBus.Subscribe(MessageKeys.LessonDockOpen);
            sub.Handler = delegate(ArmyEvent args)
            {
                open = true;
                sub.Unsubscribe();
            };
            while (open == false)
            {
                yield return null;
            }
            UnityEngine.Object.Destroy(dockArrow);
            // Unity's Destroy takes effect later, so this loops until the reference compares equal
            // to null before going on.
            while (dockArrow != null)
            {
                yield return null;
            }
            // If the main panel's GameObject has gone, the step ends without saving or advancing.
            if (mainPanel.GameObject == null)
            {
                yield break;
            }
            // Half-second pause, counted down with each frame's deltaTime, before pointing at the
            // bag.
            float delay = 0.5f;
            while (delay > 0f)
            {
                delay -= Time.deltaTime;
                yield return null;
            }
            GuiElement bagElement = mainPanel.FindChildElement("Bag");
            Vector3 bagPosition = GameHelpers.GetUiScaledPosition(bagElement.GameObject);
            string bagText = GameGlobals.GetInstance().GetCurrentUserData().GetLocalizedString("xinshouzhiyin-chuanzhuangbei1", false); GameObject bagArrow = CreateDepthArrow(ColorPalette.WhiteColor + bagText, (int)bagPosition.x + 23,
            (int)bagPosition.y - 70 - 2);
            BaseWindow bagWindow = null;
            // Waits for the bag window to open; if the HUD reports itself closed meanwhile, the
            // arrow is removed and the step exits without advancing.
            while (bagWindow == null)
            {
                bagWindow = GameGlobals.GetInstance().GetGuiManager().GetWindow<BagWindow>();
                if (bagWindow == null)
                {
                    if ((mainPanel.DataContext as MainHudPanel).IsOpen == false)
                    {
                        UnityEngine.Object.Destroy(bagArrow);
                        while (bagArrow != null)
                        {
                            yield return null;
                        }
                        yield break;
                    }
                    yield return null;
                }
            }
            // Also added to SpawnedObjects, and kept in guideObject so OpenCostTabStep can replace
            // it.
            guideObject = CreateGuide(0, 0, 0, 0);
            SpawnedObjects.Add(guideObject);
            UnityEngine.Object.Destroy(bagArrow);
            while (bagArrow != null)
            {
                yield return null;
            }
            UnityEngine.Object.Destroy(bagArrow);
            while (bagArrow != null)
            {
                yield return null;
            }
            // Reached only after the bag opened: saves step 1 and moves to OpenCostTabStep.
            SaveLessonStep(1);
            SetCurrentStep(GetCurrentStep() + 1);
        }
        IEnumerator OpenCostTabStep()
        {
            BaseWindow bagWindow = null;
            while (bagWindow == null)
            {
                bagWindow = GameGlobals.GetInstance().GetGuiManager().GetWindow<BagWindow>();
                yield return null;
            }
            GuiElement costElement = bagWindow.FindChildElement("Cost");
            Vector3 costPosition = GameHelpers.GetUiScaledPosition(costElement.GameObject);
            // CreateGuide takes the converted screen position, while the arrow below uses the
            // UI-scaled position directly.
            Vector2 screenPosition = ToScreenPosition(costPosition);
            // Replaces the placeholder guide from OpenDockStep with one sized to the Cost element.
            UnityEngine.Object.Destroy(guideObject);
            GameObject costGuide = CreateGuide((int)screenPosition.x, (int)screenPosition.y, costElement.ActualWidth, costElement.ActualHeight);
            string costText = GameGlobals.GetInstance().GetCurrentUserData().GetLocalizedString("xinshouzhiyin-chuanzhuangbei2", false); GameObject costArrow = CreateTargetArrow(ColorPalette.WhiteColor + costText, (int)costPosition.x + 10, (int)costPosition.y -
            10 - 15);
            bool clicktabCost = false;
            BagWindow bagView = bagWindow as BagWindow;
            // Assigning CostTabAction replaces any earlier callback; waiting stops on the click or
            // when the bag window closes.
            bagView.CostTabAction = delegate{ clicktabCost = true;
            };
            while (clicktabCost == false && GameGlobals.GetInstance().GetGuiManager().GetWindow<BagWindow>() != null)
            {
                yield return null;
            }
            UnityEngine.Object.Destroy(costArrow);
            UnityEngine.Object.Destroy(costGuide);
            // Advances only if the bag is still open; if it closed, the step is neither saved nor
            // changed here.
            if (GameGlobals.GetInstance().GetGuiManager().GetWindow<BagWindow>() != null)
            {
                SetCurrentStep(GetCurrentStep() + 1);
            }
        }
        IEnumerator OpenButtonStep()
        {
            BaseWindow bagWindow = null;
            while (bagWindow == null)
            {
                bagWindow = GameGlobals.GetInstance().GetGuiManager().GetWindow<BagWindow>();
                yield return null;
            }
            bool chuan = false;
            var slots = GameGlobals.GetInstance().GetLocalPlayerState().BagItems;
            // Key 160053 is the same value as ForgeItemId; without that item in BagItems the
            // lesson jumps to -1 and no highlight is shown.
            if (slots.ContainsKey(160053) == true)
            {
                chuan = true;
            }
            if (chuan == false)
            {
                SetCurrentStep(-1);
                SaveLessonStep(-1);
                yield break;
            }
            GameObject placeholderGuide = CreateGuide(0, 0, 0, 0);
            GuiElement openElement = bagWindow.FindChildElement("DaKai");
            Vector3 openPosition = GameHelpers.GetUiScaledPosition(openElement.GameObject);
            Vector2 screenPosition = ToScreenPosition(openPosition);
            UnityEngine.Object.Destroy(placeholderGuide);
            // The guide is sized to the DaKai element's actual width and height at its screen
            // position.
            GameObject openGuide = CreateGuide((int)screenPosition.x, (int)screenPosition.y, openElement.ActualWidth, openElement.ActualHeight);
            string openText = GameGlobals.GetInstance().GetCurrentUserData().GetLocalizedString("xinshouzhiyin-chuanzhuangbei4", false); GameObject openArrow = CreateTargetArrow(ColorPalette.WhiteColor + openText, (int)openPosition.x + 10, (int)openPosition.y -
            10 - 15);
            bool clickdaKaiBtn = false;
            BagWindow bagView = bagWindow as BagWindow;
            // The DaKai highlight completes through the bag window's SkillTabAction, which this
            // assignment overwrites with the flag setter.
            bagView.SkillTabAction = delegate{ clickdaKaiBtn = true;
            };
            while (clickdaKaiBtn == false && GameGlobals.GetInstance().GetGuiManager().GetWindow<BagWindow>() != null)
            {
                yield return null;
            }
            UnityEngine.Object.Destroy(openArrow);
            UnityEngine.Object.Destroy(openGuide);
            // If the bag window closed instead of being clicked, the step exits without saving,
            // leaving the stored step unchanged.
            if (GameGlobals.GetInstance().GetGuiManager().GetWindow<BagWindow>() == null)
            {
                yield break;
            }
            while (openArrow != null)
            {
                yield return null;
            }
            // After the click and once the arrow is really destroyed, the lesson is saved and set
            // to -1.
            SaveLessonStep(-1);
            SetCurrentStep(-1);
        }
    }
}
