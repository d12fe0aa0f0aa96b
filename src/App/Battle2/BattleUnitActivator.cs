/*
 * Flags each configured unit's fighter as summoned after the base log handling. It looks the
 * fighter up by side, position and position type, falls back by role, and throws when none is
 * found.
 */
using BattleCore;
using App.Battle;
using Battle3;
using Game.Battle.Fighters;
using Messages2;
using System;

namespace App.Battle2
{
	internal class BattleUnitActivator:BattleManager.BattleHandler
	{
		/// <summary>
		/// Marks every unit listed in Units as summoned on its fighter in battle2.
		/// </summary>
		public override void OnLog(BattleSimulator a)
		{
			base.OnLog(a);
			Fighter b;
			foreach(BattleUnitConfig c in battleInfo2.Units)
			{
				b = battle2.FindActorByPositionAndType((int)c.Side, (int)c.Position, (int)c.PositionType);
				// Only ANIMAL and IMMORTAL roles get a fallback lookup; any other role that misses
				// the exact match reaches the throw below.
				if(b == null)
				{
					if(c.Role == Actor2.Role.ANIMAL)
					{
						b = battle2.GetFrontActor((int)c.Side);
					}
					else
					{
						if(c.Role == Actor2.Role.IMMORTAL)
						{
							b = battle2.GetActorAtSlot((int)c.Side, c.indicate);
						}
					}
				}
				if(b == null)
				{
					throw new InvalidOperationException();
				}
				b.SetIsSummon(true);
			}
		}

		public BattleUnitActivator(BattleContext a):base(a)
		{
		}
	}
}
