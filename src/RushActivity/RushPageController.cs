/*
 * Runs the rush activity panel as a bindable view model. It reads the shared Rush state on
 * GameGlobals and several static data tables, and writes display strings, visibilities and
 * observable lists into the BindableProperty slots the panel binds to. The constructor subscribes
 * three message handlers and sends an opening request. Rush-change messages pick the floor or
 * stage tab, rank-update messages rebuild the ranking pages, and reward-update messages build a
 * message box. SwitchTab is the hub: each tab case calls the refresh methods for its section.
 * Dispose drops the subscriptions and sets Rush.IsReady, which the next OnRushStateChanged on the
 * floor or stage tab consumes to reselect the stage and rebuild the floor pages.
 */
using ItemWrappers;
using App;
using App.Bindings2;
using App.Collections;
using App.Events.Groups;
using App.Localization;
using App.Wire.Tally;
using App.Stats4;
using App.Skills3;
using App.Players2;
using App.Badges2;
using App.Characters3;
using App.Stages2;
using App.Labels3;
using App.StageNums;
using App.Text2;
using global::App.Bindings.Sources;
using ArmyEvents;
using Client.Utilities;
using global::Dependency;
using Game.Client;
using Game.Items3;
using Game.MessageBox;
using Localization;
using Messages;
using RankingPages;
using RushUi;
using WorldMapUi;
using x.Game;
using System;
using System.Text;
using System.Collections.Generic;
using Visibility = App2.GuiCore.Visibility;

#pragma warning disable 67, 108, 114, 162, 219, 414

namespace RushActivity
{
	public class RushPageController : ViewModelBase, IDisposable
	{
		private const int RankPageSize = 10;
		/// <summary>
		/// Same value as the 10000f divisor in RefreshStagePanel and the MaxHp default, so the HP
		/// percentage is MaxEnergy out of 10000.
		/// </summary>
		private const float HpTotal = 10000f;
		/// <summary>
		/// Keys registered in the static constructor. SetValue on a key stores the value for the
		/// view, and OnPropertyChanged reacts to CurrentPage and CurrentRankPage.
		/// </summary>
		public static BindableProperty TurnPagesSource;
		public static BindableProperty CurrentPage;
		public static BindableProperty RankPagesSource;
		public static BindableProperty CurrentRankPage;
		public static BindableProperty Pages1;
		public static BindableProperty Page;
		public static BindableProperty RushLayerVisibility;
		public static BindableProperty RushStageVisibility;
		public static BindableProperty RushRankVisibility;
		public static BindableProperty StageCount;
		public static BindableProperty MonsterLevel;
		public static BindableProperty LayerReward;
		public static BindableProperty BuffItems;
		public static BindableProperty StageNum1;
		public static BindableProperty StageRewards;
		public static BindableProperty Num1;
		public static BindableProperty Num2;
		public static BindableProperty Num3;
		public static BindableProperty StageNum2Visibility;
		public static BindableProperty StageNum3Visibility;
		public static BindableProperty StageNum1Clear;
		public static BindableProperty StageNum2Clear;
		public static BindableProperty StageNum3Clear;
		public static BindableProperty LeftNomalVisibility;
		public static BindableProperty LeftGrayVisibility;
		public static BindableProperty RightNomalVisibility;
		public static BindableProperty RightGrayVisibility;
		public static BindableProperty LayerName;
		public static BindableProperty StageName;
		public static BindableProperty RushButtonText;
		public static BindableProperty MaxHp;
		public static BindableProperty CurHp;
		public static BindableProperty HpPercent;
		public static BindableProperty RushEnergy;
		public static BindableProperty FreeCount;
		public static BindableProperty MyRank;
		public static BindableProperty SkipStage;
		public static BindableProperty CanRush;
		public static BindableProperty CannotGetReward;
		public static BindableProperty CanGetReward;
		public static BindableProperty IsGetReward;
		public static BindableProperty Tip;
		/// <summary>
		/// Set only by SwitchTab. OnRushStateChanged does its tab work only while this is the floor
		/// or stage tab.
		/// </summary>
		public RushPanel.TabType CurrentTab;
		/// <summary>
		/// Set by RefreshActionButton from Rush.ClaimCount, naming the action the stage-tab button
		/// currently stands for.
		/// </summary>
		public RushPanel.ButtonType CurrentButton;
		/// <summary>
		/// The stage part of the key last passed to SelectStage. RefreshRushButtons compares it
		/// with Rush.PlayerGold.
		/// </summary>
		public int SelectedStage;
		/// <summary>
		/// Count of tier-0 RushCost entries minus Rush.PlayerVip, set in RefreshStagePanel. It can
		/// go negative and is shown only when positive.
		/// </summary>
		public int FreeReviveRemaining;
		/// <summary>
		/// One group per message key, so Dispose can unsubscribe each handler set separately.
		/// </summary>
		private SubscriptionGroup rushChangeSubscriptions;
		private SubscriptionGroup rankUpdateSubscriptions;
		private SubscriptionGroup rewardUpdateSubscriptions;
		/// <summary>
		/// Created once. Refreshes clear and refill these same instances rather than replacing
		/// them, so a bound view keeps the object it was given.
		/// </summary>
		private ObservableList<StageItemViewModel> buffItems;
		/// <summary>
		/// Mixed list of StageNumViewModel headers and monster LabelViewModels. The
		/// RushBattleSelector template selector tells them apart by type.
		/// </summary>
		private ObservableList<object> stageNums;
		private ObservableList<LabelViewModel> stageRewards;
		private ObservableList<WorldMapView> turnPages;
		private ObservableList<RankingPage> rankPages;
		/// <summary>
		/// Set in OnPropertyChanged whenever CurrentPage changes. SelectStage reads its
		/// LayerIndexByStage and skips that lookup while this is null.
		/// </summary>
		private WorldMapView currentTurnPage;
		private RushPanel panel;
		/// <summary>
		/// Set the first time the rank tab opens, so the rank request is sent once per controller.
		/// It also stops RefreshRankPages from selecting a first page.
		/// </summary>
		private bool rankRequested;
		/// <summary>
		/// Upper bound of the floor page loop in RefreshTurnPages, and the map id at which the
		/// right arrow turns gray.
		/// </summary>
		private int maxLayer;
		/// <summary>
		/// "layer:stage" key that SwitchTab re-selects on the floor tab. It starts at "1:1" and is
		/// overwritten by every SelectStage call.
		/// </summary>
		private string selectedLayerKey;

