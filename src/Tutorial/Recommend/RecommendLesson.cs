/*
 * Runs a two-step tutorial that leads the player from the main UI dock into the SocialPanel. It
 * then walks through the recommend tab, refresh button, a friend entry, the add button and the OK
 * button of a MessageBox2. RunOpenStep moves to RunGuideStep only when the recommend list has
 * entries. RunGuideStep repeats one pattern per target: find the element, draw a guide and arrow,
 * and hook a callback that sets a local flag. It then polls until the flag is set or the popup
 * closes, and destroys the markers. A missing element saves and sets -1, while a closed popup ends
 * the coroutine without saving.
 */
using App;
using App.Attributes;
using App.Events;
using App.Lessons2;
using App.Social;
using App.Text2;
using Client.Utilities;
using UnityEngine;

namespace Tutorial.Recommend
{
    [Name("Lesson_TUIJIANHAOYOU")]
    class RecommendLesson : LessonBase
    {
        /// <summary>
        /// Zero-sized guide created when the SocialPanel appears and tracked in SpawnedObjects;
        /// RunGuideStep destroys it before its first targeted guide.
        /// </summary>
        GameObject guide;

        public override GameDefinitions.GameConstants2.LessonType GetLessonType()
        {
            return GameDefinitions.GameConstants2.LessonType.LESSON_TUIJIANHAOYOU;
        }

        protected override System.Func<System.Collections.IEnumerator>[] GetSteps()
        {
            return new System.Func<System.Collections.IEnumerator>[] { RunOpenStep, RunGuideStep };
        }

        System.Collections.IEnumerator RunOpenStep()
        {
            App.Events.EventSubscription sub = null;
            var open = false;
            // Step 0 is saved first; early exits below leave it as the saved step.
            SaveLessonStep(0);
            Ui.BaseWindow elem = null;
            while (elem == null)
            {
                elem = GameGlobals.GetInstance().GetGuiManager().GetPopup<MainUi.MainUiPanel>();
                yield return null;
            }
            var dock = elem.FindChildElement("LSDock");
            var pos = GameHelpers.GetUiScaledPosition(dock.GameObject);
            var paoPao = GameGlobals.GetInstance().GetCurrentUserData().Translate("xinshouzhiyin-dianjizhankai", false);
            // Placed 27 units above the dock: (100, 200) becomes (100, 173).
            var dianjizhankai = CreateDepthArrow(ColorPalette.WhiteColor + paoPao, (int)pos.x, (int)pos.y - 20 - 7);
            open = false;
            sub = EventBus.Subscribe(Messages.MessageKeys.LessonDockOpen);
            // Unsubscribing inside the handler limits the flag to the first dock-open message.
            sub.Handler = (ArmyEvents.ArmyEvent args) =>
            {
                open = true;
                sub.Unsubscribe();
            };
            while (!open)
            {
                yield return null;
            }
            UnityEngine.Object.Destroy(dianjizhankai);

            // Destroy is deferred to the end of the frame, and Unity's null comparison turns true
            // only once the object is gone.
            while (dianjizhankai != null)
            {
                yield return null;
            }
            if (elem.GameObject == null)
                yield break;

            // About half a second of frame time passes before the next arrow is placed.
            for (float f = 0.5f; f > 0; f -= Time.deltaTime)
            {
                yield return null;
            }
            var sheJiao = elem.FindChildElement("SheJiao");
            var pos1 = GameHelpers.GetUiScaledPosition(sheJiao.GameObject);
            var paoPao1 = GameGlobals.GetInstance().GetCurrentUserData().Translate("xinshouzhiyin-tuijianhaoyou1", false);
            var tuijianhaoyou1 = CreateDepthArrow(ColorPalette.WhiteColor + paoPao1, (int)pos1.x + 23, (int)pos1.y - 70 - 2);
            Ui.BaseWindow elem1 = null;
            while (true)
            {
                elem1 = GameGlobals.GetInstance().GetGuiManager().GetPopup<SocialPanel>();
                if (elem1 != null)
                {
                    guide = CreateGuide(0, 0, 0, 0);
                    SpawnedObjects.Add(guide);
                    break;
                }
                // If the HUD closes before the SocialPanel appears, the arrow is removed and the
                // coroutine ends with step 0 still saved.
                if (!(elem.DataContext as Game.UI.MainHud.MainHudPanel).IsOpen)
                {
                    Object.Destroy(tuijianhaoyou1);
                    while (tuijianhaoyou1 != null)
                    {
                        yield return null;
                    }
                    yield break;
                }
                yield return null;
            }
            Object.Destroy(tuijianhaoyou1);
            while (tuijianhaoyou1 != null)
            {
                yield return null;
            }
            Object.Destroy(tuijianhaoyou1);
            while (tuijianhaoyou1 != null)
            {
                yield return null;
            }

            // An empty recommend list ends the lesson with -1 instead of saving 1 and moving to
            // RunGuideStep.
            if (GameGlobals.GetInstance().SocialAndWhisper.RecommendList.Count <= 0)
            {
                SaveLessonStep(-1);
                SetCurrentStep(-1);
            }
            else
            {
                SaveLessonStep(1);
                SetCurrentStep(GetCurrentStep() + 1);
            }
        }

