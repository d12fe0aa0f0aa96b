/*
 * Window for a paged reward line tracked by activity 6001. It builds a GrowthPagerViewModel on
 * display and places an effect on the page slot of the next entry. The view model calls back into
 * RefreshEffect, HideEffect and MarkPendingRefresh as rewards arrive. After a page rebuild the
 * effect is reattached in ArrangeOverride, once layout has produced the page elements. Buttons
 * route through GetReward, Close and the three tooltip handlers.
 */
using Activity;
using Activity.Records;
using UnityEngine;
using Widgets;

namespace GrowingLines
{
	[global::App.Attributes.Name("UIGrowingLine")]
	internal class GrowingLineView : global::Ui.BaseWindow
	{
		public global::System.Action GetRewardCallback;
		public global::System.Action CloseCallback;
		public bool IsDataReady = false;
		private global::UnityEngine.GameObject effectObject = null;
		private int rewardId = 0;
		private bool pendingRefresh = false;
		private global::GrowthPagers.GrowthPagerViewModel viewModel;

		/// <summary>
		/// CloseCallback is cleared after it runs, so it fires at most once per assignment before
		/// Release.
		/// </summary>
		public void Close(global::Controls.StateButton btn)
		{
			if (this.CloseCallback != null)
			{
				this.CloseCallback();
				this.CloseCallback = null;
			}
			this.Release();
		}

		/// <summary>
		/// Sends request 6001 with the clicked entry's number and keeps the entry id; the callback
		/// is cleared after one call.
		/// </summary>
		public void GetReward(global::Controls.StateButton btn)
		{
			if (this.GetRewardCallback != null)
			{
				this.GetRewardCallback();
				this.GetRewardCallback = null;
			}
			ActivityUnlockView item = ((ActivityUnlockView)btn.DataContext);
			rewardId = item.CurrentEntry.ID;
			global::Game.Client.RequestSender.GetInstance().SendPairRequestL(6001, item.CurrentEntry.Value.number);
		}

		public override void ArrangeOverride(App.Layout.ArrangeRect rect)
		{
			base.ArrangeOverride(rect);
			// Work waits for the flag set by MarkPendingRefresh. If the effect should not show
			// yet, the flag stays set and the next arrange pass tries again.
			if (!this.pendingRefresh)
			{
				return;
			}
			if (!ShouldShowEffect())
			{
				return;
			}
			this.AttachEffect();
			this.pendingRefresh = false;
			// The view model leaves initialization only here, so CurrentPage changes made during
			// the rebuild did not move the effect.
			this.viewModel.EndInitialize();
		}

		/// <summary>
		/// RebuildPages runs while the view model is still initializing, so the CurrentPage change
		/// it raises does not call RefreshEffect; the effect is attached explicitly instead.
		/// </summary>
		public override void OnDisplay()
		{
			viewModel = new global::GrowthPagers.GrowthPagerViewModel(this);
			DataContext = viewModel;

			viewModel.RebuildPages();
			if (ShouldShowEffect())
			{
				AttachEffect();
			}

			this.viewModel.EndInitialize();
		}

		private void AttachEffect()
		{
			int position = GetEffectOffset(App.GameGlobals.GetInstance().GetLocalPlayerState().Activities.Activities[6001].Number);
			// The effect's parent is the page viewer child whose DataContext is the current page;
			// if several match, the last one is used.
			global::App.Paging.PageViewer c = FindChildElementByType<global::App.Paging.PageViewer>();
			System.Collections.IEnumerable children = c.GetChildren();
			GuiElement stackPanelSource = null;
			foreach (object child in children)
			{
				var temp = child as GuiElement;
				if (temp != null && temp.DataContext == viewModel.GetCurrentPage())
				{
					stackPanelSource = temp;
				}
			}

			Transform parentTrans = stackPanelSource.GameObject.transform;
			effectObject = global::UiFactories.WidgetFactory.CreateEffect("Comm/Comm_SoulStone", stackPanelSource, new Vector2(0, 0));
			effectObject.name = "GLEffect";

			effectObject.transform.parent = parentTrans;
			Vector3 v = effectObject.transform.localPosition;
			// x comes from GetEffectOffset and y is fixed at -44 within the page.
			effectObject.transform.localPosition = new Vector3(position, -44f, v.z);
		}

