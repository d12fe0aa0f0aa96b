/*
 * Wraps one data record of any type so that table lookups across the program share a single
 * holder. The record lives in the public Value field, and several alias properties all read that
 * same field. The virtual ID property derives an integer key by testing the exact generic argument
 * against a long chain of record types and reading that type's key member, with 0 for unlisted
 * types. ItemSlot2, RewardEntry and TradeOffer hold such wrappers, returned from table GetItem
 * calls, and read Value from them.
 */
namespace ItemWrappers
{
    using System;

    /// <summary>
    /// Not sealed, and ID is virtual, so a subclass can change how the key is derived while the
    /// alias properties keep reading Value.
    /// </summary>
    public class ItemRef<T>
    {
        /// <summary>
        /// Public and writable: assigning it changes what every alias property and ID return
        /// afterwards, since none of them caches anything.
        /// </summary>
        public T Value;

        /// <summary>
        /// Stores data as given with no null check; a null record is accepted here and only fails
        /// later in ID's matching branch.
        /// </summary>
        public ItemRef(T data)
        {
            this.Value = data;
        }
        /// <summary>
        /// Data, data, Row, itemBase, Common, Record, record and Config are interchangeable
        /// read-only views of Value; each returns the stored value unchanged, so callers may use
        /// whichever name fits.
        /// </summary>
        public T Data { get { return Value; } }
        public T data { get { return Value; } }
        public T Row { get { return Value; } }
        public T itemBase { get { return Value; } }
        public T Common { get { return Value; } }
        public T Record { get { return Value; } }
        public T record { get { return Value; } }
        public T Config { get { return Value; } }

