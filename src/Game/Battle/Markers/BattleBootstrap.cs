/*
 * Declares an empty class with a no-argument constructor and no state.
 */
namespace Game.Battle.Markers
{
	public class BattleBootstrap
	{
		public BattleBootstrap()
		{
		}
	}
}
