/*
 * Fills the trial panel's bindable properties for opponents, buffs, battle records, rewards and
 * remaining challenge attempts from the local player's Vip and Activities state. The constructor
 * subscribes five event-bus handlers: four of them rerun one refresh method each, and the battle
 * record handler starts a battle. It then runs every refresh once, and if the UI manager holds a
 * true battle-end flag it shows the battle result before the challenge count. Opponents are always
 * displayed with the first half of the source list in order, followed by the second half reversed.
 * Dispose removes all five subscriptions.
 */
using App;
using App.Bindings2;
using App.Categories;
using App.Characters4;
using App.Collections;
using App.Events;
using App.Localization;
using App.Text2;
using ArmyEvents;
using Client.Utilities;
using Config;
using GameData.Stages;
using Gameplay2;
using ItemWrappers;
using Messages;
using Models.Choice;
using Protocol.Battle;
using System;
using System.Collections.Generic;
using TrialOpponents;
using TrialRecords;

namespace Trial
{
	internal class TrialPanel : global::Dependency.ViewModelBase, IDisposable
	{
		/// <summary>
		/// These ids match the literal buff item ids that RefreshBuffs looks up, paired with
		/// TalismanIds positions 0, 1 and 2 in that order.
		/// </summary>
		private const int AttackBuffItemId = 20032;
		private const int DefenseBuffItemId = 20033;
		private const int LifeBuffItemId = 20034;
		/// <summary>
		/// RefreshBuffs computes the remaining uses as a literal 3 minus the summed TalismanIds.
		/// </summary>
		private const int MaxBuffCount = 3;
		public static BindableProperty OppItems;
		public static BindableProperty RecordItems;
		public static BindableProperty AttackCount;
		public static BindableProperty DefenseCount;
		public static BindableProperty LifeCount;
		public static BindableProperty RemaimedCount;
		public static BindableProperty ExplainText;
		public static BindableProperty TodayBestNum;
		public static BindableProperty CanChallengeNum;
		public static BindableProperty RewardValue;
		public static BindableProperty AttackGain;
		public static BindableProperty DefenseGain;
		public static BindableProperty LifeGain;
		public static BindableProperty GainTip;
		public static BindableProperty Reward3;
		public static BindableProperty Reward2;
		public static BindableProperty Reward1;
		public static BindableProperty IconReward2;
		public static BindableProperty IconReward1;
		public static BindableProperty ShowAttackQuan;
		public static BindableProperty ShowDefenseQuan;
		public static BindableProperty ShowLifeQuan;
		public static BindableProperty ShowMengCeng;
		public static BindableProperty ShowGetRewardTip;
		public static BindableProperty ShowReward3;
		public static BindableProperty ShowReward2;
		public static BindableProperty ShowReward1;
		public static BindableProperty BuffIsUsed;
		public static BindableProperty IsChallengeEnable;
		public static BindableProperty IsRefreshEnable;
		private TextLocalizer localizer;
		private ObservableList<OpponentItem> oppItems;
		private ObservableList<RecordItem> recordItems;
		/// <summary>
		/// Holds the opponents in their source order as read from Vip.ItemList. ShowBattleResult
		/// and ResetOpponents index into this list rather than rereading the player state.
		/// </summary>
		private List<Character> opponents;
		private int remainedBuffCount;
		/// <summary>
		/// Each subscription is created in the constructor and released in Dispose.
		/// </summary>
		private App.Events.EventSubscription oppInfoSubscription;
		private App.Events.EventSubscription battleRecordSubscription;
		private App.Events.EventSubscription buffInfoSubscription;
		private App.Events.EventSubscription activityInfoSubscription;
		private App.Events.EventSubscription recordInfoSubscription;
		public TrialPanel(TenCutPanels.TenCutPanel panel)
		{
			this.localizer = GameGlobals.GetInstance().GetDataManager().MultiLanguage();
			this.oppItems = new ObservableList<OpponentItem>();
			this.recordItems = new ObservableList<RecordItem>();
			this.opponents = new List<Character>();
			this.oppInfoSubscription = EventBus.Subscribe(MessageKeys.TenCutOppInfo);
			this.oppInfoSubscription.Handler = new Action<ArmyEvent>(this.OnOppInfo);
			this.battleRecordSubscription = EventBus.Subscribe(MessageKeys.BATTLE_RECORD);
			// Stores the choice labels under a UI key, starts the battle with the record's choice
			// and active flag, and then asks the owning panel to refresh its opened panel. The
			// lambda captures the panel argument for as long as the handler is held.
			this.battleRecordSubscription.Handler = delegate(ArmyEvent args)
			{
				ChoiceRecord record = (object)args as ChoiceRecord;
				GameGlobals.GetInstance().GetUiManager().SetValue("TenCut:battleRecord", record.Choice.GetLabels());
				GameGlobals.GetInstance().GetLocalLogic().StartTenCutBattle(record.Choice, record.IsActive);
				panel.RefreshOpenedPanel();
			};
			this.buffInfoSubscription = EventBus.Subscribe(MessageKeys.TenCutBuffInfo);
			this.buffInfoSubscription.Handler = new Action<ArmyEvent>(this.OnBuffInfo);
			this.activityInfoSubscription = EventBus.Subscribe("activity:info");
			this.activityInfoSubscription.Handler = new Action<ArmyEvent>(this.OnActivityInfo);
			this.recordInfoSubscription = EventBus.Subscribe(MessageKeys.TenCutRecordInfo);
			this.recordInfoSubscription.Handler = new Action<ArmyEvent>(this.OnRecordInfo);
			this.SetValue(TrialPanel.ExplainText, this.localizer.Localize("shilianzhan-jiesuanshuoming"));
			this.SetValue(TrialPanel.GainTip, ColorPalette.GreenColor + this.localizer.LocalizeFormatWith(false, "shilianzhan-zengyixiaoguo", new object[0]));
			this.RefreshOpponents();
			this.RefreshBuffs();
			this.RefreshRecords();
			// The null check comes first because unboxing a null value to bool would throw.
			if (GameGlobals.GetInstance().GetUiManager().GetValue("TenCut:battleEnd") != null && (bool)GameGlobals.GetInstance().GetUiManager().Take("TenCut:battleEnd"))
			{
				this.ShowBattleResult();
			}
			this.RefreshChallengeCount();
		}
		private void RefreshOpponents()
		{
			this.opponents.Clear();
			this.oppItems.Clear();
			this.opponents = GameGlobals.GetInstance().GetLocalPlayerState().Vip.ItemList;
			// The first half is added in order and the second half from the last index backwards.
			// With 6 opponents the order is 0,1,2,5,4,3; with 5, Count/2 is 2, so the middle index
			// falls in the reversed half: 0,1,4,3,2.
			for (int i = 0; i < this.opponents.Count / 2; i++)
			{
				OpponentItem item = new OpponentItem(this.opponents[i], false);
				this.oppItems.Add(item);
			}
			for (int j = this.opponents.Count - 1; j >= this.opponents.Count / 2; j--)
			{
				OpponentItem item2 = new OpponentItem(this.opponents[j], false);
				this.oppItems.Add(item2);
			}
			this.SetValue(TrialPanel.OppItems, this.oppItems);
		}
		/// <summary>
		/// Marks the opponents beaten in the last run, taking the length of Vip.DetailList as the
		/// number of battles fought, then shows a dialog with the win count whose OK button
		/// restores the unmarked list. The display keeps RefreshOpponents' folded order, and only
		/// the defeated flag differs. With an empty report list nothing is rebuilt and no dialog
		/// opens.
		/// </summary>
		private void ShowBattleResult()
		{
			List<BattleReport> list = GameGlobals.GetInstance().GetLocalPlayerState().Vip.DetailList;
			int num = 0;
			if (list.Count != 0)
			{
				this.oppItems.Clear();
				// With fewer reports than opponents, the first L-1 opponents by source index are
				// shown as defeated and the win count is L-1, where L is the report count.
				if (this.opponents.Count != list.Count)
				{
					// Which branch runs depends on which half contains the boundary. For example,
					// 6 opponents and 5 reports gives 4 > 3, so indices 0-2 are defeated, 5 and 4
					// are undefeated, and 3 is defeated, displayed as 0,1,2,5,4,3.
					if (list.Count - 1 > this.opponents.Count / 2)
					{
						for (int i = 0; i < this.opponents.Count / 2; i++)
						{
							OpponentItem item = new OpponentItem(this.opponents[i], true);
							this.oppItems.Add(item);
						}
						for (int j = this.opponents.Count - 1; j >= list.Count - 1; j--)
						{
							OpponentItem item2 = new OpponentItem(this.opponents[j], false);
							this.oppItems.Add(item2);
						}
						for (int k = list.Count - 2; k >= this.opponents.Count / 2; k--)
						{
							OpponentItem item3 = new OpponentItem(this.opponents[k], true);
							this.oppItems.Add(item3);
						}
					}
					else
					{
						// Here the boundary lies in the first half. For example, 6 opponents and 2
						// reports gives index 0 defeated and 1, 2, 5, 4 and 3 undefeated, with a
						// win count of 1.
						for (int l = 0; l <= list.Count - 2; l++)
						{
							OpponentItem item4 = new OpponentItem(this.opponents[l], true);
							this.oppItems.Add(item4);
						}
						for (int m = list.Count - 1; m < this.opponents.Count / 2; m++)
						{
							OpponentItem item5 = new OpponentItem(this.opponents[m], false);
							this.oppItems.Add(item5);
						}
						for (int n = this.opponents.Count - 1; n >= this.opponents.Count / 2; n--)
						{
							OpponentItem item6 = new OpponentItem(this.opponents[n], false);
							this.oppItems.Add(item6);
						}
					}
					num = list.Count - 1;
				}
				else if (list[list.Count - 1].result == BattleReport.BattleResult.LEFT_WIN)
				{
					// When the counts are equal and the last result is LEFT_WIN, every opponent is
					// shown as defeated and the win count equals the report count. The loops bound
					// on list.Count, which equals opponents.Count on this branch.
					for (int num2 = 0; num2 < list.Count / 2; num2++)
					{
						OpponentItem item7 = new OpponentItem(this.opponents[num2], true);
						this.oppItems.Add(item7);
					}
					for (int num3 = list.Count - 1; num3 >= list.Count / 2; num3--)
					{
						OpponentItem item8 = new OpponentItem(this.opponents[num3], true);
						this.oppItems.Add(item8);
					}
					num = list.Count;
				}
				else
				{
					// When the counts are equal but the last result is not LEFT_WIN, only the
					// final opponent stays undefeated; it heads the reversed half. With 6
					// opponents: 0, 1 and 2 are defeated, 5 is undefeated, 4 and 3 are defeated,
					// and the win count is 5.
					for (int num4 = 0; num4 <= this.opponents.Count / 2 - 1; num4++)
					{
						OpponentItem item9 = new OpponentItem(this.opponents[num4], true);
						this.oppItems.Add(item9);
					}
					OpponentItem item10 = new OpponentItem(this.opponents[this.opponents.Count - 1], false);
					this.oppItems.Add(item10);
					for (int num5 = this.opponents.Count - 2; num5 > this.opponents.Count / 2 - 1; num5--)
					{
						OpponentItem item11 = new OpponentItem(this.opponents[num5], true);
						this.oppItems.Add(item11);
					}
					num = list.Count - 1;
				}
				this.SetValue(TrialPanel.OppItems, this.oppItems);
				// A win count of zero uses its own message; otherwise the count is formatted into
				// the message under the Count key.
				string text = (num == 0) ? this.localizer.Localize("shilianzhan-0huoshengtankuang") : this.localizer.LocalizeFormat("shilianzhan-zhandouhoujiemian", new object[]
				{
					"Count",
					num
				});
				// Confirming the dialog runs ResetOpponents, which clears every defeated mark.
				GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(text, Game.MessageBox.MessageBox2.ButtonType.OK, new Action(this.ResetOpponents), null, null);
			}
		}
		/// <summary>
		/// Computes the remaining buff uses as 3 minus the sum of the first three TalismanIds
		/// entries and builds one gain text per buff. Positions 0, 1 and 2 pair with buff items
		/// 20032, 20033 and 20034 and with the Attack, Defense and Life properties, so the list
		/// must hold at least three elements.
		/// </summary>
		private void RefreshBuffs()
		{
			List<int> list = GameGlobals.GetInstance().GetLocalPlayerState().Vip.TalismanIds;
			int num = 0;
			foreach (int current in list)
			{
				num += current;
			}
			// For example, counts [1,0,1] sum to 2 and leave 1. Only a result of exactly zero
			// shows the count in red, sets BuffIsUsed to false and makes ShowMengCeng visible; a
			// negative result takes the nonzero branch.
			int num2 = 3 - num;
			this.remainedBuffCount = num2;
			if (num2 != 0)
			{
				this.SetValue(TrialPanel.RemaimedCount, ColorPalette.DefaultColor + this.localizer.LocalizeFormatWith(false, "shilianzhan-shengyucishu", new object[]
				{
					"Count",
					this.remainedBuffCount
				}));
				this.SetValue(TrialPanel.BuffIsUsed, true);
				this.SetValue(TrialPanel.ShowMengCeng, App2.GuiCore.Visibility.Hidden);
			}
			else
			{
				this.SetValue(TrialPanel.RemaimedCount, ColorPalette.DefaultColor + this.localizer.LocalizeFormatWith(false, "shilianzhan-shengyucishu", new object[]
				{
					"Count",
					ColorPalette.RedColor + this.remainedBuffCount + ColorPalette.DefaultColor
				}));
				this.SetValue(TrialPanel.BuffIsUsed, false);
				this.SetValue(TrialPanel.ShowMengCeng, App2.GuiCore.Visibility.Visible);
			}
			string text = null;
			string text2 = null;
			string text3 = null;
			if (list[0] != 0)
			{
				PlayerState item = GameGlobals.GetInstance().GetDataManager().Buff().GetItem(20032).Value;
				// The percentage is (table[0] + table[1]) × spell duration × count × 100, rounded
				// half up by adding 0.5 before the int cast. For example, a sum of 0.05, duration
				// 2 and count 1 give 10 + 0.5 = 10.5, shown as 10%.
				text = ColorPalette.GreenColor + this.localizer.Translate("shilianzhan-gongjitisheng", false) + (int)((GameConstants2.TuningTable22[0] * 1f + GameConstants2.TuningTable22[1]) * item.GetSpells().DurationSeconds() * list[0] * 100f + 0.5) + "%";
				this.SetValue(TrialPanel.ShowAttackQuan, App2.GuiCore.Visibility.Visible);
				this.SetValue(TrialPanel.AttackCount, list[0]);
			}
			else
			{
				PlayerState item2 = GameGlobals.GetInstance().GetDataManager().Buff().GetItem(20032).Value;
				// With a zero count the same formula gives 0.5, which casts to 0, so the text
				// reads 0% and only ShowAttackQuan is hidden. AttackCount is not written here, so
				// it keeps its previous value.
				text = ColorPalette.GreenColor + this.localizer.Translate("shilianzhan-gongjitisheng", false) + (int)((GameConstants2.TuningTable22[0] * 1f + GameConstants2.TuningTable22[1]) * item2.GetSpells().DurationSeconds() * list[0] * 100f + 0.5) + "%";
				this.SetValue(TrialPanel.ShowAttackQuan, App2.GuiCore.Visibility.Hidden);
			}
			if (list[1] != 0)
			{
				PlayerState item3 = GameGlobals.GetInstance().GetDataManager().Buff().GetItem(20033).Value;
				// The defense text uses TuningTable24 and the debuff duration with the same
				// rounding, and DefenseCount is written only when the count is nonzero.
				text2 = ColorPalette.GreenColor + this.localizer.Translate("shilianzhan-fangyutisheng", false) + (int)((GameConstants2.TuningTable24[0] * 1f + GameConstants2.TuningTable24[1]) * item3.GetDebuffs().DurationSeconds() * list[1] * 100f + 0.5) + "%";
				this.SetValue(TrialPanel.ShowDefenseQuan, App2.GuiCore.Visibility.Visible);
				this.SetValue(TrialPanel.DefenseCount, list[1]);
			}
			else
			{
				PlayerState item4 = GameGlobals.GetInstance().GetDataManager().Buff().GetItem(20033).Value;
				text2 = ColorPalette.GreenColor + this.localizer.Translate("shilianzhan-fangyutisheng", false) + (int)((GameConstants2.TuningTable24[0] * 1f + GameConstants2.TuningTable24[1]) * item4.GetDebuffs().DurationSeconds() * list[1] * 100f + 0.5) + "%";
				this.SetValue(TrialPanel.ShowDefenseQuan, App2.GuiCore.Visibility.Hidden);
			}
			if (list[2] != 0)
			{
				PlayerState item5 = GameGlobals.GetInstance().GetDataManager().Buff().GetItem(20034).Value;
				// The life text uses TuningTable02 and the trades duration with the same rounding.
				text3 = ColorPalette.GreenColor + this.localizer.Translate("shilianzhan-shengmingtisheng", false) + (int)((GameConstants2.TuningTable02[0] * 1f + GameConstants2.TuningTable02[1]) * item5.GetTrades().DurationSeconds() * list[2] * 100f + 0.5) + "%";
				this.SetValue(TrialPanel.ShowLifeQuan, App2.GuiCore.Visibility.Visible);
				this.SetValue(TrialPanel.LifeCount, list[2]);
			}
			else
			{
				PlayerState item6 = GameGlobals.GetInstance().GetDataManager().Buff().GetItem(20034).Value;
				text3 = ColorPalette.GreenColor + this.localizer.Translate("shilianzhan-shengmingtisheng", false) + (int)((GameConstants2.TuningTable02[0] * 1f + GameConstants2.TuningTable02[1]) * item6.GetTrades().DurationSeconds() * list[2] * 100f + 0.5) + "%";
				this.SetValue(TrialPanel.ShowLifeQuan, App2.GuiCore.Visibility.Hidden);
			}
			// All three gain texts are published together once every branch has run.
			this.SetValue(TrialPanel.AttackGain, text);
			this.SetValue(TrialPanel.DefenseGain, text2);
			this.SetValue(TrialPanel.LifeGain, text3);
		}
		/// <summary>
		/// Shows attempts left as Limit minus Number for entry 6009. With no 6009 entry nothing is set,
		/// and the enable flags keep their false default.
		/// </summary>
		private void RefreshChallengeCount()
		{
			if (GameGlobals.GetInstance().GetLocalPlayerState().Activities.Activities.ContainsKey(6009))
			{
				int num = GameGlobals.GetInstance().GetLocalPlayerState().Activities.Activities[6009].Limit - GameGlobals.GetInstance().GetLocalPlayerState().Activities.Activities[6009].Number;
				// Only a result of exactly zero disables both buttons and shows the count in red;
				// any other value, including a negative one, enables them and shows the count in
				// green.
				if (num == 0)
				{
					this.SetValue(TrialPanel.IsChallengeEnable, false);
					this.SetValue(TrialPanel.IsRefreshEnable, false);
					this.SetValue(TrialPanel.CanChallengeNum, ColorPalette.YellowColor + this.localizer.LocalizeFormatWith(false, "shilianzhan-shengyutiaozhancishu", new object[]
					{
						"Count",
						ColorPalette.RedColor + num + ColorPalette.YellowColor
					}));
					return;
				}
				this.SetValue(TrialPanel.IsChallengeEnable, true);
				this.SetValue(TrialPanel.IsRefreshEnable, true);
				this.SetValue(TrialPanel.CanChallengeNum, ColorPalette.YellowColor + this.localizer.LocalizeFormatWith(false, "shilianzhan-shengyutiaozhancishu", new object[]
				{
					"Count",
					ColorPalette.GreenColor + num + ColorPalette.YellowColor
				}));
			}
		}
		private void RefreshRecords()
		{
			this.recordItems.Clear();
			List<Category> list = GameGlobals.GetInstance().GetLocalPlayerState().Vip.EntryList;
			// With an empty EntryList, RecordItems is not set again. If it was set earlier, it
			// still refers to this same recordItems object, which has just been cleared.
			if (list.Count != 0)
			{
				// Entries are added from last to first, so the last element of EntryList appears
				// first in the list.
				for (int i = list.Count - 1; i >= 0; i--)
				{
					RecordItem item = new RecordItem(list[i]);
					this.recordItems.Add(item);
				}
				this.SetValue(TrialPanel.RecordItems, this.recordItems);
			}
			int num = GameGlobals.GetInstance().GetLocalPlayerState().Vip.Score;
			// A score of zero hides the reward tip and all three reward slots and returns early,
			// so TodayBestNum and the reward texts keep their earlier values.
			if (num == 0)
			{
				this.SetValue(TrialPanel.ShowGetRewardTip, App2.GuiCore.Visibility.Hidden);
				this.SetValue(TrialPanel.ShowReward1, App2.GuiCore.Visibility.Hidden);
				this.SetValue(TrialPanel.ShowReward2, App2.GuiCore.Visibility.Hidden);
				this.SetValue(TrialPanel.ShowReward3, App2.GuiCore.Visibility.Hidden);
				return;
			}
			this.SetValue(TrialPanel.ShowGetRewardTip, App2.GuiCore.Visibility.Visible);
			this.SetValue(TrialPanel.TodayBestNum, this.localizer.LocalizeFormat("shilianzhan-jintianzuijiachengji", new object[]
			{
				"Count",
				ColorPalette.GreenColor + num
			}));
			// The score itself is the key into the reward table, and ShowRewards reads item.Value
			// with no check, so an entry must exist for that score.
			ItemRef<StageInfo> item2 = GameGlobals.GetInstance().GetDataManager().TenEvenCutReward().GetItem(num);
			this.ShowRewards(item2);
		}
		/// <summary>
		/// Each nonzero reward id in Extra1, Extra3 and Extra5 shows its slot, with the name
		/// followed by X and the count from Extra2, Extra4 or Extra6. Showing a slot hides the
		/// slots after it before they are checked, so with Extra1 and Extra5 set but Extra3 zero,
		/// slots 1 and 3 show and slot 2 stays hidden. Slot 3 gets no color prefix and no icon.
		/// RewardValue receives the text of the last nonzero slot, or null if none is set, in which
		/// case all visibilities stay as they were.
		/// </summary>
		private void ShowRewards(ItemRef<StageInfo> item)
		{
			string reward = null;
			if (item.Value.GetExtra1() != 0)
			{
				this.SetValue(TrialPanel.ShowReward1, App2.GuiCore.Visibility.Visible);
				this.SetValue(TrialPanel.ShowReward2, App2.GuiCore.Visibility.Hidden);
				this.SetValue(TrialPanel.ShowReward3, App2.GuiCore.Visibility.Hidden);
				reward = ColorPalette.DefaultColor + GameHelpers.GetRewardName(item.Value.GetExtra1()) + "X" + item.Value.GetExtra2();
				this.SetValue(TrialPanel.Reward1, reward);
				this.SetValue(TrialPanel.IconReward1, GameHelpers.GetWalletIconName(GameHelpers.ToWalletType(item.Value.GetExtra1())));
			}
			if (item.Value.GetExtra3() != 0)
			{
				this.SetValue(TrialPanel.ShowReward2, App2.GuiCore.Visibility.Visible);
				this.SetValue(TrialPanel.ShowReward3, App2.GuiCore.Visibility.Hidden);
				reward = ColorPalette.DefaultColor + GameHelpers.GetRewardName(item.Value.GetExtra3()) + "X" + item.Value.GetExtra4();
				this.SetValue(TrialPanel.Reward2, reward);
				this.SetValue(TrialPanel.IconReward2, GameHelpers.GetWalletIconName(GameHelpers.ToWalletType(item.Value.GetExtra3())));
			}
			if (item.Value.GetExtra5() != 0)
			{
				this.SetValue(TrialPanel.ShowReward3, App2.GuiCore.Visibility.Visible);
				reward = GameHelpers.GetRewardName(item.Value.GetExtra5()) + "X" + item.Value.GetExtra6();
				this.SetValue(TrialPanel.Reward3, reward);
			}
			this.SetValue(TrialPanel.RewardValue, reward);
		}
		/// <summary>
		/// Removes the five EventBus subscriptions made in the constructor; until this runs, events
		/// keep calling this instance's handlers.
		/// </summary>
		public void Dispose()
		{
			if (this.oppInfoSubscription != null)
			{
				this.oppInfoSubscription.Unsubscribe();
			}
			if (this.battleRecordSubscription != null)
			{
				this.battleRecordSubscription.Unsubscribe();
			}
			if (this.buffInfoSubscription != null)
			{
				this.buffInfoSubscription.Unsubscribe();
			}
			if (this.activityInfoSubscription != null)
			{
				this.activityInfoSubscription.Unsubscribe();
			}
			if (this.recordInfoSubscription != null)
			{
				this.recordInfoSubscription.Unsubscribe();
			}
		}
		/// <summary>
		/// Each of these four handlers reruns a single refresh, so an activity info event, for
		/// example, only updates the attempt count.
		/// </summary>
		private void OnOppInfo(ArmyEvent args)
		{
			this.RefreshOpponents();
		}
		private void OnBuffInfo(ArmyEvent args)
		{
			this.RefreshBuffs();
		}
		private void OnActivityInfo(ArmyEvent args)
		{
			this.RefreshChallengeCount();
		}
		private void OnRecordInfo(ArmyEvent args)
		{
			this.RefreshRecords();
		}
		/// <summary>
		/// Rebuilds the folded list with no opponent marked defeated, using the opponents kept from
		/// the last refresh rather than rereading Vip.ItemList.
		/// </summary>
		private void ResetOpponents()
		{
			this.oppItems.Clear();
			for (int i = 0; i < this.opponents.Count / 2; i++)
			{
				OpponentItem item = new OpponentItem(this.opponents[i], false);
				this.oppItems.Add(item);
			}
			for (int j = this.opponents.Count - 1; j >= this.opponents.Count / 2; j--)
			{
				OpponentItem item2 = new OpponentItem(this.opponents[j], false);
				this.oppItems.Add(item2);
			}
			this.SetValue(TrialPanel.OppItems, this.oppItems);
		}
		/// <summary>
		/// Visibility properties default to Hidden and the three bool flags to false; every other
		/// property starts as null.
		/// </summary>
		static TrialPanel()
		{
			TrialPanel.OppItems = BindableProperty.Register("OppItems", typeof(ObservableList<OpponentItem>), typeof(TrialPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
			TrialPanel.RecordItems = BindableProperty.Register("RecordItems", typeof(ObservableList<RecordItem>), typeof(TrialPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
			TrialPanel.AttackCount = BindableProperty.Register("AttackCount", typeof(int), typeof(TrialPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
			TrialPanel.DefenseCount = BindableProperty.Register("DefenseCount", typeof(int), typeof(TrialPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
			TrialPanel.LifeCount = BindableProperty.Register("LifeCount", typeof(int), typeof(TrialPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
			TrialPanel.RemaimedCount = BindableProperty.Register("RemaimedCount", typeof(string), typeof(TrialPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
			TrialPanel.ExplainText = BindableProperty.Register("ExplainText", typeof(string), typeof(TrialPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
			TrialPanel.TodayBestNum = BindableProperty.Register("TodayBestNum", typeof(string), typeof(TrialPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
			TrialPanel.CanChallengeNum = BindableProperty.Register("CanChallengeNum", typeof(string), typeof(TrialPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
			TrialPanel.RewardValue = BindableProperty.Register("RewardValue", typeof(string), typeof(TrialPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
			TrialPanel.AttackGain = BindableProperty.Register("AttackGain", typeof(string), typeof(TrialPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
			TrialPanel.DefenseGain = BindableProperty.Register("DefenseGain", typeof(string), typeof(TrialPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
			TrialPanel.LifeGain = BindableProperty.Register("LifeGain", typeof(string), typeof(TrialPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
			TrialPanel.GainTip = BindableProperty.Register("GainTip", typeof(string), typeof(TrialPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
			TrialPanel.Reward3 = BindableProperty.Register("Reward3", typeof(string), typeof(TrialPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
			TrialPanel.Reward2 = BindableProperty.Register("Reward2", typeof(string), typeof(TrialPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
			TrialPanel.Reward1 = BindableProperty.Register("Reward1", typeof(string), typeof(TrialPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
			TrialPanel.IconReward2 = BindableProperty.Register("IconReward2", typeof(string), typeof(TrialPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
			TrialPanel.IconReward1 = BindableProperty.Register("IconReward1", typeof(string), typeof(TrialPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
			TrialPanel.ShowAttackQuan = BindableProperty.Register("ShowAttackQuan", typeof(App2.GuiCore.Visibility), typeof(TrialPanel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden, null));
			TrialPanel.ShowDefenseQuan = BindableProperty.Register("ShowDefenseQuan", typeof(App2.GuiCore.Visibility), typeof(TrialPanel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden, null));
			TrialPanel.ShowLifeQuan = BindableProperty.Register("ShowLifeQuan", typeof(App2.GuiCore.Visibility), typeof(TrialPanel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden, null));
			TrialPanel.ShowMengCeng = BindableProperty.Register("ShowMengCeng", typeof(App2.GuiCore.Visibility), typeof(TrialPanel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden, null));
			TrialPanel.ShowGetRewardTip = BindableProperty.Register("ShowGetRewardTip", typeof(App2.GuiCore.Visibility), typeof(TrialPanel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden, null));
			TrialPanel.ShowReward3 = BindableProperty.Register("ShowReward3", typeof(App2.GuiCore.Visibility), typeof(TrialPanel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden, null));
			TrialPanel.ShowReward2 = BindableProperty.Register("ShowReward2", typeof(App2.GuiCore.Visibility), typeof(TrialPanel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden, null));
			TrialPanel.ShowReward1 = BindableProperty.Register("ShowReward1", typeof(App2.GuiCore.Visibility), typeof(TrialPanel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden, null));
			TrialPanel.BuffIsUsed = BindableProperty.Register("BuffIsUsed", typeof(bool), typeof(TrialPanel), new global::App.Bindings.Sources.PropertyMetadata(false, null));
			TrialPanel.IsChallengeEnable = BindableProperty.Register("IsChallengeEnable", typeof(bool), typeof(TrialPanel), new global::App.Bindings.Sources.PropertyMetadata(false, null));
			TrialPanel.IsRefreshEnable = BindableProperty.Register("IsRefreshEnable", typeof(bool), typeof(TrialPanel), new global::App.Bindings.Sources.PropertyMetadata(false, null));
		}
	}
}
