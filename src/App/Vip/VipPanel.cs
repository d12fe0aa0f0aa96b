/*
 * View model for a VIP window with four tabs: recharge, VIP privileges, VIP gift bags and daily
 * welfare. The constructor subscribes to event-bus topics and then runs Init. Init sets the tab
 * labels and the currency line, opens the recharge tab, and fills the recharge list, the privilege
 * pages and the level/exp bar from the local player's state and the data tables. The gift-bag and
 * daily-welfare lists are rebuilt only when their tab is activated or an activity-info event
 * arrives, and each rebuild also updates that tab's badge. Dispose detaches the subscriptions.
 */
using App.Events;
using App;
using App.Bindings2;
using App.Collections;
using App.Conditions;
using App.Config.Profiles;
using App.Items7;
using App.Localization;
using App.Text2;
using App.VipOnlineReward;
using App.VipPrivilege;
using App.VipRecharge;
using App.VipReward;
using global::App.Bindings.Sources;
using ArmyEvents;
using global::Dependency;
using ItemWrappers;
using Messages;
using Profiles;
using System;
using System.Collections.Generic;
using TabIconViews;
using Ui.VipPay;
using x;
using x.Game;

namespace App.Vip
{
	internal class VipPanel : ViewModelBase, IDisposable
	{
		/// <summary>
		/// Written to both CurExp and MaxExp once the player is at the top level, so current and
		/// maximum are equal.
		/// </summary>
		private const float FullExpValue = 447f;

		private const int MaxTabs = 8;

		public static void Dummy()
		{
		}

		/// <summary>
		/// The bound lists and mLanguage must exist before Init runs, because Init writes into the
		/// lists and translates tab labels through mLanguage.
		/// </summary>
		public VipPanel()
		{
			this.vipChongzhiItems = new ObservableList<RechargeItem>();
			this.mLanguage = GameGlobals.GetInstance().GetCurrentUserData();
			this.vipPrivilegeItems = new ObservableList<TabIconView>();
			this.turnPagesSource = new ObservableList<PrivilegePage>();
			this.vipRewardItems = new ObservableList<VipRewardCell>();
			this.vipOnlineRewardItems = new ObservableList<VipOnlineRewardCell>();
			this.ruleList = new List<Layout2>();
			// Each handler is attached right after its subscription is created. Dispose later
			// unsubscribes all five, including vipLevelSubscription, which gets no handler here.
			this.firstChargeSubscription = EventBus.Subscribe(MessageKeys.VipFirstCharge);
			this.firstChargeSubscription.Handler = new Action<ArmyEvent>(this._OnValueService);
			this.activityInfoSubscription = EventBus.Subscribe("activity:info");
			this.activityInfoSubscription.Handler = new Action<ArmyEvent>(this.OnActivityInfo);
			this.vipExpSubscription = EventBus.Subscribe(MessageKeys.VipExpChange);
			this.vipExpSubscription.Handler = new Action<ArmyEvent>(this.OnChargeEvent);
			this.vipLevelSubscription = EventBus.Subscribe(MessageKeys.VipLevelChange);
			this.resourceSubscription = EventBus.Subscribe(MessageKeys.ResourceChange);
			this.resourceSubscription.Handler = new Action<ArmyEvent>(this._OnValueChanged);
			// Init runs last so that every list, the localizer and the subscriptions are already
			// set up.
			this.Init();
		}

		/// <summary>
		/// Rebuilds the recharge list from the player's charge rules. A rule is flagged when its
		/// deposit amount (GetHeight) appears in NewItemIds; a null NewItemIds leaves every
		/// rule unflagged.
		/// </summary>
		private void LoadVIPLeverInfo()
		{
			// Cleared in place rather than replaced, because Init binds VIPChongzhiItems to this
			// same instance before the first fill. Refills after a first-charge event reach the
			// view through that binding.
			this.vipChongzhiItems.Clear();
			this.ruleList = GameGlobals.GetInstance().GetLocalPlayerState().VIPInfo.ChargeRules;
			List<int> listParams = GameGlobals.GetInstance().GetLocalPlayerState().NewItemIds;
			bool canPurchese = false;
			for (int i = 0; i < this.ruleList.Count; i++)
			{
				canPurchese = false;
				if (listParams != null)
				{
					int deposit = this.ruleList[i].GetHeight();
					// Example: if NewItemIds is [30, 98] and a rule's GetHeight() is 98, FindIndex
					// returns 1, so the rule is flagged. A rule whose height is 6 gets -1 and is
					// not flagged.
					int num = listParams.FindIndex((int data) => data == deposit);
					canPurchese = (num != -1);
				}
				this.vipChongzhiItems.Add(new RechargeItem(this.ruleList[i], canPurchese));
			}
		}

