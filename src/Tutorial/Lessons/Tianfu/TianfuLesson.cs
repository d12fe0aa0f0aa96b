/*
 * Walks the player through a two-step talent lesson. The first step opens the main UI's LSDock and
 * then the player entry. The second opens Talent on the player panel and then the attack, defense
 * and common tabs in order. The first step waits for a LessonDockOpen message on the event bus,
 * pauses half a second, then polls for the player panel, and gives up quietly if the main HUD
 * closes first. The second step repeats one stage per target: find the element or end the lesson,
 * highlight it, wait for a panel callback, destroy the markers, and wait until they are gone. The
 * bubbleMask field is created by the first step and destroyed by the second.
 */
namespace Tutorial.Lessons.Tianfu
{
    using System;
    using UnityEngine;
    using System.Collections;
    using Attr = App.Attributes.NameAttribute;
    using Object = UnityEngine.Object;
    using App;
    using App.Events;
    using App.Lessons2;
    using App.Talents2;
    using App.Text2;
    using Client.Utilities;
    using Game.UI.MainHud;
    using GameDefinitions;
    using MainUi;
    using Messages;
    using PlayerUi2;
    using Ui;
    using Widgets;

    [Attr("Lesson_TIANFU")]
    class TianfuLesson : LessonBase
    {
        /// <summary>
        /// Created when the player panel appears in JumpDianji and destroyed in JumpTianFu once the
        /// Talent element is found.
        /// </summary>
        private GameObject bubbleMask;
        public override GameConstants2.LessonType GetLessonType()
        {
            return GameConstants2.LessonType.LESSON_TIANFU;
        }

        protected override Func<IEnumerator>[] GetSteps()
        {
            // JumpDianji advances the step index by one on success, which hands control to
            // JumpTianFu, and that step expects bubbleMask to be set.
            return new Func<IEnumerator>[] { JumpDianji, JumpTianFu };
        }

        private IEnumerator JumpDianji()
        {
            // Progress 0 is saved on entry and raised to 1 only when the player panel opens.
            SaveLessonStep(0);

            BaseWindow storyView = null;
            while (storyView == null)
            {
                storyView = GameGlobals.GetInstance().GetGuiManager().FindWindow<MainUiPanel>();
                yield return null;
            }

            // Unlike the later lookups, LSDock is used without a null check.
            GuiElement Dock = storyView.FindChildElement("LSDock");
            Vector3 DockPosition = GameHelpers.GetUiScaledPosition(Dock.GameObject);
            string ClickImage = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-dianjizhankai", false);

            var DockImageRabbit = CreateDepthArrow(ColorPalette.WhiteColor + ClickImage, (int)DockPosition.x, (int)DockPosition.y - 20 - 7);

            bool isOpenDock = false;
            // The handler unsubscribes itself, so only the first LessonDockOpen message sets the
            // flag.
            var sub = EventBus.Subscribe(MessageKeys.LessonDockOpen);
            sub.Handler = args =>
            {
                isOpenDock = true;
                sub.Unsubscribe();
            };
            while (!isOpenDock)
            {
                yield return null;
            }
            // 销毁兔子箭头
            Object.Destroy(DockImageRabbit);

            // A destroyed UnityEngine.Object evaluates to false, so this waits until the arrow's
            // deferred destruction has happened.
            while (DockImageRabbit)
            {
                yield return null;
            }

            // If the main panel's object has gone away by now, the step ends without saving or
            // changing the step.
            if (storyView.GameObject == null)
            {
                yield break;
            }

            // Counts down by frame time, so at 60 frames per second this is about 30 frames before
            // the player arrow appears.
            float time = 0.5f; // 0.5秒后出现兔子箭头
            while (time > 0.0f)
            {
                time -= Time.deltaTime;
                yield return null;
            }

            GuiElement player = storyView.FindChildElement("Player");
            Vector3 playerPosition = GameHelpers.GetUiScaledPosition(player.GameObject);

            string n = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-huobanstep4", false);


            // The arrow sits 23 to the right of Player and 72 above it (70 + 2).
            GameObject PlayerImage = CreateDepthArrow(ColorPalette.WhiteColor + n, (int)playerPosition.x + 23, (int)playerPosition.y - 70 - 2);

            BaseWindow talentData = null;
            while (talentData == null)
            {
                talentData = GameGlobals.GetInstance().GetGuiManager().FindWindow<PlayerPanel>();

                if (talentData != null)
                {
                    // A zero-sized guide is stored in the field so that JumpTianFu can remove it
                    // after locating Talent.
                    bubbleMask = CreateGuide(0, 0, 0, 0);
                    SpawnedObjects.Add(bubbleMask);
                    break;
                }
                else
                {
                    // While the player panel is missing, the HUD view model is checked each frame.
                    // If the HUD is no longer open, the arrow is removed and the step ends without
                    // saving progress.
                    var File = storyView.DataContext as MainHudPanel;
                    if (!File.IsOpen)
                    {
                        Object.Destroy(PlayerImage);
                        while (PlayerImage)
                        {
                            yield return null;
                        }
                        yield break;
                    }
                }
                yield return null;
            }

            Object.Destroy(PlayerImage);

            while (PlayerImage)
            {
                yield return null;
            }

            // Both the saved progress and the current step advance only on this path.
            SaveLessonStep(1);
            SetCurrentStep(GetCurrentStep() + 1);
        }

