using BattleCore;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A skill's hit (SkillAttackPhase's BattleHit) on a battle actor, as Battle.BattleController handles it: the target
    /// takes the hit's share of the amount its action reports (ActorController.OnDamage) and the battle's listener hears
    /// of it; the last hit sets the caster's energy; a hit on an actor the action does not name changes nothing.
    /// </summary>
    [Collection("engine")]
    public class BattleHitRuleTests
    {
        sealed class Heard : App.Battle.Listeners.BattleEventListener
        {
            public string Log = "";
            public override void OnUnitDamaged(BattleUnitConfig b, int hp, int energy) { Log += "damaged " + b.Id + " " + hp + ";"; }
            public override void OnEnergyChanged(int id) { Log += "energy " + id + ";"; }
        }

        static global::Actor.ActorController BattleActor(int id, BattleContext battle)
        {
            var unit = new BattleUnitConfig();
            unit.ActorId = id;
            unit.MaxHp = unit.Hp = 1000;
            unit.MaxEnergy = 600;
            battle.Units.Add(unit);
            global::Actor.ActorController actor = global::Players.PlayerManager.GetInstance().CreateBattleActor(id, "blank_model");
            actor.SetBattleData(new CastRequests.CastRequest { Unit = unit, Battle = battle });
            return actor;
        }

        [Fact]
        public void HitGivesItsTargetItsShareAndTheLastOneTheCastersEnergy()
        {
            using (var boot = new GameBoot())
            {
                boot.Login("hero");
                var battle = new BattleContext();
                battle.Units = new System.Collections.Generic.List<BattleUnitConfig>();
                var heard = new Heard();
                battle.Listener = heard;
                // Started before its units join: the test's own actors play them (OnStart creates none).
                var controller = new global::Battle.BattleController(battle);
                controller.OnStart();
                global::Actor.ActorController caster = BattleActor(501, battle), target = BattleActor(502, battle), other = BattleActor(503, battle);
                Assert.True(GameBoot.RunUntil(() => caster.IsModelReady() && target.IsModelReady() && other.IsModelReady(), 120), "the models did not load");
                var action = new BattleActorData { targets = new[] { 502 }, damage = new[] { -300 }, state = new int[1],
                    statesHasDamage = new x.Game.BattleActorState[1], energy = 250, skillId = 15001 };
                App.Events.EventBus.Broadcast(Messages.MessageKeys.BattleHit, new BattleCore.HitMessage { attacker = caster, target = target, userData = action, delay = 0.5f });
                Assert.Equal(850, target.GetBattleData().Unit.Hp);
                Assert.Equal("damaged 502 -150;", heard.Log);
                App.Events.EventBus.Broadcast(Messages.MessageKeys.BattleHit, new BattleCore.HitMessage { attacker = caster, target = target, userData = action, delay = 0.5f, isLastHit = true });
                Assert.Equal(700, target.GetBattleData().Unit.Hp);
                Assert.Equal(250, caster.GetBattleData().Unit.Energy);
                Assert.Equal("damaged 502 -150;energy 501;damaged 502 -150;", heard.Log);
                App.Events.EventBus.Broadcast(Messages.MessageKeys.BattleHit, new BattleCore.HitMessage { attacker = caster, target = other, userData = action, delay = 1f, isLastHit = true });
                Assert.Equal(1000, other.GetBattleData().Unit.Hp);
                controller.Stop(null);
            }
        }

        // What a battle's hits hand its actors besides hp: a report (#18) with a reward (settings: an item) drops the item
        // where its monster dies (DropCells, Drops); in a seeded battle (#50) whose third fighter dazes the player's
        // fighter for the round by its chance, the next hit on that fighter takes the daze off its actor (RemovedBuffIds).
        [Fact]
        public void AMonsterDyingOnADropCellDropsTheRewardAndAHitTakesOffTheBuffsThatEnded()
        {
            using (var boot = new GameBoot())
            {
                boot.Login("hero");
                boot.Receive(18, "{slot: 1, target: {result: LEFT_WIN, settings: {item: [{itemId: 10001, count: 2}]}, squads: ["
                    + "{slot: 11, faction: MONSTER, health: 1, attack: 2, initiative: 1000, defense: 1000, level: 1, cooldown: 600, accuracy: 15191, bonus: 110002}, "
                    + "{slot: 12, faction: MONSTER, health: 2, attack: 2, initiative: 900, defense: 900, level: 1, cooldown: 600, accuracy: 15191, bonus: 110001}], "
                    + "buildings: [{turn: 1, sequence: 11, phase: 1, category: SKILL, id: 15191, items: [{id: 12, lifetime: -900, priority: 0}]}]}}");
                Assert.True(GameBoot.RunUntil(() => UnityEngine.GameObject.Find("Comm_DropScroll(Clone)") != null, 600), "the monster dropped nothing");
                Assert.True(GameBoot.RunUntil(() => !GameBoot.Globals.GetBattleManager().IsBattleActive && (GameBoot.Globals.GetBattleManager().CurrentBattle() == null || GameBoot.Globals.GetBattleManager().CurrentBattle().IsDone()), 900), "the report did not end");
                boot.Receive(50, BattleJobTests.PveStart(42,
                    BattleJobTests.Fighter(11, 1, 2, 110002, 1000, 5, 400, 15001),
                    BattleJobTests.Fighter(12, 2, 2, 110001, 900, 3, 100, 15191),
                    BattleJobTests.Fighter(13, 2, 3, 110001, 800, 2, 100, 15191, 15002).Replace("stamina: 15002", "stamina: 15002, armor: 100")));
                bool dazed = false;
                Assert.True(GameBoot.RunUntil(() =>
                {
                    global::Actor.ActorController player = global::Players.PlayerManager.GetInstance().FindActor(11);
                    if (player == null || player.GetBattleData() == null)
                    {
                        return false;
                    }
                    dazed |= player.GetBuffIds().Contains(20001);
                    return dazed && !player.GetBuffIds().Contains(20001) && player.GetBattleData().Unit.RemovedBuffIds.Contains(20001);
                }, 900), "the daze was not taken off");
            }
        }
    }
}
