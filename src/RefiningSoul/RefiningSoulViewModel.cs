/*
 * The view model behind the soul-refining tab. It copies the local player's Reservation state into
 * bindable properties: the soul slot list, the owned reward cards, counters and hint text. It
 * refreshes them when server events arrive. The constructor subscribes four handlers through one
 * SubscriptionGroup, which Dispose releases. Selecting a locked slot either shows a VIP-level
 * message and resets the selection to the first slot, or raises ExtraSlots and sends a request.
 * OwnedSoulCount is static, so every instance shares it.
 */
using System;
using System.Collections.Generic;
using App;
using App.Bindings2;
using App.Collections;
using App.Events.Groups;
using App.Text2;
using Gui;
using global::App.Bindings.Sources;
using ArmyEvents;
using App.Protocol;
using global::Dependency;
using Game.Client;
using Game.MessageBox;
using Gameplay;
using Messages;
using RefiningSoulTab;
using Rewards2;
using SoulItems;

namespace RefiningSoul
{
	public class RefiningSoulViewModel : ViewModelBase, IDisposable
	{
		public const int SlotCount = 3;
		public static BindableProperty SoulItems;
		public static readonly BindableProperty SelectedSoulItem;
		public static BindableProperty Number;
		public static BindableProperty Notice;
		public static BindableProperty DealInProgress;
		public static BindableProperty OwnList;
		public static BindableProperty CardUpdated;
		public static BindableProperty LanHun;
		public static BindableProperty ZiHun;
		public static BindableProperty JinHun;
		public static BindableProperty FlipHint;
		public static BindableProperty MoneyType;
		private ObservableList<SoulItemViewModel> soulItemList;
		private ObservableList<RewardData> ownedRewards;
		private Dictionary<int, PlayerRecord> records;
		private SubscriptionGroup subscriptions;
		/// <summary>
		/// Set by RefreshSouls to the number of slot records and shared by every instance.
		/// </summary>
		public static int OwnedSoulCount;
		/// <summary>
		/// Flipped by ToggleDeal and published through DealInProgress.
		/// </summary>
		private bool dealActive;
		private bool hasReservation;
		/// <summary>
		/// The number of empty unlocked slots beyond the first, read from
		/// Reservation.GetSlotCount().
		/// </summary>
		public int ExtraSlots;
		
		static RefiningSoulViewModel()
		{
			SoulItems = BindableProperty.Register("SoulItems", typeof(ObservableList<SoulItemViewModel>), typeof(RefiningSoulViewModel), new PropertyMetadata(null));
			SelectedSoulItem = BindableProperty.Register("SelecteItem", typeof(SoulItemViewModel), typeof(RefiningSoulViewModel), new PropertyMetadata(null));
			Number = BindableProperty.Register("number", typeof(string), typeof(RefiningSoulViewModel), new PropertyMetadata(""));
			Notice = BindableProperty.Register("notice", typeof(string), typeof(RefiningSoulViewModel), new PropertyMetadata(""));
			DealInProgress = BindableProperty.Register("Deal", typeof(bool), typeof(RefiningSoulViewModel), new PropertyMetadata(false));
			OwnList = BindableProperty.Register("OwnList", typeof(ObservableList<RewardData>), typeof(RefiningSoulViewModel), new PropertyMetadata(null));
			CardUpdated = BindableProperty.Register("UpdateCard", typeof(RewardData), typeof(RefiningSoulViewModel), new PropertyMetadata(null));
			// These three default to the literal text "null", not to a null reference.
			LanHun = BindableProperty.Register("lanhun", typeof(string), typeof(RefiningSoulViewModel), new PropertyMetadata("null"));
			ZiHun = BindableProperty.Register("zihun", typeof(string), typeof(RefiningSoulViewModel), new PropertyMetadata("null"));
			JinHun = BindableProperty.Register("jinhun", typeof(string), typeof(RefiningSoulViewModel), new PropertyMetadata("null"));
			FlipHint = BindableProperty.Register("fanpaisuode", typeof(string), typeof(RefiningSoulViewModel), new PropertyMetadata(""));
			MoneyType = BindableProperty.Register("MoneyType", typeof(string), typeof(RefiningSoulViewModel), new PropertyMetadata(""));
		}
		
