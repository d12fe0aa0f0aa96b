using alf;
using alg;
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
                App.Events.EventBus.Broadcast(Messages.MessageKeys.BattleHit, new alo.HitMessage { attacker = caster, target = target, userData = action, delay = 0.5f });
                Assert.Equal(850, target.GetBattleData().Unit.Hp);
                Assert.Equal("damaged 502 -150;", heard.Log);
                App.Events.EventBus.Broadcast(Messages.MessageKeys.BattleHit, new alo.HitMessage { attacker = caster, target = target, userData = action, delay = 0.5f, isLastHit = true });
                Assert.Equal(700, target.GetBattleData().Unit.Hp);
                Assert.Equal(250, caster.GetBattleData().Unit.Energy);
                Assert.Equal("damaged 502 -150;energy 501;damaged 502 -150;", heard.Log);
                App.Events.EventBus.Broadcast(Messages.MessageKeys.BattleHit, new alo.HitMessage { attacker = caster, target = other, userData = action, delay = 1f, isLastHit = true });
                Assert.Equal(1000, other.GetBattleData().Unit.Hp);
                controller.Stop(null);
            }
        }
    }
}
