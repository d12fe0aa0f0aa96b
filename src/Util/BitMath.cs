/*
 * Returns the smallest bit count from 1 to 9 with 2^bits ≥ value; 5 gives 3.
 */
namespace Util
{
	internal static class BitMath
	{
		public static int CeilLog2(int value)
		{
			int bits = 1;
			while (bits <= 8)
			{
				if (1 << bits >= value) break;
				++bits;
			}
			return bits;
		}
	}
}
