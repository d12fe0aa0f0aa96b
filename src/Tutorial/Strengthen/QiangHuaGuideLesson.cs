/*
 * Runs a three-step guided lesson as coroutines, one per step. Each step polls the GUI manager
 * every frame until its window exists, finds a named child control, and places a highlight guide
 * and a text arrow over it. It then waits for a flag that a callback on the panel sets, destroys
 * the overlays, and advances with SetCurrentStep. Progress is persisted through SaveLessonStep,
 * where -1 marks the lesson as over. The field final carries a zero-sized guide from the first
 * step to the second.
 */
using Ui;
using Widgets;
using UnityEngine;
using System.Collections;
using Assistant.UI;
using Assistant.ViewModel;
using System;
using BattleCounters;
using Client.Utilities;
using ArmorCompound;
using Enchanting.Ui;
using App;
using App.Attributes;
using App.Lessons2;
using App.Text2;
using GameDefinitions;
using MainUi;

namespace Tutorial.Strengthen
{
    [Name("Lesson_QIANGHUA")]
    internal class QiangHuaGuideLesson : LessonBase
    {
        /// <summary>
        /// Zero-sized guide created once ArmorCompoundPanel appears in StepGoto1 and added to
        /// SpawnedObjects. StepGoto2 destroys it after locating the tab.
        /// </summary>
        private GameObject final;

        public override GameConstants2.LessonType GetLessonType()
        {
            return GameConstants2.LessonType.LESSON_QIANGHUA;
        }

        protected override Func<IEnumerator>[] GetSteps()
        {
            // Array order is step order, and GetCurrentStep() + 1 moves to the next entry. Each
            // lambda builds a fresh enumerator whenever its step starts.
            return new Func<IEnumerator>[]
            {
                () => StepGoto1(),
                () => StepGoto2(),
                () => StepGoto3()
            };
        }

        IEnumerator StepGoto1()
        {
            // Records step 0 before any waiting, so an early exit that only calls
            // SetCurrentStep(-1) leaves 0 saved.
            SaveLessonStep(0);
            BaseWindow lspanelbuilding = null;

            // The yield follows the lookup, so at least one frame passes even when the panel
            // already exists.
            while (null == lspanelbuilding)
            {
                lspanelbuilding = GameGlobals.GetInstance().GetGuiManager().FindWindow<MainUiPanel>();
                yield return null;
            }

            // Any total equip level above zero skips the whole lesson and saves -1.
            if (GameGlobals.GetInstance().GetLocalPlayerState().GetTotalEquipLevel() > 0)
            {
                SaveLessonStep(-1);
                SetCurrentStep(-1);
                yield break;
            }

            //点击小助手的强化按钮  
            GameObject canvas = new GameObject();
            // Set before the assistant opens, and reset to 0 on the early exit below.
            AssistantViewModel.pendingActivityId = 9013;
            GuiElement helpbutton = lspanelbuilding.FindChildElement("XiaoZhuShou");
            Vector3 structxhelp = GameHelpers.GetUiScaledPosition(helpbutton.GameObject);
            Vector2 screenposhelp = LessonBase.ToScreenPosition(structxhelp);
            canvas = CreateGuide((int)screenposhelp.x, (int)screenposhelp.y, 90, 90);
            string xiaozhushouzhankai = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-xiaozhushouzhankai", false);
            GameObject text = CreateDepthArrow(ColorPalette.WhiteColor + xiaozhushouzhankai, (int)structxhelp.x, (int)structxhelp.y - 45);

            //箭头的边框  
            GameObject nullpan = new GameObject();
            BaseWindow btnEqu = null;
            GameObject btnarrow = new GameObject();
            // Polls the assistant counter for 9013 each frame while waiting for AssistantPanel. A
            // second count of 1 or 2 ends the lesson without saving -1, so the saved step stays 0.
            while (null == btnEqu)
            {
                CounterValues helpele = GameGlobals.GetInstance().Assistant.FindAssistant(9013);
                if (null != helpele)
                {
                    if (helpele.GetSecondCount() == 1 || helpele.GetSecondCount() == 2)
                    {
                        AssistantViewModel.pendingActivityId = 0;
                        SetCurrentStep(-1);
                        yield break;
                    }
                }
                btnEqu = GameGlobals.GetInstance().GetGuiManager().FindWindow<AssistantPanel>();
                yield return null;
            }

            Destroy(text);
            Destroy(canvas);

            Vector3 structxequip = GameHelpers.GetUiScaledPosition(btnEqu.GameObject);
            Vector2 screenposXequ = LessonBase.ToScreenPosition(structxequip);

            // Offsets are relative to the panel's screen position. For a panel at (100, 50), this
            // places a 150×60 guide at (840, 240).
            nullpan = CreateGuide((int)screenposXequ.x + 740, (int)screenposXequ.y + 190, 150, 60);

            string zhuanbeistep1 = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-zhuangbeistep1", false);
            // Uses the UI-scaled position rather than the screen position, so its offsets (+750,
            // -220) are in UI units.
            btnarrow = CreateTargetArrow(ColorPalette.WhiteColor + zhuanbeistep1, (int)structxequip.x + 750, (int)structxequip.y - 220);

            AssistantPanel panelequipbuilding = btnEqu as AssistantPanel;
            bool click1 = false;

            // Replaces the panel's pendingAction with a closure that only sets the local flag. The
            // loop below notices it on the next frame.
            panelequipbuilding.pendingAction = () =>
            {
                click1 = true;
            };
            while (false == click1)
            {
                yield return null;
            }

            Destroy(btnarrow);
            Destroy(nullpan);
            BaseWindow lspugongzhuangbei = null;

            //引导装备页的第二个按钮  
            while (null == lspugongzhuangbei)
            {
                lspugongzhuangbei = GameGlobals.GetInstance().GetGuiManager().FindWindow<ArmorCompoundPanel>();
                if (null != lspugongzhuangbei)
                {
                    final = CreateGuide(0, 0, 0, 0);
                    SpawnedObjects.Add(final);
                    break;
                }
                yield return null;
            }

            // Destroy takes effect at the end of the frame, and a destroyed Unity object then
            // compares equal to null. This loop waits until both overlays are actually gone before
            // saving step 1.
            while (null != btnarrow || null != nullpan)
            {
                yield return null;
            }

            SaveLessonStep(1);
            SetCurrentStep(GetCurrentStep() + 1);
        }

