/*
 * Caches rush-activity data for the player from three event-bus messages and rebroadcasts an
 * update message after each one is copied in. SubscribeAll binds each load message to one handler
 * through its own subscription group. Each handler casts the event to its payload type, copies
 * values into the public fields, then broadcasts its update key, so listeners read the fields only
 * after they are set. The alias properties read and write the same backing fields as the plain
 * ones.
 */
using System.Collections.Generic;
using App.Events;
using App.Events.Groups;
using App.Rankings2;
using App.Wire.Tally;
using ArmyEvents;
using AbstractModels;
using EnergyEvents;
using Messages;
using PlayerEvents;
using RankEvents;

namespace PlayerModel
{
    public class PlayerDataModel : ModelBase
    {
        /// <summary>
        /// One group per subscribed message, so each subscription is held separately.
        /// </summary>
        private SubscriptionGroup playerGroup;
        private SubscriptionGroup rankGroup;
        private SubscriptionGroup energyGroup;

        public int PlayerLevel;
        public int PlayerExp;
        public int PlayerGold;
        public int PlayerDiamond;
        public int Energy;
        public int MaxEnergy;
        public int PlayerVip;
        public int ClaimCount;
        public int Rank;
        public int Score;
        // Other callers name fields by what they hold in the rush activity: the highest cleared
        // level (PlayerLevel), the status code (ClaimCount: 0, -1, -2 or -3) and the revives
        // used (PlayerVip).
        public int CurrentLevel { get { return PlayerLevel; } set { PlayerLevel = value; } }
        public int Status { get { return ClaimCount; } set { ClaimCount = value; } }
        public int ReviveCount { get { return PlayerVip; } set { PlayerVip = value; } }
        public List<int> UnlockedIds;
        public bool IsReady;
        public List<Ranking3> RankList;
        public List<Tally2> BonusList;
        public int FriendCount;
        public int EnergyLimit;
        public string Title;
        public bool CanClaim;
        // Set by the rush panel: true when the player closes it, false when Back reopens the
        // choice tab.
        public bool Closed;
        /// <summary>
        /// Another alias: the current stage is stored in PlayerGold, so writing either one changes
        /// both.
        /// </summary>
        public int CurrentStage { get { return PlayerGold; } set { PlayerGold = value; } }

        /// <summary>
        /// Subscribes to nothing; SubscribeAll must be called before any load message can fill the
        /// fields, and UnlockedIds stays null until the first player load.
        /// </summary>
        public PlayerDataModel()
            : base()
        {
            playerGroup = new SubscriptionGroup();
            rankGroup = new SubscriptionGroup();
            energyGroup = new SubscriptionGroup();
            IsReady = true;
            RankList = new List<Ranking3>();
            BonusList = new List<Tally2>();
            Title = "";
        }

        public void SubscribeAll()
        {
            //对应的子系统数据更新时会发送事件
            playerGroup.SubscribeDefault(MessageKeys.RushPlayerLoaded, OnPlayerLoaded);
            rankGroup.SubscribeDefault(MessageKeys.RushRankLoaded, OnRankLoaded);
            energyGroup.SubscribeDefault(MessageKeys.RushRewardLoaded, OnEnergyLoaded);
        }

        public void OnEnergyLoaded(ArmyEvent CityInfo)
        {
            EnergyDataArgs useevt = CityInfo as EnergyDataArgs;
            // Expects an EnergyDataArgs payload; BonusList is replaced with the list GetRewards
            // returns, not merged into the old one.
            EnergyLimit = useevt.EnergyData.energy;
            BonusList = useevt.EnergyData.GetRewards();
            EventBus.BroadcastEmpty(MessageKeys.RushRewardUpdate);

        }

        public void OnRankLoaded(ArmyEvent CityInfo)
        {
            RankDataArgs useevt = CityInfo as RankDataArgs;
            // FriendCount takes the rank data's revision value, and RankList ends up as the
            // records list before RushRankUpdate goes out.
            FriendCount = useevt.RankData.GetRevision();
            RankList = new List<Ranking3>();
            RankList = useevt.RankData.GetRecords();
            EventBus.BroadcastEmpty(MessageKeys.RushRankUpdate);
        }

        public void OnPlayerLoaded(ArmyEvent CityInfo)
        {
            PlayerDataArgs useevt = CityInfo as PlayerDataArgs;
            PlayerLevel = useevt.PlayerData.GetTop();
            PlayerExp = useevt.PlayerData.GetRight();
            PlayerGold = useevt.PlayerData.GetBottom();
            PlayerDiamond = useevt.PlayerData.GetStride();
            Energy = useevt.PlayerData.energy;
            MaxEnergy = useevt.PlayerData.GetHealth();
            PlayerVip = useevt.PlayerData.GetArmor();
            Rank = useevt.PlayerData.rank;
            UnlockedIds = useevt.PlayerData.GetValues();
            // CanClaim is true only for status 0. For example, GetLevel returning -2 gives Status
            // -2 and CanClaim false.
            ClaimCount = useevt.PlayerData.GetLevel();
            if (ClaimCount == 0)
            {
                CanClaim = true;
            }
            else
            {
                CanClaim = false;
            }
            Score = useevt.PlayerData.GetTier();
            // RushChange is broadcast last, so listeners see every field of this load already set.
            EventBus.BroadcastEmpty(MessageKeys.RushChange);
        }
    }
}
