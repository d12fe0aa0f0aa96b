/*
 * Steps through a two-part guide built on LessonBase, with GetSteps listing Step1 and Step2. Each
 * step first polls for its window, then sets and saves step -1 when activity entry 6001 has a
 * Number above zero. Step1 points at the main panel's head button and waits for the panel's
 * onHeadClosed callback and for a GrowingLineView to appear, then leaves a blank guide in
 * guideMask. Step2 replaces that guide with a highlight on the GrowingLineView, waits for its
 * reward callback, then guides the player to close the RewardBoxPanel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App;
using App.Attributes;
using App.Lessons2;
using App.Text2;
using Client.Utilities;
using GameDefinitions;
using MainUi;
using RewardPopups;
using Ui;
using global::GrowingLines;

namespace TutorialHunShi
{
	[Name("Lesson_HUNSHI")]
	class HunShiTutorial : LessonBase
	{
		/// <summary>
		/// Created at the end of Step1 and listed in SpawnedObjects; Step2 destroys it once it has
		/// a position for its own highlight.
		/// </summary>
		private GameObject guideMask;

		public override GameConstants2.LessonType GetLessonType()
		{
			return GameConstants2.LessonType.LESSON_HUNSHI;
		}

		protected override Func<IEnumerator>[] GetSteps() { return new Func<IEnumerator>[] { Step1,Step2 }; }

		private IEnumerator Step1()
		{
			//未镶嵌过时才开放教学//
			Action headClickAction = null;
			SaveLessonStep(0);

			BaseWindow p = null;
			// GetView returns null until the panel exists, so this polls once per frame.
			while (p == null) 
			{
				p = GameGlobals.GetInstance().GetGuiManager().GetView<MainUiPanel> ();
				yield return null;
			}
			var QRdict = GameGlobals.GetInstance().GetLocalPlayerState().Activities.Activities;
			// A missing 6001 entry lets the guide run; any positive Number stops it with step -1
			// saved and set.
			if (QRdict.ContainsKey (6001)) 
			{
				var number = QRdict [6001].Number;
				if (number > 0) 
				{
					SaveLessonStep (-1);
					SetCurrentStep (-1);
					yield break;
				}
			}
			var el1 = p.FindChildElement("HeadBtn");
			if (el1 == null) 
			{
				SaveLessonStep (-1);
				SetCurrentStep (-1);
				yield break;
			}
			var pos1 = GameHelpers.GetUiScaledPosition(el1.GameObject);
			string strType1 = GameGlobals.GetInstance().GetCurrentUserData().GetString("xinshouzhiyin-hunshistep3", false);
			// With the button at (x, y), the arrow is placed at (x + 67, y - 51).
			var obj1 = CreateDepthArrow(ColorPalette.WhiteColor + strType1, (int)pos1.x + 67, (int)pos1.y- 20 - 7 - 20 -4);
			bool open = false;
			while(!open)
			{
				var mlp = GameGlobals.GetInstance().GetGuiManager().GetView<MainUiPanel>();
				// The delegate is built once and assigned every frame to whichever MainUiPanel is
				// current, so a panel instance returned later still gets it and can set open.
				if(headClickAction == null)
					headClickAction = () => { open = true; };
				if(mlp != null)
				{
					p = mlp;
					mlp.onHeadClosed = headClickAction;
				}
				yield return null;
			}
			BaseWindow bag = null;
			while(true)
			{
				bag = GameGlobals.GetInstance().GetGuiManager().GetView<GrowingLineView>();
				if(bag != null)
				{
					this.guideMask = CreateGuide(0, 0, 0, 0);
					SpawnedObjects.Add(this.guideMask);
					break;
				}
				yield return null;
			}
			UnityEngine.Object.Destroy(obj1);
			//更新与完成标志//
			if (p.GameObject != null)
			{
				// If the main panel's GameObject is gone, the step ends without saving or
				// advancing.
				SaveLessonStep(1);
				SetCurrentStep(GetCurrentStep() + 1);
			}
		}


		private IEnumerator Step2()
		{
			//未镶嵌过时才开放教学//
			BaseWindow q = null;

			while(q == null)
			{
				q = GameGlobals.GetInstance().GetGuiManager().GetView<GrowingLineView>();
				yield return null;
			}
			var QRdict = GameGlobals.GetInstance().GetLocalPlayerState().Activities.Activities;
			if (QRdict.ContainsKey (6001)) 
			{
				var number = QRdict [6001].Number;
				if (number > 0) 
				{
					SaveLessonStep (-1);
					SetCurrentStep (-1);
					yield break;
				}
			}
			var pos1 = GameHelpers.GetUiScaledPosition(q.GameObject);
			var center = GameHelpers.GetUiScaledPosition(q.GameObject);
			var vector = ToScreenPosition(pos1);
			UnityEngine.Object.Destroy(this.guideMask);
			// The highlight is 78 by 67, offset by (65, 135) from the view's screen position.
			var frame = CreateGuide((int)vector.x + 65, (int)vector.y + 126 + 9, 78, 67);
			string strType = GameGlobals.GetInstance().GetCurrentUserData().GetString("xinshouzhiyin-hunshistep1", false);
			var obj = CreateImageTargetArrow(ColorPalette.WhiteColor + strType, (int)center.x + 70 + 11, (int)center.y - 160 - 12, 70);
			bool clickHunShiBtn = false;
			var growView = q as GrowingLineView;
			growView.GetRewardCallback = new Action(() => { clickHunShiBtn = true; });
			// Ends on the reward click or as soon as no GrowingLineView is returned.
			while(!clickHunShiBtn && GameGlobals.GetInstance().GetGuiManager().GetView<GrowingLineView>() != null)
				yield return null;
			UnityEngine.Object.Destroy(obj);
			UnityEngine.Object.Destroy(frame);
			// The view closed without the reward: the step runs again and waits for the view.
			if (!clickHunShiBtn)
			{
				yield break;
			}
			SaveLessonStep(-1);
			var mask = CreateGuide(0, 0, 0, 0);

			BaseWindow box = null;
			while(box == null)
			{
				box = GameGlobals.GetInstance().GetGuiManager().GetView<RewardBoxPanel>();
				yield return null;
			}
			var el = box.FindChildElement("btn");
			if (el == null)
			{
				SaveLessonStep (-1);
				SetCurrentStep (-1);
				yield break;
			}
			var pos2 = GameHelpers.GetUiScaledPosition(el.GameObject);
			var vector2 = ToScreenPosition(pos2);
			UnityEngine.Object.Destroy(mask);
			var highlight = CreateGuide((int)vector2.x, (int)vector2.y, el.ActualWidth, el.ActualHeight);
			string strType2 = GameGlobals.GetInstance().GetCurrentUserData().GetString("xinshouzhiyin-hunshistep2", false);
			var tip = CreateTargetArrow(ColorPalette.WhiteColor + strType2, (int)pos2.x + 15, (int)pos2.y - 23);
			bool clickQueDingbtn = false;
			var rewardBox = box as RewardBoxPanel;
			rewardBox.CloseCallback = new Action(() => { clickQueDingbtn = true; });
			while(!clickQueDingbtn)
					yield return null;
			UnityEngine.Object.Destroy(tip);
			UnityEngine.Object.Destroy(highlight);
			// Unity's null check turns true only after the destroyed objects are actually removed,
			// so the final step is saved once both are gone.
			while(tip != null || highlight != null)
				yield return null;
			//更新与完成标志//
			SaveLessonStep(-1);
			SetCurrentStep(-1);
		}
	}
}
