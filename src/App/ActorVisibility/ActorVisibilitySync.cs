/*
 * Marks each unit in battleInfo2.Units as a summon on its battle actor, after the base OnLog runs.
 * The actor is found by side, position and position type. If that fails, an ANIMAL unit falls back
 * to its side's front actor and an IMMORTAL unit to the slot in its indicate field.
 */
using x.Game;
using App;
using App.Battle;
using Battle3;
using Messages2;

namespace App.ActorVisibility
{
    class ActorVisibilitySync : BattleManager.BattleHandler
    {
        public ActorVisibilitySync(BattleCore.BattleContext context): base(context)
        {

        }

        public override void OnLog(BattleSimulator simulator)
        {
            base.OnLog(simulator);
            foreach (var act in battleInfo2.Units)
            {
                var player = battle2.FindActorByPositionAndType((int)act.Side, (int)act.Position, (int)act.pos_type);
                if (player == null)
                {
                    if (act.Role == Actor2.Role.ANIMAL)
                    {
                        player = battle2.GetFrontActor((int)act.Side);
                    }
                    else if(act.Role == Actor2.Role.IMMORTAL)
                    {
                        player = battle2.GetActorAtSlot((int)act.Side, act.indicate);
                    }
                }
                if(player == null)
                {
                    // A unit that is still unresolved throws, which ends the loop, so the units
                    // after it are left unmarked.
                    throw new System.InvalidOperationException();
                }
                player.SetIsSummon(true);
            }
        }
    }
}
