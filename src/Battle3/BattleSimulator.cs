using System;
using System.Collections.Generic;
using System.Linq;
using App.Registry;
using Game.Battle.Buffs;
using Game.Battle.Fighters;
using Game.Battle.Skills;
using Game.Cards;
using SkillRange = GameDefinitions.GameConstants2.SkillRange;
using SkillRule = GameDefinitions.GameConstants2.SkillRule;
using SkillType = GameDefinitions.GameConstants2.SkillType;

namespace Battle3
{
    /// <summary>
    /// A battle computed on the client between two sides of fighters (the left side attacks).
    /// It holds the fighters and the positions the player picks, finds fighters by place for the
    /// observers that fill in their stats, and reports to the observer it was started with.
    /// RunBattle computes the skill actions round by round, from the fighters' final stats, their
    /// skills' records and the seed: the same seed and fighters give the same battle.
    /// </summary>
    public class BattleSimulator
    {
        public static Action<object> OnCreated;
        public static Action<object> OnFinalized;
        public static Action<object> DebugHandler;
        public static Action<object> WarningHandler;

        private FighterScheduler left;
        private FighterScheduler right;
        private int seed;
        private BattleObserver observer;
        private Queue<int> pendingPositions = new Queue<int>();
        private Random random;
        // Per fighter, the round from which each of its skills may be cast again (cooldown).
        private Dictionary<Fighter, Dictionary<int, int>> nextCast = new Dictionary<Fighter, Dictionary<int, int>>();
        // Fighters already replaced by a waiting one (FighterScheduler.ActivateFighter) when they fell.
        private HashSet<Fighter> fallen = new HashSet<Fighter>();

        /// <summary>A battle neither side has won after this many rounds ends in a draw (chosen: the code names no limit).</summary>
        public const int MaxRounds = 30;

        /// <summary>Whether the player's side picks its actions itself.</summary>
        public bool Auto;

        /// <summary>Writes a simulator message through DebugHandler, when one is set.</summary>
        public static Action<object> Log
        {
            get { return WriteDebug; }
        }

        /// <summary>The same message writer as Log.</summary>
        public static Action<object> asbr
        {
            get { return WriteDebug; }
        }

        private static void WriteDebug(object message)
        {
            if (DebugHandler != null)
            {
                DebugHandler(message);
            }
        }

        private BattleSimulator(FighterScheduler left, FighterScheduler right, int seed, BattleObserver observer)
        {
            this.left = left;
            this.right = right;
            this.seed = seed;
            this.observer = observer;
        }

        /// <summary>Creates the simulator of a battle against the computer and lets the observer set it up.</summary>
        public static BattleSimulator StartPve(FighterScheduler left, FighterScheduler right, int seed, BattleObserver observer)
        {
            BattleSimulator simulator = new BattleSimulator(left, right, seed, observer);
            if (OnCreated != null)
            {
                OnCreated(simulator);
            }
            if (observer != null)
            {
                observer.OnLog(simulator);
            }
            return simulator;
        }

        public List<Fighter> GetTeamAMembers()
        {
            return left.GetFighters();
        }

        public List<Fighter> GetTeamBMembers()
        {
            return right.GetFighters();
        }

        /// <summary>The fighter of a side at a position with a position type; null if none.</summary>
        public Fighter FindActorByPositionAndType(int side, int position, int positionType)
        {
            foreach (Fighter fighter in Side(side).GetFighters())
            {
                if (fighter.GetAttack() == position && fighter.GetDefense() == positionType)
                {
                    return fighter;
                }
            }
            return null;
        }

        /// <summary>The fighter in front of a side's formation: its summoner.</summary>
        public Fighter GetFrontActor(int side)
        {
            return Side(side).GetSummoner();
        }

        /// <summary>The fighter a side keeps for a slot (by its round count).</summary>
        public Fighter GetActorAtSlot(int side, int slot)
        {
            return Side(side).FindKeyedFighter(slot);
        }

        /// <summary>Queues a position the player picked, for the next action of the player's side.</summary>
        public void EnqueueAction(int position)
        {
            pendingPositions.Enqueue(position);
        }

