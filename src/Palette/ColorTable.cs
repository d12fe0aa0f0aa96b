/*
 * Holds a palette's size, bit width, sort flag and colors, copying from colors when given.
 */
using Palette;

namespace Palette
{
	internal class ColorTable
	{
		public ColorTable (int size, PaletteColor[] colors)
		{
			Size = size;
			BitSize = Util.BitMath.CeilLog2 (size);
			IsSorted = false;
			Colors = null;
			
			// Size 6 gives BitSize 3, and 8 is not 6, so Colors stays null.
			if (size != (1 << BitSize))
			{
				return;
			}
			
			Colors = new PaletteColor[size];
			
			if (colors != null)
			{
				for (int i = 0; i < Colors.Length; ++i)
				{
					Colors [i] = colors [i];
				}
			}
		}
		
		public int Size;

		public int BitSize;

		public bool IsSorted;

		public PaletteColor[] Colors;
	}
}
