/*
 * Walks the player through a two-step lesson. The first step goes from the main UI's XiaoZhuShou
 * element to the assistant panel and then to the player panel. The second goes through the player
 * panel's Foster entry, the partner tab's BtnFoster and then its BtnSave. Each stage polls the GUI
 * manager once per frame until a window exists, highlights a target with a guide frame and a
 * labelled arrow, and waits for a panel callback to set a local flag. It then destroys both
 * markers and waits until Unity reports them gone before moving on. The bubbleMask field carries a
 * placeholder guide from the first step to the second.
 */
namespace Tutorial.Lessons.Peiyang
{
    using System;
    using UnityEngine;
    using System.Collections;
    using Attr = App.Attributes.NameAttribute;
    using Object = UnityEngine.Object;
    using App;
    using App.Lessons2;
    using App.Partners.Ui;
    using App.Text2;
    using Assistant.UI;
    using Assistant.ViewModel;
    using Client.Utilities;
    using GameDefinitions;
    using MainUi;
    using PlayerUi2;
    using Ui;
    using Widgets;

    [Attr("Lesson_PEIYANG")]
    class PeiyangLesson : LessonBase
    {
        /// <summary>
        /// Set in JumpBuble once the player panel appears and destroyed in JumpChongwu after the
        /// Foster element is found, so a guide stays in place while the panel fills in.
        /// </summary>
        private GameObject bubbleMask;
        public override GameConstants2.LessonType GetLessonType()
        {
            return GameConstants2.LessonType.LESSON_PEIYANG;
        }

        /// <summary>
        /// JumpBuble ends by raising the current step by one, and JumpChongwu relies on the
        /// bubbleMask it leaves behind, so this array order matters.
        /// </summary>
        protected override Func<IEnumerator>[] GetSteps()
        {
            return new Func<IEnumerator>[] { JumpBuble, JumpChongwu };
        }

