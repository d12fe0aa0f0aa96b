/*
 * Runs a three-step guided lesson around AnimalDialog as coroutines. Step one skips the lesson
 * unless CurrentDailyId is 0 and the FAITH wallet holds at least 100. Otherwise it waits for a
 * LessonDockOpen event from the EventBus, pauses half a second, and points at the Animal control
 * until the dialog opens or the HUD panel closes. Steps two and three highlight BtnFaithUp and
 * then BtnChoose, each waiting for the dialog's callback. The field guide carries a zero-sized
 * guide from step one into step two, and SaveLessonStep records progress.
 */
using System;
using System.Collections;
using App;
using App.Attributes;
using App.Events;
using App.Lessons2;
using App.Text2;
using Ui;
using Widgets;
using UnityEngine;
using x.Game;
using Game.UI.MainHud;
using Client.Utilities;
using Animal.Dialog;
using GameDefinitions;
using MainUi;
using Messages;

namespace Tutorial.Summon
{
    [Name("Lesson_SHENSHOU")]
    internal class ShenShouGuideLesson : LessonBase
    {
        /// <summary>
        /// Zero-sized guide created when AnimalDialog appears in StepGoto1 and added to
        /// SpawnedObjects. StepGoto2 destroys it once BtnFaithUp is located.
        /// </summary>
        private GameObject guide;

        public override GameConstants2.LessonType GetLessonType()
        {
            return GameConstants2.LessonType.LESSON_SHENSHOU;
        }

        protected override Func<IEnumerator>[] GetSteps()
        {
            return new Func<IEnumerator>[]
            {
                () => StepGoto1(),
                () => StepGoto2(),
                () => StepGoto3()
            };
        }

        IEnumerator StepGoto1()
        {
            // Saves 0 first, so exits that don't save leave step 0 recorded.
            SaveLessonStep(0);
            BaseWindow doc = null;

            while (null == doc)
            {
                doc = GameGlobals.GetInstance().GetGuiManager().FindWindow<MainUiPanel>();
                yield return null;
            }

            // Either condition alone skips the lesson. For example, a FAITH balance of 99 ends it
            // with -1 saved.
            if (GameGlobals.GetInstance().GetLocalPlayerController().moveSystem.CurrentDailyId != 0 || GameGlobals.GetInstance().GetLocalPlayerController().moveSystem.Wallets[WalletType.FAITH] < 100)
            {
                SaveLessonStep(-1);
                SetCurrentStep(-1);
                yield break;
            }

            //点击动物按钮
            GuiElement lsbutton = doc.FindChildElement("LSDock");
            Vector3 structmobbutton = GameHelpers.GetUiScaledPosition(lsbutton.GameObject);
            string dianjizhankaistep1 = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-dianjizhankai", false);
            // The arrow sits 27 units (20 + 7) above the dock button.
            GameObject text = CreateDepthArrow(ColorPalette.WhiteColor + dianjizhankaistep1, (int)structmobbutton.x, (int)structmobbutton.y - 20 - 7);

            bool open = false;
            EventSubscription close = null;
            // close is declared before it is assigned so the handler can refer to it. The handler
            // unsubscribes on the first event, so it sets the flag only once.
            close = EventBus.Subscribe(MessageKeys.LessonDockOpen);
            close.Handler = (args) =>
            {
                open = true;
                close.Unsubscribe();
            };

            while (false == open)
            {
                yield return null;
            }

            Destroy(text);
            // Waits until Destroy has taken effect and text compares equal to null.
            while (null != text)
            {
                yield return null;
            }

            //在本次ui关闭时才刷新gameobject 否则会变成null
            if (null == doc.GameObject)
                yield break;

            // Counts down half a second of frame time. At 60 fps this is about 30 frames.
            float waitTimer = 0.5f;
            while (waitTimer > 0f)
            {
                waitTimer -= Time.deltaTime;
                yield return null;
            }

            //点击动物 头像   
            GuiElement animal = doc.FindChildElement("Animal");
            Vector3 structanimal = GameHelpers.GetUiScaledPosition(animal.GameObject);
            string DianJiZhanKaiStep1 = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-shenshoustep1", false);

            GameObject textanimal = CreateDepthArrow(ColorPalette.WhiteColor + DianJiZhanKaiStep1, (int)structanimal.x + 23, (int)structanimal.y - 70 - 2);

            // Polls for the dialog each frame. If the HUD panel reports IsOpen false first, the
            // arrow is removed and the coroutine ends without SetCurrentStep, leaving step 0
            // saved.
            BaseWindow DocMobDetial = null;
            while (null == DocMobDetial)
            {
                DocMobDetial = GameGlobals.GetInstance().GetGuiManager().FindWindow<AnimalDialog>();

                if (null != DocMobDetial)
                {
                    guide = CreateGuide(0, 0, 0, 0);
                    SpawnedObjects.Add(guide);
                    break;
                }

                //点击面板外关闭动物详情时 删除提示
                if ((doc.DataContext as MainHudPanel).IsOpen == false)
                {
                    Destroy(textanimal);
                    while (null != textanimal)
                    {
                        yield return null;
                    }
                    yield break;
                }

                yield return null;
            }

            Destroy(textanimal);
            while (null != textanimal)
            {
                yield return null;
            }

            //判断当前忠诚度大于等于100 才进入教学步骤2
            if (GameGlobals.GetInstance().GetLocalPlayerController().moveSystem.Wallets[WalletType.FAITH] >= 100)
            {
                SaveLessonStep(1);
                SetCurrentStep(GetCurrentStep() + 1);
            }
            else
            {
                SaveLessonStep(-1);
                SetCurrentStep(-1);
            }
        }

