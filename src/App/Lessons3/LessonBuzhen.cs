/*
 * Runs a two-step tutorial as coroutines that GetSteps returns in order: GuideDock, then
 * GuideEmbattle. Each step polls every frame until a popup exists. It then covers the screen with
 * a guide mask that leaves a hole over the target, shows an arrow with translated text, and waits
 * for a flag. That flag is set by an event subscription or by a callback the step puts on the
 * panel. Progress goes through SaveLessonStep and SetCurrentStep, with -1 written when the guide
 * is skipped, when an expected element is missing, and at the end. The guideMask field carries a
 * full-screen mask from the first step into the second.
 */
namespace App.Lessons3
{
    using App.Events;
    using Gui;
    using App;
    using App.Attributes;
    using App.Formation2;
    using App.Lessons2;
    using App.Text2;
    using ArmyEvents;
    using Client.Utilities;
    using Formations;
    using global::Game.UI.MainHud;
    using GameDefinitions;
    using MainUi;
    using global::Messages;
    using global::Models.Flag;
    using PlayerUi2;
    using System;
    using System.Collections;
    using global::Ui;
    using UnityEngine;
    using global::Widgets;

    [Name("Lesson_BUZHEN")]
    internal class LessonBuzhen : LessonBase
    {
        /// <summary>
        /// Created in GuideDock once the PlayerPanel opens and added to SpawnedObjects.
        /// GuideEmbattle destroys it just before it cuts its own hole.
        /// </summary>
        private GameObject guideMask;

        public override GameConstants2.LessonType GetLessonType()
        {
            return GameConstants2.LessonType.LESSON_BUZHEN;
        }

        protected override Func<IEnumerator>[] GetSteps()
        {
            // The order matters: GuideEmbattle waits for the PlayerPanel that GuideDock leads the
            // player to open, and it removes the mask that GuideDock leaves behind.
            return new Func<IEnumerator>[] { new Func<IEnumerator>(this.GuideDock), new Func<IEnumerator>(this.GuideEmbattle) };
        }

        private IEnumerator GuideDock()
        {
            StepFlags flags = new StepFlags();
            this.SaveLessonStep(0);
            BaseWindow panel = null;
            // The loop yields even on the pass that finds the panel, so at least one frame passes
            // before the skip check.
            while (panel == null)
            {
                panel = GameGlobals.GetInstance().GetGuiManager().GetPopup<MainUiPanel>();
                yield return null;
            }
            // The skip check runs only after the main panel exists. It writes -1 as both the saved
            // and the current step, which ends the lesson here.
            if (GameGlobals.GetInstance().GetLocalPlayerState().IsSkipGuide())
            {
                this.SaveLessonStep(-1);
                this.SetCurrentStep(-1);
                yield break;
            }
            GuiElement dockElement = panel.FindChildElement("LSDock");
            Vector3 dockPosition = GameHelpers.GetUiScaledPosition(dockElement.GameObject);
            string dockText = GameGlobals.GetInstance().GetCurrentUserData().Translate("xinshouzhiyin-dianjizhankai", false);
            // The arrow sits at the dock's UI-scaled x and at its y minus 27.
            GameObject dockHint = this.CreateDepthArrow("" + ColorPalette.WhiteColor + dockText, (int) dockPosition.x, ((int) dockPosition.y) - 20 - 7);
            // The mask hole is anchored at the bottom-right corner. On a 1280x720 screen it starts
            // at (1151, 591) and is 126 wide by 116 high.
            GameObject dockMask = this.CreateGuide(GuiManager.ScreenWidth - 129, GuiManager.ScreenHeight - 129, 126, 116);
            flags.open = false;
            // OnDockClicked unsubscribes itself on the first LessonDockOpen event, so only one
            // event sets the flag.
            flags.sub = EventBus.Subscribe(MessageKeys.LessonDockOpen);
            flags.sub.Handler = new Action<ArmyEvent>(flags.OnDockClicked);
            while (!flags.open)
            {
                yield return null;
            }
            UnityEngine.Object.Destroy(dockHint);
            UnityEngine.Object.Destroy(dockMask);
            // Unity destroys objects at the end of the frame, and a destroyed object then compares
            // equal to null. This loop therefore waits until the overlays are really gone.
            while (dockHint != null)
            {
                yield return null;
            }
            // If the main panel was closed meanwhile, the step ends without saving step 1, so this
            // step runs again next time.
            if (panel.GameObject == null)
            {
                yield break;
            }
            // Waits half a second of scaled game time before showing the next hint.
            float delay = 0.5f;
            while (delay > 0f)
            {
                delay -= Time.deltaTime;
                yield return null;
            }
            GuiElement playerElement = panel.FindChildElement("Player");
            Vector3 playerPosition = GameHelpers.GetUiScaledPosition(playerElement.GameObject);
            string playerText = GameGlobals.GetInstance().GetCurrentUserData().Translate("xinshouzhiyin-huobanstep4", false);
            // This arrow sits 72 units below the Player element's y.
            GameObject playerHint = this.CreateDepthArrow("" + ColorPalette.WhiteColor + playerText, (int) playerPosition.x, ((int) playerPosition.y) - 70 - 2);
            BaseWindow partnerPanel = null;
            flags.open1 = true;
            flags.PartnerClickSub = EventBus.Subscribe(MessageKeys.LessonDockOpen);
            // OnPartnerClicked stores the event's FlagRecord value and unsubscribes. The loop
            // below waits for the PlayerPanel popup, not for this flag.
            flags.PartnerClickSub.Handler = new Action<ArmyEvent>(flags.OnPartnerClicked);
            while (partnerPanel == null)
            {
                partnerPanel = GameGlobals.GetInstance().GetGuiManager().GetPopup<PlayerPanel>();
                if (partnerPanel != null)
                {
                    // A zero-size hole gives a mask over the whole screen. It stays in place
                    // between the two steps and is tracked in SpawnedObjects. The loop leaves
                    // through break, without yielding.
                    this.guideMask = this.CreateGuide(0, 0, 0, 0);
                    this.SpawnedObjects.Add(this.guideMask);
                    break;
                }
                // If the main HUD closes before the partner panel opens, the hint is removed and
                // the step ends without saving progress.
                if (!(panel.DataContext as MainHudPanel).IsOpen)
                {
                    UnityEngine.Object.Destroy(playerHint);
                    while (playerHint != null)
                    {
                        yield return null;
                    }
                    yield break;
                }
                yield return null;
            }
            UnityEngine.Object.Destroy(playerHint);
            while (playerHint != null)
            {
                yield return null;
            }
            // Saves step 1 and moves to the next step, so GuideEmbattle runs next.
            this.SaveLessonStep(1);
            this.SetCurrentStep(this.GetCurrentStep() + 1);
        }

