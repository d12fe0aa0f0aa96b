/*
 * Guides the player to open a partner's star upgrade view and press its button, as a two-step
 * lesson run in GetSteps order. The first step points at the dock and then at the player entry,
 * waiting on a dock-open event and then on the player panel appearing. The second step moves
 * through the add-star element and the star button using panel callbacks. Progress is saved as
 * step 0, then step 1, and -1 ends the lesson on both success and abort. The guideMask field
 * passes a guide from the first step to the second.
 */
namespace Lessons.Partner
{
	using System;
	using System.Collections;
	using App;
	using App.AddStarTab;
	using App.Attributes;
	using App.Events;
	using App.Lessons2;
	using App.StarUpgrade;
	using App.Text2;
	using ArmyEvents;
	using Client.Utilities;
	using Game.UI.MainHud;
	using GameDefinitions;
	using MainUi;
	using Messages;
	using PlayerUi2;
	using Ui;
	using UnityEngine;
	using Widgets;
	using UnityDO=UnityEngine.Object;
	
	[Name("Lesson_SHENGXING")]
	internal class PartnerAscendLesson : LessonBase
	{
		/// <summary>
		/// Created when the player panel opens; ShowStarStep destroys it once the add-star element
		/// is found.
		/// </summary>
		private GameObject guideMask;

		public override GameConstants2.LessonType GetLessonType()
		{
			return GameConstants2.LessonType.LESSON_SHENGXING;
		}
		protected override Func<IEnumerator>[] GetSteps()
		{
			return new Func<IEnumerator>[]
			{
				ShowDockStep,
				ShowStarStep,
			};
		}
		/// <summary>
		/// Saves step 1 only when the player panel opens. Closing the HUD first exits with the step
		/// unchanged, and having no partners ends the lesson.
		/// </summary>
		private IEnumerator ShowDockStep()
		{
			var closeWatcher = new PartnerCloseWatcher();
			SaveLessonStep(0);
			BaseWindow partnerHost = null;
			while (partnerHost == null)
			{
				partnerHost = GameGlobals.GetInstance().GetGuiManager().GetElement<MainUiPanel>();
				yield return null;
			}
			GuiElement lsDock = partnerHost.FindChildElement("LSDock");
			Vector3 dockPosition = GameHelpers.GetUiScaledPosition(lsDock.GameObject);
			string dockImageName = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-huobanshengxing1", false);
			// The dock arrow goes at (x, y - 27) of the dock's UI-scaled position.
			GameObject dockImage = CreateDepthArrow(ColorPalette.WhiteColor + dockImageName, (int)dockPosition.x, (int)dockPosition.y - 20 - 7);
			closeWatcher.open = false;
			// The handler sets open and unsubscribes, so only the first dock-open event after this
			// point counts.
			closeWatcher.sub = EventBus.Subscribe(MessageKeys.LessonDockOpen);
			closeWatcher.sub.Handler = closeWatcher.OnPartnerDockClosed;
			while (!closeWatcher.open)
			{
				yield return null;
			}
			UnityDO.Destroy(dockImage);
			while (dockImage != null)
			{
				yield return null;
			}
			if (partnerHost.GameObject == null)
				yield break;
			// Waits about half a second by subtracting each frame's deltaTime.
			float waitSeconds = 0.5f;
			while (waitSeconds > 0f)
			{
				waitSeconds -= UnityEngine.Time.deltaTime;
				yield return null;
			}
			GuiElement playerElement = partnerHost.FindChildElement("Player");
			Vector3 playerPosition = GameHelpers.GetUiScaledPosition(playerElement.GameObject);
			string playerImageName = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-huobanshengxing2", false);
			// The arrow is offset +23 in x and -72 in y: a player entry at (200, 400) gives (223,
			// 328).
			GameObject playerImage = CreateDepthArrow(ColorPalette.WhiteColor + playerImageName, (int)playerPosition.x + 23, (int)playerPosition.y - 70 - 2);
			BaseWindow partnerView = null;
			while (partnerView == null)
			{
				// Checked every frame while waiting, so the lesson ends as soon as the player has
				// no partners.
				if (GameGlobals.GetInstance().GetLocalPlayerState().GetPartners().Count == 0)
				{
					SaveLessonStep(-1);
					SetCurrentStep(-1);
					yield break;
				}
				partnerView = GameGlobals.GetInstance().GetGuiManager().GetElement<PlayerPanel>();
				if (partnerView != null)
				{
					guideMask = CreateGuide(0, 0, 0, 0);
					SpawnedObjects.Add(guideMask);
					break;
				}
				// Closing the main HUD removes the arrow and exits without saving, so the step
				// does not advance.
				if (!(partnerHost.DataContext as MainHudPanel).IsOpen)
				{
					UnityDO.Destroy(playerImage);
					while (playerImage != null)
					{
						yield return null;
					}
					yield break;
				}
				yield return null;
			}
			UnityDO.Destroy(playerImage);
			while (playerImage != null)
			{
				yield return null;
			}
			SaveLessonStep(1);
			SetCurrentStep(GetCurrentStep() + 1);
		}

