using System.Collections.Generic;
using App.Characters3;
using App.Holders;
using App.Progress;
using Game.Battle.Buffs;
using Game.Battle.Units;
using Game.Cards;
using Game.Weapons;
using GameData;

namespace App.Registry
{
    /// <summary>
    /// Where battle code looks up the data records it computes with. A subclass says where the
    /// records come from (DataRegistry: the data tables); the registry wraps each record once per
    /// id and keeps the wrapper.
    /// </summary>
    public abstract class Registry2
    {
        private static Registry2 instance;

        private readonly Dictionary<int, BuffState> skills = new Dictionary<int, BuffState>();
        private readonly Dictionary<int, UnitSnapshot> passives = new Dictionary<int, UnitSnapshot>();
        private readonly Dictionary<int, Holder<HeroData>> stats = new Dictionary<int, Holder<HeroData>>();
        private readonly Dictionary<int, Holder<ProgressRecord>> levels = new Dictionary<int, Holder<ProgressRecord>>();
        private readonly Dictionary<int, Game.Battle.Skills.SkillState> cards = new Dictionary<int, Game.Battle.Skills.SkillState>();

        public static Registry2 Instance()
        {
            return instance;
        }

        public static void SetInstance(Registry2 registry)
        {
            instance = registry;
        }

        protected abstract Gameplay2.PlayerState GetPlayerState(int id);

        protected abstract ProgressRecord GetProgressRecord(int id);

        protected abstract Character GetCharacter(int id);

        protected abstract HeroData GetHeroData(int id);

        protected abstract WeaponData GetWeaponData(int id);

        protected abstract CardData GetCardData(int id);

        /// <summary>The buffs of a skill, from its player-state record.</summary>
        public BuffState GetSkill(int id)
        {
            BuffState state;
            if (!skills.TryGetValue(id, out state))
            {
                state = new BuffState(GetPlayerState(id));
                skills.Add(id, state);
            }
            return state;
        }

        /// <summary>A skill's record (type, range, rule, damage rates, buffs), from its card record.</summary>
        public Game.Battle.Skills.SkillState GetCard(int id)
        {
            Game.Battle.Skills.SkillState card;
            if (!cards.TryGetValue(id, out card))
            {
                card = new Game.Battle.Skills.SkillState(GetCardData(id));
                cards.Add(id, card);
            }
            return card;
        }

        /// <summary>A unit's passive values, from its character record.</summary>
        public UnitSnapshot GetPassive(int id)
        {
            UnitSnapshot snapshot;
            if (!passives.TryGetValue(id, out snapshot))
            {
                snapshot = new UnitSnapshot(GetCharacter(id));
                passives.Add(id, snapshot);
            }
            return snapshot;
        }

        /// <summary>A unit's stats, from its hero record.</summary>
        public Holder<HeroData> GetStats(int id)
        {
            Holder<HeroData> holder;
            if (!stats.TryGetValue(id, out holder))
            {
                holder = new Holder<HeroData>(GetHeroData(id));
                stats.Add(id, holder);
            }
            return holder;
        }

        /// <summary>The stat growth of a level, from its progress record.</summary>
        public Holder<ProgressRecord> GetItem2(int level)
        {
            Holder<ProgressRecord> holder;
            if (!levels.TryGetValue(level, out holder))
            {
                holder = new Holder<ProgressRecord>(GetProgressRecord(level));
                levels.Add(level, holder);
            }
            return holder;
        }
    }
}
