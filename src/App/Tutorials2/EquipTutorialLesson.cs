/*
 * Runs a two-step coroutine lesson that walks the player through equipping gear. STEP1 waits for
 * the main HUD, points an arrow at its dock until a dock-open event arrives, then points at the
 * armor button until the armor compound panel opens. STEP2 highlights two spots on that panel in
 * turn, waiting on each spot's panel callback. The field mask_prefab carries the mask guide from
 * STEP1 into STEP2. Progress is recorded with SaveLessonStep(0), then 1, then -1 when the lesson
 * ends.
 */
using App.Attributes;
using App.Events;
using App.Lessons2;
using App.Text2;
using ArmorCompound;
using ArmyEvents;
using Client.Utilities;
using Equipment;
using Game.UI.MainHud;
using GameDefinitions;
using MainUi;
using Messages;
using System;
using System.Collections;
using Ui;
using UnityEngine;
using Widgets;

namespace App.Tutorials2
{
	// 穿装备界面引导
	[Name("Lesson_CHUANZHUANGBEI")]
	class EquipTutorialLesson : LessonBase
	{
		public override GameConstants2.LessonType GetLessonType()
		{
			return GameConstants2.LessonType.LESSON_CHUANZHUANGBEI;
		}

		/// <summary>
		/// Mask guide that STEP1 creates once the armor compound panel is open and that STEP2
		/// destroys before drawing its own highlight.
		/// </summary>
		GameObject mask_prefab;