		/// <summary>
		/// Shares the flag and the subscription between ShowDockStep and the event handler, which
		/// runs outside the coroutine.
		/// </summary>
		private sealed class PartnerCloseWatcher
		{
			public bool open = false;
			public App.Events.EventSubscription sub;
			public void OnPartnerDockClosed(ArmyEvent args)
			{
				this.open = true;
				this.sub.Unsubscribe();
			}
		}
		/// <summary>
		/// Waits for the player panel and highlights the add-star element. It then points at the
		/// star button until the button is pressed or the limit value turns false.
		/// </summary>
		private IEnumerator ShowStarStep()
		{
			var clickFlags = new PartnerClickFlags();
			BaseWindow talentHost = null;
			while (talentHost == null)
			{
				talentHost = GameGlobals.GetInstance().GetGuiManager().GetElement<PlayerPanel>();
				yield return null;
			}
			GuiElement addStarElement = talentHost.FindChildElement("AddStar");
			if (addStarElement == null)
			{
				SaveLessonStep(-1);
				SetCurrentStep(-1);
				yield break;
			}
			Vector3 addStarPosition = GameHelpers.GetUiScaledPosition(addStarElement.GameObject);
			Vector2 addStarScreenPos = ToScreenPosition(addStarPosition);
			UnityDO.Destroy(guideMask);
			// The guide box uses the screen position, while the arrow below uses the UI-scaled
			// position.
			GameObject addStarBox = CreateGuide((int)addStarScreenPos.x, (int)addStarScreenPos.y, addStarElement.ActualWidth, addStarElement.ActualHeight);
			var talentView = talentHost as PlayerPanel;
			clickFlags.clickTalent = false;
			// The flag is cleared before the callback is attached, so only a later click counts.
			talentView.OnAddStarOpened = clickFlags.MarkTalentClicked;
			string talentImageName = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-huobanshengxing3", false);
			GameObject talentImage = CreateImageTargetArrow(ColorPalette.WhiteColor + talentImageName, (int)addStarPosition.x + 10, (int)addStarPosition.y - 10 - 15, addStarElement.ActualWidth);
			while (!clickFlags.clickTalent)
			{
				yield return null;
			}
			UnityDO.Destroy(talentImage);
			UnityDO.Destroy(addStarBox);
			while (talentImage != null || addStarBox != null)
			{
				yield return null;
			}
			// This guide exists only while waiting for AddStarView, and is destroyed before the
			// button arrow appears.
			GameObject starMask = CreateGuide(0, 0, 0, 0);
			BaseWindow starHost = null;
			while (starHost == null)
			{
				starHost = GameGlobals.GetInstance().GetGuiManager().GetElement<AddStarView>();
				yield return null;
			}
			var starView = starHost as AddStarView;
			GuiElement addStarBtnElement = starHost.FindChildElement("AddStarBtn");
			if (addStarBtnElement == null)
			{
				SaveLessonStep(-1);
				SetCurrentStep(-1);
				yield break;
			}
			Vector3 addStarBtnPosition = GameHelpers.GetUiScaledPosition(addStarBtnElement.GameObject);
			UnityDO.Destroy(starMask);
			clickFlags.clickAddStartTab1 = false;
			starView.AddStarCallback = clickFlags.MarkAddStarClicked;
			string starBtnImageName = GameGlobals.GetInstance().GetCurrentUserData().GetText("xinshouzhiyin-huobanshengxing4", false);
			GameObject starBtnImage = CreateImageTargetArrow(ColorPalette.WhiteColor + starBtnImageName, (int)addStarBtnPosition.x + 10, (int)addStarBtnPosition.y - 10 - 15, addStarBtnElement.ActualWidth);
			// The view model's IsLightLimit value is read every frame. Once it is false, the arrow
			// is removed and the lesson ends with -1 without waiting for the click.
			object starChecked = null;
			while (!clickFlags.clickAddStartTab1)
			{
				starChecked = starView.ViewModel.GetValue(StarUpgradePanel.IsLightLimit);
				if (!(bool)starChecked)
				{
					UnityDO.Destroy(starBtnImage);
					SaveLessonStep(-1);
					SetCurrentStep(-1);
					yield break;
				}
				yield return null;
			}
			UnityDO.Destroy(starBtnImage);
			while (starBtnImage != null)
			{
				yield return null;
			}
			// Normal completion writes -1, the same value the aborts use.
			SaveLessonStep(-1);
			SetCurrentStep(-1);
		}
		/// <summary>
		/// Holds one flag per awaited click; each Mark method is handed to a panel as its callback.
		/// </summary>
		private sealed class PartnerClickFlags
		{
			public bool clickTalent;
			public bool clickAddStartTab1;
			public void MarkTalentClicked()
			{
				clickTalent = true;
			}
			public void MarkAddStarClicked()
			{
				clickAddStartTab1 = true;
			}
		}
	}
}
