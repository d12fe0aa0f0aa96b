/*
 * Window for the bag. It creates a BagViewModel as its DataContext, forwards tab clicks to
 * SelectTab, and acts on the view model's SelectedEntry when either detail button is pressed. The
 * public Action fields are one-shot callbacks: each is invoked on its click, then cleared so it
 * runs once. Some actions that open another window also call Release to close this one. OnDestroy
 * releases the view model's event subscription.
 */
using System;

namespace Bag.Views
{
	[global::App.Attributes.NameAttribute("UIBag")]
	public class BagWindow : global::Ui.BaseWindow
	{
		public enum TabType
		{
			All,
			Equip,
			Scroll,
			Material,
			Cost
		}

		/// <summary>
		/// Enchants at or above this quality ask for confirmation before disassembly in Btn2Click.
		/// </summary>
		private int disassembleQualityLimit;

		public Action CostTabAction;

		public Action SkillTabAction;

		public Action EquipTabAction;

		public Action CloseAction;

		public Action ScrollTabAction;

		public BagWindow()
			: base()
		{
			this.disassembleQualityLimit = 4;
			// The view model builds its initial state in its own constructor, so the window has
			// data as soon as it exists.
			this.DataContext = new global::Bag.ViewModels.BagViewModel();
		}

		/// <summary>
		/// Runs CloseAction once, then releases the window.
		/// </summary>
		private void Close(global::Controls.StateButton btn)
		{
			if (this.CloseAction != null)
			{
				this.CloseAction();
				this.CloseAction = null;
			}

			this.Release();
		}

		protected override void OnDestroy()
		{
			// The cast below relies on DataContext still being the BagViewModel set in the
			// constructor.
			base.OnDestroy();
			(this.DataContext as global::Bag.ViewModels.BagViewModel).ReleaseSubscriptions();
		}

		/// <summary>
		/// Performs the first button's action for the selected item, chosen by kind to match
		/// BagViewModel.GetTypeButtonText. Kinds without a case do nothing.
		/// </summary>
		private void Btn1Click(global::Controls.StateButton btn)
		{
			if (this.SkillTabAction != null)
			{
				this.SkillTabAction();
				this.SkillTabAction = null;
			}

			global::ItemSlots.ItemSlot2 i;
			i = (this.DataContext as global::Bag.ViewModels.BagViewModel).SelectedEntry;
			switch (i.ItemData().GetKind())
			{
				case global::GameDefinitions.GameConstants2.ItemType.IT_Equipment:
					// The slot index goes out with the event before the armor window opens, and
					// then the bag closes.
					global::App.GameGlobals.GetInstance().GetUiManager().PushEvent("bagToArmor:wearEquip", i.slot);
					global::App.GameGlobals.GetInstance().GetGuiManager().OpenArmor();
					this.Release();
					break;
				case global::GameDefinitions.GameConstants2.ItemType.IT_Enchant:
					// The static flag is set before OpenArmor, and the bag stays open in this
					// case.
					global::Equipment.EquipEnchantPanel.OpenEnchantTabOnLoad = true;
					global::App.GameGlobals.GetInstance().GetGuiManager().OpenArmor();
					break;
				case global::GameDefinitions.GameConstants2.ItemType.IT_Treasure:
				case global::GameDefinitions.GameConstants2.ItemType.IT_MOUNTS:
				case global::GameDefinitions.GameConstants2.ItemType.IT_PARTNER:
				case global::GameDefinitions.GameConstants2.ItemType.IT_Talisman:
					// Sends the item id with the whole stack count, not a single unit.
					global::Game.Client.RequestSender.GetInstance().SendPairRequestO(i.itemId, i.count);
					break;
				case global::GameDefinitions.GameConstants2.ItemType.IT_Consum:
					global::Logging.DebugLog.LogError("click IT_Consum");
					break;
				case global::GameDefinitions.GameConstants2.ItemType.IT_Merge:
					// DefaultSlot is set to the item id and the event is pushed before the
					// compound window opens.
					global::Compound.CompoundViewModel.DefaultSlot = i.itemId;
					global::App.GameGlobals.GetInstance().GetUiManager().PushEvent("Compound:FirstWin", "BeiBao");
					global::App.GameGlobals.GetInstance().GetGuiManager().OpenGoodsCompound();
					this.Release();
					break;
				case global::GameDefinitions.GameConstants2.ItemType.IT_SkillBook:
					// 技能书只能在技能界面下学习
					global::SkillTabs.SkillTabModel a;
					a = new global::SkillTabs.SkillTabModel()
					{
						TabKind = global::SkillPanels.SkillPanel2.TabType.UnActivity
					};
					// The model, which picks the skill window's tab, is pushed before OpenSkill.
					global::App.GameGlobals.GetInstance().GetUiManager().PushEvent("init:UISkill", a);
					global::App.GameGlobals.GetInstance().GetGuiManager().OpenSkill();
					this.Release();
					break;
			}

			return;
		}

