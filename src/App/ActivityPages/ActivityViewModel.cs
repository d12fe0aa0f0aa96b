/*
 * Builds the list of activities the player can open and exposes up to five of them as bindable
 * pages. The constructor builds nothing. An event from the subscription calls OnDataUpdated, which
 * resets the lists and runs BuildActivityList and then BuildPages. When the view sets CurrentPage,
 * the chosen item's 0-based Page and ActivityId are stored, and ActivityView.GoTo reads that
 * ActivityId.
 */
using System;
using System.Collections.Generic;
using App.Events;
using App.ActivityPanel;
using App.Bindings2;
using App.Config.Functions;
using App.PageItems;
using global::App.Bindings.Sources;
using ArmyEvents;
using BattleCounters;
using global::Dependency;
using Messages;
namespace App.ActivityPages
{
	internal class ActivityViewModel : ViewModelBase, IDisposable
	{
		public const int PageSize = 5;
		public const int EmptyId = -999;
		public ActivityView activityView;
		public static BindableProperty CurrentPageProperty;
		public static BindableProperty PageSourceProperty;
		public static BindableProperty PageProperty;
		public static BindableProperty TotalPageProperty;
		/// <summary>
		/// Stays 0 until a page is chosen, and ActivityView.GoTo has no case for 0, so it then only
		/// closes the window.
		/// </summary>
		public int SelectedActivity;
		private List<int> activityIds;
		private List<PageItem> pages;
		private EventSubscription subscription;
		public static void Dummy()
		{
		}
		public ActivityViewModel(ActivityView view)
		{
			activityIds = new List<int>();
			pages = new List<PageItem>();
			activityView = view;
			subscription = EventBus.Subscribe(MessageKeys.PubInfo);
			subscription.Handler = OnDataUpdated;
		}
		/// <summary>
		/// Lists are rebuilt from empty on each event.
		/// </summary>
		public void OnDataUpdated(ArmyEvent evt)
		{
			activityIds.Clear();
			// A new list is used instead of Clear, so the list already passed to
			// PageSourceProperty is not emptied under the binding.
			pages = new List<PageItem>();
			BuildActivityList();
			BuildPages();
		}
		public void BuildActivityList()
		{
			List<FunctionInfo> list = GameGlobals.GetInstance().GetDataManager().TotalActivity().GetSecondaryItems();
			foreach (FunctionInfo item in list)
			{
				if (GameGlobals.GetInstance().GetLocalPlayerState().CanEnterActivity(item.FunctionId))
				{
					activityIds.Add(item.FunctionId);
				}
			}
			// The break allows at most one -999 (EmptyId) entry, added when any assistant counter
			// has a second count of zero.
			foreach (CounterValues counter in GameGlobals.GetInstance().Assistant.Assistants)
			{
				if (counter.GetSecondCount() == 0)
				{
					activityIds.Add(-999);
					break;
				}
			}
			List<FunctionInfo> list2 = GameGlobals.GetInstance().GetDataManager().TotalActivity().GetPrimaryItems();
			foreach (FunctionInfo item2 in list2)
			{
				if (GameGlobals.GetInstance().GetLocalPlayerState().GetActivityRemainingCount(item2.FunctionId) != 0)
				{
					activityIds.Add(item2.FunctionId);
				}
				// This is checked for each item, so 6009 lands right after 6006's position even
				// when 6006 itself had no remaining count.
				if (item2.FunctionId == 6006 && GameGlobals.GetInstance().GetLocalPlayerState().GetActivityRemainingCount(6009) != 0)
				{
					activityIds.Add(6009);
				}
			}
			if (activityIds.Count == 0)
			{
				// The -1 placeholder keeps the list non-empty, so one page always exists; it
				// matches no GoTo case and gets tip index 19.
				activityIds.Add(-1);
			}
		}
		public void BuildPages()
		{
			int num = activityIds.Count;
			// Only the first five ids become pages, so the build order decides what shows.
			// Example: 3 secondary ids, one -999 and 4 primary ids give pages 1 to 5 holding the 3
			// secondary ids, -999 and the first primary id, with TotalPage 5.
			if (activityIds.Count > 5)
			{
				num = 5;
			}
			for (int i = 1; i <= num; i++)
			{
				pages.Add(new PageItem(activityIds[i - 1], i));
			}
			SetValue(PageSourceProperty, pages);
			SetValue(TotalPageProperty, pages.Count);
		}
		protected override void OnPropertyChanged(BindableProperty property, object oldValue, object newValue)
		{
			base.OnPropertyChanged(property, oldValue, newValue);
			if (property == CurrentPageProperty)
			{
				PageItem current = newValue as PageItem;
				if (current != null)
				{
					// PageNumber starts at 1 but Page is 0-based, so choosing page 3 sets Page to
					// 2.
					SetValue(PageProperty, current.PageNumber - 1);
					SelectedActivity = current.ActivityId;
				}
			}
		}
		public void Dispose()
		{
			if (subscription != null)
			{
				subscription.Unsubscribe();
			}
		}
		static ActivityViewModel()
		{
			CurrentPageProperty = BindableProperty.Register("CurrentPage", typeof(object), typeof(ActivityViewModel), new PropertyMetadata(null));
			PageSourceProperty = BindableProperty.Register("PageSource", typeof(List<PageItem>), typeof(ActivityViewModel), new PropertyMetadata(null));
			PageProperty = BindableProperty.Register("Page", typeof(int), typeof(ActivityViewModel), new PropertyMetadata(0));
			TotalPageProperty = BindableProperty.Register("TotalPage", typeof(int), typeof(ActivityViewModel), new PropertyMetadata(0));
		}
	}
}