		private void Init()
		{
			// Each label is the white colour prefix followed by the translated text. The keys are
			// used exactly as written.
			base.SetValue(VipPanel.VIPTab, ColorPalette.WhiteColor + this.mLanguage.Translate("vip-vip", false));
			base.SetValue(VipPanel.PayTab, ColorPalette.WhiteColor + this.mLanguage.Translate("vip-chongzhi", false));
			base.SetValue(VipPanel.VIPGiftBagTab, ColorPalette.WhiteColor + this.mLanguage.Translate("vip-viplibao", false));
			base.SetValue(VipPanel.EverydayWelfareTab, ColorPalette.WhiteColor + this.mLanguage.Translate("vip-meirifuli", false));
			base.SetValue(VipPanel.CurYuanBao, ColorPalette.DefaultColor + this.mLanguage.Translate("rmb", false) + ": " + ColorPalette.YellowColor + GameGlobals.GetInstance().GetLocalPlayerController().moveSystem.Wallets[WalletType.RMB].ToString());
			// The window opens on the recharge tab. The checked flags and the visible panel are
			// set separately, so these two calls must agree.
			this.SetTabChecked(false, true, false, false);
			this.SetActiveTab(VipPayPanel.VIPPayType.Pay);
			// The list is bound while still empty. LoadVIPLeverInfo fills this same instance on
			// the next line.
			base.SetValue(VipPanel.VIPChongzhiItems, this.vipChongzhiItems);
			this.LoadVIPLeverInfo();
			// LoadVIPPrivilegeInfo ends by setting CurrentPage, which runs OnPropertyChanged. That
			// handler sets the page title and index and updates every tab icon.
			this.LoadVIPPrivilegeInfo();
			this.UpdateVIPLevelInfo();
			// todayVipState changes only when activity 6012 is present. Otherwise it keeps its
			// earlier value, which is 0 on first use.
			if (GameGlobals.GetInstance().GetLocalPlayerState().Activities.Activities.ContainsKey(6012))
			{
				this.todayVipState = GameGlobals.GetInstance().GetLocalPlayerState().Activities.Activities[6012].Number;
			}
			// The gift-bag badge shows VIP level minus todayVipState. Example: at level 5 with
			// todayVipState 3, the badge reads 2. At 0 the badge is hidden.
			int num = GameGlobals.GetInstance().GetLocalPlayerState().VIPInfo.Lv - this.todayVipState;
			if (num == 0)
			{
				base.SetValue(VipPanel.ShowVIPGiftBagQuan, GuiCore.Visibility.Hidden);
			}
			else
			{
				base.SetValue(VipPanel.ShowVIPGiftBagQuan, GuiCore.Visibility.Visible);
				base.SetValue(VipPanel.VIPGiftBagQuanText, ColorPalette.DefaultColor + num.ToString());
			}
			int num2 = 0;
			if (GameGlobals.GetInstance().GetLocalPlayerState().Activities.Activities.ContainsKey(6013))
			{
				num2 = GameGlobals.GetInstance().GetLocalPlayerState().Activities.Activities[6013].Number;
			}
			// The daily-welfare badge shows "1" only when activity 6013's number is 0 and the
			// player has a nonzero VIP level. Otherwise it is hidden. RefreshEverydayWelfare later
			// recomputes this from its own cases.
			if (num2 == 0 && GameGlobals.GetInstance().GetLocalPlayerState().VIPInfo.Lv != 0)
			{
				base.SetValue(VipPanel.ShowEverydayWelfareQuan, GuiCore.Visibility.Visible);
				base.SetValue(VipPanel.EverydayWelfareQuanText, "1");
			}
			else
			{
				base.SetValue(VipPanel.ShowEverydayWelfareQuan, GuiCore.Visibility.Hidden);
			}
		}

		private void UpdateVIPLevelInfo()
		{
			TextLocalizer language = GameGlobals.GetInstance().GetDataManager().GetLocalizer();
			this.CurrentExp = GameGlobals.GetInstance().GetLocalPlayerState().VIPInfo.Exp;
			// GetItemByExp maps the total exp to a table row. That row's GetStat01() is used as
			// the current VIP level in the rest of this method.
			ItemRef<ProfileStats> vipexpItem = GameGlobals.GetInstance().GetDataManager().GetVipExpTable().GetItemByExp(this.CurrentExp);
			base.SetValue(VipPanel.VIPLevel, ColorPalette.OrangeColor + vipexpItem.Value.GetStat01().ToString());
			// When the level equals the table's row count, the player is at the top level. The bar
			// is pinned full, the text reads "Max", and no next-level target is shown.
			if (GameGlobals.GetInstance().GetDataManager().GetVipExpTable().GetCount() == vipexpItem.Value.GetStat01())
			{
				base.SetValue(VipPanel.CurExp, FullExpValue);
				base.SetValue(VipPanel.MaxExp, FullExpValue);
				base.SetValue(VipPanel.MyCurExpPresent, ColorPalette.DefaultColor + "Max");
				string value = language.Localize("vip-zuigaodengji");
				base.SetValue(VipPanel.NextVIPNeed, value);
			}
			else
			{
				base.SetValue(VipPanel.CurExp, (float)this.CurrentExp);
				// The next level's threshold is the CurrencyAmount of row level + 1. Example: with
				// exp 350, level 2 and a level-3 amount of 500, the bar shows "350/500" and the
				// hint needs 150 more for Lv 3.
				float exp = GameGlobals.GetInstance().GetDataManager().GetVipExpTable().GetItem(vipexpItem.Value.GetStat01() + 1).Value.CurrencyAmount;
				base.SetValue(VipPanel.MaxExp, exp);
				base.SetValue(VipPanel.MyCurExpPresent, ColorPalette.DefaultColor + this.CurrentExp.ToString() + "/" + exp.ToString());
				// The named placeholders Num and Lv receive the remaining exp and the next level.
				string value2 = language.LocalizeFormat("vip-shengjishuoming", new object[]
				{
					"Num",
					exp - this.CurrentExp,
					"Lv",
					vipexpItem.Value.GetStat01() + 1
				});
				base.SetValue(VipPanel.NextVIPNeed, value2);
			}
		}

