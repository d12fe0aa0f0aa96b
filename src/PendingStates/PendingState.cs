/*
 * Holds a single public integer counter and no behaviour.
 */
namespace PendingStates
{
	internal class PendingState
	{
		public int Counter;
	}
}
