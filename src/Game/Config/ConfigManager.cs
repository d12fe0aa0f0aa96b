using App.Achievements2;
using App.Assets;
using App.Badges2;
using App.BuffTables;
using App.Characters;
using App.Characters3;
using App.Data.Entry;
using App.Data.Level;
using App.DataTables;
using App.DropTables;
using App.EffectTables;
using App.EquipTables;
using App.FormationTables;
using App.Indexing;
using App.Items;
using App.ItemTables;
using App.Leveling;
using App.Localization;
using App.Maps;
using App.Net.Events;
using App.NpcTables;
using App.Numbering;
using App.Progress;
using App.RankTables;
using App.Records;
using App.Rewards;
using App.RewardTables;
using App.Schedules;
using App.ShopTables;
using App.SkillCatalog;
using App.SkillTables;
using App.Stages;
using App.Stats3;
using App.Tables.Charges;
using App.Tables.Descriptions;
using App.Tables.Experience;
using App.Tables.Fields;
using App.Tables.Filtered;
using App.Tables.FullText;
using App.Tables.Info;
using App.Tables.Labels;
using App.Tables.LevelGroups;
using App.Tables.Lookup;
using App.Tables.Named;
using App.Tables.Names;
using App.Tables.Notes;
using App.Tables.Quests;
using App.Tables.Ranges;
using App.Tables.Simple;
using App.Tables.Sorted;
using App.Tables.Suits;
using App.Tables.Texts;
using App.Tables.Towns;
using App.Tables.Values;
using App.TextTables;
using Conditions;
using Data.Purchases;
using Game.ConditionalRewards;
using Game.Currency;
using Game.Items;
using Game.Payments;
using Game.Players;
using Game.Rewards;
using Game.Scores2;
using Game.Stores.Activities;
using Game.Stores.Available;
using Game.Stores.Battles;
using Game.Stores.Details;
using Game.Stores.EntryList;
using Game.Stores.EntryTypes;
using Game.Stores.Extended;
using Game.Stores.Grouped;
using Game.Stores.Groups;
using Game.Stores.Instances;
using Game.Stores.ItemIds;
using Game.Stores.ItemList;
using Game.Stores.ItemSets;
using Game.Stores.Keys;
using Game.Stores.Ladders;
using Game.Stores.Levels;
using Game.Stores.Localized;
using Game.Stores.MaxIds;
using Game.Stores.MaxNumbers;
using Game.Stores.Named;
using Game.Stores.Numbered;
using Game.Stores.Ranked;
using Game.Stores.RecordList;
using Game.Stores.Records;
using Game.Stores.Replacements;
using Game.Stores.Scored;
using Game.Stores.ScoredSkills;
using Game.Stores.ScoredTraits;
using Game.Stores.Slots;
using Game.Stores.Stats;
using Game.Stores.Subtypes;
using Game.Units;
using GameData.Avatars;
using GameData.Cards;
using GameData.Levels;
using GameData.Recharge;
using GameData.Stages;
using LevelMessages2;
using Messages.Counters;
using NoteMessages;
using PriceMessages;
using SceneMessages;
using ShopMessages;
using SlotMessages;
using StatsMessages;

namespace Game.Config
{
    //Table管理类
    public class ConfigManager
    {
        /// <summary>
        /// Only writes a log line and creates no tables. Every table is built on first request by
        /// its own accessor, so no accessor in this class depends on this method having run first.
        /// </summary>
        public void InitializeTables()
        {
            // This message is the only effect, so a log entry is all that shows the method was
            // called.
            UnityEngine.Debug.Log("Init TableManager");
        }

        /// <summary>
        /// Each field below caches one parsed table. Null means not loaded yet, and the accessor
        /// that owns the field fills it on its first call. Field names follow the config file a
        /// table comes from, not its type; for example, instanceRewardTable holds a
        /// DataTable&lt;RewardData&gt; read from InstanceRewardConfig.protodata.
        /// </summary>
        private DataTable<RewardData> instanceRewardTable;
        /// <summary>
        /// Filled by Monster() from MonsterConfig.protodata. GetMonsterTable and GetCharacterTable
        /// read the same field through Monster(), so all three names return one object.
        /// </summary>
        private DataTable<Character> monsterTable;
        /// <summary>
        /// Holds App.Net.Items.ItemInfo rows from AnimalConfig.protodata. The namespace-qualified
        /// row type keeps it apart from the other ItemInfo types used by rushBuffTable,
        /// exploreTable, misteriosoExploreQuestionTable and firstDepositTable.
        /// </summary>
        private DataTable<App.Net.Items.ItemInfo> animalTable;
        /// <summary>
        /// Filled by AnimalLv() and also reached through GetUpgradeFaithTable, which forwards to
        /// that accessor.
        /// </summary>
        private SimpleDataTable animalLvTable;
        private DataTable<Game.Protocol.Skills.PassiveSkill> animalPassiveSkillTable;
        /// <summary>
        /// Despite the field name, the cached type is a DropTable read from
        /// AnimalSkillConfig.protodata. GetSkillUpgradeTable returns this same instance.
        /// </summary>
        private DropTable animalSkillTable;
        /// <summary>
        /// Shared by Skill(), GetCardTable, GetSkillTable and GetActiveSkillTable. Any state a
        /// caller changes on this SkillCatalog2 is visible under all four names.
        /// </summary>
        private SkillCatalog2 skillTable;
        /// <summary>
        /// A DataTable&lt;UnitConfig&gt; from PassiveSkillConfig.protodata. GetPassiveSkillTable
        /// and GetUnitConfigTable both return it.
        /// </summary>
        private DataTable<UnitConfig> passiveSkillTable;
        private RewardTable skillPlateTable;
        /// <summary>
        /// A DescriptionTable read from PlayerConfig.protodata. Player() fills it and
        /// GetWeaponTable forwards to Player(), so both return this instance.
        /// </summary>
        private DescriptionTable playerTable;
        /// <summary>
        /// The type is fully qualified as Game.Config.StageTable, and it is filled from
        /// TownConfig.protodata. Town(), GetDungeonTable and GetSceneInfoTable all return it.
        /// </summary>
        private Game.Config.StageTable townTable;
        private DataTable<PlayerStats> questionTable;
        /// <summary>
        /// A MultiFieldTable from MissionConfig.protodata, filled by Mission(). GetMissionTable
        /// forwards to Rank() instead, so it does not return this field.
        /// </summary>
        private MultiFieldTable missionTable;
        private NpcTable npcTalkTable;
        private BuffTable monsterAgentTable;
        /// <summary>
        /// suitTable holds an ItemTable from SuitConfig.protodata, while equipTable below holds a
        /// SuitTable from EquipConfig.protodata. Go by the accessor, not by the field or type name,
        /// when choosing which one to read.
        /// </summary>
        private ItemTable suitTable;
        private SkillTable instanceMonsterTable;
        private FormationTable immortalProtectTable;
        /// <summary>
        /// Filled by Equip() from EquipConfig.protodata. GetEquipTemplateTable, GetEquipmentTable
        /// and GetSuitTable all forward to Equip(), so all three return this one SuitTable.
        /// </summary>
        private SuitTable equipTable;
        /// <summary>
        /// A LocalizedItemStore from BuffConfig.protodata. GetBuffTable, GetStateTable and
        /// GetPlayerStateTable return it through Buff().
        /// </summary>
        private LocalizedItemStore buffTable;
        private DataTable<LevelPriceRecord> mountsTable;
        /// <summary>
        /// Uses App.Data.Item.ItemData. secretShopTable below uses Messages.Inventory.ItemData, a
        /// separate type with the same short name, so both are written with their full namespaces.
        /// </summary>
        private DataTable<App.Data.Item.ItemData> mountsSkillTable;
        private AvailableItemStore payRemindTable;
        private DataTable<UnitRecords.UnitRecord> immortalTable;
        /// <summary>
        /// immortalLvTable and passiveTalentTable hold two different types that are both named
        /// LevelTable. The full names App.LevelTables.LevelTable and App.Tables.Levels.LevelTable
        /// keep them apart.
        /// </summary>
        private App.LevelTables.LevelTable immortalLvTable;
        private DataTable<Messages.Inventory.ItemData> secretShopTable;
        private ItemDatabase otherPairTable;
        /// <summary>
        /// Filled by Shop() from ShopConfig.protodata. GetShopTable returns the same instance.
        /// </summary>
        private ShopTable shopTable;
        /// <summary>
        /// A StageItemTable from CommonShopConfig.protodata. GetShopGoodsTable and
        /// GetItemPriceTable both forward to CommonShop().
        /// </summary>
        private StageItemTable commonShopTable;
        private NamedTable mountsShowTable;
        private RecordListStore helperTable;
        /// <summary>
        /// An EquipTable from EquipSlotEnhanceConfig.protodata, reached also through
        /// GetEquipSlotTable.
        /// </summary>
        private EquipTable equipSlotEnhanceTable;
        /// <summary>
        /// A RankTable from EquipSlotLvConfig.protodata. GetEnhanceTable and GetFormationTable both
        /// return this same object through EquipSlotLv().
        /// </summary>
        private RankTable equipSlotLvTable;
        private MapTable talentTable;
        private App.Tables.Levels.LevelTable passiveTalentTable;
        private ExperienceTable effectTalentTable;
        /// <summary>
        /// The most widely aliased cache in the class. GetLanguage, GetLocalization, GetLocalizer,
        /// GetTextLocalizer, GetTextTable and GetStringTable all go through MultiLanguage(), so
        /// MultiLanguageConfig.protodata is parsed at most once per instance however many of those
        /// names are used.
        /// </summary>
        private TextLocalizer multiLanguageTable;
        private GroupedItemStore rushLayerTable;
        private KeyedItemStore rushStageTable;
        private SubtypeItemStore rushBattleTable;
        private DataTable<App.Items6.ItemInfo> rushBuffTable;
        private DataTable<BadgeInfo> rushCostTable;
        /// <summary>
        /// A TownInstanceTable from InstanceSceneConfig.protodata. GetSceneEntryTable,
        /// GetSceneTable, GetInstanceTable, GetStages and GetTownInstanceTable all return it
        /// through InstanceScene().
        /// </summary>
        private TownInstanceTable instanceSceneTable;
        /// <summary>
        /// This is the one cache that code in this class resets: RefreshPackData sets it back to
        /// null, so the next call to Item() or any of its aliases parses ItemConfig.protodata
        /// again.
        /// </summary>
        private LocalizedLookupTable itemTable;
        /// <summary>
        /// A PrefixedNameTable from PartnerConfig.protodata. Eight forwarding names reach it
        /// through Partner(), so the first of them to be called loads it and the rest reuse it.
        /// </summary>
        private PrefixedNameTable partnerTable;
        /// <summary>
        /// A ValueTable from ProfessionConfig.protodata, returned by Profession(),
        /// GetProfessionTable and GetJobTable.
        /// </summary>
        private ValueTable professionTable;
        private DataTable<LevelData> expTable;
        private DataTable<SceneData> bossTable;
        private BattleStore growingBossTable;
        private QuestTable lessonTable;
        private MultiTextTable growingLineTable;
        private LocalizedDescTable failTipTable;
        private DescriptionOnlyTable functionUnlockTable;
        /// <summary>
        /// Filled by Level() from LevelConfig.protodata and reached also through GetProgressTable.
        /// GetLevelTable returns talismanNumberTable, not this field.
        /// </summary>
        private DataTable<ProgressRecord> levelTable;
        private SortedTable talismanLocationTable;
        private FilteredTable talismanTable;
        /// <summary>
        /// A DataTable&lt;LevelInfo&gt; from TalismanNumberConfig.protodata. GetLevelTable forwards
        /// to TalismanNumber(), so that name returns this table.
        /// </summary>
        private DataTable<LevelInfo> talismanNumberTable;
        private DataTable<CurrencyLevel> cultureTable;
        private FullTextTable heroInstanceTable;
        private DataTable<StatsRecord> armyTable;
        private DataTable<LevelRecord> armyLvTable;
        private ActivityStore armyActivityTable;
        private DataTable<ShopRecord> armyMoneyTable;
        private EntryTypeStore armyShopTable;
        private NamedItemStore armyTechTable;
        private DataTable<ItemSlot2> armyTechWealTable;
        /// <summary>
        /// A ChargeTable from ChargeConfig.protodata. Charge() and GetChargeTable return it;
        /// GetRechargeTable returns talentResetTable instead.
        /// </summary>
        private ChargeTable chargeTable;
        /// <summary>
        /// A LevelRangeTable from VIPConfig.protodata, shared by Vip(), GetProfileStatsTable,
        /// GetProfileTable, GetVipExpTable and GetVipTable.
        /// </summary>
        private LevelRangeTable vipTable;
        private LevelGroupTable vipInfoTable;
        private ItemListStore onlineRewardTable;
        private EntryListStore firstOnlineRewardTable;
        private LevelSelector registTable;
        /// <summary>
        /// A LocalizedInfoStore from RankConfig.protodata. Both GetRankTable and GetMissionTable
        /// forward to Rank().
        /// </summary>
        private LocalizedInfoStore rankTable;
        /// <summary>
        /// A DataTable&lt;TimedEvent&gt; from ActivityConfig.protodata, returned by Activity(),
        /// GetActivityTable and GetTimedEventTable.
        /// </summary>
        private DataTable<TimedEvent> activityTable;
        private StatSetStore arenaTable;
        private RecordSetStore arenaJoinRewardTable;
        private ItemSetStore arenaRankRewardTable;
        /// <summary>
        /// A DataTable&lt;AchievementInfo&gt; loaded from MailRewardConfig.protodata.
        /// GetAchievementTable forwards to MailReward(), so it returns this field, not
        /// achievementTable.
        /// </summary>
        private DataTable<AchievementInfo> mailRewardTable;
        private InstanceStore armyBattleTable;
        private DataTable<PriceTier> bagExtendTable;
        private RankedItemStore totalActivityTable;
        /// <summary>
        /// A NumberedItemStore from TalentResetConfig.protodata. GetTalentResetTable and
        /// GetRechargeTable both return it.
        /// </summary>
        private NumberedItemStore talentResetTable;
        private DataTable<Reward2> refineSoulCardTable;
        private DataTable<ScoreEntry> registEveryDayTable;
        private DataTable<App.Prices.PriceRecord> vitalityTable;
        private DataTable<StageInfo> tenEvenCutRewardTable;
        private DataTable<ChapterNote> battleFailureTable;
        private DataTable<ConditionalReward> buyVitalityTable;
        private NameTable enchantTable;
        /// <summary>
        /// A DataTable&lt;PlayerRecord&gt; from BuctionConfig.protodata. GetBattleTimeTable at the
        /// end of the class returns it through Buction().
        /// </summary>
        private DataTable<PlayerRecord> buctionTable;
        private DataTable<ItemRecord> buctionItemTable;
        private DataTable<App.Items4.ItemInfo> exploreTable;
        /// <summary>
        /// Filled from MisteriosoExploreQuestionConfig.protodata. GetQuestionTable forwards here;
        /// questionTable, which Question() fills, is a separate DataTable&lt;PlayerStats&gt;.
        /// </summary>
        private DataTable<App.Items5.ItemInfo> misteriosoExploreQuestionTable;
        private SlotStore vipRewardTable;
        private LadderStore vipOnlineRewardTable;
        private DataTable<CardInfo> tavernTable;
        private DataTable<GameData.Item.ItemInfo> firstDepositTable;
        private TextTable localPushTable;
        private DataTable<AvatarInfo> topUpTable;
        private ItemGroupStore activityVipTable;
        /// <summary>
        /// The three island fields hold three different store types from three files.
        /// GetGoldRewardTable, GetSilverRewardTable and GetCopperRewardTable map to IslandReward,
        /// IslandReward2 and IslandReward3 in that order.
        /// </summary>
        private ScoredItemStore islandRewardTable;
        private ScoredSkillStore islandReward2Table;
        private ScoredTraitStore islandReward3Table;
        private DataTable<ConditionEntry> shuffleCardTable;
        private ExtendedItemStore sevenLoginRewardTable;
        private DataTable<PurchaseData> partnerBagExtendTable;
        private DataTable<IdAmountRecord> servantExtendTable;
        /// <summary>
        /// A ReplacementStore from SensitiveWordConfig.protodata, returned also by GetNameFilter.
        /// </summary>
        private ReplacementStore sensitiveWordTable;
        private DataTable<App.Data.Price.PriceRecord> mountsResetTable;
        private DataTable<RechargeInfo> tavernRmbTable;
        /// <summary>
        /// Filled by SecretShopRmb() and reached also through vhl().
        /// </summary>
        private MaxIdStore secretShopRmbTable;
        /// <summary>
        /// A MaxNumberStore from WheelConfig.protodata, returned also by GetTurntableTable.
        /// </summary>
        private MaxNumberStore wheelTable;
        private ItemIndex specDrawTable;
        private ItemIdStore arenaShopTable;
        private DataTable<PaymentRecord> drawRmbTable;
        private ScheduleList operateTable;
        private NumberedItemIndex operateRewardTable;
        private EffectTable talentBuyInfoTable;
        private DataTable<LevelEntry> mountsSkillPointTable;
        /// <summary>
        /// global:: makes the compiler resolve App from the root namespace, so a namespace or type
        /// named App nested under Game cannot capture this name. The table is filled from
        /// AchievementConfig.protodata and returned also by GetFunctionUnlockTable.
        /// </summary>
        private DataTable<global::App.Net.Unlocks.FunctionUnlockInfo> achievementTable;
        private RecordIndex achievementRewardTable;
        /// <summary>
        /// A CharacterCatalog from StartPlayerConfig.protodata, filled by StartPlayer().
        /// </summary>
        private CharacterCatalog startPlayerTable;