		/// <summary>
		/// Only sets the four check flags. Which panel is visible is decided by SetActiveTab.
		/// </summary>
		public void SetTabChecked(bool isShowVIP, bool isShowPay, bool isShowVIPGiftBag, bool isShowEverydayWelfare)
		{
			base.SetValue(VipPanel.VIPChecked, isShowVIP);
			base.SetValue(VipPanel.PayChecked, isShowPay);
			base.SetValue(VipPanel.VIPGiftBagChecked, isShowVIPGiftBag);
			base.SetValue(VipPanel.EverydayWelfareChecked, isShowEverydayWelfare);
		}

		/// <summary>
		/// Shows exactly one of the four panels and collapses the other three. Only the gift-bag
		/// and daily-welfare tabs rebuild their lists on activation. The VIP and recharge panels
		/// show data loaded in Init or by the event handlers. A value outside the four cases
		/// changes nothing.
		/// </summary>
		public void SetActiveTab(VipPayPanel.VIPPayType vipPayType)
		{
			VipPayPanel.VIPPayType vipPayType2 = vipPayType;
			switch (vipPayType2)
			{
			case VipPayPanel.VIPPayType.VIP:
				base.SetValue(VipPanel.ShowVIP, GuiCore.Visibility.Visible);
				base.SetValue(VipPanel.ShowPay, GuiCore.Visibility.Collapsed);
				base.SetValue(VipPanel.ShowVIPGiftBag, GuiCore.Visibility.Collapsed);
				base.SetValue(VipPanel.ShowEverydayWelfare, GuiCore.Visibility.Collapsed);
				break;
			case VipPayPanel.VIPPayType.Pay:
				base.SetValue(VipPanel.ShowVIP, GuiCore.Visibility.Collapsed);
				base.SetValue(VipPanel.ShowPay, GuiCore.Visibility.Visible);
				base.SetValue(VipPanel.ShowVIPGiftBag, GuiCore.Visibility.Collapsed);
				base.SetValue(VipPanel.ShowEverydayWelfare, GuiCore.Visibility.Collapsed);
				break;
			case VipPayPanel.VIPPayType.VIPGiftBag:
				base.SetValue(VipPanel.ShowVIP, GuiCore.Visibility.Collapsed);
				base.SetValue(VipPanel.ShowPay, GuiCore.Visibility.Collapsed);
				base.SetValue(VipPanel.ShowVIPGiftBag, GuiCore.Visibility.Visible);
				base.SetValue(VipPanel.ShowEverydayWelfare, GuiCore.Visibility.Collapsed);
				this.RefreshVIPGift();
				break;
			case VipPayPanel.VIPPayType.EverydayWelfare:
				base.SetValue(VipPanel.ShowVIP, GuiCore.Visibility.Collapsed);
				base.SetValue(VipPanel.ShowPay, GuiCore.Visibility.Collapsed);
				base.SetValue(VipPanel.ShowVIPGiftBag, GuiCore.Visibility.Collapsed);
				base.SetValue(VipPanel.ShowEverydayWelfare, GuiCore.Visibility.Visible);
				this.RefreshEverydayWelfare();
				break;
			}
		}

		private void LoadVIPPrivilegeInfo()
		{
			// The page count is the length of the rights table's sort array, one page per entry.
			int pages = 1;
			List<int> sortArray = GameGlobals.GetInstance().GetDataManager().GetVipRightsTable().GetSortArray();
			pages = sortArray.Count;
			this.vipPrivilegeItems.Clear();
			this.turnPagesSource.Clear();
			for (int i = 1; i <= pages; i++)
			{
				// The page number is the 1-based loop index. The rights group comes from the
				// matching sort-array value, so page i shows the group for sortArray[i - 1].
				PrivilegePage item = new PrivilegePage(i, GameGlobals.GetInstance().GetDataManager().GetVipRightsTable().GetGroupByLevel(sortArray[i - 1]));
				this.turnPagesSource.Add(item);
				// Each page gets a tab icon with the same number. Icons are added before
				// CurrentPage is set, so OnPropertyChanged updates all of them.
				TabIconView item2 = new TabIconView(i);
				this.vipPrivilegeItems.Add(item2);
			}
			base.SetValue(VipPanel.Pages1, pages);
			base.SetValue(VipPanel.TurnPagesSource, this.turnPagesSource);
			if (this.turnPagesSource != null)
			{
				// Opens the page at VIP level minus one, clamped to 0. Level 0 and level 1 both
				// open the first page, and level 4 opens index 3. The level must not exceed the
				// page count.
				base.SetValue(VipPanel.CurrentPage, this.turnPagesSource[Math.Max(GameGlobals.GetInstance().GetLocalPlayerState().VIPInfo.Lv - 1, 0)]);
			}
		}

