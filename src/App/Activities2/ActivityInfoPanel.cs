/*
 * Shows three rows of activity purchase info as bindable text and flags. The constructor and every
 * event LoadProgress is subscribed to under "activity:info" copy the Number and Limit of the
 * activity records keyed 6019, 6020 and 6021 into the index and limit fields. LoadProgress then
 * calls RefreshDisplay. For each row, RefreshDisplay reads the Wheel record that ResolveItemId
 * picks for that row's index. It computes a reward from the main player's level and works out how
 * many uses remain. It also gets tier hints from the ActivityVip store, and writes localized
 * strings into the static BindableProperty slots. Dispose drops the subscription.
 */
using System;
using System.Collections.Generic;
using Activity.Records;
using App.Bindings2;
using App.Events.Groups;
using App.Localization;
using App.Metrics;
using App.Net.Pairs;
using App.Text2;
using ArmyEvents;
using Game.Stores.Grouped;
using ItemWrappers;
using global::App.Bindings.Sources;
using global::Dependency;

namespace App.Activities2
{
	internal class ActivityInfoPanel : ViewModelBase, IDisposable
	{
		/// <summary>
		/// Registered in the static constructor with an empty string default and filled only by
		/// RefreshDisplay; the three Get*, *CostRMB and *BuyCount groups hold rows one, two and
		/// three.
		/// </summary>
		public static BindableProperty GetYinBi;
		public static BindableProperty GetJingShi;
		public static BindableProperty GetQianNeng;
		public static BindableProperty YinBiCostRMB;
		public static BindableProperty YinBiBuyCount;
		public static BindableProperty JingShiCostRMB;

		public static BindableProperty JingShiBuyCount;
		public static BindableProperty QianNengCostRMB;
		public static BindableProperty QianNengBuyCount;
		/// <summary>
		/// Default true; RefreshDisplay sets a row's flag to false only when that row's remaining
		/// count is exactly zero.
		/// </summary>
		public static BindableProperty IsLight1;
		public static BindableProperty IsLight2;
		public static BindableProperty IsLight3;
		private SubscriptionGroup subscriptions;
		/// <summary>
		/// Copied from the matching activity record's Number; also the argument to ResolveItemId,
		/// so it chooses which Wheel record a row reads.
		/// </summary>
		public int Level1Index;
		public int Level2Index;
		public int Level3Index;
		/// <summary>
		/// Copied from the record's Limit; a row's remaining count is limit minus index.
		/// </summary>
		private int level1Limit;
		private int level2Limit;
		private int level3Limit;
		/// <summary>
		/// Compared with the local player's Rating; when equal, row one shows the
		/// "longgongxunbao-22" text instead of a price.
		/// </summary>
		private int freeStateValue;