		public RefiningSoulViewModel()
		{
			this.soulItemList = new ObservableList<SoulItemViewModel>();
			this.ownedRewards = new ObservableList<RewardData>();
			this.subscriptions = new SubscriptionGroup();
			this.subscriptions.SubscribeDefault(MessageKeys.REFINE_SOUL_INFO, new System.Action<ArmyEvent>(this.OnSoulsChanged));
			this.subscriptions.SubscribeDefault("activity:info", new System.Action<ArmyEvent>(this.OnActivityInfo));
			this.subscriptions.SubscribeDefault(MessageKeys.REFINE_SOUL_SHUFFLE_INFO, new System.Action<ArmyEvent>(this.OnCardReceived));
			this.subscriptions.SubscribeDefault(MessageKeys.RmbExtend, new System.Action<ArmyEvent>(this.OnSlotsExtended));
			// Only the counters are filled here; the slot list and owned cards are filled when
			// RefreshSouls runs, which the tab calls from OnDisplay.
			this.RefreshCounters();
		}
		
		public void RefreshSouls()
		{
			PlayerState playerState = GameGlobals.GetInstance().GetLocalPlayerState();
			this.ExtraSlots = playerState.Reservation.GetSlotCount();
			this.SetValue(RefiningSoulViewModel.FlipHint, ColorPalette.OrangeColor + GameGlobals.GetInstance().GetCurrentUserData().Translate("lianhun-fanpaisuode", false));
			this.SetValue(RefiningSoulViewModel.Number, playerState.Reservation.GetCountText());
			this.RefreshOwnedList();
			// Slot entries are added in the dictionary's key order.
			this.records = playerState.Reservation.GetSlotsById();
			RefiningSoulViewModel.OwnedSoulCount = this.records.Count;
			// A slot state count of -1 means no reservation; any other value sets hasReservation.
			if (GameGlobals.GetInstance().GetLocalPlayerState().Reservation.GetSlotStateCount() == -1)
			{
				this.hasReservation = false;
			}
			else
			{
				this.hasReservation = true;
			}
			// The same list instance is cleared and refilled before it is published again through
			// SoulItems.
			this.soulItemList.Clear();
			foreach (int current in this.records.Keys)
			{
				this.soulItemList.Add(new SoulItemViewModel(this.records[current], 0, 0));
			}
			// Empty unlocked slots pad the list up to 1 + ExtraSlots. For example, one record with
			// ExtraSlots 2 gets two empty slots, three entries in all.
			for (int i = this.soulItemList.Count; i < 1 + this.ExtraSlots; i++)
			{
				this.soulItemList.Add(new SoulItemViewModel(null, 0, 0));
			}
			// Locked slots (kind 1) pad the list to four entries, and each one's unlock stage is
			// its position. With one record and ExtraSlots 0, the locked slots get stages 1, 2 and
			// 3. If the list already has four or more entries, none are added.
			for (int i = this.soulItemList.Count; i < 4; i++)
			{
				this.soulItemList.Add(new SoulItemViewModel(null, i, 1));
			}
			this.SetValue(RefiningSoulViewModel.SoulItems, this.soulItemList);
		}
		
		public void RefreshOwnedList()
		{
			PlayerState playerState = GameGlobals.GetInstance().GetLocalPlayerState();
			this.ownedRewards.Clear();
			// Null entries in Reservation.GetItems() are skipped, so GetOwnedCount counts only
			// real cards.
			for (int i = 0; i < playerState.Reservation.GetItems().Count; i++)
			{
				if (playerState.Reservation.GetItems()[i] != null)
				{
					this.ownedRewards.Add(playerState.Reservation.GetItems()[i]);
				}
			}
			this.SetValue(RefiningSoulViewModel.OwnList, this.ownedRewards);
		}
		
		public void RefreshCounters()
		{
			this.SetValue(RefiningSoulViewModel.LanHun, GameGlobals.GetInstance().GetLocalPlayerState().Reservation.GetBlueSoulText());
			this.SetValue(RefiningSoulViewModel.Number, GameGlobals.GetInstance().GetLocalPlayerState().Reservation.GetCountText());
			this.SetValue(RefiningSoulViewModel.MoneyType, GameGlobals.GetInstance().GetLocalPlayerState().Reservation.GetItemNameText());
		}
		