        /// <summary>
        /// Plays the battle round by round (each action's Order is its round). Each round the keyed fighter of that round acts first
        /// on each side, then every standing fighter in speed order (final stat 28, fastest first),
        /// then each side's summoner when its energy is full; buffs run out at the round's end.
        /// The battle ends when one side has no fighter standing, or as a draw after MaxRounds.
        /// Actions are made one at a time as they are asked for, so a position the player picks
        /// while the battle plays (EnqueueAction) counts for the next turn of that fighter.
        /// </summary>
        public IEnumerable<SkillAction> RunBattle()
        {
            random = new Random(seed);
            left.RefreshFighterOrder();
            right.RefreshFighterOrder();
            if (observer != null)
            {
                observer.OnReset();
            }
            for (int round = 1; round <= MaxRounds; round++)
            {
                left.RefreshFighterOrder();
                right.RefreshFighterOrder();
                foreach (Fighter fighter in TurnOrder(round))
                {
                    if (!fighter.IsSpecialKind() && !IsStanding(fighter))
                    {
                        continue;
                    }
                    SkillAction action = TakeTurn(fighter, round);
                    if (action != null)
                    {
                        action.Order = round;
                        yield return action;
                    }
                    if (BringInAndDecide())
                    {
                        yield break;
                    }
                }
                foreach (FighterScheduler side in new FighterScheduler[] { left, right })
                {
                    Fighter summoner = side.GetSummoner();
                    if (summoner == null)
                    {
                        continue;
                    }
                    // A summoner gains 1 energy a round (chosen) and casts its skill when full.
                    summoner.energy = Math.Min(summoner.energy + 1, Math.Max(summoner.GetEnergyThreshold(), 1));
                    if (summoner.GetSkillId() != 0 && summoner.IsEnergyReady())
                    {
                        summoner.energy = 0;
                        SkillAction action = Cast(summoner, summoner.GetSkillId(), round, x.Game.BattleActionType.AnimalSkill, true);
                        action.Order = round;
                        yield return action;
                        if (BringInAndDecide())
                        {
                            yield break;
                        }
                    }
                }
                EndRound(round);
                if (observer != null)
                {
                    observer.OnTurnEnd(round);
                }
            }
            End(0, 2);
        }

        /// <summary>
        /// Tells the observer the winning side (1, 2, or 0 for a draw) and why: 1 when a side has
        /// no fighter standing, 2 when the round limit is reached (chosen codes).
        /// </summary>
        private void End(int winSide, int reason)
        {
            if (observer != null)
            {
                observer.OnFighterAction(winSide, reason);
            }
            if (OnFinalized != null)
            {
                OnFinalized(this);
            }
        }

        private List<Fighter> TurnOrder(int round)
        {
            List<Fighter> turns = new List<Fighter>();
            foreach (FighterScheduler side in new FighterScheduler[] { left, right })
            {
                Fighter keyed = side.FindKeyedFighter(round);
                if (keyed != null)
                {
                    turns.Add(keyed);
                }
            }
            // Fastest first; equal speeds keep the attacker first, then the scheduler's order.
            IEnumerable<Fighter> standing = left.GetWaitingFighters().Concat(right.GetWaitingFighters()).Where(IsStanding);
            turns.AddRange(standing.OrderByDescending(f => f.GetFinalStats()[28]).ThenBy(f => f.GetTeamId()).ThenBy(f => f.GetGroupIndex()));
            return turns;
        }

        /// <summary>A fighter on the field (not a summoner, keyed or waiting one) with hp left.</summary>
        private static bool IsStanding(Fighter fighter)
        {
            return !fighter.IsSpecialKind() && fighter.GetDefense() != 2 && fighter.GetHp() > 0;
        }

        // After a turn or a summoner's cast: the waiting fighters come in, then a side that has won ends the battle (true).
        private bool BringInAndDecide()
        {
            BringInWaiting();
            int winner = Winner();
            if (winner == 0)
            {
                return false;
            }
            End(winner, 1);
            return true;
        }

        private int Winner()
        {
            bool leftStands = left.GetFighters().Any(IsStanding);
            bool rightStands = right.GetFighters().Any(IsStanding);
            if (leftStands && !rightStands)
            {
                return 1;
            }
            if (rightStands && !leftStands)
            {
                return 2;
            }
            return 0;
        }