		/// <summary>
		/// Builds the lists and binds three of them, then subscribes the handlers. The
		/// subscriptions stay live until Dispose.
		/// </summary>
		public RushPageController(RushPanel panel)
		{
			this.rushChangeSubscriptions = new SubscriptionGroup();
			this.rankUpdateSubscriptions = new SubscriptionGroup();
			this.rewardUpdateSubscriptions = new SubscriptionGroup();
			this.buffItems = new ObservableList<StageItemViewModel>();
			this.stageNums = new ObservableList<object>();
			this.stageRewards = new ObservableList<LabelViewModel>();
			this.turnPages = new ObservableList<WorldMapView>();
			this.rankPages = new ObservableList<RankingPage>();
			this.maxLayer = 5;
			this.selectedLayerKey = "1:1";
			this.panel = panel;
			// These three lists are bound only here. The page lists are rebound on each of their
			// refreshes.
			this.SetValue(StageNum1, this.stageNums);
			this.SetValue(StageRewards, this.stageRewards);
			this.SetValue(BuffItems, this.buffItems);
			this.rushChangeSubscriptions.SubscribeDefault(MessageKeys.RushChange, new Action<ArmyEvent>(this.OnRushStateChanged));
			this.rankUpdateSubscriptions.SubscribeDefault(MessageKeys.RushRankUpdate, new Action<ArmyEvent>(this.OnRankRefreshRequested));
			this.rewardUpdateSubscriptions.SubscribeDefault(MessageKeys.RushRewardUpdate, new Action<ArmyEvent>(this.ShowRushRewardTip));
			// Sent last, after all three handlers are subscribed.
			RequestSender.GetInstance().SendPairRequestS(1, -1);
		}
		
		/// <summary>
		/// Builds one text from Rush.BonusList and Rush.EnergyLimit and shows it in an OK box. The
		/// box opens only when at least one bonus entry is nonzero, so an energy limit on its own
		/// shows nothing.
		/// </summary>
		public void ShowRushRewardTip(ArmyEvent evt)
		{
			TextLocalizer localizer = GameGlobals.GetInstance().GetCurrentUserData();
			string message = localizer.Localize("doushendian-huodejiangli");
			bool flag = false;
			foreach (Tally2 tally in GameGlobals.GetInstance().Rush.BonusList)
			{
				// Zero-valued entries are skipped entirely and do not set the flag.
				if (tally.value != 0)
				{
					flag = true;
					// Indices from 140000 to 169999 are looked up in the item table and shown by
					// item name, and an item that is not found adds nothing. Any other index is
					// cast to WalletType for its text.
					if (tally.GetIndex() >= 140000 && tally.GetIndex() <= 169999)
					{
						ItemRef<ItemRecord> item = GameGlobals.GetInstance().GetDataManager().Item().GetItem(tally.GetIndex());
						if (item != null)
						{
							// Each entry appends its name, "x", its count and a full-width comma.
							message = string.Concat(new object[]
							{
								message,
								item.Value.name,
								"x",
								tally.value,
								"，"
							});
						}
					}
					else
					{
						message = string.Concat(new object[]
						{
							message,
							GameHelpers.GetWalletText((WalletType)tally.GetIndex(), true),
							"x",
							tally.value,
							"，"
						});
					}
				}
			}
			// The energy limit is appended in the same name x count format whenever it is nonzero.
			if (GameGlobals.GetInstance().Rush.EnergyLimit != 0)
			{
				message = message + localizer.Localize("chuangguan-morenxianqi") + "x" + GameGlobals.GetInstance().Rush.EnergyLimit + "，";
			}
			// Only the final trailing full-width comma becomes a full-width full stop, so "A x1，B
			// x2，" ends "B x2。".
			if (message.Length > 0 && message[message.Length - 1] == '，')
			{
				StringBuilder stringBuilder = new StringBuilder(message);
				stringBuilder.Replace('，', '。', message.Length - 1, 1);
				message = stringBuilder.ToString();
			}
			if (flag)
			{
				// Both callbacks are empty, so the box only informs.
				GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(message, MessageBox2.ButtonType.OK, delegate()
				{
				}, delegate()
				{
				}, null);
			}
		}
		
		/// <summary>
		/// Rebuilds the ranking pages from Rush.RankList on each rank update message.
		/// </summary>
		public void OnRankRefreshRequested(ArmyEvent evt)
		{
			this.RefreshRankPages();
		}
		
