/*
 * Auction window whose buttons forward to a fresh AuctionPanel model or send requests. Each
 * display creates a new AuctionPanel as DataContext. The three add buttons send the row's item id
 * and price with a tier of 0, 1 or 2, and the three buy buttons send that same tier with a first
 * argument of 0. The show button toggles the row's selection in the model.
 */
using App;
using Controls;
using AuctionModel;
using AuctionView2;
using Game.Client;
using Ui;
using UnityEngine;
using App2.GuiCore;
namespace AuctionView
{
	//W拍卖

	[App.Attributes.Name("UIAuction")]
	public class AuctionView3 : BaseWindow
	{
		private AuctionPanel auctionModel;
		public override void OnDisplay()
		{
			base.OnDisplay();
			// A new model on every display, so selection state from an earlier display is not
			// kept.
			DataContext = new AuctionPanel();
			auctionModel = DataContext as AuctionPanel;
		}
		void Close(StateButton btn)
		{
			Release();
		}
		void ClickShow(StateButton btn)
		{
			var data = btn.DataContext as AuctionItemModel;
			auctionModel.ToggleSelection(data);
		}
		public void ClickAddShi(StateButton btn)
		{
			var data = btn.DataContext as AuctionItemModel;
			// The three add handlers differ only in this last argument: 0, 1 and 2.
			RequestSender.GetInstance().SendTripleRequestH(data.itemId, data.price, 0);
		}
		public void ClickAddBai(StateButton btn)
		{
			var data = btn.DataContext as AuctionItemModel;
			RequestSender.GetInstance().SendTripleRequestH(data.itemId, data.price, 1);
		}
		public void ClickAddQian(StateButton btn)
		{
			var data = btn.DataContext as AuctionItemModel;
			RequestSender.GetInstance().SendTripleRequestH(data.itemId, data.price, 2);
		}
		public void ClickBuyShi(StateButton btn)
		{
			// The first argument is 0 in all three buy handlers; only the second one changes.
			RequestSender.GetInstance().SendPairRequestT(0, 0);
		}
		public void ClickBuyBai(StateButton btn)
		{
			RequestSender.GetInstance().SendPairRequestT(0, 1);
		}
		public void ClickBuyQian(StateButton btn)
		{
			RequestSender.GetInstance().SendPairRequestT(0, 2);
		}
		public void ClickBuyAny(StateButton btn)
		{
			// The any-amount purchase is handled in a separate window rather than by a request
			// from here.
			GameGlobals.GetInstance().GetGuiManager().OpenBuyAny();
		}
	}
}