        //首次入金奖励
        public DataTable<GameData.Item.ItemInfo> FirstDeposit()
        {
            // The first call finds the field null and goes on to load. Every later call returns
            // here with the same instance, and GetFirstPayConfig returns that instance too, so all
            // callers see one shared table object.
            if (firstDepositTable != null) return firstDepositTable;
            // The path is relative to what ResourceManager loads from. If the asset is absent and
            // the call yields null, the read of asset.bytes two lines down throws
            // NullReferenceException and the field stays unset.
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/FirstDepositeRewardConfig.protodata");
            // The field is assigned before LoadFromBytes runs. If parsing throws, the field keeps
            // an unfilled table, and every later call returns that table at the null check without
            // trying the load again.
            firstDepositTable = new DataTable<GameData.Item.ItemInfo>();
            firstDepositTable.LoadFromBytes(asset.bytes);
            // The asset is released only after LoadFromBytes has returned, because its bytes are
            // the parse input.
            DestroyAsset(asset);
            return firstDepositTable;
        }
        //通知表
        public TextTable LocalPush()
        {
            // Cached result for LocalPush() and GetNoticeTable. For example, GetNoticeTable()
            // followed by LocalPush() loads LocalPushConfig.protodata once; the second call
            // returns here.
            if (localPushTable != null) return localPushTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/LocalPushConfig.protodata");
            localPushTable = new TextTable();
            // Parsing consumes the asset's bytes before DestroyAsset runs on the next line, which
            // keeps the same load-then-release order as FirstDeposit.
            localPushTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return localPushTable;
        }
        //充值表
        public MaxIdStore SecretShopRmb()
        {
            // Returns the cached MaxIdStore to both SecretShopRmb() and vhl(), since vhl only
            // forwards here.
            if (secretShopRmbTable != null) return secretShopRmbTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/SecretShopRmbConfig.protodata");
            secretShopRmbTable = new MaxIdStore();
            // The field already references the new store before this parse, so a caller reaching
            // the null check afterwards gets this instance whether or not the parse completed.
            secretShopRmbTable.LoadFromBytes(asset.bytes);
            return secretShopRmbTable;
        }
        //转盘抽奖
        public MaxNumberStore Wheel()
        {
            // Shared by Wheel() and GetTurntableTable. The store is created and parsed here on the
            // first call only.
            if (wheelTable != null) return wheelTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/WheelConfig.protodata");
            wheelTable = new MaxNumberStore();
            wheelTable.LoadFromBytes(asset.bytes);
            return wheelTable;
        }

        //充值配置
        public DataTable<AvatarInfo> TopUp()
        {
            // Serves TopUp(), GetChargeItemTable and GetAvatarTable. The three names return one
            // DataTable<AvatarInfo> parsed from TopUpConfig.protodata.
            if (topUpTable != null) return topUpTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/TopUpConfig.protodata");
            topUpTable = new DataTable<AvatarInfo>();
            topUpTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return topUpTable;
        }

        /// <summary>
        /// Loads BossConfig.protodata into a DataTable&lt;SceneData&gt; on the first call.
        /// GetSpecialSceneTable and GetWorldBossTable forward here, so whichever of the three runs
        /// first does the load and the others return the cache.
        /// </summary>
        public DataTable<SceneData> Boss()
        {
            if (bossTable != null) return bossTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/BossConfig.protodata");
            bossTable = new DataTable<SceneData>();
            bossTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return bossTable;
        }

        //坐骑表
        public DataTable<LevelPriceRecord> Mounts()
        {
            // Fills mountsTable, a DataTable<LevelPriceRecord>, from MountsConfig.protodata on the
            // first request only.
            if (mountsTable != null) return mountsTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/MountsConfig.protodata");
            mountsTable = new DataTable<LevelPriceRecord>();
            mountsTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return mountsTable;
        }

