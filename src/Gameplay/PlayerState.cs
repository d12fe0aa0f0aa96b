using System;
using System.Collections.Generic;

using UnityEngine;

using AbstractModels;
using x.Game;

namespace Gameplay {
	/// <summary>
	/// 玩家数据.
	/// </summary>
public class PlayerState
	: ModelBase
{
	/// <summary>
	/// Balance per wallet type. ApplyWalletUpdates overwrites or adds entries, and GetWalletBalance
	/// returns 0 for a type that has never been set.
	/// </summary>
	public Dictionary<WalletType, int> Wallets;
	public Dictionary<int, int> ExtraCounters;
	/// <summary>
	/// Bag slots keyed by the server's item id. A key in the range [EquipmentIndexStart,
	/// EnchantIndexStart) is an equipment instance index, and a key at or above EnchantIndexStart
	/// is an enchant slot index; any other key is the plain item id. GetBagCount looks slots up by
	/// key, while CountBagItemsOfType matches the item id stored in the slot.
	/// </summary>
	public Dictionary<int, ItemSlots.ItemSlot2> BagItems;
	/// <summary>
	/// Total bag places. GetFreeBagSlots subtracts the stacks in use from it, so its result can go
	/// negative when the bag holds more stacks than this value.
	/// </summary>
	public int BagCapacity;
	public List<App.Mounts.MountPanel> DailyRecords;
	/// <summary>
	/// Starts at -1, so GetCurrentDailyValue returns 0 until a DailyRecords entry with this MountId
	/// exists.
	/// </summary>
	public int CurrentDailyId;
	/// <summary>
	/// Equipped skills. GetSkillSlotsOf groups them by the value of GetCooldown(), which the
	/// methods below use as the owner key and compare with a role id.
	/// </summary>
	public List<global::Rewards.RewardEntry> EquippedSkills;
	/// <summary>
	/// Skill slots grouped by GetCooldown() like EquippedSkills. A dropId inside [PrimarySlotMin,
	/// PrimarySlotMax] marks a primary slot (FindActiveSkillSlot), and any dropId outside that
	/// range marks a reserve slot (GetReserveSkillSlots).
	/// </summary>
	public List<global::Rewards.RewardEntry> ActiveSkillSlots;
	public List<int> PendingIds;
	public List<int> QueuedIds;
	/// <summary>
	/// Binding pairs in which GetX() is a role id and GetY() is the dropId of a skill in that
	/// role's EquippedSkills group; SumSkillPower and CountSkillUses walk them.
	/// </summary>
	public List<App.Player.Position.Position3> RoleSkillBindings;
	/// <summary>
	/// Equipment instances. equipIndex links bag keys and loadout entries to the itemId of the item
	/// table row.
	/// </summary>
	public List<App.Equipment.Slots.EquipSlot2> EquipmentList;
	public List<App.Equipment.Slots.EquipSlot2> EquipmentCache;
	public App.Equipment.Slots.EquipSlot2 SelectedEquipment;
	/// <summary>
	/// Loadouts, looked up by GetVersion() equal to a role id. Each entry pairs a slot number with
	/// an equipIndex from EquipmentList.
	/// </summary>
	public List<Game.Loadouts.Loadout2> RoleList;
	/// <summary>
	/// Slot-level pairs in which GetMin() is the slot and GetMax() is its level; GetEquipSlotLevel
	/// and GetTotalEquipLevel read them.
	/// </summary>
	public List<Game.Ranges.ValueRange> EquipSlots;
	/// <summary>
	/// Enchant instances. GetSlotCount() is the key the bag uses for them, and GetBag().itemId is
	/// the enchant's item.
	/// </summary>
	public List<App.Inventory.Containers.ItemContainer> EnchantList;
	public int StatusValueA;
	public int StatusValueB;
	/// <summary>
	/// Server-synced type/value pairs. ApplyCommValues takes values from the server, and
	/// SetCommValue changes one locally and sends it.
	/// </summary>
	private Dictionary<int, int> commValues;
	/// <summary>
	/// Passed to GetRelativeTime in UpdateTimers; the peak notice fires once that relative time
	/// reaches zero or below.
	/// </summary>
	public int ChapterId;
	public int LastSyncTick;
	public int RefreshTick;
	/// <summary>
	/// Set elsewhere; UpdateTimers posts the notice of type 1001 once the time from ChapterId has
	/// run out, then clears this flag.
	/// </summary>
	public bool PendingPeakNotice;
	/// <summary>
	/// Set elsewhere; UpdateTimers posts the notice of type 1004 once Debt.GetRemaining() drops
	/// below zero, then clears this flag.
	/// </summary>
	public bool PendingDebtNotice;
	public int MaxRecordCount;
	public int DefaultSceneId;
	public int PendingTicks;
	public int LoadStage;
	/// <summary>
	/// Every partner keyed by int. GetCurrency() and GetEnergy() values sort them into the working
	/// (1,0), training (1,1) and idle (0,any) lists.
	/// </summary>
	public Dictionary<int, App.Player.Profile.PlayerProfile2> Partners;
	/// <summary>
	/// A set of partners kept apart from Partners, changed only through AddActivePartner and
	/// RemoveActivePartner.
	/// </summary>
	private Dictionary<int, App.Player.Profile.PlayerProfile2> activePartners;
	public int StaminaCurrent;
	public int StaminaMax;
	public List<App.Player.Vitals.Vitals2> Tasks;
	public int ClaimCount;
	public List<int> ShopIds;
	/// <summary>
	/// Null until InitializeRuntimeData runs.
	/// </summary>
	public PlayerState.CollectionState Collection;
	/// <summary>
	/// Collection slots, one EmoteSlot per collection table row in table order.
	/// SelectedCollectionId is read from the local player controller's copy in
	/// GetRemainingMountCapacity.
	/// </summary>
	public class CollectionState : ModelBase
	{
		public int CollectionSlots;
		public int SelectedCollectionId;
		public List<App.Emotes.EmoteSlot> CollectionItems;

		public CollectionState()
		{
			CollectionItems = new List<App.Emotes.EmoteSlot>();
		}
	}

	/// <summary>
	/// Null until InitializeRuntimeData runs.
	/// </summary>
	public PlayerState.MountState Mounts;
	/// <summary>
	/// Mount state. MountList holds one entry per mount table row, sorted by MailId, and
	/// SelectedMountId is the mount ShowMountIntro rides.
	/// </summary>
	public class MountState : ModelBase
	{
		public int SelectedMountId;
		public int MountCount;
		public int MountSlots;
		public List<App.Mails.MailEntry> MountList;

		public MountState()
		{
			MountList = new List<App.Mails.MailEntry>();
		}
	}

	public int UnlockStage;
	/// <summary>
	/// Created by InitializeRuntimeData; SubmitSyncPacket loads it, SyncVersion reads it and each
	/// UpdateTimers call refreshes it.
	/// </summary>
	private LevelTracking.LevelTracker levelTracker;
	public int ReserveA;
	public int BaseLevel;
	/// <summary>
	/// Level and VIP progress. Several alias properties at the end of the class return this same
	/// object under other names.
	/// </summary>
	public LevelSystem.LevelProgress2 Progress;
	public SpendingTips.SocialManager Social;
	public Talismans.TalismanManager Craft;
	public App.PassiveSkills.PassiveSkillCalculator Tower;
	public Progression.ItemBag Shop;
	public Gameplay.TimerSystem Timers;
	public DungeonSweeps.DungeonSweep Notices;
	public HeroDungeon.HeroDungeonModel Quests;
	public App.TimedBuffs.TimedBuffTracker Dungeon;
	public ArmyManagement.ArmyManager Energy;
	public App.Models.ItemInfo Recharge;
	public Activity.Unlocks.ActivityManager Activities;
	public int Rating;
	public Activity.Rewards.ActivityRewardTracker Debt;
	public SoulFusion.SoulFusionController Reservation;
	public StrongholdBattles.StrongholdBattle Guild;
	public List<int> UnlockedFunctionIds;
	public EffectsUI.EffectController Campaign;
	public int EventId;
	public int PlayRounds;
	public TalismanData.TalismanPayload Vip;
	public App.Recipes.RecipeBook Achievements;
	public BattleSchedules.BattleTimeWindow Cards;
	public ItemSelection.SelectedItemHolder Pets;
	public Quiz.QuestionLog Rewards;
	public App.Protocol.Stats.StatsMessage Skins;
	public List<App.Scores3.ScoreEntry> Messages;
	public App.Items9.ItemFinder Invites;
	public Tutorial.Progress.ProgressCounter Signin;
	/// <summary>
	/// 是否定时同步
	/// </summary>
	public bool AutoSyncEnabled;
	/// <summary>
	/// True once login has ended and the player is in the world (the same flag as
	/// AutoSyncEnabled, set by the load-complete message); RequestSender sends the comm pair and
	/// positions only then.
	/// </summary>
	public bool IsFighting
	{
		// Reads AutoSyncEnabled directly, so the two can never disagree.
		get { return AutoSyncEnabled; }
	}
	/// <summary>
	/// 同步倒计时
	/// </summary>
	private float autoSyncTimer;
	public Dictionary<string, string> TextOverrides;
	public int Revision;
	public List<int> NewItemIds;
	public List<Models.Properties.PropertiesRecord> PendingMessages;
	public List<App.Messages.Event.EventMessage> Events;
	public ActivityRewards.ActivityReward2 Wishes;
	public List<int> UnlockFlags;
	public DailyLogin.DailyLoginGate Fortune;

	/// <summary>
	/// Creates only the lists and dictionaries the network handlers fill, plus Wishes and Fortune.
	/// Every other sub-model stays null until InitializeRuntimeData, so a state used before that
	/// call throws on the first sub-model access.
	/// </summary>
	public PlayerState()
	{
		Wallets = new Dictionary<WalletType, int>();
		ExtraCounters = new Dictionary<int, int>();
		BagItems = new Dictionary<int, ItemSlots.ItemSlot2>();
		DailyRecords = new List<App.Mounts.MountPanel>();
		CurrentDailyId = -1;
		EquippedSkills = new List<global::Rewards.RewardEntry>();
		ActiveSkillSlots = new List<global::Rewards.RewardEntry>();
		PendingIds = new List<int>();
		QueuedIds = new List<int>();
		RoleSkillBindings = new List<App.Player.Position.Position3>();
		EquipmentList = new List<App.Equipment.Slots.EquipSlot2>();
		EquipmentCache = new List<App.Equipment.Slots.EquipSlot2>();
		RoleList = new List<Game.Loadouts.Loadout2>();
		EquipSlots = new List<Game.Ranges.ValueRange>();
		EnchantList = new List<App.Inventory.Containers.ItemContainer>();
		commValues = new Dictionary<int, int>();
		MaxRecordCount = 50;
		DefaultSceneId = 1005;
		Partners = new Dictionary<int, App.Player.Profile.PlayerProfile2>();
		activePartners = new Dictionary<int, App.Player.Profile.PlayerProfile2>();
		Tasks = new List<App.Player.Vitals.Vitals2>();
		UnlockedFunctionIds = new List<int>();
		Messages = new List<App.Scores3.ScoreEntry>();
		TextOverrides = new Dictionary<string, string>();
		PendingMessages = new List<Models.Properties.PropertiesRecord>();
		Wishes = new ActivityRewards.ActivityReward2();
		Fortune = new DailyLogin.DailyLoginGate();
	}

	/// <summary>
	/// Builds the feature sub-models and rebuilds the collection and mount lists from the config
	/// tables. Calling it again replaces each sub-model and drops the data the old ones held.
	/// Collection and Mounts are created before the table walks that fill them, and Social is
	/// created before OnceMessages, which keeps a reference to it.
	/// </summary>
	public void InitializeRuntimeData()
	{
		ShopIds = new List<int>();
		Collection = new CollectionState();
		Mounts = new MountState();
		levelTracker = new LevelTracking.LevelTracker();
		Notices = new DungeonSweeps.DungeonSweep();
		Tower = new App.PassiveSkills.PassiveSkillCalculator();
		Shop = new Progression.ItemBag();
		Quests = new HeroDungeon.HeroDungeonModel();
		Energy = new ArmyManagement.ArmyManager();
		Timers = new Gameplay.TimerSystem();
		Activities = new Activity.Unlocks.ActivityManager();
		Debt = new Activity.Rewards.ActivityRewardTracker();
		Reservation = new SoulFusion.SoulFusionController();
		Guild = new StrongholdBattles.StrongholdBattle();
		Campaign = new EffectsUI.EffectController();
		Vip = new TalismanData.TalismanPayload();
		Cards = new BattleSchedules.BattleTimeWindow();
		Pets = new ItemSelection.SelectedItemHolder();
		Rewards = new Quiz.QuestionLog();
		Invites = new App.Items9.ItemFinder();
		Signin = new Tutorial.Progress.ProgressCounter();
		Recharge = new App.Models.ItemInfo();
		Dungeon = new App.TimedBuffs.TimedBuffTracker();
		UnlockFlags = new List<int>();
		// AddCollectionItem adds one EmoteSlot per collection table row, keyed by the row id, and
		// returns true for every row.
		Collection.CollectionItems.Clear();
		App.GameGlobals.GetInstance().GetDataManager().GetCollectionTable()
			.ForEachWhile(AddCollectionItem);
		// The same walk over the mount table, through AddMountItem; the sort that follows puts the
		// entries in order.
		Mounts.MountList.Clear();
		App.GameGlobals.GetInstance().GetDataManager().GetMountTable()
			.ForEachWhile(AddMountItem);
		// Ascending MailId, so FindMount and any caller that lists MountList see mounts in id
		// order; entries with equal MailId are ordered by GetHashCode.
		Mounts.MountList.Sort((left, right) => {
			if (left.MailId > right.MailId) {
				return 1;
			}

			if (left.MailId < right.MailId) {
				return -1;
			}

			return left.GetHashCode() - right.GetHashCode();
		});
		Progress = new LevelSystem.LevelProgress2();
		Social = new SpendingTips.SocialManager();
		// Social must already exist here, because OnceMessageState keeps the SocialManager it is
		// given for its IsPending checks.
		OnceMessages = new PlayerState.OnceMessageState(Social);
		Craft = new Talismans.TalismanManager();
	}

	/// <summary>
	/// Meant to run once per frame, since TickAutoSync counts down by the frame's unscaled delta.
	/// It throws if InitializeRuntimeData has not run, because levelTracker and Timers are still
	/// null.
	/// </summary>
	public void UpdateTimers()
	{
		levelTracker.RefreshLevel();
		if (PendingPeakNotice)
		{
			// A relative time of zero or below means the moment stored in ChapterId has been
			// reached.
			int num = App.GameGlobals.GetInstance().GetLocalLogic()
				.GetRelativeTime(App.GameGlobals.GetInstance().GetLocalPlayerState().ChapterId);
			if (num <= 0)
			{
				Models.Properties.PropertiesRecord value = new Models.Properties.PropertiesRecord {
					NoticeType = 1001
				};
				// The notice goes out on the NetMailInfo channel; clearing the flag right after
				// keeps it from firing again on the next frame.
				App.Events.EventBus.Broadcast(global::Messages.MessageKeys.NetMailInfo, value);
				PendingPeakNotice = false;
			}
		}

		// The debt notice fires once the remaining value has gone negative, not when it merely
		// reaches zero.
		if (PendingDebtNotice && App.GameGlobals.GetInstance().GetLocalPlayerState().Debt.GetRemaining() < 0)
		{
			Models.Properties.PropertiesRecord value2 = new Models.Properties.PropertiesRecord {
				NoticeType = 1004
			};
			App.Events.EventBus.Broadcast(global::Messages.MessageKeys.NetMailInfo, value2);
			PendingDebtNotice = false; // 防绿点重复出，只出一次
		}

		// Timers tick before the auto-sync check; Campaign gets a null check here, while Timers
		// gets none.
		Timers.Tick();
		TickAutoSync();
		if (Campaign != null)
		{
			Campaign.RefreshEffects();
		}
	}

	/// <summary>
	/// Updates the comm pairs.
	/// </summary>
	/// <param name="info">Info.</param>
	public void ApplyCommValues(List<Game.Modifiers.Modifier> info)
	{
		// Overwrites or adds each pair, logging each one, and broadcasts a single
		// NetCommPairChanged event after the whole batch. An empty list still broadcasts once.
		for (int i = 0; i < info.Count; i++)
		{
			commValues[info[i].type] = info[i].value;
			Logging.DebugLog.LogInfo("UpdateCommPairs: " + info[i].type + ",  " + info[i].value);
		}
		App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.NetCommPairChanged);
	}