		public void OnRushStateChanged(ArmyEvent evt)
		{
			// The energy text updates on every change, whatever the tab.
			this.SetValue(RushEnergy, GameGlobals.GetInstance().Rush.Energy.ToString());
			// The rest runs only on the floor or stage tab, so a change that arrives while the
			// rank tab is open does not switch away from it.
			if (this.CurrentTab == RushPanel.TabType.RushTab || this.CurrentTab == RushPanel.TabType.RushStageTab)
			{
				// lmv is a one-shot flag: Dispose sets it, and the first change seen afterwards
				// clears it, selects the stage for CurrentStage and rebuilds the floor pages.
				if (GameGlobals.GetInstance().Rush.IsReady)
				{
					GameGlobals.GetInstance().Rush.IsReady = false;
					// A CurrentStage of 0 skips reselection. Otherwise the RushLayer record is
					// found by Rush.PlayerGold, and its GetValue01 and GetValue02 form the key
					// SelectStage splits on ':'. A missing record leaves the selection as it was.
					if (GameGlobals.GetInstance().Rush.CurrentStage != 0)
					{
						SkillInfo skill = GameGlobals.GetInstance().GetDataManager().RushLayer().FindById(GameGlobals.GetInstance().Rush.PlayerGold);
						if (skill != null)
						{
							this.SelectStage(skill.GetValue01() + ":" + skill.GetValue02());
						}
					}
					GameGlobals.GetInstance().Rush.IsReady = false;
					// Rebuilding the floor pages also resets CurrentPage to the first page.
					this.RefreshTurnPages();
				}
				// A nonzero CurrentStage shows the stage tab unless ClaimCount is -3, which falls back to the
				// floor tab.
				if (GameGlobals.GetInstance().Rush.PlayerGold != 0 && GameGlobals.GetInstance().Rush.ClaimCount != -3)
				{
					// SwitchTab reruns every refresh for the tab, so each rush change fully
					// redraws it.
					this.SwitchTab(RushPanel.TabType.RushStageTab);
				}
				else
				{
					this.SwitchTab(RushPanel.TabType.RushTab);
				}
			}
		}
		
		/// <summary>
		/// Fills the stage tab from the RushBattle, RushStage, RushCost and Vip tables, keyed by
		/// the current Rush state, and ends by rebuilding the reward list.
		/// </summary>
		public void RefreshStagePanel()
		{
			// One battle record per sub-stage of (CurrentStage, PlayerDiamond).
			List<CombatStats> list = GameGlobals.GetInstance().GetDataManager().RushBattle().GetByKeyAndSubtype(GameGlobals.GetInstance().Rush.CurrentStage, GameGlobals.GetInstance().Rush.PlayerDiamond);
			this.stageNums.Clear();
			// Hidden on every refresh and not shown again anywhere in this class.
			this.SetValue(StageNum2Visibility, Visibility.Hidden);
			this.SetValue(StageNum3Visibility, Visibility.Hidden);
			// Each record adds a numbered header and then its monster labels. For example, two
			// records give header 1, its monsters, header 2, its monsters.
			for (int i = 0; i < list.Count; i++)
			{
				int stageNum = i + 1;
				this.stageNums.Add(new StageNumViewModel(stageNum));
				this.AddStageDrop(stageNum, list[i]);
			}
			TextLocalizer localizer = GameGlobals.GetInstance().GetCurrentUserData();
			// Rush.Title is set by SelectStage from the chosen layer row.
			this.SetValue(LayerName, ColorPalette.OrangeColor + GameGlobals.GetInstance().Rush.Title);
			this.SetValue(StageName, ColorPalette.YellowColor + LocaleHelper.FormatPlaceholders(localizer.Translate("chuangguan-guanshu", false), new string[]
			{
				"Num",
				GameGlobals.GetInstance().Rush.PlayerDiamond.ToString()
			}));
			List<PlayerProfile2> list2 = GameGlobals.GetInstance().GetDataManager().RushStage().GetByKey(GameGlobals.GetInstance().Rush.PlayerGold);
			foreach (PlayerProfile2 profile in list2)
			{
				// Only a RushStage row under PlayerGold whose GetValue02 equals PlayerDiamond
				// supplies the six buff ids. If several rows match, the last wins, because
				// SetBuffItems clears the list each time.
				if (profile.GetValue02() == GameGlobals.GetInstance().Rush.PlayerDiamond)
				{
					List<int> list3 = new List<int>();
					list3.Add(profile.GetValue05());
					list3.Add(profile.GetValue06());
					list3.Add(profile.GetValue07());
					list3.Add(profile.GetValue08());
					list3.Add(profile.GetValue09());
					list3.Add(profile.GetValue10());
					this.SetBuffItems(list3);
				}
			}
			// CurHp takes MaxEnergy directly, while the percentage below treats the same value as
			// out of 10000.
			this.SetValue(CurHp, (float)GameGlobals.GetInstance().Rush.MaxEnergy);
			// Example: MaxEnergy 50 gives 0.5, which is raised to 1 so a small nonzero value never
			// reads 0%. MaxEnergy 2550 gives 25.5, shown as 25% because the cast truncates.
			// Negative results clamp to 0, and results above 100 are not capped.
			float num = GameGlobals.GetInstance().Rush.MaxEnergy / 10000f * 100f;
			if (num > 0f && num < 1f)
			{
				num = 1f;
			}
			if (num <= 0f)
			{
				num = 0f;
			}
			this.SetValue(HpPercent, (int)num + "%");
			int maxFreeCount = 0;
			// Counts RushCost entries whose tier is 0. The callback always returns true, so the
			// walk covers every entry.
			GameGlobals.GetInstance().GetDataManager().RushCost().ForEachWhile(delegate(int id, ItemRef<BadgeInfo> itm)
			{
				if (itm.Value.GetTier() == 0)
				{
					maxFreeCount++;
				}
				return true;
			});
			// Example: three tier-0 entries with PlayerVip 1 leave 2, shown in green.
			this.FreeReviveRemaining = maxFreeCount - GameGlobals.GetInstance().Rush.PlayerVip;
			if (this.FreeReviveRemaining > 0)
			{
				this.SetValue(FreeCount, localizer.Localize("chuangguan-mianfeichongsheng") + ":" + ColorPalette.GreenColor + this.FreeReviveRemaining);
			}
			else
			{
				// With no free revives left, the paid count is the current level's Vip record
				// revive limit minus PlayerVip, and a count of zero or below is shown in red.
				int num2 = GameGlobals.GetInstance().GetDataManager().Vip().GetItem(GameGlobals.GetInstance().GetLocalPlayerState().Progress.Lv).Value.GetRushReviveLimit() - GameGlobals.GetInstance().Rush.PlayerVip;
				string text = num2.ToString();
				if (num2 <= 0)
				{
					text = ColorPalette.RedColor + text;
				}
				this.SetValue(FreeCount, localizer.Localize("chuangguan-yuanbaochongsheng") + ":" + text);
			}
			string text2 = ColorPalette.GreenColor + GameGlobals.GetInstance().Rush.Rank.ToString();
			// A rank of 0 replaces the number with a separate localized string.
			if (GameGlobals.GetInstance().Rush.Rank == 0)
			{
				text2 = localizer.Localize("paihangbang-weishangbang");
			}
			this.SetValue(MyRank, localizer.Localize("chuangguan-chuangguanpaiming") + ":" + text2);
			this.RefreshStageRewards();
		}
		
