/*
 * Turns one activity config into a row of bindable values: icon, description text, name, button
 * text and state, time window and a "new" marker. Everything is computed once in the constructor
 * from the config, the local player state and the activity table. Function ids 6016 and 6017 get a
 * claim button driven by the remaining count and the start/end window; non-limited entries show
 * their time instead of a button. When the config's unlock flag is set, the marker is shown and a
 * looping task bobs it up and down until CancelTask stops it.
 */
using TaskRuntime;
using System.Collections;
using System.Collections.Generic;
using Activity.Records;
using App;
using App.Bindings;
using App.Bindings2;
using App.Config.Functions;
using App.Items2;
using App.Text2;
using App2.GuiCore;
using Client.Utilities;
using UnityEngine;
using Dependency;
using Widgets;
using App.Bindings.Sources;

namespace ActivityBanner
{
	internal class ActivityEntry : ViewModelBase
	{
		public static BindableProperty IconProperty = BindableProperty.Register("Icon", typeof(string), typeof(ActivityEntry), new PropertyMetadata(null));
		public static BindableProperty TextProperty = BindableProperty.Register("Text", typeof(string), typeof(ActivityEntry), new PropertyMetadata(null));
		public static BindableProperty ActivityNameProperty = BindableProperty.Register("ActivityName", typeof(string), typeof(ActivityEntry), new PropertyMetadata(null));
		public static BindableProperty BtnTextProperty = BindableProperty.Register("BtnText", typeof(string), typeof(ActivityEntry), new PropertyMetadata(null));
		/// <summary>
		/// The button is visible by default; only the branches below hide it.
		/// </summary>
		public static BindableProperty BtnShowProperty = BindableProperty.Register("BtnShow", typeof(Visibility), typeof(ActivityEntry), new PropertyMetadata(Visibility.Visible));
		public static BindableProperty TimeProperty = BindableProperty.Register("Time", typeof(string), typeof(ActivityEntry), new PropertyMetadata(null));
		public static BindableProperty BtnEnabledProperty = BindableProperty.Register("BtnEnabled", typeof(bool), typeof(ActivityEntry), new PropertyMetadata(true));
		/// <summary>
		/// Hidden until the unlock flag check at the end of the constructor shows it.
		/// </summary>
		public static BindableProperty HaveNewProperty = BindableProperty.Register("HaveNew", typeof(Visibility), typeof(ActivityEntry), new PropertyMetadata(Visibility.Hidden));
		/// <summary>
		/// Read by BuildDescription, so it must be assigned before the Text property is set.
		/// </summary>
		public FunctionInfo Activity;
		private bool isLimit;
		/// <summary>
		/// Stays null unless the unlock flag started the marker animation, which is why CancelTask
		/// checks it.
		/// </summary>
		private TaskHandle blinkTask;
		public ActivityEntry(FunctionInfo config, bool isLimit = true)
		{
			Activity = config;
			this.isLimit = isLimit;
			SetValue(IconProperty, config.Icon);
			// BuildDescription reads the Activity field assigned a few lines above, so these lines
			// cannot be reordered.
			SetValue(TextProperty, ColorPalette.DefaultColor + BuildDescription());
			// Default button text for every entry; the 6016/6017 branch overwrites it.
			SetValue(BtnTextProperty, GameGlobals.GetInstance().GetCurrentUserData().Translate("xiaozhushou-canyu", false));
			if (config.FunctionId == 6016 || config.FunctionId == 6017)
			{
				SetValue(BtnTextProperty, GameGlobals.GetInstance().GetCurrentUserData().Translate("xiaozhushou-lingqujiangli", false));
				ActivityRecord ia = GameGlobals.GetInstance().GetLocalPlayerState().Activities.GetActivity(config.FunctionId);
				int currTime = GameGlobals.GetInstance().GetLocalLogic().ElapsedSeconds;
				int startTime = GameGlobals.GetInstance().GetDataManager().GetActivityTable().GetItem(config.FunctionId).Value.starttime;
				int endTime = GameGlobals.GetInstance().GetDataManager().GetActivityTable().GetItem(config.FunctionId).Value.endtime;
				// Claimable only when a record exists, Limit minus Number is positive and the
				// elapsed time lies in the half-open window [start, end); e.g. Limit 3 and Number
				// 1 leave 2, so the button is enabled.
				if (ia != null && ia.Limit - ia.Number > 0 && currTime >= startTime && currTime < endTime)
				{
					SetValue(BtnTextProperty, GameGlobals.GetInstance().GetCurrentUserData().Translate("longgongxunbao-6", false));
					SetValue(BtnShowProperty, Visibility.Visible);
					SetValue(BtnEnabledProperty, true);
				}
				else if (currTime >= startTime && currTime < endTime)
				{
					if (ia != null && ia.Limit - ia.Number <= 0)
					{
						SetValue(BtnTextProperty, GameGlobals.GetInstance().GetCurrentUserData().Translate("xiaozhushou-yilingqu", false));
						SetValue(BtnShowProperty, Visibility.Visible);
						SetValue(BtnEnabledProperty, false);
					}
				}
				else
				{
					SetValue(TimeProperty, FormatActivityTime(config, true));
					SetValue(BtnShowProperty, Visibility.Hidden);
				}
			}
			SetValue(ActivityNameProperty, ColorPalette.OrangeColor + config.FunctionName);
			// The 6016/6017 ids are excluded because their button and time were already decided
			// above.
			if (!isLimit && config.FunctionId != 6016 && config.FunctionId != 6017)
			{
				SetValue(TimeProperty, FormatActivityTime(config, true));
				SetValue(BtnShowProperty, Visibility.Hidden);
			}
			if (GameGlobals.GetInstance().GetLocalPlayerState().HasUnlockFlag((int)config.GetUnlockType()))
			{
				SetValue(HaveNewProperty, Visibility.Visible);
				// The only place the blink task is started, so CancelTask has work only for
				// entries with the flag set.
				blinkTask = GameGlobals.GetInstance().TaskManager.StartTask(AnimateNewMarker(), 0u);
			}
		}
		public void CancelTask()
		{
			if (blinkTask != null)
			{
				GameGlobals.GetInstance().TaskManager.StopTask(blinkTask, null);
			}
		}
		private IEnumerator AnimateNewMarker()
		{
			// If the panel is not open, the task ends at once and nothing animates.
			var panel = GameGlobals.GetInstance().GetGuiManager().GetWindow<Activities3.ActivityPanel3>();
			if (panel == null)
			{
				yield break;
			}
			var children = panel.FindChildElementByType<ItemsControl>().GetChildren();
			GuiElement element = null;
			// No break, so if several children share this DataContext the last one found is used.
			foreach (object current in children)
			{
				GuiElement candidate = current as GuiElement;
				if (candidate != null && candidate.DataContext == this)
				{
					element = candidate;
				}
			}
			if (element == null)
			{
				yield break;
			}
			// The row template is expected to contain a child named "New".
			var newMarker = element.FindChildElement("New").GameObject;
			var startPosition = newMarker.transform.localPosition;
			var startY = startPosition.y;
			float maxOffset = 10f;
			float offset = 0f;
			float speed = 20f;
			// Never ends on its own; it stops only when CancelTask stops the task. At 20 units per
			// second each leg takes about half a second, and the offset can overshoot 10 or go
			// below 0 by one frame's step before turning.
			while (true)
			{
				while (offset <= maxOffset)
				{
					offset += Time.deltaTime * speed;
					newMarker.transform.localPosition = new Vector3(startPosition.x, startY + offset, startPosition.z);
					yield return null;
				}
				while (offset >= 0f)
				{
					offset -= Time.deltaTime * speed;
					newMarker.transform.localPosition = new Vector3(startPosition.x, startY + offset, startPosition.z);
					yield return null;
				}
				yield return null;
			}
		}
		private string BuildDescription()
		{
			// Id 4001 appends its time window on a new line, using the single-line form (sw
			// false).
			if (Activity.FunctionId == 4001)
			{
				return Activity.Description + "\n" + FormatActivityTime(Activity, false);
			}
			else if (Activity.FunctionId == 6010)
			{
				// Id 6010 fills the "lv" placeholder from counter 1001 and falls back to 0 when
				// the counter is absent.
				int lv = 0;
				if (GameGlobals.GetInstance().GetLocalPlayerState().ExtraCounters.ContainsKey(1001))
				{
					lv = GameGlobals.GetInstance().GetLocalPlayerState().ExtraCounters[1001];
				}
				return GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat(Activity.Description, new object[]
				{
					"lv",
					lv
				});
			}
			else
			{
				return Activity.Description;
			}
		}
		private string FormatActivityTime(FunctionInfo a, bool sw = true)
		{
			var di = GameGlobals.GetInstance().GetLocalPlayerState().Invites.FindItem(a.FunctionId);
			var now = GameHelpers.GetCurrentServerTime();
			// Slot values count half hours: slot 19 gives 19/2 = 9 and an odd remainder gives 30,
			// so 09:30; the grade value gives the end time the same way.
			var hh = di.GetSlot() / 2;
			var mm = di.GetSlot() % 2 == 0 ? 0 : 30;
			var playHh = di.GetGrade() / 2;
			var playMm = di.GetGrade() % 2 == 0 ? 0 : 30;
			// Only the hour and minute are shown; today's date just makes the DateTime valid.
			var startTime = new System.DateTime(now.Year, now.Month, now.Day, hh, mm, 0);
			var endTime = new System.DateTime(now.Year, now.Month, now.Day, playHh, playMm, 0);
			// The bonus value is split into weekday digits; seven digits are treated as every day,
			// so no weekday names are listed.
			var week = GameHelpers.SplitDigits(di.GetBonus());
			if (week.Count == 7)
			{
				if (sw)
				{
					return GameGlobals.GetInstance().GetCurrentUserData().Localize("xianshihuodong-huodongshijian") + "\n" + startTime.ToString("HH:mm") + " ~ " + endTime.ToString("HH:mm");
				}
				else
				{
					return GameGlobals.GetInstance().GetCurrentUserData().Localize("xianshihuodong-huodongshijian") + ": " + startTime.ToString("HH:mm") + " ~ " + endTime.ToString("HH:mm");
				}
			}
			string tt = "";
			for (int i = 0; i < week.Count; i++)
			{
				// Each weekday name gets its own colour prefix and a trailing space.
				tt += ColorPalette.DefaultColor + GameHelpers.GetWeekdayName(week[i]) + " ";
			}
			// sw true splits label, days and hours onto separate lines; false keeps them on one
			// line after ": ".
			if (sw)
			{
				return GameGlobals.GetInstance().GetCurrentUserData().Localize("xianshihuodong-huodongshijian") + "\n" + tt + "\n" + startTime.ToString("HH:mm") + " ~ " + endTime.ToString("HH:mm");
			}
			else
			{
				return GameGlobals.GetInstance().GetCurrentUserData().Localize("xianshihuodong-huodongshijian") + ": " + tt + "  " + startTime.ToString("HH:mm") + " ~ " + endTime.ToString("HH:mm");
			}
		}
	}
}