        /// <summary>A waiting fighter (position type 2) takes the place of each fighter that fell.</summary>
        private void BringInWaiting()
        {
            foreach (FighterScheduler side in new FighterScheduler[] { left, right })
            {
                foreach (Fighter fighter in side.GetFighters())
                {
                    if (!fighter.IsSpecialKind() && fighter.GetDefense() != 2 && fighter.GetHp() <= 0 && fallen.Add(fighter))
                    {
                        side.ActivateFighter(fighter.GetAttack());
                    }
                }
            }
        }

        /// <summary>
        /// One fighter's turn: its damage and heal over time first, then, unless a state holds it,
        /// its skill. The active skill is cast when its energy is full (for the player's side when
        /// not Auto, only once the player picked its position), or else by its chance (percent);
        /// otherwise the normal skill. Skills on cooldown are not cast.
        /// </summary>
        private SkillAction TakeTurn(Fighter fighter, int round)
        {
            List<ActionResult> ticks = TickOverTime(fighter);
            int skillId = 0;
            bool active = false;
            if (fighter.GetHp() > 0 || fighter.IsSpecialKind())
            {
                if (!fighter.IsActionReady())
                {
                    if (observer != null)
                    {
                        observer.OnEffect(round, fighter.GetFighterIndex(), fighter.GetTarget().kind);
                    }
                }
                else if (fighter.CanUseSkill() && IsOffCooldown(fighter, fighter.GetSkillId(), round) && (Auto || fighter.GetTeamId() != (int)x.Game.BattleField.Side.Attacker || TakePick(fighter)))
                {
                    fighter.energy -= fighter.GetEnergyThreshold();
                    skillId = fighter.GetSkillId();
                    active = true;
                }
                else if (fighter.GetSkillId() != 0 && fighter.GetTarget().kind == 0 && IsOffCooldown(fighter, fighter.GetSkillId(), round) && random.Next(100) < Rule(fighter, fighter.GetSkillId())[0])
                {
                    skillId = fighter.GetSkillId();
                    active = true;
                }
                else if (fighter.GetNormalSkillId() > 0 && IsOffCooldown(fighter, fighter.GetNormalSkillId(), round))
                {
                    skillId = fighter.GetNormalSkillId();
                }
            }
            if (skillId == 0)
            {
                if (ticks.Count == 0)
                {
                    return null;
                }
                // A turn with only damage or heal over time still shows its results.
                SkillAction idle = new SkillAction();
                idle.ActorId = fighter.GetFighterIndex();
                idle.Counter = fighter.energy;
                idle.Results = ticks;
                return idle;
            }
            x.Game.BattleActionType type = fighter.GetKind() == 4 ? x.Game.BattleActionType.WeaponSkill : x.Game.BattleActionType.Skill;
            SkillAction action = Cast(fighter, skillId, round, type, active);
            if (!active && !fighter.IsSpecialKind())
            {
                // A skill other than the active one brings energy: its record's energy plus the
                // fighter's own (morale), up to the full bar.
                fighter.energy = Math.Min(fighter.energy + Registry2.Instance().GetCard(skillId).GetSkillCost(0) + fighter.GetExtraEnergy(), fighter.GetEnergyThreshold());
                action.Counter = fighter.energy;
            }
            action.Results = ticks;
            return action;
        }

        private int[] Rule(Fighter fighter, int skillId)
        {
            int[] rule;
            if (!fighter.GetSkillRules().TryGetValue(skillId, out rule))
            {
                rule = new int[2];
            }
            return rule;
        }

        private bool IsOffCooldown(Fighter fighter, int skillId, int round)
        {
            Dictionary<int, int> rounds;
            int next;
            return !nextCast.TryGetValue(fighter, out rounds) || !rounds.TryGetValue(skillId, out next) || round >= next;
        }

        /// <summary>True when the player picked the fighter's position; the pick is used up.</summary>
        private bool TakePick(Fighter fighter)
        {
            if (!pendingPositions.Contains(fighter.GetAttack()))
            {
                return false;
            }
            List<int> rest = pendingPositions.ToList();
            rest.Remove(fighter.GetAttack());
            pendingPositions = new Queue<int>(rest);
            return true;
        }

