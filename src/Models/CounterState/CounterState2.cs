/*
 * Counter data holding a count and a step that starts at 1.
 */
using AbstractModels;
namespace Models.CounterState
{
	public class CounterState2 : ModelBase
	{
		public int Count;

		public int Step;

		public CounterState2()
		{
			this.Step = 1;
		}
	}
}
