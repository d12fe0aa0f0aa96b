/*
 * Reads a 32-bit int from four bytes in little-endian order, lowest byte first, and throws
 * EndOfStreamException when fewer than four bytes remain.
 */
using System.IO;

namespace App.IO
{
	internal class ByteReader : BinaryReader
	{
		public ByteReader(Stream input)
			: base(input)
		{
		}

		public override int ReadInt32()
		{
			byte[] array = ReadBytes(4);
			if (array.Length < 4)
			{
				throw new EndOfStreamException();
			}
			int num = array[0];
			int num2 = array[1];
			int num3 = array[2];
			int num4 = array[3];
			return num | (num2 << 8) | (num3 << 16) | (num4 << 24);
		}
	}
}