		private void RefreshVIPGift()
		{
			// The list is rebuilt in full each time from todayVipState, the player level and the
			// daily reward table.
			this.vipRewardItems.Clear();
			if (GameGlobals.GetInstance().GetLocalPlayerState().Activities.Activities.ContainsKey(6012))
			{
				this.todayVipState = GameGlobals.GetInstance().GetLocalPlayerState().Activities.Activities[6012].Number;
			}
			int num = GameGlobals.GetInstance().GetLocalPlayerState().VIPInfo.Lv - this.todayVipState;
			if (num == 0)
			{
				base.SetValue(VipPanel.ShowVIPGiftBagQuan, GuiCore.Visibility.Hidden);
			}
			else
			{
				base.SetValue(VipPanel.ShowVIPGiftBagQuan, GuiCore.Visibility.Visible);
				base.SetValue(VipPanel.VIPGiftBagQuanText, ColorPalette.DefaultColor + num.ToString());
			}
			List<ConditionRecord> vipDailyRewardItemArray = GameGlobals.GetInstance().GetDataManager().GetVipDailyRewardTable().GetItemArray();
			// Rows before todayVipState get the claimed look: the second visibility is shown, the
			// cell is unlit and the atlas is grey. This loop assumes todayVipState is no larger
			// than the table's row count.
			for (int i = 0; i < this.todayVipState; i++)
			{
				VipRewardCell item = new VipRewardCell(vipDailyRewardItemArray[i]);
				item.SetVisibilities(GuiCore.Visibility.Hidden, GuiCore.Visibility.Visible);
				item.SetIsLight(false);
				item.SetItemAtlas("Item_gray");
				this.vipRewardItems.Add(item);
			}
			VipRewardCell cell = null;
			int num2 = 0;
			// The row at todayVipState is the next one to claim. It is lit with its first
			// visibility shown only when the player's VIP level reaches the row's number.
			// Otherwise it is grey with both visibilities hidden.
			if (this.todayVipState < vipDailyRewardItemArray.Count)
			{
				cell = new VipRewardCell(vipDailyRewardItemArray[this.todayVipState]);
				num2 = vipDailyRewardItemArray[this.todayVipState].number;
				if (GameGlobals.GetInstance().GetLocalPlayerState().VIPInfo.Lv < num2)
				{
					cell.SetVisibilities(GuiCore.Visibility.Hidden, GuiCore.Visibility.Hidden);
					cell.SetIsLight(false);
					cell.SetItemAtlas("Item_gray");
				}
				else
				{
					cell.SetVisibilities(GuiCore.Visibility.Visible, GuiCore.Visibility.Hidden);
					cell.SetIsLight(true);
					cell.SetItemAtlas("Item");
				}
				this.vipRewardItems.Add(cell);
			}
			// Later rows are never lit. Only their atlas reflects whether the VIP level already
			// reaches the row's number.
			for (int j = this.todayVipState + 1; j < vipDailyRewardItemArray.Count; j++)
			{
				VipRewardCell item2 = new VipRewardCell(vipDailyRewardItemArray[j]);
				item2.SetVisibilities(GuiCore.Visibility.Hidden, GuiCore.Visibility.Hidden);
				item2.SetIsLight(false);
				if (GameGlobals.GetInstance().GetLocalPlayerState().VIPInfo.Lv < vipDailyRewardItemArray[j].number)
				{
					item2.SetItemAtlas("Item_gray");
				}
				else
				{
					item2.SetItemAtlas("Item");
				}
				this.vipRewardItems.Add(item2);
			}
			// The binding is set only when at least one cell exists, so an empty table leaves
			// VIPRewardItems unset.
			if (this.vipRewardItems.Count != 0)
			{
				base.SetValue(VipPanel.VIPRewardItems, this.vipRewardItems);
			}
		}