        IEnumerator StepGoto2()
        {
            BaseWindow lspanelmoddetial = null;
            while (null == lspanelmoddetial)
            {
                // The yield follows the lookup, so one frame passes even when the dialog is
                // already open.
                lspanelmoddetial = GameGlobals.GetInstance().GetGuiManager().FindWindow<AnimalDialog>();
                yield return null;
            }

            // A missing button ends the lesson and saves -1.
            GuiElement lsbutton = lspanelmoddetial.FindChildElement("BtnFaithUp");
            if (null == lsbutton)
            {
                SaveLessonStep(-1);
                SetCurrentStep(-1);
                yield break;
            }

            Vector3 structxbutton = GameHelpers.GetUiScaledPosition(lsbutton.GameObject);
            Vector2 buttonscreenpos = LessonBase.ToScreenPosition(structxbutton);

            // Removes the carried-over guide only after the button's position is known.
            Destroy(guide);
            GameObject nullpan = CreateGuide((int)buttonscreenpos.x, (int)buttonscreenpos.y, lsbutton.ActualWidth, lsbutton.ActualHeight);

            bool clickFaithUp = false;
            AnimalDialog params1 = lspanelmoddetial as AnimalDialog;

            // Replaces the dialog's FaithUpCallback with a closure that only sets the local flag.
            params1.FaithUpCallback = () =>
            {
                clickFaithUp = true;
            };

            string dianjizhankaistep2 = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-shenshoustep2", false);
            GameObject text = CreateTargetArrow(ColorPalette.WhiteColor + dianjizhankaistep2, (int)structxbutton.x + 10, (int)structxbutton.y - 10 - 12);

            while (clickFaithUp == false)
            {//点击按钮
                yield return null;
            }

            Destroy(text);
            Destroy(nullpan);

            while (nullpan || text)
            {
                yield return null;
            }

            // No save here. StepGoto3 saves 2 as its first action.
            SetCurrentStep(GetCurrentStep() + 1);
        }

        IEnumerator StepGoto3()
        {
            SaveLessonStep(2);
            BaseWindow lspanelmoddetial = null;
            while (null == lspanelmoddetial)
            {
                lspanelmoddetial = GameGlobals.GetInstance().GetGuiManager().FindWindow<AnimalDialog>();
                yield return null;
            }

            // A zero-sized guide stays up through a 0.2 s delay (about 12 frames at 60 fps) before
            // BtnChoose is looked up.
            GameObject mask = CreateGuide(0, 0, 0, 0);
            float waitTimer = 0.2f;
            while (waitTimer > 0f)
            {
                waitTimer -= Time.deltaTime;
                yield return null;
            }

            GuiElement lsbutton = lspanelmoddetial.FindChildElement("BtnChoose");
            if (null == lsbutton)
            {
                SaveLessonStep(-1);
                SetCurrentStep(-1);
                yield break;
            }

            Vector3 structxbutton = GameHelpers.GetUiScaledPosition(lsbutton.GameObject);
            Vector2 buttonscreenpos = LessonBase.ToScreenPosition(structxbutton);

            Destroy(mask);
            GameObject nullpan = CreateGuide((int)buttonscreenpos.x, (int)buttonscreenpos.y, lsbutton.ActualWidth, lsbutton.ActualHeight);
            bool click = false;

            AnimalDialog params2 = lspanelmoddetial as AnimalDialog;
            // Replaces the dialog's ChooseCallback. The step continues only after the dialog
            // invokes it.
            params2.ChooseCallback = () =>
            {
                click = true;
            };

            string dianjizhankaistep3 = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-shenshoustep3", false);
            // The arrow is shifted 10 units left and 18 units (10 + 8) above the button.
            GameObject text = CreateTargetArrow(ColorPalette.WhiteColor + dianjizhankaistep3, (int)structxbutton.x - 10, (int)structxbutton.y - 10 - 8);

            while (false == click)
            {
                yield return null;
            }

            Destroy(text);
            Destroy(nullpan);

            // Explicit null comparison, which behaves the same as the bool checks elsewhere once
            // Destroy has run.
            while (null != nullpan || null != text)
            {
                yield return null;
            }

            // Saves -1 to record the lesson as finished.
            SaveLessonStep(-1);
            SetCurrentStep(-1);
        }
    }
}