		protected override void OnPropertyChanged(BindableProperty property, object oldValue, object newValue)
		{
			base.OnPropertyChanged(property, oldValue, newValue);
			// Only changes to SelectedSoulItem are handled, and only for locked slots (ItemKind
			// 1).
			if (object.ReferenceEquals(property, RefiningSoulViewModel.SelectedSoulItem))
			{
				SoulItemViewModel item = newValue as SoulItemViewModel;
				if (item != null && item.ItemKind == 1)
				{
					// Stage 2 needs Progress.Lv of at least 4 and stage 3 at least 7. A lower
					// level shows an OK message whose callback selects slot 0 again. Stage 1 has
					// no level check.
					if (item.UnlockStage == 2 && GameGlobals.GetInstance().GetLocalPlayerState().Progress.Lv < 4)
					{
						GuiManager guiManager = GameGlobals.GetInstance().GetGuiManager();
						string message = GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("lianhun-VIPdengjibugou", new object[]
						{
							"Num",
							4
						});
						guiManager.OpenMessageBox(message, MessageBox2.ButtonType.Ok, new System.Action(this.ResetSelectionForVip4), null, null);
						return;
					}
					if (item.UnlockStage == 3 && GameGlobals.GetInstance().GetLocalPlayerState().Progress.Lv < 7)
					{
						GuiManager guiManager = GameGlobals.GetInstance().GetGuiManager();
						string message = GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("lianhun-VIPdengjibugou", new object[]
						{
							"Num",
							7
						});
						guiManager.OpenMessageBox(message, MessageBox2.ButtonType.Ok, new System.Action(this.ResetSelectionForVip7), null, null);
						return;
					}
					// ExtraSlots becomes the current slot count plus one before the request is
					// sent. The list is not rebuilt here; RefreshSouls does that, for example from
					// OnSlotsExtended.
					this.ExtraSlots = GameGlobals.GetInstance().GetLocalPlayerState().Reservation.GetSlotCount() + 1;
					RequestSender.GetInstance().SendNoArgRequestS();
				}
			}
		}
		
		/// <summary>
		/// The number of non-null cards from the last RefreshOwnedList; RefiningSoulTab2.Deal
		/// compares it against a threshold.
		/// </summary>
		public int GetOwnedCount()
		{
			return this.ownedRewards.Count;
		}
		
		public void Dispose()
		{
			if (this.subscriptions != null)
			{
				this.subscriptions.UnsubscribeAll();
			}
		}
		
		public void ToggleDeal()
		{
			// Each call flips the flag, so two activity:info events in a row bring DealInProgress
			// back to its earlier value.
			this.dealActive = !this.dealActive;
			this.SetValue(RefiningSoulViewModel.DealInProgress, this.dealActive);
		}
		
		private void OnSoulsChanged(ArmyEvent e)
		{
			this.RefreshSouls();
		}
		
		private void OnActivityInfo(ArmyEvent e)
		{
			this.ToggleDeal();
			this.RefreshCounters();
		}
		
		private void OnCardReceived(ArmyEvent e)
		{
			// The newest card gets the index the tab stored in SelectedCardIndex when the card was
			// clicked. It is written back at that index and published through CardUpdated. The
			// owned list is refreshed even when no card came back.
			RewardData reward = GameGlobals.GetInstance().GetLocalPlayerState().Reservation.GetLastItem();
			if (reward != null)
			{
				reward.Index = RefiningSoulTab2.SelectedCardIndex;
				GameGlobals.GetInstance().GetLocalPlayerState().Reservation.SetItem(reward.Index, reward);
				this.SetValue(RefiningSoulViewModel.CardUpdated, reward);
				this.RefreshCounters();
			}
			this.RefreshOwnedList();
		}
		
		private void OnSlotsExtended(ArmyEvent e)
		{
			// ExtraSlots is read again from Reservation; RefreshSouls then rebuilds the padded
			// slot list.
			this.ExtraSlots = GameGlobals.GetInstance().GetLocalPlayerState().Reservation.GetSlotCount();
			this.RefreshSouls();
		}
		
		/// <summary>
		/// Used as the OK callback of the level-4 message; it selects the first slot.
		/// </summary>
		private void ResetSelectionForVip4()
		{
			this.SetValue(RefiningSoulViewModel.SelectedSoulItem, this.soulItemList[0]);
		}
		
		/// <summary>
		/// Used as the OK callback of the level-7 message; it also selects the first slot.
		/// </summary>
		private void ResetSelectionForVip7()
		{
			this.SetValue(RefiningSoulViewModel.SelectedSoulItem, this.soulItemList[0]);
		}
	}
}