        /// <summary>Casts a skill: picks its targets, hits or heals them, puts its buffs on.</summary>
        private SkillAction Cast(Fighter fighter, int skillId, int round, x.Game.BattleActionType type, bool active)
        {
            CardData card = Registry2.Instance().GetCard(skillId).GetValue();
            Dictionary<int, int> rounds;
            if (!nextCast.TryGetValue(fighter, out rounds))
            {
                rounds = new Dictionary<int, int>();
                nextCast.Add(fighter, rounds);
            }
            rounds[skillId] = round + 1 + Rule(fighter, skillId)[1];
            SkillAction action = new SkillAction();
            action.ActionType = type;
            action.ActorId = fighter.GetFighterIndex();
            action.SkillId = skillId;
            bool heal = card.GetSkillType() == SkillType.Heal;
            int ownSide = fighter.GetTeamId();
            // A confused fighter (state 4) strikes its own side.
            int targetSide = heal || fighter.GetTarget().kind == 4 ? ownSide : 3 - ownSide;
            List<Fighter> pool = Side(targetSide).GetFighters().Where(IsStanding).ToList();
            int drained = 0;
            foreach (KeyValuePair<Fighter, double> picked in PickTargets(card, pool, fighter, heal))
            {
                Fighter target = picked.Key;
                TargetResult result = new TargetResult();
                result.HandlerType = target.GetFighterIndex();
                int hitType;
                int amount = Amount(fighter, target, card, picked.Value, heal, out hitType);
                int before = target.GetHp();
                target.SetHp(heal ? Math.Min(before + amount, target.GetFinalHp()) : Math.Max(before - amount, 0));
                result.Y = target.GetHp() - before;
                result.Amount = hitType;
                drained -= result.Y;
                if (observer != null && heal)
                {
                    observer.OnHeal(round, target.GetFighterIndex(), result.Y);
                }
                if (hitType != HitMiss && card.GetBuffId() != 0 && target.GetHp() > 0)
                {
                    result.Shield = card.GetBuffId();
                    PutBuff(target, fighter, card.GetBuffId(), round, result, action);
                }
                result.Tag = target.GetHp() <= 0 ? (int)x.Game.BattleActorState.Die : (int)StateOf(target.GetTarget().kind);
                result.Buffs = target.GetEffectsByKind().Keys.ToList();
                action.Targets.Add(result);
            }
            if (!heal && drained > 0 && fighter.GetDefaultEffectValue() != 0 && fighter.GetHp() > 0)
            {
                // Drain life (buff flag 4): the caster gets back that percent of the damage dealt.
                fighter.SetHp(Math.Min(fighter.GetHp() + drained * fighter.GetDefaultEffectValue() / 100, fighter.GetFinalHp()));
            }
            if (card.GetSource() != 0)
            {
                action.SelfBuff = card.GetSource();
                PutBuff(fighter, fighter, card.GetSource(), round, null, action);
            }
            action.Counter = fighter.energy;
            if (active && observer != null)
            {
                observer.OnSkillCast(round, ownSide, fighter.GetAttack());
            }
            return action;
        }

        // Hit types of a target (TargetResult.Amount); chosen codes.
        private const int HitNormal = 0;
        private const int HitCritical = 1;
        private const int HitMiss = 2;
        private const int HitBlocked = 3;

