/*
 * Pages a reward line of ten entries per page, driven by the Number of activity 6001. It
 * subscribes to activity:info events, and when one lists 6001 it opens a reward box. Closing that
 * box either rebuilds the pages, if a page just filled, or asks the owning GrowingLineView to
 * refresh its effect. CurrentPage changes keep CurrentPageNumber, the zero-based Page, the level
 * range text and the tab icons in step. isInitializing starts true and blocks effect refreshes
 * until the owner calls EndInitialize.
 */
using global::Dependency;
using GrowthPages;
using System;
using System.Collections.Generic;

namespace GrowthPagers
{
	internal class GrowthPagerViewModel : ViewModelBase, IDisposable
	{
		private const int PageSize = 10;
		public static global::App.Bindings2.BindableProperty LvText = global::App.Bindings2.BindableProperty.Register("LvText", typeof(string), typeof(GrowthPagerViewModel), new global::App.Bindings.Sources.PropertyMetadata(""));
		public static global::App.Bindings2.BindableProperty TurnPagesSource = global::App.Bindings2.BindableProperty.Register("TurnPagesSource", typeof(global::System.Collections.Generic.List<GrowthPage>), typeof(GrowthPagerViewModel), new global::App.Bindings.Sources.PropertyMetadata(null));
		public static global::App.Bindings2.BindableProperty CurrentPage = global::App.Bindings2.BindableProperty.Register("CurrentPage", typeof(object), typeof(GrowthPagerViewModel), new global::App.Bindings.Sources.PropertyMetadata(null));
		/// <summary>
		/// Registered under the name Pages1, not PageCount.
		/// </summary>
		public static global::App.Bindings2.BindableProperty PageCount = global::App.Bindings2.BindableProperty.Register("Pages1", typeof(int), typeof(GrowthPagerViewModel), new global::App.Bindings.Sources.PropertyMetadata(0));
		public static global::App.Bindings2.BindableProperty Page = global::App.Bindings2.BindableProperty.Register("Page", typeof(int), typeof(GrowthPagerViewModel), new global::App.Bindings.Sources.PropertyMetadata(0));
		/// <summary>
		/// Static, so shared by every instance; Dispose unsubscribes each entry but leaves the list
		/// itself unchanged.
		/// </summary>
		public static global::System.Collections.Generic.List<global::App.Events.EventSubscription> activitySubscriptions = new global::System.Collections.Generic.List<global::App.Events.EventSubscription>();
		private global::App.Collections.ObservableList<global::TabIconViews.TabIconView> tabIcons;
		private global::System.Collections.Generic.List<GrowthPage> pages;
		public int CurrentPageNumber;
		private bool isInitializing;
		private global::GrowingLines.GrowingLineView owner;
		private global::App.Events.EventSubscription activitySubscription;

		public GrowthPagerViewModel(global::GrowingLines.GrowingLineView pOwner)
		{
			this.tabIcons = new global::App.Collections.ObservableList<global::TabIconViews.TabIconView>();
			this.pages = new global::System.Collections.Generic.List<GrowthPage>();
			this.isInitializing = true;
			global::System.Action<global::ArmyEvents.ArmyEvent> cOnActivity = null;
			this.owner = pOwner;
			// The subscription is kept so Dispose can detach OnActivityInfo.
			this.activitySubscription = global::App.Events.EventBus.Subscribe("activity:info");
			global::App.Events.EventSubscription subscription = this.activitySubscription;
			if (cOnActivity == null)
			{
				cOnActivity = new global::System.Action<global::ArmyEvents.ArmyEvent>(this.OnActivityInfo);
			}
			subscription.Handler = cOnActivity;
		}

		public void Dispose()
		{
			if (this.activitySubscription != null)
			{
				this.activitySubscription.Unsubscribe();
			}
			foreach (global::App.Events.EventSubscription subscription in GrowthPagerViewModel.activitySubscriptions)
			{
				if (subscription != null)
				{
					subscription.Unsubscribe();
				}
			}
		}

		public GrowthPage GetCurrentPage()
		{
			return (GrowthPage)GetValue(GrowthPagerViewModel.CurrentPage);
		}

		private void ShowReward()
		{
			global::System.Collections.Generic.Dictionary<int, global::Activity.Records.ActivityRecord> playerGlbHonorInfo = App.GameGlobals.GetInstance().GetLocalPlayerState().Activities.Activities;
			int iTollgate = playerGlbHonorInfo[6001].Number;
			// Opens the reward box for the current Number. Only a RewardBoxPanel gets the close
			// callback, marks the owner's data ready and hides the effect.
			global::Ui.BaseWindow winUI = App.GameGlobals.GetInstance().GetGuiManager().OpenRewardBox(global::Client.Utilities.GameHelpers.BuildGrowthTooltip(iTollgate));
			global::RewardPopups.RewardBoxPanel temp = winUI as global::RewardPopups.RewardBoxPanel;
			if (temp != null)
			{
				temp.DestroyCallback = new Action(this.OnRewardClosed);
				owner.IsDataReady = true;
				owner.HideEffect();
			}
		}

		private void OnRewardClosed()
		{
			global::System.Collections.Generic.Dictionary<int, global::Activity.Records.ActivityRecord> playerGlbHonorInfo = App.GameGlobals.GetInstance().GetLocalPlayerState().Activities.Activities;
			int iTollgate = playerGlbHonorInfo[6001].Number;
			// A multiple of ten means a page just filled, e.g. Number 20. The page number is set
			// to 2 and the pages are rebuilt, and RebuildPages then selects the new last page. The
			// owner reattaches the effect on its next layout pass and ends initialization there.
			if (0 == iTollgate % 10)
			{
				isInitializing = true;
				CurrentPageNumber = iTollgate / 10;
				RebuildPages();

				owner.MarkPendingRefresh();
			}
			else
			{
				owner.RefreshEffect();
			}
		}