		private void RefreshEverydayWelfare()
		{
			this.vipOnlineRewardItems.Clear();
			// Shows at most two cells. The first is the row for the current VIP level and the
			// second previews the next row. num2 becomes the badge count: 1 when the current row
			// is still unclaimed, 0 otherwise.
			int lv = GameGlobals.GetInstance().GetLocalPlayerState().VIPInfo.Lv;
			int num = 0;
			int num2 = 0;
			if (GameGlobals.GetInstance().GetLocalPlayerState().Activities.Activities.ContainsKey(6013))
			{
				// An activity 6013 number of 1 means today's welfare is treated as claimed. If the
				// activity is absent, num stays 0, so the reward counts as unclaimed.
				num = GameGlobals.GetInstance().GetLocalPlayerState().Activities.Activities[6013].Number;
			}
			// At level 0, row 1 is shown as an unlit preview and never counts toward the badge.
			if (lv == 0)
			{
				num2 = 0;
				ItemRecord welfareItemByIndex = GameGlobals.GetInstance().GetDataManager().GetWelfareTable().GetItem(1).Value;
				VipOnlineRewardCell item = new VipOnlineRewardCell(welfareItemByIndex);
				item.SetAtlasItem("Item");
				item.SetIsLight(false);
				base.SetValue(VipPanel.ShowWordVIPTip, GuiCore.Visibility.Hidden);
				item.SetGaoLiangVisibility(GuiCore.Visibility.Hidden);
				item.SetYiLingQuVisibility(GuiCore.Visibility.Hidden);
				this.vipOnlineRewardItems.Add(item);
			}
			else if (lv == GameGlobals.GetInstance().GetDataManager().GetWelfareTable().GetMaxLvToUnlock())
			{
				ItemRecord welfareItemByIndex2 = GameGlobals.GetInstance().GetDataManager().GetWelfareTable().GetItem(GameGlobals.GetInstance().GetDataManager().GetWelfareTable().GetMaxLvToUnlock()).Value;
				VipOnlineRewardCell item2 = new VipOnlineRewardCell(welfareItemByIndex2);
				// Claimed state: grey atlas, highlight hidden, claimed mark shown and the VIP tip
				// visible. Unclaimed state: lit, highlighted, and counted in the badge.
				if (num == 1)
				{
					item2.SetAtlasItem("Item_gray");
					item2.SetIsLight(false);
					item2.SetGaoLiangVisibility(GuiCore.Visibility.Hidden);
					item2.SetYiLingQuVisibility(GuiCore.Visibility.Visible);
					base.SetValue(VipPanel.ShowWordVIPTip, GuiCore.Visibility.Visible);
					num2 = 0;
				}
				else
				{
					item2.SetAtlasItem("Item");
					item2.SetIsLight(true);
					item2.SetGaoLiangVisibility(GuiCore.Visibility.Visible);
					item2.SetYiLingQuVisibility(GuiCore.Visibility.Hidden);
					base.SetValue(VipPanel.ShowWordVIPTip, GuiCore.Visibility.Hidden);
					num2 = 1;
				}
				this.vipOnlineRewardItems.Add(item2);
			}
			else
			{
				ItemRecord welfareItemByIndex3 = GameGlobals.GetInstance().GetDataManager().GetWelfareTable().GetItem(lv).Value;
				VipOnlineRewardCell item3 = new VipOnlineRewardCell(welfareItemByIndex3);
				if (num == 1)
				{
					item3.SetAtlasItem("Item_gray");
					item3.SetIsLight(false);
					item3.SetGaoLiangVisibility(GuiCore.Visibility.Hidden);
					item3.SetYiLingQuVisibility(GuiCore.Visibility.Visible);
					base.SetValue(VipPanel.ShowWordVIPTip, GuiCore.Visibility.Visible);
					num2 = 0;
				}
				else
				{
					item3.SetAtlasItem("Item");
					item3.SetIsLight(true);
					item3.SetGaoLiangVisibility(GuiCore.Visibility.Visible);
					item3.SetYiLingQuVisibility(GuiCore.Visibility.Hidden);
					base.SetValue(VipPanel.ShowWordVIPTip, GuiCore.Visibility.Hidden);
					num2 = 1;
				}
				this.vipOnlineRewardItems.Add(item3);
				// Preview of the next level's reward. It is always unlit, with neither the
				// highlight nor the claimed mark shown.
				ItemRecord welfareItemByIndex4 = GameGlobals.GetInstance().GetDataManager().GetWelfareTable().GetItem(lv + 1).Value;
				VipOnlineRewardCell item4 = new VipOnlineRewardCell(welfareItemByIndex4);
				item4.SetAtlasItem("Item");
				item4.SetIsLight(false);
				item4.SetGaoLiangVisibility(GuiCore.Visibility.Hidden);
				item4.SetYiLingQuVisibility(GuiCore.Visibility.Hidden);
				this.vipOnlineRewardItems.Add(item4);
			}
			// This overwrites the badge Init set, using the case chosen above.
			if (num2 == 0)
			{
				base.SetValue(VipPanel.ShowEverydayWelfareQuan, GuiCore.Visibility.Hidden);
			}
			else
			{
				base.SetValue(VipPanel.ShowEverydayWelfareQuan, GuiCore.Visibility.Visible);
				base.SetValue(VipPanel.EverydayWelfareQuanText, num2.ToString());
			}
			if (this.vipOnlineRewardItems.Count != 0)
			{
				base.SetValue(VipPanel.VIPOnlineRewardItems, this.vipOnlineRewardItems);
			}
		}

