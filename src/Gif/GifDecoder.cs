/*
 * Decodes a GIF held in a byte array entirely inside the constructor. After checking the signature
 * it reads the screen descriptor and the optional global color table, then walks records until the
 * trailer. Extension blocks are kept raw. The first image record is LZW-decoded into one palette
 * index per pixel, after which record reading returns. GetFramePixels later expands a decoded
 * frame into RGBA bytes using the frame's local table, or else the global one. Decoding state
 * lives in an LzwState created per image, and codes are pulled bit by bit from data sub-blocks
 * buffered in its BlockBuffer.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Gif
{
	internal class GifDecoder
	{
		public ushort Width
		{
			get
			{
				return width;
			}
		}

		public ushort Height
		{
			get
			{
				return height;
			}
		}

		/// <summary>
		/// The first three bytes must match the signature, and byte 4 sets the version flag.
		/// Reading resumes at offset 6, past the six-byte header, and the screen descriptor must be
		/// read before any record.
		/// </summary>
		public GifDecoder (byte[] data)
		{
			frames = new List<Gif.FrameDescriptor> ();
			
			if (data [0] != 71 || data [1] != 73 || data [2] != 70)
			{
				throw new NotSupportedException ("invalid gif format");
			}
			
			isGif89a = (data [4] == 57);
			MemoryStream stream = new MemoryStream (data);
			BinaryReader reader = new global::App.IO.ByteReader (stream);
			stream.Position = 6;
			ReadScreenDescriptor (reader);
			extensions = new List<Gif.GifExtension> ();
			ReadRecords (reader);
		}

		/// <summary>
		/// Output holds four bytes per pixel in red, green, blue, alpha order, with alpha always
		/// 255. A 2 by 3 frame gives 6 pixels and 24 bytes, with pixel 4 at offsets 16 to 19.
		/// </summary>
		public byte[] GetFramePixels (int index)
		{
			Gif.FrameDescriptor frame = frames [index];
			int pixelCount = frame.Width * frame.Height;
			int byteCount = pixelCount * 4;
			byte[] pixels = new byte[byteCount];
			Palette.ColorTable colorTable = frame.LocalColorTable;
			
			if (colorTable == null)
			{
				colorTable = globalColorTable;
			}
			
			for (int i = 0; i < pixelCount; ++i)
			{
				Palette.PaletteColor color = colorTable.Colors [frame.Pixels [i]];
				int offset = i * 4;
				pixels [offset] = color.Red;
				pixels [offset + 1] = color.Green;
				pixels [offset + 2] = color.Blue;
				pixels [offset + 3] = 255;
			}
			
			return pixels;
		}

		/// <summary>
		/// Values are read little-endian. In the packed byte, bit 7 says a global table follows and
		/// bit 3 marks it as sorted. The low three bits n give 2^(n+1) entries of three bytes each,
		/// so n = 7 means 256 colors and 768 bytes.
		/// </summary>
		private void ReadScreenDescriptor (BinaryReader reader)
		{
			width = reader.ReadUInt16 ();
			height = reader.ReadUInt16 ();
			byte[] buffer = new byte[3];
			reader.Read (buffer, 0, 3);
			colorResolution = (ushort)(((buffer [0] & 0x70) + 1 >> 4) + 1);
			bool isSorted = !((buffer [0] & 0x8) == 0);
			int tableBits = (buffer [0] & 7) + 1;
			backgroundColorIndex = buffer [1];
			pixelAspectRatio = buffer [2];
			
			if ((buffer [0] & 0x80) != 0)
			{
				globalColorTable = new Palette.ColorTable (1 << tableBits, null);
				globalColorTable.IsSorted = isSorted;
				
				for (int i = 0; i < globalColorTable.Size; ++i)
				{
					reader.Read (buffer, 0, 3);
					globalColorTable.Colors [i] = new Palette.PaletteColor {
						Red = buffer [0],
						Green = buffer [1],
						Blue = buffer [2]};
				}
				
				return;
			}
			
			globalColorTable = null;
		}

		/// <summary>
		/// A minimum code size of 8 gives clear code 256, end code 257, first free code 258, and
		/// 9-bit codes until the ceiling of 512. Every prefix is marked with the unused value 4098.
		/// A zero count in BlockBuffer makes the first read load a sub-block.
		/// </summary>
		private void BeginImage (BinaryReader reader, Gif.FrameDescriptor frame)
		{
			currentFrame = frame;
			int minCodeSize = reader.ReadByte ();
			lzw = new Lzw.LzwState ();
			lzw.BlockBuffer [0] = 0;
			lzw.MinCodeSize = minCodeSize;
			lzw.ClearCode = 1 << minCodeSize;
			lzw.EndOfInfoCode = lzw.ClearCode + 1;
			lzw.NextCode = lzw.EndOfInfoCode + 1;
			lzw.CodeBits = minCodeSize + 1;
			lzw.CodeCeiling = 1 << lzw.CodeBits;
			lzw.PendingLength = 0;
			lzw.PrevCode = 4098;
			lzw.BitsInBuffer = 0;
			lzw.BitBuffer = 0;
			lzw.RemainingPixels = (uint)frame.Width * (uint)frame.Height;
			
			for (var i = 0; i <= 4095; ++i)
			{
				lzw.Prefixes [i] = 4098;
			}
		}

		/// <summary>
		/// Marker bytes that match no case are skipped one at a time. An image with more than 65535
		/// pixels, or an interlaced one, throws NotSupportedException. For an extension, the first
		/// data block is kept with the extension code and each later sub-block with code 0, up to
		/// the empty terminator block.
		/// </summary>
		private void ReadRecords (BinaryReader reader)
		{
			x.Game.Gif.RecordType recordType = x.Game.Gif.RecordType.UNDEFINED_RECORD_TYPE;
			
			do
			{
				recordType = ReadRecordType (reader);
				
				switch (recordType)
				{
					case x.Game.Gif.RecordType.IMAGE_DESC_RECORD_TYPE:
						
						Gif.FrameDescriptor frame = ReadFrameDescriptor (reader);
						BeginImage (reader, frame);
						int pixelCount = frame.Width * frame.Height;
						
						if (pixelCount > 65535)
						{
							throw new NotSupportedException ();
						}
						
						frame.Pixels = new byte[pixelCount];
						
						if (frame.Interlaced)
						{
							throw new NotSupportedException ();
						}
						
						// The whole frame is decoded in one call, since length is its full pixel
						// count.
						DecodeLine (reader, frame.Pixels, 0, pixelCount);
						frames.Add (frame);
						
						return;
					case x.Game.Gif.RecordType.EXTENSION_RECORD_TYPE:
						
						byte[] block;
						int code = ReadExtension (reader, out block);
						
						if (block != null)
						{
							extensions.Add (new Gif.GifExtension {
								Code = code,
								Data = block});
							
							do
							{
								block = ReadDataBlock (reader);
								
								if (block != null)
								{
									extensions.Add (new Gif.GifExtension {
										Code = 0,
										Data = block});
								}
							}
							while (block != null);
						}
						
						break;
					case x.Game.Gif.RecordType.TERMINATE_RECORD_TYPE:
						break;
				}
			}
			while (recordType != x.Game.Gif.RecordType.TERMINATE_RECORD_TYPE);
		}

		private x.Game.Gif.RecordType ReadRecordType (BinaryReader reader)
		{
			int marker = reader.ReadByte ();
			
			switch (marker)
			{
				case 0x2c:
					
					return x.Game.Gif.RecordType.IMAGE_DESC_RECORD_TYPE;
				case 0x21:
					
					return x.Game.Gif.RecordType.EXTENSION_RECORD_TYPE;
				case 0x3b:
					
					return x.Game.Gif.RecordType.TERMINATE_RECORD_TYPE;
				default:
					
					return x.Game.Gif.RecordType.UNDEFINED_RECORD_TYPE;
			}
		}

		/// <summary>
		/// The flags byte uses bit 7 for a local color table, bit 6 for interlacing and the low
		/// three bits for the table size, read as in the screen descriptor.
		/// </summary>
		private Gif.FrameDescriptor ReadFrameDescriptor (BinaryReader reader)
		{
			Gif.FrameDescriptor result = default(Gif.FrameDescriptor);
			result.Left = reader.ReadUInt16 ();
			result.Top = reader.ReadUInt16 ();
			result.Width = reader.ReadUInt16 ();
			result.Height = reader.ReadUInt16 ();
			byte flags = reader.ReadByte ();
			int tableBits = (flags & 7) + 1;
			result.Interlaced = !((flags & 64) == 0);
			
			if ((flags & 128) != 0)
			{
				result.LocalColorTable = new Palette.ColorTable (1 << tableBits, null);
				byte[] buffer = new byte[3];
				
				for (int i = 0; i < result.LocalColorTable.Size; ++i)
				{
					reader.Read (buffer, 0, 3);
					result.LocalColorTable.Colors [i] = new Palette.PaletteColor {
						Red = buffer [0],
						Green = buffer [1],
						Blue = buffer [2]};
				}
			}
			
			return result;
		}

		private int ReadExtension (BinaryReader reader, out byte[] block)
		{
			byte code = reader.ReadByte ();
			block = ReadDataBlock (reader);
			return code;
		}

		/// <summary>
		/// A block is one size byte followed by that many bytes; a size of zero is the block
		/// terminator and yields null.
		/// </summary>
		private byte[] ReadDataBlock (BinaryReader reader)
		{
			byte size = reader.ReadByte ();
			
			if (size > 0)
			{
				byte[] block = new byte[size];
				reader.Read (block, 0, size);
				return block;
			}
			
			return null;
		}

		/// <summary>
		/// A length of 0 means one row of the frame's width. The remaining count is unsigned, so
		/// asking for more than remains wraps it: 10 left and 12 asked gives 4294967294, which
		/// exceeds the limit and throws. Once no pixels remain, the remaining sub-blocks are
		/// skipped up to the terminator, leaving the stream at the next record.
		/// </summary>
		private void DecodeLine (BinaryReader reader, byte[] output, int offset, int length)
		{
			byte[] block = null;
			
			if (length == 0)
			{
				length = currentFrame.Width;
			}
			
			uint remaining = lzw.RemainingPixels - (uint)length;
			lzw.RemainingPixels = remaining;
			
			if (remaining > 4294901760u)
			{
				throw new Exception ();
			}
			
			Decompress (reader, output, offset, length);
			
			if (lzw.RemainingPixels != 0)
			{
				return;
			}
			
			do
			{
				ReadCodeBlock (reader, out block);
			}
			while (block != null);
		}

		/// <summary>
		/// The sub-block goes into BlockBuffer with its size at index 0. The terminator clears that
		/// count and sets the remaining pixels to 0, which ends the skip loop.
		/// </summary>
		private void ReadCodeBlock (BinaryReader reader, out byte[] block)
		{
			byte size = reader.ReadByte ();
			
			if (size > 0)
			{
				block = lzw.BlockBuffer;
				block [0] = size;
				reader.Read (block, 1, size);
				return;
			}
			
			block = null;
			lzw.BlockBuffer [0] = 0;
			lzw.RemainingPixels = 0;
		}

		/// <summary>
		/// Decoded strings are built backwards on a stack and popped into output, so a string cut
		/// off at length stays pending for the next call. Codes below the clear code are literal
		/// pixels. A clear code resets the table and the code width, and an end code before length
		/// pixels are written throws. ReadCode has already advanced NextCode for the code just
		/// read, so NextCode - 2 is the table slot this code completes.
		/// </summary>
		private void Decompress (BinaryReader reader, byte[] output, int offset, int length)
		{
			int written = 0;
			int stackLength = lzw.PendingLength;
			int endCode = lzw.EndOfInfoCode;
			int clearCode = lzw.ClearCode;
			byte[] stack = lzw.DecodeStack;
			uint[] prefixes = lzw.Prefixes;
			byte[] suffixes = lzw.Suffixes;
			int prevCode = lzw.PrevCode;
			
			if (stackLength > 4095)
			{
				throw new Exception ();
			}
			
			while (stackLength != 0 && written < length)
			{
				output [offset + written] = stack [stackLength = stackLength - 1];
				++written;
			}
			
			while (written < length)
			{
				int code;
				ReadCode (reader, out code);
				
				if (code == endCode)
				{
					throw new Exception ();
				}
				
				if (code == clearCode)
				{
					for (int l = 0; l <= 4095; ++l)
					{
						prefixes [l] = 4098;
					}
					
					lzw.NextCode = lzw.EndOfInfoCode + 1;
					lzw.CodeBits = lzw.MinCodeSize + 1;
					lzw.CodeCeiling = 1 << lzw.CodeBits;
					prevCode = (lzw.PrevCode = 4098);
				}
				else
				{
					if (code < clearCode)
					{
						output [offset + written] = (byte)code;
						++written;
					}
					else
					{
						int current;
						
						// An unused prefix means the code names the slot being defined right now.
						// When the code is exactly that slot, its last character is the first
						// character of the previous code's string; it is pushed first and also
						// stored as the slot's suffix.
						if (prefixes [code] == 4098)
						{
							current = prevCode;
							
							if (code == lzw.NextCode - 2)
							{
								suffixes [lzw.NextCode - 2] = (stack [stackLength++] = (byte)GetPrefixChar (prefixes, prevCode, clearCode));
							}
							else
							{
								suffixes [lzw.NextCode - 2] = (stack [stackLength++] = (byte)GetPrefixChar (prefixes, code, clearCode));
							}
						}
						else
						{
							current = code;
						}
						
						// Follows prefixes down to a literal, pushing each suffix; a chain that
						// reaches the stack limit or a code above 4095 throws.
						while (stackLength < 4095 && current > clearCode && current <= 4095)
						{
							stack [stackLength++] = suffixes [current];
							current = (int)prefixes [current];
						}
						
						if (stackLength >= 4095 || current > 4095)
						{
							throw new Exception ();
						}
						
						stack [stackLength++] = (byte)current;
						
						while (stackLength != 0 && written < length)
						{
							output [offset + written] = stack [stackLength = stackLength - 1];
							++written;
						}
					}
					
					// If the slot's prefix is still unused, it gets the previous code as prefix
					// and the first character of the current string as suffix. The first code
					// after a clear defines nothing.
					if (prevCode != 4098 && prefixes [lzw.NextCode - 2] == 4098)
					{
						prefixes [lzw.NextCode - 2] = (uint)prevCode;
						
						if (code == lzw.NextCode - 2)
						{
							suffixes [lzw.NextCode - 2] = (byte)GetPrefixChar (prefixes, prevCode, clearCode);
						}
						else
						{
							suffixes [lzw.NextCode - 2] = (byte)GetPrefixChar (prefixes, code, clearCode);
						}
					}
					
					prevCode = code;
				}
			}
			
			lzw.PrevCode = prevCode;
			lzw.PendingLength = stackLength;
		}

		/// <summary>
		/// Follows the prefix chain to the literal that starts a code's string. The step cap stops
		/// after 4096 links, and a code above 4095 yields the unused value 4098.
		/// </summary>
		private int GetPrefixChar (uint[] prefixes, int code, int clearCode)
		{
			int steps = 0;
			
			while (code > clearCode)
			{
				if (steps++ > 4095)
				{
					break;
				}
				
				if (code > 4095)
				{
					return 4098;
				}
				
				code = (int)prefixes [code];
			}
			
			return code;
		}

		/// <summary>
		/// Bits are filled least-significant first, and each code is taken from the low end. With
		/// 9-bit codes and 3 bits buffered, one byte raises the buffer to 11 bits; the low 9 form
		/// the code and 2 remain. With minimum size 8, the read that takes NextCode to 513 doubles
		/// the ceiling to 1024 and widens codes to 10 bits. Width stops at 12 and NextCode at 4097.
		/// </summary>
		private void ReadCode (BinaryReader reader, out int code)
		{
			while (lzw.BitsInBuffer < lzw.CodeBits)
			{
				byte next;
				ReadNextByte (reader, lzw.BlockBuffer, out next);
				lzw.BitBuffer |= (uint)next << lzw.BitsInBuffer;
				lzw.BitsInBuffer += 8;
			}
			
			code = ((int)lzw.BitBuffer & codeMasks [lzw.CodeBits]);
			lzw.BitBuffer >>= lzw.CodeBits;
			lzw.BitsInBuffer -= lzw.CodeBits;
			
			if (lzw.NextCode >= 4097)
			{
				return;
			}
			
			if (++lzw.NextCode <= lzw.CodeCeiling || lzw.CodeBits >= 12)
			{
				return;
			}
			
			lzw.CodeCeiling <<= 1;
			++lzw.CodeBits;
		}

		/// <summary>
		/// BlockBuffer index 0 counts the bytes left in the current sub-block, and index 1 holds
		/// the position of the next byte. An empty count loads a new sub-block, returns its first
		/// byte and sets the position to 2. A zero-size sub-block here throws, since the code is
		/// incomplete.
		/// </summary>
		private void ReadNextByte (BinaryReader reader, byte[] block, out byte value)
		{
			if (block [0] == 0)
			{
				reader.Read (block, 0, 1);
				
				if (block [0] == 0)
				{
					throw new Exception ();
				}
				
				reader.Read (block, 1, block [0]);
				value = block [1];
				block [1] = 2;
				block [0] = (byte)(block [0] - 1);
			}
			else
			{
				value = block [block [1]++];
				block [0] = (byte)(block [0] - 1);
			}
		}

		/// <summary>
		/// Entry n keeps the low n bits, for code widths 0 to 12.
		/// </summary>
		private static readonly ushort[] codeMasks = new ushort[] {
			0,
			1,
			3,
			7,
			15,
			31,
			63,
			127,
			255,
			511,
			1023,
			2047,
			4095
		};

		private const int ExtensionIntroducer = 33;

		private const int ImageSeparator = 44;

		private const int Trailer = 59;

		private const int BlockTerminator = 0;

		private ushort width;

		private ushort height;

		private ushort colorResolution;

		private ushort backgroundColorIndex;

		private byte pixelAspectRatio;

		/// <summary>
		/// Null when the screen descriptor's global table flag is clear.
		/// </summary>
		private Palette.ColorTable globalColorTable;

		private bool isGif89a;

		private List<Gif.GifExtension> extensions;

		private List<Gif.FrameDescriptor> frames;

		/// <summary>
		/// Kept so that DecodeLine can take a row width from it.
		/// </summary>
		private Gif.FrameDescriptor currentFrame;

		/// <summary>
		/// Replaced by BeginImage for each image.
		/// </summary>
		private Lzw.LzwState lzw;
	}
}