        /// <summary>
        /// The hp a skill takes from (or gives to) a target. The skill's six rates scale, in their
        /// order, the caster's physical attack (stat 11), magic attack (12), attack of its element
        /// (1-5, its action type), real damage (27) and hp (0), and the last one is a flat amount
        /// (a reading chosen from the stat order). Damage lowers each part by the target's defence
        /// of that kind (13, 14, element + 5; less the caster's 15 and 16 against physical and
        /// magic defence), and rolls hit (19 against 20), critical (17 against 18, times 23) and
        /// block (22 against 21, less 24), all in parts per 10000; then 25 against 26 revise it.
        /// </summary>
        private int Amount(Fighter caster, Fighter target, CardData card, double share, bool heal, out int hitType)
        {
            int[] a = caster.GetFinalStats();
            int[] d = target.GetFinalStats();
            hitType = HitNormal;
            // Buff flags: 1 invincible, 2 sure hit, 3 sure critical, 7/8 immune to physical/magic.
            if (!heal && !caster.HasEffect(2) && random.Next(10000) >= a[19] - d[20])
            {
                hitType = HitMiss;
                return 0;
            }
            double physical = Rate(card.GetAura()) * a[11];
            double magic = Rate(card.GetTrigger()) * a[12];
            int element = caster.GetActionType();
            double elemental = element >= 1 && element <= 5 ? Rate(card.GetEcho()) * a[element] : 0;
            if (!heal)
            {
                physical = target.HasStatusFlag(true) ? 0 : Math.Max(0, physical - d[13] * (1 - a[15] / 10000.0));
                magic = target.HasStatusFlag(false) ? 0 : Math.Max(0, magic - d[14] * (1 - a[16] / 10000.0));
                elemental = element >= 1 && element <= 5 ? Math.Max(0, elemental - d[element + 5]) : 0;
            }
            double total = (physical + magic + elemental + Rate(card.GetBurst()) * a[27] + Rate(card.GetShadow()) * a[0] + Rate(card.GetEnding())) * share;
            if (caster.HasEffect(3) || random.Next(10000) < a[17] - (heal ? 0 : d[18]))
            {
                hitType = HitCritical;
                // A critical multiple left at 0 is read as 1.5 (chosen).
                total *= a[23] > 0 ? a[23] / 10000.0 : 1.5;
            }
            if (heal)
            {
                return (int)total;
            }
            if (random.Next(10000) < d[22] - a[21])
            {
                hitType = HitBlocked;
                // A block multiple left at 0 halves the damage (chosen).
                total *= 1 - (d[24] > 0 ? d[24] / 10000.0 : 0.5);
            }
            total *= Math.Max(0, 1 + (a[25] - d[26]) / 10000.0);
            return target.HasEffect(1) ? 0 : (int)total;
        }

        private static double Rate(App.Net.Timing.DurationMessage rate)
        {
            return rate == null ? 0 : rate.ToFloat();
        }

        /// <summary>
        /// The targets of a skill, each with its share of the amount. The rule orders the pool:
        /// front (nearest row first, then the column nearest the caster's), middle or back row
        /// first, lowest hp rate first, or at random; heals of 1-4 targets go to the lowest hp rate.
        /// The range takes the first 1-4, all, the row or column of the first (a nearby column
        /// takes half), or the first and its neighbours (at half when picked at random).
        /// </summary>
        private List<KeyValuePair<Fighter, double>> PickTargets(CardData card, List<Fighter> pool, Fighter caster, bool heal)
        {
            List<KeyValuePair<Fighter, double>> picked = new List<KeyValuePair<Fighter, double>>();
            if (pool.Count == 0)
            {
                return picked;
            }
            SkillRange range = card.GetSkillRange();
            SkillRule rule = card.GetSkillRule();
            if (heal && range != SkillRange.Row && range != SkillRange.All)
            {
                rule = SkillRule.Hp;
            }
            double column = ColumnOf(caster.GetAttack());
            List<Fighter> ordered;
            if (rule == SkillRule.Random)
            {
                ordered = new List<Fighter>(pool.OrderBy(f => f.GetAttack()));
                for (int i = ordered.Count - 1; i > 0; i--)
                {
                    int j = random.Next(i + 1);
                    Fighter swap = ordered[i];
                    ordered[i] = ordered[j];
                    ordered[j] = swap;
                }
            }
            else if (rule == SkillRule.Hp)
            {
                ordered = pool.OrderBy(f => f.GetHpRate()).ThenBy(f => f.GetAttack()).ToList();
            }
            else
            {
                int firstRow = rule == SkillRule.Middle ? 1 : rule == SkillRule.Back ? 2 : 0;
                ordered = pool.OrderBy(f => RowOf(f.GetAttack()) == firstRow ? -1 : RowOf(f.GetAttack())).ThenBy(f => Math.Abs(ColumnOf(f.GetAttack()) - column)).ThenBy(f => f.GetAttack()).ToList();
            }
            Fighter first = ordered[0];
            x.Game.BattleField.Position place = (x.Game.BattleField.Position)first.GetAttack();
            switch (range)
            {
                case SkillRange.All:
                    ordered.ForEach(f => picked.Add(new KeyValuePair<Fighter, double>(f, 1)));
                    break;
                case SkillRange.Row:
                    ordered.Where(f => RowOf(f.GetAttack()) == RowOf(first.GetAttack())).ToList().ForEach(f => picked.Add(new KeyValuePair<Fighter, double>(f, 1)));
                    break;
                case SkillRange.Column:
                    picked.Add(new KeyValuePair<Fighter, double>(first, 1));
                    AddAt(picked, ordered, x.Game.BattleField.GetColumnMajorPositions(place), 1);
                    AddAt(picked, ordered, x.Game.BattleField.GetColumnMinorPositions(place), rule == SkillRule.Nearby_Column ? 0.5 : 1);
                    break;
                case SkillRange.Center:
                    picked.Add(new KeyValuePair<Fighter, double>(first, 1));
                    AddAt(picked, ordered, x.Game.BattleField.GetAdjacent(place), rule == SkillRule.Random ? 0.5 : 1);
                    break;
                default:
                    // Single, Two, Three, Four: that many of the first.
                    ordered.Take(Math.Max(1, (int)range)).ToList().ForEach(f => picked.Add(new KeyValuePair<Fighter, double>(f, 1)));
                    break;
            }
            return picked;
        }

