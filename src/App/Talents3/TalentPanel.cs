/*
 * Drives the talent-tree panel for the local player. It sums invested levels per branch from the
 * player's skill ranks, works out remaining and buyable points from level and purchases, and
 * builds the list of talent cells for the active tab. It then pushes icons, counts, requirement
 * text and visibility flags into registered bindable properties. The constructor subscribes to
 * three bus events and runs InitInfo, where RefreshInfo must precede RefreshTabSelection so that
 * the totals, RemainingPoints and Talents are current. SwitchTab and the event handlers re-run
 * parts of the same refresh chain, and Dispose releases the subscriptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Events;
using App;
using App.Bindings2;
using App.Config.Items;
using App.Config.Recharge;
using App.Localization;
using App.Talents2;
using App.Text2;
using global::App.Bindings.Sources;
using ArmyEvents;
using Client.Utilities;
using global::Dependency;
using Game.Cards;
using Game.Effects;
using Game.Passives;
using Game.Ranks;
using Grid;
using ItemWrappers;
using Messages;
using UiFactories;
using UnityEngine;
using Widgets;
using Visibility = App2.GuiCore.Visibility;

namespace App.Talents3
{
	/// <summary>
	/// A view model: each public static BindableProperty is registered against TalentPanel so
	/// widgets can bind to it, and the instance fields cache player data between refreshes. The
	/// three EventBus subscriptions created in the constructor stay live until Dispose is called,
	/// so the handlers can run at any time in between.
	/// </summary>
	internal class TalentPanel : ViewModelBase, IDisposable
	{
		// Callers in this class name SetValue SetData.
		private void SetData(BindableProperty property, object value)
		{
			SetValue(property, value);
		}

		//技能ItemIconName1
		public static BindableProperty ItemIconName1 = BindableProperty.Register("ItemIconName1", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		//ItemIcon_Atlas1
		public static BindableProperty ItemAtlas1 = BindableProperty.Register("ItemAtlas1", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		/// <summary>
		/// Each numbered group of icon name, atlas, invested points and point limit feeds one of
		/// the 18 list slots. AddData finds these properties by building the name from a prefix
		/// plus the slot number, so each registered string must match that pattern exactly, such as
		/// "Investmentpoint" + n, or the slot is never reached.
		/// </summary>
		public static BindableProperty Investmentpoint1 = BindableProperty.Register("Investmentpoint1", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty PointLimit1 = BindableProperty.Register("PointLimit1", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		//技能ItemIconName2
		public static BindableProperty ItemIconName2 = BindableProperty.Register("ItemIconName2", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty ItemAtlas2 = BindableProperty.Register("ItemAtlas2", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty Investmentpoint2 = BindableProperty.Register("Investmentpoint2", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty PointLimit2 = BindableProperty.Register("PointLimit2", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		//技能ItemIconName3
		public static BindableProperty ItemIconName3 = BindableProperty.Register("ItemIconName3", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty ItemAtlas3 = BindableProperty.Register("ItemAtlas3", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty Investmentpoint3 = BindableProperty.Register("Investmentpoint3", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty PointLimit3 = BindableProperty.Register("PointLimit3", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		//技能ItemIconName4
		public static BindableProperty ItemIconName4 = BindableProperty.Register("ItemIconName4", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty ItemAtlas4 = BindableProperty.Register("ItemAtlas4", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty Investmentpoint4 = BindableProperty.Register("Investmentpoint4", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty PointLimit4 = BindableProperty.Register("PointLimit4", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		//技能ItemIconName5
		public static BindableProperty ItemIconName5 = BindableProperty.Register("ItemIconName5", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty ItemAtlas5 = BindableProperty.Register("ItemAtlas5", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty Investmentpoint5 = BindableProperty.Register("Investmentpoint5", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty PointLimit5 = BindableProperty.Register("PointLimit5", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		//技能ItemIconName6
		public static BindableProperty ItemIconName6 = BindableProperty.Register("ItemIconName6", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty ItemAtlas6 = BindableProperty.Register("ItemAtlas6", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty Investmentpoint6 = BindableProperty.Register("Investmentpoint6", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty PointLimit6 = BindableProperty.Register("PointLimit6", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		//技能ItemIconName7
		public static BindableProperty ItemIconName7 = BindableProperty.Register("ItemIconName7", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty ItemAtlas7 = BindableProperty.Register("ItemAtlas7", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty Investmentpoint7 = BindableProperty.Register("Investmentpoint7", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty PointLimit7 = BindableProperty.Register("PointLimit7", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		//技能ItemIconName8
		public static BindableProperty ItemIconName8 = BindableProperty.Register("ItemIconName8", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty ItemAtlas8 = BindableProperty.Register("ItemAtlas8", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty Investmentpoint8 = BindableProperty.Register("Investmentpoint8", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty PointLimit8 = BindableProperty.Register("PointLimit8", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		//技能ItemIconName9
		public static BindableProperty ItemIconName9 = BindableProperty.Register("ItemIconName9", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty ItemAtlas9 = BindableProperty.Register("ItemAtlas9", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty Investmentpoint9 = BindableProperty.Register("Investmentpoint9", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty PointLimit9 = BindableProperty.Register("PointLimit9", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		//技能ItemIconName10
		public static BindableProperty ItemIconName10 = BindableProperty.Register("ItemIconName10", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty ItemAtlas10 = BindableProperty.Register("ItemAtlas10", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty Investmentpoint10 = BindableProperty.Register("Investmentpoint10", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty PointLimit10 = BindableProperty.Register("PointLimit10", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		//技能ItemIconName11
		public static BindableProperty ItemIconName11 = BindableProperty.Register("ItemIconName11", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty ItemAtlas11 = BindableProperty.Register("ItemAtlas11", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty Investmentpoint11 = BindableProperty.Register("Investmentpoint11", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty PointLimit11 = BindableProperty.Register("PointLimit11", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		//技能ItemIconName12
		public static BindableProperty ItemIconName12 = BindableProperty.Register("ItemIconName12", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty ItemAtlas12 = BindableProperty.Register("ItemAtlas12", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty Investmentpoint12 = BindableProperty.Register("Investmentpoint12", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty PointLimit12 = BindableProperty.Register("PointLimit12", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		//技能ItemIconName13
		public static BindableProperty ItemIconName13 = BindableProperty.Register("ItemIconName13", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty ItemAtlas13 = BindableProperty.Register("ItemAtlas13", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty Investmentpoint13 = BindableProperty.Register("Investmentpoint13", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty PointLimit13 = BindableProperty.Register("PointLimit13", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		//技能ItemIconName14
		public static BindableProperty ItemIconName14 = BindableProperty.Register("ItemIconName14", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty ItemAtlas14 = BindableProperty.Register("ItemAtlas14", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty Investmentpoint14 = BindableProperty.Register("Investmentpoint14", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty PointLimit14 = BindableProperty.Register("PointLimit14", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		//技能ItemIconName15
		public static BindableProperty ItemIconName15 = BindableProperty.Register("ItemIconName15", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty ItemAtlas15 = BindableProperty.Register("ItemAtlas15", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty Investmentpoint15 = BindableProperty.Register("Investmentpoint15", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty PointLimit15 = BindableProperty.Register("PointLimit15", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		//技能ItemIconName16
		public static BindableProperty ItemIconName16 = BindableProperty.Register("ItemIconName16", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty ItemAtlas16 = BindableProperty.Register("ItemAtlas16", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty Investmentpoint16 = BindableProperty.Register("Investmentpoint16", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty PointLimit16 = BindableProperty.Register("PointLimit16", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		//技能ItemIconName17
		public static BindableProperty ItemIconName17 = BindableProperty.Register("ItemIconName17", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty ItemAtlas17 = BindableProperty.Register("ItemAtlas17", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty Investmentpoint17 = BindableProperty.Register("Investmentpoint17", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty PointLimit17 = BindableProperty.Register("PointLimit17", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		//技能ItemIconName18
		public static BindableProperty ItemIconName18 = BindableProperty.Register("ItemIconName18", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty ItemAtlas18 = BindableProperty.Register("ItemAtlas18", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty Investmentpoint18 = BindableProperty.Register("Investmentpoint18", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty PointLimit18 = BindableProperty.Register("PointLimit18", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		/// <summary>
		/// The ShowTalent properties and NextLvDes form the detail pane for SelectedTalent and are
		/// written only by RefreshSelectedDetail.
		/// </summary>
		public static BindableProperty ShowTalentIcon = BindableProperty.Register("ShowTalentIcon", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty ShowTalentName = BindableProperty.Register("ShowTalentName", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty ShowTalentInvestmentPoint = BindableProperty.Register("ShowTalentInvestmentPoint", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty ShowTalentTotalPoint = BindableProperty.Register("ShowTalentTotalPoint", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty ShowTalentDes = BindableProperty.Register("ShowTalentDes", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty NextLvDes = BindableProperty.Register("NextLvDes", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		/// <summary>
		/// RemainedPoint is written by RefreshInfo with ColorPalette.OrangeColor in front, and
		/// negative remaining counts are shown as "0".
		/// </summary>
		public static BindableProperty RemainedPoint = BindableProperty.Register("RemainedPoint", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		/// <summary>
		/// These hold localized requirement text for a talent that cannot be studied yet; which
		/// label is visible is decided through IsShowNeed and IsShowPrePoint in
		/// RefreshSelectedDetail.
		/// </summary>
		public static BindableProperty NeedBranchPoint = BindableProperty.Register("NeedBranchPoint", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty NeedPrePoint = BindableProperty.Register("NeedPrePoint", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty AttackPoint = BindableProperty.Register("AttackPoint", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty DefensePoint = BindableProperty.Register("DefensePoint", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		public static BindableProperty CommonPoint = BindableProperty.Register("CommonPoint", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		/// <summary>
		/// Among the three branch flags only IsShowAttack starts Visible; SwitchTab later makes
		/// exactly one of the three Visible for each of the three tab types.
		/// </summary>
		public static BindableProperty IsShowAttack = BindableProperty.Register("IsShowAttack", typeof(Visibility), typeof(TalentPanel), new PropertyMetadata(Visibility.Visible, null));
		public static BindableProperty IsShowDefense = BindableProperty.Register("IsShowDefense", typeof(Visibility), typeof(TalentPanel), new PropertyMetadata(Visibility.Hidden, null));
		public static BindableProperty IsShowCommon = BindableProperty.Register("IsShowCommon", typeof(Visibility), typeof(TalentPanel), new PropertyMetadata(Visibility.Hidden, null));
		public static BindableProperty IsShowNeed = BindableProperty.Register("IsShowNeed", typeof(Visibility), typeof(TalentPanel), new PropertyMetadata(Visibility.Hidden, null));
		public static BindableProperty IsShowPrePoint = BindableProperty.Register("IsShowPrePoint", typeof(Visibility), typeof(TalentPanel), new PropertyMetadata(Visibility.Hidden, null));
		public static BindableProperty IsShowNextLvDes = BindableProperty.Register("IsShowNextLvDes", typeof(Visibility), typeof(TalentPanel), new PropertyMetadata(Visibility.Hidden, null));
		public static BindableProperty IsShowFang = BindableProperty.Register("IsShowFang", typeof(Visibility), typeof(TalentPanel), new PropertyMetadata(Visibility.Hidden, null));
		public static BindableProperty IsShowyuan = BindableProperty.Register("IsShowyuan", typeof(Visibility), typeof(TalentPanel), new PropertyMetadata(Visibility.Hidden, null));
		public static BindableProperty IsShowLearned = BindableProperty.Register("IsShowLearned", typeof(Visibility), typeof(TalentPanel), new PropertyMetadata(Visibility.Hidden, null));
		/// <summary>
		/// IsEnoughVipLv starts Visible and is recomputed by RefreshVipState, which runs only from
		/// InitInfo, so it reflects the VIP level at construction.
		/// </summary>
		public static BindableProperty IsEnoughVipLv = BindableProperty.Register("IsEnoughVipLv", typeof(Visibility), typeof(TalentPanel), new PropertyMetadata(Visibility.Visible, null));
		/// <summary>
		/// BuyIsLight starts true and is only ever set to false, by the constructor and
		/// OnRmbExtend, when the buyable count reaches zero.
		/// </summary>
		public static BindableProperty CanBuyPointNum = BindableProperty.Register("CanBuyPointNum", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		/// <summary>
		/// AddIsLight is written only through SetAddButtonLight, from RefreshInfo,
		/// RefreshTabSelection and OnTalentInfo.
		/// </summary>
		public static BindableProperty AddIsLight = BindableProperty.Register("AddIsLight", typeof(bool), typeof(TalentPanel), new PropertyMetadata(false, null));
		public static BindableProperty BuyIsLight = BindableProperty.Register("BuyIsLight", typeof(bool), typeof(TalentPanel), new PropertyMetadata(true, null));
		public static BindableProperty AttackButtonIsTrue = BindableProperty.Register("AttackButtonIsTrue", typeof(bool), typeof(TalentPanel), new PropertyMetadata(false, null));
		public static BindableProperty DefenseButtonIsTrue = BindableProperty.Register("DefenseButtonIsTrue", typeof(bool), typeof(TalentPanel), new PropertyMetadata(false, null));
		public static BindableProperty CommonButtonIsTrue = BindableProperty.Register("CommonButtonIsTrue", typeof(bool), typeof(TalentPanel), new PropertyMetadata(false, null));
		/// <summary>
		/// WashPointIsUsed is true when any of the three branch totals is non-zero; RefreshInfo and
		/// OnResourceChange compute it the same way.
		/// </summary>
		public static BindableProperty WashPointIsUsed = BindableProperty.Register("WashPointIsUsed", typeof(bool), typeof(TalentPanel), new PropertyMetadata(false, null));
		/// <summary>
		/// ResetScrollPos is pushed as 0f on every tab switch to rewind the list.
		/// </summary>
		public static BindableProperty ResetScrollPos = BindableProperty.Register("ResetScrollPos", typeof(float), typeof(TalentPanel), new PropertyMetadata(0f, null));
		/// <summary>
		/// WashPointPost holds the price of the recharge row for the next wash, set by
		/// UpdateWashPointPost.
		/// </summary>
		public static BindableProperty WashPointPost = BindableProperty.Register("WashPointPost", typeof(string), typeof(TalentPanel), new PropertyMetadata(null));
		/// <summary>
		/// Branch totals are the summed invested levels of this profession's talents whose
		/// GetStat3() is 1, 2 or 3 respectively. RefreshPoint rebuilds them, and IsCanStudy,
		/// GetDiffPoint and the wash flag read them.
		/// </summary>
		public int AttackInvestedPoints;
		public int DefenseInvestedPoints;
		public int CommonInvestedPoints;
		/// <summary>
		/// Points left to spend, from GetTalentPoint. The value can go below zero when invested
		/// levels exceed earned plus purchased points; RefreshInfo then displays 0.
		/// </summary>
		public int RemainingPoints;
		/// <summary>
		/// The cell whose detail pane is shown. Its Row is compared with Rank2.GetRank() to find
		/// its invested level, which RefreshSelectedDetail caches in Mark.
		/// </summary>
		public GridCell SelectedTalent;
		public TalentTabPage.TabTalentType CurrentTabType;
		/// <summary>
		/// RefreshTalentList replaces this list with a new instance, so anything holding the
		/// previous list keeps the old cells.
		/// </summary>
		public List<GridCell> Talents;
		/// <summary>
		/// Assigned from Tower.Skills in RefreshInfo; each Rank2 pairs a talent id from GetRank()
		/// with an invested level in lv.
		/// </summary>
		public List<Rank2> InvestedPoints;
		/// <summary>
		/// metierID is the main player's Job and selects the profession's talents; modelID is the
		/// branch number 1 to 3 from GetCurrentMetierId.
		/// </summary>
		int metierID;
		int modelID;
		/// <summary>
		/// The owning page: its button fields, selectedTab and FindChildElement are read for tab
		/// selection and for placing the selection effect.
		/// </summary>
		TalentTabPage talentPanel;
		EventSubscription infoSub;
		EventSubscription pointSub;
		EventSubscription washpointSub;

		/// <summary>
		/// Subscriptions are created before InitInfo, so refresh events reach the handlers from the
		/// start. The buyable count is the available points minus PurchasedPoints: at level 40 with
		/// 4 purchased, (40 - 20) / 2 + 1 = 11 are available and 7 can be bought.
		/// </summary>
		public TalentPanel(TalentTabPage talentPanel)
		{
			this.Talents = new List<GridCell>();
			this.InvestedPoints = new List<Rank2>();
			this.talentPanel = talentPanel;
			this.infoSub = EventBus.Subscribe("talent:info");
			this.infoSub.Handler = this.OnTalentInfo;
			this.washpointSub = EventBus.Subscribe(MessageKeys.ResourceChange);
			this.washpointSub.Handler = this.OnResourceChange;
			this.pointSub = EventBus.Subscribe(MessageKeys.RmbExtend);
			this.pointSub.Handler = this.OnRmbExtend;
			this.InitInfo();
			string content = GameGlobals.GetInstance().GetDataManager().GetLocalizer().LocalizeFormat("tianfu-kegoudianshu", new object[]
			{
				"num",
				this.GetAvailablePoint() - GameGlobals.GetInstance().GetLocalPlayerState().PurchasedPoints
			});
			this.SetData(CanBuyPointNum, content);
			// When nothing is left to buy, the buy button is dimmed and the count text is rebuilt
			// with ColorPalette.RedColor in front, replacing the text set just above.
			if (this.GetAvailablePoint() - GameGlobals.GetInstance().GetLocalPlayerState().PurchasedPoints == 0)
			{
				this.SetData(BuyIsLight, false);
				content = GameGlobals.GetInstance().GetDataManager().GetLocalizer().LocalizeFormat("tianfu-kegoudianshu", new object[]
				{
					"num",
					ColorPalette.RedColor + (this.GetAvailablePoint() - GameGlobals.GetInstance().GetLocalPlayerState().PurchasedPoints)
				});
				this.SetData(CanBuyPointNum, content);
			}
			// Fills WashPointPost once at construction; OnTalentInfo refreshes it later.
			this.UpdateWashPointPost();
		}

		/// <summary>
		/// Unsubscribes each of the three handlers so bus events no longer reach this instance.
		/// </summary>
		public void Dispose()
		{
			this.infoSub.Unsubscribe();
			this.washpointSub.Unsubscribe();
			this.pointSub.Unsubscribe();
		}

		/// <summary>
		/// RefreshInfo runs first so the branch totals, RemainingPoints and Talents exist before
		/// RefreshTabSelection reads them. Because RefreshTabSelection may select Talents[0], the
		/// detail refresh afterwards is guarded by a null check.
		/// </summary>
		private void InitInfo()
		{
			this.RefreshInfo();
			this.RefreshTabSelection();
			if (this.SelectedTalent != null)
			{
				this.RefreshSelectedDetail();
			}
			this.RefreshVipState();
		}

		/// <summary>
		/// Picks recharge row WashCount + 1, or the last row once the count runs past the table.
		/// With 5 rows, WashCount 2 uses row 3 and WashCount 7 uses row 5. The code treats the keys
		/// as running from 1 to GetCount().
		/// </summary>
		private void UpdateWashPointPost()
		{
			ItemRef<RechargeOption> option = null;
			if (GameGlobals.GetInstance().GetLocalPlayerState().WashCount + 1 <= GameGlobals.GetInstance().GetDataManager().GetRechargeTable().GetCount())
			{
				option = GameGlobals.GetInstance().GetDataManager().GetRechargeTable().GetItem(GameGlobals.GetInstance().GetLocalPlayerState().WashCount + 1);
			}
			else
			{
				option = GameGlobals.GetInstance().GetDataManager().GetRechargeTable().GetItem(GameGlobals.GetInstance().GetDataManager().GetRechargeTable().GetCount());
			}
			// The row's rmb value is shown with ColorPalette.GreenColor in front.
			this.SetData(WashPointPost, ColorPalette.GreenColor + option.Value.rmb);
		}

		/// <summary>
		/// Shows the VIP marker when the player's VipInfo.Lv is at least the table's
		/// GetTalentVipLevel(), and hides it otherwise.
		/// </summary>
		private void RefreshVipState()
		{
			if (GameGlobals.GetInstance().GetLocalPlayerState().VipInfo.Lv >= GameGlobals.GetInstance().GetDataManager().GetVipTable().GetTalentVipLevel())
			{
				this.SetData(IsEnoughVipLv, Visibility.Visible);
			}
			else
			{
				this.SetData(IsEnoughVipLv, Visibility.Hidden);
			}
		}

		/// <summary>
		/// Re-reads the job, branch number and Skills, then recomputes the branch totals before
		/// RefreshTalentSchool. IsCanStudy, called from GetTalentData, reads those totals to flag
		/// each cell, so this order matters.
		/// </summary>
		private void RefreshInfo()
		{
			this.metierID = GameGlobals.GetMainPlayer().GetInfo().Job;
			this.modelID = this.GetCurrentMetierId(this.CurrentTabType);
			this.InvestedPoints = GameGlobals.GetInstance().GetLocalPlayerState().Tower.Skills;
			this.RefreshPoint();
			if (this.AttackInvestedPoints != 0 || this.DefenseInvestedPoints != 0 || this.CommonInvestedPoints != 0)
			{
				this.SetData(WashPointIsUsed, true);
			}
			else
			{
				this.SetData(WashPointIsUsed, false);
			}
			this.RefreshTalentSchool();
			// The add button is forced off only at exactly zero. If points remain but the selected
			// talent is maxed, the button keeps whatever state it had. A negative count is not
			// zero, so it takes the second branch.
			this.RemainingPoints = this.GetTalentPoint();
			if (this.RemainingPoints == 0)
			{
				this.SetAddButtonLight(false);
			}
			else if (!this.IsSelectedTalentMaxed())
			{
				this.SetAddButtonLight(true);
			}
			// The display is clamped: a count of -2 shows as orange "0".
			if (this.RemainingPoints <= 0)
			{
				this.SetData(RemainedPoint, ColorPalette.OrangeColor + "0");
			}
			else
			{
				this.SetData(RemainedPoint, ColorPalette.OrangeColor + this.RemainingPoints.ToString());
			}
			// With a selection present, the detail pane is redrawn against the freshly loaded
			// ranks.
			if (this.SelectedTalent != null)
			{
				this.RefreshSelectedDetail();
			}
		}

		/// <summary>
		/// Lights the add button whenever RemainingPoints is non-zero, without the maxed check that
		/// RefreshInfo applies. For the current tab, when the page's matching button field is null,
		/// it selects the first cell and sets the three ButtonIsTrue flags so that only that tab's
		/// flag is true. Talents must then hold at least one cell, or the index access throws.
		/// </summary>
		private void RefreshTabSelection()
		{
			if (this.RemainingPoints == 0)
			{
				this.SetAddButtonLight(false);
			}
			else
			{
				this.SetAddButtonLight(true);
			}
			switch (this.CurrentTabType)
			{
			case TalentTabPage.TabTalentType.Attack:
				if (this.talentPanel.attackButton == null)
				{
					this.SelectedTalent = this.Talents[0];
					this.SetData(AttackButtonIsTrue, true);
					this.SetData(DefenseButtonIsTrue, false);
					this.SetData(CommonButtonIsTrue, false);
				}
				break;
			case TalentTabPage.TabTalentType.Defense:
				if (this.talentPanel.defenseButton == null)
				{
					this.SelectedTalent = this.Talents[0];
					this.SetData(AttackButtonIsTrue, false);
					this.SetData(DefenseButtonIsTrue, true);
					this.SetData(CommonButtonIsTrue, false);
				}
				break;
			case TalentTabPage.TabTalentType.Common:
				if (this.talentPanel.commonButton == null)
				{
					this.SelectedTalent = this.Talents[0];
					this.SetData(AttackButtonIsTrue, false);
					this.SetData(DefenseButtonIsTrue, false);
					this.SetData(CommonButtonIsTrue, true);
				}
				break;
			}
		}

		//获取每种天赋的总积点
		private void RefreshPoint()
		{
			// The totals are reset and rebuilt from scratch. For each invested rank, every
			// profession talent with the same id adds lv to the branch chosen by GetStat3(). For
			// example, ranks (id 7, lv 3) and (id 9, lv 2), with talent 7 at GetStat3 1 and talent
			// 9 at 3, give attack 3 and common 2. Other GetStat3 values add nothing.
			this.AttackInvestedPoints = 0;
			this.DefenseInvestedPoints = 0;
			this.CommonInvestedPoints = 0;
			List<ItemRef<ItemConfig>> list = GameGlobals.GetInstance().GetDataManager().GetTalentTable().GetByProfession(this.metierID);
			for (int i = 0; i < this.InvestedPoints.Count; i++)
			{
				for (int j = 0; j < list.Count; j++)
				{
					if (this.InvestedPoints[i].GetRank() == list[j].Value.id)
					{
						if (list[j].Value.GetStat3() == 1)
						{
							this.AttackInvestedPoints += this.InvestedPoints[i].lv;
						}
						if (list[j].Value.GetStat3() == 2)
						{
							this.DefenseInvestedPoints += this.InvestedPoints[i].lv;
						}
						if (list[j].Value.GetStat3() == 3)
						{
							this.CommonInvestedPoints += this.InvestedPoints[i].lv;
						}
					}
				}
			}
		}

		/// <summary>
		/// Maps 1, 2 and 3 to the radio button base names and returns null for any other index;
		/// ScrollListEffect appends a slot number to the result.
		/// </summary>
		public string GetRadioButtonName(int radioIndex)
		{
			string result = null;
			if (radioIndex == 1)
			{
				result = "AttackRadioButton";
			}
			else if (radioIndex == 2)
			{
				result = "DefenseRadioButton";
			}
			else if (radioIndex == 3)
			{
				result = "CommonRadioButton";
			}
			return result;
		}

		//剩余天赋点
		private int GetTalentPoint()
		{
			// Earned points are (Level - 20) / 2 + 1 plus PurchasedPoints, minus the sum of every
			// invested lv. Integer division truncates toward zero: level 35 gives 15 / 2 = 7, plus
			// 1 = 8; with 3 purchased and 6 invested, 5 remain. At level 19, (-1) / 2 is 0, so the
			// base is still 1.
			int num = 0;
			foreach (Rank2 current in this.InvestedPoints)
			{
				num += current.lv;
			}
			return (GameGlobals.GetMainPlayer().GetInfo().Level - 20) / 2 + GameGlobals.GetInstance().GetLocalPlayerState().PurchasedPoints + 1 - num;
		}

		/// <summary>
		/// The same base as GetTalentPoint without purchases or spending; the constructor and
		/// OnRmbExtend subtract PurchasedPoints from it to get the buyable count.
		/// </summary>
		private int GetAvailablePoint()
		{
			return (GameGlobals.GetMainPlayer().GetInfo().Level - 20) / 2 + 1;
		}

		//检查当前天赋是否学满
		public bool IsSelectedTalentMaxed()
		{
			// Looks only at the first rank whose id equals SelectedTalent.Row and stops there. The
			// result is true only if that rank's lv equals the tile's GetStat7() exactly. No
			// selection, no matching rank, or a level above GetStat7() all give false.
			bool result = false;
			if (this.SelectedTalent != null)
			{
				foreach (Rank2 current in this.InvestedPoints)
				{
					if (current.GetRank() == this.SelectedTalent.Row)
					{
						if (current.lv == this.SelectedTalent.Tile.GetStat7())
						{
							result = true;
							break;
						}
						result = false;
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// CurrentTabType is stored first because IsCanStudy and RefreshTabSelection read it. Each
		/// of the three tab types shows its own branch flag and rewinds the scroll. It recomputes
		/// modelID before rebuilding the list, so GetTalentData fetches the new branch, then
		/// reselects and refreshes the detail pane. Any other type only updates CurrentTabType.
		/// </summary>
		public void SwitchTab(TalentTabPage.TabTalentType type)
		{
			this.CurrentTabType = type;
			if (type != TalentTabPage.TabTalentType.Attack)
			{
				if (type != TalentTabPage.TabTalentType.Defense)
				{
					if (type == TalentTabPage.TabTalentType.Common)
					{
						this.SetData(IsShowAttack, Visibility.Hidden);
						this.SetData(IsShowDefense, Visibility.Hidden);
						this.SetData(IsShowCommon, Visibility.Visible);
						this.SetData(ResetScrollPos, 0f);
						this.modelID = this.GetCurrentMetierId(this.CurrentTabType);
						this.RefreshTalentSchool();
						this.RefreshTabSelection();
						if (this.SelectedTalent != null)
						{
							this.RefreshSelectedDetail();
						}
						return;
					}
				}
				else
				{
					this.SetData(IsShowAttack, Visibility.Hidden);
					this.SetData(IsShowDefense, Visibility.Visible);
					this.SetData(IsShowCommon, Visibility.Hidden);
					this.SetData(ResetScrollPos, 0f);
					this.modelID = this.GetCurrentMetierId(this.CurrentTabType);
					this.RefreshTalentSchool();
					this.RefreshTabSelection();
					if (this.SelectedTalent != null)
					{
						this.RefreshSelectedDetail();
					}
				}
			}
			else
			{
				this.SetData(IsShowAttack, Visibility.Visible);
				this.SetData(IsShowDefense, Visibility.Hidden);
				this.SetData(IsShowCommon, Visibility.Hidden);
				this.SetData(ResetScrollPos, 0f);
				this.modelID = this.GetCurrentMetierId(this.CurrentTabType);
				this.RefreshTalentSchool();
				this.RefreshTabSelection();
				if (this.SelectedTalent != null)
				{
					this.RefreshSelectedDetail();
				}
			}
		}

		//当前天赋类型
		private int GetCurrentMetierId(TalentTabPage.TabTalentType type)
		{
			// Maps the tab to branch number 1, 2 or 3, matching the values RefreshPoint sorts into
			// the attack, defense and common totals; unknown tabs fall back to 1.
			int result = 1;
			switch (type)
			{
			case TalentTabPage.TabTalentType.Attack:
				result = 1;
				break;
			case TalentTabPage.TabTalentType.Defense:
				result = 2;
				break;
			case TalentTabPage.TabTalentType.Common:
				result = 3;
				break;
			}
			return result;
		}

		//显示天赋列表
		private void RefreshTalentSchool()
		{
			// Only the list is rebuilt here. The totals are displayed as cached with
			// ColorPalette.DefaultColor in front, so they rely on RefreshPoint having run earlier.
			this.RefreshTalentList();
			this.SetData(AttackPoint, ColorPalette.DefaultColor + this.AttackInvestedPoints);
			this.SetData(DefensePoint, ColorPalette.DefaultColor + this.DefenseInvestedPoints);
			this.SetData(CommonPoint, ColorPalette.DefaultColor + this.CommonInvestedPoints);
		}

		private void RefreshTalentList()
		{
			// The previous list is cleared and then replaced by a fresh one, which AddData pushes
			// into the slot bindings.
			this.Talents.Clear();
			this.Talents = this.GetTalentData(this.metierID, this.modelID);
			this.AddData(this.Talents);
		}

		private List<GridCell> GetTalentData(int metierID, int dtimenum)
		{
			// Builds one cell per talent of this profession and branch from GetStat2() and the
			// talent id. Each cell is flagged through IsCanStudy using the cached totals and
			// CurrentTabType. ScrollListEffect also calls this to rebuild the list it searches.
			List<ItemRef<ItemConfig>> list = GameGlobals.GetInstance().GetDataManager().GetTalentTable().GetByProfessionAndType(metierID, dtimenum);
			List<GridCell> list2 = new List<GridCell>();
			foreach (ItemRef<ItemConfig> current in list)
			{
				GridCell talentLeft = new GridCell(current.Value.GetStat2(), current.Value.id);
				talentLeft.IsFlagged = this.IsCanStudy(talentLeft);
				list2.Add(talentLeft);
			}
			return list2;
		}

		//左侧列表信息
		private void AddData(List<GridCell> list)
		{
			// Bindings are written only when exactly 18 cells arrive, one per registered slot
			// group; any other count leaves every slot showing its previous values. Slot n
			// corresponds to list index n - 1.
			if (list.Count == 18)
			{
				for (int i = 0; i < list.Count; i++)
				{
					//学习
					if (list[i].IsFlagged)
					{
						// flag records whether a rank was found, which colors the point limit
						// green below.
						bool flag = false;
						string icon = null;
						// A non-zero GetStat8() names a card whose icon from the card table
						// replaces the talent's own icon.
						if (list[i].Tile.GetStat8() == 0)
						{
							icon = list[i].Tile.icon;
						}
						else
						{
							ItemRef<CardData> item = GameGlobals.GetInstance().GetDataManager().GetCardTable().GetItem(list[i].Tile.GetStat8());
							icon = item.Value.icon;
						}
						// Studyable cells use the "SkillIcon" atlas; cells that fail IsCanStudy
						// use the gray atlas in the else branch.
						string name = "ItemAtlas" + (i + 1);
						BindableProperty attrRef = BindableProperty.FindRegistered(name, typeof(TalentPanel));
						base.SetData(attrRef, "SkillIcon");
						string name2 = "ItemIconName" + (i + 1);
						BindableProperty attrRef2 = BindableProperty.FindRegistered(name2, typeof(TalentPanel));
						base.SetData(attrRef2, icon);
						// With no ranks at all, the slot shows a default-colored 0 and Mark is
						// reset to 0.
						if (this.InvestedPoints.Count <= 0)
						{
							string name3 = "Investmentpoint" + (i + 1);
							BindableProperty attrRef3 = BindableProperty.FindRegistered(name3, typeof(TalentPanel));
							base.SetData(attrRef3, ColorPalette.DefaultColor + "0");
							list[i].Mark = 0;
						}
						else
						{
							// A linear search for the cell's rank. On a hit, the level is shown in
							// green, cached in Mark, and flag is set. If the loop runs to the end,
							// num equals Count, meaning no rank exists, so 0 is shown in the
							// default color.
							int num = 0;
							string name4 = "Investmentpoint" + (i + 1);
							BindableProperty attrRef4 = BindableProperty.FindRegistered(name4, typeof(TalentPanel));
							num = 0;
							while (num < this.InvestedPoints.Count)
							{
								if (list[i].Row == this.InvestedPoints[num].GetRank())
								{
									int lv = this.InvestedPoints[num].lv;
									base.SetData(attrRef4, ColorPalette.GreenColor + lv.ToString());
									flag = true;
									list[i].Mark = lv;
									break;
								}
								num++;
							}
							if (num >= this.InvestedPoints.Count)
							{
								base.SetData(attrRef4, ColorPalette.DefaultColor + "0");
							}
						}
						string name5 = "PointLimit" + (i + 1);
						BindableProperty attrRef5 = BindableProperty.FindRegistered(name5, typeof(TalentPanel));
						// The limit reads as "/" plus GetStat7(), for example "/5", green when the
						// talent has a rank.
						if (flag)
						{
							base.SetData(attrRef5, ColorPalette.GreenColor + "/" + list[i].Tile.GetStat7().ToString());
						}
						else
						{
							base.SetData(attrRef5, ColorPalette.DefaultColor + "/" + list[i].Tile.GetStat7().ToString());
						}
					}
					else
					{
						// A cell that cannot be studied always shows 0 points and Mark 0, even if
						// a rank for it exists, along with the gray atlas and the default-colored
						// limit.
						string icon2 = null;
						if (list[i].Tile.GetStat8() == 0)
						{
							icon2 = list[i].Tile.icon;
						}
						else
						{
							ItemRef<CardData> item2 = GameGlobals.GetInstance().GetDataManager().GetCardTable().GetItem(list[i].Tile.GetStat8());
							icon2 = item2.Value.icon;
						}
						string name6 = "ItemAtlas" + (i + 1);
						BindableProperty attrRef6 = BindableProperty.FindRegistered(name6, typeof(TalentPanel));
						base.SetData(attrRef6, "SkillIcon_gray");
						string name7 = "ItemIconName" + (i + 1);
						BindableProperty attrRef7 = BindableProperty.FindRegistered(name7, typeof(TalentPanel));
						base.SetData(attrRef7, icon2);
						string name8 = "Investmentpoint" + (i + 1);
						BindableProperty attrRef8 = BindableProperty.FindRegistered(name8, typeof(TalentPanel));
						base.SetData(attrRef8, ColorPalette.DefaultColor + "0");
						list[i].Mark = 0;
						string name9 = "PointLimit" + (i + 1);
						BindableProperty attrRef9 = BindableProperty.FindRegistered(name9, typeof(TalentPanel));
						base.SetData(attrRef9, ColorPalette.DefaultColor + "/" + list[i].Tile.GetStat7().ToString());
					}
				}
			}
		}

		/// <summary>
		/// Takes the current tab's total, not a total for the cell's own branch. The result
		/// therefore matches the cell only when the cell belongs to that tab, as it does when
		/// GetTalentData uses modelID from the same tab.
		/// </summary>
		private bool IsCanStudy(GridCell talentLeft)
		{
			int num = 0;
			if (this.CurrentTabType == TalentTabPage.TabTalentType.Attack)
			{
				num = this.AttackInvestedPoints;
			}
			if (this.CurrentTabType == TalentTabPage.TabTalentType.Defense)
			{
				num = this.DefenseInvestedPoints;
			}
			if (this.CurrentTabType == TalentTabPage.TabTalentType.Common)
			{
				num = this.CommonInvestedPoints;
			}
			// A GetStat5() of 0 means only the branch threshold GetStat6() applies: with GetStat6
			// at 5, a total of 4 fails and a total of 5 passes.
			if (talentLeft.Tile.GetStat5() == 0)
			{
				if (num >= talentLeft.Tile.GetStat6())
				{
					return true;
				}
			}
			else
			{
				// Otherwise, GetStat5() is another talent's id. That talent must have a rank at
				// exactly its own GetStat7() level from the talent table, and the branch threshold
				// must also be met. For example, a prerequisite limit of 3 with 3 invested and a
				// total of 6 against GetStat6 5 gives true; with 2 invested it gives false.
				bool flag = false;
				for (int i = 0; i < this.InvestedPoints.Count; i++)
				{
					if (this.InvestedPoints[i].GetRank() == talentLeft.Tile.GetStat5() && this.InvestedPoints[i].lv == GameGlobals.GetInstance().GetDataManager().GetTalentTable().GetItem(talentLeft.Tile.GetStat5()).Value.GetStat7())
					{
						flag = true;
						break;
					}
				}
				if (num >= talentLeft.Tile.GetStat6())
				{
					if (flag)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// The only writer of AddIsLight.
		/// </summary>
		public void SetAddButtonLight(bool value)
		{
			base.SetData(AddIsLight, value);
		}

		//刚选择天赋item时，特效显示
		private IEnumerator ScrollListEffect()
		{
			// Rebuilds the current branch list to find the selected talent's position, because the
			// widget name is a base name plus a slot number. Tab 1 adds 1, tab 2 adds 19 and tab 3
			// adds 37, so index 0 on tab 2 becomes "DefenseRadioButton19". A missing talent gives
			// FindIndex -1, which on tab 1 becomes 0.
			List<GridCell> list = this.GetTalentData(this.metierID, this.modelID);
			int listIndex = list.FindIndex(this.CanShow);
			if (this.talentPanel.selectedTab == 1)
			{
				listIndex++;
			}
			else if (this.talentPanel.selectedTab == 2)
			{
				listIndex += 19;
			}
			else if (this.talentPanel.selectedTab == 3)
			{
				listIndex += 37;
			}
			// GetRadioButtonName returns null for tabs other than 1 to 3, and C# string
			// concatenation treats null as empty, so the name is then the number alone.
			GuiElement label = this.talentPanel.FindChildElement(this.GetRadioButtonName(this.talentPanel.selectedTab) + listIndex);
			// The effect lives for one second of accumulated Time.deltaTime. The loop yields one
			// frame per pass and then destroys the spawned object.
			float countTimer = 1f;
			GameObject effectGameObject = WidgetFactory.CreateEffect("Comm/UI_SkillShin01", label, new Vector2(33f, 33f));
			while (countTimer > 0f)
			{
				countTimer -= Time.deltaTime;
				yield return null;
			}
			UnityEngine.Object.Destroy(effectGameObject);
		}

		//刷新学习点状态
		public void RefreshSelectedDetail()
		{
			// Every call in this class checks SelectedTalent for null first, because it is
			// dereferenced throughout. content is the icon, content2 the name, content3 the
			// current description, and content4 the next-level text, which the requirement block
			// below reuses.
			TextLocalizer localizer = GameGlobals.GetInstance().GetDataManager().GetLocalizer();
			string content = null;
			string content2 = null;
			string content3 = null;
			string content4 = null;
			// Mark is refreshed from the ranks; when no rank matches, it keeps its prior value,
			// which AddData set to 0 for an uninvested slot.
			foreach (Rank2 dataRef in this.InvestedPoints)
			{
				if (dataRef.GetRank() == this.SelectedTalent.Row)
				{
					this.SelectedTalent.Mark = dataRef.lv;
					break;
				}
			}
			// A GetStat8() of 0 is a stat talent shown with the IsShowFang frame. Otherwise, the
			// card branch further down switches to IsShowyuan.
			if (this.SelectedTalent.Tile.GetStat8() == 0)
			{
				this.SetData(IsShowLearned, Visibility.Hidden);
				this.SetData(IsShowFang, Visibility.Visible);
				this.SetData(IsShowyuan, Visibility.Hidden);
				content = this.SelectedTalent.Tile.icon;
				content2 = this.SelectedTalent.Tile.name;
				string text = null;
				string text2 = null;
				// GetStat4() chooses the source table: 0 reads the passive table, and any other
				// value reads the effect table. Both are keyed by talent row and level.
				if (this.SelectedTalent.Tile.GetStat4() == 0)
				{
					int num = 0;
					// An uninvested talent previews level 1, since Mark 0 becomes 1, and hides the
					// next-level line. An invested talent shows its own level. With Mark 2 and
					// GetStat7 5, the current text uses level 2 and the next-level text level 3;
					// at Mark 5 the next-level line is hidden.
					if (this.SelectedTalent.Mark == 0)
					{
						num = this.SelectedTalent.Mark + 1;
						this.SetData(IsShowNextLvDes, Visibility.Hidden);
					}
					else
					{
						num = this.SelectedTalent.Mark;
						for (int i = 0; i < this.InvestedPoints.Count; i++)
						{
							if (this.InvestedPoints[i].GetRank() == this.SelectedTalent.Row)
							{
								if (this.InvestedPoints[i].lv < this.SelectedTalent.Tile.GetStat7())
								{
									this.SetData(IsShowNextLvDes, Visibility.Visible);
									AttributeEntry tabSpeciesTalentState = GameGlobals.GetInstance().GetDataManager().GetPassiveTable().GetEntry(this.SelectedTalent.Row, num + 1);
									string property = localizer.Translate(tabSpeciesTalentState.type.ToString(), false);
									float num2 = tabSpeciesTalentState.value.ToFloat();
									string text3 = num2.ToString();
									// The next-level line fills value1 and value2 of the tile's
									// Des through LocalizeFormatWith with false, using the raw
									// float's ToString(). The current line at the end goes through
									// LocalizeFormat instead.
									content4 = localizer.LocalizeFormatWith(false, this.SelectedTalent.Tile.Des, new object[]
									{
										"value1",
										property,
										"value2",
										text3
									});
								}
								else
								{
									this.SetData(IsShowNextLvDes, Visibility.Hidden);
								}
							}
						}
					}
					AttributeEntry tabSpeciesTalentState2 = GameGlobals.GetInstance().GetDataManager().GetPassiveTable().GetEntry(this.SelectedTalent.Row, num);
					text = localizer.Localize(tabSpeciesTalentState2.type.ToString());
					// The current level's value is formatted by attribute type through
					// GameHelpers.FormatAttributeValue.
					text2 = GameHelpers.FormatAttributeValue(tabSpeciesTalentState2.type, tabSpeciesTalentState2.value.ToFloat());
				}
				else
				{
					int num3 = 0;
					if (this.SelectedTalent.Mark == 0)
					{
						num3 = this.SelectedTalent.Mark + 1;
						this.SetData(IsShowNextLvDes, Visibility.Hidden);
					}
					else
					{
						num3 = this.SelectedTalent.Mark;
						for (int j = 0; j < this.InvestedPoints.Count; j++)
						{
							if (this.InvestedPoints[j].GetRank() == this.SelectedTalent.Row)
							{
								if (this.InvestedPoints[j].lv < this.SelectedTalent.Tile.GetStat7())
								{
									this.SetData(IsShowNextLvDes, Visibility.Visible);
									// The effect-table path mirrors the passive one, but formats
									// the next-level value through GameHelpers.FormatEffectValue.
									EffectRecord tabSpeciesTalentAttribute = GameGlobals.GetInstance().GetDataManager().GetEffectTable().GetEntry(this.SelectedTalent.Row, num3 + 1);
									string property2 = localizer.Translate(tabSpeciesTalentAttribute.type.ToString(), false);
									string text4 = "";
									text4 = GameHelpers.FormatEffectValue(tabSpeciesTalentAttribute.type, tabSpeciesTalentAttribute.value.ToFloat());
									content4 = localizer.LocalizeFormatWith(false, this.SelectedTalent.Tile.Des, new object[]
									{
										"value1",
										property2,
										"value2",
										text4
									});
								}
								else
								{
									this.SetData(IsShowNextLvDes, Visibility.Hidden);
								}
							}
						}
					}
					EffectRecord tabSpeciesTalentAttribute2 = GameGlobals.GetInstance().GetDataManager().GetEffectTable().GetEntry(this.SelectedTalent.Row, num3);
					text = localizer.Localize(tabSpeciesTalentAttribute2.type.ToString());
					text2 = GameHelpers.FormatEffectValue(tabSpeciesTalentAttribute2.type, tabSpeciesTalentAttribute2.value.ToFloat());
				}
				content3 = localizer.LocalizeFormat(this.SelectedTalent.Tile.Des, new object[]
				{
					"value1",
					text,
					"value2",
					text2
				});
			}
			else
			{
				// flag becomes true if any rank exists for this talent; it is checked together
				// with the skill slot below.
				bool flag = false;
				for (int k = 0; k < this.InvestedPoints.Count; k++)
				{
					if (this.InvestedPoints[k].GetRank() == this.SelectedTalent.Row)
					{
						flag = true;
					}
				}
				// "Learned" appears only when the skill book holds the card and the talent has a
				// rank entry. Otherwise the label is hidden.
				this.SetData(IsShowLearned, Visibility.Hidden);
				if (GameGlobals.GetInstance().GetLocalPlayerController().moveSystem.HasSkillSlot(0, this.SelectedTalent.Tile.GetStat8()))
				{
					if (flag)
					{
						this.SetData(IsShowLearned, Visibility.Visible);
					}
				}
				this.SetData(IsShowNextLvDes, Visibility.Hidden);
				this.SetData(IsShowFang, Visibility.Hidden);
				this.SetData(IsShowyuan, Visibility.Visible);
				// For card talents, the pane shows the card's icon, name and the item description
				// built for that card with argument 1.
				ItemRef<CardData> item = GameGlobals.GetInstance().GetDataManager().GetCardTable().GetItem(this.SelectedTalent.Tile.GetStat8());
				content = item.Value.icon;
				content2 = item.Value.name;
				content3 = GameGlobals.GetInstance().GetLocalPlayerState().BuildItemDescription(this.SelectedTalent.Tile.GetStat8(), 1);
			}
			this.SetData(ShowTalentIcon, content);
			this.SetData(ShowTalentName, ColorPalette.OrangeColor + content2);
			this.SetData(ShowTalentDes, content3);
			this.SetData(NextLvDes, ColorPalette.GreenColor + content4);
			// A studyable cell hides both requirement labels. Otherwise, when there is a
			// prerequisite, num5 is the number of levels still missing on it and num6 the number
			// of branch points still missing.
			if (this.SelectedTalent.IsFlagged)
			{
				base.SetData(IsShowNeed, Visibility.Hidden);
				base.SetData(IsShowPrePoint, Visibility.Hidden);
			}
			else if (this.SelectedTalent.Tile.GetStat5() != 0)
			{
				int num4 = 0;
				for (int l = 0; l < this.InvestedPoints.Count; l++)
				{
					if (this.InvestedPoints[l].GetRank() == this.SelectedTalent.Tile.GetStat5())
					{
						num4 = this.InvestedPoints[l].lv;
						break;
					}
				}
				content4 = null;
				// For example, a prerequisite GetStat7 of 3 with 1 invested gives num5 2, and a
				// GetStat6 of 10 with a branch total of 4 gives num6 6, so both lines show. When
				// neither count is positive, none of the three branches below runs and the
				// visibility flags keep their earlier values.
				int num5 = GameGlobals.GetInstance().GetDataManager().GetTalentTable().GetItem(this.SelectedTalent.Tile.GetStat5()).Value.GetStat7() - num4;
				int num6 = this.SelectedTalent.Tile.GetStat6() - this.GetDiffPoint(this.CurrentTabType);
				if (num5 > 0 && num6 > 0)
				{
					// When both are missing, the pre-point row shows the prerequisite text in
					// NeedPrePoint and the branch-point text in NeedBranchPoint.
					this.SetData(IsShowPrePoint, Visibility.Visible);
					this.SetData(IsShowNeed, Visibility.Hidden);
					string tabVal = GameGlobals.GetInstance().GetDataManager().GetTalentTable().GetTalent(this.metierID, this.SelectedTalent.Tile.GetStat5()).name;
					if (num5 != 0)
					{
						content4 = localizer.LocalizeFormat("tianfu-qianzhiyaoqiu2", new object[]
						{
							"number",
							ColorPalette.RedColor + num5,
							"tianfuxiang",
							ColorPalette.RedColor + tabVal
						});
					}
					this.SetData(NeedPrePoint, content4);
					string content5 = localizer.LocalizeFormat("tianfu-qianzhiyaoqiu1", new object[]
					{
						"number",
						ColorPalette.RedColor + num6,
						"xibie",
						ColorPalette.RedColor + this.GetCurrentType(this.CurrentTabType)
					});
					this.SetData(NeedBranchPoint, content5);
				}
				// When only the prerequisite is missing, its text goes into NeedBranchPoint, the
				// label that IsShowNeed reveals.
				if (num5 > 0 && num6 <= 0)
				{
					this.SetData(IsShowPrePoint, Visibility.Hidden);
					this.SetData(IsShowNeed, Visibility.Visible);
					string tabVal2 = GameGlobals.GetInstance().GetDataManager().GetTalentTable().GetTalent(this.metierID, this.SelectedTalent.Tile.GetStat5()).name;
					if (num5 != 0)
					{
						content4 = localizer.LocalizeFormat("tianfu-qianzhiyaoqiu2", new object[]
						{
							"number",
							ColorPalette.RedColor + num5,
							"tianfuxiang",
							ColorPalette.RedColor + tabVal2
						});
					}
					this.SetData(NeedBranchPoint, content4);
				}
				// When only branch points are missing, the branch-point text alone is shown.
				if (num5 <= 0 && num6 > 0)
				{
					this.SetData(IsShowPrePoint, Visibility.Hidden);
					this.SetData(IsShowNeed, Visibility.Visible);
					string content6 = localizer.LocalizeFormat("tianfu-qianzhiyaoqiu1", new object[]
					{
						"number",
						ColorPalette.RedColor + num6,
						"xibie",
						ColorPalette.RedColor + this.GetCurrentType(this.CurrentTabType)
					});
					this.SetData(NeedBranchPoint, content6);
				}
			}
			else
			{
				// Without a prerequisite, a cell that cannot be studied failed only the branch
				// threshold. When IsFlagged was set from these same totals, the count shown here
				// is at least 1.
				this.SetData(IsShowPrePoint, Visibility.Hidden);
				this.SetData(IsShowNeed, Visibility.Visible);
				string content7 = localizer.LocalizeFormat("tianfu-qianzhiyaoqiu1", new object[]
				{
					"number",
					ColorPalette.RedColor + (this.SelectedTalent.Tile.GetStat6() - this.GetDiffPoint(this.CurrentTabType)),
					"xibie",
					ColorPalette.RedColor + this.GetCurrentType(this.CurrentTabType)
				});
				this.SetData(NeedBranchPoint, content7);
			}
			// Shows the invested level as "n/" beside the limit GetStat7(), with 0 when no rank
			// matches.
			int num7 = 0;
			foreach (Rank2 dataRef2 in this.InvestedPoints)
			{
				if (dataRef2.GetRank() == this.SelectedTalent.Row)
				{
					num7 = dataRef2.lv;
					break;
				}
			}
			this.SetData(ShowTalentInvestmentPoint, ColorPalette.DefaultColor + num7 + "/");
			this.SetData(ShowTalentTotalPoint, ColorPalette.DefaultColor + this.SelectedTalent.Tile.GetStat7());
		}

		/// <summary>
		/// Returns the localized branch name used in the requirement text, or null for a tab
		/// outside the three known ones.
		/// </summary>
		private string GetCurrentType(TalentTabPage.TabTalentType type)
		{
			TextLocalizer localizer = GameGlobals.GetInstance().GetDataManager().GetLocalizer();
			string result = null;
			TalentTabPage.TabTalentType tabTalentType = type;
			switch (tabTalentType)
			{
			case TalentTabPage.TabTalentType.Attack:
				result = localizer.Translate("tianfu-gongjixi", false);
				break;
			case TalentTabPage.TabTalentType.Defense:
				result = localizer.Translate("tianfu-fangyuxi", false);
				break;
			case TalentTabPage.TabTalentType.Common:
				result = localizer.Translate("tianfu-tongyongxi", false);
				break;
			}
			return result;
		}

		/// <summary>
		/// Returns the cached total for the tab's branch, or 0 for an unknown tab;
		/// RefreshSelectedDetail subtracts it from GetStat6().
		/// </summary>
		private int GetDiffPoint(TalentTabPage.TabTalentType type)
		{
			int result = 0;
			TalentTabPage.TabTalentType tabTalentType = type;
			switch (tabTalentType)
			{
			case TalentTabPage.TabTalentType.Attack:
				result = this.AttackInvestedPoints;
				break;
			case TalentTabPage.TabTalentType.Defense:
				result = this.DefenseInvestedPoints;
				break;
			case TalentTabPage.TabTalentType.Common:
				result = this.CommonInvestedPoints;
				break;
			}
			return result;
		}

		/// <summary>
		/// The add-button state is first set from the values cached before the refresh. RefreshInfo
		/// then recomputes RemainingPoints and may set the button again.
		/// </summary>
		private void OnTalentInfo(ArmyEvent e)
		{
			if (this.IsSelectedTalentMaxed())
			{
				this.SetAddButtonLight(false);
			}
			else if (this.RemainingPoints == 0)
			{
				this.SetAddButtonLight(false);
			}
			else
			{
				this.SetAddButtonLight(true);
			}
			this.RefreshInfo();
			// After the refresh, a non-zero level for the selected talent starts ScrollListEffect
			// as a task. The lambda reads SelectedTalent.Row, so this handler expects a selection
			// to exist.
			List<Rank2> list = GameGlobals.GetInstance().GetLocalPlayerState().Tower.Skills;
			Rank2 rank = list.Find((Rank2 r) => r.GetRank() == this.SelectedTalent.Row);
			if (rank != null && rank.lv != 0)
			{
				GameGlobals.GetInstance().TaskManager.StartTask(this.ScrollListEffect(), 0u);
			}
			// UpdateWashPointPost reads WashCount again, so a changed count selects the next
			// recharge row.
			this.UpdateWashPointPost();
		}

		/// <summary>
		/// Recomputes WashPointIsUsed from the cached totals without calling RefreshPoint, so the
		/// flag reflects the last refresh rather than a new read of Skills.
		/// </summary>
		private void OnResourceChange(ArmyEvent e)
		{
			if (this.AttackInvestedPoints != 0 || this.DefenseInvestedPoints != 0 || this.CommonInvestedPoints != 0)
			{
				this.SetData(WashPointIsUsed, true);
			}
			else
			{
				this.SetData(WashPointIsUsed, false);
			}
		}

		/// <summary>
		/// Builds the same buyable-count text as the constructor, then calls RefreshInfo, because
		/// PurchasedPoints enters GetTalentPoint and so changes RemainingPoints.
		/// </summary>
		private void OnRmbExtend(ArmyEvent e)
		{
			string content = GameGlobals.GetInstance().GetDataManager().GetLocalizer().LocalizeFormat("tianfu-kegoudianshu", new object[]
			{
				"num",
				this.GetAvailablePoint() - GameGlobals.GetInstance().GetLocalPlayerState().PurchasedPoints
			});
			this.SetData(CanBuyPointNum, content);
			if (this.GetAvailablePoint() - GameGlobals.GetInstance().GetLocalPlayerState().PurchasedPoints == 0)
			{
				this.SetData(BuyIsLight, false);
				content = GameGlobals.GetInstance().GetDataManager().GetLocalizer().LocalizeFormat("tianfu-kegoudianshu", new object[]
				{
					"num",
					ColorPalette.RedColor + (this.GetAvailablePoint() - GameGlobals.GetInstance().GetLocalPlayerState().PurchasedPoints)
				});
				this.SetData(CanBuyPointNum, content);
			}
			this.RefreshInfo();
		}

		/// <summary>
		/// The FindIndex predicate in ScrollListEffect: it matches the cell whose Row equals the
		/// selected talent's Row.
		/// </summary>
		private bool CanShow(GridCell talent)
		{
			return talent.Row == this.SelectedTalent.Row;
		}
	}
}