		/// <summary>
		/// Reacts only to CurrentPage. The base handler runs first, then the old page's scroll is
		/// reset so it reopens at the top.
		/// </summary>
		protected override void OnPropertyChanged(BindableProperty prop, object oldValue, object newValue)
		{
			base.OnPropertyChanged(prop, oldValue, newValue);
			if (prop == VipPanel.CurrentPage)
			{
				PrivilegePage oldPage = oldValue as PrivilegePage;
				if (oldPage != null)
				{
					oldPage.ResetScroll();
				}
				if (newValue != null)
				{
					PrivilegePage newPage = newValue as PrivilegePage;
					int pages = newPage.Level;
					base.SetValue(VipPanel.PrivilegeLevelTitle, ColorPalette.YellowColor + GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormatWith(false, "vip-tequantitle", new object[]
					{
						"Lv",
						pages
					}));
					this.CurrentPageLevel = pages;
					// Page is 0-based while page levels start at 1. Example: page level 3 sets
					// Page to 2.
					base.SetValue(VipPanel.Page, this.CurrentPageLevel - 1);
					// Every tab icon is told the selected page level so it can update itself.
					foreach (TabIconView tabIcon in this.vipPrivilegeItems)
					{
						tabIcon.UpdateIcon(pages);
					}
				}
			}
		}

		/// <summary>
		/// Detaches all five subscriptions taken in the constructor. Until this runs, the bus can
		/// keep calling the handlers below.
		/// </summary>
		public void Dispose()
		{
			this.vipExpSubscription.Unsubscribe();
			this.vipLevelSubscription.Unsubscribe();
			this.resourceSubscription.Unsubscribe();
			this.activityInfoSubscription.Unsubscribe();
			this.firstChargeSubscription.Unsubscribe();
		}

		/// <summary>
		/// Runs on the first-charge event and rebuilds the recharge list, so flags and descriptions
		/// follow the updated NewItemIds.
		/// </summary>
		private void _OnValueService(ArmyEvent a)
		{
			this.LoadVIPLeverInfo();
		}

		/// <summary>
		/// Rebuilds both lists even when their tabs are hidden, so the badges stay current.
		/// </summary>
		private void OnActivityInfo(ArmyEvent a)
		{
			this.RefreshVIPGift();
			this.RefreshEverydayWelfare();
		}

		/// <summary>
		/// Runs on the VIP exp change event and refreshes the level, the exp bar and the next-level
		/// hint.
		/// </summary>
		private void OnChargeEvent(ArmyEvent a)
		{
			this.UpdateVIPLevelInfo();
		}

		/// <summary>
		/// Runs on a resource change and rebuilds the currency line in the same format Init uses,
		/// reading the RMB wallet again.
		/// </summary>
		private void _OnValueChanged(ArmyEvent a)
		{
			base.SetValue(VipPanel.CurYuanBao, ColorPalette.DefaultColor + this.mLanguage.Translate("rmb", false) + ": " + ColorPalette.YellowColor + GameGlobals.GetInstance().GetLocalPlayerController().moveSystem.Wallets[WalletType.RMB].ToString());
		}

