/*
 * Window for the soul-arrest tab. It creates an ArrestViewModel as its DataContext and hands
 * itself to the model on each display. It sends the arrest request for the selected soul unless
 * the owned count is at capacity. After BattleInit triggers SubscribeRefresh, it reopens the soul
 * window when BattleEnd arrives.
 */
using UnityEngine;
using System;
using global::Controls;
using App;
using App.Attributes;
using App.Events;
using Messages;
using ArmyEvents;
using Ui;
using Game.Client;
using Game.MessageBox;
using RefiningSoul;
using SoulPages;
using SoulArrestViewModels;
namespace SoulBindingUi
{
[Name("TabEnslavedSoul")]
public class ArrestTab : BaseWindow
{
		private ArrestViewModel vm;
		public ArrestTab()
		{
			this.vm = new ArrestViewModel();
			DataContext = vm;
		}

		public void ClickArrest(StateButton btn)
		{
			// Capacity is the slot count plus one: with 3 slots, an OwnedSoulCount of 4 shows the
			// fail tip instead of sending the request.
			if (RefiningSoulViewModel.OwnedSoulCount >= GameGlobals.GetInstance().GetLocalPlayerState().Reservation.GetSlotCount() + 1)
			{
				GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(GameGlobals.GetInstance().GetDataManager().FailTip().GetItem(-2032).Value.des, MessageBox2.ButtonType.OK, null, null, null);
			}
			else
			{
				RequestSender.GetInstance().SendTripleStateRequest(6003, ArrestViewModel.SelectedItemId, -1);
			}
		}
		public void SubscribeRefresh()
		{
			// Declared before it is assigned so the handler can unsubscribe itself after firing
			// once.
			EventSubscription subscription = null;
			Release();
			RefreshReduceCooldown();
			subscription = EventBus.Subscribe(MessageKeys.BattleEnd);
			subscription.Handler = delegate(ArmyEvent args)
			{
				GameGlobals.GetInstance().GetGuiManager().OpenSoul();
				subscription.Unsubscribe();
			};
		}
		private void RefreshReduceCooldown()
		{
			SoulPage soulHouseWindow = GameGlobals.GetInstance().GetGuiManager().GetPopup<SoulPage>();
			if (soulHouseWindow != null)
			{
				soulHouseWindow.Release();
			}
		}

		public override void OnDisplay()
		{
			base.OnDisplay();
			backCollider.enabled = false;
			(DataContext as ArrestViewModel).AttachView(this);
		}

}
}