        /// <summary>
        /// Resolves the key by comparing typeof(T) with each listed type in turn and returning from
        /// the first equal one. The test is exact type equality, so a wrapper whose T is a subclass
        /// of a listed type matches nothing and returns 0. The same holds for an interface such a
        /// type implements.
        /// </summary>
        public virtual int ID
        {
            get
            {
                // Each branch casts Value with as to the matched type. The cast cannot fail once
                // typeof(T) has matched, but if Value is null the member access throws
                // NullReferenceException.
                if (typeof(T) == typeof(App.Scenes.SceneEntry))
                {
                    return (this.Value as App.Scenes.SceneEntry).id;
                }
                // App.Battles.BattleRecord returns id; GameData.Battle.BattleRecord further down
                // is a separate type that returns lv.
                if (typeof(T) == typeof(App.Battles.BattleRecord))
                {
                    return (this.Value as App.Battles.BattleRecord).id;
                }
                if (typeof(T) == typeof(App.Battles2.BattleSlot))
                {
                    return (this.Value as App.Battles2.BattleSlot).id;
                }
                if (typeof(T) == typeof(App.Characters3.Character))
                {
                    return (this.Value as App.Characters3.Character).id;
                }
                // CardData is the type RewardEntry's rangedItemRef holds; its id is reached on the
                // fifth comparison.
                if (typeof(T) == typeof(Game.Cards.CardData))
                {
                    return (this.Value as Game.Cards.CardData).id;
                }
                // WeaponData and HeroData back TradeOffer's two wrappers and match on the sixth
                // and seventh comparisons.
                if (typeof(T) == typeof(Game.Weapons.WeaponData))
                {
                    return (this.Value as Game.Weapons.WeaponData).id;
                }
                if (typeof(T) == typeof(GameData.HeroData))
                {
                    return (this.Value as GameData.HeroData).id;
                }
                // Not every branch reads a field named id. SceneInfo yields EntryId, and later
                // branches return members such as num, Level, lv, level, number, Rank or Count, or
                // a method's result. The meaning of the returned integer therefore depends on T.
                if (typeof(T) == typeof(App.Config.Scenes.SceneInfo))
                {
                    return (this.Value as App.Config.Scenes.SceneInfo).EntryId;
                }
                // ItemSlot2's wrapper type: ID for ItemRef<Game.Items3.ItemRecord> fails eight
                // comparisons and returns Value.id on the ninth test.
                if (typeof(T) == typeof(Game.Items3.ItemRecord))
                {
                    return (this.Value as Game.Items3.ItemRecord).id;
                }
                if (typeof(T) == typeof(App.Net.Items.ItemInfo))
                {
                    return (this.Value as App.Net.Items.ItemInfo).id;
                }
                if (typeof(T) == typeof(GameData.Item.ItemInfo))
                {
                    // GameData.Item.ItemInfo, unlike the other ItemInfo types listed, returns num
                    // rather than id.
                    return (this.Value as GameData.Item.ItemInfo).num;
                }
                if (typeof(T) == typeof(App.Stats3.PlayerStats))
                {
                    return (this.Value as App.Stats3.PlayerStats).id;
                }
                if (typeof(T) == typeof(App.Missions.MissionRecord))
                {
                    return (this.Value as App.Missions.MissionRecord).id;
                }
                // NpcData, PassiveSkill, UpgradeRecord and the protocol PlayerStats use
                // capitalised member names such as Id and Level; each branch reads exactly the
                // member it names.
                if (typeof(T) == typeof(App.Data.Npc.NpcData))
                {
                    return (this.Value as App.Data.Npc.NpcData).Id;
                }
                if (typeof(T) == typeof(Game.Protocol.Skills.PassiveSkill))
                {
                    return (this.Value as Game.Protocol.Skills.PassiveSkill).Id;
                }
                if (typeof(T) == typeof(Game.Protocol.Items.UpgradeRecord))
                {
                    return (this.Value as Game.Protocol.Items.UpgradeRecord).Id;
                }
                // Two types named PlayerStats are told apart by namespace: App.Stats3 returns id,
                // while Game.Protocol.Stats returns Level.
                if (typeof(T) == typeof(Game.Protocol.Stats.PlayerStats))
                {
                    return (this.Value as Game.Protocol.Stats.PlayerStats).Level;
                }
                // Game.Units.UnitConfig is RewardEntry's plainItemRef type;
                // App.Config.Units.UnitConfig further down is a separate type with its own branch.
                if (typeof(T) == typeof(Game.Units.UnitConfig))
                {
                    return (this.Value as Game.Units.UnitConfig).id;
                }
                if (typeof(T) == typeof(App.Lessons.LessonUnlock))
                {
                    // The value from GetLessonType is converted with an explicit int cast; the
                    // same form is used for the GameData FunctionUnlockInfo and PairData ids
                    // below.
                    return (int) (this.Value as App.Lessons.LessonUnlock).GetLessonType();
                }
                if (typeof(T) == typeof(App.Profiles.PlayerProfile2))
                {
                    return (this.Value as App.Profiles.PlayerProfile2).id;
                }
                if (typeof(T) == typeof(App.Leveling.LevelData))
                {
                    return (this.Value as App.Leveling.LevelData).level;
                }
                if (typeof(T) == typeof(App.Equipment.Templates.EquipmentTemplate))
                {
                    return (this.Value as App.Equipment.Templates.EquipmentTemplate).Id;
                }
                if (typeof(T) == typeof(App.Achievements.Achievement))
                {
                    return (this.Value as App.Achievements.Achievement).number;
                }
                // App.Data.Item.ItemData returns Id, while Messages.Inventory.ItemData below
                // returns itemId; the namespace decides which branch applies.
                if (typeof(T) == typeof(App.Data.Item.ItemData))
                {
                    return (this.Value as App.Data.Item.ItemData).Id;
                }
                if (typeof(T) == typeof(App.Data.Unit.UnitData))
                {
                    return (this.Value as App.Data.Unit.UnitData).Id;
                }
                if (typeof(T) == typeof(App.Net.Events.TimedEvent))
                {
                    return (this.Value as App.Net.Events.TimedEvent).id;
                }
                if (typeof(T) == typeof(App.Data.Level.LevelPriceRecord))
                {
                    return (this.Value as App.Data.Level.LevelPriceRecord).Level;
                }
                if (typeof(T) == typeof(App.Descriptions.DescriptionData))
                {
                    return (this.Value as App.Descriptions.DescriptionData).id;
                }
                if (typeof(T) == typeof(App.Config.Units.UnitConfig))
                {
                    return (this.Value as App.Config.Units.UnitConfig).id;
                }
                if (typeof(T) == typeof(GameData.FunctionUnlock.FunctionUnlockInfo))
                {
                    return (int) (this.Value as GameData.FunctionUnlock.FunctionUnlockInfo).id;
                }
                if (typeof(T) == typeof(Gameplay2.PlayerState))
                {
                    return (this.Value as Gameplay2.PlayerState).Id;
                }
                if (typeof(T) == typeof(Shops.ShopEntry))
                {
                    return (this.Value as Shops.ShopEntry).id;
                }
                // Game.Items2.ItemRecord returns the result of GetValue1, while the same-named
                // record in Game.Items3 returns its id field.
                if (typeof(T) == typeof(Game.Items2.ItemRecord))
                {
                    return (this.Value as Game.Items2.ItemRecord).GetValue1();
                }
                if (typeof(T) == typeof(Game.Unlocks.FunctionUnlockData))
                {
                    return (this.Value as Game.Unlocks.FunctionUnlockData).id;
                }
                if (typeof(T) == typeof(Messages.Inventory.ItemData))
                {
                    return (this.Value as Messages.Inventory.ItemData).itemId;
                }
                if (typeof(T) == typeof(GameData.Items.ItemInfo))
                {
                    return (this.Value as GameData.Items.ItemInfo).id;
                }
                if (typeof(T) == typeof(GameData.Wallet.WalletInfo))
                {
                    return (this.Value as GameData.Wallet.WalletInfo).id;
                }
                if (typeof(T) == typeof(Data.Pairs.PairData))
                {
                    return (int) (this.Value as Data.Pairs.PairData).id;
                }
                if (typeof(T) == typeof(GameData.Levels.LevelInfo))
                {
                    return (this.Value as GameData.Levels.LevelInfo).id;
                }
                if (typeof(T) == typeof(App.Config.Items.ItemConfig))
                {
                    return (this.Value as App.Config.Items.ItemConfig).id;
                }
                if (typeof(T) == typeof(UnitRecords.UnitRecord))
                {
                    return (this.Value as UnitRecords.UnitRecord).id;
                }
                // Several types return a member named lv: RewardRecord, CurrencyLevel,
                // StatsRecord, LevelRecord and GameData.Battle.BattleRecord. As a result, two
                // wrappers of different T can report equal IDs for unrelated records.
                if (typeof(T) == typeof(RewardRecords.RewardRecord))
                {
                    return (this.Value as RewardRecords.RewardRecord).lv;
                }
                if (typeof(T) == typeof(App.Skills2.PassiveSkillData))
                {
                    return (this.Value as App.Skills2.PassiveSkillData).id;
                }
                if (typeof(T) == typeof(Game.Passives.AttributeEntry))
                {
                    return (this.Value as Game.Passives.AttributeEntry).id;
                }
                if (typeof(T) == typeof(Game.Effects.EffectRecord))
                {
                    return (this.Value as Game.Effects.EffectRecord).id;
                }
                if (typeof(T) == typeof(Game.Currency.CurrencyLevel))
                {
                    return (this.Value as Game.Currency.CurrencyLevel).lv;
                }
                // GameData2.ItemRecord returns id, the same member as Game.Items3.ItemRecord, so
                // wrappers of the two types can report the same ID.
                if (typeof(T) == typeof(GameData2.ItemRecord))
                {
                    return (this.Value as GameData2.ItemRecord).id;
                }
                if (typeof(T) == typeof(ProfileMessages.ProfileRecord))
                {
                    return (this.Value as ProfileMessages.ProfileRecord).id;
                }
                if (typeof(T) == typeof(StatsMessages.StatsRecord))
                {
                    return (this.Value as StatsMessages.StatsRecord).lv;
                }
                if (typeof(T) == typeof(LevelMessages2.LevelRecord))
                {
                    return (this.Value as LevelMessages2.LevelRecord).lv;
                }
                // From here on, several branches return method results instead of fields, for
                // example GetId, GetSlotIndex and GetStat01. Whatever those methods compute is
                // returned without change.
                if (typeof(T) == typeof(ItemMessages2.ItemInfo))
                {
                    return (this.Value as ItemMessages2.ItemInfo).GetId();
                }
                // SlotMessages.ItemSlot2 is a different type from ItemSlots.ItemSlot2 in this
                // document; the latter has no branch, so an ItemRef of it would return 0.
                if (typeof(T) == typeof(SlotMessages.ItemSlot2))
                {
                    return (this.Value as SlotMessages.ItemSlot2).GetSlotIndex();
                }
                if (typeof(T) == typeof(App.Config.Profiles.ProfileStats))
                {
                    return (this.Value as App.Config.Profiles.ProfileStats).GetStat01();
                }
                // ConditionData, ConditionInfo and StatBlock2 all return a field named number, but
                // matching is still by exact type, so they never share a branch.
                if (typeof(T) == typeof(Data.Conditions.ConditionData))
                {
                    return (this.Value as Data.Conditions.ConditionData).number;
                }
                if (typeof(T) == typeof(GameData.Condition.ConditionInfo))
                {
                    return (this.Value as GameData.Condition.ConditionInfo).number;
                }
                if (typeof(T) == typeof(Game.Stats.StatBlock2))
                {
                    return (this.Value as Game.Stats.StatBlock2).number;
                }
                if (typeof(T) == typeof(App.GameFunctions.GameFunction))
                {
                    return (this.Value as App.GameFunctions.GameFunction).id;
                }
                if (typeof(T) == typeof(Game.Missions.Mission))
                {
                    return (this.Value as Game.Missions.Mission).id;
                }
                // SceneMessages.SceneData returns sceneId; the scene types near the top return id
                // or, for SceneInfo, EntryId.
                if (typeof(T) == typeof(SceneMessages.SceneData))
                {
                    return (this.Value as SceneMessages.SceneData).sceneId;
                }
                if (typeof(T) == typeof(Game.Protocol.Conditions.Requirement))
                {
                    return (this.Value as Game.Protocol.Conditions.Requirement).number;
                }
                // The global:: qualifier resolves Game.Protocol from the root namespace rather
                // than from any enclosing or imported namespace of the same name.
                if (typeof(T) == typeof(global::Game.Protocol.Attributes.AttributeSet))
                {
                    return (this.Value as global::Game.Protocol.Attributes.AttributeSet).Rank;
                }
                // Game.Protocol.Rewards.RewardEntry is not the Rewards.RewardEntry class in this
                // document; that class has no branch, and an ItemRef of it would return 0.
                if (typeof(T) == typeof(Game.Protocol.Rewards.RewardEntry))
                {
                    return (this.Value as Game.Protocol.Rewards.RewardEntry).number;
                }
                if (typeof(T) == typeof(App.Achievements2.AchievementInfo))
                {
                    return (this.Value as App.Achievements2.AchievementInfo).id;
                }
                if (typeof(T) == typeof(App.Metrics.MetricsRecord))
                {
                    return (this.Value as App.Metrics.MetricsRecord).number;
                }
                if (typeof(T) == typeof(CharacterMessages.CharacterRecord))
                {
                    return (this.Value as CharacterMessages.CharacterRecord).GetField1();
                }
                if (typeof(T) == typeof(App.Config.Recharge.RechargeOption))
                {
                    return (this.Value as App.Config.Recharge.RechargeOption).num;
                }
                if (typeof(T) == typeof(Game.Rewards.Reward2))
                {
                    return (this.Value as Game.Rewards.Reward2).id;
                }
                if (typeof(T) == typeof(Game.Scores2.ScoreEntry))
                {
                    return (this.Value as Game.Scores2.ScoreEntry).number;
                }
                if (typeof(T) == typeof(GameData.Battle.BattleRecord))
                {
                    return (this.Value as GameData.Battle.BattleRecord).lv;
                }
                if (typeof(T) == typeof(App.Progress.ProgressRecord))
                {
                    return (this.Value as App.Progress.ProgressRecord).id;
                }
                if (typeof(T) == typeof(GameData.Stages.StageInfo))
                {
                    return (this.Value as GameData.Stages.StageInfo).number;
                }
                if (typeof(T) == typeof(NoteMessages.ChapterNote))
                {
                    return (this.Value as NoteMessages.ChapterNote).id;
                }
                if (typeof(T) == typeof(PriceMessages.PriceTier))
                {
                    return (this.Value as PriceMessages.PriceTier).id;
                }
                if (typeof(T) == typeof(App.Config.Functions.FunctionInfo))
                {
                    return (this.Value as App.Config.Functions.FunctionInfo).FunctionId;
                }
                // FormationData returns level, the same member name as App.Leveling.LevelData
                // earlier.
                if (typeof(T) == typeof(App.Formation.FormationData))
                {
                    return (this.Value as App.Formation.FormationData).level;
                }
                if (typeof(T) == typeof(Game.ConditionalRewards.ConditionalReward))
                {
                    return (this.Value as Game.ConditionalRewards.ConditionalReward).number;
                }
                if (typeof(T) == typeof(App.Equipment.Items.EquipmentItem))
                {
                    return (this.Value as App.Equipment.Items.EquipmentItem).Id;
                }
                // SkillInfo, the App.Players2 PlayerProfile2 and CombatStats return method
                // results; ID calls the method on each read rather than storing its value.
                if (typeof(T) == typeof(App.Skills3.SkillInfo))
                {
                    return (this.Value as App.Skills3.SkillInfo).GetValue01();
                }
                // App.Players2.PlayerProfile2 and App.Profiles.PlayerProfile2 earlier are distinct
                // types: this one returns GetValue01, while the other returns id.
                if (typeof(T) == typeof(App.Players2.PlayerProfile2))
                {
                    return (this.Value as App.Players2.PlayerProfile2).GetValue01();
                }
                if (typeof(T) == typeof(App.Stats4.CombatStats))
                {
                    return (this.Value as App.Stats4.CombatStats).GetStat01();
                }
                if (typeof(T) == typeof(App.Items6.ItemInfo))
                {
                    return (this.Value as App.Items6.ItemInfo).id;
                }
                if (typeof(T) == typeof(App.Badges2.BadgeInfo))
                {
                    return (this.Value as App.Badges2.BadgeInfo).id;
                }
                if (typeof(T) == typeof(Game.Players.PlayerRecord))
                {
                    return (this.Value as Game.Players.PlayerRecord).id;
                }
                if (typeof(T) == typeof(App.Items4.ItemInfo))
                {
                    return (this.Value as App.Items4.ItemInfo).id;
                }
                if (typeof(T) == typeof(App.Items5.ItemInfo))
                {
                    return (this.Value as App.Items5.ItemInfo).id;
                }
                // Game.Items.ItemRecord keys on itemId, whereas the ItemRecord types in
                // Game.Items2, Game.Items3, App.Items7 and GameData2 each return a different
                // member.
                if (typeof(T) == typeof(Game.Items.ItemRecord))
                {
                    return (this.Value as Game.Items.ItemRecord).itemId;
                }
                if (typeof(T) == typeof(App.Conditions.ConditionRecord))
                {
                    return (this.Value as App.Conditions.ConditionRecord).number;
                }
                if (typeof(T) == typeof(App.Items7.ItemRecord))
                {
                    return (this.Value as App.Items7.ItemRecord).number;
                }
                if (typeof(T) == typeof(GameData.Cards.CardInfo))
                {
                    return (this.Value as GameData.Cards.CardInfo).id;
                }
                if (typeof(T) == typeof(Conditions.ConditionEntry))
                {
                    return (this.Value as Conditions.ConditionEntry).number;
                }
                if (typeof(T) == typeof(Messages.Catalog.CatalogEntry))
                {
                    return (this.Value as Messages.Catalog.CatalogEntry).number;
                }
                if (typeof(T) == typeof(Data.Purchases.PurchaseData))
                {
                    return (this.Value as Data.Purchases.PurchaseData).id;
                }
                if (typeof(T) == typeof(GameData.Avatars.AvatarInfo))
                {
                    return (this.Value as GameData.Avatars.AvatarInfo).GetExtra1();
                }
                if (typeof(T) == typeof(Messages.Counters.IdAmountRecord))
                {
                    return (this.Value as Messages.Counters.IdAmountRecord).id;
                }
                // PriceRecord returns its Count member. As with GetWaves and GetMaxValue below,
                // the value comes back through ID exactly as an id field would.
                if (typeof(T) == typeof(App.Data.Price.PriceRecord))
                {
                    return (this.Value as App.Data.Price.PriceRecord).Count;
                }
                if (typeof(T) == typeof(GameData.Recharge.RechargeInfo))
                {
                    return (this.Value as GameData.Recharge.RechargeInfo).id;
                }
                if (typeof(T) == typeof(Messages.Rewards.IdAmountData))
                {
                    return (this.Value as Messages.Rewards.IdAmountData).id;
                }
                if (typeof(T) == typeof(Game.Stages.StageData))
                {
                    return (this.Value as Game.Stages.StageData).GetWaves();
                }
                if (typeof(T) == typeof(Game.Payments.PaymentRecord))
                {
                    return (this.Value as Game.Payments.PaymentRecord).id;
                }
                // ItemStack keys on itemId, like Messages.Inventory.ItemData and
                // Game.Items.ItemRecord.
                if (typeof(T) == typeof(Game.Protocol.Inventory.ItemStack))
                {
                    return (this.Value as Game.Protocol.Inventory.ItemStack).itemId;
                }
                if (typeof(T) == typeof(Data.Activities.ActivityData))
                {
                    return (this.Value as Data.Activities.ActivityData).id;
                }
                if (typeof(T) == typeof(App.Config.Levels.LevelConfig))
                {
                    return (this.Value as App.Config.Levels.LevelConfig).GetMaxValue();
                }
                if (typeof(T) == typeof(App.Data.Entry.LevelEntry))
                {
                    return (this.Value as App.Data.Entry.LevelEntry).Level;
                }
                // Another FunctionUnlockInfo: this one in App.Net.Unlocks returns id without a
                // cast, unlike GameData.FunctionUnlock.FunctionUnlockInfo earlier.
                if (typeof(T) == typeof(global::App.Net.Unlocks.FunctionUnlockInfo))
                {
                    return (this.Value as global::App.Net.Unlocks.FunctionUnlockInfo).id;
                }
                // Each call repeats the comparisons from the top, so a type near the end, such as
                // Game.Profiles.NamedRecord, passes through every earlier test first.
                if (typeof(T) == typeof(Game.Profiles.NamedRecord))
                {
                    return (this.Value as Game.Profiles.NamedRecord).id;
                }
                // Fallback for any T without a branch, including value types and subclasses of
                // listed types. Real keys can also be 0, so a 0 result does not by itself show
                // that T was unmatched.
                return 0;
            }
        }
    }
}