		/// <summary>
		/// Performs the second button's action. The branches test the same conditions as
		/// BagViewModel.GetItemActionText, in the same order.
		/// </summary>
		private void Btn2Click(global::Controls.StateButton btn)
		{
			global::ItemSlots.ItemSlot2 i;
			i = (this.DataContext as global::Bag.ViewModels.BagViewModel).SelectedEntry;
			global::App.Localization.TextLocalizer text;
			text = global::App.GameGlobals.GetInstance().GetCurrentUserData();
			int quality;
			// Quality is read from the item table by itemId and is used only in the enchant
			// branch.
			quality = global::App.GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(i.itemId).record.GetStat12();
			if (i.ItemData().GetKind() == global::GameDefinitions.GameConstants2.ItemType.IT_Enchant)
			{
				// With the limit at 4, quality 4 or above asks first and quality 3 disassembles at
				// once. Both paths send the player id and the slot.
				if (quality >= this.disassembleQualityLimit)
				{
					string confirmBoxStr;
					confirmBoxStr = text.LocalizeFormat("zhuangbei-fumofenjiequeren", new object[]
					{
						"itemname",
						global::App.Text2.ColorPalette.GetLevelColor(i.ItemData().GetStat12()) + i.ItemData().name
					});
					global::App.GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(confirmBoxStr, global::Game.MessageBox.MessageBox2.ButtonType.OKCancel, delegate
					{
						global::Game.Client.RequestSender.GetInstance().SendPairRequestK(global::App.GameGlobals.GetInstance().GetNetManager().GetPlayerId(), i.slot);
					}, null, null);
				}
				else
				{
					global::Game.Client.RequestSender.GetInstance().SendPairRequestK(global::App.GameGlobals.GetInstance().GetNetManager().GetPlayerId(), i.slot);
				}
			}
			else if (i.ItemData().GetKind() == global::GameDefinitions.GameConstants2.ItemType.IT_PARTNER)
			{
				int partnerId;
				partnerId = i.ItemData().partnerId;
				int footmanOnTeam;
				// FindIndex gives -1 when the partner is not in the list being searched; the same
				// test runs on working, idle and training partners.
				footmanOnTeam = global::App.GameGlobals.GetInstance().GetLocalPlayerState().GetWorkingPartners().FindIndex((global::App.Player.Profile.PlayerProfile2 data) => data.partnerId == partnerId);
				int footmanInFootmanPool;
				footmanInFootmanPool = global::App.GameGlobals.GetInstance().GetLocalPlayerState().GetIdlePartners().FindIndex((global::App.Player.Profile.PlayerProfile2 data) => data.partnerId == partnerId);
				int footmanOnStable;
				footmanOnStable = global::App.GameGlobals.GetInstance().GetLocalPlayerState().GetTrainingPartners().FindIndex((global::App.Player.Profile.PlayerProfile2 data) => data.partnerId == partnerId);
				// The confirmation appears only when the partner is in none of the three lists;
				// otherwise the request is sent without asking.
				if (footmanOnTeam == -1 && footmanInFootmanPool == -1 && footmanOnStable == -1)
				{
					string confirmBoxStr;
					confirmBoxStr = text.LocalizeFormat("huobanfenjietishi", new object[]
					{
						"itemname",
						global::App.Text2.ColorPalette.GetLevelColor(i.ItemData().GetStat12()) + i.ItemData().name,
						"num",
						i.count
					});
					global::App.GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(confirmBoxStr, global::Game.MessageBox.MessageBox2.ButtonType.OKCancel, delegate
					{
						global::Game.Client.RequestSender.GetInstance().SendPairRequestU(i.itemId, i.count);
					}, null, null);
				}
				else
				{
					global::Game.Client.RequestSender.GetInstance().SendPairRequestU(i.itemId, i.count);
				}
			}
			else if (i.ItemData().GetKind() == global::GameDefinitions.GameConstants2.ItemType.IT_MOUNTS)
			{
				global::App.Mails.MailEntry mount;
				mount = global::App.GameGlobals.GetInstance().GetLocalPlayerState().Mounts.MountList.Find((global::App.Mails.MailEntry data) => data.MailId == i.ItemData().mountsId);
				// Mounts prompt while the matching mount entry is unread, or when Find returns null
				// because nothing matches.
				if (mount == null || !mount.IsRead)
				{
					string confirmBoxStr;
					// Price is the stack count times GetStat8: 5 items at 20 give 100.
					confirmBoxStr = text.LocalizeFormat("confirm-sell", new object[]
					{
						"price",
						i.count * i.ItemData().GetStat8(),
						"item",
						global::App.Text2.ColorPalette.GetLevelColor(i.ItemData().GetStat12()) + i.ItemData().name,
						"num",
						i.count
					});
					int indexOrId;
					// Equipment is sold by slot, other items by item id.
					indexOrId = i.itemId;
					if (i.ItemData().GetKind() == global::GameDefinitions.GameConstants2.ItemType.IT_Equipment)
						indexOrId = i.slot;
					string msg;
					msg = confirmBoxStr;
					// The delegate runs only on OK and uses the captured i and indexOrId.
					global::App.GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(msg, global::Game.MessageBox.MessageBox2.ButtonType.OKCancel, delegate
						{
							global::Game.Client.RequestSender.GetInstance().SendStateIdPairRequest(indexOrId, i.count);
						}, null, null
					);
				}
				else
				{
					global::Game.Client.RequestSender.GetInstance().SendStateIdPairRequest(i.itemId, i.count);
				}
			}
			else if (i.ItemData().GetStat6() == 1)
			{
				// Any other item with GetStat6 equal to 1 is sold after confirmation. Items that
				// match no branch do nothing.
				string confirmBoxStr;
				confirmBoxStr = text.LocalizeFormat("confirm-sell", new object[]
				{
					"price",
					i.count * i.ItemData().GetStat8(),
					"item",
					global::App.Text2.ColorPalette.GetLevelColor(i.ItemData().GetStat12()) + i.ItemData().name,
					"num",
					i.count
				});
				int indexOrId;
				indexOrId = i.itemId;
				if (i.ItemData().GetKind() == global::GameDefinitions.GameConstants2.ItemType.IT_Equipment)
					indexOrId = i.slot;
				string msg;
				msg = confirmBoxStr;
				global::App.GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(msg, global::Game.MessageBox.MessageBox2.ButtonType.OKCancel, delegate
					{
						global::Game.Client.RequestSender.GetInstance().SendStateIdPairRequest(indexOrId, i.count);
					}, null, null
				);
			}
		}

