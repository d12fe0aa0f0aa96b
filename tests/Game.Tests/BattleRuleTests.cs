using System.Collections.Generic;
using System.Linq;
using BattleCore;
using App.Battle;
using Game.Squads;
using Messages2;
using Xunit;
using Side = x.Game.BattleField.Side;
using Place = x.Game.BattleField.Position;

namespace Game.Tests
{
    /// <summary>
    /// The local battle rules (Battle3.BattleSimulator.RunBattle) as BattleManager.StartBattle runs them on the
    /// booted program, with the skill and buff rows of data/src/ClientProto (SkillConfig, BuffConfig).
    /// </summary>
    [Collection("engine")]
    public class BattleRuleTests
    {
        // Skill rows: 15001 Strike (single front, physical + real damage, +300 energy), 15002 Sweep (front row,
        // 1.5x, dazes), 15003 Mend (heals the lowest hp ally, Fury on the caster: +50% physical attack, +100 energy).
        const int Strike = 15001, Sweep = 15002, Mend = 15003;

        static BattleUnitConfig Unit(int id, Side side, Place pos, int hp, int speed, int real, int normal,
            int skill = 0, int energy = 0, int maxEnergy = 600, int physical = 0, int pdef = 0, int hit = 10000, int skillCd = 0, int skillChance = 0)
        {
            var unit = new BattleUnitConfig();
            unit.ActorId = id;
            unit.side = side;
            unit.pos = pos;
            unit.role = Actor2.Role.PLAYER;
            unit.Hp = unit.MaxHp = hp;
            unit.fighterData = new Squad();
            unit.fighterData.SetHeader(new Actor2());
            Actor2 header = unit.fighterData.GetHeader();
            header.SetFaction(unit.role);
            header.SetSlot(id);
            header.SetInitiative(hp);
            header.SetDefense(hp);
            header.Level = 1;
            header.energy = energy;
            header.SetCooldown(maxEnergy);
            header.SetAccuracy(normal);
            header.SetStamina(skill);
            header.SetArmor(skillChance);
            header.SetEvasion(skillCd);
            var stats = new List<int>(new int[32]);
            stats[0] = hp;
            stats[11] = physical;
            stats[13] = pdef;
            stats[19] = hit;
            stats[27] = real;
            stats[28] = speed;
            unit.fighterData.SetUnitIds(stats);
            unit.fighterData.SetOrderIds(new List<int>(new int[32]));
            return unit;
        }

        /// <summary>Runs the battle as BattleManager.StartBattle does; the actions as the battle window plays them.</summary>
        static List<BattleActorData> Fight(BattleContext battle, int seed = 7, int max = 1000)
        {
            GameBoot.Globals.GetBattleManager().StartBattle(battle, seed);
            return battle.Actions.Take(max).Cast<BattleActorData>().ToList();
        }

        static BattleContext Battle(params BattleUnitConfig[] units)
        {
            var battle = new BattleContext();
            battle.Auto = true;
            battle.Actors.AddRange(units);
            return battle;
        }

        [Fact]
        public void FastestActsFirstAndDamageComesFromTheStats()
        {
            using (new GameBoot())
            {
                // Speeds 5 (defender), 9 and 5 (attackers): 2 first, then the attacker of speed 5, then the defender.
                BattleContext battle = Battle(
                    Unit(1, Side.Attacker, Place.M1, 1000, 5, 100, Strike, physical: 50),
                    Unit(2, Side.Attacker, Place.L1, 1000, 9, 100, Strike, physical: 50),
                    Unit(3, Side.Defender, Place.M1, 1000, 5, 40, Strike, pdef: 20));
                List<BattleActorData> actions = Fight(battle, max: 3);
                Assert.Equal(new[] { 2, 1, 3 }, actions.Select(a => a.sortOrder));
                // Strike: physical 50 less defence 20, plus real damage 100: 130 off the front defender.
                Assert.Equal(new[] { 3 }, actions[0].targets);
                Assert.Equal(new[] { -130 }, actions[0].damage);
                // The defender hits the attacker nearest its column (M1), 40 real damage, no defence against it.
                Assert.Equal(new[] { 1 }, actions[2].targets);
                Assert.Equal(new[] { -40 }, actions[2].damage);
                // Each Strike brings its caster 300 energy.
                Assert.Equal(300, actions[0].energy);
            }
        }

