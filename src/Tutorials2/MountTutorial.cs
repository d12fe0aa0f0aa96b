/*
 * Three-step mount lesson whose GetSteps lists the coroutines in order. Each step polls UI panels
 * frame by frame, places arrows and guides over buttons, waits on a flag set by an event or panel
 * delegate, destroys its markers, and records progress through SaveLessonStep and SetCurrentStep.
 * The first step's guide is kept in target so that the second step can remove it, and every
 * failure path, as well as the final step, writes -1.
 */
using App;
using GameDefinitions;
using System;
using System.Collections;
using UnityEngine;
using App.Text2;
using MainUi;
using Client.Utilities;
using App.Lessons2;
using Widgets;
using ArmyEvents;
using App.Attributes;
using App.Events;
using Messages;
using Game.UI.MainHud;
using MountUi;
using Ui;

namespace Tutorials2
{
	[Name("Lesson_ZUOQI")]
	class MountTutorial : LessonBase
	{
		GameObject target;
		
		public override GameConstants2.LessonType GetLessonType()
		{
			return GameConstants2.LessonType.LESSON_ZUOQI;
		}
		
		protected override Func<IEnumerator>[] GetSteps()
		{
			return new Func<IEnumerator>[] 
			{ 
				OpenInterfaceZQ,
				ClickUpgradeZQR,
				ClickLucky
			};
		}
		
		IEnumerator OpenInterfaceZQ()
		{
			SaveLessonStep(0);
			BaseWindow menu = null;
			// GetGui returns null until the main panel exists, so the loop retries once per frame.
			while (menu == null)
			{
				menu = GameGlobals.GetInstance().GetGuiManager().GetGui<MainUiPanel>();
				yield return null;
			}
			var BtnRight = menu.FindChildElement("LSDock");
			var scrPos = GameHelpers.GetUiScaledPosition(BtnRight.GameObject);
			string bundlePath = GameGlobals.GetInstance().GetCurrentUserData().GetConfig( "xinshouzhiyin-dianjizhankai", false );
			// The arrow text is the configured string prefixed with the white color code, placed
			// at an offset of -27 on y from the dock button's scaled position.
			GameObject obj1 = CreateDepthArrow(string.Concat(ColorPalette.WhiteColor, bundlePath), (int)scrPos.x, (int)scrPos.y-20-7);
			bool open = false;
			var sub = EventBus.Subscribe(MessageKeys.LessonDockOpen);
			// The handler unsubscribes itself on its first delivery, so only one dock-open event
			// flips the flag.
			sub.Handler = delegate(ArmyEvent args){ open = true; sub.Unsubscribe();};
			while (!open)
				yield return null;
			GameObject.Destroy(obj1);
			// Unity destroys objects at the end of the frame and afterward reports them equal to
			// null, so this loop waits until the arrow is really gone.
			while (obj1 != null)
				yield return null;
			
			// If the main panel was torn down during the wait, the step ends without saving any
			// further progress.
			if (menu.GameObject == null) 
			{
				yield break;
			}
			
			// Half-second pause, counted down with the frame delta time, before the step points at
			// the mount button.
			float waitTimer = 0.5f;
			while (waitTimer > 0f)
			{
				waitTimer -= Time.deltaTime;
				yield return null;
			}
			var BtnMount = menu.FindChildElement("Mount");
			var scrPosMount = GameHelpers.GetUiScaledPosition(BtnMount.GameObject);
			string bundlePath1 = GameGlobals.GetInstance().GetCurrentUserData().GetConfig( "xinshouzhiyin-zuoqistep1", false );
			GameObject obj2 = CreateDepthArrow(string.Concat(ColorPalette.WhiteColor, bundlePath1), (int)scrPosMount.x+23, (int)scrPosMount.y-70-2);
		
			while (true)
			{
				var rideWin = GameGlobals.GetInstance().GetGuiManager().GetGui<MountPanel>();
				if (rideWin != null)
				{
					// The guide created once the mount panel appears is kept in target and in
					// SpawnedObjects; ClickUpgradeZQR destroys it.
					this.target = CreateGuide(0, 0, 0, 0);
					SpawnedObjects.Add(this.target);
					break;
				}
				// If the main HUD closes instead of the mount panel opening, the arrow is removed
				// and the step exits early.
				if ((menu.DataContext as MainHudPanel).IsOpen == false)
				{
					GameObject.Destroy(obj2);
					while (obj2 != null)
						yield return null;
					yield break;
				}
				yield return null;
			}
			GameObject.Destroy(obj2);
			while (obj2 != null)
				yield return null;
			
			// The bag count decides the path: a positive count saves 1 and advances to the upgrade
			// step, while zero or less writes -1 to both progress and the current step.
			int maxLuckyValue = GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.GetBagCount(140013);
			if(maxLuckyValue > 0){
				SaveLessonStep(1);
				SetCurrentStep(GetCurrentStep() + 1);
			}
			else
			{
				SaveLessonStep(-1);
				SetCurrentStep(-1);
			}		
		}
		
