/*
 * Empty base class for army events; the event subclasses add their own payload fields.
 */
using AbstractModels;

namespace ArmyEvents
{
	public class ArmyEvent : ModelBase
	{
	}
}