        //飞升buff表
        public DataTable<App.Items6.ItemInfo> RushBuff()
        {
            // rushBuffTable uses App.Items6.ItemInfo rows. The fully qualified type must match the
            // field's declaration, or the assignment below does not compile.
            if (rushBuffTable != null) return rushBuffTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/RushBuffConfig.protodata");
            rushBuffTable = new DataTable<App.Items6.ItemInfo>();
            rushBuffTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return rushBuffTable;
        }
        //飞升花费
        public DataTable<BadgeInfo> RushCost()
        {
            // Parses RushCostConfig.protodata into a DataTable<BadgeInfo> once and then keeps
            // returning it.
            if (rushCostTable != null) return rushCostTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/RushCostConfig.protodata");
            rushCostTable = new DataTable<BadgeInfo>();
            rushCostTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return rushCostTable;
        }

        /// <summary>
        /// Builds a RecordListStore from HelperConfig.protodata. GetGameFunctionTable and
        /// GetFunctionTable both forward here.
        /// </summary>
        public RecordListStore Helper()
        {
            if (helperTable != null) return helperTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/HelperConfig.protodata");
            helperTable = new RecordListStore();
            helperTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return helperTable;
        }
        //飞升层级表
        public GroupedItemStore RushLayer()
        {
            // The rush layer, stage and battle accessors load three separate files into three
            // store types: GroupedItemStore, KeyedItemStore and SubtypeItemStore. Each has its own
            // cache field, so loading one does not load the others.
            if (rushLayerTable != null) return rushLayerTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/RushLayerConfig.protodata");
            rushLayerTable = new GroupedItemStore();
            rushLayerTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return rushLayerTable;
        }
        //飞升阶段表
        public KeyedItemStore RushStage()
        {
            // Keeps the first parsed KeyedItemStore from RushStageConfig.protodata for all later
            // calls.
            if (rushStageTable != null) return rushStageTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/RushStageConfig.protodata");
            rushStageTable = new KeyedItemStore();
            rushStageTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return rushStageTable;
        }
        //飞升战斗表
        public SubtypeItemStore RushBattle()
        {
            // SubtypeItemStore for RushBattleConfig.protodata, built once and then returned from
            // the cache.
            if (rushBattleTable != null) return rushBattleTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/RushBattleConfig.protodata");
            rushBattleTable = new SubtypeItemStore();
            rushBattleTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return rushBattleTable;
        }
        //坐骑显示表
        public NamedTable MountsShow()
        {
            // GetMountTable forwards here. Both return the NamedTable parsed from
            // MountsShowConfig.protodata.
            if (mountsShowTable != null) return mountsShowTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/MountsShowConfig.protodata");
            mountsShowTable = new NamedTable();
            mountsShowTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return mountsShowTable;
        }
        //附魔表
        public NameTable Enchant()
        {
            // Returns a NameTable from EnchantConfig.protodata. GetEquipItemTable reaches the same
            // instance.
            if (enchantTable != null) return enchantTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/EnchantConfig.protodata");
            enchantTable = new NameTable();
            enchantTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return enchantTable;
        }
        //商店表
        public ShopTable Shop()
        {
            // Shop() and GetShopTable share this ShopTable, parsed once from ShopConfig.protodata.
            if (shopTable != null) return shopTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/ShopConfig.protodata");
            shopTable = new ShopTable();
            shopTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return shopTable;
        }
        //公用商店
        public StageItemTable CommonShop()
        {
            // CommonShop() builds a StageItemTable, which GetShopGoodsTable and GetItemPriceTable
            // also return.
            if (commonShopTable != null) return commonShopTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/CommonShopConfig.protodata");
            commonShopTable = new StageItemTable();
            commonShopTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return commonShopTable;
        }
        //坐骑技能表
        public DataTable<App.Data.Item.ItemData> MountsSkill()
        {
            // Loads MountsSkillConfig.protodata into a DataTable<App.Data.Item.ItemData>.
            // GetCollectionTable returns this instance.
            if (mountsSkillTable != null) return mountsSkillTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/MountsSkillConfig.protodata");
            mountsSkillTable = new DataTable<App.Data.Item.ItemData>();
            mountsSkillTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return mountsSkillTable;
        }
        //神秘商店表
        public DataTable<Messages.Inventory.ItemData> SecretShop()
        {
            // Uses the Messages.Inventory.ItemData row type, not the App.Data.Item.ItemData used
            // by MountsSkill(). The two tables are parsed from different files into different
            // generic instantiations.
            if (secretShopTable != null) return secretShopTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/SecretShopConfig.protodata");
            secretShopTable = new DataTable<Messages.Inventory.ItemData>();
            secretShopTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return secretShopTable;
        }

        //其他的关联表
        public ItemDatabase OtherPair()
        {
            // Parses OtherPairConfig.protodata into an ItemDatabase. GetRecordTable forwards here.
            if (otherPairTable != null) return otherPairTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/OtherPairConfig.protodata");
            otherPairTable = new ItemDatabase();
            otherPairTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return otherPairTable;
        }

        //不朽等级表
        public App.LevelTables.LevelTable ImmortalLv()
        {
            // The App.LevelTables.LevelTable variant, filled from ImmortalLvConfig.protodata.
            // PassiveTalent() builds the other LevelTable type.
            if (immortalLvTable != null) return immortalLvTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/ImmortalLvConfig.protodata");
            immortalLvTable = new App.LevelTables.LevelTable();
            immortalLvTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return immortalLvTable;
        }

        //充值提醒表
        public AvailableItemStore PayRemind()
        {
            // PayRemind() is reached under three more names: vie, GetFunctionUnlocks and
            // GetUnlockTable. All of them get this one AvailableItemStore from
            // PayRemindConfig.protodata.
            if (payRemindTable != null) return payRemindTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/PayRemindConfig.protodata");
            payRemindTable = new AvailableItemStore();
            payRemindTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return payRemindTable;
        }


        /// <summary>
        /// Loads ImmortalConfig.protodata into a DataTable&lt;UnitRecords.UnitRecord&gt;.
        /// GetUnitTable forwards here.
        /// </summary>
        public DataTable<UnitRecords.UnitRecord> Immortal()
        {
            if (immortalTable != null) return immortalTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/ImmortalConfig.protodata");
            immortalTable = new DataTable<UnitRecords.UnitRecord>();
            immortalTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return immortalTable;
        }


        //题目表
        public DataTable<PlayerStats> Question()
        {
            // Question() fills a DataTable<PlayerStats> from QuestionConfig.protodata.
            // GetQuestionTable returns MisteriosoExploreQuestion() instead, so this table is
            // reached through Question() alone.
            if (questionTable != null) return questionTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/QuestionConfig.protodata");
            questionTable = new DataTable<PlayerStats>();
            questionTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return questionTable;
        }

        //npc头顶对话表
        public NpcTable NpcTalk()
        {
            // The file name is NPCTalkConfig.protodata, in upper case, and must match the asset
            // path exactly as written. GetNpcTable returns the same NpcTable.
            if (npcTalkTable != null) return npcTalkTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/NPCTalkConfig.protodata");
            npcTalkTable = new NpcTable();
            npcTalkTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return npcTalkTable;
        }

        /// <summary>
        /// Builds the EquipTable from EquipSlotEnhanceConfig.protodata. GetEquipSlotTable forwards
        /// here.
        /// </summary>
        public EquipTable EquipSlotEnhance()
        {
            if (equipSlotEnhanceTable != null) return equipSlotEnhanceTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/EquipSlotEnhanceConfig.protodata");
            equipSlotEnhanceTable = new EquipTable();
            equipSlotEnhanceTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return equipSlotEnhanceTable;
        }

        //天赋购买的表
        public EffectTable TalentBuyInfo()
        {
            // Unlike the neighbouring paths, this one has no "Config" suffix:
            // ClientProto/TalentBuyInfo.protodata. GetTalentLevelTable returns this EffectTable.
            if (talentBuyInfoTable != null) return talentBuyInfoTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/TalentBuyInfo.protodata");
            talentBuyInfoTable = new EffectTable();
            talentBuyInfoTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return talentBuyInfoTable;
        }

        //装备位等级表
        public RankTable EquipSlotLv()
        {
            // One RankTable, reached through EquipSlotLv(), GetEnhanceTable and GetFormationTable.
            if (equipSlotLvTable != null) return equipSlotLvTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/EquipSlotLvConfig.protodata");
            equipSlotLvTable = new RankTable();
            equipSlotLvTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return equipSlotLvTable;
        }

        //任务表
        public MultiFieldTable Mission()
        {
            // A MultiFieldTable from MissionConfig.protodata. It is reached through Mission();
            // GetMissionTable forwards to Rank().
            if (missionTable != null) return missionTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/MissionConfig.protodata");
            missionTable = new MultiFieldTable();
            missionTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return missionTable;
        }

        //本地怪物指定机器人表
        public BuffTable MonsterAgent()
        {
            // Parses MonsterAgentConfig.protodata into a BuffTable, despite the field name, and
            // caches it.
            if (monsterAgentTable != null) return monsterAgentTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/MonsterAgentConfig.protodata");
            monsterAgentTable = new BuffTable();
            monsterAgentTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return monsterAgentTable;
        }

        //本地策划表 - 套装配置表
        public ItemTable Suit()
        {
            // Parses SuitConfig.protodata into an ItemTable. The SuitTable type belongs to Equip()
            // and its aliases, not to this accessor.
            if (suitTable != null) return suitTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/SuitConfig.protodata");
            suitTable = new ItemTable();
            suitTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return suitTable;
        }

        //本地策划表 - 随机副本怪物表
        public SkillTable InstanceMonster()
        {
            // Loads InstanceMonsterConfig.protodata as a SkillTable, and returns the cached
            // instance after the first call.
            if (instanceMonsterTable != null) return instanceMonsterTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/InstanceMonsterConfig.protodata");
            instanceMonsterTable = new SkillTable();
            instanceMonsterTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return instanceMonsterTable;
        }


        //本地策划表 - 仙界守护表
        public FormationTable ImmortalProtect()
        {
            // ImmortalProtectConfig.protodata becomes a FormationTable. GetFormationTable does not
            // return it; that name forwards to EquipSlotLv().
            if (immortalProtectTable != null) return immortalProtectTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/ImmortalProtectConfig.protodata");
            immortalProtectTable = new FormationTable();
            immortalProtectTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return immortalProtectTable;
        }

        //本地策划表 - 装备表
        public SuitTable Equip()
        {
            // Returns the SuitTable from EquipConfig.protodata. GetEquipTemplateTable,
            // GetEquipmentTable and GetSuitTable share it. GetEquipTable forwards to Item()
            // instead.
            if (equipTable != null) return equipTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/EquipConfig.protodata");
            equipTable = new SuitTable();
            equipTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return equipTable;
        }

