/*
 * Static helpers for a base-128 varint encoding that splits a value into 7-bit groups, lowest
 * first, and sets each byte's high bit when more bytes follow. Readers return the number of bytes
 * they consumed so message classes can count down a known length. Writers send bytes straight to a
 * BinaryWriter, and the Compute methods return the byte count the matching write would produce.
 * Strings and byte arrays carry a varint length prefix before their raw bytes.
 */
namespace Encoding
{
  public class WireFormat
  {
    public void SkipBytes(byte[] value)
    {
    }

    public static int ReadVarint64(System.IO.BinaryReader br, out ulong value)
    {
      bool has_next = false;
      int bytecount = 0;
      value = 0;
      int next_step = 0;
      // The loop stops after the first byte whose high bit is clear, and byte n's low seven bits
      // land 7*n bits up; for example, bytes 0xAC 0x02 give 44 | (2 << 7) = 300.
      while (!has_next)
      {
        byte b = br.ReadByte();
        bytecount++;
        has_next = (b & 0x80) == 0;
        value = value | ((b & (ulong)0x7f) << 7 * next_step);
        next_step += 1;
      }

      return bytecount;
    }

    public static int ReadVarint32(System.IO.BinaryReader br, out int value)
    {
      ulong tmp;
			int bytecount;

			bytecount = ReadVarint64(br, out tmp);
			// The cast keeps the low 32 bits, so the ten-byte form of a negative int written by
			// WriteVarint32 reads back as the same negative value.
			value = (int)tmp;

			return bytecount;
    }

    public static int ReadUVarint32(System.IO.BinaryReader br, out uint value)
    {
      bool has_next = false;
      int bytecount = 0;
      value = 0;
      int next_step = 0;
      while (!has_next)
      {
        byte b = br.ReadByte();
        bytecount++;
        has_next = (b & 0x80) == 0;
        value = value | (((uint)(b & 0x7f)) << 7 * next_step);
        next_step += 1;
      }

      return bytecount;
    }

    public static int ReadBool(System.IO.BinaryReader br, out bool value)
    {
      byte b = br.ReadByte();
      // Any nonzero byte reads as true, and exactly one byte is always consumed.
      value = (b == 0)? false : true;

      return 1;
    }

    public static void WriteVarint64(System.IO.BinaryWriter bw, ulong value)
    {
			bool has_next = false;
			// The do-while always emits at least one byte, so zero is written as a single 0x00.
			do
			{
				byte b = (byte)(value & 0x7f);
				value = value >> 7;
				has_next = (value == 0) ? false : true;
				if (has_next) 
				{
					b = (byte)(b | 0x80);
				}

				bw.Write(b);
			} while (has_next);
		}

		public static void WriteVarint32(System.IO.BinaryWriter bw, int value)
		{
			// A negative int is sign-extended to 64 bits, so it always takes ten bytes.
			WriteVarint64(bw, (ulong)value);
		}

    public static void WriteUVarint32(System.IO.BinaryWriter bw, uint value)
    {
      // With no sign extension, a uint never needs more than five bytes.
      bool has_next = false;
      do
      {
        byte b = (byte)(value & 0x7f);
        value = value >> 7;
        has_next = (value == 0) ? false : true;
        if (has_next)
        {
          b = (byte)(b | 0x80);
        }

        bw.Write(b);
      } while (has_next);
    }

    public static void WriteBool(System.IO.BinaryWriter bw, bool value)
    {
      bw.Write(value ? (byte)1 : (byte)0);
    }

    public static int ComputeVarint32Size(int value)
    {
      // Mirrors WriteVarint32's sign extension, so a negative value counts as ten bytes.
      return ComputeVarint64Size((ulong)value);
    }

    public static int ComputeVarint64Size(ulong value)
    {
      int bytecount = 0;
			bool has_next = false;
			// Runs the same loop as WriteVarint64 but only counts: 300 gives 2 and 0 gives 1.
			do
			{
				byte b = (byte)(value & 0x7f);
				value = value >> 7;
				has_next = (value == 0) ? false : true;
				if (has_next) 
				{
					b = (byte)(b | 0x80);
				}
				bytecount += 1;
			} while (has_next);

			return bytecount;
    }

    public static int ComputeBoolSize(bool value)
    {
      return 1;
    }

    public static int ComputeStringSize(string value)
    {
      int byteCountOriginal = System.Text.Encoding.UTF8.GetByteCount(value);
      // A 200-byte UTF-8 string counts 2 for its length prefix plus 200, giving 202.
      return ComputeVarint32Size(byteCountOriginal) + byteCountOriginal;
    }

    public static int ComputeBytesSize(byte[] value)
    {
      return ComputeVarint32Size(value.Length) + value.Length;
    }

    public static void WriteString(System.IO.BinaryWriter bw, string value)
    {
      byte[] strbuf = System.Text.Encoding.UTF8.GetBytes(value);
      WriteBytes(bw, strbuf);
    }

    public static void WriteBytes(System.IO.BinaryWriter bw, byte[] value)
    {
      WriteVarint32(bw, value.Length);
      bw.Write(value);
    }

		public static int ReadBytes(System.IO.BinaryReader br, out byte[] value)
		{
			int bufLen;
			int byteCount = ReadVarint32(br, out bufLen);
			System.IO.Stream stream = br.BaseStream;
			// Rejects a negative length, and on a seekable stream a length longer than the
			// remaining bytes, before anything is allocated.
			if (bufLen < 0 || (stream.CanSeek && bufLen > stream.Length - stream.Position))
			{
				throw new System.IO.EndOfStreamException();
			}
			value = br.ReadBytes(bufLen);
			// Also covers non-seekable streams, where BinaryReader.ReadBytes returns fewer bytes
			// than requested at end of stream.
			if (value.Length != bufLen)
			{
				throw new System.IO.EndOfStreamException();
			}
			// The returned count covers both the length prefix and the payload.
			byteCount += bufLen;

			return byteCount;
		}

    public static int ReadString(System.IO.BinaryReader br, out string value)
		{
			byte[] binaryValue;
			int byteCount = ReadBytes(br, out binaryValue);
      value = System.Text.Encoding.UTF8.GetString(binaryValue);

      return byteCount;
		}
  }
}