        private static void AddAt(List<KeyValuePair<Fighter, double>> picked, List<Fighter> pool, int[] positions, double share)
        {
            if (positions == null)
            {
                return;
            }
            foreach (Fighter fighter in pool)
            {
                if (positions.Contains(fighter.GetAttack()) && !picked.Any(p => p.Key == fighter))
                {
                    picked.Add(new KeyValuePair<Fighter, double>(fighter, share));
                }
            }
        }

        /// <summary>Row of a position: front (1-3) 0, middle (4-5) 1, back (6-8) 2.</summary>
        private static int RowOf(int position)
        {
            return position <= 3 ? 0 : position <= 5 ? 1 : 2;
        }

        /// <summary>Column of a position, left 0 to right 2; the middle row sits between columns.</summary>
        private static double ColumnOf(int position)
        {
            switch (position)
            {
                case 1: case 6: return 0;
                case 2: case 7: return 1;
                case 3: case 8: return 2;
                case 4: return 0.5;
                case 5: return 1.5;
                default: return 1;
            }
        }

        /// <summary>
        /// Puts a buff (a buff record of the registry) on a fighter until the end of the round
        /// its record's rounds (mood; at least 1, chosen) later: its stat changes, its flags, its
        /// hold state and its energy change. The same buff from the same source only lasts longer.
        /// </summary>
        private void PutBuff(Fighter target, Fighter source, int buffId, int round, TargetResult result, SkillAction action)
        {
            BuffState buff = Registry2.Instance().GetSkill(buffId);
            int rounds = Math.Max(1, buff.GetValue().GetMood());
            List<int> replaced = target.AddBuff(source, round + rounds - 1, round, buffId, source.Level, false);
            if (replaced.Count == 0)
            {
                target.ApplyBuffsSigned(buff.GetPercentBuffs());
                foreach (KeyValuePair<int, int> flag in buff.GetFlagBuffs())
                {
                    target.GetEffectManager().AddCount(flag.Key, flag.Value);
                }
            }
            if (buff.GetTriggerKind() != 0)
            {
                UpdateHold(target);
                if (result != null)
                {
                    TargetGroup group = new TargetGroup();
                    group.GroupId = target.GetFighterIndex();
                    group.FighterSequenceId = buffId;
                    group.Value = rounds;
                    action.TargetGroups.Add(group);
                }
            }
            if (buff.GetValue().energy != 0)
            {
                target.energy = Math.Max(0, Math.Min(target.energy + buff.GetValue().energy, target.GetEnergyThreshold()));
            }
            if (buff.GetValue().energy != 0 && result != null)
            {
                EffectEntry entry = new EffectEntry();
                entry.FighterSequenceId = target.GetFighterIndex();
                entry.Value = target.energy;
                result.Effects = new List<EffectEntry>(result.Effects) { entry };
            }
            if (observer != null)
            {
                observer.OnBuff(round, target.GetFighterIndex(), buffId);
            }
        }