        private IEnumerator JumpBuble()
        {
            // Saves progress 0 on entry; it becomes 1 only after the player panel has been reached
            // below.
            SaveLessonStep(0);

            BaseWindow mainPanel = null;
            // yield return null resumes the coroutine on the next frame, so this polls once per
            // frame until the main panel exists.
            while (mainPanel == null)
            {
                mainPanel = GameGlobals.GetInstance().GetGuiManager().FindWindow<MainUiPanel>();
                yield return null;
            }

            GameObject InitializeXing = new GameObject(null);
            // The same id, 9011, is looked up through FindAssistant below, and it is reset to 0 if
            // the lesson is abandoned there.
            AssistantViewModel.pendingActivityId = 9011;

            var initializeElement = mainPanel.FindChildElement("XiaoZhuShou");
            var InitializeElementWorldPosition = GameHelpers.GetUiScaledPosition(initializeElement.GameObject);
            // The guide frame is placed in screen coordinates, while the depth arrow below takes
            // the UI-scaled world position shifted down by 45.
            var InitializeElementScreenPosition = ToScreenPosition(InitializeElementWorldPosition);
            InitializeXing = CreateGuide((int)InitializeElementScreenPosition.x, 
                (int)InitializeElementScreenPosition.y, 90, 90);

            string m = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-xiaozhushouzhankai", false);

            var ImageXiaoZhuShou = CreateDepthArrow(ColorPalette.WhiteColor + m, (int)InitializeElementWorldPosition.x, (int)InitializeElementWorldPosition.y - 45);


            GameObject BuleLight = new GameObject();
            BaseWindow LSPlayer = null;
            GameObject LSPlayer_Guide = new GameObject();

            while (LSPlayer == null)
            {
                var AssistantData = GameGlobals.GetInstance().Assistant.FindAssistant(9011);
                if (AssistantData != null)
                {
                    // If assistant 9011 already reports a second count of 1 or 2, the lesson stops
                    // here: the pending id is cleared and the step is set to -1 with no
                    // SaveLessonStep call.
                    if (AssistantData.GetSecondCount() == 1 || AssistantData.GetSecondCount() == 2)
                    {
                        AssistantViewModel.pendingActivityId = 0;
                        SetCurrentStep(-1);
                        yield break;
                    }
                }

                LSPlayer = GameGlobals.GetInstance().GetGuiManager().FindWindow<AssistantPanel>();
                if (LSPlayer != null)
                {
                    Vector3 LSPlayerWorldPosition = GameHelpers.GetUiScaledPosition(LSPlayer.GameObject);
                    Vector2 LSPlayerScreenPosition = ToScreenPosition(LSPlayerWorldPosition);
                    // The frame and the arrow sit at fixed offsets from the assistant panel's
                    // position. For example, a panel at screen (100, 50) gives a 150 by 60 frame
                    // at (840, 240).
                    BuleLight = CreateGuide((int)LSPlayerScreenPosition.x + 740, (int)LSPlayerScreenPosition.y + 190, 150, 60);

                    string n = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-huobanstep4", false);
                    LSPlayer_Guide = CreateTargetArrow(ColorPalette.WhiteColor + n, (int)LSPlayerWorldPosition.x + 750, (int)LSPlayerWorldPosition.y - 220);
                    break;
                }
                yield return null;
            }

            // The first arrow and highlight are removed only once the assistant panel has been
            // found.
            Object.Destroy(ImageXiaoZhuShou);
            Object.Destroy(InitializeXing);

            BaseWindow PlayerDataStep5 = null;
            while (PlayerDataStep5 == null)
            {
                PlayerDataStep5 = GameGlobals.GetInstance().GetGuiManager().FindWindow<PlayerPanel>();
                if (PlayerDataStep5 != null)
                {
                    // A zero-sized guide is kept in the field so that JumpChongwu can remove it
                    // later.
                    bubbleMask = CreateGuide(0, 0, 0, 0);
                    SpawnedObjects.Add(bubbleMask);
                    break;
                }
                yield return null;
            }

            Object.Destroy(LSPlayer_Guide);
            Object.Destroy(BuleLight);

            // Object.Destroy takes effect at the end of the frame, and Unity's overloaded null
            // comparison turns true only after that, so this loop waits out the actual removal.
            while (LSPlayer_Guide != null || BuleLight != null)
            {
                yield return null;
            }

            SaveLessonStep(1);
            // Progress 1 is saved before advancing, so the first step is marked as finished.
            SetCurrentStep(GetCurrentStep() + 1);
        }