        //本地策划表 - 仙界场景表
        public Game.Config.StageTable Town()
        {
            // Loads TownConfig.protodata into a Game.Config.StageTable. GetDungeonTable and
            // GetSceneInfoTable return the same object. GetStageTable forwards to SpecDraw(), not
            // here.
            if (townTable != null) return townTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/TownConfig.protodata");
            townTable = new Game.Config.StageTable();
            townTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return townTable;
        }

        //本地策划表 - 副本奖励关联表
        public DataTable<RewardData> InstanceReward()
        {
            // InstanceRewardConfig.protodata becomes a DataTable<RewardData>, loaded once per
            // ConfigManager instance.
            if (instanceRewardTable != null) return instanceRewardTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/InstanceRewardConfig.protodata");
            instanceRewardTable = new DataTable<RewardData>();
            instanceRewardTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return instanceRewardTable;
        }

        //本地策划表 - 怪物配置管理
        public DataTable<Character> Monster()
        {
            // GetMonsterTable and GetCharacterTable both forward here, so MonsterConfig.protodata
            // is parsed once for all three names.
            if (monsterTable != null) return monsterTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/MonsterConfig.protodata");
            monsterTable = new DataTable<Character>();
            monsterTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return monsterTable;
        }

        //本地策划表 - 状态表
        public LocalizedItemStore Buff()
        {
            // Buff(), GetBuffTable, GetStateTable and GetPlayerStateTable share the
            // LocalizedItemStore from BuffConfig.protodata.
            if (buffTable != null) return buffTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/BuffConfig.protodata");
            buffTable = new LocalizedItemStore();
            buffTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return buffTable;
        }

        //本地策划表 - 生灵表
        public DataTable<App.Net.Items.ItemInfo> Animal()
        {
            // Animal(), GetActorTable and GetItemInfoTable return this
            // DataTable<App.Net.Items.ItemInfo>.
            if (animalTable != null) return animalTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/AnimalConfig.protodata");
            animalTable = new DataTable<App.Net.Items.ItemInfo>();
            animalTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return animalTable;
        }

        //本地策划表 - 生灵等级表
        public SimpleDataTable AnimalLv()
        {
            // Builds a SimpleDataTable from AnimalLvConfig.protodata. GetUpgradeFaithTable
            // forwards here.
            if (animalLvTable != null) return animalLvTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/AnimalLvConfig.protodata");
            animalLvTable = new SimpleDataTable();
            animalLvTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return animalLvTable;
        }

        //本地策划表 - 生灵被动技能表
        public DataTable<Game.Protocol.Skills.PassiveSkill> AnimalPassiveSkill()
        {
            // The row type is written as Game.Protocol.Skills.PassiveSkill in full, and it matches
            // the field declaration.
            if (animalPassiveSkillTable != null) return animalPassiveSkillTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/AnimalPassiveSkillConfig.protodata");
            animalPassiveSkillTable = new DataTable<Game.Protocol.Skills.PassiveSkill>();
            animalPassiveSkillTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return animalPassiveSkillTable;
        }

        //本地策划表 - 生灵技能表
        public DropTable AnimalSkill()
        {
            // AnimalSkillConfig.protodata is parsed as a DropTable. GetSkillUpgradeTable returns
            // this cache.
            if (animalSkillTable != null) return animalSkillTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/AnimalSkillConfig.protodata");
            animalSkillTable = new DropTable();
            animalSkillTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return animalSkillTable;
        }

        //本地策划表 - 技能表
        public SkillCatalog2 Skill()
        {
            // The SkillCatalog2 here serves Skill(), GetCardTable, GetSkillTable and
            // GetActiveSkillTable. For example, calling GetCardTable() then GetActiveSkillTable()
            // reads SkillConfig.protodata once: the first call fills skillTable and the second
            // returns at this check.
            if (skillTable != null) return skillTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/SkillConfig.protodata");
            skillTable = new SkillCatalog2();
            skillTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return skillTable;
        }

        //本地策划表 - 被动技能表
        public DataTable<UnitConfig> PassiveSkill()
        {
            // PassiveSkill(), GetPassiveSkillTable and GetUnitConfigTable share this
            // DataTable<UnitConfig>.
            if (passiveSkillTable != null) return passiveSkillTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/PassiveSkillConfig.protodata");
            passiveSkillTable = new DataTable<UnitConfig>();
            passiveSkillTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return passiveSkillTable;
        }

        //本地策划表 - 技能法阵表
        public RewardTable SkillPlate()
        {
            // SkillPlateConfig.protodata is loaded into a RewardTable, not into a skill type.
            if (skillPlateTable != null) return skillPlateTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/SkillPlateConfig.protodata");
            skillPlateTable = new RewardTable();
            skillPlateTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return skillPlateTable;
        }

        //本地策划表 - 玩家等级总表
        public DescriptionTable Player()
        {
            // Returns the DescriptionTable from PlayerConfig.protodata. GetWeaponTable forwards
            // here.
            if (playerTable != null) return playerTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/PlayerConfig.protodata");
            playerTable = new DescriptionTable();
            playerTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return playerTable;
        }

        //本地策划表 - 多语言表
        public TextLocalizer MultiLanguage()
        {
            // Six aliases land here. Whichever is called first pays the load of
            // MultiLanguageConfig.protodata; all the others return the TextLocalizer cached in
            // multiLanguageTable.
            if (multiLanguageTable != null) return multiLanguageTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/MultiLanguageConfig.protodata");
            multiLanguageTable = new TextLocalizer();
            multiLanguageTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return multiLanguageTable;
        }

        //本地策划表 - 副本场景表
        public TownInstanceTable InstanceScene()
        {
            // Five aliases return this TownInstanceTable: GetSceneEntryTable, GetSceneTable,
            // GetInstanceTable, GetStages and GetTownInstanceTable.
            if (instanceSceneTable != null) return instanceSceneTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/InstanceSceneConfig.protodata");
            instanceSceneTable = new TownInstanceTable();
            instanceSceneTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return instanceSceneTable;
        }

        //本地策划表 - 物品表
        public LocalizedLookupTable Item()
        {
            // RefreshPackData can null this field, so this check may load ItemConfig.protodata
            // more than once over the instance's life. For example, after RefreshPackData,
            // GetPackTable() finds itemTable null, parses a new LocalizedLookupTable and returns
            // it, while references obtained before the reset still point to the old table.
            if (itemTable != null) return itemTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/ItemConfig.protodata");
            itemTable = new LocalizedLookupTable();
            itemTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return itemTable;
        }

        //本地策划表 - 伙伴表
        public PrefixedNameTable Partner()
        {
            // Partner() is the target of GetHeroConfig, GetHeroTable, GetHeroCatalog,
            // GetPartnerTable, GetRoleTable, GetWorldBossRewardTable, GetHeroes and GetHeadTable.
            // All nine names share one PrefixedNameTable.
            if (partnerTable != null) return partnerTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/PartnerConfig.protodata");
            partnerTable = new PrefixedNameTable();
            partnerTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return partnerTable;
        }

        //本地策划表 - 职业表
        public ValueTable Profession()
        {
            // Profession(), GetProfessionTable and GetJobTable all return this ValueTable.
            if (professionTable != null) return professionTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/ProfessionConfig.protodata");
            professionTable = new ValueTable();
            professionTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return professionTable;
        }

        //本地策划表 - 经验表
        public DataTable<LevelData> Exp()
        {
            // ExpConfig.protodata is parsed into a DataTable<LevelData>. This is a different table
            // from effectTalentTable, which has the ExperienceTable type.
            if (expTable != null) return expTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/ExpConfig.protodata");
            expTable = new DataTable<LevelData>();
            expTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return expTable;
        }

        //本地策划表 - 历练表
        public QuestTable Lesson()
        {
            // LessonConfig.protodata becomes a QuestTable. GetQuestTable returns the same
            // instance.
            if (lessonTable != null) return lessonTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/LessonConfig.protodata");
            lessonTable = new QuestTable();
            lessonTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return lessonTable;
        }

        //本地策划表 - 成长线表
        public MultiTextTable GrowingLine()
        {
            // GrowingLineConfig.protodata is parsed as a MultiTextTable and cached in
            // growingLineTable.
            if (growingLineTable != null) return growingLineTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/GrowingLineConfig.protodata");
            growingLineTable = new MultiTextTable();
            growingLineTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return growingLineTable;
        }

        //本地策划表 - Boss战里程碑表
        public BattleStore GrowingBoss()
        {
            // GrowingBossConfig.protodata is parsed into a BattleStore on the first call.
            if (growingBossTable != null) return growingBossTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/GrowingBossConfig.protodata");
            growingBossTable = new BattleStore();
            growingBossTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return growingBossTable;
        }

        //本地策划表 - 功能解锁错误表
        public LocalizedDescTable FailTip()
        {
            // FailTipConfig.protodata becomes a LocalizedDescTable. GetDescriptionTable forwards
            // here.
            if (failTipTable != null) return failTipTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/FailTipConfig.protodata");
            failTipTable = new LocalizedDescTable();
            failTipTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return failTipTable;
        }

        //本地策划表 - 功能解锁表
        public DescriptionOnlyTable FunctionUnlock()
        {
            // FunctionUnlockConfig.protodata is parsed into a DescriptionOnlyTable.
            // GetFunctionUnlockTable and GetFunctionUnlocks return other tables, Achievement() and
            // PayRemind() respectively.
            if (functionUnlockTable != null) return functionUnlockTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/FunctionUnlockConfig.protodata");
            functionUnlockTable = new DescriptionOnlyTable();
            functionUnlockTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return functionUnlockTable;
        }

        //本地策划表 - 玉符表
        public FilteredTable Talisman()
        {
            // TalismanConfig.protodata becomes a FilteredTable. GetTalismanTable returns it.
            if (talismanTable != null) return talismanTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/TalismanConfig.protodata");
            talismanTable = new FilteredTable();
            talismanTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return talismanTable;
        }

        //本地策划表 - 玉符属性表
        public SortedTable TalismanLocation()
        {
            // TalismanLocationConfig.protodata is parsed into a SortedTable and cached.
            if (talismanLocationTable != null) return talismanLocationTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/TalismanLocationConfig.protodata");
            talismanLocationTable = new SortedTable();
            talismanLocationTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return talismanLocationTable;
        }

        //本地配置表 - 玉符数量表
        public DataTable<LevelInfo> TalismanNumber()
        {
            // GetLevelTable forwards here, so that name returns this DataTable<LevelInfo> and not
            // the LevelConfig table.
            if (talismanNumberTable != null) return talismanNumberTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/TalismanNumberConfig.protodata");
            talismanNumberTable = new DataTable<LevelInfo>();
            talismanNumberTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return talismanNumberTable;
        }

        //本地策划表 - 天赋配置表
        public MapTable Talent()
        {
            // TalentConfig.protodata is parsed into a MapTable. GetTalentTable returns the cached
            // object.
            if (talentTable != null) return talentTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/TalentConfig.protodata");
            talentTable = new MapTable();
            talentTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return talentTable;
        }

