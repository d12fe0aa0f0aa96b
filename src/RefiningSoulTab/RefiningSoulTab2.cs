/*
 * The tab window for refining souls. It creates a RefiningSoulViewModel as its DataContext,
 * refreshes it on display, and turns button and card clicks into server requests. Deal works out
 * the next refine count and warns with an OK/Cancel box when too few cards are owned, then passes
 * the count to TryRefine. ClickCard stores the chosen card index in the static SelectedCardIndex,
 * which the view model reads when the new card arrives.
 */
using App;
using App.Attributes;
using global::Controls;
using Gui;
using Cards;
using Game.Client;
using Game.MessageBox;
using RefiningSoul;
using Ui;
using SpendingTips;

namespace RefiningSoulTab
{
	[Name("TabRefiningSoul")]
	public class RefiningSoulTab2 : BaseWindow
	{
		private const int FreeDealLimit = 10;
		private RefiningSoulViewModel viewModel;
		public static int SelectedCardIndex;
		
		public void Deal(StateButton btn)
		{
			// num is the refine count this click would reach: the current count plus one.
			int num = GameGlobals.GetInstance().GetLocalPlayerState().Reservation.GetCurrentCount() + 1;
			// The required number of cards is 3 plus the slot state's item count. With 2 items and
			// 3 owned cards, the message shows Num = 2 and refining happens only on OK.
			if (this.viewModel.GetOwnedCount() < 3 + GameGlobals.GetInstance().GetLocalPlayerState().Reservation.GetSlotState().Items.Count)
			{
				GuiManager guiManager = GameGlobals.GetInstance().GetGuiManager();
				string message = GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("lianhun-xipaitishi", new object[]
				{
					"Num",
					3 + GameGlobals.GetInstance().GetLocalPlayerState().Reservation.GetSlotState().Items.Count - this.viewModel.GetOwnedCount()
				});
				guiManager.OpenMessageBox(message, MessageBox2.ButtonType.OkCancel, () => this.TryRefine(num), null, null);
			}
			else
			{
				this.TryRefine(num);
			}
			if (GameGlobals.GetInstance().GetLocalPlayerState().Reservation.CanFuse())
			{
				GameGlobals.GetInstance().GetLocalPlayerState().Reservation.Reset();
			}
		}
		
		public void TryRefine(int num)
		{
			// Past the literal limit of 10, and when CanFuse() is true, a reward message shows the
			// threshold from the ShuffleCard row for num, and the request is sent from that
			// message. Otherwise the same request (6004, -1) is sent at once.
			if (num > 10 && GameGlobals.GetInstance().GetLocalPlayerState().Reservation.CanFuse())
			{
				GuiManager guiManager = GameGlobals.GetInstance().GetGuiManager();
				int activityId = ActivityConfig.prg;
				int cost = GameGlobals.GetInstance().GetDataManager().ShuffleCard().GetItem(num).Value.GetThreshold();
				guiManager.OpenRewardMessageOnce(activityId, cost, new System.Action(RefiningSoulTab2.SendRefineRequest));
			}
			else
			{
				RequestSender.GetInstance().SendPairRequestL(6004, -1);
			}
		}
		
		public void ClickCard(CardElement card)
		{
			// The card's Name is parsed as a zero-based index and sent plus one, so "0" sends 1. A
			// Name that is not an integer makes int.Parse throw before the index is stored.
			RequestSender.GetInstance().SendIdRequestW(int.Parse(card.Name) + 1);
			RefiningSoulTab2.SelectedCardIndex = int.Parse(card.Name);
		}
		
		public override void OnDisplay()
		{
			base.OnDisplay();
			this.backCollider.enabled = false;
			(this.DataContext as RefiningSoulViewModel).RefreshSouls();
		}
		
		private static void SendRefineRequest()
		{
			RequestSender.GetInstance().SendPairRequestL(6004, -1);
		}
		
		public RefiningSoulTab2()
		{
			// The view model is created with the window, and its event subscriptions start from
			// that moment.
			this.viewModel = new RefiningSoulViewModel();
			this.DataContext = this.viewModel;
		}
	}
}