		/// <summary>
		/// Rebuilds stageRewards from the RushStage rows under CurrentStage whose GetValue02 equals
		/// PlayerDiamond. Each nonzero field adds one label, in the order exp, money, potential,
		/// energy, item.
		/// </summary>
		public void RefreshStageRewards()
		{
			int lmm = GameGlobals.GetInstance().Rush.CurrentStage;
			int lmn = GameGlobals.GetInstance().Rush.PlayerDiamond;
			TextLocalizer localizer = GameGlobals.GetInstance().GetCurrentUserData();
			List<PlayerProfile2> list = GameGlobals.GetInstance().GetDataManager().RushStage().GetByKey(lmm);
			this.stageRewards.Clear();
			foreach (PlayerProfile2 profile in list)
			{
				if (profile.GetValue02() == lmn)
				{
					if (profile.exp != 0)
					{
						LabelViewModel item = new LabelViewModel(localizer.Localize("exp") + ":" + profile.exp, "", "exp");
						this.stageRewards.Add(item);
					}
					if (profile.money != 0)
					{
						LabelViewModel item2 = new LabelViewModel(string.Concat(new object[]
						{
							localizer.Localize("money"),
							":",
							profile.money
						}), "", GameHelpers.GetWalletIconName(WalletType.MONEY));
						this.stageRewards.Add(item2);
					}
					if (profile.potential != 0)
					{
						LabelViewModel item3 = new LabelViewModel(string.Concat(new object[]
						{
							localizer.Localize("potential"),
							":",
							profile.potential
						}), "", GameHelpers.GetWalletIconName(WalletType.POTENTIAL));
						this.stageRewards.Add(item3);
					}
					if (profile.energy != 0)
					{
						LabelViewModel item4 = new LabelViewModel(localizer.Localize("chuangguan-morenxianqi") + ":" + profile.energy, "", "xianqi");
						this.stageRewards.Add(item4);
					}
					// GetValue03 is an item id and GetValue04 is its base count. The label is
					// colored by the item's GetStat12 level.
					if (profile.GetValue03() != 0)
					{
						ItemRef<ItemRecord> item5 = GameGlobals.GetInstance().GetDataManager().Item().GetItem(profile.GetValue03());
						string text = ColorPalette.GetLevelColor(item5.Value.GetStat12()) + item5.Value.name;
						int num = 0;
						// When the player's level record returns 1 from GetStat20, the item count is
						// raised by half, rounded up: 4 gives 6, 5 gives 8.
						if (GameGlobals.GetInstance().GetDataManager().Vip().GetItem(GameGlobals.GetInstance().GetLocalPlayerState().Progress.Lv).Value.GetStat20() == 1)
						{
							if (profile.GetValue04() % 2 == 0)
							{
								num = profile.GetValue04() + profile.GetValue04() / 2;
							}
							else
							{
								num = profile.GetValue04() + profile.GetValue04() / 2 + 1;
							}
						}
						else
						{
							num = profile.GetValue04();
						}
						LabelViewModel item6 = new LabelViewModel(text + ":" + num, "", "null");
						this.stageRewards.Add(item6);
					}
				}
			}
		}
		
		/// <summary>
		/// Replaces the buff list with one view model per nonzero id, in input order. An all-zero
		/// input leaves the list empty.
		/// </summary>
		public void SetBuffItems(List<int> buffIds)
		{
			this.buffItems.Clear();
			foreach (int buffId in buffIds)
			{
				if (buffId != 0)
				{
					StageItemViewModel item = new StageItemViewModel(buffId);
					this.buffItems.Add(item);
				}
			}
		}
		