		/// <summary>
		/// Registers every bindable property once per type. Defaults apply until Init overwrites
		/// them: MaxExp starts at 1, ShowVIP starts visible and both badges start visible.
		/// </summary>
		static VipPanel()
		{
			VipPanel.CurExp = BindableProperty.Register("CurExp", typeof(float), typeof(VipPanel), new PropertyMetadata(0f, (BindableProperty.ValueChangedHandler)null));
			VipPanel.MaxExp = BindableProperty.Register("MaxExp", typeof(float), typeof(VipPanel), new PropertyMetadata(1f, (BindableProperty.ValueChangedHandler)null));
			VipPanel.MyCurExpPresent = BindableProperty.Register("MyCurExpPresent", typeof(string), typeof(VipPanel), new PropertyMetadata(null));
			VipPanel.NextVIPNeed = BindableProperty.Register("NextVIPNeed", typeof(string), typeof(VipPanel), new PropertyMetadata(null));
			VipPanel.PrivilegeLevelTitle = BindableProperty.Register("PrivilegeLevelTitle", typeof(string), typeof(VipPanel), new PropertyMetadata(null));
			VipPanel.CurYuanBao = BindableProperty.Register("CurYuanBao", typeof(string), typeof(VipPanel), new PropertyMetadata(null));
			VipPanel.VIPLevel = BindableProperty.Register("VIPLevel", typeof(string), typeof(VipPanel), new PropertyMetadata(null));
			VipPanel.VIPTab = BindableProperty.Register("VIPTab", typeof(string), typeof(VipPanel), new PropertyMetadata(null));
			VipPanel.PayTab = BindableProperty.Register("PayTab", typeof(string), typeof(VipPanel), new PropertyMetadata(null));
			VipPanel.VIPGiftBagTab = BindableProperty.Register("VIPGiftBagTab", typeof(string), typeof(VipPanel), new PropertyMetadata(null));
			VipPanel.EverydayWelfareTab = BindableProperty.Register("EverydayWelfareTab", typeof(string), typeof(VipPanel), new PropertyMetadata(null));
			VipPanel.NeedRMB1 = BindableProperty.Register("NeedRMB1", typeof(string), typeof(VipPanel), new PropertyMetadata(null));
			VipPanel.YuanBao1 = BindableProperty.Register("YuanBao1", typeof(string), typeof(VipPanel), new PropertyMetadata(null));
			VipPanel.NeedRMB2 = BindableProperty.Register("NeedRMB2", typeof(string), typeof(VipPanel), new PropertyMetadata(null));
			VipPanel.YuanBao2 = BindableProperty.Register("YuanBao2", typeof(string), typeof(VipPanel), new PropertyMetadata(null));
			VipPanel.NeedRMB3 = BindableProperty.Register("NeedRMB3", typeof(string), typeof(VipPanel), new PropertyMetadata(null));
			VipPanel.YuanBao3 = BindableProperty.Register("YuanBao3", typeof(string), typeof(VipPanel), new PropertyMetadata(null));
			VipPanel.NeedRMB4 = BindableProperty.Register("NeedRMB4", typeof(string), typeof(VipPanel), new PropertyMetadata(null));
			VipPanel.YuanBao4 = BindableProperty.Register("YuanBao4", typeof(string), typeof(VipPanel), new PropertyMetadata(null));
			VipPanel.NeedRMB5 = BindableProperty.Register("NeedRMB5", typeof(string), typeof(VipPanel), new PropertyMetadata(null));
			VipPanel.YuanBao5 = BindableProperty.Register("YuanBao5", typeof(string), typeof(VipPanel), new PropertyMetadata(null));
			VipPanel.NeedRMB6 = BindableProperty.Register("NeedRMB6", typeof(string), typeof(VipPanel), new PropertyMetadata(null));
			VipPanel.YuanBao6 = BindableProperty.Register("YuanBao6", typeof(string), typeof(VipPanel), new PropertyMetadata(null));
			VipPanel.VIPGiftBagQuanText = BindableProperty.Register("VIPGiftBagQuanText", typeof(string), typeof(VipPanel), new PropertyMetadata(null));
			VipPanel.EverydayWelfareQuanText = BindableProperty.Register("EverydayWelfareQuanText", typeof(string), typeof(VipPanel), new PropertyMetadata(null));
			VipPanel.ShowVIP = BindableProperty.Register("ShowVIP", typeof(GuiCore.Visibility), typeof(VipPanel), new PropertyMetadata(GuiCore.Visibility.Visible, (BindableProperty.ValueChangedHandler)null));
			VipPanel.ShowPay = BindableProperty.Register("ShowPay", typeof(GuiCore.Visibility), typeof(VipPanel), new PropertyMetadata(GuiCore.Visibility.Hidden, (BindableProperty.ValueChangedHandler)null));
			VipPanel.ShowVIPGiftBag = BindableProperty.Register("ShowVIPGiftBag", typeof(GuiCore.Visibility), typeof(VipPanel), new PropertyMetadata(GuiCore.Visibility.Hidden, (BindableProperty.ValueChangedHandler)null));
			VipPanel.ShowEverydayWelfare = BindableProperty.Register("ShowEverydayWelfare", typeof(GuiCore.Visibility), typeof(VipPanel), new PropertyMetadata(GuiCore.Visibility.Hidden, (BindableProperty.ValueChangedHandler)null));
			VipPanel.ShowVIPGiftBagQuan = BindableProperty.Register("ShowVIPGiftBagQuan", typeof(GuiCore.Visibility), typeof(VipPanel), new PropertyMetadata(GuiCore.Visibility.Visible, (BindableProperty.ValueChangedHandler)null));
			VipPanel.ShowEverydayWelfareQuan = BindableProperty.Register("ShowEverydayWelfareQuan", typeof(GuiCore.Visibility), typeof(VipPanel), new PropertyMetadata(GuiCore.Visibility.Visible, (BindableProperty.ValueChangedHandler)null));
			VipPanel.ShowWordVIPTip = BindableProperty.Register("ShowWordVIPTip", typeof(GuiCore.Visibility), typeof(VipPanel), new PropertyMetadata(GuiCore.Visibility.Hidden, (BindableProperty.ValueChangedHandler)null));
			VipPanel.VIPChecked = BindableProperty.Register("VIPChecked", typeof(bool), typeof(VipPanel), new PropertyMetadata(false, (BindableProperty.ValueChangedHandler)null));
			VipPanel.PayChecked = BindableProperty.Register("PayChecked", typeof(bool), typeof(VipPanel), new PropertyMetadata(false, (BindableProperty.ValueChangedHandler)null));
			VipPanel.VIPGiftBagChecked = BindableProperty.Register("VIPGiftBagChecked", typeof(bool), typeof(VipPanel), new PropertyMetadata(false, (BindableProperty.ValueChangedHandler)null));
			VipPanel.EverydayWelfareChecked = BindableProperty.Register("EverydayWelfareChecked", typeof(bool), typeof(VipPanel), new PropertyMetadata(false, (BindableProperty.ValueChangedHandler)null));
			VipPanel.TurnPagesSource = BindableProperty.Register("TurnPagesSource", typeof(ObservableList<PrivilegePage>), typeof(VipPanel), new PropertyMetadata(null));
			VipPanel.CurrentPage = BindableProperty.Register("CurrentPage", typeof(object), typeof(VipPanel), new PropertyMetadata(null));
			VipPanel.Pages1 = BindableProperty.Register("Pages1", typeof(int), typeof(VipPanel), new PropertyMetadata(0));
			VipPanel.Page = BindableProperty.Register("Page", typeof(int), typeof(VipPanel), new PropertyMetadata(0));
			VipPanel.VIPRewardItems = BindableProperty.Register("VIPRewardItems", typeof(ObservableList<VipRewardCell>), typeof(VipPanel), new PropertyMetadata(null));
			VipPanel.VIPOnlineRewardItems = BindableProperty.Register("VIPOnlineRewardItems", typeof(ObservableList<VipOnlineRewardCell>), typeof(VipPanel), new PropertyMetadata(null));
			VipPanel.VIPChongzhiItems = BindableProperty.Register("VIPChongzhiItems", typeof(ObservableList<RechargeItem>), typeof(VipPanel), new PropertyMetadata(null));
		}

