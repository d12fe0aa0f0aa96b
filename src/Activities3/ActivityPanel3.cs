/*
 * Shows the activity window and enters an activity when one of its buttons is pressed.
 * EnterActivity clears the activity's unlock flag, may block entry or run a one-shot callback
 * depending on the function id, executes the activity through the player state, then releases the
 * window unless the id is 6016 or 6017. OnDisplay refreshes the bound list model each time the
 * window is shown.
 */
using App;
using App.Attributes;
using System;
using Ui;

namespace Activities3
{
	[Name("UIActivity")]
	internal class ActivityPanel3 : BaseWindow
	{
		/// <summary>
		/// These four callbacks fire at most once each: when the matching id is entered, the
		/// callback is invoked and then set to null.
		/// </summary>
		public Action OnActivity6006;
		public Action OnActivity6007;
		public Action OnCloseCallback;
		public Action OnActivity6018;
		private void Close(global::Controls.StateButton btn)
		{
			if (this.OnCloseCallback != null)
			{
				this.OnCloseCallback();
				this.OnCloseCallback = null;
			}
			this.Release();
		}
		private void EnterActivity(global::Controls.StateButton btn)
		{
			ActivityBanner.ActivityEntry entry = btn.DataContext as ActivityBanner.ActivityEntry;
			int id = entry.Activity.FunctionId;
			GameGlobals.GetInstance().GetLocalPlayerState().RemoveUnlockFlag((int)entry.Activity.GetUnlockType());
			switch (id)
			{
			case 2001:
			case 2002:
			case 3001:
				// For 2001, 2002 and 3001 entry is blocked while the world boss check is true; it
				// returns early, so ExecuteActivity is not called and the window stays open.
				if (GameGlobals.GetInstance().WorldBoss.GetIsDead())
				{
					GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(GameGlobals.GetInstance().GetCurrentUserData().Localize("BOSS-siwang"), Game.MessageBox.MessageBox2.ButtonType.OK, null, null, null);
					return;
				}
				break;
			case 6006:
				if (this.OnActivity6006 != null)
				{
					this.OnActivity6006();
					this.OnActivity6006 = null;
				}
				break;
			case 6007:
				if (this.OnActivity6007 != null)
				{
					this.OnActivity6007();
					this.OnActivity6007 = null;
				}
				break;
			case 6018:
				if (this.OnActivity6018 != null)
				{
					this.OnActivity6018();
					this.OnActivity6018 = null;
				}
				break;
			}
			GameGlobals.GetInstance().GetLocalPlayerState().Activities.ExecuteActivity(id);
			// After executing, ids 6016 and 6017 leave the window open, and every other id that
			// reaches this point closes it.
			if (id != 6016 && id != 6017)
			{
				this.Release();
			}
		}
		public override void OnDisplay()
		{
			base.OnDisplay();
			(base.DataContext as ActivityList.ActivityListModel).Refresh();
		}
	}
}
