/*
 * An army event carrying the layout that AssistantManager merges on refresh.
 */
using App.Layouts;
using ArmyEvents;

namespace ArmyRefreshEvents
{
	internal class ArmyRefreshEvent : ArmyEvent
	{
		public Layout2 AssistantResponse;
	}
}
