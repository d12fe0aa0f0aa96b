/*
 * Drives the dungeon sweep screen as a bindable view model: the static properties are what the UI
 * binds to, and the methods push player state from GameGlobals into them. Set the static
 * Difficulty and DungeonId before construction, because the constructor picks PageSize from
 * Difficulty and the VIP callbacks read DungeonId when they fire. The constructor subscribes to
 * sweep messages. OnOpened then fills the screen and, if a sweep is already running, resumes it,
 * while CountdownRoutine ticks the remaining time each frame until it runs out. Dispose drops the
 * subscriptions and stops the countdown task.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App;
using App.Bindings2;
using App.Collections;
using App.Dungeons.Records;
using App.Events.Groups;
using App.Events3;
using App.Text;
using App.Text2;
using ArmyEvents;
using Client.Utilities;
using DungeonRaids;
using DungeonSweeps;
using Game.Client;
using Game.MessageBox;
using Messages;

namespace App.Dungeons
{
	public class DungeonSweepViewModel : global::Dependency.ViewModelBase, IDisposable
	{
		/// <summary>
		/// Each static BindableProperty is registered in the static constructor under its own
		/// binding name, such as DungeonRecordsProperty under "DungeonList". Calling SetValue on
		/// one of them is how a screen change reaches the view.
		/// </summary>
		public static BindableProperty DungeonRecordsProperty;

		public static BindableProperty DungeonItemsProperty;

		public static BindableProperty SweepCountTextProperty;

		public static BindableProperty StaminaTextProperty;

		public static BindableProperty NormalModeVisibilityProperty;

		public static BindableProperty ShowPanelVisibilityProperty;

		public static BindableProperty AutoDungeonVisibilityProperty;

		public static BindableProperty BagSurplusCountProperty;

		public static BindableProperty ConsumeTextProperty;

		public static BindableProperty IsCheckedProperty;

		public static BindableProperty NotOptionVisibilityProperty;

		public static BindableProperty TimeTextProperty;

		public static BindableProperty UnlockVisibilityProperty;

		public static BindableProperty UnlockAltVisibilityProperty;

		public static BindableProperty LockVisibilityProperty;

		public static BindableProperty ButtonEnabledProperty;

		public static BindableProperty ButtonEnabledAltProperty;

		public static BindableProperty CurrentStaminaProperty;

		public static BindableProperty RightOffFinishTextProperty;

		/// <summary>
		/// Number of sweep rounds picked. ChangePage keeps it between 1 and StaminaCurrent /
		/// PageSize, and OnOpened resets it to 1.
		/// </summary>
		public int CurrentPage;

		/// <summary>
		/// Quick sweeps left, as computed by UpdateRightOffText. It can fall to zero or below,
		/// which switches the text to the hint message.
		/// </summary>
		public int RemainingCount;

		/// <summary>
		/// Holds 1 when IsCheckedProperty is true and 0 otherwise. The constructor seeds it from
		/// GetTicketCount, and OnPropertyChanged keeps it in step after that.
		/// </summary>
		public int CheckedState;

		public static List<int> PendingIds;

		/// <summary>
		/// Shared by every instance and defaults to Normal. Set it before constructing, since the
		/// constructor reads it to choose PageSize and to decide whether to send SendIdRequestG.
		/// </summary>
		public static DungeonSweepViewModel.DungeonType Difficulty;

		/// <summary>
		/// Shared by every instance. The cached VIP callbacks read it when they run, not when they
		/// are created, so they send whatever value it holds at that moment.
		/// </summary>
		public static int DungeonId;

		public bool SweepCompleted;

		public bool ItemsChanged;

		/// <summary>
		/// Seconds left in the running sweep. It is loaded from GetRemainingBattles and lowered by
		/// UnityEngine.Time.deltaTime on each CountdownRoutine step.
		/// </summary>
		public float RemainingTime;

		private ObservableList<SweepRecordItem> sweepRecords;

		private ObservableList<TextView> dungeonItems;

		private SubscriptionGroup subscriptions;

		/// <summary>
		/// Guards against starting a second CountdownRoutine. Two routines would both subtract
		/// deltaTime from RemainingTime and end the countdown twice as fast.
		/// </summary>
		private bool isCounting;

		private DungeonRaidsPanel panel;

		private TaskRuntime.TaskHandle countdownTask;

		/// <summary>
		/// Multiplier for the consume text: 10 for Elite and 5 for Normal. The text shows PageSize
		/// times a round count or an item count.
		/// </summary>
		public int PageSize;

		/// <summary>
		/// Created on first need and then reused by every instance. Both callbacks send
		/// SendIdRequestH with the static DungeonId.
		/// </summary>
		private static Action vipConfirmCallback;

		private static Action vipCloseCallback;

		public DungeonSweepViewModel()
		{
			this.sweepRecords = new ObservableList<SweepRecordItem>();
			this.dungeonItems = new ObservableList<TextView>();
			// Only a ticket count of exactly 1 checks the box; any other value, zero included,
			// leaves it unchecked.
			this.CheckedState = GameGlobals.GetInstance().GetLocalPlayerState().Notices.GetTicketCount();
			if (this.CheckedState == 1)
			{
				this.SetValue(DungeonSweepViewModel.IsCheckedProperty, true);
			}
			else
			{
				this.SetValue(DungeonSweepViewModel.IsCheckedProperty, false);
			}
			// Elite requests its list here with SendIdRequestG, while Normal fills its items in
			// OnOpened.
			if (DungeonSweepViewModel.Difficulty == DungeonSweepViewModel.DungeonType.Elite)
			{
				RequestSender.GetInstance().SendIdRequestG(GameGlobals.GetInstance().GetGameFlow().GetSceneStage());
				this.PageSize = 10;
			}
			else if (DungeonSweepViewModel.Difficulty == DungeonSweepViewModel.DungeonType.Normal)
			{
				this.PageSize = 5;
			}
			this.subscriptions = new SubscriptionGroup();
			// Only Elite rebuilds its dungeon list on this message; Normal builds its list in
			// OnOpened.
			this.subscriptions.SubscribeDefault(MessageKeys.DungeonSweepRefresh, delegate(ArmyEvent a)
			{
				if (DungeonSweepViewModel.Difficulty == DungeonSweepViewModel.DungeonType.Elite)
				{
					this.RefreshDungeonItems();
				}
			});
			this.subscriptions.SubscribeDefault(MessageKeys.DungeonSweepCountChanged, delegate(ArmyEvent a)
			{
				this.UpdateRightOffText();
			});
			// A new sweep reloads the records and the remaining time, swaps the unlock visuals for
			// the lock and shows the sweep panel. It then decides whether the sweep ends at once
			// or counts down.
			this.subscriptions.SubscribeDefault(MessageKeys.DungeonSweepStarted, delegate(ArmyEvent a)
			{
				this.RefreshRecords();
				this.SetValue(DungeonSweepViewModel.UnlockVisibilityProperty, App2.GuiCore.Visibility.Hidden);
				this.SetValue(DungeonSweepViewModel.UnlockAltVisibilityProperty, App2.GuiCore.Visibility.Hidden);
				this.SetValue(DungeonSweepViewModel.LockVisibilityProperty, App2.GuiCore.Visibility.Visible);
				this.RemainingTime = GameGlobals.GetInstance().GetLocalPlayerState().Notices.GetRemainingBattles();
				this.ShowSweepPanel();
				// With a max sweep count of 1 the sweep finishes at once. The countdown is reset,
				// IsBattle and MaxSweeps are cleared, and the unlock visuals and the main button
				// come back.
				if (GameGlobals.GetInstance().GetLocalPlayerState().Notices.GetMaxSweeps() == 1)
				{
					RequestSender.GetInstance().SendNoArgRequestAB();
					this.ResetCountdown();
					this.SweepCompleted = true;
					GameGlobals.GetInstance().GetLocalPlayerState().Notices.IsBattle = false;
					this.SetValue(DungeonSweepViewModel.UnlockVisibilityProperty, App2.GuiCore.Visibility.Visible);
					this.SetValue(DungeonSweepViewModel.UnlockAltVisibilityProperty, App2.GuiCore.Visibility.Visible);
					this.SetValue(DungeonSweepViewModel.LockVisibilityProperty, App2.GuiCore.Visibility.Hidden);
					this.SetValue(DungeonSweepViewModel.ButtonEnabledProperty, true);
					GameGlobals.GetInstance().GetLocalPlayerState().Notices.MaxSweeps = 0;
				}
				else if (!this.isCounting)
				{
					// The flag is set before the task starts, so a later DungeonSweepStarted or
					// OnOpened does not start a second routine.
					this.isCounting = true;
					this.countdownTask = GameGlobals.GetInstance().TaskManager.StartTask(this.CountdownRoutine(), 0u);
				}
				// The bag text is the green colour prefix followed by the free slot count; for
				// example, 12 free slots gives GreenColor + "12".
				this.SetValue(DungeonSweepViewModel.BagSurplusCountProperty, ColorPalette.GreenColor + GameGlobals.GetInstance().GetLocalPlayerState().GetFreeBagSlots());
			});
			this.subscriptions.SubscribeDefault(MessageKeys.DungeonSweepStopped, delegate(ArmyEvent a)
			{
				this.HideSweepPanel();
			});
			// Stamina is refreshed on both messages and once right away, so it is already correct
			// before OnOpened runs.
			this.subscriptions.SubscribeDefault(MessageKeys.NetTimeIndex, new Action<ArmyEvent>(this.UpdateStamina));
			this.subscriptions.SubscribeDefault(MessageKeys.MainPlayerVitChanged, new Action<ArmyEvent>(this.UpdateStamina));
			this.UpdateStamina(null);
		}

		/// <summary>
		/// Each step shows the whole seconds left through GameHelpers.FormatClock, subtracts the
		/// frame's deltaTime and yields until the next frame. For example, 3.5 seconds left
		/// displays 3 until the value drops below 3.
		/// </summary>
		private IEnumerator CountdownRoutine()
		{
			while (this.RemainingTime > 0f)
			{
				this.SetValue(DungeonSweepViewModel.TimeTextProperty, GameHelpers.FormatClock((int)this.RemainingTime));
				this.RemainingTime -= UnityEngine.Time.deltaTime;
				yield return null;
			}
			// Clearing the flag lets a later sweep start a fresh routine. Reaching zero also
			// clears IsBattle, disables both buttons and replaces the clock with a localized text.
			this.isCounting = false;
			if (this.RemainingTime <= 0f)
			{
				GameGlobals.GetInstance().GetLocalPlayerState().Notices.IsBattle = false;
				this.SetButtonsEnabled(false);
				this.SetValue(DungeonSweepViewModel.TimeTextProperty, GameGlobals.GetInstance().GetCurrentUserData().Localize("fubensaodang-tanxianzhong"));
			}
			yield return null;
		}

		public void Dispose()
		{
			// Unsubscribing keeps the message handlers from touching this model after disposal.
			// The countdown is stopped only if a task was ever started.
			if (this.subscriptions != null)
			{
				this.subscriptions.UnsubscribeAll();
			}
			if (this.countdownTask != null)
			{
				GameGlobals.GetInstance().TaskManager.StopTask(this.countdownTask, null);
			}
		}

		private void UpdateNormalModeVisibility()
		{
			if (DungeonSweepViewModel.Difficulty == DungeonSweepViewModel.DungeonType.Normal)
			{
				this.SetValue(DungeonSweepViewModel.NormalModeVisibilityProperty, App2.GuiCore.Visibility.Visible);
			}
			else
			{
				this.SetValue(DungeonSweepViewModel.NormalModeVisibilityProperty, App2.GuiCore.Visibility.Hidden);
			}
		}

		private void RefreshDungeonItems()
		{
			// Rebuilt from scratch from GetDungeonNames for the current Difficulty and DungeonId.
			// The consume text is the entry count times PageSize; for example, 3 Elite entries
			// give 30.
			this.dungeonItems.Clear();
			List<string> list = GameGlobals.GetInstance().GetLocalPlayerState().Notices.GetDungeonNames(DungeonSweepViewModel.Difficulty == DungeonSweepViewModel.DungeonType.Normal, DungeonSweepViewModel.DungeonId);
			for (int i = 0; i < list.Count; i++)
			{
				this.dungeonItems.Add(new TextView(list[i]));
			}
			this.SetValue(DungeonSweepViewModel.DungeonItemsProperty, this.dungeonItems);
			this.SetValue(DungeonSweepViewModel.ConsumeTextProperty, GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("fubensaodang-xiaohaohuoli", new object[]
			{
				"count",
				this.dungeonItems.Count * this.PageSize
			}));
		}

		/// <summary>
		/// Add steps up while the page is below StaminaCurrent / PageSize (integer division), Sub
		/// steps down while above 1, and any other type jumps to that maximum but never below 1.
		/// For example, 47 stamina with PageSize 5 caps at 9, while 3 stamina gives 0, which is
		/// raised to 1.
		/// </summary>
		public void ChangePage(x.Game.GUI.AutoNumType type)
		{
			if (type == x.Game.GUI.AutoNumType.Add)
			{
				if (this.CurrentPage < GameGlobals.GetInstance().GetLocalPlayerState().StaminaCurrent / this.PageSize)
				{
					this.CurrentPage++;
				}
			}
			else if (type == x.Game.GUI.AutoNumType.Sub)
			{
				if (this.CurrentPage > 1)
				{
					this.CurrentPage--;
				}
			}
			else
			{
				this.CurrentPage = GameGlobals.GetInstance().GetLocalPlayerState().StaminaCurrent / this.PageSize;
				if (this.CurrentPage <= 0)
				{
					this.CurrentPage = 1;
				}
			}
			this.SetValue(DungeonSweepViewModel.SweepCountTextProperty, this.CurrentPage.ToString());
			// Only Normal ties the consume text to the page count, so page 9 shows 45. Elite keeps
			// the item-based figure set by RefreshDungeonItems.
			if (DungeonSweepViewModel.Difficulty == DungeonSweepViewModel.DungeonType.Normal)
			{
				this.SetValue(DungeonSweepViewModel.ConsumeTextProperty, GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("fubensaodang-xiaohaohuoli", new object[]
				{
					"count",
					this.CurrentPage * this.PageSize
				}));
			}
		}

		/// <summary>
		/// Shows the auto-sweep section and NotOption and hides the normal panel. HideSweepPanel
		/// does the reverse and also stops the countdown.
		/// </summary>
		public void ShowSweepPanel()
		{
			this.SetValue(DungeonSweepViewModel.AutoDungeonVisibilityProperty, App2.GuiCore.Visibility.Visible);
			this.SetValue(DungeonSweepViewModel.ShowPanelVisibilityProperty, App2.GuiCore.Visibility.Hidden);
			this.SetValue(DungeonSweepViewModel.NotOptionVisibilityProperty, App2.GuiCore.Visibility.Visible);
		}

		public void HideSweepPanel()
		{
			this.SetValue(DungeonSweepViewModel.AutoDungeonVisibilityProperty, App2.GuiCore.Visibility.Hidden);
			this.SetValue(DungeonSweepViewModel.ShowPanelVisibilityProperty, App2.GuiCore.Visibility.Visible);
			this.CancelSweepTask();
			this.SetValue(DungeonSweepViewModel.NotOptionVisibilityProperty, App2.GuiCore.Visibility.Hidden);
		}

		/// <summary>
		/// Only zeroes the time and the flag. A routine still running ends on its next step,
		/// because RemainingTime is no longer above zero.
		/// </summary>
		public void ResetCountdown()
		{
			this.RemainingTime = 0f;
			this.isCounting = false;
		}

		/// <summary>
		/// HideSweepPanel calls this. Clearing isCounting lets the next sweep start a new routine.
		/// </summary>
		public void CancelSweepTask()
		{
			this.isCounting = false;
			GameGlobals.GetInstance().TaskManager.StopTask(this.countdownTask, null);
		}

		/// <summary>
		/// Sets the main button and the alt button together. With the default of false both are
		/// disabled, which is how the countdown's end and the VIP prompt use it.
		/// </summary>
		public void SetButtonsEnabled(bool enabled = false)
		{
			this.SetValue(DungeonSweepViewModel.ButtonEnabledProperty, enabled);
			this.SetValue(DungeonSweepViewModel.ButtonEnabledAltProperty, enabled);
		}

		public void OnItemsChanged(object sender, CollectionChangedArgs e)
		{
			// Only sets a flag. OnOpened hooks it to sweepRecords, so a change to the records
			// after opening sets ItemsChanged.
			this.ItemsChanged = true;
		}

		public void RefreshRecords()
		{
			// Rebuilt from BuildSweepGroups, with one SweepRecordItem per group holding that
			// group's GroupId and RewardText.
			this.sweepRecords.Clear();
			List<DungeonSweep.SweepGroup> list = GameGlobals.GetInstance().GetLocalPlayerState().Notices.BuildSweepGroups();
			for (int i = 0; i < list.Count; i++)
			{
				this.sweepRecords.Add(new SweepRecordItem(list[i].GroupId, list[i].RewardText));
			}
			this.SetValue(DungeonSweepViewModel.DungeonRecordsProperty, this.sweepRecords);
		}

		private void UpdateStamina(ArmyEvent a)
		{
			// The bar fraction is stamina divided by 120, and the label is whole stamina over 120;
			// for example, 60 gives 0.5 and "60/120".
			float num = GameGlobals.GetInstance().GetLocalPlayerState().StaminaCurrent;
			this.SetValue(DungeonSweepViewModel.CurrentStaminaProperty, num / 120f);
			this.SetValue(DungeonSweepViewModel.StaminaTextProperty, (int)num + "/" + 120);
		}

		public void OnOpened(DungeonRaidsPanel a)
		{
			// The panel reference is stored and its scroll position is reset to the top on every
			// open.
			this.panel = a;
			this.panel.ScrollPanel.ScrollPosition = 0f;
			if (DungeonSweepViewModel.Difficulty == DungeonSweepViewModel.DungeonType.Normal)
			{
				this.RefreshDungeonItems();
			}
			// When IsBattle is set a sweep is already running, so the sweep view is restored
			// instead of the normal panel.
			if (GameGlobals.GetInstance().GetLocalPlayerState().Notices.IsBattle)
			{
				if (GameGlobals.GetInstance().GetLocalPlayerState().Notices.GetMaxSweeps() == 1)
				{
					RequestSender.GetInstance().SendNoArgRequestAB();
				}
				this.RemainingTime = GameGlobals.GetInstance().GetLocalPlayerState().Notices.GetRemainingBattles();
				this.RefreshRecords();
				this.ShowSweepPanel();
				int level = GameGlobals.GetInstance().GetLocalPlayerState().VipInfo.Lv;
				int quickSweepFlag = GameGlobals.GetInstance().GetDataManager().GetVipTable().GetItem(level).Config.GetQuickSweepFlag();
				// A VIP quick sweep flag of 1 disables both buttons and shows a one-button prompt
				// that includes the VIP level. Confirming or closing the prompt sends the same
				// SendIdRequestH.
				if (quickSweepFlag == 1)
				{
					this.SetButtonsEnabled(false);
					Gui.GuiManager guiManager = GameGlobals.GetInstance().GetGuiManager();
					string msg = GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("kuaisutanxian-viptishi", new object[]
					{
						"num",
						level
					});
					// Created once and kept in statics, so every instance and every open passes
					// the same delegate objects.
					if (DungeonSweepViewModel.vipConfirmCallback == null)
					{
						DungeonSweepViewModel.vipConfirmCallback = delegate
						{
							RequestSender.GetInstance().SendIdRequestH(DungeonSweepViewModel.DungeonId);
						};
					}
					Action confirmCallback = DungeonSweepViewModel.vipConfirmCallback;
					if (DungeonSweepViewModel.vipCloseCallback == null)
					{
						DungeonSweepViewModel.vipCloseCallback = delegate
						{
							RequestSender.GetInstance().SendIdRequestH(DungeonSweepViewModel.DungeonId);
						};
					}
					guiManager.OpenMessageBox(msg, MessageBox2.ButtonType.Confirm, confirmCallback, null, DungeonSweepViewModel.vipCloseCallback);
				}
				else
				{
					this.SetValue(DungeonSweepViewModel.ButtonEnabledProperty, true);
					this.SetValue(DungeonSweepViewModel.ButtonEnabledAltProperty, true);
				}
				// Resumes the countdown from the restored RemainingTime, unless a countdown is
				// already running.
				if (!this.isCounting)
				{
					this.isCounting = true;
					this.countdownTask = GameGlobals.GetInstance().TaskManager.StartTask(this.CountdownRoutine(), 0u);
				}
			}
			else
			{
				this.HideSweepPanel();
			}
			this.UpdateNormalModeVisibility();
			this.UpdateRightOffText();
			this.SetValue(DungeonSweepViewModel.TimeTextProperty, GameGlobals.GetInstance().GetCurrentUserData().Localize("fubensaodang-tanxianzhong"));
			// From here on, a change to sweepRecords sets ItemsChanged.
			this.sweepRecords.CollectionChanged += new App.Collections.CollectionChangedHandler(this.OnItemsChanged);
			// The page starts at 1, so the first consume text is one PageSize: 5 for Normal and 10
			// for Elite.
			this.CurrentPage = 1;
			this.SetValue(DungeonSweepViewModel.ConsumeTextProperty, GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("fubensaodang-xiaohaohuoli", new object[]
			{
				"count",
				this.CurrentPage * this.PageSize
			}));
			this.SetValue(DungeonSweepViewModel.BagSurplusCountProperty, ColorPalette.GreenColor + GameGlobals.GetInstance().GetLocalPlayerState().GetFreeBagSlots());
			this.SetValue(DungeonSweepViewModel.SweepCountTextProperty, this.CurrentPage.ToString());
			this.SetValue(DungeonSweepViewModel.StaminaTextProperty, GameGlobals.GetInstance().GetLocalPlayerState().StaminaCurrent.ToString() + "/" + 120);
		}

		private void UpdateRightOffText()
		{
			// Remaining quick sweeps are the VIP level's quick sweep count minus GetSelectedIndex;
			// for example, 3 minus 1 leaves 2.
			this.RemainingCount = GameGlobals.GetInstance().GetDataManager().GetVipTable().GetItem(GameGlobals.GetInstance().GetLocalPlayerState().VipInfo.Lv).Config.GetQuickSweepCount() - GameGlobals.GetInstance().GetLocalPlayerState().Notices.GetSelectedIndex();
			string str;
			// Above VIP level 4 the count is displayed as ∞, but the positive-count check below
			// still uses the real RemainingCount.
			if (GameGlobals.GetInstance().GetLocalPlayerState().VipInfo.Lv > 4)
			{
				str = "∞";
			}
			else
			{
				str = this.RemainingCount.ToString();
			}
			// A count of zero or less switches the text to the hint message.
			if (this.RemainingCount > 0)
			{
				this.SetValue(DungeonSweepViewModel.RightOffFinishTextProperty, GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("fubensaodang-shunjiantanxian", new object[]
				{
					"count",
					str
				}));
			}
			else
			{
				this.SetValue(DungeonSweepViewModel.RightOffFinishTextProperty, GameGlobals.GetInstance().GetCurrentUserData().Localize("fubensaodang-shunjiantanxiantishi"));
			}
		}

		/// <summary>
		/// Uses the same VIP test as OnOpened: true only when the quick sweep flag is 1.
		/// </summary>
		public bool IsUnlockRequired()
		{
			int level = GameGlobals.GetInstance().GetLocalPlayerState().VipInfo.Lv;
			int quickSweepFlag = GameGlobals.GetInstance().GetDataManager().GetVipTable().GetItem(level).Config.GetQuickSweepFlag();
			return quickSweepFlag == 1;
		}

		/// <summary>
		/// The base handling runs first. A change to IsCheckedProperty is then mirrored into
		/// CheckedState as 1 or 0.
		/// </summary>
		protected override void OnPropertyChanged(BindableProperty property, object oldValue, object newValue)
		{
			base.OnPropertyChanged(property, oldValue, newValue);
			if (property == DungeonSweepViewModel.IsCheckedProperty)
			{
				if (!(bool)newValue)
				{
					this.CheckedState = 0;
				}
				else
				{
					this.CheckedState = 1;
				}
			}
		}

		/// <summary>
		/// Registers each property with its binding name and starting value. The sweep section,
		/// NotOption and the unlock visuals start hidden; the normal panel and the lock start
		/// shown; both buttons start enabled. Difficulty is set to Normal before any instance reads
		/// it.
		/// </summary>
		static DungeonSweepViewModel()
		{
			DungeonSweepViewModel.DungeonRecordsProperty = BindableProperty.Register("DungeonList", typeof(ObservableList<SweepRecordItem>), typeof(DungeonSweepViewModel), new global::App.Bindings.Sources.PropertyMetadata(default(ObservableList<SweepRecordItem>)));
			DungeonSweepViewModel.DungeonItemsProperty = BindableProperty.Register("FuBenItem", typeof(ObservableList<TextView>), typeof(DungeonSweepViewModel), new global::App.Bindings.Sources.PropertyMetadata(default(ObservableList<TextView>)));
			DungeonSweepViewModel.SweepCountTextProperty = BindableProperty.Register("SaoDangCiShu", typeof(string), typeof(DungeonSweepViewModel), new global::App.Bindings.Sources.PropertyMetadata(default(string)));
			DungeonSweepViewModel.StaminaTextProperty = BindableProperty.Register("tili", typeof(string), typeof(DungeonSweepViewModel), new global::App.Bindings.Sources.PropertyMetadata(default(string)));
			DungeonSweepViewModel.NormalModeVisibilityProperty = BindableProperty.Register("IsNormal", typeof(App2.GuiCore.Visibility), typeof(DungeonSweepViewModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Visible));
			DungeonSweepViewModel.ShowPanelVisibilityProperty = BindableProperty.Register("IsShow", typeof(App2.GuiCore.Visibility), typeof(DungeonSweepViewModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Visible));
			DungeonSweepViewModel.AutoDungeonVisibilityProperty = BindableProperty.Register("IsAutoDungeon", typeof(App2.GuiCore.Visibility), typeof(DungeonSweepViewModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));
			DungeonSweepViewModel.BagSurplusCountProperty = BindableProperty.Register("BagSurplusCount", typeof(string), typeof(DungeonSweepViewModel), new global::App.Bindings.Sources.PropertyMetadata(""));
			DungeonSweepViewModel.ConsumeTextProperty = BindableProperty.Register("xiaohaohuoli", typeof(string), typeof(DungeonSweepViewModel), new global::App.Bindings.Sources.PropertyMetadata(default(string)));
			DungeonSweepViewModel.IsCheckedProperty = BindableProperty.Register("Checked", typeof(bool), typeof(DungeonSweepViewModel), new global::App.Bindings.Sources.PropertyMetadata(false));
			DungeonSweepViewModel.NotOptionVisibilityProperty = BindableProperty.Register("NotOption", typeof(App2.GuiCore.Visibility), typeof(DungeonSweepViewModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));
			DungeonSweepViewModel.TimeTextProperty = BindableProperty.Register("Time", typeof(string), typeof(DungeonSweepViewModel), new global::App.Bindings.Sources.PropertyMetadata(default(string)));
			DungeonSweepViewModel.UnlockVisibilityProperty = BindableProperty.Register("unlock", typeof(App2.GuiCore.Visibility), typeof(DungeonSweepViewModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));
			DungeonSweepViewModel.UnlockAltVisibilityProperty = BindableProperty.Register("unlock1", typeof(App2.GuiCore.Visibility), typeof(DungeonSweepViewModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));
			DungeonSweepViewModel.LockVisibilityProperty = BindableProperty.Register("lock", typeof(App2.GuiCore.Visibility), typeof(DungeonSweepViewModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Visible));
			DungeonSweepViewModel.ButtonEnabledProperty = BindableProperty.Register("BtnEnabled", typeof(bool), typeof(DungeonSweepViewModel), new global::App.Bindings.Sources.PropertyMetadata(true));
			DungeonSweepViewModel.ButtonEnabledAltProperty = BindableProperty.Register("BtnEnabled1", typeof(bool), typeof(DungeonSweepViewModel), new global::App.Bindings.Sources.PropertyMetadata(true));
			DungeonSweepViewModel.CurrentStaminaProperty = BindableProperty.Register("Curtili", typeof(float), typeof(DungeonSweepViewModel), new global::App.Bindings.Sources.PropertyMetadata(0f));
			DungeonSweepViewModel.RightOffFinishTextProperty = BindableProperty.Register("RightOffFinish", typeof(string), typeof(DungeonSweepViewModel), new global::App.Bindings.Sources.PropertyMetadata(default(string)));
			DungeonSweepViewModel.PendingIds = new List<int>();
			DungeonSweepViewModel.Difficulty = DungeonSweepViewModel.DungeonType.Normal;
		}

		public enum DungeonType
		{
			Normal,
			Elite
		}
	}
}