		/// <summary>
		/// Tallies the eight monster slots of a battle record and appends one label per distinct
		/// nonzero id to stageNums. For example, slots 7,7,0,9,7 give one label for 7 with x3 and
		/// one for 9 with x1.
		/// </summary>
		public void AddStageDrops(CombatStats stats, int stageNum)
		{
			List<int> list = new List<int>();
			list.Add(stats.GetStat04());
			list.Add(stats.GetStat05());
			list.Add(stats.GetStat06());
			list.Add(stats.GetStat07());
			list.Add(stats.GetStat08());
			list.Add(stats.GetStat09());
			list.Add(stats.GetStat10());
			list.Add(stats.GetStat11());
			Dictionary<int, int> dictionary = new Dictionary<int, int>();
			for (int j = 0; j < list.Count; j++)
			{
				if (list[j] != 0)
				{
					int num = 0;
					// Counting from j onward finds every occurrence, because the first occurrence
					// of an id is the one that reaches this point.
					if (!dictionary.ContainsKey(list[j]))
					{
						for (int k = j; k < list.Count; k++)
						{
							if (list[j] == list[k])
							{
								num++;
							}
						}
						if (!dictionary.ContainsKey(list[j]))
						{
							dictionary.Add(list[j], num);
						}
					}
				}
			}
			foreach (KeyValuePair<int, int> keyValuePair in dictionary)
			{
				// Each label is colored by the monster's rank and carries the monster's nickname
				// as its second text.
				ItemRef<Character> item = GameGlobals.GetInstance().GetDataManager().Monster().GetItem(keyValuePair.Key);
				LabelViewModel item2 = new LabelViewModel(string.Concat(new object[]
				{
					ColorPalette.GetLevelColor(item.Value.GetRank()),
					item.Value.GetTitle(),
					"x",
					keyValuePair.Value
				}), item.Value.GetNickname(), "null");
				this.stageNums.Add(item2);
			}
		}
		
		/// <summary>
		/// Wrapper with the argument order RefreshStagePanel uses.
		/// </summary>
		public void AddStageDrop(int stageNum, CombatStats stats)
		{
			this.AddStageDrops(stats, stageNum);
		}
		
		/// <summary>
		/// Parses a "layer:stage" key and fills the floor tab's texts from the RushLayer row in
		/// that layer group whose GetValue02 matches the stage. For example, "2:3" gives layer 2
		/// and stage 3.
		/// </summary>
		public void SelectStage(string key)
		{
			this.selectedLayerKey = key;
			string[] array = key.Split(new char[]
			{
				':'
			});
			// A key without ':' or with a non-numeric part throws here, before any state is
			// changed beyond selectedLayerKey.
			int layer = int.Parse(array[0]);
			int num = int.Parse(array[1]);
			this.SelectedStage = num;
			List<SkillInfo> list = GameGlobals.GetInstance().GetDataManager().RushLayer().GetByGroup(layer);
			TextLocalizer localizer = GameGlobals.GetInstance().GetCurrentUserData();
			foreach (SkillInfo skill in list)
			{
				if (skill.GetValue02() == num)
				{
					// Written to the shared Rush state, where RefreshStagePanel later reads it
					// back as the layer name.
					GameGlobals.GetInstance().Rush.Title = skill.name;
					this.SetValue(StageCount, localizer.Localize("chuangguan-guanqiashuliang") + ":" + skill.GetValue05());
					this.SetValue(MonsterLevel, string.Concat(new object[]
					{
						localizer.Localize("chuangguan-guaiwudengji"),
						":",
						skill.GetValue06(),
						"~",
						skill.GetValue07()
					}));
					// The layer reward item is looked up by the row's own id.
					ItemRef<ItemRecord> item = GameGlobals.GetInstance().GetDataManager().Item().GetItem(skill.id);
					this.SetValue(LayerReward, localizer.Localize("chuangguan-guanqiajiangli") + ":" + ColorPalette.GetLevelColor(item.Value.GetStat12()) + item.Value.name);
				}
			}
			// The skip count defaults to 1. For the stage just above PlayerLevel it is PlayerExp
			// minus 4, and for a lower stage on the current page it is that page's recorded index
			// minus 4. Both are floored at 1, so PlayerExp 10 gives 6 and PlayerExp 3 gives 1.
			int num2 = 1;
			if (num == GameGlobals.GetInstance().Rush.PlayerLevel + 1)
			{
				num2 = GameGlobals.GetInstance().Rush.PlayerExp - 4;
			}
			else if (num < GameGlobals.GetInstance().Rush.PlayerLevel + 1 && this.currentTurnPage != null && this.currentTurnPage.LayerIndexByStage.ContainsKey(num))
			{
				num2 = this.currentTurnPage.LayerIndexByStage[num] - 4;
			}
			if (num2 < 1)
			{
				num2 = 1;
			}
			this.SetValue(SkipStage, LocaleHelper.FormatPlaceholders(localizer.Localize("chuangguan-tiaoguoxiaoguan"), new string[]
			{
				"Num",
				ColorPalette.GreenColor + num2.ToString() + ColorPalette.DefaultColor
			}));
			// The buttons depend on SelectedStage, so they refresh after it is set.
			this.RefreshRushButtons();
		}
		
		/// <summary>
		/// Hides all three sections, then shows the one for the tab and runs its refreshes.
		/// </summary>
		public void SwitchTab(RushPanel.TabType tab)
		{
			this.CurrentTab = tab;
			this.SetValue(RushStageVisibility, Visibility.Hidden);
			this.SetValue(RushRankVisibility, Visibility.Hidden);
			this.SetValue(RushLayerVisibility, Visibility.Hidden);
			switch (this.CurrentTab)
			{
			case RushPanel.TabType.RushTab:
				this.SetValue(Tip, Visibility.Visible);
				this.SetValue(RushLayerVisibility, Visibility.Visible);
				// Re-selects the remembered key so the floor texts follow the current Rush state.
				this.SelectStage(this.selectedLayerKey);
				this.RefreshRushButtons();
				break;
			case RushPanel.TabType.RushStageTab:
				this.SetValue(Tip, Visibility.Visible);
				this.SetValue(RushStageVisibility, Visibility.Visible);
				this.RefreshStagePanel();
				// Must run after RefreshStagePanel has rebuilt buffItems, or it would mark the old
				// list.
				this.ShowUsedBuffs();
				this.RefreshActionButton();
				break;
			case RushPanel.TabType.RushRankTab:
				this.SetValue(Tip, Visibility.Hidden);
				this.SetValue(RushRankVisibility, Visibility.Visible);
				if (!this.rankRequested)
				{
					this.rankRequested = true;
					// Sent once per controller. Later visits to the rank tab show whatever pages
					// already exist.
					RequestSender.GetInstance().SendPairRequestS(4, 0);
				}
				break;
			}
		}
		