        private IEnumerator JumpTianFu()
        {
            BaseWindow playerPanel = null;
            while (playerPanel == null)
            {
                playerPanel = GameGlobals.GetInstance().GetGuiManager().FindWindow<PlayerPanel>();
                yield return null;
            }

            // Every missing-element exit in this step ends the lesson with -1 for both the saved
            // progress and the current step.
            GuiElement tianFuData = playerPanel.FindChildElement("Talent");
            // 如果进的过快，没有加载出对应元素，则直接结束此方法跳转本课
            if (tianFuData == null)
            {
                SaveLessonStep(-1);
                SetCurrentStep(-1);
                yield break;
            }

            Vector3 tianFuPosition = GameHelpers.GetUiScaledPosition(tianFuData.GameObject);
            Vector2 tianFuScreenPosition = ToScreenPosition(tianFuPosition);

            // The placeholder left by JumpDianji is dropped here, just before the Talent highlight
            // replaces it.
            Object.Destroy(bubbleMask);

            GameObject taltentXing = CreateGuide((int)tianFuScreenPosition.x, (int)tianFuScreenPosition.y, tianFuData.ActualWidth, tianFuData.ActualHeight);

            var t = playerPanel as PlayerPanel;
            bool ClicktalentTarget = false;

            // Plain assignment replaces any handler already on OnTalentOpened. The tab callbacks
            // below work the same way.
            t.OnTalentOpened = () => { ClicktalentTarget = true; };

            string m = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-tianfu2", false);

            // The arrow is raised 25 units above the element (10 + 15) and shifted 10 to the
            // right, with the element's width passed in. All three tab arrows use the same
            // offsets.
            GameObject ImageTalent = CreateImageTargetArrow(ColorPalette.WhiteColor + m, (int)tianFuPosition.x + 10, (int)tianFuPosition.y - 10 - 15, tianFuData.ActualWidth);

            while (!ClicktalentTarget)
            {
                yield return null;
            }

            // 销毁兔子箭头和按钮引导框
            Object.Destroy(ImageTalent);
            Object.Destroy(taltentXing);

            // This waits for the deferred Destroy calls to complete, as Unity's null comparison
            // turns true only after the end of the frame.
            while (ImageTalent != null || taltentXing != null)
            {
                yield return null;
            }

            // 天赋面板上其他元素的寻找
            GameObject BGG = CreateGuide(0, 0, 0, 0);
            // TalentTabPage is looked up as a window of its own, polled each frame after the
            // Talent click.
            BaseWindow tabElement = null;
            while (tabElement == null)
            {
                tabElement = GameGlobals.GetInstance().GetGuiManager().FindWindow<TalentTabPage>();
                yield return null;
            }

            TalentTabPage t1 = tabElement as TalentTabPage;
            GuiElement AttackTab = tabElement.FindChildElement("AttackTab");
            // 如果进的过快，没有加载出对应元素，则直接结束此方法跳转本课
            if (AttackTab == null)
            {
                SaveLessonStep(-1);
                SetCurrentStep(-1);
                yield break;
            }
            Vector3 TackTabPosition = GameHelpers.GetUiScaledPosition(AttackTab.GameObject);
            Vector2 AttackTabScreenPosition = ToScreenPosition(TackTabPosition);
            // The zero-sized placeholder is destroyed only after the tab's position has been read.
            Object.Destroy(BGG);

            GameObject AttackTabXing = CreateGuide((int)AttackTabScreenPosition.x, (int)AttackTabScreenPosition.y, AttackTab.ActualWidth, AttackTab.ActualHeight);

            bool ClickTalentTab1 = false;
            // OnAttackDone sets the flag that ends this stage. OnDefenseDone and OnCommonDone do
            // the same for the next two stages.
            t1.OnAttackDone = () => { ClickTalentTab1 = true; };

            string n = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-tianfu3", false);

            GameObject AttackTabImage = CreateImageTargetArrow(ColorPalette.WhiteColor + n, (int)TackTabPosition.x + 10, (int)TackTabPosition.y - 10 - 15, AttackTab.ActualWidth);

            while (!ClickTalentTab1)
            {
                yield return null;
            }

            // 销毁炫光和引导箭头
            Object.Destroy(AttackTabImage);
            Object.Destroy(AttackTabXing);

            while (AttackTabImage != null || AttackTabXing != null)
            {
                yield return null;
            }

            // A fresh placeholder covers the lookup of the next tab. The same thing is repeated
            // before CommonTab.
            BGG = CreateGuide(0, 0, 0, 0);

            GuiElement DefenseTab = tabElement.FindChildElement("DefenseTab");
            // 如果进的过快，没有加载出对应元素，则直接结束此方法跳转本课
            if (DefenseTab == null)
            {
                SaveLessonStep(-1);
                SetCurrentStep(-1);
                yield break;
            }

            Vector3 DefenseTabPosition = GameHelpers.GetUiScaledPosition(DefenseTab.GameObject);
            Vector2 DefenseTabScreenPosition = ToScreenPosition(DefenseTabPosition);
            Object.Destroy(BGG);

            GameObject DefenseTabXing = CreateGuide((int)DefenseTabScreenPosition.x, (int)DefenseTabScreenPosition.y, DefenseTab.ActualWidth, DefenseTab.ActualHeight);

            bool ClickTalentTab2 = false;
            t1.OnDefenseDone = () => { ClickTalentTab2 = true; };

            string p = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-tianfu4", false);

            GameObject DefenseTabImage = CreateImageTargetArrow(ColorPalette.WhiteColor + p, (int)DefenseTabPosition.x + 10, (int)DefenseTabPosition.y - 10 - 15, DefenseTab.ActualWidth);

            while (!ClickTalentTab2)
            {
                yield return null;
            }

            // 销毁炫光和引导箭头
            Object.Destroy(DefenseTabImage);
            Object.Destroy(DefenseTabXing);

            while (DefenseTabImage != null || DefenseTabXing != null)
            {
                yield return null;
            }

            BGG = CreateGuide(0, 0, 0, 0);

            // CommonTab is the last target, and clicking it completes the lesson.
            GuiElement CommonTab = tabElement.FindChildElement("CommonTab");
            // 如果进的过快，没有加载出对应元素，则直接结束此方法跳转本课
            if (CommonTab == null)
            {
                SaveLessonStep(-1);
                SetCurrentStep(-1);
                yield break;
            }
            Vector3 CommonTabPosition = GameHelpers.GetUiScaledPosition(CommonTab.GameObject);
            Vector2 CommonTabScreenPosition = ToScreenPosition(CommonTabPosition);
            Object.Destroy(BGG);

            GameObject CommonTabXing = CreateGuide((int)CommonTabScreenPosition.x, (int)CommonTabScreenPosition.y, CommonTab.ActualWidth, CommonTab.ActualHeight);

            bool ClickTalentTab3 = false;
            t1.OnCommonDone = () => { ClickTalentTab3 = true; };

            string q = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-tianfu5", false);

            GameObject ClickTabCommon = CreateImageTargetArrow(ColorPalette.WhiteColor + q, (int)CommonTabPosition.x + 10, (int)CommonTabPosition.y - 10 - 15, CommonTab.ActualWidth);

            while (!ClickTalentTab3)
            {
                yield return null;
            }

            // 销毁炫光和引导箭头
            Object.Destroy(ClickTabCommon);
            Object.Destroy(CommonTabXing);

            while (ClickTabCommon != null || CommonTabXing != null)
            {
                yield return null;
            }

            // 结束本节的引导
            SaveLessonStep(-1);
            SetCurrentStep(-1);
        }

    }
}
