/*
 * Builds the bindable activity list for the activity window, in the everyday or limited-time form
 * chosen at construction. Refresh sets the title and replaces the event subscription so that each
 * activity info event reloads the list, then loads the entries. Each load builds a fresh list,
 * cancels the tasks of the previous entries, and publishes the new list through Items before
 * keeping it. When the static UnlockType is not FUNCTION_NONE, the matching function is put at the
 * head of the list and kept out of the normal pass.
 */
using ActivityBanner;
using App;
using App.Bindings2;
using App.Collections;
using App.Config.Functions;
using App.Events.Groups;
using ArmyEvents;
using GameDefinitions;
using System;
using System.Collections.Generic;

namespace ActivityList
{
	internal class ActivityListModel : global::Dependency.ViewModelBase, IDisposable
	{
		public enum ActivityType
		{
			Everyday,
			LimitedTime
		}
		public static BindableProperty Items;
		public static BindableProperty Title;
		/// <summary>
		/// This value is shared by every instance, so setting it changes the order of both list
		/// kinds on their next load.
		/// </summary>
		public static GameConstants2.FunctionUnlockType UnlockType;
		private ActivityListModel.ActivityType activityType;
		private ObservableList<ActivityEntry> entries;
		private SubscriptionGroup subscriptions;
		public ActivityListModel(ActivityListModel.ActivityType type)
		{
			this.activityType = type;
		}
		public void Dispose()
		{
			if (this.subscriptions != null)
			{
				this.subscriptions.UnsubscribeAll();
			}
			if (this.entries != null)
			{
				foreach (ActivityEntry current in this.entries)
				{
					current.CancelTask();
				}
			}
		}
		public void Refresh()
		{
			this.UpdateTitle();
			// Unsubscribing the old group first stops repeated Refresh calls from stacking
			// handlers, so one event causes one reload.
			if (this.subscriptions != null)
			{
				this.subscriptions.UnsubscribeAll();
			}
			this.subscriptions = new SubscriptionGroup();
			this.subscriptions.SubscribeDefault("activity:info", new Action<ArmyEvent>(this.OnActivityInfo));
			GameGlobals.GetInstance().GetCurrentUserData();
			switch (this.activityType)
			{
			case ActivityListModel.ActivityType.Everyday:
				this.LoadEveryday();
				return;
			case ActivityListModel.ActivityType.LimitedTime:
				this.LoadLimitedTime();
				return;
			default:
				return;
			}
		}
		private void LoadEveryday()
		{
			GameGlobals.GetInstance().GetCurrentUserData();
			ObservableList<ActivityEntry> list2 = new ObservableList<ActivityEntry>();
			List<FunctionInfo> list = GameGlobals.GetInstance().GetDataManager().TotalActivity().GetPrimaryItems();
			// The unlocked function is added first even if IsActivityAvailable would reject it;
			// the loop below skips it, so it is not listed twice.
			FunctionInfo info = ActivityListModel.UnlockType == GameConstants2.FunctionUnlockType.FUNCTION_NONE ? null : list.Find((FunctionInfo f) => f.GetUnlockType() == ActivityListModel.UnlockType);
			if (info != null)
			{
				list2.Add(new ActivityEntry(info, true));
			}
			for (int i = 0; i < list.Count; i++)
			{
				if (GameGlobals.GetInstance().GetLocalPlayerState().IsActivityAvailable(list[i].FunctionId) && (ActivityListModel.UnlockType == GameConstants2.FunctionUnlockType.FUNCTION_NONE || list[i].GetUnlockType() != ActivityListModel.UnlockType))
				{
					list2.Add(new ActivityEntry(list[i], true));
				}
			}
			// The tasks of the previous entries are cancelled only after the new list is fully
			// built, just before Items is replaced.
			if (this.entries != null)
			{
				foreach (ActivityEntry current in this.entries)
				{
					current.CancelTask();
				}
			}
			this.SetValue(ActivityListModel.Items, list2);
			this.entries = list2;
		}
		private void LoadLimitedTime()
		{
			GameGlobals.GetInstance().GetCurrentUserData();
			ObservableList<ActivityEntry> list3 = new ObservableList<ActivityEntry>();
			List<FunctionInfo> list = GameGlobals.GetInstance().GetDataManager().TotalActivity().GetSecondaryItems();
			if (ActivityListModel.UnlockType != GameConstants2.FunctionUnlockType.FUNCTION_NONE)
			{
				FunctionInfo info = list.Find((FunctionInfo f) => f.GetUnlockType() == ActivityListModel.UnlockType);
				if (info != null)
				{
					list3.Add(new ActivityEntry(info, true));
				}
			}
			List<FunctionInfo> list2 = new List<FunctionInfo>();
			for (int i = 0; i < list.Count; i++)
			{
				if (GameGlobals.GetInstance().GetLocalPlayerState().IsActivityAvailable(list[i].FunctionId) && (ActivityListModel.UnlockType == GameConstants2.FunctionUnlockType.FUNCTION_NONE || list[i].GetUnlockType() != ActivityListModel.UnlockType))
				{
					// Function 4001 is always listed as active once unlocked, skipping the CanEnterToday
					// check.
					if (list[i].FunctionId == 4001)
					{
						list3.Add(new ActivityEntry(list[i], true));
					}
					else if (GameGlobals.GetInstance().GetLocalPlayerState().Activities.CanEnterToday(list[i].FunctionId))
					{
						// Ids 6016 and 6017 are inserted at index 0, so they sit above the other
						// enterable entries; when both are present, the one met later in the
						// source list ends up first.
						if (list[i].FunctionId == 6016 || list[i].FunctionId == 6017)
						{
							list3.Insert(0, new ActivityEntry(list[i], true));
						}
						else
						{
							list3.Add(new ActivityEntry(list[i], true));
						}
					}
					else
					{
						// Functions that cannot be entered today are held back here and appended
						// after all enterable ones, with false passed to the entry.
						list2.Add(list[i]);
					}
				}
			}
			int level = GameGlobals.GetInstance().GetLocalLogic().RecordIndex;
			for (int j = 0; j < list2.Count; j++)
			{
				// Record index 28 splits the pair: 6016 is kept only below 28 and 6017 only at 28
				// or above. For example, at index 30 a held-back 6016 is dropped and 6017 is kept;
				// every other id passes.
				if ((list2[j].FunctionId != 6016 || level < 28) && (list2[j].FunctionId != 6017 || level >= 28))
				{
					if (list2[j].FunctionId == 6017 || list2[j].FunctionId == 6016)
					{
						list3.Insert(0, new ActivityEntry(list2[j], false));
					}
					else
					{
						list3.Add(new ActivityEntry(list2[j], false));
					}
				}
			}
			if (this.entries != null)
			{
				foreach (ActivityEntry current in this.entries)
				{
					current.CancelTask();
				}
			}
			this.SetValue(ActivityListModel.Items, list3);
			this.entries = list3;
		}
		private void UpdateTitle()
		{
			ActivityListModel.ActivityType type = this.activityType;
			if (type == ActivityListModel.ActivityType.Everyday)
			{
				this.SetValue(ActivityListModel.Title, "meirirenwu-wenzi");
				return;
			}
			if (type != ActivityListModel.ActivityType.LimitedTime)
			{
				return;
			}
			this.SetValue(ActivityListModel.Title, "xianshihuodong-wenzi");
		}
		/// <summary>
		/// Every activity info event reloads the list of the model's type.
		/// </summary>
		private void OnActivityInfo(ArmyEvent args)
		{
			if (this.activityType == ActivityListModel.ActivityType.Everyday)
			{
				this.LoadEveryday();
				return;
			}
			this.LoadLimitedTime();
		}
		static ActivityListModel()
		{
			ActivityListModel.Items = BindableProperty.Register("Items", typeof(ObservableList<ActivityEntry>), typeof(ActivityListModel), new global::App.Bindings.Sources.PropertyMetadata(null));
			ActivityListModel.Title = BindableProperty.Register("Title", typeof(string), typeof(ActivityListModel), new global::App.Bindings.Sources.PropertyMetadata("meirirenwu-wenzi"));
			ActivityListModel.UnlockType = GameConstants2.FunctionUnlockType.FUNCTION_NONE;
		}
	}
}