		/// <summary>
		/// ClaimCount -2 on the active stage shows the claim button and -3 shows claimed; both return
		/// early. Otherwise the challenge button shows unless nothing is active and the selected
		/// stage is above PlayerLevel+1.
		/// </summary>
		private void RefreshRushButtons()
		{
			if (GameGlobals.GetInstance().Rush.PlayerGold == this.SelectedStage && GameGlobals.GetInstance().Rush.ClaimCount == -2)
			{
				this.SetValue(CanRush, Visibility.Hidden);
				this.SetValue(CannotGetReward, Visibility.Hidden);
				this.SetValue(CanGetReward, Visibility.Visible);
				this.SetValue(IsGetReward, Visibility.Hidden);
				return;
			}
			if (GameGlobals.GetInstance().Rush.PlayerGold == this.SelectedStage && GameGlobals.GetInstance().Rush.ClaimCount == -3)
			{
				this.SetValue(CanRush, Visibility.Hidden);
				this.SetValue(CannotGetReward, Visibility.Hidden);
				this.SetValue(CanGetReward, Visibility.Hidden);
				this.SetValue(IsGetReward, Visibility.Visible);
				return;
			}
			// Example: with PlayerGold 0 and PlayerLevel 4, stages up to 5 show the challenge
			// button and stage 6 shows the CannotGetReward marker.
			if (GameGlobals.GetInstance().Rush.PlayerGold == 0)
			{
				if (this.SelectedStage <= GameGlobals.GetInstance().Rush.PlayerLevel + 1)
				{
					this.SetValue(CanRush, Visibility.Visible);
					this.SetValue(CannotGetReward, Visibility.Hidden);
				}
				else
				{
					this.SetValue(CannotGetReward, Visibility.Visible);
					this.SetValue(CanRush, Visibility.Hidden);
				}
			}
			else
			{
				this.SetValue(CanRush, Visibility.Visible);
				this.SetValue(CannotGetReward, Visibility.Hidden);
			}
			// Every path that reaches this point hides both claim markers.
			this.SetValue(CanGetReward, Visibility.Hidden);
			this.SetValue(IsGetReward, Visibility.Hidden);
		}
		
		/// <summary>
		/// The button follows ClaimCount: 0 means dead (revive), -1 claim reward, -2 go back, anything
		/// else challenge. The death notice shows once, then lnb is cleared.
		/// </summary>
		private void RefreshActionButton()
		{
			TextLocalizer localizer = GameGlobals.GetInstance().GetCurrentUserData();
			if (GameGlobals.GetInstance().Rush.ClaimCount == 0)
			{
				// In the revive, claim and back states every buff becomes clickable. In the
				// challenge state the buffs keep what ShowUsedBuffs set.
				foreach (StageItemViewModel buffItem in this.buffItems)
				{
					buffItem.SetClickVisibility(Visibility.Visible);
				}
				if (GameGlobals.GetInstance().Rush.CanClaim)
				{
					GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(GameGlobals.GetInstance().GetCurrentUserData().Localize("chuangguan-siwanggaozhi"), MessageBox2.ButtonType.OK, delegate()
					{
					}, delegate()
					{
					}, null);
					GameGlobals.GetInstance().Rush.CanClaim = false;
				}
				this.SetValue(RushButtonText, localizer.Localize("chuangguan-lijichongsheng"));
				this.CurrentButton = RushPanel.ButtonType.Revive;
				return;
			}
			if (GameGlobals.GetInstance().Rush.ClaimCount == -1)
			{
				foreach (StageItemViewModel buffItem2 in this.buffItems)
				{
					buffItem2.SetClickVisibility(Visibility.Visible);
				}
				this.SetValue(RushButtonText, localizer.Localize("xiaozhushou-lingqujiangli"));
				this.CurrentButton = RushPanel.ButtonType.Reward;
				return;
			}
			if (GameGlobals.GetInstance().Rush.ClaimCount == -2)
			{
				foreach (StageItemViewModel buffItem3 in this.buffItems)
				{
					buffItem3.SetClickVisibility(Visibility.Visible);
				}
				this.SetValue(RushButtonText, localizer.Localize("daoju-fanhui"));
				this.CurrentButton = RushPanel.ButtonType.Back;
				return;
			}
			this.SetValue(RushButtonText, localizer.Localize("yingxiongfuben-tiaozhananniu"));
			this.CurrentButton = RushPanel.ButtonType.Rush;
		}
		
		/// <summary>
		/// Makes a buff clickable when its id is in Rush.UnlockedIds, except ids 1 and 11. It never
		/// hides a buff, so clickability only builds up until SetBuffItems rebuilds the list.
		/// </summary>
		private void ShowUsedBuffs()
		{
			foreach (StageItemViewModel buffItem in this.buffItems)
			{
				foreach (int num in GameGlobals.GetInstance().Rush.UnlockedIds)
				{
					if (num == buffItem.StageId && num != 1 && num != 11)
					{
						buffItem.SetClickVisibility(Visibility.Visible);
					}
				}
			}
		}
		