        /// <summary>
        /// The hold state of a fighter from its buffs, in the order BattleManager.GetEffectState
        /// checks them: 6 silence, 4 confusion, 5 sleep, 1 petrify, 2 frozen, 3 daze; 0 for none.
        /// </summary>
        private static void UpdateHold(Fighter fighter)
        {
            int[] order = { 6, 4, 5, 1, 2, 3 };
            int held = 0;
            foreach (int kind in order)
            {
                foreach (int buffId in fighter.GetEffectsByKind().Keys)
                {
                    if (held == 0 && Registry2.Instance().GetSkill(buffId).GetTriggerKind() == kind)
                    {
                        held = kind;
                    }
                }
            }
            fighter.SetTarget(new Game.Battle.Effects.TargetRef(held));
        }

        private static x.Game.BattleActorState StateOf(int held)
        {
            switch (held)
            {
                case 6: return x.Game.BattleActorState.SLIENCE;
                case 4: return x.Game.BattleActorState.CONFUSION;
                case 5: return x.Game.BattleActorState.SLEEP;
                case 1: return x.Game.BattleActorState.PETRIFY;
                case 2: return x.Game.BattleActorState.FROZEN;
                case 3: return x.Game.BattleActorState.DAZE;
                default: return x.Game.BattleActorState.NORMAL;
            }
        }

        /// <summary>
        /// Damage and heal over time of the fighter's buffs at the start of its turn (rate pairs 1
        /// and 2 of the buff record: per source level and base), as results of its action: buff id,
        /// fighter, hp change, energy, source.
        /// </summary>
        private List<ActionResult> TickOverTime(Fighter fighter)
        {
            List<ActionResult> ticks = new List<ActionResult>();
            foreach (List<App.Effects2.ActiveEffect> effects in fighter.GetEffectsByKind().Values)
            {
                foreach (App.Effects2.ActiveEffect effect in effects)
                {
                    Dictionary<int, float[]> rates = Registry2.Instance().GetSkill(effect.BuffId).GetRateBuffs();
                    int change = 0;
                    float[] rate;
                    if (rates.TryGetValue(1, out rate))
                    {
                        change -= (int)(rate[0] * effect.Value + rate[1]);
                    }
                    if (rates.TryGetValue(2, out rate))
                    {
                        change += (int)(rate[0] * effect.Value + rate[1]);
                    }
                    if (change == 0 || fighter.GetHp() <= 0)
                    {
                        continue;
                    }
                    int before = fighter.GetHp();
                    fighter.SetHp(Math.Max(0, Math.Min(before + change, fighter.GetFinalHp())));
                    ActionResult tick = new ActionResult();
                    tick.ActorId = effect.BuffId;
                    tick.TargetId = fighter.GetFighterIndex();
                    tick.Amount = fighter.GetHp() - before;
                    tick.Extra = fighter.energy;
                    tick.Count = effect.Source.GetFighterIndex();
                    ticks.Add(tick);
                }
            }
            return ticks;
        }

        /// <summary>Buffs whose last round this was run out: their stat changes and flags are undone.</summary>
        private void EndRound(int round)
        {
            foreach (Fighter fighter in left.GetFighters().Concat(right.GetFighters()))
            {
                List<App.Effects2.ActiveEffect> ended = fighter.GetEffectsByKind().Values.SelectMany(e => e).Where(e => e.EndRound <= round).ToList();
                foreach (App.Effects2.ActiveEffect effect in ended)
                {
                    BuffState buff = Registry2.Instance().GetSkill(effect.BuffId);
                    // Fighter.AddEffect takes the effect out of the fighter's book.
                    fighter.AddEffect(effect);
                    fighter.ApplyBuffsSigned(buff.GetPercentBuffs(), true);
                    foreach (KeyValuePair<int, int> flag in buff.GetFlagBuffs())
                    {
                        fighter.GetEffectManager().AddCount(flag.Key, -flag.Value);
                    }
                }
                if (ended.Count > 0)
                {
                    UpdateHold(fighter);
                }
            }
        }
        private FighterScheduler Side(int side)
        {
            return side == (int)x.Game.BattleField.Side.Attacker ? left : right;
        }
    }
}