		private void ClickEquip(global::App.Widgets.Radio.RadioButton btn)
		{
			if (this.EquipTabAction != null)
			{
				this.EquipTabAction();
				this.EquipTabAction = null;
			}

			(this.DataContext as global::Bag.ViewModels.BagViewModel).SelectTab(global::Bag.Views.BagWindow.TabType.Equip);
		}

		private void ClickScroll(global::App.Widgets.Radio.RadioButton btn)
		{
			if (this.ScrollTabAction != null)
			{
				this.ScrollTabAction();
				this.ScrollTabAction = null;
			}

			(this.DataContext as global::Bag.ViewModels.BagViewModel).SelectTab(global::Bag.Views.BagWindow.TabType.Scroll);
		}

		/// <summary>
		/// The material tab has no one-shot callback.
		/// </summary>
		private void ClickMaterial(global::App.Widgets.Radio.RadioButton btn)
		{
			(this.DataContext as global::Bag.ViewModels.BagViewModel).SelectTab(global::Bag.Views.BagWindow.TabType.Material);
		}

		private void ClickCost(global::App.Widgets.Radio.RadioButton btn)
		{
			if (this.CostTabAction != null)
			{
				this.CostTabAction();
				this.CostTabAction = null;
			}

			(this.DataContext as global::Bag.ViewModels.BagViewModel).SelectTab(global::Bag.Views.BagWindow.TabType.Cost);
		}

		public override void OnDisplay()
		{
			base.OnDisplay();
		}

		/// <summary>
		/// Uses EquipTabAction, the same callback as ClickEquip, so whichever of the two tabs is
		/// clicked first consumes it.
		/// </summary>
		private void ClickAll(global::App.Widgets.Radio.RadioButton btn)
		{
			if (this.EquipTabAction != null)
			{
				this.EquipTabAction();
				this.EquipTabAction = null;
			}

			(this.DataContext as global::Bag.ViewModels.BagViewModel).SelectTab(global::Bag.Views.BagWindow.TabType.All);
		}
	}
}