        private IEnumerator JumpChongwu()
        {
            BaseWindow playerPanel = null;
            while (playerPanel == null)
            {
                playerPanel = GameGlobals.GetInstance().GetGuiManager().FindWindow<PlayerPanel>();
                yield return null;
            }

            // If Foster has not loaded yet, the lesson ends with -1 for both the saved progress
            // and the current step. The later BtnFoster and BtnSave checks do the same.
            GuiElement FosterData = playerPanel.FindChildElement("Foster");
            if (FosterData == null)
            {
                SaveLessonStep(-1);
                SetCurrentStep(-1);
                yield break;
            }
            var FosterPosition = GameHelpers.GetUiScaledPosition(FosterData.GameObject);
            var FosterScreenPosition = ToScreenPosition(FosterPosition);
            // The placeholder from JumpBuble is only dropped now, right before the Foster
            // highlight replaces it.
            Object.Destroy(bubbleMask);
            var FosterXing = CreateGuide((int)FosterScreenPosition.x, (int)FosterScreenPosition.y, FosterData.ActualWidth, FosterData.ActualHeight);

            PlayerPanel t = playerPanel as PlayerPanel;

            var ClickFoster = true;
            // Plain assignment replaces any handler already held in OnPlayerOpened.
            t.OnPlayerOpened = () => { ClickFoster = true; };

            string m = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-peiyhang1", false);

            // The arrow is raised 25 units above Foster (10 + 15) and nudged 10 to the right.
            // Foster's width is also passed in.
            var ImageFoster = CreateImageTargetArrow(ColorPalette.WhiteColor + m, (int)FosterPosition.x + 10, (int)FosterPosition.y - 10 - 15, FosterData.ActualWidth);

            while (!ClickFoster)
            {
                yield return null;
            }
            Object.Destroy(ImageFoster);
            Object.Destroy(FosterXing);

            while (ImageFoster != null || FosterXing != null)
            {
                yield return null;
            }

            BaseWindow fosterPanel = null;
            while (fosterPanel == null)
            {
                fosterPanel = GameGlobals.GetInstance().GetGuiManager().FindWindow<PartnerTab>();
                yield return null;
            }

            // A zero-sized guide covers the gap while BtnFoster is looked up, and it is destroyed
            // once that button's position is known.
            GameObject BuleLight = CreateGuide(0, 0, 0, 0);
            GuiElement BtnFoster = fosterPanel.FindChildElement("BtnFoster");
            if (BtnFoster == null)
            {
                SaveLessonStep(-1);
                SetCurrentStep(-1);
                yield break;
            }

            Vector3 BtnFosterPosition = GameHelpers.GetUiScaledPosition(BtnFoster.GameObject);
            Vector2 BtnFosterScreenPosition = ToScreenPosition(BtnFosterPosition);
            Object.Destroy(BuleLight);
            GameObject BtnFosterXing = CreateGuide((int)BtnFosterScreenPosition.x, (int)BtnFosterScreenPosition.y, BtnFoster.ActualWidth, BtnFoster.ActualHeight);

            PartnerTab t1 = fosterPanel as PartnerTab;
            var ClickFosterBtn = false;
            // OnInherit from the partner tab is what marks the foster button as clicked.
            t1.OnInherit = () => { ClickFosterBtn = true; };

            string n = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-peiyhang2", false);

            GameObject BtnFosterImage = CreateTargetArrow(ColorPalette.WhiteColor + n, (int)BtnFosterPosition.x + 10, (int)BtnFosterPosition.y - 10 - 12);

            while (!ClickFosterBtn)
            {
                yield return null;
            }

            // 销毁炫光和引导箭头
            Object.Destroy(BtnFosterXing);
            Object.Destroy(BtnFosterImage);

            while (BtnFosterXing != null || BtnFosterImage != null)
            {
                yield return null;
            }

            // The same placeholder pattern is repeated for BtnSave.
            BuleLight = CreateGuide(0, 0, 0, 0);
            GuiElement BtnSave = fosterPanel.FindChildElement("BtnSave");
            if (BtnSave == null)
            {
                SaveLessonStep(-1);
                SetCurrentStep(-1);
                yield break;
            }

            Vector3 BtnSavePosition = GameHelpers.GetUiScaledPosition(BtnSave.GameObject);
            Vector2 BtnSaveScreenPosition = ToScreenPosition(BtnSavePosition);
            Object.Destroy(BuleLight);
            // The frame is offset (+420, +80) from BtnSave's screen position. Its arrow below is
            // also offset, by (+400, -115) in world coordinates.
            GameObject BtnSaveXing = CreateGuide((int)BtnSaveScreenPosition.x + 420, (int)BtnSaveScreenPosition.y + 80, BtnSave.ActualWidth, BtnSave.ActualHeight);

            bool ClickSaveBtn = false;
            // The save stage finishes on OnEnterPartnerWarehouse, not on a direct callback from
            // BtnSave.
            t1.OnEnterPartnerWarehouse = () => { ClickSaveBtn = true; };

            string p = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-peiyhang3", false);

            GameObject BtnSaveImage = CreateTargetArrow(ColorPalette.WhiteColor + p, (int)BtnSavePosition.x + 400, (int)BtnSavePosition.y - 115);

            while (!ClickSaveBtn)
            {
                yield return null;
            }

            // 销毁炫光和引导箭头
            Object.Destroy(BtnSaveXing);
            Object.Destroy(BtnSaveImage);

            while (BtnSaveXing != null || BtnSaveImage != null)
            {
                yield return null;
            }

            // 结束对本节的引导
            SaveLessonStep(-1);
            SetCurrentStep(-1);
        }

    }
}