        private IEnumerator GuideEmbattle()
        {
            EmbattleClickFlags flags = new EmbattleClickFlags();
            BaseWindow panel = null;
            while (panel == null)
            {
                // GuideEmbattle needs the PlayerPanel that GuideDock waited for, so it polls for
                // that popup first.
                panel = GameGlobals.GetInstance().GetGuiManager().GetPopup<PlayerPanel>();
                yield return null;
            }
            if (GameGlobals.GetInstance().GetLocalPlayerState().IsSkipGuide())
            {
                this.SaveLessonStep(-1);
                this.SetCurrentStep(-1);
                yield break;
            }
            GuiElement embattleElement = panel.FindChildElement("Embattle");
            // Without the Embattle element there is nothing to point at, so the lesson ends.
            if (embattleElement == null)
            {
                this.SaveLessonStep(-1);
                this.SetCurrentStep(-1);
                yield break;
            }
            Vector3 embattlePosition = GameHelpers.GetUiScaledPosition(embattleElement.GameObject);
            // Masks take screen coordinates from ToScreenPosition, while arrows use the UI-scaled
            // position directly.
            Vector2 embattleScreen = LessonBase.ToScreenPosition(embattlePosition);
            UnityEngine.Object.Destroy(this.guideMask);
            GameObject embattleMask = this.CreateGuide((int) embattleScreen.x, (int) embattleScreen.y, embattleElement.ActualWidth, embattleElement.ActualHeight);
            PlayerPanel embattleView = panel as PlayerPanel;
            flags.clickEmbattle = false;
            // Assigning, rather than adding, replaces any earlier OnFormationOpened callback on
            // the panel.
            embattleView.OnFormationOpened = new Action(flags.SetClickEmbattle);
            string embattleText = GameGlobals.GetInstance().GetCurrentUserData().Translate("xinshouzhiyin-huobanstep5", false);
            // The arrow is placed 10 to the right and 25 above-offset of the button, and it is
            // sized to the button's width.
            GameObject embattleHint = this.CreateImageTargetArrow("" + ColorPalette.WhiteColor + embattleText, ((int) embattlePosition.x) + 10, ((int) embattlePosition.y) - 10 - 15, embattleElement.ActualWidth);
            while (!flags.clickEmbattle)
            {
                yield return null;
            }
            UnityEngine.Object.Destroy(embattleHint);
            UnityEngine.Object.Destroy(embattleMask);
            while ((embattleHint != null) || (embattleMask != null))
            {
                yield return null;
            }
            BaseWindow partnerPanel = null;
            while (partnerPanel == null)
            {
                partnerPanel = GameGlobals.GetInstance().GetGuiManager().GetPopup<FormationPanel>();
                yield return null;
            }
            GameObject blocker = this.CreateGuide(0, 0, 0, 0);
            Vector3 partnerPosition = GameHelpers.GetUiScaledPosition(partnerPanel.GameObject);
            Vector3 panelPosition = GameHelpers.GetUiScaledPosition(panel.GameObject);
            Vector2 panelScreen = LessonBase.ToScreenPosition(panelPosition);
            UnityEngine.Object.Destroy(blocker);
            // The hole is offset from the PlayerPanel's screen position. With the panel at (100,
            // 50), it starts at (151, 410) and is 232x102.
            GameObject partnerMask = this.CreateGuide(((int) panelScreen.x) + 51, ((int) panelScreen.y) + 360, 232, 102);
            flags.clickTheSecondPartner = false;
            FormationPanel partnerView = partnerPanel as FormationPanel;
            (partnerView.DataContext as FormationViewModel).PendingAction = new Action(flags.SetClickTheSecondPartner);
            string partnerText = GameGlobals.GetInstance().GetCurrentUserData().Translate("xinshouzhiyin-huobanstep6", false);
            // The arrow is shifted by +70 in x and -418 in y, and its width of 232 matches the
            // mask's hole.
            GameObject partnerHint = this.CreateImageTargetArrow("" + ColorPalette.WhiteColor + partnerText, ((int) partnerPosition.x) + 120 - 50, ((int) partnerPosition.y) - 285 - 20 - 113, 232);
            while (!flags.clickTheSecondPartner)
            {
                yield return null;
            }
            UnityEngine.Object.Destroy(partnerHint);
            UnityEngine.Object.Destroy(partnerMask);
            // A full-screen blocker stops input while the old overlays are destroyed and InF6 is
            // looked up. It is removed just before the item mask is made.
            blocker = this.CreateGuide(0, 0, 0, 0);
            while ((partnerHint != null) || (partnerMask != null))
            {
                yield return null;
            }
            GuiElement itemElement = partnerPanel.FindChildElement("InF6");
            if (itemElement == null)
            {
                this.SaveLessonStep(-1);
                this.SetCurrentStep(-1);
                yield break;
            }
            Vector3 itemPosition = GameHelpers.GetUiScaledPosition(itemElement.GameObject);
            Vector2 itemScreen = LessonBase.ToScreenPosition(itemPosition);
            UnityEngine.Object.Destroy(blocker);
            // The hole is inset 14 from the left and 5 from the top and shrunk by 25 and 10. A
            // 100x80 slot gives a 75x70 hole.
            GameObject itemMask = this.CreateGuide(((int) itemScreen.x) + 14, ((int) itemScreen.y) + 5, itemElement.ActualWidth - 25, itemElement.ActualHeight - 10);
            flags.clickembattleitem = false;
            partnerView.OnChoiceComplete = new Action(flags.SetClickEmbattleItem);
            string itemText = GameGlobals.GetInstance().GetCurrentUserData().Translate("xinshouzhiyin-huobanstep7", false);
            GameObject itemHint = this.CreateTargetArrow("" + ColorPalette.WhiteColor + itemText, ((int) itemPosition.x) + 20, ((int) itemPosition.y) - 10 - 49);
            while (!flags.clickembattleitem)
            {
                yield return null;
            }
            UnityEngine.Object.Destroy(itemHint);
            UnityEngine.Object.Destroy(itemMask);
            while ((itemHint != null) || (itemMask != null))
            {
                yield return null;
            }
            // Finishing the whole sequence writes -1, the same marker used for skipping.
            this.SaveLessonStep(-1);
            this.SetCurrentStep(-1);
        }

