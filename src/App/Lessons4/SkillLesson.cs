/*
 * Runs a three-step skill tutorial as coroutines that GetSteps returns in the order InfoStep,
 * ChooseStep, UpgradeStep. Each step polls every frame for the window it needs and places a hint
 * arrow and a guide from CreateGuide over the target. It then waits for an event or a panel
 * callback to set a local flag, destroys its hint objects and waits until they compare null before
 * saving progress and moving on. The saved values 0, 1 and 2 match the steps' positions in
 * GetSteps. The value -1 is saved and set as the current step both on completion and when a needed
 * button is missing.
 */
namespace App.Lessons4
{ 
    using System;
    using System.Collections;
    using UnityEngine;
    using App.Events;
    using App.Attributes;
    using App.Lessons2;
    using App.Text2;
    using ArmyEvents;
    using Client.Utilities;
    using GameDefinitions;
    using Game.UI.MainHud;
    using MainUi;
    using global::Messages;
    using SkillPanels;
    using global::Ui;
    using global::Widgets;


    [Name("Lesson_JINENG")]
    internal class SkillLesson : LessonBase
    {
        /// <summary>
        /// Guide created once SkillPanel2 appears in InfoStep; it is kept in a field so UpgradeStep
        /// can pass it to Destroy as well, and it is also registered in SpawnedObjects.
        /// </summary>
        private GameObject Lesson_JINENG_Navigation;

        public override GameConstants2.LessonType GetLessonType()
        {
            return GameConstants2.LessonType.LESSON_JINENG;
        }

        protected override Func<IEnumerator>[] GetSteps()
        {
            return new Func<IEnumerator>[]
            {
                this.InfoStep,
                this.ChooseStep,
                this.UpgradeStep
            };
        }

        private IEnumerator InfoStep()
        {
            bool open = false;
            EventSubscription sub = null;
            this.SaveLessonStep(0);
            GameGlobals.GetInstance().GetUiManager().SetValue("skill:info", 1);
            BaseWindow skillView = null;
            // The loop yields once per frame until GetPopup finds the MainUiPanel, and it has no
            // time limit.
            while (skillView == null)
            {
                skillView = GameGlobals.GetInstance().GetGuiManager().GetPopup<MainUiPanel>();
                yield return null;
            }
            GuiElement dockElement = skillView.FindChildElement("LSDock");
            Vector3 dockPosition = GameHelpers.GetUiScaledPosition(dockElement.GameObject);
            string infoKey = GameGlobals.GetInstance().GetCurrentUserData().Translate("xinshouzhiyin-dianjizhankai", false);
            // The arrow sits 27 units below the LSDock position (20 plus 7), and both coordinates
            // are truncated to int.
            GameObject infoBubble = this.CreateDepthArrow(ColorPalette.WhiteColor + infoKey, (int)dockPosition.x, (int)dockPosition.y - 20 - 7);
            // The guide is anchored 129 units in from the bottom-right of the UI size and is 126
            // by 116; at 1280 by 720 it starts at (1151, 591).
            GameObject infoMask = this.CreateGuide(Gui.GuiManager.UiWidth - 129, Gui.GuiManager.UiHeight - 129, 126, 116);
            open = false;
            sub = EventBus.Subscribe(MessageKeys.LessonDockOpen);
            // The handler unsubscribes on its first call, so only the first LessonDockOpen message
            // after this point sets open.
            sub.Handler = args =>
            {
                open = true;
                sub.Unsubscribe();
            };
            while (!open)
            {
                yield return null;
            }
            // Unity destroys objects at the end of the frame, so the loop below waits until both
            // references compare null before the next hint is placed.
            UnityEngine.Object.Destroy(infoBubble);
            UnityEngine.Object.Destroy(infoMask);
            while (infoBubble != null || infoMask != null)
            {
                yield return null;
            }
            // If the main UI object is gone, the coroutine ends without saving step 1 or
            // advancing.
            if (skillView.GameObject == null)
            {
                yield break;
            }
            // The half-second delay is counted down with Time.deltaTime, so it can overshoot by up
            // to one frame.
            float remainingDelay = 0.5f;
            while (remainingDelay > 0f)
            {
                remainingDelay -= Time.deltaTime;
                yield return null;
            }
            GuiElement skillElement = skillView.FindChildElement("Skill");
            Vector3 skillPosition = GameHelpers.GetUiScaledPosition(skillElement.GameObject);
            string stepKey = GameGlobals.GetInstance().GetCurrentUserData().Translate("xinshouzhiyin-jinengstep1", false);
            GameObject stepBubble = this.CreateDepthArrow(ColorPalette.WhiteColor + stepKey, (int)skillPosition.x + 23, (int)skillPosition.y - 70 - 2);
            BaseWindow upgradeView = null;
            // Each pass does one of three things: it finds SkillPanel2, which ends the loop; it
            // waits a frame while the MainHudPanel is still open; or, once that panel has closed,
            // it removes the arrow and ends the step without advancing.
            while (upgradeView == null)
            {
                upgradeView = GameGlobals.GetInstance().GetGuiManager().GetPopup<SkillPanel2>();
                if (upgradeView != null)
                {
                    // Created with a zero rectangle; it is destroyed just after the loop exits,
                    // and UpgradeStep passes the same field to Destroy again.
                    this.Lesson_JINENG_Navigation = this.CreateGuide(0, 0, 0, 0);
                    this.SpawnedObjects.Add(this.Lesson_JINENG_Navigation);
                }
                else if ((skillView.DataContext as MainHudPanel).IsOpen)
                {
                    yield return null;
                }
                else
                {
                    UnityEngine.Object.Destroy(stepBubble);
                    while (stepBubble != null)
                    {
                        yield return null;
                    }
                    yield break;
                }
            }
            UnityEngine.Object.Destroy(stepBubble);
            UnityEngine.Object.Destroy(this.Lesson_JINENG_Navigation);
            while (stepBubble != null || this.Lesson_JINENG_Navigation != null)
            {
                yield return null;
            }
            this.SaveLessonStep(1);
            this.SetCurrentStep(this.GetCurrentStep() + 1);
        }

