/*
 * Carries a level's new and old values to listeners of the broadcast.
 */
namespace LevelMessages {
internal class LevelChangedMessage : ArmyEvents.ArmyEvent {
	public int NewLevel;
	public int OldLevel;
}
}