		protected override void OnPropertyChanged(global::App.Bindings2.BindableProperty fProperty, object oldValue, object value)
		{
			base.OnPropertyChanged(fProperty, oldValue, value);
			// Only non-null CurrentPage values are handled; Page stores the zero-based index, so
			// page 3 gives 2.
			if (fProperty == GrowthPagerViewModel.CurrentPage)
			{
				if (value != null)
				{
					GrowthPage temp2 = value as GrowthPage;
					int iCurIndex = temp2.PageNumber;
					CurrentPageNumber = iCurIndex;
					SetValue(GrowthPagerViewModel.Page, CurrentPageNumber - 1);

					UpdateLevelText(iCurIndex);
					foreach (global::TabIconViews.TabIconView temp3 in tabIcons)
					{
						temp3.UpdateIcon(iCurIndex);
					}
					// Effect refreshes are skipped until EndInitialize so that setup does not
					// reposition the effect.
					if (!isInitializing)
					{
						owner.RefreshEffect();
					}
				}
			}
		}

		/// <summary>
		/// The page count is Number/10+1, less one when the first entry of that last page is not
		/// defined. For Number 30 that gives 4 pages if entry 31 exists, otherwise 3. Without
		/// activity 6001 there is one page.
		/// </summary>
		public void RebuildPages()
		{
			int iTotalPage = 1;
			global::System.Collections.Generic.Dictionary<int, global::Activity.Records.ActivityRecord> playerGlbHonorInfo = App.GameGlobals.GetInstance().GetLocalPlayerState().Activities.Activities;
			if (playerGlbHonorInfo.ContainsKey(6001))
			{
				int tollgate = playerGlbHonorInfo[6001].Number;
				iTotalPage = tollgate / 10 + 1;
				int nxSouleStoneID = (iTotalPage - 1) * 10 + 1;
				global::ItemWrappers.ItemRef<global::App.Achievements.Achievement> nxSouleStoneData = App.GameGlobals.GetInstance().GetDataManager().GrowingLine().GetItem(nxSouleStoneID);
				if (null == nxSouleStoneData)
				{
					iTotalPage--;
				}
			}
			this.tabIcons.Clear();
			this.pages.Clear();

			GrowthPage pLastIndex = null;
			// A new list replaces the cleared one, so TurnPagesSource receives a different list
			// object.
			this.pages = new global::System.Collections.Generic.List<GrowthPage>();
			for (int i = 1; i <= iTotalPage; i++)
			{
				GrowthPage temp = new GrowthPage(i);
				this.pages.Add(temp);
				if (i == iTotalPage)
				{
					pLastIndex = temp;
				}
				global::TabIconViews.TabIconView tabIcon = new global::TabIconViews.TabIconView(i);
				this.tabIcons.Add(tabIcon);
			}
			SetValue(GrowthPagerViewModel.PageCount, iTotalPage);
			SetValue(GrowthPagerViewModel.TurnPagesSource, this.pages);

			// With zero pages, CurrentPage and CurrentPageNumber keep their previous values.
			if (null != pLastIndex)
			{
				SetValue(GrowthPagerViewModel.CurrentPage, pLastIndex);
				CurrentPageNumber = iTotalPage;
			}
			if (CurrentPageNumber > 0)
			{
				// Writing 0 first makes the second write a change whenever the target index is not
				// 0.
				SetValue(GrowthPagerViewModel.Page, 0);
				SetValue(GrowthPagerViewModel.Page, CurrentPageNumber - 1);
			}
		}

		public void EndInitialize()
		{
			isInitializing = false;
		}
		private void UpdateLevelText(int byIdx)
		{
			// Page p spans entries 10(p-1)+1 to 10p, so page 2 spans 11 to 20.
			int nxMinSouleID = 1 + (byIdx - 1) * 10;
			int nxMaxSouleID = byIdx * 10;

			// A last page that is not full ends its range at its last defined achievement.
			while (nxMaxSouleID > nxMinSouleID && App.GameGlobals.GetInstance().GetDataManager().GrowingLine().GetItem(nxMaxSouleID) == null)
			{
				nxMaxSouleID--;
			}
			// If the page's first entry is missing, the previous text is kept.
			if (App.GameGlobals.GetInstance().GetDataManager().GrowingLine().GetItem(nxMinSouleID) == null)
			{
				return;
			}

			int eMinTollgate = App.GameGlobals.GetInstance().GetDataManager().GrowingLine().GetItem(nxMinSouleID).Value.GetConditionValue();
			int eMaxTollgate = App.GameGlobals.GetInstance().GetDataManager().GrowingLine().GetItem(nxMaxSouleID).Value.GetConditionValue();
			// The text is the default color prefix and the two condition values joined by " - ",
			// followed by the localized Level word.
			string strLv = global::App.Text2.ColorPalette.DefaultColor + eMinTollgate + " - " + eMaxTollgate;
			strLv += App.GameGlobals.GetInstance().GetCurrentUserData().Localize("Level");
			SetValue(GrowthPagerViewModel.LvText, strLv);
		}

		private void OnActivityInfo(global::ArmyEvents.ArmyEvent pActivityInfo)
		{
			// The event is read as an id list, and the reward box opens only when 6001 is among
			// the ids.
			global::System.Collections.Generic.List<int> activityIds = (pActivityInfo as global::Models.Ids.IdsRecord).Ids;
			int idx = activityIds.FindIndex((int iActivityID) => { return iActivityID == 6001; });
			if (-1 != idx)
			{
				ShowReward();
			}
		}
	}
}
