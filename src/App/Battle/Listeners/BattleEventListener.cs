/*
 * Gives an empty virtual hook for each battle event, so a listener overrides only the events it
 * handles and the rest do nothing.
 */
using BattleCore;
namespace App.Battle.Listeners
{
	public class BattleEventListener
	{
		public virtual void OnBattleSetup(BattleContext _fightInfo)
		{
		}

		public virtual void OnRoundStart()
		{
		}

		public virtual void OnTurnEnd()
		{
		}

		public virtual void OnUnitSpawned(BattleUnitConfig actor, int turn)
		{
		}

		public virtual void OnUnitTurnStarted(BattleUnitConfig b, int turn)
		{
		}

		public virtual void OnUnitDamaged(BattleUnitConfig b, int hp, int cure)
		{
		}

		public virtual void OnUnitHpChanged(BattleUnitConfig b, int hp, int cure)
		{
		}

		public virtual void OnEnergyChanged(int id)
		{
		}
	}

}
