/*
 * Holds one image's LZW decoding state: code widths and counters, a bit buffer, prefix and suffix
 * tables, the sub-block buffer and the output stack.
 */
namespace Lzw
{
	internal class LzwState
	{
		public int MinCodeSize;

		public int ClearCode;

		public int EndOfInfoCode;

		public int NextCode;

		public int CodeBits;

		public int CodeCeiling;

		public int PendingLength;

		public int PrevCode;

		public int BitsInBuffer;

		public uint BitBuffer;

		public uint RemainingPixels;

		public uint[] Prefixes;

		public byte[] Suffixes;

		public byte[] BlockBuffer;

		public byte[] DecodeStack;

		public const int MaxCodeValue = 4095;

		public const int MaxCodeBits = 12;

		public const int TableSize = 4096;

		public const int TableLimit = 4097;

		public const int UnusedCode = 4098;

		public LzwState ()
		{
			Prefixes = new uint[4096];
			Suffixes = new byte[4096];
			BlockBuffer = new byte[256];
			// The stack length of 4095 matches the bound Decompress checks while walking a chain.
			DecodeStack = new byte[4095];
		}
	}
}