		IEnumerator ClickUpgradeZQR()
		{
			bool clickUpgrade = false;
			BaseWindow interface1 = null;
			while (interface1 == null)
			{
				interface1 = GameGlobals.GetInstance().GetGuiManager().GetGui<MountPanel>();
				yield return null;
			}
			var btnMount = interface1.FindChildElement("MountButton");
			// A missing button abandons the lesson by writing -1.
			if(btnMount == null){
				SaveLessonStep(-1);
				SetCurrentStep(-1);
				yield break;		
			}
			var scrMount = GameHelpers.GetUiScaledPosition(btnMount.GameObject);
			var scrGuide = LessonBase.ToScreenPosition(scrMount);
			GameObject.Destroy(this.target);
			// The placeholder guide is replaced by one sized to the button at its converted screen
			// position.
			GameObject obj1 = CreateGuide((int)scrGuide.x, (int)scrGuide.y, btnMount.ActualWidth, btnMount.ActualHeight);
			var ride = interface1 as MountPanel;
			// The click is detected only through this delegate flipping clickUpgrade; nothing else
			// ends the wait below.
			ride.PendingCommonAction = delegate {
				clickUpgrade = true;
			};
			string bundlePath = GameGlobals.GetInstance().GetCurrentUserData().GetConfig( "xinshouzhiyin-zuoqistep2", false );
			GameObject obj2 = CreateImageTargetArrow(string.Concat(ColorPalette.WhiteColor, bundlePath), 
				(int)scrMount.x, (int)scrMount.y-10-12, btnMount.ActualWidth);
			while (!clickUpgrade)
				yield return null;
			GameObject.Destroy(obj2);
			GameObject.Destroy(obj1);
			while (obj2 != null || obj1 != null)
				yield return null;
			
			// Saves 2 and advances to ClickLucky.
			SaveLessonStep( 2 );
			SetCurrentStep(GetCurrentStep() + 1);
		}
		
		IEnumerator ClickLucky()
		{
			bool click = false;
			BaseWindow rideInterface = null;
			while (rideInterface == null)
			{
				rideInterface = GameGlobals.GetInstance().GetGuiManager().GetGui<MountPanel>();
				yield return null;
			}
			// Temporary guide that is held only while element "3" is looked up; it is destroyed
			// once the real position is known.
			GameObject overlay = CreateGuide(0, 0, 0, 0);
			var rideTips = rideInterface.FindChildElement("3");
			if(rideTips == null){
				SaveLessonStep(-1);
				SetCurrentStep(-1);
				yield break;		
			}
			var scrTips = GameHelpers.GetUiScaledPosition(rideTips.GameObject);
			var scrGuide = LessonBase.ToScreenPosition(scrTips);
			GameObject.Destroy(overlay);
			GameObject obj1 = CreateGuide((int)scrGuide.x, (int)scrGuide.y, rideTips.ActualWidth, rideTips.ActualHeight);
			var ride = rideInterface as MountPanel;
			// Completion relies on PendingMountAction setting click; nothing else ends the wait.
			ride.PendingMountAction = delegate {
				click = true;
			};
			string bundlePath = GameGlobals.GetInstance().GetCurrentUserData().GetConfig( "xinshouzhiyin-zuoqistep3", false );
			GameObject obj2 = CreateImageTargetArrow(string.Concat(ColorPalette.WhiteColor, bundlePath), 
				(int)scrTips.x-10, (int)scrTips.y-10-8, rideTips.ActualWidth);
			while (!click)
				yield return null;
			GameObject.Destroy(obj1);
			GameObject.Destroy(obj2);
			while (obj1 != null || obj2 != null)
				yield return null;
			
			// The final step writes -1 to both progress and the current step.
			SaveLessonStep(-1);
			SetCurrentStep(-1);
		}
	}
}
