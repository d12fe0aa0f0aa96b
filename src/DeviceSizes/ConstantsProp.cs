/*
 * DeviceSizeValue only records which screen or window dimension it names; ConstantValue looks
 * ConstantName up in the global constants table on each Evaluate.
 */
using App;

namespace DeviceSizes
{
	class DeviceSizeValue
	{
		public enum PropType
		{
			ScreenWidth,
			ScreenHeight,
			WindowWidth,
			WindowHeight
		}
		public PropType Kind;
	}
}

namespace ConstantRefs
{
	class ConstantValue
	{
		public string ConstantName;
		public object Evaluate()
		{
			return GameGlobals.Get().Constants.Get(ConstantName);
		}
	}
}