		private void UpdateEffectPosition()
		{
			int position = GetEffectOffset(App.GameGlobals.GetInstance().GetLocalPlayerState().Activities.Activities[6001].Number);
			Vector3 v = effectObject.transform.localPosition;
			effectObject.transform.localPosition = new Vector3(position, v.y, v.z);
		}

		/// <summary>
		/// The position is recomputed from the current activity count before the effect becomes
		/// visible.
		/// </summary>
		public void ShowEffect()
		{
			UpdateEffectPosition();
			effectObject.SetActive(true);
		}

		public void HideEffect()
		{
			if (null == effectObject)
			{
				return;
			}
			effectObject.SetActive(false);
		}

		/// <summary>
		/// True only when the current page is the page holding entry Number+1, that entry exists,
		/// and its condition value is at or below the player's level. For Number 23 that is page 3,
		/// entry 24.
		/// </summary>
		private bool ShouldShowEffect()
		{
			int iTollgate = 0;
			global::System.Collections.Generic.Dictionary<int, ActivityRecord> tollgateData = App.GameGlobals.GetInstance().GetLocalPlayerState().Activities.Activities;
			if (!tollgateData.ContainsKey(6001))
			{
				return false;
			}
			iTollgate = tollgateData[6001].Number;
			int totalPage = 1;
			if (iTollgate >= 10)
			{
				totalPage = iTollgate / 10 + 1;
			}

			int curerntPage = viewModel.CurrentPageNumber;
			global::ItemWrappers.ItemRef<global::App.Achievements.Achievement> pSoulItem = App.GameGlobals.GetInstance().GetDataManager().GrowingLine().GetItem(iTollgate + 1);
			if (totalPage == curerntPage && pSoulItem != null && pSoulItem.Value.GetConditionValue() <= App.GameGlobals.GetMainPlayer().GetActorInfo().Level)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Maps a count to the x of slot count%10+1 on its page, with slots 84 apart starting at
		/// 41. For 23: 23%10+1 = 4 and 4*84-43 = 293, the slot of entry 24.
		/// </summary>
		private int GetEffectOffset(int byIndex)
		{
			int eTotalCount = byIndex % 10 + 1;
			return eTotalCount * 84 - 43;
		}

		public void RefreshEffect()
		{
			// Does nothing until an effect exists, which only AttachEffect creates.
			if (null == effectObject)
			{
				return;
			}
			if (ShouldShowEffect())
			{
				ShowEffect();
			}
			else
			{
				HideEffect();
			}
		}

		public void MarkPendingRefresh()
		{
			this.pendingRefresh = true;
		}

		private void ShowTip(global::Controls.StateButton button, int nTyp)
		{
			ActivityUnlockView tempSource = (button.DataContext as ActivityUnlockView);
			string strDes = "";
			// Types 1, 2 and 3 read ExtraText1, 4 and 7; any other type leaves the text empty and
			// no tooltip opens.
			switch (nTyp)
			{
				case 1:
					strDes = tempSource.CurrentEntry.Value.GetExtraText1();
					break;
				case 2:
					strDes = tempSource.CurrentEntry.Value.GetExtraText4();
					break;
				case 3:
					strDes = tempSource.CurrentEntry.Value.GetExtraText7();
					break;
			}
			if (!string.IsNullOrEmpty(strDes))
			{
				Vector3 v = global::Client.Utilities.GameHelpers.GetUiScaledPosition(button.GameObject);
				// The tooltip sits 60 units right of the button, with y negated from the scaled
				// position.
				App.GameGlobals.GetInstance().GetGuiManager().ShowTooltip("StringTip", new global::App.Text.TextView(strDes), new Vector3(v.x + 60f, -v.y, v.z));
			}
		}

		private void ClickBtn1(global::Controls.StateButton btn)
		{
			this.ShowTip(btn, 1);
		}

		private void ClickBtn2(global::Controls.StateButton btn)
		{
			this.ShowTip(btn, 2);
		}

		private void ClickBtn3(global::Controls.StateButton btn)
		{
			this.ShowTip(btn, 3);
		}
	}
}
