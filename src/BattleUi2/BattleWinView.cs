/*
 * Backs the battle-victory window. Outside the tutorial scene, the constructor records the
 * dungeon's stage-complete flag and its layer count. Close and Over both leave the dungeon and
 * then release the window, and ShowTip shows a tooltip for a reward button. LeaveDungeon sends a
 * state-only request in the tutorial scene or when that flag was set. Otherwise it starts loading
 * a page named in the current scene's data row, picked by the stored layer count.
 */
using System;

namespace BattleUi2
{
	[App.Attributes.Name("UIBattleWin")]
	internal class BattleWinView : Ui.BaseWindow
	{
		private bool isFirstPassDungeon;
		private int m_pos;

		public BattleWinView()
		{
			// In the tutorial scene both fields stay false and 0, and LeaveDungeon's tutorial
			// check then returns before the switch reads m_pos.
			if (!App.GameGlobals.GetInstance().GetGameFlow().IsInTutorialScene())
			{
				this.isFirstPassDungeon = App.GameGlobals.GetInstance().Dungeon.IsStageComplete();
				this.m_pos = App.GameGlobals.GetInstance().Dungeon.DungeonInfo().Layers;
			}
		}

		public void Close(global::Controls.StateButton btn)
		{
			this.LeaveDungeon();
			base.Release();
		}

		public void Over(global::Controls.StateButton btn)
		{
			this.LeaveDungeon();
			base.Release();
		}

		public void ShowTip(global::Controls.StateButton btn)
		{
			global::DungeonRewardPages.DungeonRewardPages.RewardItem cxr = btn.DataContext as global::DungeonRewardPages.DungeonRewardPages.RewardItem;
			if (cxr.SourceItem != null)
			{
				Game.Items3.ItemRecord urv = App.GameGlobals.GetInstance().GetDataManager().Item().GetItem(cxr.SourceItem.itemId).Value;
				// An item tip joins the level-colored name, a blank line and the description in
				// the default color; a reward without a source item falls back to its plain
				// description.
				string text = App.Text2.ColorPalette.GetLevelColor(urv.GetStat12()) + urv.name + "\n\n" + App.Text2.ColorPalette.DefaultColor + urv.des;
				UnityEngine.Vector3 vector = Client.Utilities.GameHelpers.GetUiScaledPosition(btn.GameObject);
				App.GameGlobals.GetInstance().GetGuiManager().ShowTooltip("StringTip", new App.Text.TextView(text), new UnityEngine.Vector3(vector.x + 35f, -vector.y + 35f, 0f));
			}
			else if (!string.IsNullOrEmpty(cxr.Description))
			{
				UnityEngine.Vector3 vector2 = Client.Utilities.GameHelpers.GetUiScaledPosition(btn.GameObject);
				App.GameGlobals.GetInstance().GetGuiManager().ShowTooltip("StringTip", new App.Text.TextView(cxr.Description), new UnityEngine.Vector3(vector2.x + 35f, -vector2.y + 35f, 0f));
			}
		}

		public void LeaveDungeon()
		{
			if (App.GameGlobals.GetInstance().GetGameFlow().IsInTutorialScene() || this.isFirstPassDungeon)
			{
				Game.Client.RequestSender.GetInstance().SendStateOnlyRequestD();
				return;
			}
			int pos = this.m_pos;
			string jumpPage = "";
			// Only layer counts 1 and 2 map to a page: 1 uses the scene's flavor text, 2 its extra
			// text, and any other value throws.
			switch (pos)
			{
			case 1:
				jumpPage = App.GameGlobals.GetInstance().GetDataManager().InstanceScene().GetItem(App.GameGlobals.GetInstance().GetGameFlow().GetCurrentSceneId()).Value.GetFlavorText();
				break;
			case 2:
				jumpPage = App.GameGlobals.GetInstance().GetDataManager().InstanceScene().GetItem(App.GameGlobals.GetInstance().GetGameFlow().GetCurrentSceneId()).Value.GetExtraText();
				break;
			default:
				throw new InvalidOperationException();
			}
			App.GameGlobals.GetInstance().Dungeon.StartSceneLoad(jumpPage);
		}
	}
}