        //本地策划表 - 天赋效果表
        public ExperienceTable EffectTalent()
        {
            // Parsed into an ExperienceTable from EffectTalentConfig.protodata. GetEffectTable
            // returns it; TalentBuyInfo() holds the EffectTable type.
            if (effectTalentTable != null) return effectTalentTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/EffectTalentConfig.protodata");
            effectTalentTable = new ExperienceTable();
            effectTalentTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return effectTalentTable;
        }

        //本地策划表 - 被动天赋表
        public App.Tables.Levels.LevelTable PassiveTalent()
        {
            // Builds the App.Tables.Levels.LevelTable from PassiveTalentConfig.protodata.
            // GetAttributeTable and GetPassiveTable forward here.
            if (passiveTalentTable != null) return passiveTalentTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/PassiveTalentConfig.protodata");
            passiveTalentTable = new App.Tables.Levels.LevelTable();
            passiveTalentTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return passiveTalentTable;
        }

        //本地策划表 - 等级配置表
        public DataTable<ProgressRecord> Level()
        {
            // The table behind GetProgressTable, a DataTable<ProgressRecord> from
            // LevelConfig.protodata.
            if (levelTable != null) return levelTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/LevelConfig.protodata");
            levelTable = new DataTable<ProgressRecord>();
            levelTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return levelTable;
        }



        //本地策划表 - 培养配置表
        public DataTable<CurrencyLevel> Culture()
        {
            // CultureConfig.protodata becomes a DataTable<CurrencyLevel>. GetCurrencyLevelTable
            // returns it.
            if (cultureTable != null) return cultureTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/CultureConfig.protodata");
            cultureTable = new DataTable<CurrencyLevel>();
            cultureTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return cultureTable;
        }

        //本地策划表
        public FullTextTable HeroInstance()
        {
            // HeroInstanceConfig.protodata is parsed into a FullTextTable and kept for later
            // calls.
            if (heroInstanceTable != null) return heroInstanceTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/HeroInstanceConfig.protodata");
            heroInstanceTable = new FullTextTable();
            heroInstanceTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return heroInstanceTable;
        }


        //玩家军队表
        public DataTable<StatsRecord> Army()
        {
            // ArmyConfig.protodata becomes a DataTable<StatsRecord>. Each army table below has its
            // own field and file and is loaded independently.
            if (armyTable != null) return armyTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/ArmyConfig.protodata");
            armyTable = new DataTable<StatsRecord>();
            armyTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return armyTable;
        }

        //军队活动表
        public ActivityStore ArmyActivity()
        {
            // ArmyActivityConfig.protodata is parsed into an ActivityStore.
            if (armyActivityTable != null) return armyActivityTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/ArmyActivityConfig.protodata");
            armyActivityTable = new ActivityStore();
            armyActivityTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return armyActivityTable;
        }

        //玩家军队等级表
        public DataTable<LevelRecord> ArmyLv()
        {
            // A DataTable<LevelRecord> from ArmyLvConfig.protodata, also returned by
            // GetArmyLevelTable.
            if (armyLvTable != null) return armyLvTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/ArmyLvConfig.protodata");
            armyLvTable = new DataTable<LevelRecord>();
            armyLvTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return armyLvTable;
        }

        //军饷功能表
        public DataTable<ShopRecord> ArmyMoney()
        {
            // ArmyMoneyConfig.protodata is parsed into a DataTable<ShopRecord>.
            if (armyMoneyTable != null) return armyMoneyTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/ArmyMoneyConfig.protodata");
            armyMoneyTable = new DataTable<ShopRecord>();
            armyMoneyTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return armyMoneyTable;
        }

        //玩家军队商店表
        public EntryTypeStore ArmyShop()
        {
            // ArmyShopConfig.protodata becomes an EntryTypeStore.
            if (armyShopTable != null) return armyShopTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/ArmyShopConfig.protodata");
            armyShopTable = new EntryTypeStore();
            armyShopTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return armyShopTable;
        }

        //军队科技表
        public NamedItemStore ArmyTech()
        {
            // ArmyTechConfig.protodata is parsed into a NamedItemStore.
            if (armyTechTable != null) return armyTechTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/ArmyTechConfig.protodata");
            armyTechTable = new NamedItemStore();
            armyTechTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return armyTechTable;
        }

        //玩家军队科技资源表
        public DataTable<ItemSlot2> ArmyTechWeal()
        {
            // ArmyTechWealConfig.protodata becomes a DataTable<ItemSlot2>.
            if (armyTechWealTable != null) return armyTechWealTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/ArmyTechWealConfig.protodata");
            armyTechWealTable = new DataTable<ItemSlot2>();
            armyTechWealTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return armyTechWealTable;
        }

        //充值相关
        public ChargeTable Charge()
        {
            // ChargeConfig.protodata is parsed into a ChargeTable and returned also through
            // GetChargeTable.
            if (chargeTable != null) return chargeTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/ChargeConfig.protodata");
            chargeTable = new ChargeTable();
            chargeTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return chargeTable;
        }

        //VIP功能信息
        public LevelRangeTable Vip()
        {
            // The path is VIPConfig.protodata. Vip() serves GetProfileStatsTable, GetProfileTable,
            // GetVipExpTable and GetVipTable.
            if (vipTable != null) return vipTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/VIPConfig.protodata");
            vipTable = new LevelRangeTable();
            vipTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return vipTable;
        }

        //VIP的具体描述信息
        public LevelGroupTable VipInfo()
        {
            // The file is VIPConfigInfo.protodata, with "Info" after "Config". GetVipRightsTable
            // returns this LevelGroupTable.
            if (vipInfoTable != null) return vipInfoTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/VIPConfigInfo.protodata");
            vipInfoTable = new LevelGroupTable();
            vipInfoTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return vipInfoTable;
        }


        /// <summary>
        /// Loads ActivityVIPConfig.protodata into an ItemGroupStore. GetRankedEntryTable forwards
        /// here.
        /// </summary>
        public ItemGroupStore ActivityVip()
        {
            if (activityVipTable != null) return activityVipTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/ActivityVIPConfig.protodata");
            activityVipTable = new ItemGroupStore();
            activityVipTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return activityVipTable;
        }

        //在线奖励配置
        public ItemListStore OnlineReward()
        {
            // OnlineRewardConfig.protodata becomes an ItemListStore. GetConditionDataTable returns
            // it.
            if (onlineRewardTable != null) return onlineRewardTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/OnlineRewardConfig.protodata");
            onlineRewardTable = new ItemListStore();
            onlineRewardTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return onlineRewardTable;
        }

        //首次在线奖励配置
        public EntryListStore FirstOnlineReward()
        {
            // FirstOnlineRewardConfig.protodata is parsed into an EntryListStore.
            // GetConditionInfoTable returns it.
            if (firstOnlineRewardTable != null) return firstOnlineRewardTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/FirstOnlineRewardConfig.protodata");
            firstOnlineRewardTable = new EntryListStore();
            firstOnlineRewardTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return firstOnlineRewardTable;
        }

        //签到活动
        public LevelSelector Regist()
        {
            // RegistConfig.protodata becomes a LevelSelector. GetStatBlockTable returns the same
            // object.
            if (registTable != null) return registTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/RegistConfig.protodata");
            registTable = new LevelSelector();
            registTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return registTable;
        }

        /// <summary>
        /// The one release step shared by the accessors that call it. Each of them calls it only
        /// after LoadFromBytes has returned, because the asset must still exist while asset.bytes
        /// is read.
        /// </summary>
        private void DestroyAsset(UnityEngine.TextAsset asset)
        {
            // DestroyImmediate removes the object at once instead of at the end of the frame, so
            // the asset is gone before the accessor returns its table. Passing true allows
            // destroying an asset object; without it, Unity refuses to destroy assets.
            UnityEngine.Object.DestroyImmediate(asset, true);
        }

        //排行榜
        public LocalizedInfoStore Rank()
        {
            // Rank() serves GetRankTable and GetMissionTable with the LocalizedInfoStore parsed
            // from RankConfig.protodata.
            if (rankTable != null) return rankTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/RankConfig.protodata");
            rankTable = new LocalizedInfoStore();
            rankTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return rankTable;
        }

        //活动表
        public DataTable<TimedEvent> Activity()
        {
            // Activity(), GetActivityTable and GetTimedEventTable share this
            // DataTable<TimedEvent>. GetActivityConfig forwards to Operate() instead.
            if (activityTable != null) return activityTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/ActivityConfig.protodata");
            activityTable = new DataTable<TimedEvent>();
            activityTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return activityTable;
        }

        //擂台
        public StatSetStore Arena()
        {
            // ArenaConfig.protodata is parsed into a StatSetStore. GetArenaChallengeTable returns
            // it.
            if (arenaTable != null) return arenaTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/ArenaConfig.protodata");
            arenaTable = new StatSetStore();
            arenaTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return arenaTable;
        }

        //擂台参与奖
        public RecordSetStore ArenaJoinReward()
        {
            if (arenaJoinRewardTable != null) return arenaJoinRewardTable;
            // The asset path is spelled ArenaJionRewardConfig.protodata and must match the
            // resource name exactly as written. GetArenaCountRewardTable returns this
            // RecordSetStore.
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/ArenaJionRewardConfig.protodata");
            arenaJoinRewardTable = new RecordSetStore();
            arenaJoinRewardTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return arenaJoinRewardTable;
        }

        //擂台排名奖
        public ItemSetStore ArenaRankReward()
        {
            // ArenaRankRewardConfig.protodata becomes an ItemSetStore, returned also by
            // GetArenaRankRewardTable.
            if (arenaRankRewardTable != null) return arenaRankRewardTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/ArenaRankRewardConfig.protodata");
            arenaRankRewardTable = new ItemSetStore();
            arenaRankRewardTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return arenaRankRewardTable;
        }

        //邮件奖励
        public DataTable<AchievementInfo> MailReward()
        {
            // This DataTable<AchievementInfo> is what GetAchievementTable returns, read from
            // MailRewardConfig.protodata.
            if (mailRewardTable != null) return mailRewardTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/MailRewardConfig.protodata");
            mailRewardTable = new DataTable<AchievementInfo>();
            mailRewardTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return mailRewardTable;
        }


        /// <summary>
        /// Loads ArmyBattleConfig.protodata into an InstanceStore. GetLegionInstanceTable forwards
        /// here.
        /// </summary>
        public InstanceStore ArmyBattle()
        {
            if (armyBattleTable != null) return armyBattleTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/ArmyBattleConfig.protodata");
            armyBattleTable = new InstanceStore();
            armyBattleTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return armyBattleTable;
        }