		protected override Func<IEnumerator>[] GetSteps()
		{
			return new Func<IEnumerator>[]
			{
				STEP1,
				STEP2,
			};
		}
		IEnumerator STEP1()
		{
			SaveLessonStep(0);
			BaseWindow can_panel = null;
			// Polls once per frame and keeps waiting for as long as the main UI panel is not open.
			while (can_panel == null)
			{
				can_panel = GameGlobals.GetInstance().GetGuiManager().GetOpenedPanel<MainUiPanel>();
				yield return null;
			}
			GuiElement can_put_on = can_panel.FindChildElement("LSDock");
			Vector3 can_put_on_pos = GameHelpers.GetUiScaledPosition(can_put_on.GameObject);
			string text_content = GameGlobals.GetInstance().GetCurrentUserData().GetString("xinshouzhiyin-dianjizhankai", false);
			// The arrow sits 27 units below the dock's scaled position.
			var open_xuanzhuang_hint = CreateDepthArrow(string.Concat(ColorPalette.WhiteColor, text_content), (int)can_put_on_pos.x, (int)can_put_on_pos.y - 20 - 7);
			var open = false;
			var sub = EventBus.Subscribe(MessageKeys.LessonDockOpen);
			// The handler unsubscribes itself, so only the first dock-open event sets the flag.
			sub.Handler = (ArmyEvent args) => {
				open = true;
				sub.Unsubscribe();
			};
			while (!open)
				yield return null;
			// Unity destroys objects at the end of the frame, so the wait below lasts until the
			// overloaded null check reports the arrow as gone.
			UnityEngine.Object.Destroy(open_xuanzhuang_hint);

			// 高光
			while (open_xuanzhuang_hint != null)
				yield return null;
			// The panel may have been torn down during the waits, in which case the step stops
			// without saving progress.
			if (can_panel.GameObject == null)
				yield break;
			// A 0.5 s countdown on frame time; at 60 fps that is about 30 frames.
			float delay = 0.5f;
			while (delay > 0f)
			{
				delay -= Time.deltaTime;
				yield return null;
			}
			GuiElement armor = can_panel.FindChildElement("Armor");
			Vector3 armor_btn_pos = GameHelpers.GetUiScaledPosition(armor.GameObject);
			string text_content_give_armor = GameGlobals.GetInstance().GetCurrentUserData().GetString("xinshouzhiyin-zhuangbeistep1", false);
			var gofit_hint = CreateDepthArrow(string.Concat(ColorPalette.WhiteColor, text_content_give_armor), (int)armor_btn_pos.x + 23, (int)armor_btn_pos.y - 70 - 2);
			BaseWindow equip_panel = null;
			while (equip_panel == null)
			{
				equip_panel = GameGlobals.GetInstance().GetGuiManager().GetOpenedPanel<ArmorCompoundPanel>();
				if (equip_panel != null)
				{
					// A zero-sized guide serves as the mask and is listed in SpawnedObjects.
					mask_prefab = CreateGuide(0, 0, 0, 0);
					SpawnedObjects.Add(mask_prefab);
					break;
				}
				// If the HUD closes before the armor panel opens, the arrow is removed and the
				// step ends without saving step 1.
				if ((can_panel.DataContext as MainHudPanel).IsOpen == false)
				{
					UnityEngine.Object.Destroy(gofit_hint);
					while (gofit_hint != null )
					{
						yield return null;
					}
					yield break;
				}
				yield return null;
			}
			UnityEngine.Object.Destroy(gofit_hint);

			while (gofit_hint != null)
			{
				yield return null;
			}
			// Saves 1 before advancing, so STEP2 is the recorded step.
			SaveLessonStep(1);
			SetCurrentStep(GetCurrentStep() + 1);
		}
		IEnumerator STEP2()
		{
			BaseWindow panel = null;
			while (panel == null)
			{
				panel = GameGlobals.GetInstance().GetGuiManager().GetOpenedPanel<ArmorCompoundPanel>();
				yield return null;
			}
			// With no equipment items the lesson is marked finished (-1) at once.
			if (GameGlobals.GetInstance().GetLocalPlayerState().CountEquipmentItems() <= 0)
			{
				SaveLessonStep(-1);
				SetCurrentStep(-1);
				yield break;
			}
			Vector3 close_pos = GameHelpers.GetUiScaledPosition(panel.GameObject);
			// Holds the same value as close_pos; one feeds the screen-space guide and the other
			// feeds the arrow.
			Vector3 panel_pos = GameHelpers.GetUiScaledPosition(panel.GameObject);
			var vec = ToScreenPosition(close_pos);
			UnityEngine.Object.Destroy(mask_prefab);
			// The highlight rectangle is offset by (678, 207) from the panel origin and is 78 by
			// 67.
			GameObject close_obj = CreateGuide((int)vec.x + 580 + 98 , (int)vec.y + 198 + 9, 78, 67);
			// 提示点击背包装备
			var text_content_give_armor_step2 = GameGlobals.GetInstance().GetCurrentUserData().GetString("xinshouzhiyin-chuanzhuangbei8", false);
			var gofit_hint = CreateTargetArrow(string.Concat(ColorPalette.WhiteColor, text_content_give_armor_step2), (int)panel_pos.x + 680 + 11, (int)panel_pos.y - 230 - 12);
			bool clickXuanZhongBtn = false;
			var pop_panel_data = panel.DataContext as EquipEnchantPanel;
			// The flag is set from the panel's PendingCallback; the loop after it also exits when
			// the panel closes.
			pop_panel_data.PendingCallback = () => {
				clickXuanZhongBtn = true;
			};
			while (!clickXuanZhongBtn && (GameGlobals.GetInstance().GetGuiManager().GetOpenedPanel<ArmorCompoundPanel>() != null)) yield return null;
			UnityEngine.Object.Destroy(gofit_hint);
			UnityEngine.Object.Destroy(close_obj);
			// 装备栏高光点击
			if (GameGlobals.GetInstance().GetGuiManager().GetOpenedPanel<ArmorCompoundPanel>() == null)
			{
				yield break;
			}
			// Reached only while the panel is still open; closing it exits the step early without
			// saving -1.
			while (gofit_hint != null)
			{
				yield return null;
			}
			// A zero-sized guide that is destroyed again once the target element's position is
			// known.
			GameObject forge_obj = CreateGuide(0, 0, 0, 0);
			GuiElement canPutOn = panel.FindChildElement("CanPutOn");
			// When the CanPutOn element is missing, the lesson ends as finished.
			if (canPutOn == null)
			{
				SaveLessonStep(-1);
				SetCurrentStep(-1);
				yield break;
			}
			Vector3 pos = GameHelpers.GetUiScaledPosition(canPutOn.GameObject);
			UnityEngine.Vector2 vec2 = ToScreenPosition(pos);
			UnityEngine.Object.Destroy(forge_obj);
			// The highlight matches the element's actual width and height.
			GameObject obj = CreateGuide((int)vec2.x, (int)vec2.y, canPutOn.ActualWidth, canPutOn.ActualHeight);
			// 合成提示高光
			var text_content_give_armor_step3 = GameGlobals.GetInstance().GetCurrentUserData().GetString("xinshouzhiyin-chuanzhuangbei7", false);
			var gofit_hint1 = CreateTargetArrow(string.Concat(ColorPalette.WhiteColor, text_content_give_armor_step3), (int)pos.x + 10, (int)pos.y - 10 - 12);
			// Set by the panel's UpEquipCallback; the wait also ends if the panel closes.
			bool clickCanPutOnBtn = false;
			(panel as ArmorCompoundPanel).UpEquipCallback = () => {
				clickCanPutOnBtn = true;
			};
			while (!clickCanPutOnBtn && (GameGlobals.GetInstance().GetGuiManager().GetOpenedPanel<ArmorCompoundPanel>() != null)) yield return null;
			UnityEngine.Object.Destroy(gofit_hint1);
			UnityEngine.Object.Destroy(obj);

			if (GameGlobals.GetInstance().GetGuiManager().GetOpenedPanel<ArmorCompoundPanel>() == null)
			{
				yield break;
			}
			while (gofit_hint1 != null)
			{
				yield return null;
			}
			// Marks the whole lesson finished.
			SaveLessonStep(-1);
			SetCurrentStep(-1);
		}
	}
}
