/*
 * Marks every unit listed in the battle info as a summon, after the base logging step. Each
 * fighter is looked up by team, position and position type. Animals fall back to the team's front
 * actor and immortals to the actor at their indicated slot. A unit still without a fighter throws,
 * which stops the remaining units.
 */
using System;
using BattleCore;
using App.Battle;
using Battle3;
using Game.Battle.Fighters;
using Messages2;

namespace RoleActorSpawning
{
	internal class RoleActorSpawnAction : BattleManager.BattleHandler
	{
		public RoleActorSpawnAction(BattleContext context) : base(context)
		{
		}

		public override void OnLog(BattleSimulator simulator)
		{
			base.OnLog(simulator);
			Fighter fighter;
			foreach (BattleUnitConfig unit in battleInfo2.Units)
			{
				fighter = battle2.FindActorByPositionAndType((int)unit.TeamIndex, (int)unit.Position, (int)unit.pos_type);
				if (fighter == null)
				{
					if (unit.Role == Actor2.Role.ANIMAL)
					{
						fighter = battle2.GetFrontActor((int)unit.TeamIndex);
					}
					else if (unit.Role == Actor2.Role.IMMORTAL)
					{
						fighter = battle2.GetActorAtSlot((int)unit.TeamIndex, unit.indicate);
					}
				}
				if (fighter == null)
				{
					throw new InvalidOperationException();
				}
				fighter.SetIsSummon(true);
			}
		}
	}
}
