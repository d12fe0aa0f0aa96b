using System;
using App;
using App.Attributes;
using App.Widgets.Radio;
using EffectsUI;
using Ui;
using global::Controls;

namespace Ui.Talisman
{
	/// <summary>
	/// Window for the talisman screen; at most one tab sub-panel is held at a time, and it is
	/// released when the tab changes or this window is destroyed.
	/// </summary>
	[Name("UITalisman")]
	internal class TalismanPanel : BaseWindow
	{
		private BaseWindow subPanel;

		public Action PendingAction;

		public TalismanPanel()
		{
			Bootstrapper.Bootstrap3.atbt();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (this.subPanel != null)
			{
				this.subPanel.Release();
			}
		}

		private void Close(StateButton btn)
		{
			this.Release();
		}

		private void ClickFind(RadioButton btn)
		{
			this.CloseSubPanel();
			this.subPanel = GameGlobals.abht().GetGuiManager().actp();
		}

		private void ClickBag(RadioButton btn)
		{
			// The pending action runs at most once, on the first bag click, and is cleared before
			// any later click can repeat it.
			if (this.PendingAction != null)
			{
				this.PendingAction();
				this.PendingAction = null;
			}

			this.CloseSubPanel();
			// Opening the bag removes the talisman effect that OnDisplay shows.
			GameGlobals.abht().GetLocalPlayerState().wap.DestroyEffect(EffectController.EffectType.Talisman);
			this.subPanel = GameGlobals.abht().GetGuiManager().actq();
		}

		private void ClickBuy(RadioButton btn)
		{
			this.CloseSubPanel();
			this.subPanel = GameGlobals.abht().GetGuiManager().actr();
		}

		public override void OnDisplay()
		{
			base.OnDisplay();
			GameGlobals.abht().GetLocalPlayerState().wap.ShowTalismanEffect(EffectController.EffectType.Talisman);
			// Shows the find tab first, matching ClickFind.
			this.subPanel = GameGlobals.abht().GetGuiManager().actp();
		}

		private void CloseSubPanel()
		{
			if (this.subPanel != null)
			{
				this.subPanel.Release();
				this.subPanel = null;
			}
		}
	}
}
