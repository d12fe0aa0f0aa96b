/*
 * An army event carrying an assistant id, broadcast when that assistant's status turns to 2.
 */
using ArmyEvents;

namespace ArmyFinishedEvents
{
	internal class ArmyFinishedEvent : ArmyEvent
	{
		public int AssistantId;
	}
}