        //背包扩展
        public DataTable<PriceTier> BagExtend()
        {
            // BagExtendConfig.protodata becomes a DataTable<PriceTier>.
            if (bagExtendTable != null) return bagExtendTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/BagExtendConfig.protodata");
            bagExtendTable = new DataTable<PriceTier>();
            bagExtendTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return bagExtendTable;
        }

        //精彩活动
        public RankedItemStore TotalActivity()
        {
            // TotalActivityConfig.protodata is parsed into a RankedItemStore.
            if (totalActivityTable != null) return totalActivityTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/TotalActivityConfig.protodata");
            totalActivityTable = new RankedItemStore();
            totalActivityTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return totalActivityTable;
        }

        /// <summary>
        /// Builds the NumberedItemStore from TalentResetConfig.protodata. It is returned by
        /// GetTalentResetTable and by GetRechargeTable.
        /// </summary>
        public NumberedItemStore TalentReset()
        {
            if (talentResetTable != null) return talentResetTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/TalentResetConfig.protodata");
            talentResetTable = new NumberedItemStore();
            talentResetTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return talentResetTable;
        }

        //魂卡
        public DataTable<Reward2> RefineSoulCard()
        {
            // RefineSoulCardConfig.protodata becomes a DataTable<Reward2>.
            if (refineSoulCardTable != null) return refineSoulCardTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/RefineSoulCardConfig.protodata");
            refineSoulCardTable = new DataTable<Reward2>();
            refineSoulCardTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return refineSoulCardTable;
        }

        //签到信息
        public DataTable<ScoreEntry> RegistEveryDay()
        {
            // RegistEveryDayConfig.protodata is parsed into a DataTable<ScoreEntry>, separate from
            // the LevelSelector that Regist() loads.
            if (registEveryDayTable != null) return registEveryDayTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/RegistEveryDayConfig.protodata");
            registEveryDayTable = new DataTable<ScoreEntry>();
            registEveryDayTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return registEveryDayTable;
        }

        /// <summary>
        /// Loads VitalityConfig.protodata into a DataTable&lt;App.Prices.PriceRecord&gt;.
        /// MountsReset() uses a different PriceRecord type from App.Data.Price.
        /// </summary>
        public DataTable<App.Prices.PriceRecord> Vitality()
        {
            if (vitalityTable != null) return vitalityTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/VitalityConfig.protodata");
            vitalityTable = new DataTable<App.Prices.PriceRecord>();
            vitalityTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return vitalityTable;
        }

        /// <summary>
        /// Parses TenEvenCutRewardConfig.protodata into a DataTable&lt;StageInfo&gt;, once per
        /// instance.
        /// </summary>
        public DataTable<StageInfo> TenEvenCutReward()
        {
            if (tenEvenCutRewardTable != null) return tenEvenCutRewardTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/TenEvenCutRewardConfig.protodata");
            tenEvenCutRewardTable = new DataTable<StageInfo>();
            tenEvenCutRewardTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return tenEvenCutRewardTable;
        }

        /// <summary>
        /// Parses BattleFailureConfig.protodata into a DataTable&lt;ChapterNote&gt;.
        /// </summary>
        public DataTable<ChapterNote> BattleFailure()
        {
            if (battleFailureTable != null) return battleFailureTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/BattleFailureConfig.protodata");
            battleFailureTable = new DataTable<ChapterNote>();
            battleFailureTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return battleFailureTable;
        }

        /// <summary>
        /// Parses BuyVitalityConfig.protodata into a DataTable&lt;ConditionalReward&gt;.
        /// GetTicketPriceTable forwards here.
        /// </summary>
        public DataTable<ConditionalReward> BuyVitality()
        {
            if (buyVitalityTable != null) return buyVitalityTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/BuyVitalityConfig.protodata");
            buyVitalityTable = new DataTable<ConditionalReward>();
            buyVitalityTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return buyVitalityTable;
        }

        //拍卖行
        public DataTable<PlayerRecord> Buction()
        {
            // BuctionConfig.protodata becomes a DataTable<PlayerRecord>. GetBattleTimeTable
            // returns this instance.
            if (buctionTable != null) return buctionTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/BuctionConfig.protodata");
            buctionTable = new DataTable<PlayerRecord>();
            buctionTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return buctionTable;
        }
        //拍卖行物品表
        public DataTable<ItemRecord> BuctionItem()
        {
            // BuctionItemConfig.protodata is parsed into a DataTable<ItemRecord> with its own
            // cache, independent of Buction().
            if (buctionItemTable != null) return buctionItemTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/BuctionItemConfig.protodata");
            buctionItemTable = new DataTable<ItemRecord>();
            buctionItemTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return buctionItemTable;
        }



        /// <summary>
        /// Loads ExploreConfig.protodata with App.Items4.ItemInfo rows. GetExploreCardTable
        /// forwards here.
        /// </summary>
        public DataTable<App.Items4.ItemInfo> Explore()
        {
            if (exploreTable != null) return exploreTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/ExploreConfig.protodata");
            exploreTable = new DataTable<App.Items4.ItemInfo>();
            exploreTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return exploreTable;
        }

        /// <summary>
        /// Loads MisteriosoExploreQuestionConfig.protodata with App.Items5.ItemInfo rows.
        /// GetQuestionTable forwards here.
        /// </summary>
        public DataTable<App.Items5.ItemInfo> MisteriosoExploreQuestion()
        {
            if (misteriosoExploreQuestionTable != null) return misteriosoExploreQuestionTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/MisteriosoExploreQuestionConfig.protodata");
            misteriosoExploreQuestionTable = new DataTable<App.Items5.ItemInfo>();
            misteriosoExploreQuestionTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return misteriosoExploreQuestionTable;
        }

        //Vip奖励
        public SlotStore VipReward()
        {
            // The path is VIPRewardConfig.protodata. GetVipDailyRewardTable returns this
            // SlotStore.
            if (vipRewardTable != null) return vipRewardTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/VIPRewardConfig.protodata");
            vipRewardTable = new SlotStore();
            vipRewardTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return vipRewardTable;
        }

        /// <summary>
        /// Builds a LadderStore from VIPOnlineRewardConfig.protodata. GetWelfareTable forwards
        /// here.
        /// </summary>
        public LadderStore VipOnlineReward()
        {
            if (vipOnlineRewardTable != null) return vipOnlineRewardTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/VIPOnlineRewardConfig.protodata");
            vipOnlineRewardTable = new LadderStore();
            vipOnlineRewardTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return vipOnlineRewardTable;
        }

        //酒馆
        public DataTable<CardInfo> Tavern()
        {
            // TavernConfig.protodata becomes a DataTable<CardInfo>. TavernRmb() loads a separate
            // file into another field.
            if (tavernTable != null) return tavernTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/TavernConfig.protodata");
            tavernTable = new DataTable<CardInfo>();
            tavernTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return tavernTable;
        }

        /// <summary>
        /// Returned also as GetGoldRewardTable. This is the ScoredItemStore from
        /// IslandRewardConfig.protodata.
        /// </summary>
        public ScoredItemStore IslandReward()
        {
            if (islandRewardTable != null) return islandRewardTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/IslandRewardConfig.protodata");
            islandRewardTable = new ScoredItemStore();
            islandRewardTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return islandRewardTable;
        }

        /// <summary>
        /// Returned also as GetSilverRewardTable. This is the ScoredSkillStore from
        /// IslandReward2Config.protodata.
        /// </summary>
        public ScoredSkillStore IslandReward2()
        {
            if (islandReward2Table != null) return islandReward2Table;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/IslandReward2Config.protodata");
            islandReward2Table = new ScoredSkillStore();
            islandReward2Table.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return islandReward2Table;
        }

        /// <summary>
        /// Returned also as GetCopperRewardTable. This is the ScoredTraitStore from
        /// IslandReward3Config.protodata.
        /// </summary>
        public ScoredTraitStore IslandReward3()
        {
            if (islandReward3Table != null) return islandReward3Table;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/IslandReward3Config.protodata");
            islandReward3Table = new ScoredTraitStore();
            islandReward3Table.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return islandReward3Table;
        }

        //打乱卡牌顺序
        public DataTable<ConditionEntry> ShuffleCard()
        {
            // ShuffleCardConfig.protodata is parsed into a DataTable<ConditionEntry>.
            if (shuffleCardTable != null) return shuffleCardTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/ShuffleCardConfig.protodata");
            shuffleCardTable = new DataTable<ConditionEntry>();
            shuffleCardTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return shuffleCardTable;
        }

        //七日签到
        public ExtendedItemStore SevenLoginReward()
        {
            // SevenLoginRewardConfig.protodata becomes an ExtendedItemStore.
            if (sevenLoginRewardTable != null) return sevenLoginRewardTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/SevenLoginRewardConfig.protodata");
            sevenLoginRewardTable = new ExtendedItemStore();
            sevenLoginRewardTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return sevenLoginRewardTable;
        }

        /// <summary>
        /// Loads PartnerBagExtendConfig.protodata into a DataTable&lt;PurchaseData&gt;.
        /// GetWarehouseExpansions forwards here.
        /// </summary>
        public DataTable<PurchaseData> PartnerBagExtend()
        {
            if (partnerBagExtendTable != null) return partnerBagExtendTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/PartnerBagExtendConfig.protodata");
            partnerBagExtendTable = new DataTable<PurchaseData>();
            partnerBagExtendTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return partnerBagExtendTable;
        }

        /// <summary>
        /// Loads ServantExtendConfig.protodata into a DataTable&lt;IdAmountRecord&gt;, cached after
        /// the first call.
        /// </summary>
        public DataTable<IdAmountRecord> ServantExtend()
        {
            if (servantExtendTable != null) return servantExtendTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/ServantExtendConfig.protodata");
            servantExtendTable = new DataTable<IdAmountRecord>();
            servantExtendTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return servantExtendTable;
        }

        /// <summary>
        /// Builds the ReplacementStore from SensitiveWordConfig.protodata. GetNameFilter returns
        /// the same one.
        /// </summary>
        public ReplacementStore SensitiveWord()
        {
            if (sensitiveWordTable != null) return sensitiveWordTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/SensitiveWordConfig.protodata");
            sensitiveWordTable = new ReplacementStore();
            sensitiveWordTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return sensitiveWordTable;
        }

        /// <summary>
        /// Loads MountsResetConfig.protodata with App.Data.Price.PriceRecord rows, a different type
        /// from the PriceRecord in Vitality().
        /// </summary>
        public DataTable<App.Data.Price.PriceRecord> MountsReset()
        {
            if (mountsResetTable != null) return mountsResetTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/MountsResetConfig.protodata");
            mountsResetTable = new DataTable<App.Data.Price.PriceRecord>();
            mountsResetTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return mountsResetTable;
        }

