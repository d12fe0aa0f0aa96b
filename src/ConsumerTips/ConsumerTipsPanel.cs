/*
 * A window that lists consumer tip items, each with an open and a close radio button, plus one
 * button that opens or closes all of them. OnDisplay creates a new ConsumerTipsModel each time the
 * window is shown. The per-item handlers find the item whose TabGroup matches the clicked button,
 * set both check flags and report the item's state through Social.prv. After each change
 * UpdateToggleAllText recomputes openAllNext and the bulk button's label. The bulk handler reports
 * through Social.psa and then reloads the tips.
 */
using global::Controls;
using App;
using App.Attributes;
using App.ConsumerTips;
using App.ConsumerTips.Models;
using App.Localization;
using App.Text2;
using App.Widgets.Radio;
using Ui;

namespace ConsumerTips
{
	[Name("UIConsumerTips")]
	internal class ConsumerTipsPanel : BaseWindow
	{
		private ConsumerTipsModel model;
		/// <summary>
		/// True when the bulk button will open every item next. It is set by UpdateToggleAllText
		/// and flipped by OneOpenOrClose.
		/// </summary>
		private bool openAllNext;
		private TextLocalizer localizer;
		
		public override void OnDisplay()
		{
			base.OnDisplay();
			this.DataContext = new ConsumerTipsModel();
			this.model = (this.DataContext as ConsumerTipsModel);
			this.UpdateToggleAllText();
		}
		
		private void EnterOpen(RadioButton xbtn)
		{
			for (int i = 0; i < this.model.TipItems.Count; i++)
			{
				// Item i is found by the TabGroup "Choose" + i, so index 2 matches "Choose2". The
				// loop stops at the first match. With no match nothing changes, but the label is
				// still recomputed.
				if ((xbtn.DataContext as ConsumerTipItem).TabGroup == "Choose" + i)
				{
					this.model.TipItems[i].IsCloseChecked = false;
					this.model.TipItems[i].IsOpenChecked = true;
					// prv receives false when an item is opened and true when it is closed, the
					// reverse of IsOpenChecked.
					GameGlobals.GetInstance().GetLocalPlayerState().Social.prv(this.model.TipItems[i].ItemId, false);
					break;
				}
			}
			this.UpdateToggleAllText();
		}
		
		private void EnterClose(RadioButton xbtn)
		{
			for (int i = 0; i < this.model.TipItems.Count; i++)
			{
				if ((xbtn.DataContext as ConsumerTipItem).TabGroup == "Choose" + i)
				{
					this.model.TipItems[i].IsCloseChecked = true;
					this.model.TipItems[i].IsOpenChecked = false;
					GameGlobals.GetInstance().GetLocalPlayerState().Social.prv(this.model.TipItems[i].ItemId, true);
					break;
				}
			}
			this.UpdateToggleAllText();
		}
		
		private void UpdateToggleAllText()
		{
			int num = 0;
			for (int i = 0; i < this.model.TipItems.Count; i++)
			{
				if (this.model.TipItems[i].IsOpenChecked)
				{
					num++;
				}
			}
			// Only when every item is open does the button offer "close all". An empty list also
			// takes this branch, because 0 equals a count of 0.
			if (num == this.model.TipItems.Count)
			{
				this.model.SetOneTip(this.localizer.Translate("xiaofeitishi-yijianguanbi", false), ColorPalette.YellowColor + this.localizer.Translate("xiaofeitishi-guanbi", false) + this.localizer.Translate("xiaofeitishi-kaiguanshuoming", false));
				this.openAllNext = false;
			}
			else
			{
				this.model.SetOneTip(this.localizer.Translate("xiaofeitishi-yijiandakai", false), ColorPalette.YellowColor + this.localizer.Translate("btn-dakai", false) + this.localizer.Translate("xiaofeitishi-kaiguanshuoming", false));
				this.openAllNext = true;
			}
		}
		
		private void OneOpenOrClose(StateButton btn)
		{
			if (this.openAllNext)
			{
				for (int i = 0; i < this.model.TipItems.Count; i++)
				{
					this.model.TipItems[i].IsOpenChecked = true;
					this.model.TipItems[i].IsCloseChecked = false;
				}
				this.model.SetOneTip(this.localizer.Translate("xiaofeitishi-yijianguanbi", false), ColorPalette.YellowColor + this.localizer.Translate("xiaofeitishi-guanbi", false) + this.localizer.Translate("xiaofeitishi-kaiguanshuoming", false));
				this.openAllNext = false;
			}
			else
			{
				for (int j = 0; j < this.model.TipItems.Count; j++)
				{
					this.model.TipItems[j].IsOpenChecked = false;
					this.model.TipItems[j].IsCloseChecked = true;
				}
				this.model.SetOneTip(this.localizer.Translate("xiaofeitishi-yijiandakai", false), ColorPalette.YellowColor + this.localizer.Translate("btn-dakai", false) + this.localizer.Translate("xiaofeitishi-kaiguanshuoming", false));
				this.openAllNext = true;
			}
			// psa receives true after opening all items and false after closing all of them.
			GameGlobals.GetInstance().GetLocalPlayerState().Social.psa(!this.openAllNext);
			this.model.ReloadTips();
		}
		
		private void Close(StateButton btn)
		{
			this.Release();
		}
		
		public ConsumerTipsPanel()
		{
			// The localizer is assigned here so that it is ready before OnDisplay first calls
			// UpdateToggleAllText.
			this.localizer = GameGlobals.GetInstance().GetDataManager().MultiLanguage();
		}
	}
}