		/// <summary>
		/// Adds a map page for each layer from 1 to maxLayer whose RushLayer group lookup is
		/// non-null, binds the list and selects the first page. OnPropertyChanged then sets the
		/// arrow visibilities.
		/// </summary>
		private void RefreshTurnPages()
		{
			WorldMapView page = null;
			this.turnPages.Clear();
			for (int i = 1; i <= this.maxLayer; i++)
			{
				if (GameGlobals.GetInstance().GetDataManager().RushLayer().GetByGroup(i) != null)
				{
					WorldMapView item = new WorldMapView(i);
					this.turnPages.Add(item);
				}
			}
			// Reads the first page directly, so at least one layer group must exist.
			page = this.turnPages[0];
			this.SetValue(TurnPagesSource, this.turnPages);
			if (page != null)
			{
				this.SetValue(CurrentPage, page);
			}
		}
		
		/// <summary>
		/// Page count is RankList.Count divided by 10, rounded up. For example, 25 entries give 3
		/// pages, 20 give 2, and 0 give none.
		/// </summary>
		private void RefreshRankPages()
		{
			int num = 0;
			if (GameGlobals.GetInstance().Rush.RankList.Count % 10 != 0)
			{
				num = GameGlobals.GetInstance().Rush.RankList.Count / 10 + 1;
			}
			else
			{
				num = GameGlobals.GetInstance().Rush.RankList.Count / 10;
			}
			RankingPage rankPage = null;
			this.rankPages.Clear();
			for (int i = 1; i <= num; i++)
			{
				RankingPage item = new RankingPage(i);
				this.rankPages.Add(item);
			}
			// An empty list leaves CurrentRankPage unchanged.
			rankPage = this.rankPages.Count > 0 ? this.rankPages[0] : null;
			this.SetValue(Pages1, this.rankPages.Count);
			this.SetValue(RankPagesSource, this.rankPages);
			// The first page is selected only while rankRequested is still false, that is, before
			// the rank tab has been opened.
			if (rankPage != null && !this.rankRequested)
			{
				this.SetValue(CurrentRankPage, rankPage);
			}
		}
		
		/// <summary>
		/// The base runs first. A new CurrentRankPage then sets Page, and a new CurrentPage is
		/// remembered and sets the arrows.
		/// </summary>
		protected override void OnPropertyChanged(BindableProperty property, object oldValue, object newValue)
		{
			base.OnPropertyChanged(property, oldValue, newValue);
			if (property == CurrentRankPage && newValue != null)
			{
				RankingPage rankPage = newValue as RankingPage;
				// PageIndex starts at 1, so page 1 sets Page to 0.
				int pageIndex = rankPage.PageIndex;
				this.SetValue(Page, pageIndex - 1);
			}
			if (property == CurrentPage && newValue != null)
			{
				WorldMapView page = newValue as WorldMapView;
				this.currentTurnPage = page;
				int mapId = page.MapId;
				// The first map grays the left arrow and the map equal to maxLayer grays the right
				// one. Any other map shows both arrows active.
				if (mapId - 1 == 0)
				{
					this.SetValue(LeftNomalVisibility, Visibility.Hidden);
					this.SetValue(LeftGrayVisibility, Visibility.Visible);
					this.SetValue(RightNomalVisibility, Visibility.Visible);
					this.SetValue(RightGrayVisibility, Visibility.Hidden);
					return;
				}
				if (mapId == this.maxLayer)
				{
					this.SetValue(LeftNomalVisibility, Visibility.Visible);
					this.SetValue(LeftGrayVisibility, Visibility.Hidden);
					this.SetValue(RightNomalVisibility, Visibility.Hidden);
					this.SetValue(RightGrayVisibility, Visibility.Visible);
					return;
				}
				this.SetValue(LeftNomalVisibility, Visibility.Visible);
				this.SetValue(LeftGrayVisibility, Visibility.Hidden);
				this.SetValue(RightNomalVisibility, Visibility.Visible);
				this.SetValue(RightGrayVisibility, Visibility.Hidden);
			}
		}
		
		/// <summary>
		/// Sets Rush.IsReady before unsubscribing. The flag lives on shared state, so it outlasts
		/// this controller and triggers the reselect and rebuild in the next OnRushStateChanged.
		/// </summary>
		public void Dispose()
		{
			GameGlobals.GetInstance().Rush.IsReady = true;
			if (this.rushChangeSubscriptions != null)
			{
				this.rushChangeSubscriptions.UnsubscribeAll();
			}
			if (this.rankUpdateSubscriptions != null)
			{
				this.rankUpdateSubscriptions.UnsubscribeAll();
			}
			if (this.rewardUpdateSubscriptions != null)
			{
				this.rewardUpdateSubscriptions.UnsubscribeAll();
			}
		}
		