        /// <summary>
        /// Loads TavernRmbConfig.protodata into a DataTable&lt;RechargeInfo&gt;. vlt() forwards
        /// here.
        /// </summary>
        public DataTable<RechargeInfo> TavernRmb()
        {
            if (tavernRmbTable != null) return tavernRmbTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/TavernRmbConfig.protodata");
            tavernRmbTable = new DataTable<RechargeInfo>();
            tavernRmbTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return tavernRmbTable;
        }

        /// <summary>
        /// Builds an ItemIndex from SpecDrawConfig.protodata. GetStageTable forwards here, not to
        /// Town().
        /// </summary>
        public ItemIndex SpecDraw()
        {
            if (specDrawTable != null) return specDrawTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/SpecDrawConfig.protodata");
            specDrawTable = new ItemIndex();
            specDrawTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return specDrawTable;
        }

        /// <summary>
        /// Builds an ItemIdStore from ArenaShopConfig.protodata, cached in arenaShopTable.
        /// </summary>
        public ItemIdStore ArenaShop()
        {
            if (arenaShopTable != null) return arenaShopTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/ArenaShopConfig.protodata");
            arenaShopTable = new ItemIdStore();
            arenaShopTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return arenaShopTable;
        }

        /// <summary>
        /// Loads DrawRmbConfig.protodata into a DataTable&lt;PaymentRecord&gt;. GetDrawCostTable
        /// returns it.
        /// </summary>
        public DataTable<PaymentRecord> DrawRmb()
        {
            if (drawRmbTable != null) return drawRmbTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/DrawRmbConfig.protodata");
            drawRmbTable = new DataTable<PaymentRecord>();
            drawRmbTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return drawRmbTable;
        }

        /// <summary>
        /// Builds a ScheduleList from OperateConfig.protodata. GetActivityConfig forwards here.
        /// </summary>
        public ScheduleList Operate()
        {
            if (operateTable != null) return operateTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/OperateConfig.protodata");
            operateTable = new ScheduleList();
            operateTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return operateTable;
        }

        /// <summary>
        /// Builds a NumberedItemIndex from OperateRewardConfig.protodata. GetExchangeConfig returns
        /// it.
        /// </summary>
        public NumberedItemIndex OperateReward()
        {
            if (operateRewardTable != null) return operateRewardTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/OperateRewardConfig.protodata");
            operateRewardTable = new NumberedItemIndex();
            operateRewardTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return operateRewardTable;
        }

        /// <summary>
        /// Loads MountsSkillPointConfig.protodata into a DataTable&lt;LevelEntry&gt;.
        /// GetLevelEntryTable forwards here.
        /// </summary>
        public DataTable<LevelEntry> MountsSkillPoint()
        {
            if (mountsSkillPointTable != null) return mountsSkillPointTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/MountsSkillPointConfig.protodata");
            mountsSkillPointTable = new DataTable<LevelEntry>();
            mountsSkillPointTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return mountsSkillPointTable;
        }

        //成就
        public DataTable<global::App.Net.Unlocks.FunctionUnlockInfo> Achievement()
        {
            // The row type is FunctionUnlockInfo although the file is AchievementConfig.protodata.
            // GetFunctionUnlockTable returns this table, while GetAchievementTable returns
            // MailReward().
            if (achievementTable != null) return achievementTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/AchievementConfig.protodata");
            achievementTable = new DataTable<global::App.Net.Unlocks.FunctionUnlockInfo>();
            achievementTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return achievementTable;
        }

        /// <summary>
        /// Builds a RecordIndex from AchievementRewardConfig.protodata, cached after the first
        /// call.
        /// </summary>
        public RecordIndex AchievementReward()
        {
            if (achievementRewardTable != null) return achievementRewardTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/AchievementRewardConfig.protodata");
            achievementRewardTable = new RecordIndex();
            achievementRewardTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return achievementRewardTable;
        }

        /// <summary>
        /// Builds a CharacterCatalog from StartPlayerConfig.protodata, once per instance.
        /// </summary>
        public CharacterCatalog StartPlayer()
        {
            if (startPlayerTable != null) return startPlayerTable;
            UnityEngine.TextAsset asset = ResourceManager.GetInstance().LoadObject<UnityEngine.TextAsset>("ClientProto/StartPlayerConfig.protodata");
            startPlayerTable = new CharacterCatalog();
            startPlayerTable.LoadFromBytes(asset.bytes);
            DestroyAsset(asset);
            return startPlayerTable;
        }

