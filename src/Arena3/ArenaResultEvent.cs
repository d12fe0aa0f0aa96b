namespace Arena3
{
	using ArmyEvents;
	using Protocol.Battle;

	/// <summary>
	/// Event payload for the end of an arena fight: the report of the fight and the rank it
	/// moved the player to (-1 when the rank did not move), which the arena result screen shows.
	/// </summary>
	internal class ArenaResultEvent : ArmyEvent
	{
		public BattleReport battleRecord;
		public int toRank = -1;
	}
}