		/// <summary>
		/// Registers each bindable key with its value type and default. The defaults are what the
		/// view shows until SetValue runs: for example, CannotGetReward, RightNomalVisibility and
		/// Tip start visible, and MaxHp starts at 10000.
		/// </summary>
		static RushPageController()
		{
			TurnPagesSource = BindableProperty.Register("TurnPagesSource", typeof(ObservableList<WorldMapView>), typeof(RushPageController), new PropertyMetadata(null));
			CurrentPage = BindableProperty.Register("CurrentPage", typeof(object), typeof(RushPageController), new PropertyMetadata(null));
			RankPagesSource = BindableProperty.Register("RankPagesSource", typeof(ObservableList<RankingPage>), typeof(RushPageController), new PropertyMetadata(null));
			CurrentRankPage = BindableProperty.Register("CurrentRankPage", typeof(object), typeof(RushPageController), new PropertyMetadata(null));
			Pages1 = BindableProperty.Register("Pages1", typeof(int), typeof(RushPageController), new PropertyMetadata(0));
			Page = BindableProperty.Register("Page", typeof(int), typeof(RushPageController), new PropertyMetadata(0));
			RushLayerVisibility = BindableProperty.Register("RushLayerVisibility", typeof(Visibility), typeof(RushPageController), new PropertyMetadata(Visibility.Hidden, null));
			RushStageVisibility = BindableProperty.Register("RushStageVisibility", typeof(Visibility), typeof(RushPageController), new PropertyMetadata(Visibility.Hidden, null));
			RushRankVisibility = BindableProperty.Register("RushRankVisibility", typeof(Visibility), typeof(RushPageController), new PropertyMetadata(Visibility.Hidden, null));
			StageCount = BindableProperty.Register("StageCount", typeof(string), typeof(RushPageController), new PropertyMetadata("", null));
			MonsterLevel = BindableProperty.Register("MonsterLevel", typeof(string), typeof(RushPageController), new PropertyMetadata("", null));
			LayerReward = BindableProperty.Register("LayerReward", typeof(string), typeof(RushPageController), new PropertyMetadata("", null));
			BuffItems = BindableProperty.Register("BuffItems", typeof(ObservableList<StageItemViewModel>), typeof(RushPageController), new PropertyMetadata(null));
			StageNum1 = BindableProperty.Register("StageNum1", typeof(ObservableList<object>), typeof(RushPageController), new PropertyMetadata(null));
			StageRewards = BindableProperty.Register("StageRewards", typeof(ObservableList<LabelViewModel>), typeof(RushPageController), new PropertyMetadata(null));
			Num1 = BindableProperty.Register("Num1", typeof(string), typeof(RushPageController), new PropertyMetadata("", null));
			Num2 = BindableProperty.Register("Num2", typeof(string), typeof(RushPageController), new PropertyMetadata("", null));
			Num3 = BindableProperty.Register("Num3", typeof(string), typeof(RushPageController), new PropertyMetadata("", null));
			StageNum2Visibility = BindableProperty.Register("StageNum2Visibility", typeof(Visibility), typeof(RushPageController), new PropertyMetadata(Visibility.Hidden, null));
			StageNum3Visibility = BindableProperty.Register("StageNum3Visibility", typeof(Visibility), typeof(RushPageController), new PropertyMetadata(Visibility.Hidden, null));
			StageNum1Clear = BindableProperty.Register("StageNum1Clear", typeof(Visibility), typeof(RushPageController), new PropertyMetadata(Visibility.Hidden, null));
			StageNum2Clear = BindableProperty.Register("StageNum2Clear", typeof(Visibility), typeof(RushPageController), new PropertyMetadata(Visibility.Hidden, null));
			StageNum3Clear = BindableProperty.Register("StageNum3Clear", typeof(Visibility), typeof(RushPageController), new PropertyMetadata(Visibility.Hidden, null));
			LeftNomalVisibility = BindableProperty.Register("LeftNomalVisibility", typeof(Visibility), typeof(RushPageController), new PropertyMetadata(Visibility.Hidden, null));
			LeftGrayVisibility = BindableProperty.Register("LeftGrayVisibility", typeof(Visibility), typeof(RushPageController), new PropertyMetadata(Visibility.Hidden, null));
			RightNomalVisibility = BindableProperty.Register("RightNomalVisibility", typeof(Visibility), typeof(RushPageController), new PropertyMetadata(Visibility.Visible, null));
			RightGrayVisibility = BindableProperty.Register("RightGrayVisibility", typeof(Visibility), typeof(RushPageController), new PropertyMetadata(Visibility.Hidden, null));
			LayerName = BindableProperty.Register("LayerName", typeof(string), typeof(RushPageController), new PropertyMetadata("", null));
			StageName = BindableProperty.Register("StageName", typeof(string), typeof(RushPageController), new PropertyMetadata("", null));
			RushButtonText = BindableProperty.Register("RushButtonText", typeof(string), typeof(RushPageController), new PropertyMetadata("", null));
			MaxHp = BindableProperty.Register("MaxHp", typeof(float), typeof(RushPageController), new PropertyMetadata(10000f, null));
			CurHp = BindableProperty.Register("CurHp", typeof(float), typeof(RushPageController), new PropertyMetadata(0f, null));
			HpPercent = BindableProperty.Register("HpPercent", typeof(string), typeof(RushPageController), new PropertyMetadata("", null));
			RushEnergy = BindableProperty.Register("RushEnergy", typeof(string), typeof(RushPageController), new PropertyMetadata("", null));
			FreeCount = BindableProperty.Register("FreeCount", typeof(string), typeof(RushPageController), new PropertyMetadata("", null));
			MyRank = BindableProperty.Register("MyRank", typeof(string), typeof(RushPageController), new PropertyMetadata("", null));
			SkipStage = BindableProperty.Register("SkipStage", typeof(string), typeof(RushPageController), new PropertyMetadata("", null));
			CanRush = BindableProperty.Register("CanRush", typeof(Visibility), typeof(RushPageController), new PropertyMetadata(Visibility.Hidden, null));
			CannotGetReward = BindableProperty.Register("CannotGetReward", typeof(Visibility), typeof(RushPageController), new PropertyMetadata(Visibility.Visible, null));
			CanGetReward = BindableProperty.Register("CanGetReward", typeof(Visibility), typeof(RushPageController), new PropertyMetadata(Visibility.Hidden, null));
			IsGetReward = BindableProperty.Register("IsGetReward", typeof(Visibility), typeof(RushPageController), new PropertyMetadata(Visibility.Hidden, null));
			Tip = BindableProperty.Register("Tip", typeof(Visibility), typeof(RushPageController), new PropertyMetadata(Visibility.Visible, null));
		}
	}
}