        /// <summary>
        /// The only work done at construction is Bootstrapper.Bootstrap3.EnsureInitialized. No
        /// tables are loaded here, so construction stays cheap and each file is read on its first
        /// request.
        /// </summary>
        public ConfigManager()
        {
            // Runs inside the constructor, so it has finished before any accessor on this instance
            // can be called.
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        // The accessors above under the short names their callers use, in declaration order
        // (FirstDeposit is vhj; one name between Town and Monster belongs to no accessor here).
        public MaxIdStore vhl() { return SecretShopRmb(); }
        /// <summary>
        /// Forwards to PayRemind(). GetFunctionUnlocks and GetUnlockTable return the same cached
        /// AvailableItemStore.
        /// </summary>
        public AvailableItemStore vie() { return PayRemind(); }
        /// <summary>
        /// Forwards to TavernRmb(). The result is the same instance TavernRmb() returns.
        /// </summary>
        public DataTable<RechargeInfo> vlt() { return TavernRmb(); }

        // The accessors above under the readable names their callers use.
        public DataTable<AchievementInfo> GetAchievementTable() { return MailReward(); }
        /// <summary>
        /// Same object as GetTimedEventTable further down; both go through Activity().
        /// </summary>
        public DataTable<TimedEvent> GetActivityTable() { return Activity(); }
        /// <summary>
        /// Forwards to ArenaRankReward() and shares its ItemSetStore.
        /// </summary>
        public ItemSetStore GetArenaRankRewardTable() { return ArenaRankReward(); }
        public LocalizedItemStore GetBuffTable() { return Buff(); }
        /// <summary>
        /// Returns the skill catalog through Skill(). GetSkillTable and GetActiveSkillTable return
        /// this same object.
        /// </summary>
        public SkillCatalog2 GetCardTable() { return Skill(); }
        public DataTable<AvatarInfo> GetChargeItemTable() { return TopUp(); }
        /// <summary>
        /// Forwards to Culture(), which loads CultureConfig.protodata on first use.
        /// </summary>
        public DataTable<CurrencyLevel> GetCurrencyLevelTable() { return Culture(); }
        public LocalizedDescTable GetDescriptionTable() { return FailTip(); }
        /// <summary>
        /// Forwards to Town(), so it returns the StageTable from TownConfig.protodata.
        /// </summary>
        public Game.Config.StageTable GetDungeonTable() { return Town(); }
        public ExperienceTable GetEffectTable() { return EffectTalent(); }
        /// <summary>
        /// GetEnhanceTable and GetFormationTable both return EquipSlotLv(), the same RankTable.
        /// </summary>
        public RankTable GetEnhanceTable() { return EquipSlotLv(); }
        public NameTable GetEquipItemTable() { return Enchant(); }
        /// <summary>
        /// GetEquipTemplateTable, GetEquipmentTable and GetSuitTable all forward to Equip().
        /// </summary>
        public SuitTable GetEquipTemplateTable() { return Equip(); }
        public SuitTable GetEquipmentTable() { return Equip(); }
        public RankTable GetFormationTable() { return EquipSlotLv(); }
        /// <summary>
        /// Helper() backs both this and GetFunctionTable.
        /// </summary>
        public RecordListStore GetGameFunctionTable() { return Helper(); }
        /// <summary>
        /// One of the nine names that forward to Partner(). The first call among them loads
        /// PartnerConfig.protodata and the rest reuse the cached table.
        /// </summary>
        public PrefixedNameTable GetHeroConfig() { return Partner(); }
        public PrefixedNameTable GetHeroTable() { return Partner(); }
        /// <summary>
        /// Goes through Item(), so a RefreshPackData call between two calls of this method makes
        /// the second one return a freshly loaded table.
        /// </summary>
        public LocalizedLookupTable GetItemTable() { return Item(); }
        /// <summary>
        /// GetLanguage, GetLocalization, GetLocalizer, GetTextLocalizer, GetTextTable and
        /// GetStringTable all return the TextLocalizer from MultiLanguage().
        /// </summary>
        public TextLocalizer GetLanguage() { return MultiLanguage(); }
        /// <summary>
        /// Forwards to ArmyBattle() and shares its InstanceStore.
        /// </summary>
        public InstanceStore GetLegionInstanceTable() { return ArmyBattle(); }
        public DataTable<LevelEntry> GetLevelEntryTable() { return MountsSkillPoint(); }
        /// <summary>
        /// Forwards to TalismanNumber(), not to Level(). The LevelConfig table is reached through
        /// GetProgressTable.
        /// </summary>
        public DataTable<LevelInfo> GetLevelTable() { return TalismanNumber(); }
        public TextLocalizer GetLocalization() { return MultiLanguage(); }
        public TextLocalizer GetLocalizer() { return MultiLanguage(); }
        /// <summary>
        /// Forwards to Rank(), so it returns the same LocalizedInfoStore as GetRankTable, not the
        /// MultiFieldTable from Mission().
        /// </summary>
        public LocalizedInfoStore GetMissionTable() { return Rank(); }
        /// <summary>
        /// GetMonsterTable and GetCharacterTable both return Monster()'s table.
        /// </summary>
        public DataTable<Character> GetMonsterTable() { return Monster(); }
        public NamedTable GetMountTable() { return MountsShow(); }
        /// <summary>
        /// Forwards to LocalPush() and shares its TextTable.
        /// </summary>
        public TextTable GetNoticeTable() { return LocalPush(); }
        public NpcTable GetNpcTable() { return NpcTalk(); }
        /// <summary>
        /// Like GetItemTable, GetEquipTable and GetItemRecordConfig, this goes through Item() and
        /// is reset by RefreshPackData.
        /// </summary>
        public LocalizedLookupTable GetPackTable() { return Item(); }
        /// <summary>
        /// GetProfileStatsTable, GetProfileTable, GetVipExpTable and GetVipTable all return Vip()'s
        /// LevelRangeTable.
        /// </summary>
        public LevelRangeTable GetProfileStatsTable() { return Vip(); }
        public LevelRangeTable GetProfileTable() { return Vip(); }
        public LocalizedInfoStore GetRankTable() { return Rank(); }
        /// <summary>
        /// One of five names for InstanceScene(). All of them return the same TownInstanceTable.
        /// </summary>
        public TownInstanceTable GetSceneEntryTable() { return InstanceScene(); }
        public Game.Config.StageTable GetSceneInfoTable() { return Town(); }
        public TownInstanceTable GetSceneTable() { return InstanceScene(); }
        public ShopTable GetShopTable() { return Shop(); }
        public SkillCatalog2 GetSkillTable() { return Skill(); }
        /// <summary>
        /// Forwards to Regist(), whose LevelSelector comes from RegistConfig.protodata.
        /// </summary>
        public LevelSelector GetStatBlockTable() { return Regist(); }
        public LocalizedItemStore GetStateTable() { return Buff(); }
        public SuitTable GetSuitTable() { return Equip(); }
        /// <summary>
        /// Forwards to TalentBuyInfo(), which reads ClientProto/TalentBuyInfo.protodata.
        /// </summary>
        public EffectTable GetTalentLevelTable() { return TalentBuyInfo(); }
        public TextLocalizer GetTextLocalizer() { return MultiLanguage(); }
        public TextLocalizer GetTextTable() { return MultiLanguage(); }
        /// <summary>
        /// Forwards to BuyVitality() and returns its DataTable&lt;ConditionalReward&gt;.
        /// </summary>
        public DataTable<ConditionalReward> GetTicketPriceTable() { return BuyVitality(); }
        public DataTable<TimedEvent> GetTimedEventTable() { return Activity(); }
        /// <summary>
        /// Forwards to Operate(), not to Activity(), so it returns the ScheduleList.
        /// </summary>
        public ScheduleList GetActivityConfig() { return Operate(); }
        /// <summary>
        /// GetActorTable and GetItemInfoTable both return Animal()'s table.
        /// </summary>
        public DataTable<App.Net.Items.ItemInfo> GetActorTable() { return Animal(); }
        public StatSetStore GetArenaChallengeTable() { return Arena(); }
        public ChargeTable GetChargeTable() { return Charge(); }
        public PrefixedNameTable GetHeroCatalog() { return Partner(); }
        public PrefixedNameTable GetPartnerTable() { return Partner(); }
        public DataTable<Character> GetCharacterTable() { return Monster(); }
        /// <summary>
        /// Forwards to TalentReset(), the same store GetTalentResetTable returns, not to Charge().
        /// </summary>
        public NumberedItemStore GetRechargeTable() { return TalentReset(); }
        public SkillCatalog2 GetActiveSkillTable() { return Skill(); }
        public DataTable<UnitConfig> GetPassiveSkillTable() { return PassiveSkill(); }
        public PrefixedNameTable GetRoleTable() { return Partner(); }
        /// <summary>
        /// Also backed by Partner(), so it returns the PrefixedNameTable from
        /// PartnerConfig.protodata.
        /// </summary>
        public PrefixedNameTable GetWorldBossRewardTable() { return Partner(); }
        /// <summary>
        /// Forwards to ArenaJoinReward(), whose asset path is spelled ArenaJion.
        /// </summary>
        public RecordSetStore GetArenaCountRewardTable() { return ArenaJoinReward(); }
        public DataTable<LevelRecord> GetArmyLevelTable() { return ArmyLv(); }
        public DataTable<AvatarInfo> GetAvatarTable() { return TopUp(); }
        /// <summary>
        /// Forwards to MountsSkill() and returns its App.Data.Item.ItemData rows.
        /// </summary>
        public DataTable<App.Data.Item.ItemData> GetCollectionTable() { return MountsSkill(); }
        public EquipTable GetEquipSlotTable() { return EquipSlotEnhance(); }
        /// <summary>
        /// Forwards to Item(), not Equip(), so it returns the LocalizedLookupTable and is affected
        /// by RefreshPackData.
        /// </summary>
        public LocalizedLookupTable GetEquipTable() { return Item(); }
        /// <summary>
        /// Forwards to FirstDeposit() and shares its cached DataTable.
        /// </summary>
        public DataTable<GameData.Item.ItemInfo> GetFirstPayConfig() { return FirstDeposit(); }
        /// <summary>
        /// Forwards to PayRemind(). GetFunctionUnlockTable below forwards to Achievement() instead.
        /// </summary>
        public AvailableItemStore GetFunctionUnlocks() { return PayRemind(); }
        public TownInstanceTable GetInstanceTable() { return InstanceScene(); }
        public LocalizedLookupTable GetItemRecordConfig() { return Item(); }
        /// <summary>
        /// Forwards to SensitiveWord() and returns its ReplacementStore.
        /// </summary>
        public ReplacementStore GetNameFilter() { return SensitiveWord(); }
        public LocalizedItemStore GetPlayerStateTable() { return Buff(); }
        public ValueTable GetProfessionTable() { return Profession(); }
        /// <summary>
        /// Forwards to Level(), so this name, not GetLevelTable, returns the LevelConfig table.
        /// </summary>
        public DataTable<ProgressRecord> GetProgressTable() { return Level(); }
        public QuestTable GetQuestTable() { return Lesson(); }
        /// <summary>
        /// GetShopGoodsTable and GetItemPriceTable both return CommonShop()'s StageItemTable.
        /// </summary>
        public StageItemTable GetShopGoodsTable() { return CommonShop(); }
        /// <summary>
        /// Forwards to AnimalSkill(), so the result is a DropTable.
        /// </summary>
        public DropTable GetSkillUpgradeTable() { return AnimalSkill(); }
        /// <summary>
        /// GetSpecialSceneTable and GetWorldBossTable both forward to Boss().
        /// </summary>
        public DataTable<SceneData> GetSpecialSceneTable() { return Boss(); }
        public TownInstanceTable GetStages() { return InstanceScene(); }
        public AvailableItemStore GetUnlockTable() { return PayRemind(); }
        public SlotStore GetVipDailyRewardTable() { return VipReward(); }
        /// <summary>
        /// Forwards to PartnerBagExtend() and returns its DataTable&lt;PurchaseData&gt;.
        /// </summary>
        public DataTable<PurchaseData> GetWarehouseExpansions() { return PartnerBagExtend(); }
        public TextLocalizer GetStringTable() { return MultiLanguage(); }
        public RecordListStore GetFunctionTable() { return Helper(); }
        /// <summary>
        /// GetAttributeTable and GetPassiveTable both return PassiveTalent()'s
        /// App.Tables.Levels.LevelTable.
        /// </summary>
        public App.Tables.Levels.LevelTable GetAttributeTable() { return PassiveTalent(); }
        public NumberedItemIndex GetExchangeConfig() { return OperateReward(); }
        /// <summary>
        /// Forwards to Achievement(), whose rows are FunctionUnlockInfo. FunctionUnlock() is a
        /// separate DescriptionOnlyTable.
        /// </summary>
        public DataTable<global::App.Net.Unlocks.FunctionUnlockInfo> GetFunctionUnlockTable() { return Achievement(); }
        public PrefixedNameTable GetHeroes() { return Partner(); }
        public DataTable<App.Net.Items.ItemInfo> GetItemInfoTable() { return Animal(); }
        public StageItemTable GetItemPriceTable() { return CommonShop(); }
        public App.Tables.Levels.LevelTable GetPassiveTable() { return PassiveTalent(); }
        /// <summary>
        /// Forwards to MisteriosoExploreQuestion(), not to Question().
        /// </summary>
        public DataTable<App.Items5.ItemInfo> GetQuestionTable() { return MisteriosoExploreQuestion(); }
        public ItemDatabase GetRecordTable() { return OtherPair(); }
        /// <summary>
        /// Forwards to SpecDraw() and returns an ItemIndex, not the StageTable from Town().
        /// </summary>
        public ItemIndex GetStageTable() { return SpecDraw(); }
        public DataTable<UnitConfig> GetUnitConfigTable() { return PassiveSkill(); }
        /// <summary>
        /// Forwards to VipInfo(), which reads VIPConfigInfo.protodata.
        /// </summary>
        public LevelGroupTable GetVipRightsTable() { return VipInfo(); }
        /// <summary>
        /// Gold, silver and copper map in order to IslandReward(), IslandReward2() and
        /// IslandReward3(), three stores with three different types.
        /// </summary>
        public ScoredItemStore GetGoldRewardTable() { return IslandReward(); }
        public ScoredSkillStore GetSilverRewardTable() { return IslandReward2(); }
        public ScoredTraitStore GetCopperRewardTable() { return IslandReward3(); }
        public MapTable GetTalentTable() { return Talent(); }
        public DataTable<App.Items4.ItemInfo> GetExploreCardTable() { return Explore(); }
        /// <summary>
        /// Forwards to VipOnlineReward() and returns its LadderStore.
        /// </summary>
        public LadderStore GetWelfareTable() { return VipOnlineReward(); }
        /// <summary>
        /// Forwards to OnlineReward(). GetConditionInfoTable below forwards to FirstOnlineReward().
        /// </summary>
        public ItemListStore GetConditionDataTable() { return OnlineReward(); }
        public EntryListStore GetConditionInfoTable() { return FirstOnlineReward(); }
        /// <summary>
        /// Forwards to DrawRmb() and shares its DataTable&lt;PaymentRecord&gt;.
        /// </summary>
        public DataTable<PaymentRecord> GetDrawCostTable() { return DrawRmb(); }
        public PrefixedNameTable GetHeadTable() { return Partner(); }
        public ValueTable GetJobTable() { return Profession(); }
        /// <summary>
        /// Forwards to ActivityVip() and returns its ItemGroupStore.
        /// </summary>
        public ItemGroupStore GetRankedEntryTable() { return ActivityVip(); }
        public NumberedItemStore GetTalentResetTable() { return TalentReset(); }
        public FilteredTable GetTalismanTable() { return Talisman(); }
        /// <summary>
        /// Forwards to AnimalLv() and returns its SimpleDataTable.
        /// </summary>
        public SimpleDataTable GetUpgradeFaithTable() { return AnimalLv(); }
        public TownInstanceTable GetTownInstanceTable() { return InstanceScene(); }
        /// <summary>
        /// Forwards to Wheel(), so it returns the same MaxNumberStore.
        /// </summary>
        public MaxNumberStore GetTurntableTable() { return Wheel(); }
        /// <summary>
        /// Forwards to Immortal() and returns its DataTable&lt;UnitRecords.UnitRecord&gt;.
        /// </summary>
        public DataTable<UnitRecords.UnitRecord> GetUnitTable() { return Immortal(); }
        public LevelRangeTable GetVipExpTable() { return Vip(); }
        public LevelRangeTable GetVipTable() { return Vip(); }
        /// <summary>
        /// Forwards to Player(), so it returns the DescriptionTable from PlayerConfig.protodata.
        /// </summary>
        public DescriptionTable GetWeaponTable() { return Player(); }
        /// <summary>
        /// Shares Boss()'s cached DataTable&lt;SceneData&gt; with GetSpecialSceneTable.
        /// </summary>
        public DataTable<SceneData> GetWorldBossTable() { return Boss(); }

        // The pack (item) table is dropped so that its next accessor call loads it again.
        public void RefreshPackData() { itemTable = null; }

        // The auction time windows (BuctionConfig, rows keyed 0, 1, ...) that the auction's
        // BattleTimeWindow (PlayerState.Cards) steps through.
        public DataTable<PlayerRecord> GetBattleTimeTable() { return Buction(); }

    }
}