		/// <summary>
		/// Loads once before subscribing, so the bindings hold values even if no event ever
		/// arrives.
		/// </summary>
		public ActivityInfoPanel()
		{
			this.subscriptions = new SubscriptionGroup();
			this.ReloadProgress();
			this.subscriptions.SubscribeDefault("activity:info", new System.Action<ArmyEvent>(this.LoadProgress));
		}
		public void ReloadProgress()
		{
			// LoadProgress never reads its event argument, so null is enough here.
			this.LoadProgress(null);
		}
		public void RefreshDisplay()
		{
			// Threshold for key 6019 only, yet it chooses the text key for all three rows, because
			// text is set once below.
			int num = GameGlobals.GetInstance().GetLocalPlayerState().Progress.GetMaxThreshold(6019);
			TextLocalizer localizer = GameGlobals.GetInstance().GetDataManager().MultiLanguage();
			string text = "baishen-cishu";
			// Player level L, the variable of each row's quadratic reward.
			int baseValue = GameGlobals.GetMainPlayer().GetActorInfo().Level;
			MetricsRecord record = GameGlobals.GetInstance().GetDataManager().Wheel().GetItem(this.ResolveItemId(this.Level1Index)).Value;
			// Reward = V3·L² + V4·L + V5; with V3=1, V4=2, V5=3 and L=10 it is 100+20+3 = 123.
			// Rows two and three use values 6–8 and 9–11 of their own records.
			int num2 = record.GetValue3() * baseValue * baseValue + record.GetValue4() * baseValue + record.GetValue5();
			// Remaining count; at zero the row turns its light off and shows the count in red,
			// otherwise in green.
			int num3 = this.level1Limit - this.Level1Index;
			string color = ColorPalette.GreenColor;
			if (num3 == 0)
			{
				this.SetValue(ActivityInfoPanel.IsLight1, false);
				color = ColorPalette.RedColor;
			}
			else
			{
				this.SetValue(ActivityInfoPanel.IsLight1, true);
			}
			if (GameGlobals.GetInstance().GetLocalPlayerState().Progress.Lv >= num)
			{
				text = "baishen-cishu1";
			}
			// Arguments alternate placeholder name and value; "num" gets the colour string joined
			// directly to the count.
			string arg = localizer.LocalizeFormat(text, new object[]
			{
				"num",
				color + num3,
				"num1",
				this.GetNextTierLevel(6019),
				"num2",
				this.GetRemainingToNextTier(6019)
			});
			this.SetValue(ActivityInfoPanel.YinBiBuyCount, arg);
			this.SetValue(ActivityInfoPanel.GetYinBi, localizer.LocalizeFormat("baishen-huoquyinbi", new object[]
			{
				"num",
				num2
			}));
			if (GameGlobals.GetInstance().GetLocalPlayerState().Rating == this.freeStateValue)
			{
				this.SetValue(ActivityInfoPanel.YinBiCostRMB, localizer.Localize("longgongxunbao-22"));
			}
			else
			{
				// Label, a full-width colon, then the record's Price; only row one has the
				// alternative text branch.
				this.SetValue(ActivityInfoPanel.YinBiCostRMB, localizer.Localize("haishen-huafei") + "：" + record.Price);
			}
			// Row two repeats row one's steps with its own index, limit, coefficients and key
			// 6020.
			MetricsRecord record2 = GameGlobals.GetInstance().GetDataManager().Wheel().GetItem(this.ResolveItemId(this.Level2Index)).Value;
			int num4 = record2.GetValue6() * baseValue * baseValue + record2.GetValue7() * baseValue + record2.GetValue8();
			int num5 = this.level2Limit - this.Level2Index;
			string color2 = ColorPalette.GreenColor;
			if (num5 == 0)
			{
				this.SetValue(ActivityInfoPanel.IsLight2, false);
				color2 = ColorPalette.RedColor;
			}
			else
			{
				this.SetValue(ActivityInfoPanel.IsLight2, true);
			}
			string arg2 = localizer.LocalizeFormat(text, new object[]
			{
				"num",
				color2 + num5,
				"num1",
				this.GetNextTierLevel(6020),
				"num2",
				this.GetRemainingToNextTier(6020)
			});
			this.SetValue(ActivityInfoPanel.JingShiBuyCount, arg2);
			this.SetValue(ActivityInfoPanel.GetJingShi, localizer.LocalizeFormat("baishen-huoqujingshi", new object[]
			{
				"num",
				num4
			}));
			this.SetValue(ActivityInfoPanel.JingShiCostRMB, localizer.Localize("haishen-huafei") + "：" + record2.Price);
			// Row three, the same pattern with key 6021.
			MetricsRecord record3 = GameGlobals.GetInstance().GetDataManager().Wheel().GetItem(this.ResolveItemId(this.Level3Index)).Value;
			int num6 = record3.GetValue9() * baseValue * baseValue + record3.GetValue10() * baseValue + record3.GetValue11();
			int num7 = this.level3Limit - this.Level3Index;
			string color3 = ColorPalette.GreenColor;
			if (num7 == 0)
			{
				this.SetValue(ActivityInfoPanel.IsLight3, false);
				color3 = ColorPalette.RedColor;
			}
			else
			{
				this.SetValue(ActivityInfoPanel.IsLight3, true);
			}
			string arg3 = localizer.LocalizeFormat(text, new object[]
			{
				"num",
				color3 + num7,
				"num1",
				this.GetNextTierLevel(6021),
				"num2",
				this.GetRemainingToNextTier(6021)
			});
			this.SetValue(ActivityInfoPanel.QianNengBuyCount, arg3);
			this.SetValue(ActivityInfoPanel.GetQianNeng, localizer.LocalizeFormat("baishen-huoquqianneng", new object[]
			{
				"num",
				num6
			}));
			this.SetValue(ActivityInfoPanel.QianNengCostRMB, localizer.Localize("haishen-huafei") + "：" + record3.Price);
		}
		/// <summary>
		/// Returns the next item id, clamped at the Wheel's maximum: with maximum 10, index 3 gives
		/// 4 and index 10 gives 10.
		/// </summary>
		public int ResolveItemId(int a)
		{
			int num = GameGlobals.GetInstance().GetDataManager().Wheel().GetMaxNumber();
			if (a == num)
			{
				return num;
			}
			return a + 1;
		}
		/// <summary>
		/// Scans key a's ActivityVip entries in list order for the first ExtraInt3 above the
		/// player's current value, and returns the gap. For thresholds 5, 10, 20 and value 7 the
		/// result is 3. If no entry is higher, it returns 0.
		/// </summary>
		private int GetRemainingToNextTier(int a)
		{
			ItemGroupStore store = GameGlobals.GetInstance().GetDataManager().ActivityVip();
			int lv = GameGlobals.GetInstance().GetLocalPlayerState().Progress.Lv;
			int result = 0;
			List<ItemRef<RankedEntry>> list = store.GetItemsById(a);
			int num = GameGlobals.GetInstance().GetLocalPlayerState().Progress.GetValueForCurrentLevel(a);
			int i = 0;
			while (i < list.Count)
			{
				if (list[i].Value.GetExtraInt3() > num)
				{
					result = list[i].Value.GetExtraInt3() - num;
					break;
				}
				i++;
			}
			return result;
		}
		/// <summary>
		/// Same scan as GetRemainingToNextTier, but it returns the matching entry's ExtraInt2. If
		/// no entry is higher, it falls back to the player's current Progress.Lv, as text.
		/// </summary>
		private string GetNextTierLevel(int a)
		{
			ItemGroupStore store = GameGlobals.GetInstance().GetDataManager().ActivityVip();
			int lv = GameGlobals.GetInstance().GetLocalPlayerState().Progress.Lv;
			int level = lv;
			List<ItemRef<RankedEntry>> list = store.GetItemsById(a);
			int num = GameGlobals.GetInstance().GetLocalPlayerState().Progress.GetValueForCurrentLevel(a);
			int i = 0;
			while (i < list.Count)
			{
				if (list[i].Value.GetExtraInt3() > num)
				{
					level = list[i].Value.GetExtraInt2();
					break;
				}
				i++;
			}
			return level.ToString();
		}
		public void LoadProgress(ArmyEvent a)
		{
			// A missing key leaves that row's index and limit unchanged; both start at 0 before
			// the first load.
			Dictionary<int, ActivityRecord> records = GameGlobals.GetInstance().GetLocalPlayerState().Activities.Activities;
			ActivityRecord record = null;
			if (records.TryGetValue(6019, out record))
			{
				this.Level1Index = record.Number;
				this.level1Limit = record.Limit;
			}
			if (records.TryGetValue(6020, out record))
			{
				this.Level2Index = record.Number;
				this.level2Limit = record.Limit;
			}
			if (records.TryGetValue(6021, out record))
			{
				this.Level3Index = record.Number;
				this.level3Limit = record.Limit;
			}
			// Refreshes every time, even if none of the three keys was found.
			this.RefreshDisplay();
		}
		public void Dispose()
		{
			// After this, "activity:info" events no longer reach LoadProgress.
			this.subscriptions.UnsubscribeAll();
		}
		/// <summary>
		/// The bool properties are registered as "isLight1"–"isLight3", lowercase, so bindings must
		/// use those names rather than the field names.
		/// </summary>
		static ActivityInfoPanel()
		{
			ActivityInfoPanel.GetYinBi = BindableProperty.Register("GetYinBi", typeof(string), typeof(ActivityInfoPanel), new PropertyMetadata(""));
			ActivityInfoPanel.GetJingShi = BindableProperty.Register("GetJingShi", typeof(string), typeof(ActivityInfoPanel), new PropertyMetadata(""));
			ActivityInfoPanel.GetQianNeng = BindableProperty.Register("GetQianNeng", typeof(string), typeof(ActivityInfoPanel), new PropertyMetadata(""));
			ActivityInfoPanel.YinBiCostRMB = BindableProperty.Register("YinBiCostRMB", typeof(string), typeof(ActivityInfoPanel), new PropertyMetadata(""));
			ActivityInfoPanel.YinBiBuyCount = BindableProperty.Register("YinBiBuyCount", typeof(string), typeof(ActivityInfoPanel), new PropertyMetadata(""));
			ActivityInfoPanel.JingShiCostRMB = BindableProperty.Register("JingShiCostRMB", typeof(string), typeof(ActivityInfoPanel), new PropertyMetadata(""));
			ActivityInfoPanel.JingShiBuyCount = BindableProperty.Register("JingShiBuyCount", typeof(string), typeof(ActivityInfoPanel), new PropertyMetadata(""));
			ActivityInfoPanel.QianNengCostRMB = BindableProperty.Register("QianNengCostRMB", typeof(string), typeof(ActivityInfoPanel), new PropertyMetadata(""));
			ActivityInfoPanel.QianNengBuyCount = BindableProperty.Register("QianNengBuyCount", typeof(string), typeof(ActivityInfoPanel), new PropertyMetadata(""));
			ActivityInfoPanel.IsLight1 = BindableProperty.Register("isLight1", typeof(bool), typeof(ActivityInfoPanel), new PropertyMetadata(true));
			ActivityInfoPanel.IsLight2 = BindableProperty.Register("isLight2", typeof(bool), typeof(ActivityInfoPanel), new PropertyMetadata(true));
			ActivityInfoPanel.IsLight3 = BindableProperty.Register("isLight3", typeof(bool), typeof(ActivityInfoPanel), new PropertyMetadata(true));
		}
	}
}