        private IEnumerator ChooseStep()
        {
            bool click = false;
            // Every step sets this value to 1, so it is 1 whichever step runs first; only the end
            // of UpgradeStep resets it to 0.
            GameGlobals.GetInstance().GetUiManager().SetValue("skill:info", 1);
            BaseWindow skillView = null;
            while (skillView == null)
            {
                skillView = GameGlobals.GetInstance().GetGuiManager().GetPopup<SkillPanel2>();
                yield return null;
            }
            GuiElement chooseElement = skillView.FindChildElement("BtnChoose");
            // Without BtnChoose, the lesson is ended the same way as a normal finish, by saving
            // and setting -1.
            if (chooseElement == null)
            {
                this.SaveLessonStep(-1);
                this.SetCurrentStep(-1);
                yield break;
            }
            Vector3 choosePosition = GameHelpers.GetUiScaledPosition(chooseElement.GameObject);
            // The guide rectangle uses the screen position from ToScreenPosition with the
            // element's actual size, while the arrow below uses the UI-scaled position directly.
            Vector2 chooseSize = LessonBase.ToScreenPosition(choosePosition);
            GameObject maskObject = this.CreateGuide((int)chooseSize.x, (int)chooseSize.y, chooseElement.ActualWidth, chooseElement.ActualHeight);
            SkillPanel2 chooseView = skillView as SkillPanel2;
            click = false;
            // Assigning replaces any callback already on the panel; only the first click matters
            // here.
            chooseView.ChooseCallback = () =>
            {
                click = true;
            };
            string stepKey = GameGlobals.GetInstance().GetCurrentUserData().Translate("xinshouzhiyin-jinengstep3", false);
            // The arrow is offset by +10 in x and -22 in y (10 plus 12) from the button.
            GameObject hintObject = this.CreateTargetArrow(ColorPalette.WhiteColor + stepKey, (int)choosePosition.x + 10, (int)choosePosition.y - 10 - 12);
            while (!click)
            {
                yield return null;
            }
            UnityEngine.Object.Destroy(maskObject);
            UnityEngine.Object.Destroy(hintObject);
            while (maskObject != null || hintObject != null)
            {
                yield return null;
            }
            this.SaveLessonStep(2);
            this.SetCurrentStep(this.GetCurrentStep() + 1);
        }

        private IEnumerator UpgradeStep()
        {
            bool clickUp = false;
            GameGlobals.GetInstance().GetUiManager().SetValue("skill:info", 1);
            BaseWindow skillView = null;
            while (skillView == null)
            {
                skillView = GameGlobals.GetInstance().GetGuiManager().GetPopup<SkillPanel2>();
                yield return null;
            }
            GuiElement upgradeElement = skillView.FindChildElement("BtnUpgrade");
            // As in ChooseStep, a missing BtnUpgrade ends the lesson with -1.
            if (upgradeElement == null)
            {
                this.SaveLessonStep(-1);
                this.SetCurrentStep(-1);
                yield break;
            }
            Vector3 upgradePosition = GameHelpers.GetUiScaledPosition(upgradeElement.GameObject);
            Vector2 upgradeSize = LessonBase.ToScreenPosition(upgradePosition);
            UnityEngine.Object.Destroy(this.Lesson_JINENG_Navigation);
            GameObject maskObject = this.CreateGuide((int)upgradeSize.x, (int)upgradeSize.y, upgradeElement.ActualWidth, upgradeElement.ActualHeight);
            SkillPanel2 upgradeView = skillView as SkillPanel2;
            clickUp = false;
            upgradeView.UpgradeCallback = () =>
            {
                clickUp = true;
            };
            string stepKey = GameGlobals.GetInstance().GetCurrentUserData().Translate("xinshouzhiyin-jinengstep2", false);
            GameObject hintObject = this.CreateTargetArrow(ColorPalette.WhiteColor + stepKey, (int)upgradePosition.x + 10, (int)upgradePosition.y - 10 - 12);
            while (!clickUp)
            {
                yield return null;
            }
            UnityEngine.Object.Destroy(hintObject);
            UnityEngine.Object.Destroy(maskObject);
            while (hintObject != null || maskObject != null)
            {
                yield return null;
            }
            // The finish order is: save -1, reset "skill:info" to 0, then set the current step to
            // -1.
            this.SaveLessonStep(-1);
            GameGlobals.GetInstance().GetUiManager().SetValue("skill:info", 0);
            this.SetCurrentStep(-1);
        }

        public SkillLesson()
        {
        }
    }
}
