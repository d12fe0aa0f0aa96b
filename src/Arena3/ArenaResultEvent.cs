namespace Arena3
{
	using ArmyEvents;
	using Protocol.Battle;

	/// <summary>
	/// Event payload for the end of an arena fight: the report of the fight, which the arena
	/// result screen shows.
	/// </summary>
	internal class ArenaResultEvent : ArmyEvent
	{
		public BattleReport battleRecord;
	}
}
