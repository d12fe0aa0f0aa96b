/*
 * A window that hosts one talisman tab at a time in `subPanel`. Showing the window starts the
 * talisman effect and opens the find tab. Each tab click releases the current tab before it opens
 * the next, and destroying the window releases whichever tab is still held.
 */
using System;
using App;
using App.Attributes;
using App.Widgets.Radio;
using EffectsUI;
using Ui;
using global::Controls;

namespace Ui.Talisman
{
	[Name("UITalisman")]
	internal class TalismanPanel : BaseWindow
	{
		private BaseWindow subPanel;

		/// <summary>
		/// `ClickBag` runs this once and then clears it, so a second bag click does not repeat it.
		/// </summary>
		public Action PendingAction;

		public TalismanPanel()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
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
			this.subPanel = GameGlobals.GetInstance().GetGuiManager().OpenTabFindTalisman();
		}

		/// <summary>
		/// The pending action runs before the current tab closes. This tab also removes the
		/// talisman effect that `OnDisplay` started.
		/// </summary>
		private void ClickBag(RadioButton btn)
		{
			if (this.PendingAction != null)
			{
				this.PendingAction();
				this.PendingAction = null;
			}

			this.CloseSubPanel();
			GameGlobals.GetInstance().GetLocalPlayerState().Campaign.DestroyEffect(EffectController.EffectType.Talisman);
			this.subPanel = GameGlobals.GetInstance().GetGuiManager().OpenTabTalismanBag();
		}

		private void ClickBuy(RadioButton btn)
		{
			this.CloseSubPanel();
			this.subPanel = GameGlobals.GetInstance().GetGuiManager().OpenTabTalismanBuy();
		}

		public override void OnDisplay()
		{
			base.OnDisplay();
			GameGlobals.GetInstance().GetLocalPlayerState().Campaign.ShowTalismanEffect(EffectController.EffectType.Talisman);
			this.subPanel = GameGlobals.GetInstance().GetGuiManager().OpenTabFindTalisman();
		}

		/// <summary>
		/// Setting `subPanel` to null after release stops `OnDestroy` and later clicks from
		/// releasing the same tab twice.
		/// </summary>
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