        System.Collections.IEnumerator RunGuideStep()
        {
            // There is one flag per awaited click, each set only by the callback hooked just
            // before its wait.
            var clicktabRecommend = false;
            var clickHuanYiPiBtn = false;
            var clickFriendItem = false;
            var clickTianJiaBtn = false;
            var clickQueDingbtn = false;

            Ui.BaseWindow elem = null;

            while (elem == null)
            {
                elem = GameGlobals.GetInstance().GetGuiManager().GetPopup<SocialPanel>();
                yield return null;
            }

            var tabRecommend = elem.FindChildElement("RecommendTab");
            // Each element lookup that returns null ends the lesson with -1.
            if (tabRecommend == null)
            {
                SaveLessonStep(-1);
                SetCurrentStep(-1);
                yield break;
            }

            var pos = GameHelpers.GetUiScaledPosition(tabRecommend.GameObject);
            // The guide uses the converted screen position, while the arrow uses the UI-scaled one
            // with offset (+10, -25).
            var p = LessonBase.ToScreenPosition(pos);
            Object.Destroy(guide);
            var tabRecommend1 = CreateGuide((int)p.x, (int)p.y, tabRecommend.ActualWidth, tabRecommend.ActualHeight);
            var paoPao1 = GameGlobals.GetInstance().GetCurrentUserData().Translate("xinshouzhiyin-tuijianhaoyou2", false);
            var tuijianhaoyou2 = CreateTargetArrow(ColorPalette.WhiteColor + paoPao1, (int)pos.x + 10, (int)pos.y - 10 - 15);

            clicktabRecommend = false;
            var elem1 = elem as SocialPanel;
            // Assigning replaces whatever recommendCallback the panel held.
            elem1.recommendCallback = () =>
            {
                clicktabRecommend = true;
            };

            while (!clicktabRecommend&& GameGlobals.GetInstance().GetGuiManager().GetPopup<SocialPanel>() != null)
            {
                yield return null;
            }
            Object.Destroy(tuijianhaoyou2);
            Object.Destroy(tabRecommend1);

            // If the panel closed instead of the tab being clicked, the coroutine ends without
            // saving, so the 1 saved by RunOpenStep stays.
            if (GameGlobals.GetInstance().GetGuiManager().GetPopup<SocialPanel>() == null)
            {
                yield break;
            }

            // A zero-sized guide covers the moment while the refresh button is looked up, and is
            // destroyed once the targeted guide exists.
            var mask = CreateGuide(0, 0, 0, 0);
            var huanyipi = elem.FindChildElement("HuanYiPi");
            if (huanyipi == null)
            {
                SaveLessonStep(-1);
                SetCurrentStep(-1);
                yield break;
            }

            var pos1 = GameHelpers.GetUiScaledPosition(huanyipi.GameObject);
            var p1 = LessonBase.ToScreenPosition(pos1);
            Object.Destroy(mask);
            var huanyipi1 = CreateGuide((int)p1.x, (int)p1.y, huanyipi.ActualWidth, huanyipi.ActualHeight);
            var paoPao2 = GameGlobals.GetInstance().GetCurrentUserData().Translate("xinshouzhiyin-tuijianhaoyou3", false);
            var tuijianhaoyou3 = CreateTargetArrow(ColorPalette.WhiteColor + paoPao2, (int)pos1.x + 10, (int)pos1.y - 10 - 15);

            clickHuanYiPiBtn = false;
            elem1.refreshCallback = () =>
            {
                clickHuanYiPiBtn = true;
            };
            // Ends on the refresh click or when the SocialPanel closes.
            while (!clickHuanYiPiBtn&& GameGlobals.GetInstance().GetGuiManager().GetPopup<SocialPanel>() != null)
            {
                yield return null;
            }
            Object.Destroy(tuijianhaoyou3);
            Object.Destroy(huanyipi1);

            if (GameGlobals.GetInstance().GetGuiManager().GetPopup<SocialPanel>() == null)
            {
                yield break;
            }
            while (tuijianhaoyou3 != null)
            {
                yield return null;
            }

            mask = CreateGuide(0, 0, 0, 0);
            var pos2 = GameHelpers.GetUiScaledPosition(elem.GameObject);

            var paoPao4 = GameGlobals.GetInstance().GetCurrentUserData().Translate("xinshouzhiyin-tuijianhaoyou4", false);
            Object.Destroy(mask);
            // The friend-entry guide is placed from the panel's own position with fixed offsets,
            // not from a child element. With the panel at (0, 0), its rectangle starts at
            // (UiWidth/2 + 363, UiHeight/2 + 247) and measures 237 by 95. The arrow goes to (369,
            // -302).
            var nullClickRect = CreateGuide(Gui.GuiManager.UiWidth/2 + (int)pos2.x +113 + 250, Gui.GuiManager.UiHeight/2-(int)pos2.y + 247, 237, 95);
            var tuijianhaoyou4 = CreateImageTargetArrow(ColorPalette.WhiteColor + paoPao4, (int)pos2.x+ 165-46 + 250, (int)pos2.y - 277 - 25,237);

            // The friend-entry click is caught through the FriendsPanel held as the SocialPanel's
            // DataContext.
            clickFriendItem = false;
            (elem1.DataContext as FriendsUi.FriendsPanel).PendingAction = () =>
            {
                clickFriendItem = true;
            };
            // Like the other waits, this one also ends when the panel closes.
            while (!clickFriendItem && GameGlobals.GetInstance().GetGuiManager().GetPopup<SocialPanel>() != null)
            {
                yield return null;
            }
            Object.Destroy(tuijianhaoyou4);
            Object.Destroy(nullClickRect);

            if (GameGlobals.GetInstance().GetGuiManager().GetPopup<SocialPanel>() == null)
            {
                yield break;
            }

            // Both markers must be gone before the add button is looked up.
            while (tuijianhaoyou4 != null|| nullClickRect!=null)
            {
                yield return null;
            }

            mask = CreateGuide(0, 0, 0, 0);
            var tianjia = elem.FindChildElement("TianJia");
            if (tianjia == null)
            {
                SaveLessonStep(-1);
                SetCurrentStep(-1);
                yield break;
            }

            var pos3 = GameHelpers.GetUiScaledPosition(tianjia.GameObject);
            var p2 = LessonBase.ToScreenPosition(pos3);
            Object.Destroy(mask);
            var tianjia1 = CreateGuide((int)p2.x, (int)p2.y, tianjia.ActualWidth, tianjia.ActualHeight);
            var paoPao3 = GameGlobals.GetInstance().GetCurrentUserData().Translate("xinshouzhiyin-tuijianhaoyou5", false);
            var tuijianhaoyou5 = CreateTargetArrow(ColorPalette.WhiteColor + paoPao3, (int)pos3.x + 10, (int)pos3.y - 10 - 15);
            clickTianJiaBtn = false;
            // Setting this flag ends the wait on the add button.
            elem1.addRecommendCallback = () =>
            {
                clickTianJiaBtn = true;
            };
            while (!clickTianJiaBtn && GameGlobals.GetInstance().GetGuiManager().GetPopup<SocialPanel>() != null)
            {
                yield return null;
            }
            Object.Destroy(tuijianhaoyou5);
            Object.Destroy(tianjia1);

            if (GameGlobals.GetInstance().GetGuiManager().GetPopup<SocialPanel>() == null)
            {
                yield break;
            }
            while (tuijianhaoyou3 != null)
            {
                yield return null;
            }
            mask = CreateGuide(0, 0, 0, 0);

            Game.MessageBox.MessageBox2 addFriend = null;
            // Polls each frame until a MessageBox2 popup is open.
            while (addFriend == null)
            {
                addFriend = GameGlobals.GetInstance().GetGuiManager().GetPopup<Game.MessageBox.MessageBox2>();
                yield return null;
            }

            var queding = addFriend.FindChildElement("RightBtn");
            if (queding == null)
            {
                SaveLessonStep(-1);
                SetCurrentStep(-1);
                yield break;
            }

            var pos4 = GameHelpers.GetUiScaledPosition(queding.GameObject);
            var p3 = LessonBase.ToScreenPosition(pos4);
            Object.Destroy(mask);
            var queding1 = CreateGuide((int)p3.x, (int)p3.y, queding.ActualWidth, queding.ActualHeight);
            var paoPao5 = GameGlobals.GetInstance().GetCurrentUserData().Translate("xinshouzhiyin-tuijianhaoyou6", false);
            // The OK arrow uses offset (+15, -23): a button at (300, 100) gives (315, 77).
            var tuijianhaoyou6 = CreateTargetArrow(ColorPalette.WhiteColor + paoPao5, (int)pos4.x + 15, (int)pos4.y - 23);
            clickQueDingbtn = false;
            var addfriend = addFriend;
            addfriend.OkCallback = () =>
            {
                clickQueDingbtn = true;
            };
            // This wait watches the MessageBox2 rather than the SocialPanel, so closing the box
            // ends it.
            while (!clickQueDingbtn && GameGlobals.GetInstance().GetGuiManager().GetPopup<Game.MessageBox.MessageBox2>() != null)
            {
                yield return null;
            }
            Object.Destroy(tuijianhaoyou6);
            Object.Destroy(queding1);

            // Closing the box without OK ends the coroutine with step 1 still saved.
            if (!clickQueDingbtn)
            {
                yield break;
            }

            while (tuijianhaoyou6 != null|| queding1!=null)
            {
                yield return null;
            }

            // Only a confirmed OK reaches the final -1.
            SaveLessonStep(-1);
            SetCurrentStep(-1);
        }
    }
}