        [Fact]
        public void BattleEndsWhenOneSideFallsOrAtTheRoundLimit()
        {
            using (new GameBoot())
            {
                BattleContext battle = Battle(
                    Unit(1, Side.Attacker, Place.M1, 1000, 5, 300, Strike),
                    Unit(2, Side.Defender, Place.M1, 500, 1, 10, Strike),
                    Unit(3, Side.Defender, Place.L1, 200, 1, 10, Strike));
                List<BattleActorData> actions = Fight(battle);
                Assert.Equal(1, battle.WinSide);
                Assert.Equal(x.Game.BattleActorState.Die, actions.Last().statesHasDamage[0]);
                // No fighter acts after it fell.
                BattleActorData fell = actions.First(a => a.statesHasDamage.Contains(x.Game.BattleActorState.Die));
                int fallen = fell.targets[System.Array.IndexOf(fell.statesHasDamage, x.Game.BattleActorState.Die)];
                Assert.DoesNotContain(actions.SkipWhile(a => a != fell).Skip(1), a => a.sortOrder == fallen);
            }
            using (new GameBoot())
            {
                // Nobody can hurt anybody: a draw after the round limit, one action per fighter a round.
                BattleContext battle = Battle(
                    Unit(1, Side.Attacker, Place.M1, 1000, 5, 0, Strike, maxEnergy: 100000),
                    Unit(2, Side.Defender, Place.M1, 1000, 1, 0, Strike, maxEnergy: 100000));
                List<BattleActorData> actions = Fight(battle);
                Assert.Equal(2 * Battle3.BattleSimulator.MaxRounds, actions.Count);
                Assert.Equal(0, battle.WinSide);
                Assert.Equal(2, battle.WinReason);
            }
        }

        [Fact]
        public void AWaitingFighterTakesTheFallenOnesPlaceAndASummonerCastsWhenFull()
        {
            using (new GameBoot())
            {
                BattleUnitConfig waiting = Unit(3, Side.Defender, Place.L1, 5000, 1, 0, Strike);
                waiting.pos_type = (x.Game.PositionType)2;
                BattleUnitConfig animal = Unit(9, Side.Attacker, Place.M1, 1, 0, 50, 0, 15004, maxEnergy: 2);
                animal.role = Actor2.Role.ANIMAL;
                animal.fighterData.GetHeader().SetFaction(Actor2.Role.ANIMAL);
                animal.pos = (Place)9;
                BattleContext battle = Battle(
                    Unit(1, Side.Attacker, Place.M1, 5000, 5, 600, Strike),
                    Unit(2, Side.Defender, Place.M1, 500, 1, 0, Strike),
                    waiting, animal);
                List<BattleActorData> actions = Fight(battle, max: 8);
                // Round 1: the front defender falls; the waiting one stands in its place and is the next one hit.
                Assert.Equal(new[] { 2 }, actions[0].targets);
                Assert.Equal(x.Game.BattleActorState.Die, actions[0].statesHasDamage[0]);
                Assert.Equal(new[] { 3 }, actions[1].targets);
                // The summoner gains 1 energy a round: full (2) at the end of round 2, it casts Quake on every defender.
                BattleActorData summoned = actions.First(a => a.sortOrder == 9);
                Assert.IsType<AnimalSkillEvent>(summoned);
                Assert.Equal(2, summoned.sequence);
                Assert.Equal(new[] { 3 }, summoned.targets);
            }
        }