        IEnumerator StepGoto2()
        {
            BaseWindow lspugongzhuangbei = null;
            while (null == lspugongzhuangbei)
            {
                yield return null;
                // Yields before the first lookup, so the step always spends at least one frame
                // here.
                lspugongzhuangbei = GameGlobals.GetInstance().GetGuiManager().FindWindow<ArmorCompoundPanel>();
            }

            GuiElement lsequip = lspugongzhuangbei.FindChildElement("TabEnhance");
            // A missing tab ends the lesson and saves -1.
            if (null == lsequip)
            {
                SaveLessonStep(-1);
                SetCurrentStep(-1);
                yield break;
            }

            Vector3 structxequip = GameHelpers.GetUiScaledPosition(lsequip.GameObject);
            Vector2 screenposequip = LessonBase.ToScreenPosition(structxequip);

            // final is removed only after the tab's position is known, so a guide is present up to
            // this point.
            Destroy(final);

            GameObject nullpan = CreateGuide((int)screenposequip.x, (int)screenposequip.y, lsequip.ActualWidth, lsequip.ActualHeight);

            bool click1 = true;
            ArmorCompoundPanel enhancebox = lspugongzhuangbei as ArmorCompoundPanel;
            enhancebox.EnhanceTabCallback = () =>
            {
                click1 = true;
            };

            string zhuanbeistep2 = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-zhuangbeistep2", false);
            // Places the arrow 25 units (10 + 15) above the tab and sizes it to the tab's width.
            GameObject text = CreateImageTargetArrow(ColorPalette.WhiteColor + zhuanbeistep2, (int)structxequip.x, (int)structxequip.y - 10 - 15, lsequip.ActualWidth);

            while (false == click1)
            {//点击按钮
                yield return null;
            }

            Destroy(text);
            Destroy(nullpan);

            // Uses UnityEngine.Object's bool conversion, which turns false once the object is
            // destroyed.
            while (nullpan || text)
            {
                yield return null;
            }

            // No SaveLessonStep call here, so the saved value stays 1.
            SetCurrentStep(GetCurrentStep() + 1);
        }

        IEnumerator StepGoto3()
        {
            BaseWindow lspugongzhuangbei = null;
            while (null == lspugongzhuangbei)
            {
                lspugongzhuangbei = GameGlobals.GetInstance().GetGuiManager().FindWindow<EnhanceTab>();
                yield return null;
            }

            // A zero-sized guide covers the time spent looking up the button. It is destroyed
            // right before the real guide is created.
            GameObject mask = CreateGuide(0, 0, 0, 0);

            GuiElement lsbuttonstrengthen = lspugongzhuangbei.FindChildElement("BtnEnhance");
            if (null == lsbuttonstrengthen)
            {
                SaveLessonStep(-1);
                SetCurrentStep(-1);
                yield break;
            }

            Vector3 structxbutton = GameHelpers.GetUiScaledPosition(lsbuttonstrengthen.GameObject);
            Vector2 buttonaaddscreenpos = LessonBase.ToScreenPosition(structxbutton);

            Destroy(mask);

            GameObject nullpan = CreateGuide((int)buttonaaddscreenpos.x, (int)buttonaaddscreenpos.y, lsbuttonstrengthen.ActualWidth, lsbuttonstrengthen.ActualHeight);

            bool click1 = false;
            EnhanceTab weapon = lspugongzhuangbei as EnhanceTab;
            // The flag is set only when the tab invokes EnhanceDone, so the step waits for that
            // callback and not for a bare click.
            weapon.EnhanceDone = () =>
            {
                click1 = true;
            };

            string zhuanbeistep3 = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-zhuangbeistep3", false);
            GameObject text = CreateTargetArrow(ColorPalette.WhiteColor + zhuanbeistep3, (int)structxbutton.x + 10, (int)structxbutton.y - 10 - 12);

            while (false == click1)
            {
                yield return null;
            }

            Destroy(nullpan);
            Destroy(text);

            while (nullpan || text)
            {
                yield return null;
            }

            // Saves -1 so the finished lesson is recorded as over.
            SaveLessonStep(-1);
            SetCurrentStep(-1);
        }
    }
}
