/*
 * Runs a two-step tutorial that points the player at the main UI dock, then the Armor button, then
 * the helmet entry of the ArmorCompoundPanel. GetSteps runs RunOpenStep first, then
 * RunUpgradeStep. The guide field carries a zero-sized guide from the first step to the second.
 * Each arrow or guide is destroyed and polled until gone before the next one appears.
 */
using App;
using App.Attributes;
using App.Events;
using App.Lessons2;
using App.Text2;
using ArmorCompound;
using Client.Utilities;
using UnityEngine;

namespace Tutorial.Crafting
{
    [Name("Lesson_HECHENG")]
    class CraftingLesson : LessonBase
    {
        /// <summary>
        /// Created when the ArmorCompoundPanel appears and also added to SpawnedObjects;
        /// RunUpgradeStep destroys it before drawing the helmet guide.
        /// </summary>
        GameObject guide;

        public override GameDefinitions.GameConstants2.LessonType GetLessonType()
        {
            return GameDefinitions.GameConstants2.LessonType.LESSON_HECHENG;
        }

        protected override System.Func<System.Collections.IEnumerator>[] GetSteps()
        {
            return new System.Func<System.Collections.IEnumerator>[] { RunOpenStep, RunUpgradeStep };
        }

        System.Collections.IEnumerator RunOpenStep()
        {
            App.Events.EventSubscription sub = null;
            var open = false;
            // Step 0 is saved first, so any early yield break below leaves 0 as the saved step.
            SaveLessonStep(0);
            Ui.BaseWindow elem = null;
            // GetPopup gives null until the main UI panel exists, so this polls once per frame.
            while (elem == null)
            {
                elem = GameGlobals.GetInstance().GetGuiManager().GetPopup<MainUi.MainUiPanel>();
                yield return null;
            }
            var dock = elem.FindChildElement("LSDock");
            var pos = GameHelpers.GetUiScaledPosition(dock.GameObject);
            var paoPao = GameGlobals.GetInstance().GetCurrentUserData().Translate("xinshouzhiyin-dianjizhankai", false);
            // The arrow sits 27 units above the dock's scaled position: a dock at (100, 200) puts
            // it at (100, 173).
            var dianjizhankai = CreateDepthArrow(ColorPalette.WhiteColor + paoPao, (int)pos.x, (int)pos.y - 20 - 7);
            open = false;
            sub = EventBus.Subscribe(Messages.MessageKeys.LessonDockOpen);
            // The handler unsubscribes itself, so only the first dock-open message sets the flag.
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

            // Object.Destroy takes effect at the end of the frame and Unity's overloaded equality
            // reports a destroyed object as null, so this waits until the arrow is really gone.
            while (dianjizhankai != null)
            {
                yield return null;
            }
            if (elem.GameObject == null)
                yield break;

            // Waits about half a second by subtracting Time.deltaTime each frame.
            for (float f = 0.5f; f > 0; f -= Time.deltaTime)
            {
                yield return null;
            }

            var armorBtn = elem.FindChildElement("Armor");
            var pos1 = GameHelpers.GetUiScaledPosition(armorBtn.GameObject);
            var paoPao1 = GameGlobals.GetInstance().GetCurrentUserData().Translate("xinshouzhiyin-zhuangbeistep1", false);
            // Offset (+23, -72) from the Armor button: a button at (100, 200) gives (123, 128).
            var zhuangbeistep1 = CreateDepthArrow(ColorPalette.WhiteColor + paoPao1, (int)pos1.x + 23, (int)pos1.y - 70 - 2);
            Ui.BaseWindow elem1 = null;
            while (true)
            {
                elem1 = GameGlobals.GetInstance().GetGuiManager().GetPopup<ArmorCompoundPanel>();
                if (elem1 != null)
                {
                    guide = CreateGuide(0, 0, 0, 0);
                    SpawnedObjects.Add(guide);
                    break;
                }
                // If the main HUD reports it is no longer open before the compound panel shows,
                // the arrow is removed and the coroutine ends without saving, so the saved step
                // stays 0.
                if (!(elem.DataContext as Game.UI.MainHud.MainHudPanel).IsOpen)
                {
                    Object.Destroy(zhuangbeistep1);
                    while (zhuangbeistep1 != null)
                    {
                        yield return null;
                    }
                    yield break;
                }
                yield return null;
            }
            Object.Destroy(zhuangbeistep1);
            while (zhuangbeistep1 != null)
            {
                yield return null;
            }
            // Only an equipped head slot with mergeable equipment saves step 1 and advances; both
            // other branches save and set -1.
            if(GameHelpers.IsSlotEquipped(GameDefinitions.GameConstants2.EquipSlot.Head))
            {
                if (GameGlobals.GetInstance().GetLocalPlayerState().HasMergeableEquipment(GameDefinitions.GameConstants2.EquipSlot.Head))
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
            else
            {
                SaveLessonStep(-1);
                SetCurrentStep(-1);
            }
        }

        System.Collections.IEnumerator RunUpgradeStep()
        {
            Ui.BaseWindow elem = null;

            while (elem == null)
            {
                elem = GameGlobals.GetInstance().GetGuiManager().GetPopup<ArmorCompoundPanel>();
                yield return null;
            }
            // The head-slot checks from RunOpenStep are repeated; failing either, or a missing
            // toukui element, saves and sets -1.
            if(!GameHelpers.IsSlotEquipped(GameDefinitions.GameConstants2.EquipSlot.Head))
            {
                SaveLessonStep(-1);
                SetCurrentStep(-1);
                yield break;
            }
            if(!GameGlobals.GetInstance().GetLocalPlayerState().HasMergeableEquipment(GameDefinitions.GameConstants2.EquipSlot.Head))
            {
                SaveLessonStep(-1);
                SetCurrentStep(-1);
                yield break;
            }

            var touKui = elem.FindChildElement("toukui");
            if(touKui==null)
            {
                SaveLessonStep(-1);
                SetCurrentStep(-1);
                yield break;
            }
            var pos = GameHelpers.GetUiScaledPosition(touKui.GameObject);
            // The guide rectangle uses the converted screen position, while the arrow keeps the
            // UI-scaled one.
            var p = LessonBase.ToScreenPosition(pos);
            Object.Destroy(guide);
            var touKui1 = CreateGuide((int)p.x, (int)p.y, touKui.ActualWidth, touKui.ActualHeight);
            var elem1 = elem as ArmorCompoundPanel;
            var clickUpgrade = false;
            // Assignment replaces any earlier CompoundCallback; the flag it sets ends the wait
            // below.
            elem1.CompoundCallback = () =>
            {
                clickUpgrade = true;
            };
            var paoPao2 = GameGlobals.GetInstance().GetCurrentUserData().Translate("xinshouzhiyin-hecheng3", false);
            var hecheng3 = CreateImageTargetArrow(ColorPalette.WhiteColor + paoPao2, (int)pos.x, (int)pos.y - 10 - 5,touKui.ActualWidth);

            while (!clickUpgrade)
            {
                yield return null;
            }
            Object.Destroy(hecheng3);
            Object.Destroy(touKui1);
            // Both markers must be destroyed before the lesson closes with -1.
            while (hecheng3 != null || touKui1!= null)
            {
                yield return null;
            }

            SaveLessonStep(-1);
            SetCurrentStep(-1);
        }

    }

}