        [Fact]
        public void FullEnergyCastsTheSkillWhichDazesAndWaitsForThePlayersPickWhenNotAuto()
        {
            using (new GameBoot())
            {
                // Energy 300 of 600: one Strike fills it, so the attacker's second turn is Sweep on the front row.
                BattleContext battle = Battle(
                    Unit(1, Side.Attacker, Place.M1, 5000, 5, 10, Strike, Sweep, energy: 300),
                    Unit(2, Side.Defender, Place.L1, 5000, 1, 10, Strike),
                    Unit(3, Side.Defender, Place.M1, 5000, 1, 10, Strike),
                    Unit(4, Side.Defender, Place.L3, 5000, 1, 10, Strike));
                List<BattleActorData> actions = Fight(battle, max: 8);
                Assert.Equal(new[] { Strike, Strike, Strike, Strike, Sweep }, actions.Take(5).Select(a => a.skillId));
                BattleActorData sweep = actions[4];
                Assert.Equal(new[] { 3, 2 }, sweep.targets);
                Assert.Equal(new[] { -15, -15 }, sweep.damage);
                Assert.Equal(0, sweep.energy);
                Assert.All(sweep.statesHasDamage, s => Assert.Equal(x.Game.BattleActorState.DAZE, s));
                // The dazed pair skips its turn of that round; the back-row defender acts.
                Assert.Equal(new[] { 4 }, actions.Skip(5).Take(1).Select(a => a.sortOrder));
                // The skill cast is recorded as the player's (round 2, position M1).
                Assert.Contains(battle.BattleFormation, p => p.GetXCoord() == 2 && p.GetYCoord() == (int)Place.M1);
            }
            using (new GameBoot())
            {
                // Not Auto: the full bar waits until the player picks the fighter's position.
                BattleContext battle = Battle(
                    Unit(1, Side.Attacker, Place.M1, 5000, 5, 10, Strike, Sweep, energy: 600),
                    Unit(2, Side.Defender, Place.M1, 5000, 1, 10, Strike));
                battle.Auto = false;
                GameBoot.Globals.GetBattleManager().StartBattle(battle, 7);
                IEnumerator<BattleActions.BattleAction> played = battle.Actions.GetEnumerator();
                Assert.True(played.MoveNext());
                Assert.Equal(Strike, ((BattleActorData)played.Current).skillId);
                battle.OnPositionSelected((int)Place.M1);
                Assert.True(played.MoveNext() && played.MoveNext());
                Assert.Equal(Sweep, ((BattleActorData)played.Current).skillId);
            }
        }

        [Fact]
        public void ASkillCastByItsChanceWaitsOutItsCooldown()
        {
            using (new GameBoot())
            {
                // Sweep at a 100% chance and a cooldown of 1 round: rounds 1, 3, 5 Sweep, the rounds between Strike.
                BattleContext battle = Battle(
                    Unit(1, Side.Attacker, Place.M1, 5000, 5, 10, Strike, Sweep, skillCd: 1, skillChance: 100, maxEnergy: 100000),
                    Unit(2, Side.Defender, Place.M1, 5000, 1, 0, Strike));
                List<BattleActorData> mine = Fight(battle, max: 12).Where(a => a.sortOrder == 1).Take(5).ToList();
                Assert.Equal(new[] { Sweep, Strike, Sweep, Strike, Sweep }, mine.Select(a => a.skillId));
                Assert.Equal(new[] { 1, 2, 3, 4, 5 }, mine.Select(a => a.sequence));
            }
        }

        [Fact]
        public void HealsGoToTheLowestHpAllyUpToItsMaximumAndSelfBuffsBringEnergy()
        {
            using (new GameBoot())
            {
                BattleContext battle = Battle(
                    Unit(1, Side.Attacker, Place.M1, 1000, 9, 200, Mend, physical: 100),
                    Unit(2, Side.Attacker, Place.L1, 1000, 1, 0, Strike),
                    Unit(3, Side.Defender, Place.M1, 100000, 5, 300, Strike, physical: 0));
                battle.Actors[1].fighterData.GetHeader().SetInitiative(900);
                battle.Actors[0].fighterData.GetHeader().SetInitiative(950);
                List<BattleActorData> actions = Fight(battle, max: 9);
                // Mend: the caster's real damage (200) to the lowest ally (900 of 1000, below the caster's 950),
                // capped at its maximum.
                Assert.Equal(Mend, actions[0].skillId);
                Assert.Equal(new[] { 2 }, actions[0].targets);
                Assert.Equal(new[] { 100 }, actions[0].damage);
                Assert.Equal(20002, actions[0].skillSource);
                // Fury brings 100 energy with its 300.
                Assert.Equal(400, actions[0].energy);
            }
        }

        [Fact]
        public void TheSameSeedAndUnitsGiveTheSameBattle()
        {
            List<string> Run(int seed)
            {
                using (new GameBoot())
                {
                    // A hit rate of 60% makes the seed count.
                    BattleContext battle = Battle(
                        Unit(1, Side.Attacker, Place.M1, 3000, 5, 100, Strike, hit: 6000),
                        Unit(2, Side.Attacker, Place.L1, 3000, 4, 100, Strike, hit: 6000),
                        Unit(3, Side.Defender, Place.M1, 3000, 3, 100, Strike, hit: 6000),
                        Unit(4, Side.Defender, Place.R1, 3000, 2, 100, Strike, hit: 6000));
                    return Fight(battle, seed).Select(a => a.sortOrder + ":" + string.Join(",", a.targets) + ":" + string.Join(",", a.damage)).ToList();
                }
            }
            Assert.Equal(Run(11), Run(11));
            Assert.NotEqual(Run(11), Run(12));
        }
    }
}