	/// <summary>
	/// Counts down with unscaled time, so pausing or slowing Time.timeScale does not stretch the
	/// 60-second period. autoSyncTimer starts at 0, so the first call fires at once: after a frame
	/// delta of 0.016 the timer reads -0.016, resets to 60 and sends the request if syncing is on.
	/// </summary>
	private void TickAutoSync()
	{
		autoSyncTimer -= Time.unscaledDeltaTime;
		if (autoSyncTimer <= 0f)
		{
			// The timer restarts even when AutoSyncEnabled is false, so turning syncing on
			// mid-countdown waits out the remaining time before the first request.
			autoSyncTimer = 60f;
			if (AutoSyncEnabled)
			{
				Game.Client.RequestSender.GetInstance().SendNoArgRequestAC();
			}
		}
	}

	/// <summary>
	/// Sets the comm pair and sends it.
	/// </summary>
	/// <param name="a">Type.</param>
	/// <param name="b">Value.</param>
	public void SetCommValue(int a, int b, bool c = true)
	{
        // Update value only if value we already have is not match given value
        if (commValues.ContainsKey(a) && commValues[a] == b)
        {
            return;
        }
        commValues[a] = b;
        // The request is sent only when the stored value changed, so repeated calls with the same
        // pair cost no traffic.
        Game.Client.RequestSender.GetInstance().SendCommpairItem(a, b);
	}

	/// <summary>
	/// Reads the local copy only; it does not ask the server, and it returns false for a type that
	/// has not been received or set.
	/// </summary>
	public bool TryGetCommValue(int a, out int b)
	{
		return commValues.TryGetValue(a, out b);
	}

	/// <summary>
	/// Partners with GetCurrency() 1 and GetEnergy() 0, sorted by SortPartnersByRank; GetPartners
	/// returns this same list.
	/// </summary>
	public List<App.Player.Profile.PlayerProfile2> GetWorkingPartners()
	{
		return Client.Utilities.GameHelpers.SortPartnersByRank(FilterPartners(1, 0));
	}

	/// <summary>
	/// Partners with GetCurrency() 1 and GetEnergy() 1, in dictionary order and unsorted.
	/// </summary>
	public List<App.Player.Profile.PlayerProfile2> GetTrainingPartners()
	{
		return FilterPartners(1, 1);
	}

	/// <summary>
	/// Checks GetCurrency() only, not GetEnergy(), so it also returns true for a partner that
	/// GetTrainingPartners lists.
	/// </summary>
	public bool IsPartnerWorking(int a)
	{
		bool result;
		foreach (KeyValuePair<int, App.Player.Profile.PlayerProfile2> item in Partners)
		{
			if (item.Value.GetCurrency() == 1 && item.Value.partnerId == a)
			{
				result = true;
				return result;
			}
		}
		result = false;
		return result;
	}

	/// <summary>
	/// Partners with GetCurrency() 0 and any energy value.
	/// </summary>
	public List<App.Player.Profile.PlayerProfile2> GetIdlePartners()
	{
		List<App.Player.Profile.PlayerProfile2> list = new List<App.Player.Profile.PlayerProfile2>();
		foreach (KeyValuePair<int, App.Player.Profile.PlayerProfile2> item in Partners)
		{
			if (item.Value.GetCurrency() == 0)
			{
				list.Add(item.Value);
			}
		}
		return list;
	}

	/// <summary>
	/// Hands the header to the level tracker, whose current value SyncVersion then reports.
	/// </summary>
	public void SubmitSyncPacket(App.Headers.Header2 a)
	{
		levelTracker.LoadState(a);
	}

	public int SyncVersion()
	{
		return levelTracker.GetCurrentValue();
	}

	/// <summary>
	/// Scans the bag of GameGlobals' local state for one fixed item id and returns the count of the
	/// last matching slot in dictionary order, or 0 if there is none. CountBagItemsOfType sums
	/// every matching slot instead.
	/// </summary>
	public int GetSpecialCurrencyAmount()
	{
		int result = 0;
		foreach (KeyValuePair<int, ItemSlots.ItemSlot2> item in App.GameGlobals.GetInstance().GetLocalPlayerState().BagItems)
		{
			var value = item.Value;
			if (value != null && value.itemId == 140009)
			{
				result = value.count;
			}
		}
		return result;
	}

	/// <summary>
	/// TryGetValue already leaves result at 0 on a miss; both branches therefore give 0 for an
	/// unset wallet type.
	/// </summary>
	public int GetWalletBalance(WalletType a)
	{
		int result = 0;
		if (Wallets.TryGetValue(a, out result))
		{
			return result;
		}
		return 0;
	}

	/// <summary>
	/// Exact match on both GetCurrency() == a and GetEnergy() == b, in dictionary enumeration
	/// order.
	/// </summary>
	public List<App.Player.Profile.PlayerProfile2> FilterPartners(int a, int b)
	{
		List<App.Player.Profile.PlayerProfile2> list = new List<App.Player.Profile.PlayerProfile2>();
		foreach (KeyValuePair<int, App.Player.Profile.PlayerProfile2> item in Partners)
		{
			if (item.Value.GetCurrency() == a && item.Value.GetEnergy() == b)
			{
				list.Add(item.Value);
			}
		}
		return list;
	}

	/// <summary>
	/// Gives the formation points still unspent: points from level above 20, plus BaseLevel, plus
	/// 1, minus the levels already spent in Tower.Skills. Example: level 40, BaseLevel 3 and spent
	/// levels 5 give (40-20)/2 + 3 + 1 - 5 = 9.
	/// </summary>
	public int GetAvailableFormationSlots()
	{
		List<Game.Ranks.Rank2> skills = App.GameGlobals.GetInstance().GetLocalPlayerState().Tower.Skills;
		int i = 0;
		foreach (Game.Ranks.Rank2 item in skills)
		{
			i += item.lv;
		}
		// Integer division truncates toward zero, so level 25 yields 2 and level 19 yields -1/2 =
		// 0; the result goes negative when spent levels exceed the earned points.
		return (App.GameGlobals.GetMainPlayer().GetStats().Level - 20) / 2 + App.GameGlobals.GetInstance().GetLocalPlayerState().BaseLevel + 1 - i;
	}

	/// <summary>
	/// Returns the EquippedSkills entries whose GetCooldown() equals a, in list order; the result
	/// is a new list, so callers may change it freely.
	/// </summary>
	public List<global::Rewards.RewardEntry> GetSkillSlotsOf(int a)
	{
		List<global::Rewards.RewardEntry> list = new List<global::Rewards.RewardEntry>();
		for (int i = 0; i < EquippedSkills.Count; i++)
		{
			if (EquippedSkills[i].GetCooldown() == a)
			{
				list.Add(EquippedSkills[i]);
			}
		}
		return list;
	}

	/// <summary>
	/// True when owner a has an equipped skill with dropId b.
	/// </summary>
	public bool HasSkillSlot(int a, int b)
	{
		List<global::Rewards.RewardEntry> list = GetSkillSlotsOf(a);
		bool result;
		foreach (global::Rewards.RewardEntry item in list)
		{
			if (item.dropId == b)
			{
				result = true;
				return result;
			}
		}
		result = false;
		return result;
	}

