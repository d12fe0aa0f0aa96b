/*
 * Runs a four-step guided lesson through a god-search flow in the UI; GetSteps lists the four
 * coroutines in order. Each step polls every frame until its window exists, then places guide
 * blocks and arrows over a named child element. It waits for a window callback or event to set a
 * local flag, destroys its helpers and waits until they are gone. It then saves its step and
 * advances the current step by one. Early exits save and set step -1, the same pair the last step
 * writes when it completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using App;
using App.Attributes;
using App.Events;
using App.GodUi;
using App.Lessons2;
using App.Text2;
using Client.Utilities;
using Game.UI.MainHud;
using GameDefinitions;
using MainUi;
using Messages;
using UiFactories;
using Ui;
using Widgets;
using x.Game;


namespace Tutorial2
{
    [Name("Lesson_XUNXIAN")]
    class SearchGodTutorial : LessonBase
    {
        /// <summary>
        /// Full guide created when the detail window first appears in the first step, and destroyed
        /// by the second step before it places its button guide.
        /// </summary>
        GameObject GoGodBody;

        public override GameConstants2.LessonType GetLessonType()
        {
            return GameConstants2.LessonType.LESSON_XUNXIAN;
        }

        protected override Func<IEnumerator>[] GetSteps()
        {
            return new Func<IEnumerator>[]{
                ()=>ShowClickPalace(),
                ()=> ShowClickPlayGod(),
                ()=> VisitGod(),
                ()=> SeeTheFirstRenWu(),
            };
        }

        IEnumerator ShowClickPalace()
        {
            // Saves step 0 on entry; step 1 is saved only when this coroutine reaches its end.
            this.SaveLessonStep(0);

            BaseWindow palace = null;
                         
            // Polls once per frame until the main UI panel window exists.
            while (palace == null)
            {
                palace = GameGlobals.GetInstance().GetGuiManager().GetWindow<MainUiPanel>();
                yield return null;
            }

            GuiElement btn_dock = palace.FindChildElement("LSDock");

            var pos = GameHelpers.GetUiScaledPosition(btn_dock.GameObject);

            var d_name = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-dianjizhankai", false);

            // The arrow is placed at the dock button's scaled x and at its y minus 27 (20 + 7).
            var txt_go = this.CreateDepthArrow(string.Concat(ColorPalette.WhiteColor, d_name), (int)pos.x, (int)pos.y - 20 - 7);

            var if_open = false;
            // The handler unsubscribes itself on the first LessonDockOpen message, so the flag is
            // set once and the subscription does not outlive this wait.
            var sub = EventBus.Subscribe(MessageKeys.LessonDockOpen);
            sub.Handler = (args) =>
            {
                if_open = true;
                sub.Unsubscribe();
            };

            while (!if_open)
            {
                yield return null;
            }
            
            // 如果该界面是打开的状态，就关闭提示
            GameObject.Destroy(txt_go);
            // Unity destroys objects at the end of the frame, and a destroyed object compares
            // equal to null, so this loop waits until the arrow is really gone.
            while (txt_go != null)
            {
                yield return null;
            }

            // 进入下一步倒计时
            if (palace.GameObject != null)
            {
                // Counts half a second down by frame time before showing the search prompt.
                float timer = 0.5f;
                while (timer > 0) 
                { 
                    timer -= Time.deltaTime;
                    yield return null;
                }
            }
            else
            {
                // The panel is gone, so the step stops without saving step 1 or advancing the
                // current step.
                yield break;
            }


            GuiElement btn_search_god = palace.FindChildElement("SearchGod");
            var pos_search = GameHelpers.GetUiScaledPosition(btn_search_god.GameObject);

            var d_name_search = GameGlobals.GetInstance().GetDataManager().GetTextTable().GetText("xinshouzhiyin-xunxian1", false);

            // Arrow offset from the search button: x plus 23, y minus 72 (70 + 2).
            var go_search_txt = this.CreateDepthArrow(string.Concat(ColorPalette.WhiteColor, d_name_search), (int)pos_search.x + 23, (int)pos_search.y - 70 - 2);

            BaseWindow ui_search = null;

            // Each frame checks for the god detail window; once it opens, a full guide is created
            // and tracked in both SpawnedObjects and GoGodBody.
            while (ui_search == null)
            {
                ui_search = GameGlobals.GetInstance().GetGuiManager().GetWindow<GodDetailWindow>();
                if (ui_search != null)
                {
                    this.GoGodBody = this.CreateGuide(0, 0, 0, 0);
                    this.SpawnedObjects.Add(this.GoGodBody);
                    break;
                }
                else
                {
                    // If the main HUD reports it is closed before the window appears, the prompt
                    // is removed and the step stops without saving step 1.
                    if (!(palace.DataContext as MainHudPanel).IsOpen)
                    {
                        GameObject.Destroy(go_search_txt);
                        while (go_search_txt != null)
                        {
                            yield return null;
                        }
                        yield break;
                    }
                }
                
                yield return null; 
            }

            GameObject.Destroy(go_search_txt);
            while (go_search_txt != null)
            {
                yield return null;
            }

            this.SaveLessonStep(1);
            this.SetCurrentStep(this.GetCurrentStep() + 1);
        }

        IEnumerator ShowClickPlayGod()
        {
            BaseWindow ui = null;
            while (ui == null)
            {
                ui = GameGlobals.GetInstance().GetGuiManager().GetWindow<GodDetailWindow>();
                yield return null;
            }

            //如果已经有邀请过对方，就跳过引导
            var list_fri = GameGlobals.GetInstance().SearchGod.Enhancements;
            // If any entry in the search-god enhancements has stage 8001, the rest of the lesson
            // is skipped by saving and setting step -1.
            foreach (var i in list_fri)
            {
                if (i.GetStage() == 8001)
                {
                    this.SaveLessonStep(-1);
                    this.SetCurrentStep(-1);
                    yield break;
                }
            }

            var btn_yq = ui.FindChildElement("BtnInviteGod");
            // Without the invite button there is nothing to point at, so the lesson ends the same
            // way.
            if (btn_yq == null)
            {
                this.SaveLessonStep(-1);
                this.SetCurrentStep(-1);
                yield break;
            }

            var pos = GameHelpers.GetUiScaledPosition(btn_yq.GameObject);
            // The guide takes screen coordinates converted from the button's UI-scaled position,
            // together with the button's actual size; the arrows use the scaled position directly.
            var pos_go = ToScreenPosition(pos);
            // The full guide from the first step is removed before the button-sized guide replaces
            // it.
            GameObject.Destroy(this.GoGodBody);
            var go_block = this.CreateGuide((int)pos_go.x, (int)pos_go.y, btn_yq.ActualWidth, btn_yq.ActualHeight);
            var virtual_ui = ui as GodDetailWindow;
            var clickInviteGod = false;
            // The flag is set only through the window's InviteCompleted callback.
            virtual_ui.InviteCompleted = () => { clickInviteGod = true; };

            var d_name = GameGlobals.GetInstance().GetDataManager().GetTextTable().GetText("xinshouzhiyin-xunxian2", false);
            var go_name = this.CreateTargetArrow(string.Concat(ColorPalette.WhiteColor, d_name), (int)pos.x + 10, (int)pos.y - 10 - 12);

            while (!clickInviteGod)
            {
                yield return null;
            }

            GameObject.Destroy(go_name);
            GameObject.Destroy(go_block);
            // Waits until both helpers are destroyed before saving step 2.
            while (go_name != null || go_block != null)
            {
                yield return null;
            }

            this.SaveLessonStep(2);

            this.SetCurrentStep(this.GetCurrentStep() + 1);
        }

        IEnumerator VisitGod()
        {
            BaseWindow ui = null;
            while (ui == null)
            {
                ui = GameGlobals.GetInstance().GetGuiManager().GetWindow<GodDetailWindow>();
                yield return null;
            }

            // With fewer than 10 of bag item 140014, no visit guide is shown: step 3 is saved and
            // the lesson moves on.
            if (GameGlobals.GetInstance().GetLocalPlayerState().GetBagCount(140014) < 10)
            {
                this.SaveLessonStep(3);
                this.SetCurrentStep(this.GetCurrentStep() + 1);
                yield break;
            }

            // A full guide covers the screen while the buttons are looked up, then gives way to
            // the targeted one.
            var go_block = this.CreateGuide(0, 0, 0, 0);
            var btn_visit = ui.FindChildElement("BtnVisitGod");
            var btn_yq = ui.FindChildElement("BtnInviteGod");
            if (btn_visit == null)
            {
                this.SaveLessonStep(-1);
                this.SetCurrentStep(-1);
                yield break;
            }

            // The guide and arrow are placed from the invite button's position, and the guide has
            // a fixed 100 by 43 size rather than the element's own size.
            var posY = GameHelpers.GetUiScaledPosition(btn_yq.GameObject);
            var pos_go = ToScreenPosition(posY);
            GameObject.Destroy(go_block);
            var go_block_1 = this.CreateGuide((int)pos_go.x, (int)pos_go.y, 100, 43);
            var virtual_ui = ui as GodDetailWindow;
            var clickVisitGod = false;
            virtual_ui.VisitCompleted = () => { clickVisitGod = true; };

            var d_name = GameGlobals.GetInstance().GetDataManager().GetTextTable().GetText("xinshouzhiyin-xunxian3", false);
            var go_name = this.CreateTargetArrow(string.Concat(ColorPalette.WhiteColor, d_name), (int)posY.x + 10, (int)posY.y - 10 - 12);

            while (!clickVisitGod)
            {
                yield return null;
            }
            GameObject.Destroy(go_name);
            GameObject.Destroy(go_block_1);
            while (go_name != null || go_block_1 != null)
            {
                yield return null;
            }

            // Builds a screen-covering trigger pad under the UI root: a centred 10000 by 10000 box
            // collider with a panel at depth 400, kept across scene loads and listed in
            // SpawnedObjects.
            var touch_pad = new GameObject("TouchPad");
            this.SpawnedObjects.Add(touch_pad);
            WidgetFactory.AttachToParent(touch_pad, GameGlobals.GetInstance().GetGuiManager().GetUiRoot().gameObject);
            GameObject.DontDestroyOnLoad(touch_pad);
            var touch = touch_pad.AddComponent<x.NGUI.MonoBehavior.TouchPad>();
            var touch_collider = touch_pad.AddComponent<BoxCollider>();
            var touch_panel = touch_pad.AddComponent<UIPanel>();
            touch_panel.depth = 400;
            touch_collider.isTrigger = true;
            touch_collider.center = new Vector3(0f, 0f, 0f);
            touch_collider.size = new Vector3(10000f, 10000f, 0f);
            if (touch != null)
            {
                GameObject.Destroy(touch_pad);
            }

            this.SaveLessonStep(3);
            this.SetCurrentStep(this.GetCurrentStep() + 1);
        }

        IEnumerator SeeTheFirstRenWu()
        {
            BaseWindow ui = null;
            while (ui == null)
            {
                ui = GameGlobals.GetInstance().GetGuiManager().GetWindow<GodDetailWindow>();
                yield return null;
            }

            // A full guide covers the screen until the skill line is found, then is replaced by
            // one sized to that element.
            var go_block = this.CreateGuide(0, 0, 0, 0);
            var god_line = ui.FindChildElement("GodLine");
            if (god_line == null)
            {
                this.SaveLessonStep(-1);
                this.SetCurrentStep(-1);
                yield break;
            }

            var pos_god = GameHelpers.GetUiScaledPosition(god_line.GameObject);
            var pos_go_god = ToScreenPosition(pos_god);
            GameObject.Destroy(go_block);
            var go_block_god = this.CreateGuide((int)pos_go_god.x, (int)pos_go_god.y,
                god_line.ActualWidth,
                god_line.ActualHeight);
            var icon_vir = ui as GodDetailWindow;
            var clickGodLine = false;
            icon_vir.SkillCompleted = () => { clickGodLine = true; };

            var d_name_god = GameGlobals.GetInstance().GetDataManager().GetTextTable()
                .GetText("xinshouzhiyin-xunxian4", false);
            // Unlike the other arrows, this one also takes the element's width.
            var go_name_god = this.CreateImageTargetArrow(string.Concat(ColorPalette.WhiteColor, d_name_god), (int)pos_god.x + 10,
                (int)pos_god.y - 10 - 15, god_line.ActualWidth);

            while (!clickGodLine)
            {
                yield return null;
            }
            GameObject.Destroy(go_name_god);

            GameObject.Destroy(go_block_god);
            while (go_name_god != null || go_block_god != null)
            {
                yield return null;
            }

            go_block = this.CreateGuide(0, 0, 0, 0);
            // The second phase is placed from the whole window's scaled position; the guide
            // rectangle sits at x + 75, y + 213 in screen coordinates, with a size of 108 by 202.
            var pos_btn_first = GameHelpers.GetUiScaledPosition(ui.GameObject);
            var pos_go_btn_first = ToScreenPosition(pos_btn_first);
            GameObject.Destroy(go_block);
            var go_block_11 = this.CreateGuide((int)pos_go_btn_first.x + 75, (int)pos_go_btn_first.y + 213,
                108, 202);

            // A looping sprite on its own panel at depth 201 moves between y - 380 and y - 270
            // (110 units) at x + 180, relative to the window position.
            var container = new GameObject("container");
            WidgetFactory.AttachToParent(container, GameGlobals.GetInstance().GetGuiManager().GetUiRoot().gameObject);

            var spr = new GameObject("spr");
            WidgetFactory.AttachToParent(spr, container);

            var sprForeGround = WidgetFactory.AttachSprite("Hand","Common2", "shouzhi", spr);
            sprForeGround.type = UIBasicSprite.Type.Sliced;
            sprForeGround.pivot = UIWidget.Pivot.Right;
            sprForeGround.transform.localPosition = Vector3.zero;

            var container_panel = container.AddComponent<UIPanel>();
            container_panel.depth = 201;

            var container_tween = container.AddComponent<TweenPosition>();
            container_tween.from = new Vector3((int)pos_btn_first.x + 180, (int)pos_btn_first.y - 380, 0);
            container_tween.to = new Vector3((int)pos_btn_first.x + 180, (int)pos_btn_first.y - 270, 0);
            container_tween.style = UITweener.Style.Loop;
            // Applies the GUI layer to the container and to every child, including the new sprite.
            Layers.SetLayerRecursively(container, Layers.GUI);

            // The flag is set only through the window's RoundsDropCompleted callback.
            var clickTheFirstRenWu = false;
            (ui as GodDetailWindow).RoundsDropCompleted = () => { clickTheFirstRenWu = true; };

            var d_name_first = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-xunxian5", false);

            // Arrow at x + 142 (72 + 70) and y - 312 (-336 + 24) from the window's scaled
            // position.
            var go_name_first = this.CreateTargetArrow(string.Concat(ColorPalette.WhiteColor, d_name_first), (int)pos_btn_first.x + 72 + 70,
                (int)pos_btn_first.y - 336 + 24);


            while (!clickTheFirstRenWu)
            {
                yield return null;
            }
            GameObject.Destroy(go_name_first);
            GameObject.Destroy(go_block_11);
            GameObject.Destroy(container);
            // Waits until all three helpers, including the sprite container, are destroyed.
            while (go_name_first != null || go_block_11 != null || container != null)
            {
                yield return null;
            }

            // The last step writes -1 to both the saved and the current step, the same values the
            // early exits use.
            this.SaveLessonStep(-1);
            this.SetCurrentStep(-1);
        }
    }
}
