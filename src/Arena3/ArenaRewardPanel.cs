/*
 * Shows a PvP battle's outcome and rewards when a reward event arrives on the event bus. The
 * constructor subscribes to the event. The handler reads the battle record from the event and
 * stores it in the UI manager. It then builds a win flag, a rank message and two reward strings,
 * writes them to UI manager keys and releases the view. Four bindable boolean flags are set
 * together through SetPanelFlags. Dispose ends the subscription.
 */
namespace Arena3
{
	using BattleCore;
	using App.Events;
	using App;
	using App.Bindings2;
	using App.Localization;
	using global::App.Bindings.Sources;
	using ArmyEvents;
	using Client.Utilities;
	using global::Dependency;
	using Messages;
	using Protocol.Battle;
	using System;
	using UnityEngine;
	using x.Game;
	
	internal class ArenaRewardPanel : ViewModelBase, IDisposable
	{
		public static BindableProperty IsArenaProperty;
		
		public static BindableProperty IsTenCutProperty;
		
		public static BindableProperty IsHeroRankProperty;
		
		public static BindableProperty IsFightShopProperty;
		
		private const int WinPrestigeReward = 100;
		
		private const int WinCrystalReward = 200;
		
		private const int LosePrestigeReward = 50;
		
		private const int LoseCrystalReward = 100;
		
		private TextLocalizer localizer;
		
		private EventSubscription subscription;
		
		/// <summary>
		/// Registers the four boolean bindable properties, each defaulting to false, so
		/// SetPanelFlags has properties to set on any instance.
		/// </summary>
		static ArenaRewardPanel()
		{
			IsArenaProperty = BindableProperty.Register("IsArean", typeof(bool), typeof(ArenaRewardPanel), new PropertyMetadata(false, null));
			IsTenCutProperty = BindableProperty.Register("IsTenCut", typeof(bool), typeof(ArenaRewardPanel), new PropertyMetadata(false, null));
			IsHeroRankProperty = BindableProperty.Register("IsHeroRank", typeof(bool), typeof(ArenaRewardPanel), new PropertyMetadata(false, null));
			IsFightShopProperty = BindableProperty.Register("IsFightShop", typeof(bool), typeof(ArenaRewardPanel), new PropertyMetadata(false, null));
		}
		
		public ArenaRewardPanel(FightTemple.FightTempleView view)
		{
			this.localizer = GameGlobals.GetInstance().GetDataManager().GetTextLocalizer();
			this.subscription = EventBus.Subscribe(MessageKeys.GetPvpRewardEvent);
			// The handler captures the view passed to the constructor. It runs on every matching
			// event until Dispose unsubscribes, and each time it fills the UI values and then
			// releases that view.
			this.subscription.Handler = delegate(ArmyEvent args)
			{
				BattleCore.RankedBattleStartEvent resultEvent = args as BattleCore.RankedBattleStartEvent;
				GameGlobals.GetInstance().GetUiManager().SetValue("pvP:battleRecord", resultEvent.battleRecord);
				bool flag = false;
				string text2 = null;
				string text3 = null;
				string text4 = null;
				// Every result other than LEFT_WIN takes this branch. It shows the same rank
				// message as an unchanged rank on a win and pays 50 prestige and 100 crystal,
				// producing text such as the prestige wallet text followed by "X50".
				if (resultEvent.battleRecord.result != BattleReport.BattleResult.LEFT_WIN)
				{
					flag = false;
					text2 = this.localizer.Translate("doushendian-paimingbubian", false);
					text3 = GameHelpers.GetWalletText(WalletType.PRESTIGE, true) + "X" + 50;
					text4 = GameHelpers.GetWalletText(WalletType.CRYSTAL, true) + "X" + 100;
				}
				else
				{
					flag = true;
					// A toRank of -1 selects the plain rank message. Any other value fills the
					// "Num" placeholder of the formatted message; for example, toRank 12 passes
					// 12.
					if (resultEvent.toRank == -1)
					{
						text2 = this.localizer.Translate("doushendian-paimingbubian", false);
					}
					else
					{
						text2 = this.localizer.LocalizeFormatWith(false, "doushendian-paimingtishengzhi", new object[]
						{
							"Num",
							resultEvent.toRank
						});
					}
					// A win pays twice the loss amounts: 100 prestige and 200 crystal.
					text3 = GameHelpers.GetWalletText(WalletType.PRESTIGE, true) + "X" + 100;
					text4 = GameHelpers.GetWalletText(WalletType.CRYSTAL, true) + "X" + 200;
				}
				// The UI values are written before the view is released, so they are already set
				// when it closes.
				this.SetResultData(flag, text2, text3, text4);
				view.Release();
			};
		}
		
		/// <summary>
		/// Publishes the outcome to four global UI manager keys, all with the "PvP:" prefix.
		/// </summary>
		private void SetResultData(bool isWin, string rankText, string reward1, string reward2)
		{
			GameGlobals.GetInstance().GetUiManager().SetValue("PvP:IsWin", isWin);
			GameGlobals.GetInstance().GetUiManager().SetValue("PvP:rankUpDown", rankText);
			GameGlobals.GetInstance().GetUiManager().SetValue("PvP:rankReward1", reward1);
			GameGlobals.GetInstance().GetUiManager().SetValue("PvP:rankReward2", reward2);
		}
		
		public void SetPanelFlags(bool isArena, bool isTenCut, bool isHeroRank, bool isFightShop)
		{
			this.SetValue(ArenaRewardPanel.IsArenaProperty, isArena);
			this.SetValue(ArenaRewardPanel.IsTenCutProperty, isTenCut);
			this.SetValue(ArenaRewardPanel.IsHeroRankProperty, isHeroRank);
			this.SetValue(ArenaRewardPanel.IsFightShopProperty, isFightShop);
		}
		
		/// <summary>
		/// Without this call the bus keeps invoking the handler, which keeps the captured view
		/// referenced.
		/// </summary>
		public void Dispose()
		{
			this.subscription.Unsubscribe();
		}
	}
}