		public static BindableProperty CurExp;

		public static BindableProperty MaxExp;

		public static BindableProperty MyCurExpPresent;

		public static BindableProperty NextVIPNeed;

		public static BindableProperty PrivilegeLevelTitle;

		public static BindableProperty CurYuanBao;

		public static BindableProperty VIPLevel;

		public static BindableProperty VIPTab;

		public static BindableProperty PayTab;

		public static BindableProperty VIPGiftBagTab;

		public static BindableProperty EverydayWelfareTab;

		public static BindableProperty NeedRMB1;

		public static BindableProperty YuanBao1;

		public static BindableProperty NeedRMB2;

		public static BindableProperty YuanBao2;

		public static BindableProperty NeedRMB3;

		public static BindableProperty YuanBao3;

		public static BindableProperty NeedRMB4;

		public static BindableProperty YuanBao4;

		public static BindableProperty NeedRMB5;

		public static BindableProperty YuanBao5;

		public static BindableProperty NeedRMB6;

		public static BindableProperty YuanBao6;

		public static BindableProperty VIPGiftBagQuanText;

		public static BindableProperty EverydayWelfareQuanText;

		public static BindableProperty ShowVIP;

		public static BindableProperty ShowPay;

		public static BindableProperty ShowVIPGiftBag;

		public static BindableProperty ShowEverydayWelfare;

		public static BindableProperty ShowVIPGiftBagQuan;

		public static BindableProperty ShowEverydayWelfareQuan;

		public static BindableProperty ShowWordVIPTip;

		public static BindableProperty VIPChecked;

		public static BindableProperty PayChecked;

		public static BindableProperty VIPGiftBagChecked;

		public static BindableProperty EverydayWelfareChecked;

		public static BindableProperty TurnPagesSource;

		public static BindableProperty CurrentPage;

		public static BindableProperty Pages1;

		public static BindableProperty Page;

		public static BindableProperty VIPRewardItems;

		public static BindableProperty VIPOnlineRewardItems;

		public static BindableProperty VIPChongzhiItems;

		private ObservableList<RechargeItem> vipChongzhiItems;

		private TextLocalizer mLanguage;

		private ObservableList<TabIconView> vipPrivilegeItems;

		private ObservableList<PrivilegePage> turnPagesSource;

		private ObservableList<VipRewardCell> vipRewardItems;

		private ObservableList<VipOnlineRewardCell> vipOnlineRewardItems;

		/// <summary>
		/// Taken from activity 6012's number. It is used as a count in the gift badge and as the
		/// index of the next gift row.
		/// </summary>
		private int todayVipState;

		/// <summary>
		/// Level of the privilege page currently selected, set in OnPropertyChanged.
		/// </summary>
		public int CurrentPageLevel;

		/// <summary>
		/// The player's total VIP exp as last read by UpdateVIPLevelInfo.
		/// </summary>
		public int CurrentExp;

		/// <summary>
		/// Charge rules from the player's VIP info, replaced on each LoadVIPLeverInfo.
		/// </summary>
		private List<Layout2> ruleList;

		private EventSubscription vipExpSubscription;

		private EventSubscription vipLevelSubscription;

		private EventSubscription resourceSubscription;

		private EventSubscription activityInfoSubscription;

		private EventSubscription firstChargeSubscription;
	}
}