        /// <summary>
        /// State shared between GuideDock and its event handlers. The coroutine polls the fields
        /// that the handlers set.
        /// </summary>
        private sealed class StepFlags
        {
            public bool open;
            public EventSubscription sub;
            public bool open1;
            public EventSubscription PartnerClickSub;

            /// <summary>
            /// Acts once: it sets the flag and drops its own subscription.
            /// </summary>
            public void OnDockClicked(ArmyEvent args)
            {
                this.open = true;
                this.sub.Unsubscribe();
            }

            public void OnPartnerClicked(ArmyEvent args)
            {
                // A non-FlagRecord argument makes the cast null and throws on Flag.
                this.open1 = (args as FlagRecord).Flag;
                this.PartnerClickSub.Unsubscribe();
            }
        }

        /// <summary>
        /// Set by panel callbacks. GuideEmbattle clears each flag before the wait that uses it.
        /// </summary>
        private sealed class EmbattleClickFlags
        {
            public bool clickEmbattle;
            public bool clickTheSecondPartner;
            public bool clickembattleitem;

            public void SetClickEmbattle()
            {
                this.clickEmbattle = true;
            }

            public void SetClickTheSecondPartner()
            {
                this.clickTheSecondPartner = true;
            }

            public void SetClickEmbattleItem()
            {
                this.clickembattleitem = true;
            }
        }
    }
}