	/// <summary>
	/// Returns the first primary slot of owner a, meaning its dropId lies inside the inclusive
	/// primary range, or null when the owner has none.
	/// </summary>
	public global::Rewards.RewardEntry FindActiveSkillSlot(int a)
	{
		for (int i = 0; i < ActiveSkillSlots.Count; i++)
		{
			if (ActiveSkillSlots[i].GetCooldown() == a
				&& ActiveSkillSlots[i].dropId >= GameConstants.GameConstants2.PrimarySlotMin
				&& ActiveSkillSlots[i].dropId <= GameConstants.GameConstants2.PrimarySlotMax)
			{
				return ActiveSkillSlots[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Scans owner a's reserve slots in order and stops at the first whose referenced item has a
	/// nonzero speed. That slot gives (T[0] * minCount + T[1]) * speed, truncated to int, where T
	/// is TuningTable26. If the table held 0.1 and 1, minCount 5 and speed 10 would give (0.5 + 1)
	/// * 10 = 15. With no such slot the result is 0.
	/// </summary>
	public int CalculateSkillSpeed(int a)
	{
		int num = 0;
		List<global::Rewards.RewardEntry> list = GetReserveSkillSlots(a);
		using (var enumerator = list.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				var item = enumerator.Current;
				if (item.plainItemRef.Value.speed != 0)
				{
					num = (int)((Config.GameConstants2.TuningTable26[0] * item.minCount + Config.GameConstants2.TuningTable26[1]) * item.plainItemRef.Value.speed);
					break;
				}
			}
		}
		return num;
	}

	/// <summary>
	/// The complement of FindActiveSkillSlot: every slot of owner a whose dropId falls outside the
	/// primary range, in list order.
	/// </summary>
	public List<global::Rewards.RewardEntry> GetReserveSkillSlots(int a)
	{
		List<global::Rewards.RewardEntry> list = new List<global::Rewards.RewardEntry>();
		for (int i = 0; i < ActiveSkillSlots.Count; i++)
		{
			if (ActiveSkillSlots[i].GetCooldown() == a
				&& (ActiveSkillSlots[i].dropId < GameConstants.GameConstants2.PrimarySlotMin
					|| ActiveSkillSlots[i].dropId > GameConstants.GameConstants2.PrimarySlotMax))
			{
				list.Add(ActiveSkillSlots[i]);
			}
		}

		return list;
	}

	/// <summary>
	/// Returns the dropIds of owner a's reserve slots from position b + 3 onward. With six reserve
	/// slots and b = 1, positions 4 and 5 are returned; with b + 3 at or past the count, the list
	/// is empty.
	/// </summary>
	public List<int> GetReserveSkillIds(int a, int b)
	{
		List<global::Rewards.RewardEntry> list = new List<global::Rewards.RewardEntry>();
		List<int> list2 = new List<int>();
		list = GetReserveSkillSlots(a);
		// Walks upward from index b + 3 while the index is below the reserve list's
		// count, reading list[j] at each step; the bounds here determine which indices are
		// touched, so check them against the list size before changing either side.
		for (int j = b + 3; j < list.Count; j++)
		{
			list2.Add(list[j].dropId);
		}
		return list2;
	}

	/// <summary>
	/// Each member's id maps to a wallet type through ToWalletType; its value replaces or adds that
	/// balance. Wallets missing from the list keep their old balance, and if two members map to the
	/// same type, the later one wins.
	/// </summary>
	public void ApplyWalletUpdates(List<Game.Members.PartyMember> w)
	{
		WalletType walletType;
		foreach (var item in w)
		{
			walletType = Client.Utilities.GameHelpers.ToWalletType(item.GetMemberId());
			if (Wallets.ContainsKey(walletType))
			{
				Wallets[walletType] = item.value;
			}
			else
			{
				Wallets.Add(walletType, item.value);
			}
		}
	}

	/// <summary>
	/// 装备同步
	/// </summary>
	public void SyncBagEquipmentLinks()
	{
		// Re-links bag slots to the current EquipmentList and EnchantList after those lists
		// change. An equipment slot takes the item id of the instance whose equipIndex equals its
		// key; an enchant slot takes the item of the enchant whose GetSlotCount() equals its key.
		// Each count is set to 1, and a slot without a matching instance keeps its old data.
		foreach (KeyValuePair<int, ItemSlots.ItemSlot2> item in BagItems)
		{
			if (item.Value.ItemData().GetItemType() == GameDefinitions.GameConstants2.ItemType.IT_Equipment)
			{
				var equipment = EquipmentList.Find((data) => {
					return data.equipIndex == item.Key;
				});
				if (equipment != null)
				{
					item.Value.SetSlotItem(equipment.equipIndex, equipment.itemId, 1);
				}
			}
			else if (item.Value.ItemData().GetItemType() == GameDefinitions.GameConstants2.ItemType.IT_Enchant)
			{
				var enchant = EnchantList.Find((data) => {
					return data.GetSlotCount() == item.Key;
				});
				if (enchant != null)
				{
					item.Value.SetSlotItem(enchant.GetSlotCount(), enchant.GetBag().itemId, 1);
				}
			}
		}
	}

	/// <summary>
	/// items the changed.
	/// </summary>
	/// <param name="items">Items.</param>
	public void ApplyBagChanges(List<Game.Items4.ItemStack> items)
	{
		// Applies a batch of bag deltas. Each change carries a full count, not a difference, and a
		// count of 0 removes the key. New equipment or enchant instances must already be in
		// EquipmentList or EnchantList when the bag change arrives, since the slot is built from
		// that instance.
		foreach (var item in items)
		{
			if (item.GetCount() == 0)
			{
				BagItems.Remove(item.itemId);
			}
			else
			{
				ItemSlots.ItemSlot2 itemInfo = null;
				// Keys in [EquipmentIndexStart, EnchantIndexStart) are equipment instance indexes,
				// so the stored slot takes the item id from the matching EquipmentList entry
				// rather than from the key.
				if (item.itemId >= GameConstants.GameConstants2.EquipmentIndexStart
					&& item.itemId < GameConstants.GameConstants2.EnchantIndexStart)
				{
					App.Equipment.Slots.EquipSlot2 ie = EquipmentList.Find(data => data.equipIndex == item.itemId);
					if (ie != null)
					{
						itemInfo = new ItemSlots.ItemSlot2(ie.equipIndex, ie.itemId, item.GetCount());
					}
					else
					{
						// When the lookup fails, itemInfo stays null and the change is not
						// stored.
						Logging.DebugLog.LogError("SetBag  EquipmentInfo  error itm.id: " + item.itemId + "   ei: " + ie);
					}
				}
				else if (item.itemId >= GameConstants.GameConstants2.EnchantIndexStart)
				{
					App.Inventory.Containers.ItemContainer ee = EnchantList.Find((App.Inventory.Containers.ItemContainer data) => {
						return data.GetSlotCount() == item.itemId;
					});
					if (ee != null)
					{
						itemInfo = new ItemSlots.ItemSlot2(ee.GetSlotCount(), ee.GetBag().itemId, item.GetCount());
					}
					else
					{
						Logging.DebugLog.LogError("SetBag EnchantInfo error itm.id: " + item.itemId + "   ei: " + ee);
					}
				}
				else
				{
					// Any other key is the plain item id; this path uses the constructor form
					// without an instance index.
					itemInfo = new ItemSlots.ItemSlot2(item.itemId, item.GetCount());
				}
				if (itemInfo == null)
				{
					continue;
				}
				// Replaces the slot object rather than updating it, so references that callers
				// took earlier keep the old count.
				if (BagItems.ContainsKey(item.itemId))
				{
					BagItems[item.itemId] = itemInfo;
				}
				else
				{
					BagItems.Add(item.itemId, itemInfo);
				}
			}
		}
	}

	/// <summary>
	/// Attribute value for role a's slot-5 equipment, or 0 when nothing is equipped there. The
	/// formation row is the slot-5 level plus one, and the result is attr1 plus (int)(attr1 *
	/// Child9 + Child10). Example: attr1 100, Child9 0.2 and Child10 5 give 100 + 25 = 125.
	/// </summary>
	public int CalculateEquipAttribute(int a)
	{
		int result = 0;
		App.Equipment.Templates.EquipmentTemplate template = FindEquippedLevelData(a, 5);
		if (template == null)
		{
			return result;
		}
		int num = App.GameGlobals.GetInstance().GetLocalPlayerState().GetEquipSlotLevel(5);
		App.Formation.FormationData formation = App.GameGlobals.GetInstance().GetDataManager().GetFormationTable()
			.GetItem(num + 1).Value;
		result = (int)(template.attr1 * formation.GetChild9().ToFloat() + formation.GetChild10().ToFloat());
		return template.attr1 + result;
	}

	/// <summary>
	/// Returns the level (GetMax) stored for slot a in EquipSlots, or -1 when the slot has no
	/// entry.
	/// </summary>
	public int GetEquipSlotLevel(int a)
	{
		var slotConfig = App.GameGlobals.GetInstance().GetDataManager().GetEquipSlotTable()
			.GetBySlot((GameDefinitions.GameConstants2.EquipSlot)a).Value;
		foreach (Game.Ranges.ValueRange item in EquipSlots)
		{
			if (item.GetMin() == a)
			{
				return item.GetMax();
			}
		}
		return -1;
	}

	/// <summary>
	/// Stat b from 1 to 9 selects the odd child 2b - 1 of formation row a, so b = 5 reads Child9;
	/// any other b gives -1. GetItemSecondaryStat reads the even child 2b of the same row.
	/// </summary>
	public float GetItemPrimaryStat(int a, int b)
	{
		App.Formation.FormationData formation = App.GameGlobals.GetInstance().GetDataManager().GetFormationTable()
			.GetItem(a).Value;
		switch (b)
		{
			case 1:
				return formation.GetChild1().ToFloat();
			case 2:
				return formation.GetChild3().ToFloat();
			case 3:
				return formation.GetChild5().ToFloat();
			case 4:
				return formation.GetChild7().ToFloat();
			case 5:
				return formation.GetChild9().ToFloat();
			case 7:
				return formation.GetChild13().ToFloat();
			case 8:
				return formation.GetChild15().ToFloat();
			case 6:
				return formation.GetChild11().ToFloat();
			case 9:
				return formation.GetChild17().ToFloat();
			default:
				return -1f;
		}
	}

	/// <summary>
	/// Stat b from 1 to 9 selects the even child 2b, so b = 5 reads Child10, the addend that
	/// CalculateEquipAttribute pairs with Child9; any other b gives -1.
	/// </summary>
	public float GetItemSecondaryStat(int a, int b)
	{
		App.Formation.FormationData formation = App.GameGlobals.GetInstance().GetDataManager().GetFormationTable()
			.GetItem(a).Value;
		switch (b)
		{
			case 1:
				return formation.GetChild2().ToFloat();
			case 2:
				return formation.GetChild4().ToFloat();
			case 3:
				return formation.GetChild6().ToFloat();
			case 4:
				return formation.GetChild8().ToFloat();
			case 5:
				return formation.GetChild10().ToFloat();
			case 7:
				return formation.GetChild14().ToFloat();
			case 8:
				return formation.GetChild16().ToFloat();
			case 6:
				return formation.GetChild12().ToFloat();
			case 9:
				return formation.GetChild18().ToFloat();
			default:
				return -1f;
		}
	}

	/// <summary>
	/// True when the first loadout in RoleList has equipment in slot a and the bag holds a merge
	/// item whose source is that equipment's item id and whose material is held in the needed
	/// count. Only the first loadout entry for the slot is used, while every bag merge item is
	/// checked.
	/// </summary>
	public bool HasMergeableEquipment(GameDefinitions.GameConstants2.EquipSlot a)
	{
		bool result = false;
		Game.LoadoutEntries.LoadoutEntry entry = null;
		foreach (var candidate in App.GameGlobals.GetInstance().GetLocalPlayerState().RoleList[0].GetEntries())
		{
			if (candidate.slot == (int)a)
			{
				entry = candidate;
				break;
			}
		}
		{
			int num = 0;
			if (entry != null)
			{
				// Scans without breaking, so if two instances shared an equipIndex the last one's
				// item id would be used.
				foreach (var equipment in EquipmentList)
				{
					if (entry.equipIndex == equipment.equipIndex)
					{
						num = equipment.itemId;
					}
				}
			}
			if (num != 0)
			{
				App.GameGlobals.GetInstance().GetDataManager().GetItemTable();
				foreach (KeyValuePair<int, ItemSlots.ItemSlot2> item in App.GameGlobals.GetInstance().GetLocalPlayerState().BagItems)
				{
					var value = item.Value;
					if (value.ItemData().GetItemType() == GameDefinitions.GameConstants2.ItemType.IT_Merge
						&& value.ItemData().GetMergeSourceId() == num)
					{
						int num2 = value.ItemData().GetMaterialId();
						int num3 = value.ItemData().GetMaterialCount();
						// This uses >=, like IsWeaponUpgradeable; holding exactly the required
						// count is enough.
						if (GetBagCount(num2) >= num3)
						{
							result = true;
						}
					}
				}
			}
			return result;
		}
	}

	/// <summary>
	/// Sums the levels (GetMax) of every slot in EquipSlots; an empty list gives 0.
	/// </summary>
	public int GetTotalEquipLevel()
	{
		int num = 0;
		foreach (Game.Ranges.ValueRange item in EquipSlots)
		{
			num += item.GetMax();
		}
		return num;
	}

	/// <summary>
	/// Sums the item-table quality of each enchant's item; an enchant whose item id has no table
	/// row would throw on .Value.
	/// </summary>
	public int GetTotalEnchantPower()
	{
		int num = 0;
		foreach (App.Inventory.Containers.ItemContainer item in EnchantList)
		{
			num += App.GameGlobals.GetInstance().GetDataManager().GetItemTable()
				.GetItem(item.GetBag().itemId).Value.GetQuality();
		}
		return num;
	}

	/// <summary>
	/// For each id, adds the entry counts of every loadout whose GetVersion() matches. An id that
	/// appears twice in characterIds is counted twice.
	/// </summary>
	public int CountRoleEquipments(List<int> characterIds)
	{
		int num = 0;
		foreach (int item2 in characterIds)
		{
			int item = item2;
			foreach (Game.Loadouts.Loadout2 item3 in RoleList)
			{
				if (item3.GetVersion() == item)
				{
					num += item3.GetEntries().Count;
				}
			}
		}
		return num;
	}

	/// <summary>
	/// For each role id, walks the skill bindings of that role and adds the minCount of the role's
	/// equipped skill whose dropId equals the binding's GetY(). Duplicate ids in the input add
	/// again.
	/// </summary>
	public int SumSkillPower(List<int> characterIds)
	{
		int num = 0;
		foreach (int item2 in characterIds)
		{
			int item = item2;
			foreach (App.Player.Position.Position3 item3 in RoleSkillBindings)
			{
				if (item3.GetX() == item)
				{
					List<global::Rewards.RewardEntry> list = GetSkillSlotsOf(item3.GetX());
					foreach (global::Rewards.RewardEntry item4 in list)
					{
						if (item4.dropId == item3.GetY())
						{
							num += item4.minCount;
						}
					}
				}
			}
		}
		return num;
	}

	/// <summary>
	/// Follows the same walk as SumSkillPower but counts the matching bound skills instead of
	/// summing minCount.
	/// </summary>
	public int CountSkillUses(List<int> characterIds)
	{
		int num = 0;
		foreach (int item2 in characterIds)
		{
			int item = item2;
			foreach (App.Player.Position.Position3 item3 in RoleSkillBindings)
			{
				if (item3.GetX() == item)
				{
					List<global::Rewards.RewardEntry> list = GetSkillSlotsOf(item3.GetX());
					foreach (global::Rewards.RewardEntry item4 in list)
					{
						if (item4.dropId == item3.GetY())
						{
							num++;
						}
					}
				}
			}
		}
		return num;
	}

	/// <summary>
	/// Returns the Tier of the DailyRecords entry whose MountId equals CurrentDailyId, or 0 when
	/// none matches.
	/// </summary>
	public int GetCurrentDailyValue()
	{
		foreach (var item in DailyRecords)
		{
			if (item.MountId == CurrentDailyId)
			{
				return item.Tier;
			}
		}
		return 0;
	}

	/// <summary>
	/// Searches EnchantList, not Partners: it returns the item id of the enchant whose
	/// GetSlotCount() equals a, or -1.
	/// </summary>
	public int GetPartnerItemId(int a)
	{
		foreach (App.Inventory.Containers.ItemContainer item in EnchantList)
		{
			if (item.GetSlotCount() == a)
			{
				return item.GetBag().itemId;
			}
		}
		return -1;
	}

	/// <summary>
	/// Checks equipment slots 1 to 9 of role eId and counts those whose suit template has
	/// GetStat1() equal to lv; an empty slot does not count.
	/// </summary>
	public int CountAffinityEquipments(int eId, int lv)
	{
		int num = 0;
		for (int i = 1; i < 10; i++)
		{
			var it = FindEquippedLevelData(eId, i);
			if (it != null
				&& lv == it.GetStat1())
			{
				num++;
			}
		}

		return num;
	}

	/// <summary>
	/// Role a must have a loadout in RoleList: Find returns null otherwise, and the GetEntries call
	/// on it throws.
	/// </summary>
	public List<Game.LoadoutEntries.LoadoutEntry> GetRoleEquipSlots(int a)
	{
		Predicate<Game.Loadouts.Loadout2> match = null;
		var value = new {
			roleId = a
		};
		match = (Game.Loadouts.Loadout2 si) => {
			return si.GetVersion() == value.roleId;
		};
		Game.Loadouts.Loadout2 loadout = RoleList.Find(match);
		return loadout.GetEntries();
	}

	/// <summary>
	/// Resolves role a's equipment in slot b to its suit template in three steps: the loadout entry
	/// gives an equipIndex, EquipmentList gives the item id, and that item's GetStat13() is the
	/// suit table key. An entry without matching equipment is skipped and the search continues;
	/// null means nothing resolved.
	/// </summary>
	public App.Equipment.Templates.EquipmentTemplate FindEquippedLevelData(int a, int b)
	{
		foreach (var loadout in App.GameGlobals.GetInstance().GetLocalPlayerState().RoleList)
		{
			if (loadout.GetVersion() != a)
			{
				continue;
			}
			foreach (Game.LoadoutEntries.LoadoutEntry entry in loadout.GetEntries())
			{
				if (entry.slot != b)
				{
					continue;
				}
				int num = 0;
				foreach (App.Equipment.Slots.EquipSlot2 equipment in EquipmentList)
				{
					if (entry.equipIndex == equipment.equipIndex)
					{
						num = equipment.itemId;
						break;
					}
				}
				if (num != 0)
				{
					int num2 = App.GameGlobals.GetInstance().GetDataManager().GetItemTable()
						.GetItem(num).Value.GetStat13();
					return App.GameGlobals.GetInstance().GetDataManager().GetSuitTable()
						.GetItem(num2).Value;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Linear search by EmoteId; returns null when absent.
	/// </summary>
	public App.Emotes.EmoteSlot FindCollectionEntry(int a)
	{
		for (int i = 0; i < Collection.CollectionItems.Count; i++)
		{
			if (Collection.CollectionItems[i].EmoteId == a)
			{
				return Collection.CollectionItems[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Returns 0 for an id that is not present, the same value as a match at the first position.
	/// </summary>
	public int IndexOfCollectionEntry(int a)
	{
		for (int i = 0; i < Collection.CollectionItems.Count; i++)
		{
			if (Collection.CollectionItems[i].EmoteId == a)
			{
				return i;
			}
		}

		return 0;
	}

	/// <summary>
	/// Linear search by MailId; returns null when absent.
	/// </summary>
	public App.Mails.MailEntry FindMount(int a)
	{
		for (int i = 0; i < Mounts.MountList.Count; i++)
		{
			if (Mounts.MountList[i].MailId == a)
			{
				return Mounts.MountList[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Matches on the dictionary key, so for equipment and enchants the argument is the instance
	/// index, not the item id. Returns 0 when the key is absent.
	/// </summary>
	public int GetBagCount(int a)
	{
		foreach (KeyValuePair<int, ItemSlots.ItemSlot2> item in BagItems)
		{
			if (item.Key == a)
			{
				return item.Value.count;
			}
		}
		return 0;
	}

	/// <summary>
	/// Matches the slot's stored item id and sums across all keys, so every instance of an
	/// equipment item counts.
	/// </summary>
	public int CountBagItemsOfType(int a)
	{
		int num = 0;
		foreach (KeyValuePair<int, ItemSlots.ItemSlot2> item in BagItems)
		{
			if (item.Value.itemId == a)
			{
				num += item.Value.count;
			}
		}
		return num;
	}

	/// <summary>
	/// 技能描述 变量替换
	/// </summary>
	/// <returns>The skill desc.</returns>
	public string BuildItemDescription(int a, int b)
	{
		// Fills card a's description for level b; each computed value is wrapped in green and
		// followed by the default color. A tier-1 card fills Value1 with (int)(Shadow * b +
		// Ending). Any other tier fills Value1 as a percent, (int)((Aura * b + Trigger) * 100),
		// and Value2 as (int)(Echo * b + Burst). Example: Aura 0.01, b 10 and Trigger 0.05 give
		// 15%.
		Game.Cards.CardData card = App.GameGlobals.GetInstance().GetDataManager().GetCardTable()
			.GetItem(a).Value;
		string text = App.Text2.ColorPalette.DefaultColor + card.des;
		if (card.GetTier() == 1)
		{
			text = text.Replace("`Value1`", App.Text2.ColorPalette.GreenColor + ((int)(card.GetShadow().ToFloat() * b + card.GetEnding().ToFloat())).ToString() + App.Text2.ColorPalette.DefaultColor);
		}
		else
		{
			text = text.Replace("`Value1`", App.Text2.ColorPalette.GreenColor + ((int)((card.GetAura().ToFloat() * b + card.GetTrigger().ToFloat()) * 100f)).ToString() + "%" + App.Text2.ColorPalette.DefaultColor);
			text = text.Replace("`Value2`", App.Text2.ColorPalette.GreenColor + ((int)(card.GetEcho().ToFloat() * b + card.GetBurst().ToFloat())).ToString() + App.Text2.ColorPalette.DefaultColor);
		}
		// Buff times are table values, not scaled by level b.
		text = text.Replace("`Bufftime1`", App.Text2.ColorPalette.GreenColor + card.GetCharge().ToString());
		text = text.Replace("`Bufftime2`", App.Text2.ColorPalette.GreenColor + card.GetFocus().ToString());
		// A buff id of 0 leaves the matching Buff placeholder in the text unchanged.
		if (card.GetShield() != 0)
		{
			text = text.Replace("`Buff1`", App.Text2.ColorPalette.GreenColor + BuildBuffDescription(card.GetShield(), b) + App.Text2.ColorPalette.DefaultColor);
		}
		if (card.GetReach() != 0)
		{
			text = text.Replace("`Buff2`", App.Text2.ColorPalette.GreenColor + BuildBuffDescription(card.GetReach(), b) + App.Text2.ColorPalette.DefaultColor);
		}
		return text;
	}

	/// <summary>
	/// 取技能描述
	/// </summary>
	/// <returns>The skill desc.</returns>
	public string BuildSkillDescription(int a, int b)
	{
		// Builds skill a's stat text for level b. Each nonzero stat adds one label and value
		// followed by a full-width comma. The value is (T[0] * b + T[1]) * stat, with T being the
		// stat's own tuning table. Positive values get a plus sign, and negative values show their
		// own minus sign. The joined list replaces the Value placeholder inside green color.
		Game.Units.UnitConfig unit = App.GameGlobals.GetInstance().GetDataManager().GetUnitConfigTable()
			.GetItem(a).Value;
		string text = App.Text2.ColorPalette.DefaultColor + unit.des;
		string result = "";
		Game.Units.UnitConfig config = App.GameGlobals.GetInstance().GetDataManager().GetUnitConfigTable()
			.GetItem(a).Value;
		if (config.speed != 0)
		{
			result = result + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("skill-speed", false), new string[] { "Value", ((config.speed > 0) ? "+" : "") + ((Config.GameConstants2.TuningTable26[0] * b + Config.GameConstants2.TuningTable26[1]) * config.speed) }) + "，";
		}
		if (config.GetStat1() != 0)
		{
			result = result + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("skill-tao", false), new string[] { "Value", ((config.GetStat1() > 0) ? "+" : "") + ((Config.GameConstants2.TuningTable27[0] * b + Config.GameConstants2.TuningTable27[1]) * config.GetStat1()) }) + "，";
		}
		if (config.GetStat2() != 0)
		{
			result = result + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("skill-hp", false), new string[] { "Value", ((config.GetStat2() > 0) ? "+" : "") + ((Config.GameConstants2.TuningTable28[0] * b + Config.GameConstants2.TuningTable28[1]) * config.GetStat2()) }) + "，";
		}
		if (config.GetStat3() != 0)
		{
			result = result + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("skill-str", false), new string[] { "Value", ((config.GetStat3() > 0) ? "+" : "") + ((Config.GameConstants2.TuningTable29[0] * b + Config.GameConstants2.TuningTable29[1]) * config.GetStat3()) }) + "，";
		}
		if (config.GetStat4() != 0)
		{
			result = result + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("skill-int", false), new string[] { "Value", ((config.GetStat4() > 0) ? "+" : "") + ((Config.GameConstants2.TuningTable30[0] * b + Config.GameConstants2.TuningTable30[1]) * config.GetStat4()) }) + "，";
		}
		if (config.GetStat5() != 0)
		{
			result = result + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("skill-dex", false), new string[] { "Value", ((config.GetStat5() > 0) ? "+" : "") + ((Config.GameConstants2.TuningTable31[0] * b + Config.GameConstants2.TuningTable31[1]) * config.GetStat5()) }) + "，";
		}
		if (config.GetStat6() != 0)
		{
			result = result + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("skill-con", false), new string[] { "Value", ((config.GetStat6() > 0) ? "+" : "") + ((Config.GameConstants2.TuningTable32[0] * b + Config.GameConstants2.TuningTable32[1]) * config.GetStat6()) }) + "，";
		}
		// Detail blocks 5 to 10 use a bare translated label followed by the number, not a
		// placeholder template, and the float is printed with its default formatting.
		if (config.GetDetailBlock5().ToFloat() != 0f)
		{
			object obj = result;
			result = string.Concat(new object[]
			{
				obj,
				App.GameGlobals.GetInstance().GetCurrentUserData().Translate("EXTATTR_CRIP", false),
				(config.GetDetailBlock5().ToFloat() > 0f) ? "+" : "",
				(Config.GameConstants2.TuningTable33[0] * b + Config.GameConstants2.TuningTable33[1]) * config.GetDetailBlock5().ToFloat(),
				"，"
			});
		}
		if (config.GetDetailBlock6().ToFloat() != 0f)
		{
			object obj2 = result;
			result = string.Concat(new object[]
			{
				obj2,
				App.GameGlobals.GetInstance().GetCurrentUserData().Translate("EXTATTR_RESP", false),
				(config.GetDetailBlock6().ToFloat() > 0f) ? "+" : "",
				(Config.GameConstants2.TuningTable34[0] * b + Config.GameConstants2.TuningTable34[1]) * config.GetDetailBlock6().ToFloat(),
				"，"
			});
		}
		if (config.GetDetailBlock7().ToFloat() != 0f)
		{
			object obj3 = result;
			result = string.Concat(new object[]
			{
				obj3,
				App.GameGlobals.GetInstance().GetCurrentUserData().Translate("EXTATTR_HITP", false),
				(config.GetDetailBlock7().ToFloat() > 0f) ? "+" : "",
				(Config.GameConstants2.TuningTable35[0] * b + Config.GameConstants2.TuningTable35[1]) * config.GetDetailBlock7().ToFloat(),
				"，"
			});
		}
		if (config.GetDetailBlock8().ToFloat() != 0f)
		{
			object obj4 = result;
			result = string.Concat(new object[]
			{
				obj4,
				App.GameGlobals.GetInstance().GetCurrentUserData().Translate("EXTATTR_DODP", false),
				(config.GetDetailBlock8().ToFloat() > 0f) ? "+" : "",
				(Config.GameConstants2.TuningTable36[0] * b + Config.GameConstants2.TuningTable36[1]) * config.GetDetailBlock8().ToFloat(),
				"，"
			});
		}
		if (config.GetDetailBlock9().ToFloat() != 0f)
		{
			object obj5 = result;
			result = string.Concat(new object[]
			{
				obj5,
				App.GameGlobals.GetInstance().GetCurrentUserData().Translate("EXTATTR_PENP", false),
				(config.GetDetailBlock9().ToFloat() > 0f) ? "+" : "",
				(Config.GameConstants2.TuningTable37[0] * b + Config.GameConstants2.TuningTable37[1]) * config.GetDetailBlock9().ToFloat(),
				"，"
			});
		}
		if (config.GetDetailBlock10().ToFloat() != 0f)
		{
			object obj6 = result;
			result = string.Concat(new object[]
			{
				obj6,
				App.GameGlobals.GetInstance().GetCurrentUserData().Translate("EXTATTR_PARP", false),
				(config.GetDetailBlock10().ToFloat() > 0f) ? "+" : "",
				(Config.GameConstants2.TuningTable38[0] * b + Config.GameConstants2.TuningTable38[1]) * config.GetDetailBlock10().ToFloat(),
				"，"
			});
		}
		if (config.GetDetailBlock11().ToFloat() != 0f)
		{
			result = result + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-pAtkBuff", false), new string[] { "Value", ((config.GetDetailBlock11().ToFloat() > 0f) ? "+" : "") + ((Config.GameConstants2.TuningTable39[0] * b + Config.GameConstants2.TuningTable39[1]) * config.GetDetailBlock11().ToFloat()) }) + "，";
		}
		if (config.GetDetailBlock12().ToFloat() != 0f)
		{
			result = result + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-mAtkBuff", false), new string[] { "Value", ((config.GetDetailBlock12().ToFloat() > 0f) ? "+" : "") + ((Config.GameConstants2.TuningTable40[0] * b + Config.GameConstants2.TuningTable40[1]) * config.GetDetailBlock12().ToFloat()) }) + "，";
		}
		if (config.GetDetailBlock13().ToFloat() != 0f)
		{
			result = result + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-pDefBuff", false), new string[] { "Value", ((config.GetDetailBlock13().ToFloat() > 0f) ? "+" : "") + ((Config.GameConstants2.TuningTable41[0] * b + Config.GameConstants2.TuningTable41[1]) * config.GetDetailBlock13().ToFloat()) }) + "，";
		}
		if (config.GetDetailBlock14().ToFloat() != 0f)
		{
			result = result + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-mDefBuff", false), new string[] { "Value", ((config.GetDetailBlock14().ToFloat() > 0f) ? "+" : "") + ((Config.GameConstants2.TuningTable42[0] * b + Config.GameConstants2.TuningTable42[1]) * config.GetDetailBlock14().ToFloat()) }) + "，";
		}
		if (config.GetDetailBlock15().ToFloat() != 0f)
		{
			result = result + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-pDefAntiBuff", false), new string[] { "Value", ((config.GetDetailBlock15().ToFloat() > 0f) ? "+" : "") + ((Config.GameConstants2.TuningTable43[0] * b + Config.GameConstants2.TuningTable43[1]) * config.GetDetailBlock15().ToFloat()) }) + "，";
		}
		if (config.GetDetailBlock16().ToFloat() != 0f)
		{
			result = result + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-mDefAntiBuff", false), new string[] { "Value", ((config.GetDetailBlock16().ToFloat() > 0f) ? "+" : "") + ((Config.GameConstants2.TuningTable44[0] * b + Config.GameConstants2.TuningTable44[1]) * config.GetDetailBlock16().ToFloat()) }) + "，";
		}
		if (config.GetDetailBlock17().ToFloat() != 0f)
		{
			result = result + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-eDefMetBuff", false), new string[] { "Value", ((config.GetDetailBlock17().ToFloat() > 0f) ? "+" : "") + ((Config.GameConstants2.TuningTable45[0] * b + Config.GameConstants2.TuningTable45[1]) * config.GetDetailBlock17().ToFloat()) }) + "，";
		}
		if (config.GetDetailBlock18().ToFloat() != 0f)
		{
			result = result + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-eDefWooBuff", false), new string[] { "Value", ((config.GetDetailBlock18().ToFloat() > 0f) ? "+" : "") + ((Config.GameConstants2.TuningTable46[0] * b + Config.GameConstants2.TuningTable46[1]) * config.GetDetailBlock18().ToFloat()) }) + "，";
		}
		if (config.GetDetailBlock19().ToFloat() != 0f)
		{
			result = result + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-eDefWatBuff", false), new string[] { "Value", ((config.GetDetailBlock19().ToFloat() > 0f) ? "+" : "") + ((Config.GameConstants2.TuningTable47[0] * b + Config.GameConstants2.TuningTable47[1]) * config.GetDetailBlock19().ToFloat()) }) + "，";
		}
		if (config.GetDetailBlock20().ToFloat() != 0f)
		{
			result = result + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-eDefFirBuff", false), new string[] { "Value", ((config.GetDetailBlock20().ToFloat() > 0f) ? "+" : "") + ((Config.GameConstants2.TuningTable48[0] * b + Config.GameConstants2.TuningTable48[1]) * config.GetDetailBlock20().ToFloat()) }) + "，";
		}
		if (config.GetDetailBlock21().ToFloat() != 0f)
		{
			result = result + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-eDefEarBuff", false), new string[] { "Value", ((config.GetDetailBlock21().ToFloat() > 0f) ? "+" : "") + ((Config.GameConstants2.TuningTable49[0] * b + Config.GameConstants2.TuningTable49[1]) * config.GetDetailBlock21().ToFloat()) }) + "，";
		}
		// The two damage lines are percentages: the scaled value is multiplied by 100 and given a
		// percent sign, filled into the "percent" placeholder.
		if (config.GetDetailBlock22().ToFloat() != 0f)
		{
			result = result + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-damReviseBuff", false), new string[] { "percent", ((config.GetDetailBlock22().ToFloat() > 0f) ? "+" : "") + ((Config.GameConstants2.TuningTable50[0] * b + Config.GameConstants2.TuningTable50[1]) * config.GetDetailBlock22().ToFloat() * 100f) + "%" }) + "，";
		}
		if (config.GetDetailBlock23().ToFloat() != 0f)
		{
			result = result + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-damAntiBuff", false), new string[] { "percent", ((config.GetDetailBlock23().ToFloat() > 0f) ? "+" : "") + ((Config.GameConstants2.TuningTable51[0] * b + Config.GameConstants2.TuningTable51[1]) * config.GetDetailBlock23().ToFloat() * 100f) + "%" }) + "，";
		}
		// Drops the trailing full-width comma (U+FF0C) that every appended part ends with; an
		// empty result stays empty.
		if (result.Length > 0 && result[result.Length - 1] == '，')
		{
			result = result.Substring(0, result.Length - 1);
		}
		text = text.Replace("`Value`", App.Text2.ColorPalette.GreenColor + result + App.Text2.ColorPalette.DefaultColor);
		return text;
	}

	/// <summary>
	/// 取Buff描述
	/// </summary>
	/// <returns>The buff desc.</returns>
	public string BuildBuffDescription(int a, int b)
	{
		// Describes buff a at level b as a comma-joined list. Flag effects add only their label
		// when nonzero, and numeric effects are printed with "0.##", which keeps at most two
		// decimals. Percent effects are multiplied by 100. The text carries no color codes;
		// BuildItemDescription wraps it.
		Gameplay2.PlayerState buff = App.GameGlobals.GetInstance().GetDataManager().GetBuffTable()
			.GetItem(a).Value;
		string text = "";
		if (buff.GetDefense() != 0)
		{
			text = text + App.GameGlobals.GetInstance().GetCurrentUserData().Translate("buff-silence", false) + "，";
		}
		if (buff.GetAttack() != 0)
		{
			text = text + App.GameGlobals.GetInstance().GetCurrentUserData().Translate("buff-confusion", false) + "，";
		}
		if (buff.GetMana() != 0)
		{
			text = text + App.GameGlobals.GetInstance().GetCurrentUserData().Translate("buff-sleep", false) + "，";
		}
		if (buff.GetGold() != 0)
		{
			text = text + App.GameGlobals.GetInstance().GetCurrentUserData().Translate("buff-petrify", false) + "，";
		}
		if (buff.GetExperience() != 0)
		{
			text = text + App.GameGlobals.GetInstance().GetCurrentUserData().Translate("buff-frozen", false) + "，";
		}
		if (buff.GetStamina() != 0)
		{
			text = text + App.GameGlobals.GetInstance().GetCurrentUserData().Translate("buff-daze", false) + "，";
		}
		if (buff.GetWins() != 0)
		{
			// GetWins is shown as given, with a percent sign and no level scaling or
			// multiplication by 100.
			text = text + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-drainLife", false), new string[] { "percent", ((buff.GetWins() > 0) ? "+" : "") + buff.GetWins().ToString("0.##") + "%" }) + "，";
		}
		if (buff.GetDeaths() != 0)
		{
			text = text + App.GameGlobals.GetInstance().GetCurrentUserData().Translate("buff-phyImm", false) + "，";
		}
		if (buff.GetLuck() != 0)
		{
			text = text + App.GameGlobals.GetInstance().GetCurrentUserData().Translate("buff-magicImm", false) + "，";
		}
		if (buff.GetTier() != 0)
		{
			text = text + App.GameGlobals.GetInstance().GetCurrentUserData().Translate("buff-buffCancel", false) + "，";
		}
		if (buff.GetRegion() != 0)
		{
			text = text + App.GameGlobals.GetInstance().GetCurrentUserData().Translate("buff-debuffCancel", false) + "，";
		}
		if (buff.GetZone() != 0)
		{
			text = text + App.GameGlobals.GetInstance().GetCurrentUserData().Translate("buff-forcedHit", false) + "，";
		}
		if (buff.GetQuest() != 0)
		{
			text = text + App.GameGlobals.GetInstance().GetCurrentUserData().Translate("buff-forcedCrit", false) + "，";
		}
		if (buff.GetBadge() != 0)
		{
			text = text + App.GameGlobals.GetInstance().GetCurrentUserData().Translate("buff-invincibility", false) + "，";
		}
		if (buff.energy != 0)
		{
			text = text + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-energy", false), new string[] { "Value", ((buff.energy > 0) ? "+" : "") + buff.energy.ToString() }) + "，";
		}
		// Damage over time needs both parts non-null and at least one of them nonzero. X is
		// GetMood(), and the value is b * Home + Backpack; for example, b 3, Home 2 and Backpack
		// 1.5 give 7.5.
		if (buff.GetHome() != null && buff.GetBackpack() != null && (buff.GetHome().ToFloat() != 0f || buff.GetBackpack().ToFloat() != 0f))
		{
			text = text + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-dot", false), new string[]
			{
				"X",
					buff.GetMood().ToString(),
				"Value",
					(b * buff.GetHome().ToFloat() + buff.GetBackpack().ToFloat()).ToString("0.##")
			}) + "，";
		}
		// Healing over time follows the same rule as the dot line, using Equipment and Pets as
		// factor and addend.
		if (buff.GetEquipment() != null && buff.GetPets() != null && (buff.GetEquipment().ToFloat() != 0f || buff.GetPets().ToFloat() != 0f))
		{
			text = text + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-hot", false), new string[]
			{
				"X",
					buff.GetMood().ToString(),
				"Value",
					(b * buff.GetEquipment().ToFloat() + buff.GetPets().ToFloat()).ToString("0.##")
			}) + "，";
		}
		if (buff.GetMissions() != null && buff.GetMissions().ToFloat() != 0f)
		{
			text = text + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-pAtkBuff", false), new string[] { "Value", ((buff.GetMissions().ToFloat() > 0f) ? "+" : "") + ((Config.GameConstants2.TuningTable14[0] * b + Config.GameConstants2.TuningTable14[1]) * buff.GetMissions().ToFloat()).ToString("0.##") }) + "，";
		}
		if (buff.GetFriends() != null && buff.GetFriends().ToFloat() != 0f)
		{
			text = text + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-mAtkBuff", false), new string[] { "Value", ((buff.GetFriends().ToFloat() > 0f) ? "+" : "") + ((Config.GameConstants2.TuningTable15[0] * b + Config.GameConstants2.TuningTable15[1]) * buff.GetFriends().ToFloat()).ToString("0.##") }) + "，";
		}
		if (buff.GetGuild() != null && buff.GetGuild().ToFloat() != 0f)
		{
			text = text + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-pDefBuff", false), new string[] { "Value", ((buff.GetGuild().ToFloat() > 0f) ? "+" : "") + ((Config.GameConstants2.TuningTable16[0] * b + Config.GameConstants2.TuningTable16[1]) * buff.GetGuild().ToFloat()).ToString("0.##") }) + "，";
		}
		if (buff.GetMail() != null && buff.GetMail().ToFloat() != 0f)
		{
			text = text + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-mDefBuff", false), new string[] { "Value", ((buff.GetMail().ToFloat() > 0f) ? "+" : "") + ((Config.GameConstants2.TuningTable17[0] * b + Config.GameConstants2.TuningTable17[1]) * buff.GetMail().ToFloat()).ToString("0.##") }) + "，";
		}
		if (buff.GetAchievements() != null && buff.GetAchievements().ToFloat() != 0f)
		{
			text = text + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-pDefAntiBuff", false), new string[] { "Value", ((buff.GetAchievements().ToFloat() > 0f) ? "+" : "") + ((Config.GameConstants2.TuningTable18[0] * b + Config.GameConstants2.TuningTable18[1]) * buff.GetAchievements().ToFloat()).ToString("0.##") }) + "，";
		}
		if (buff.GetSkills() != null && buff.GetSkills().ToFloat() != 0f)
		{
			text = text + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-mDefAntiBuff", false), new string[] { "Value", ((buff.GetSkills().ToFloat() > 0f) ? "+" : "") + ((Config.GameConstants2.TuningTable19[0] * b + Config.GameConstants2.TuningTable19[1]) * buff.GetSkills().ToFloat()).ToString("0.##") }) + "，";
		}
		if (buff.GetSpells() != null && buff.GetSpells().ToFloat() != 0f)
		{
			text = text + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-pPAtkBuff", false), new string[] { "percent", ((buff.GetSpells().ToFloat() > 0f) ? "+" : "") + ((Config.GameConstants2.TuningTable22[0] * b + Config.GameConstants2.TuningTable22[1]) * buff.GetSpells().ToFloat() * 100f).ToString("0.##") + "%" }) + "，";
		}
		if (buff.GetBuffs() != null && buff.GetBuffs().ToFloat() != 0f)
		{
			text = text + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-pMAtkBuff", false), new string[] { "percent", ((buff.GetBuffs().ToFloat() > 0f) ? "+" : "") + ((Config.GameConstants2.TuningTable23[0] * b + Config.GameConstants2.TuningTable23[1]) * buff.GetBuffs().ToFloat() * 100f).ToString("0.##") + "%" }) + "，";
		}
		if (buff.GetDebuffs() != null && buff.GetDebuffs().ToFloat() != 0f)
		{
			text = text + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-pPDefBuff", false), new string[] { "percent", ((buff.GetDebuffs().ToFloat() > 0f) ? "+" : "") + ((Config.GameConstants2.TuningTable24[0] * b + Config.GameConstants2.TuningTable24[1]) * buff.GetDebuffs().ToFloat() * 100f).ToString("0.##") + "%" }) + "，";
		}
		if (buff.GetShops() != null && buff.GetShops().ToFloat() != 0f)
		{
			text = text + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-pMDefBuff", false), new string[] { "percent", ((buff.GetShops().ToFloat() > 0f) ? "+" : "") + ((Config.GameConstants2.TuningTable25[0] * b + Config.GameConstants2.TuningTable25[1]) * buff.GetShops().ToFloat() * 100f).ToString("0.##") + "%" }) + "，";
		}
		if (buff.GetLogs() != null && buff.GetLogs().ToFloat() != 0f)
		{
			text = text + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-damReviseBuff", false), new string[] { "percent", ((buff.GetLogs().ToFloat() > 0f) ? "+" : "") + ((Config.GameConstants2.TuningTable20[0] * b + Config.GameConstants2.TuningTable20[1]) * buff.GetLogs().ToFloat() * 100f).ToString("0.##") + "%" }) + "，";
		}
		if (buff.GetSessions() != null && buff.GetSessions().ToFloat() != 0f)
		{
			text = text + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-damAntiBuff", false), new string[] { "percent", ((buff.GetSessions().ToFloat() > 0f) ? "+" : "") + ((Config.GameConstants2.TuningTable21[0] * b + Config.GameConstants2.TuningTable21[1]) * buff.GetSessions().ToFloat() * 100f).ToString("0.##") + "%" }) + "，";
		}
		if (buff.GetRewards() != null && buff.GetRewards().ToFloat() != 0f)
		{
			text = text + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-crirBuff", false), new string[] { "percent", ((buff.GetRewards().ToFloat() > 0f) ? "+" : "") + ((Config.GameConstants2.TuningTable03[0] * b + Config.GameConstants2.TuningTable03[1]) * buff.GetRewards().ToFloat() * 100f).ToString("0.##") + "%" }) + "，";
		}
		if (buff.GetRankings() != null && buff.GetRankings().ToFloat() != 0f)
		{
			text = text + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-resrBuff", false), new string[] { "percent", ((buff.GetRankings().ToFloat() > 0f) ? "+" : "") + ((Config.GameConstants2.TuningTable04[0] * b + Config.GameConstants2.TuningTable04[1]) * buff.GetRankings().ToFloat() * 100f).ToString("0.##") + "%" }) + "，";
		}
		if (buff.GetTitles() != null && buff.GetTitles().ToFloat() != 0f)
		{
			text = text + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-hitrBuff", false), new string[] { "percent", ((buff.GetTitles().ToFloat() > 0f) ? "+" : "") + ((Config.GameConstants2.TuningTable05[0] * b + Config.GameConstants2.TuningTable05[1]) * buff.GetTitles().ToFloat() * 100f).ToString("0.##") + "%" }) + "，";
		}
		if (buff.GetCosmetics() != null && buff.GetCosmetics().ToFloat() != 0f)
		{
			text = text + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-dodrBuff", false), new string[] { "percent", ((buff.GetCosmetics().ToFloat() > 0f) ? "+" : "") + ((Config.GameConstants2.TuningTable06[0] * b + Config.GameConstants2.TuningTable06[1]) * buff.GetCosmetics().ToFloat() * 100f).ToString("0.##") + "%" }) + "，";
		}
		if (buff.GetMaps() != null && buff.GetMaps().ToFloat() != 0f)
		{
			text = text + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-penrBuff", false), new string[] { "percent", ((buff.GetMaps().ToFloat() > 0f) ? "+" : "") + ((Config.GameConstants2.TuningTable07[0] * b + Config.GameConstants2.TuningTable07[1]) * buff.GetMaps().ToFloat() * 100f).ToString("0.##") + "%" }) + "，";
		}
		if (buff.GetWaypoints() != null && buff.GetWaypoints().ToFloat() != 0f)
		{
			text = text + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-parrBuff", false), new string[] { "percent", ((buff.GetWaypoints().ToFloat() > 0f) ? "+" : "") + ((Config.GameConstants2.TuningTable08[0] * b + Config.GameConstants2.TuningTable08[1]) * buff.GetWaypoints().ToFloat() * 100f).ToString("0.##") + "%" }) + "，";
		}
		if (buff.GetEmotes() != null && buff.GetEmotes().ToFloat() != 0f)
		{
			text = text + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-eDefMetBuff", false), new string[] { "Value", ((buff.GetEmotes().ToFloat() > 0f) ? "+" : "") + ((Config.GameConstants2.TuningTable09[0] * b + Config.GameConstants2.TuningTable09[1]) * buff.GetEmotes().ToFloat()).ToString("0.##") }) + "，";
		}
		if (buff.GetVehicles() != null && buff.GetVehicles().ToFloat() != 0f)
		{
			text = text + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-eDefWooBuff", false), new string[] { "Value", ((buff.GetVehicles().ToFloat() > 0f) ? "+" : "") + ((Config.GameConstants2.TuningTable10[0] * b + Config.GameConstants2.TuningTable10[1]) * buff.GetVehicles().ToFloat()).ToString("0.##") }) + "，";
		}
		if (buff.GetCompanions() != null && buff.GetCompanions().ToFloat() != 0f)
		{
			text = text + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-eDefWatBuff", false), new string[] { "Value", ((buff.GetCompanions().ToFloat() > 0f) ? "+" : "") + ((Config.GameConstants2.TuningTable11[0] * b + Config.GameConstants2.TuningTable11[1]) * buff.GetCompanions().ToFloat()).ToString("0.##") }) + "，";
		}
		if (buff.GetRelics() != null && buff.GetRelics().ToFloat() != 0f)
		{
			text = text + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-eDefFirBuff", false), new string[] { "Value", ((buff.GetRelics().ToFloat() > 0f) ? "+" : "") + ((Config.GameConstants2.TuningTable12[0] * b + Config.GameConstants2.TuningTable12[1]) * buff.GetRelics().ToFloat()).ToString("0.##") }) + "，";
		}
		if (buff.GetKeys() != null && buff.GetKeys().ToFloat() != 0f)
		{
			text = text + Localization.LocaleHelper.FormatPlaceholders(App.GameGlobals.GetInstance().GetCurrentUserData()
				.Translate("buff-eDefEarBuff", false), new string[] { "Value", ((buff.GetKeys().ToFloat() > 0f) ? "+" : "") + ((Config.GameConstants2.TuningTable13[0] * b + Config.GameConstants2.TuningTable13[1]) * buff.GetKeys().ToFloat()).ToString("0.##") }) + "，";
		}
		// Strips the final full-width separator, as in BuildSkillDescription.
		if (text.Length > 0 && text[text.Length - 1] == '，')
		{
			text = text.Substring(0, text.Length - 1);
		}
		return text;
	}

	public void ShowMountIntro(int a)
	{
		// A nonzero argument rides the selected mount (its title is the mount's model, as other
		// players' mounts are driven in PlayerManager); zero dismounts. An unknown mount changes nothing.
		if (a != 0)
		{
			int mountId = Mounts.SelectedMountId;
			ItemWrappers.ItemRef<App.Data.Unit.UnitData> item = App.GameGlobals.GetInstance().GetDataManager().GetMountTable()
				.GetItem(mountId);
			if (item != null)
			{
				string url = item.Value.GetTitle();
				App.GameGlobals.GetInstance().GetActorManager().MainPlayer.Drive(url);
				return;
			}
		}
		else
		{
			App.GameGlobals.GetInstance().GetActorManager().MainPlayer.Drive("");
		}
	}

	/// <summary>
	/// Each slot counts as ceil(count / stack limit) stacks, with at least 1 per slot. Example:
	/// stack limit 99 and count 250 give 2 + 1 = 3 stacks. The total of all stacks is taken from
	/// BagCapacity.
	/// </summary>
	public int GetFreeBagSlots()
	{
		int num = 0;
		foreach (KeyValuePair<int, ItemSlots.ItemSlot2> item in App.GameGlobals.GetInstance().GetLocalPlayerState().BagItems)
		{
			ItemSlots.ItemSlot2 value = item.Value;
			if (value.count <= value.ItemData().GetStackLimit())
			{
				num++;
			}
			else
			{
				num += value.count / value.ItemData().GetStackLimit();
				if (value.count % value.ItemData().GetStackLimit() != 0)
				{
					num++;
				}
			}
		}
		return BagCapacity - num;
	}

	/// <summary>
	/// 功能解锁检查
	/// </summary>
	public bool IsFunctionUnlocked(GameDefinitions.GameConstants2.FunctionUnlockType a)
	{
		// Type 0 counts as unlocked without a list lookup; any other type must appear in
		// UnlockedFunctionIds, which the server's unlock list and UnlockFunction fill.
		if (a == 0)
		{
			return true;
		}
		int num;
		Predicate<int> match = null;
		var value = new {
			type = a
		};
		match = (int data) => {
			if (data == (int)value.type)
			{
				return true;
			}
			return false;
		};

		num = UnlockedFunctionIds.FindIndex(match);
		return num != -1;
	}

	/// <summary>
	/// Looks up the activity table first. A row with no unlock type is open; four listed activities
	/// also need Energy capacity used and at least the army activity's field-3 value. Ids missing
	/// from the activity table fall back to the timed event table; an id in neither table is logged
	/// and reported unavailable.
	/// </summary>
	public bool IsActivityAvailable(int a)
	{
		ItemWrappers.ItemRef<App.Config.Functions.FunctionInfo> item = App.GameGlobals.GetInstance().GetDataManager().TotalActivity()
			.GetItem(a);
		int num;
		if (item != null)
		{
			if (item.Value.GetUnlockType() == GameDefinitions.GameConstants2.FunctionUnlockType.FUNCTION_NONE)
			{
				return true;
			}
			switch (item.ID)
			{
				case 1002:
				case 3001:
				case 4001:
				case 7006:
					if (IsFunctionUnlocked(item.Value.GetUnlockType()) && Energy.HasCapacityUsed())
					{
						num = Energy.GetCapacityValue();
						if (num >= App.GameGlobals.GetInstance().GetDataManager().ArmyActivity().FindByActivityId(item.ID).GetField3())
						{
							return true;
						}
					}
					return false;
				default:
					return IsFunctionUnlocked(item.Value.GetUnlockType());
			}
		}
		else
		{
			ItemWrappers.ItemRef<App.Net.Events.TimedEvent> item2 = App.GameGlobals.GetInstance().GetDataManager().GetTimedEventTable()
				.GetItem(a);
			if (item2 != null)
			{
				return IsFunctionUnlocked(item2.Value.GetUnlockType());
			}
			Logging.DebugLog.LogError(string.Format("activit id(= {0}) is error", a));
		}
		return false;
	}

	/// <summary>
	/// Availability comes first; the per-day entry rule from Activities decides the rest.
	/// </summary>
	public bool CanEnterActivity(int a)
	{
		if (!IsActivityAvailable(a))
		{
			return false;
		}
		return App.GameGlobals.GetInstance().GetLocalPlayerState().Activities.CanEnterToday(a);
	}

	/// <summary>
	/// Returns 0 for an unavailable activity; some ids have their own rules, and the default is
	/// Limit - Number from the activity record, for example 5 - 2 = 3. Activity 6004 gives 1 only
	/// while Reservation lacks enough slots, and 6009 gives 0 once the record is used up and
	/// Vip.Score is 10.
	/// </summary>
	public int GetActivityRemainingCount(int a)
	{
		if (!IsActivityAvailable(a))
		{
			return 0;
		}
		Activity.Records.ActivityRecord record = Activities.GetActivity(a);
		switch (a)
		{
			case 1:
				return 0;
			case 6004:
				if (App.GameGlobals.GetInstance().GetLocalPlayerState().Reservation.HasEnoughSlots())
				{
					return 0;
				}
				return 1;
			case 6009:
				if (record == null)
				{
					return 0;
				}
				if (record.Limit - record.Number == 0 && App.GameGlobals.GetInstance().GetLocalPlayerState().Vip.Score == 10)
				{
					return 0;
				}
				return 1;
			case 7006:
				if (App.GameGlobals.GetInstance().GetLocalPlayerState().Energy.HasCapacityUsed())
				{
					return 1;
				}
				return 0;
			case 7007:
				// The VIP row is keyed by Progress.Level, and the count is that row's revive limit
				// minus the revives already used in the rush mode.
				return App.GameGlobals.GetInstance().GetDataManager().GetVipTable()
					.GetItem(App.GameGlobals.GetInstance().GetLocalPlayerState().Progress.Level).Value.GetRushReviveLimit() - App.GameGlobals.GetInstance().Rush.ReviveCount;
			case 7008:
				return App.GameGlobals.GetInstance().GetDataManager().GetVipTable().GetItem(Progress.Level).Value.GetPubOrderLimit() - Pets.GetSelectedItem().Total;
			case 6010:
				return 1;
			default:
				if (record == null)
				{
					return 0;
				}
				return record.Limit - record.Number;
		}
	}

	/// <summary>
	/// Counts bag slots whose item type is equipment, one per slot regardless of count.
	/// </summary>
	public int CountEquipmentItems()
	{
		int num = 0;
		foreach (KeyValuePair<int, ItemSlots.ItemSlot2> item in BagItems)
		{
			if (item.Value.ItemData().GetItemType() == GameDefinitions.GameConstants2.ItemType.IT_Equipment)
			{
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// Matches the item table Id, so all instances of one equipment template are returned, each as
	/// its own slot object.
	/// </summary>
	public List<ItemSlots.ItemSlot2> GetEquipmentsById(int a)
	{
		List<ItemSlots.ItemSlot2> list = new List<ItemSlots.ItemSlot2>();
		foreach (KeyValuePair<int, ItemSlots.ItemSlot2> item in BagItems)
		{
			if (item.Value.ItemData().GetItemType() == GameDefinitions.GameConstants2.ItemType.IT_Equipment
				&& item.Value.ItemData().Id == a)
			{
				list.Add(item.Value);
			}
		}
		return list;
	}

	/// <summary>
	/// Each read builds a new dictionary, so adding or removing keys on it leaves BagItems
	/// unchanged; the slot objects themselves are the same references.
	/// </summary>
	public Dictionary<int, ItemSlots.ItemSlot2> Bag => new Dictionary<int, ItemSlots.ItemSlot2>(BagItems);

	/// <summary>
	/// Returns the target (GetHealth) of each task whose state is either active value, in task
	/// order.
	/// </summary>
	public List<int> GetActiveTaskTargets()
	{
		List<int> list = new List<int>();
		for (int i = 0; i < Tasks.Count; i++)
		{
			if (Tasks[i].GetStamina() == GameConstants.GameConstants2.ActiveTaskStateA)
			{
				list.Add(Tasks[i].GetHealth());
			}
			if (Tasks[i].GetStamina() == GameConstants.GameConstants2.ActiveTaskStateB)
			{
				list.Add(Tasks[i].GetHealth());
			}
		}
		return list;
	}

	// The price boxes of paid actions (GuiManager.OpenRewardMessageOnce): a box is pending while
	// its reminder is switched on (Social, the consumer tips) and it has not shown yet in this run
	// of the program.
	public PlayerState.OnceMessageState OnceMessages;
	/// <summary>
	/// A reminder is pending only while SocialManager still reports it and it has not been marked
	/// shown in this state object.
	/// </summary>
	public class OnceMessageState
	{
		private readonly SpendingTips.SocialManager tips;
		private readonly List<int> shown = new List<int>();

		public OnceMessageState(SpendingTips.SocialManager tips)
		{
			this.tips = tips;
		}

		public bool IsPending(int messageId, int value)
		{
			return tips.IsPending(messageId, value) && !shown.Contains(messageId);
		}

		// Marks the box shown (not pending) for this run, or pending again; the reminder switch stays.
		public void SetPending(int messageId, bool pending)
		{
			// Removing first keeps the shown list free of duplicates whichever way the flag is
			// set.
			shown.Remove(messageId);
			if (!pending) shown.Add(messageId);
		}
	}

	// Called by GuiManager for server codes -1361, -1403, -1878 and -2033, which show no message
	// box: the session is no longer good, so the program resets to the login (as the log-out does).
	public void HandleSessionError()
	{
		App.GameGlobals.ResetSystem();
	}

	public void BuyActivityTickets()
	{
		// Activity 6011's ticket purchase. Nothing happens without a record, and a record at its
		// limit shows a message box. The price comes from the ticket price row for the next
		// purchase (Number + 1); a missing row does nothing. Wallets must hold an RMB entry,
		// because the indexer throws on a missing key.
		Activity.Records.ActivityRecord record = App.GameGlobals.GetInstance().GetLocalPlayerState().Activities.GetActivity(6011);
		if (record != null)
		{
			if (record.Number < record.Limit)
			{
				ItemWrappers.ItemRef<Game.ConditionalRewards.ConditionalReward> price = App.GameGlobals.GetInstance().GetDataManager().GetTicketPriceTable()
					.GetItem(record.Number + 1);
				if (price != null)
				{
					int cost = price.Value.GetConditionValue();
					if (App.GameGlobals.GetInstance().GetLocalPlayerState().Wallets[WalletType.RMB] < cost)
					{
						App.GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(App.GameGlobals.GetInstance().GetCurrentUserData().FormatText("goumaitili-yuanbaobuzu", new object[] { "rmb", cost }), Game.MessageBox.MessageBox2.ButtonType.OK, null, null, null);
						return;
					}
					Gui.GuiManager guiManager = App.GameGlobals.GetInstance().GetGuiManager();
					int confirmType = SpendingTips.ActivityConfig.ConfirmType;
					// The lambda captures record, so Number is read when the player confirms; a
					// purchase that landed in between shifts the requested index.
					Action onSureCb = () => {
						Game.Client.RequestSender.GetInstance().SendPairRequestL(6011, record.Number + 1);
					};
					guiManager.OpenRewardMessageOnce(confirmType, cost, onSureCb);
					return;
				}
			}
			else
			{
				App.GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(App.GameGlobals.GetInstance().GetCurrentUserData().GetText("huoli-goumaihuoli"), Game.MessageBox.MessageBox2.ButtonType.OK, null, null, null);
			}
		}
	}

	/// <summary>
	/// Filters the bag by the given types, splits and sorts it through SplitStacks, then orders it
	/// in buckets. Talisman, consumable and treasure pieces come first, followed by one full stack
	/// per unowned mount or partner item id, then owned mount or partner pieces, then the remaining
	/// unowned pieces, then every other type. Sorted order holds inside each bucket.
	/// </summary>
	public List<ItemSlots.ItemSlot2> GetSortedItemsByType(GameDefinitions.GameConstants2.ItemType[] a)
	{
		List<ItemSlots.ItemSlot2> list = new List<ItemSlots.ItemSlot2>();
		Dictionary<int, ItemSlots.ItemSlot2> bag = App.GameGlobals.GetInstance().GetLocalPlayerState().BagItems;
		foreach (KeyValuePair<int, ItemSlots.ItemSlot2> keyValuePair in bag)
		{
			for (int i = 0; i < a.Length; i++)
			{
				if (keyValuePair.Value.ItemData().GetItemType() == a[i])
				{
					list.Add(keyValuePair.Value);
					break;
				}
			}
		}
		List<ItemSlots.ItemSlot2> list2 = SplitStacks(list);
		List<ItemSlots.ItemSlot2> result = new List<ItemSlots.ItemSlot2>();
		List<ItemSlots.ItemSlot2> list3 = new List<ItemSlots.ItemSlot2>();
		List<ItemSlots.ItemSlot2> list4 = new List<ItemSlots.ItemSlot2>();
		List<ItemSlots.ItemSlot2> list5 = new List<ItemSlots.ItemSlot2>();
		List<ItemSlots.ItemSlot2> list6 = new List<ItemSlots.ItemSlot2>();
		for (int j = 0; j < list2.Count; j++)
		{
			var value = new {
				itemInfo = list2[j]
			};
			// A mount counts as owned when MountList has an entry whose MailId equals the item's
			// mountsId.
			if (list2[j].itemRef.Value.GetItemType() == GameDefinitions.GameConstants2.ItemType.IT_MOUNTS)
			{
				App.Mails.MailEntry mount = Mounts.MountList.Find((App.Mails.MailEntry data) => {
					return data.MailId == value.itemInfo.itemRef.Value.mountsId;
				});
				if (mount == null)
				{
					// Only the first full stack per item id goes to the second bucket; further
					// full stacks and partial stacks fall to the fourth.
					if (value.itemInfo.count == value.itemInfo.ItemData().GetStackLimit())
					{
						int num = list4.FindIndex((ItemSlots.ItemSlot2 itm) => {
							return itm.ItemData().Id == value.itemInfo.itemId;
						});
						if (num == -1)
						{
							list4.Add(value.itemInfo);
						}
						else
						{
							list3.Add(value.itemInfo);
						}
					}
					else
					{
						list3.Add(value.itemInfo);
					}
				}
				else
				{
					list5.Add(value.itemInfo);
				}
			}
			else if (list2[j].itemRef.Value.GetItemType() == GameDefinitions.GameConstants2.ItemType.IT_PARTNER)
			{
				var value2 = new {
					partnerId = value.itemInfo.ItemData().partnerId
				};
				// A partner item counts as owned when its partnerId appears in any of the working,
				// training or idle lists.
				int num2 = App.GameGlobals.GetInstance().GetLocalPlayerState().GetWorkingPartners().FindIndex((App.Player.Profile.PlayerProfile2 data) => {
					return data.partnerId == value2.partnerId;
				});
				int num3 = App.GameGlobals.GetInstance().GetLocalPlayerState().GetTrainingPartners().FindIndex((App.Player.Profile.PlayerProfile2 data) => {
					return data.partnerId == value2.partnerId;
				});
				int num4 = App.GameGlobals.GetInstance().GetLocalPlayerState().GetIdlePartners().FindIndex((App.Player.Profile.PlayerProfile2 data) => {
					return data.partnerId == value2.partnerId;
				});
				if (num2 == -1 && num3 == -1 && num4 == -1)
				{
					if (value.itemInfo.count == value.itemInfo.ItemData().GetStackLimit())
					{
						int num5 = list4.FindIndex((ItemSlots.ItemSlot2 itm) => {
							return itm.ItemData().Id == value.itemInfo.itemId;
						});
						if (num5 == -1)
						{
							list4.Add(value.itemInfo);
						}
						else
						{
							list3.Add(value.itemInfo);
						}
					}
					else
					{
						list3.Add(value.itemInfo);
					}
				}
				else
				{
					list5.Add(value.itemInfo);
				}
			}
			else if (list2[j].itemRef.Value.GetItemType() == GameDefinitions.GameConstants2.ItemType.IT_Talisman
				|| list2[j].itemRef.Value.GetItemType() == GameDefinitions.GameConstants2.ItemType.IT_Consum
				|| list2[j].itemRef.Value.GetItemType() == GameDefinitions.GameConstants2.ItemType.IT_Treasure)
			{
				result.Add(list2[j]);
			}
			else
			{
				list6.Add(list2[j]);
			}
		}
		result.AddRange(list4);
		result.AddRange(list5);
		result.AddRange(list3);
		result.AddRange(list6);
		return result;
	}

	/// <summary>
	/// Splits each slot into stack-sized pieces, then sorts them with CompareItems. Example: count
	/// 250 with stack limit 99 becomes pieces of 99, 99 and 52. A slot within its limit is kept as
	/// the same object, while split pieces are new slots built from item id and count only, without
	/// an instance index.
	/// </summary>
	private List<ItemSlots.ItemSlot2> SplitStacks(List<ItemSlots.ItemSlot2> list)
	{
		List<ItemSlots.ItemSlot2> list2 = new List<ItemSlots.ItemSlot2>();
		for (int i = 0; i < list.Count; i++)
		{
			ItemSlots.ItemSlot2 slot = list[i];
			int num = slot.ItemData().GetStackLimit();
			if (slot.count <= num)
			{
				list2.Add(slot);
			}
			else
			{
				int num2 = slot.count / num;
				for (int j = 0; j < num2; j++)
				{
					ItemSlots.ItemSlot2 item = new ItemSlots.ItemSlot2(slot.itemId, num);
					list2.Add(item);
				}
				if (slot.count % num != 0)
				{
					ItemSlots.ItemSlot2 item2 = new ItemSlots.ItemSlot2(slot.itemId, slot.count % num);
					list2.Add(item2);
				}
			}
		}
		list2.Sort(CompareItems);
		return list2;
	}

	/// <summary>
	/// Orders by quality descending, then item level descending, then item id ascending, then count
	/// descending; equal pieces fall back to hash codes.
	/// </summary>
	private int CompareItems(ItemSlots.ItemSlot2 a, ItemSlots.ItemSlot2 b)
	{
		if (a.ItemData().GetQuality() > b.ItemData().GetQuality())
		{
			return -1;
		}
		if (a.ItemData().GetQuality() < b.ItemData().GetQuality())
		{
			return 1;
		}
		if (a.ItemData().Level > b.ItemData().Level)
		{
			return -1;
		}
		if (a.ItemData().Level < b.ItemData().Level)
		{
			return 1;
		}
		if (a.ItemData().Id < b.ItemData().Id)
		{
			return -1;
		}
		if (a.ItemData().Id > b.ItemData().Id)
		{
			return 1;
		}
		if (a.count > b.count)
		{
			return -1;
		}
		if (a.count < b.count)
		{
			return 1;
		}
		return a.GetHashCode() - b.GetHashCode();
	}

	/// <summary>
	/// Checks the instance unlock.
	/// </summary>
	/// <returns><c>true</c>, if instance unlock was checked, <c>false</c> otherwise.</returns>
	/// <param name="a">Instance scene identifier.</param>
	public bool IsSceneUnlocked(int a)
	{
		// Normal scenes compare against the last cleared normal scene. A lower rank order is
		// unlocked, and so is an equal rank order with a GetCostAmount value no higher than the
		// cleared one. Elite scenes compare only GetCostAmount against the last cleared elite
		// scene. A progress id of 0, an unknown scene or any other instance type gives false.
		ItemWrappers.ItemRef<App.Scenes.SceneEntry> item = App.GameGlobals.GetInstance().GetDataManager().GetSceneTable()
			.GetItem(a);
		if (item == null)
		{
			Logging.DebugLog.LogInfo("Invalid scene id: " + a);
			return false;
		}
		GameDefinitions.GameConstants2.InstanceType instanceType = item.Value.GetInstanceType();
		if (instanceType == GameDefinitions.GameConstants2.InstanceType.Normal)
		{
			int normalSceneId = App.GameGlobals.GetInstance().Dungeon.GetProgress().NormalSceneId;
			if (normalSceneId == 0)
			{
				return false;
			}
			App.Scenes.SceneEntry lastScene = App.GameGlobals.GetInstance().GetDataManager().GetSceneTable()
				.GetItem(normalSceneId).Value;
			if (item.Value.GetRankOrder() < lastScene.GetRankOrder())
			{
				return true;
			}
			if (item.Value.GetRankOrder() == lastScene.GetRankOrder()
				&& item.Value.GetCostAmount() <= lastScene.GetCostAmount())
			{
				return true;
			}
		}
		else
		{
			if (instanceType != GameDefinitions.GameConstants2.InstanceType.Elite)
			{
				return false;
			}
			int eliteSceneId = App.GameGlobals.GetInstance().Dungeon.GetProgress().EliteSceneId;
			if (eliteSceneId == 0)
			{
				return false;
			}
			App.Scenes.SceneEntry lastScene2 = App.GameGlobals.GetInstance().GetDataManager().GetSceneTable()
				.GetItem(eliteSceneId).Value;
			if (item.Value.GetCostAmount() <= lastScene2.GetCostAmount())
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Checks the instance may unlock.
	/// </summary>
	/// <returns><c>true</c>, if instance may unlock was checked, <c>false</c> otherwise.</returns>
	/// <param name="a">Instance scene identifier.</param>
	public bool CanEnterScene(int a)
	{
		// A scene at or before the cleared progress defers to IsSceneUnlocked. A later scene needs
		// GetSortOrder no higher than the player's level and a GetCostAmount exactly one past the
		// cleared scene's: after 12, scene 13 may open but 14 may not. An elite scene with nonzero
		// GetRequiredStars also needs the scene of that id unlocked.
		ItemWrappers.ItemRef<App.Scenes.SceneEntry> item = App.GameGlobals.GetInstance().GetDataManager().GetSceneTable()
			.GetItem(a);
		if (item == null)
		{
			return false;
		}
		if (item.Value.GetInstanceType() == GameDefinitions.GameConstants2.InstanceType.Normal)
		{
			int normalSceneId = App.GameGlobals.GetInstance().Dungeon.GetProgress().NormalSceneId;
			if (normalSceneId == 0)
			{
				return false;
			}
			ItemWrappers.ItemRef<App.Scenes.SceneEntry> item2 = App.GameGlobals.GetInstance().GetDataManager().GetSceneTable()
				.GetItem(App.GameGlobals.GetInstance().Dungeon.GetProgress().NormalSceneId);
			if (item.Value.GetCostAmount() <= item2.Value.GetCostAmount())
			{
				return IsSceneUnlocked(a);
			}
			if (item.Value.GetSortOrder() > App.GameGlobals.GetMainPlayer().GetStats().Level)
			{
				return false;
			}
			return item.Value.GetCostAmount() == item2.Value.GetCostAmount() + 1;
		}
		else
		{
			if (item.Value.GetInstanceType() != GameDefinitions.GameConstants2.InstanceType.Elite)
			{
				return false;
			}
			int eliteSceneId = App.GameGlobals.GetInstance().Dungeon.GetProgress().EliteSceneId;
			if (eliteSceneId == 0)
			{
				return false;
			}
			ItemWrappers.ItemRef<App.Scenes.SceneEntry> item3 = App.GameGlobals.GetInstance().GetDataManager().GetSceneTable()
				.GetItem(App.GameGlobals.GetInstance().Dungeon.GetProgress().EliteSceneId);
			if (item.Value.GetCostAmount() <= item3.Value.GetCostAmount())
			{
				return IsSceneUnlocked(a);
			}
			if (item.Value.GetSortOrder() > App.GameGlobals.GetMainPlayer().GetStats().Level)
			{
				return false;
			}
			if (item.Value.GetCostAmount() == item3.Value.GetCostAmount() + 1)
			{
				if (item.Value.GetRequiredStars() == 0)
				{
					return true;
				}
				return IsSceneUnlocked(item.Value.GetRequiredStars());
			}
		}
		return false;
	}

	public App.Equipment.Slots.EquipSlot2 FindEquipmentByIndex(int a)
	{
		foreach (var equipment in EquipmentList)
		{
			if (equipment.equipIndex == a)
			{
				return equipment;
			}
		}
		return null;
	}

	/// <summary>
	/// Dictionary.Add throws when the partnerId is already present, so a partner must be removed
	/// before it is added again.
	/// </summary>
	public void AddActivePartner(App.Player.Profile.PlayerProfile2 a)
	{
		activePartners.Add(a.partnerId, a);
	}

	/// <summary>
	/// An absent id is ignored.
	/// </summary>
	public void RemoveActivePartner(int a)
	{
		if (activePartners.ContainsKey(a))
		{
			activePartners.Remove(a);
		}
	}

	public bool IsPartnerActive(int a)
	{
		return activePartners.ContainsKey(a);
	}

	/// <summary>
	/// Counts items the player could act on. Each mount item that is unowned or not yet IsRead, and
	/// each partner item in no partner list, counts once per item id when it fills a full stack.
	/// Treasure, consumable and talisman pieces add their whole count when their level is at most
	/// the player's level.
	/// </summary>
	public int CountClaimableItems()
	{
		List<ItemSlots.ItemSlot2> list = App.GameGlobals.GetInstance().GetLocalPlayerState().GetSortedItemsByType(new GameDefinitions.GameConstants2.ItemType[]
		{
			GameDefinitions.GameConstants2.ItemType.IT_Treasure,
			GameDefinitions.GameConstants2.ItemType.IT_Consum,
			GameDefinitions.GameConstants2.ItemType.IT_Talisman,
			GameDefinitions.GameConstants2.ItemType.IT_MOUNTS,
			GameDefinitions.GameConstants2.ItemType.IT_PARTNER
		});
		List<int> list2 = new List<int>();
		int num = 0;
		foreach (var item in list)
		{
			var value = new {
				v = item
			};
			if (value.v.ItemData().GetItemType() == GameDefinitions.GameConstants2.ItemType.IT_MOUNTS)
			{
				App.Mails.MailEntry mount = Mounts.MountList.Find((App.Mails.MailEntry data) => {
					return data.MailId == value.v.ItemData().mountsId;
				});
				if ((mount == null || (mount != null && !mount.IsRead)) && value.v.count >= value.v.ItemData().GetStackLimit())
				{
					int num2 = list2.FindIndex((int id) => {
						return id == value.v.itemId;
					});
					if (num2 == -1)
					{
						num++;
						list2.Add(value.v.itemId);
					}
				}
			}
			else if (value.v.ItemData().GetItemType() == GameDefinitions.GameConstants2.ItemType.IT_PARTNER)
			{
				var value2 = new {
					partnerId = value.v.ItemData().partnerId
				};
				int num3 = App.GameGlobals.GetInstance().GetLocalPlayerState().GetWorkingPartners().FindIndex((App.Player.Profile.PlayerProfile2 data) => {
					return data.partnerId == value2.partnerId;
				});
				int num4 = App.GameGlobals.GetInstance().GetLocalPlayerState().GetTrainingPartners().FindIndex((App.Player.Profile.PlayerProfile2 data) => {
					return data.partnerId == value2.partnerId;
				});
				int num5 = App.GameGlobals.GetInstance().GetLocalPlayerState().GetIdlePartners().FindIndex((App.Player.Profile.PlayerProfile2 data) => {
					return data.partnerId == value2.partnerId;
				});
				if (num3 == -1 && num4 == -1 && num5 == -1 && value.v.count >= value.v.ItemData().GetStackLimit())
				{
					int num6 = list2.FindIndex((int id) => {
						return id == value.v.itemId;
					});
					if (num6 == -1)
					{
						num++;
						list2.Add(value.v.itemId);
					}
				}
			}
			else if (value.v.ItemData().Level <= App.GameGlobals.GetMainPlayer().GetStats().Level)
			{
				num += value.v.count;
			}
		}
		return num;
	}

	/// <summary>
	/// Returns 0 while the mounts function is locked or the level entry row is missing. Otherwise
	/// it subtracts the positive UseCount values of the first ten collection slots from that row's
	/// GetExperience(). Example: experience 50 and uses 3, 0 and 4 give 43.
	/// </summary>
	public int GetRemainingMountCapacity()
	{
		if (!IsFunctionUnlocked(GameDefinitions.GameConstants2.FunctionUnlockType.FUNCTION_MOUNTS))
		{
			return 0;
		}
		int num = 0;
		for (int i = 0; i < Collection.CollectionItems.Count; i++)
		{
			if (i < 10)
			{
				App.Emotes.EmoteSlot slot = Collection.CollectionItems[i];
				if (slot.UseCount > 0)
				{
					num += slot.UseCount;
				}
			}
		}
		ItemWrappers.ItemRef<App.Data.Entry.LevelEntry> item = App.GameGlobals.GetInstance().GetDataManager().GetLevelEntryTable()
			.GetItem(App.GameGlobals.GetInstance().GetLocalPlayerController().moveSystem.Collection.SelectedCollectionId);
		if (item == null)
		{
			return 0;
		}
		return item.Value.GetExperience() - num;
	}

	/// <summary>
	/// Finds role a's loadout and checks each equipped item against every merge item in the bag;
	/// any hit sets the result, and the loops run to the end. A matching source id in the fixed
	/// item range counts at once, and any other matching source needs enough materials. A merge
	/// item for another source counts when its result has the same weapon type, the player meets
	/// the next suit level and enough source items are held.
	/// </summary>
	public bool IsWeaponUpgradeable(int a)
	{
		bool result = false;
		int num = 0;
		foreach (var loadout in App.GameGlobals.GetInstance().GetLocalPlayerState().RoleList)
		{
			if (loadout.GetVersion() == a)
			{
				break;
			}
			num++;
		}
		// When no loadout matches, num ends equal to RoleList.Count, so this check skips the
		// search.
		if (num <= App.GameGlobals.GetInstance().GetLocalPlayerState().RoleList.Count - 1)
		{
			foreach (var entry in App.GameGlobals.GetInstance().GetLocalPlayerState().RoleList[num].GetEntries())
			{
				int num2 = 0;
				if (entry != null)
				{
					foreach (var equipment in App.GameGlobals.GetInstance().GetLocalPlayerState().EquipmentList)
					{
						if (entry.equipIndex == equipment.equipIndex)
						{
							num2 = equipment.itemId;
						}
					}
				}
				if (num2 != 0)
				{
					App.Tables.Lookup.LocalizedLookupTable itemTable = App.GameGlobals.GetInstance().GetDataManager().GetItemTable();
					foreach (KeyValuePair<int, ItemSlots.ItemSlot2> item in App.GameGlobals.GetInstance().GetLocalPlayerState().BagItems)
					{
						var value = item.Value;
						if (value.ItemData().GetItemType() == GameDefinitions.GameConstants2.ItemType.IT_Merge)
						{
							int id = value.ItemData().Id;
							if (value.ItemData().GetMergeSourceId() == num2)
							{
								if (num2 >= 144258 && num2 <= 144284)
								{
									result = true;
								}
								else
								{
									int num3 = value.ItemData().GetMaterialId();
									int num4 = value.ItemData().GetMaterialCount();
									if (App.GameGlobals.GetInstance().GetLocalPlayerState().GetBagCount(num3) >= num4)
									{
										result = true;
									}
								}
							}
							else
							{
								App.Tables.Suits.SuitTable suitTable = App.GameGlobals.GetInstance().GetDataManager().GetSuitTable();
								int templateId = itemTable.GetItem(num2).Value.GetStat13();
								GameDefinitions.GameConstants2.WeaponType weaponType = suitTable.GetItem(templateId).Value.GetWeaponType();
								int num6 = itemTable.GetItem(id).Value.GetResultItemId();
								int num7 = itemTable.GetItem(num6).Value.GetStat13();
								GameDefinitions.GameConstants2.WeaponType weaponType2 = suitTable.GetItem(num7).Value.GetWeaponType();
								if (weaponType == weaponType2 && App.GameGlobals.GetMainPlayer().GetStats().Level >= GetNextSuitLevel(num2))
								{
									int num8 = value.ItemData().GetMergeSourceId();
									int num9 = value.ItemData().GetMergeSourceCount();
									if (App.GameGlobals.GetInstance().GetLocalPlayerState().GetBagCount(num8) >= num9)
									{
										result = true;
									}
								}
							}
						}
						else if (num2 >= 144258 && num2 <= 144284 && CanReachNextSuitLevel(num2))
						{
							result = true;
						}
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Returns the level of the first body suit whose GetStat1 is one past this item's template
	/// value, or 999 when none exists; a player level under 999 then fails the comparison in
	/// IsWeaponUpgradeable.
	/// </summary>
	private int GetNextSuitLevel(int a)
	{
		int result = 999;
		App.Tables.Lookup.LocalizedLookupTable itemTable = App.GameGlobals.GetInstance().GetDataManager().GetItemTable();
		int num = itemTable.GetItem(a).Value.GetStat13();
		App.Tables.Suits.SuitTable suitTable = App.GameGlobals.GetInstance().GetDataManager().GetSuitTable();
		App.Equipment.Templates.EquipmentTemplate template = suitTable.GetItem(num).Value;
		int num2 = template.GetStat1();
		int hv = num2 + 1;
		List<App.Equipment.Templates.EquipmentTemplate> list = suitTable.GetBodySuits(hv);
		if (list.Count != 0)
		{
			result = list[0].level;
		}
		return result;
	}

	/// <summary>
	/// Scans later item ids up to 144284 for the first with a higher item level and the same weapon
	/// type, and compares the player's level with it. For a from 144282 to 144284 the scan restarts
	/// at 144258. With no match the level stays 999.
	/// </summary>
	private bool CanReachNextSuitLevel(int a)
	{
		App.Tables.Lookup.LocalizedLookupTable itemTable = App.GameGlobals.GetInstance().GetDataManager().GetItemTable();
		int num = itemTable.GetItem(a).Value.GetStat13();
		App.Tables.Suits.SuitTable suitTable = App.GameGlobals.GetInstance().GetDataManager().GetSuitTable();
		App.Equipment.Templates.EquipmentTemplate template = suitTable.GetItem(num).Value;
		int num2 = 999;
		int num3;
		if (a >= 144282 && a <= 144284)
		{
			num3 = 144258;
		}
		else
		{
			num3 = a + 1;
		}
		while(num3 <= 144284)
		{
			int num4 = itemTable.GetItem(num3).Value.GetStat13();
			App.Equipment.Templates.EquipmentTemplate template2 = suitTable.GetItem(num4).Value;
			if (itemTable.GetItem(num3).Value.Level > itemTable.GetItem(a).Value.Level
				&& template2.GetWeaponType() == template.GetWeaponType())
			{
				num2 = itemTable.GetItem(num3).Value.Level;
				break;
			}
			num3++;
		}
		return App.GameGlobals.GetMainPlayer().GetStats().Level >= num2;
	}

	/// <summary>
	/// Counts tasks in state A whose target is not MinRoleId, then compares that count with the
	/// number of unlock levels the player has reached (0 to 4). Example: a level past the second
	/// threshold only, with two such tasks, gives 2 &gt;= 2, which is true; with no thresholds
	/// reached the result is true.
	/// </summary>
	public bool IsTaskCountReached()
	{
		int num = 0;
		int level = App.GameGlobals.GetMainPlayer().GetStats().Level;
		List<App.Player.Vitals.Vitals2> list = App.GameGlobals.GetInstance().GetLocalPlayerState().Tasks;
		foreach (App.Player.Vitals.Vitals2 task in list)
		{
			if (task.GetStamina() == GameConstants.GameConstants2.ActiveTaskStateA
				&& task.GetHealth() != GameConstants.GameConstants2.MinRoleId)
			{
				num++;
			}
		}
		int num2 = 0;
		if (level >= GameConstants.GameConstants2.TaskUnlockLevel1)
		{
			num2++;
		}
		if (level >= GameConstants.GameConstants2.TaskUnlockLevel2)
		{
			num2++;
		}
		if (level >= GameConstants.GameConstants2.TaskUnlockLevel3)
		{
			num2++;
		}
		if (level >= GameConstants.GameConstants2.TaskUnlockLevel4)
		{
			num2++;
		}
		return num >= num2;
	}

	/// <summary>
	/// 保存的玩家已解锁功能
	/// </summary>
	/// <param name="a">Unlock.</param>
	public void AddUnlockFlag(int a)
	{
		// Adds id a only when it is not already listed, so the list holds each flag at most once.
		var value = new {
			unlock = a
		};
		Predicate<int> match = (int id) => {
			return id == value.unlock;
		};

		if (UnlockFlags.FindIndex(match) == -1)
		{
			UnlockFlags.Add(value.unlock);
		}
	}

	/// <summary>
	/// List.Remove drops the first occurrence, which is the only one given how AddUnlockFlag adds.
	/// </summary>
	public void RemoveUnlockFlag(int a)
	{
		var value = new {
			unlock = a
		};
		Predicate<int> match = (int id) => {
			return id == value.unlock;
		};

		if (UnlockFlags.FindIndex(match) != -1)
		{
			UnlockFlags.Remove(value.unlock);
		}
	}

	public bool HasUnlockFlag(int a)
	{
		var value = new {
			unlock = a
		};
		Predicate<int> match = (int id) => {
			return id == value.unlock;
		};

		return UnlockFlags.FindIndex(match) != -1;
	}

	/// <summary>
	/// The item row passed in is not used; the slot is built from the row key alone, and returning
	/// true lets the table walk go on.
	/// </summary>
	private bool AddCollectionItem(int a, ItemWrappers.ItemRef<App.Data.Item.ItemData> itm)
	{
		App.Emotes.EmoteSlot slot = new App.Emotes.EmoteSlot(a);
		Collection.CollectionItems.Add(slot);
		return true;
	}

	/// <summary>
	/// Like AddCollectionItem: one entry per mount table key, and true so the walk goes on.
	/// </summary>
	private bool AddMountItem(int a, ItemWrappers.ItemRef<App.Data.Unit.UnitData> itm)
	{
		App.Mails.MailEntry entry = new App.Mails.MailEntry(a);
		Mounts.MountList.Add(entry);
		return true;
	}

	// The names other files call these members by (declaration order, or a readable name); each forwards to the member it names.
	public ArmyManagement.ArmyManager Army { get { return Energy; } }
	public StrongholdBattles.StrongholdBattle LegionBattle { get { return Guild; } }
	public Gameplay.TimerSystem SignData { get { return Timers; } }
	public Activity.Unlocks.ActivityManager TaskData { get { return Activities; } }
	/// <summary>
	/// Asks the global quest model; nothing in this class records quest state.
	/// </summary>
	public bool HasCompleted(int questId) { return App.GameGlobals.GetInstance().Quest.IsCompleted(questId); }
	public LevelSystem.LevelProgress2 Limits { get { return Progress; } }
	/// <summary>
	/// Only the working partners (currency 1, energy 0), already rank-sorted.
	/// </summary>
	public List<App.Player.Profile.PlayerProfile2> GetPartners() { return GetWorkingPartners(); }
	public LevelSystem.LevelProgress2 VIPInfo { get { return Progress; } }
	public LevelSystem.LevelProgress2 VipInfo { get { return Progress; } }
	public LevelSystem.LevelProgress2 Profile { get { return Progress; } }
	// The partner warehouse's places: the RMB-extend value of type 4 (HandleRmbInfo) sets StaminaMax, which nothing else reads.
	public int WarehouseCapacity { get { return StaminaMax; } }
	// The activities' open state, read as status flags (Status.IsSet(id): activity id open now).
	public Activity.Unlocks.ActivityManager Status { get { return Activities; } }
	// The enhance state HandleEnhanceUpdate fills: ChapterId is the cooldown's end; StatusValueB the
	// cooldown left when the update came (the bar's maximum); of the two further values, the one
	// beside the cooldown (RefreshTick) is read as the speed-up flag and LastSyncTick as the last
	// enhanced slot (which is which is chosen: nothing else reads them).
	public int MaxEnhanceCooldownTime { get { return StatusValueB; } }
	public int EnhanceSpeedUpFlag { get { return RefreshTick; } }
	public int LastEnhancedSlot { get { return LastSyncTick; } }
	// The activity window's name for the activity rewards and month-card state.
	public ActivityRewards.ActivityReward2 ActivityState { get { return Wishes; } }

	// The talent points bought so far: the server sends them as BaseLevel (RmbInfo modifier 6),
	// which the talent point count adds to the level share.
	public int PurchasedPoints { get { return BaseLevel; } set { BaseLevel = value; } }
	// How many talent resets the player has paid for; it picks the reset price row. The talent
	// info (S2C #96, HandleTalentInfo) sets it.
	public int WashCount;
	// True when the player chose to skip the guides; the formation lesson then saves itself as
	// finished. Nothing in the client sets it yet, so the lesson runs.
	public bool SkipGuide;
	/// <summary>
	/// Returns the SkipGuide field as it stands.
	/// </summary>
	public bool IsSkipGuide() { return SkipGuide; }

	/// <summary>
	/// Marks a function unlocked on the client, as the server's unlock list would, without the
	/// unlock effect; an id already there is not added twice.
	/// </summary>
	public void UnlockFunction(GameDefinitions.GameConstants2.FunctionUnlockType a)
	{
		// IsFunctionUnlocked reports type 0 as unlocked, so type 0 is never stored in the list.
		if (!IsFunctionUnlocked(a))
		{
			UnlockedFunctionIds.Add((int)a);
		}
	}

	// The VIP state under the name the battle round panel reads the speed privilege by.
	public LevelSystem.LevelProgress2 Properties { get { return Progress; } }
}
}
