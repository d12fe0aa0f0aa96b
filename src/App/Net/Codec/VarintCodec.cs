/*
 * Encodes and decodes the varint, bool and length-prefixed byte and string primitives that the
 * message classes are built from. Integers are written seven bits per byte, lowest group first,
 * and every byte but the last has its high bit set. Strings are UTF-8 bytes behind a varint
 * length. The Read methods return the number of bytes the value occupies, so callers can subtract
 * it from a remaining length. The Size methods give the byte count the matching Write method would
 * produce, without writing anything.
 */
using System.IO;
using System.Text;

namespace App.Net.Codec
{
    public class VarintCodec
    {
        public void NoOp(byte[] data)
        {
        }
        
        /// <summary>
        /// Adds each byte's low seven bits at shifts 0, 7, 14 and so on, and stops at the first
        /// byte whose bit 7 is clear. For example, bytes 0xAC 0x02: 0xAC gives 44 and continues,
        /// then 0x02 adds 2 &lt;&lt; 7 = 256, so value is 300 and 2 is returned.
        /// </summary>
        public static int ReadVarint64(BinaryReader reader, out ulong value)
        {
            bool flag = false;
            int count = 0;
            value = 0uL;
            int shift = 0;
            while (!flag)
            {
                byte b = reader.ReadByte();
                count++;
                flag = ((b & 128) == 0);
                value |= (ulong)((b & 127L) << 7 * shift++);
            }
            return count;
        }
        
        /// <summary>
        /// Reads the full 64-bit varint and keeps its low 32 bits. This turns the ten-byte form
        /// that WriteVarint32 gives a negative int back into the same int, for example -1.
        /// </summary>
        public static int ReadVarint32(BinaryReader reader, out int value)
        {
            ulong valueToConvert;
            int result = VarintCodec.ReadVarint64(reader, out valueToConvert);
            value = (int)valueToConvert;
            return result;
        }
        
        public static int ReadVarintUInt32(BinaryReader reader, out uint value)
        {
            bool flag = false;
            int count = 0;
            value = 0u;
            int shift = 0;
            while (!flag)
            {
                byte b = reader.ReadByte();
                count++;
                flag = ((b & 128) == 0);
                value |= (uint)(((byte)(b & 127)) << 7 * shift++);
            }
            return count;
        }
        
        /// <summary>
        /// Any non-zero byte reads as true, and exactly one byte is consumed.
        /// </summary>
        public static int ReadBool(BinaryReader reader, out bool value)
        {
            byte b = reader.ReadByte();
            value = (b != 0);
            return 1;
        }
        
        /// <summary>
        /// Emits the low seven bits, shifts, and sets the continuation bit only while bits remain.
        /// The do-while still writes one byte for 0. For example, 300 gives 44 | 128 = 0xAC, then 2
        /// = 0x02.
        /// </summary>
        public static void WriteVarint64(BinaryWriter writer, ulong value)
        {
            bool flag = false;
            do
            {
                byte b = (byte)(value & 127uL);
                value >>= 7;
                flag = (value == 0uL);
                if (!flag)
                {
                    b |= 128;
                }
                writer.Write(b);
            }
            while (!flag);
        }
        
        /// <summary>
        /// Sign-extends to 64 bits first, so any negative int takes ten bytes; for example, -1
        /// becomes 0xFFFFFFFFFFFFFFFF.
        /// </summary>
        public static void WriteVarint32(BinaryWriter writer, int value)
        {
            VarintCodec.WriteVarint64(writer, (ulong)((long)value));
        }
        
        /// <summary>
        /// There is no sign extension here, so values up to uint.MaxValue take at most five bytes.
        /// </summary>
        public static void WriteVarintUInt32(BinaryWriter writer, uint value)
        {
            bool flag = false;
            do
            {
                byte b = (byte)(value & 127u);
                value >>= 7;
                flag = (value == 0u);
                if (!flag)
                {
                    b |= 128;
                }
                writer.Write(b);
            }
            while (!flag);
        }
        
        public static void WriteBool(BinaryWriter writer, bool value)
        {
            writer.Write((byte)((!value) ? 0 : 1));
        }
        
        public static int VarintSize32(int value)
        {
            return VarintCodec.VarintSize64((ulong)((long)value));
        }
        
        /// <summary>
        /// Runs the same loop as WriteVarint64 but only counts the bytes. Values 0 to 127 give 1,
        /// 128 gives 2, and a sign-extended negative int gives 10.
        /// </summary>
        public static int VarintSize64(ulong value)
        {
            int num = 0;
            bool flag = false;
            do
            {
                byte b = (byte)(value & 127uL);
                value >>= 7;
                flag = (value == 0uL);
                if (!flag)
                {
                    b |= 128;
                }
                num++;
            }
            while (!flag);
            return num;
        }
        
        public static int BoolSize(bool value)
        {
            return 1;
        }
        
        /// <summary>
        /// Gives the size of WriteString's output: the UTF-8 byte count plus the varint of that
        /// count. For example, "héllo" is 6 bytes, so the result is 7.
        /// </summary>
        public static int StringSize(string value)
        {
            int byteCount = System.Text.Encoding.UTF8.GetByteCount(value);
            return VarintCodec.VarintSize32(byteCount) + byteCount;
        }
        
        public static int BytesSize(byte[] value)
        {
            return VarintCodec.VarintSize32(value.Length) + value.Length;
        }
        
        public static void WriteString(BinaryWriter writer, string value)
        {
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(value);
            VarintCodec.WriteBytes(writer, bytes);
        }
        
        public static void WriteBytes(BinaryWriter writer, byte[] value)
        {
            VarintCodec.WriteVarint32(writer, value.Length);
            writer.Write(value);
        }
        
        /// <summary>
        /// Checks the length prefix before allocating. A negative prefix throws, and so does a
        /// prefix longer than the bytes left on a seekable stream. Returns the prefix bytes plus
        /// the payload length.
        /// </summary>
        public static int ReadBytes(BinaryReader reader, out byte[] value)
        {
            int num;
            int num2 = VarintCodec.ReadVarint32(reader, out num);
            if (num < 0)
            {
                throw new InvalidDataException("Negative length prefix.");
            }
            Stream baseStream = reader.BaseStream;
            if (baseStream.CanSeek && num > baseStream.Length - baseStream.Position)
            {
                throw new EndOfStreamException();
            }
            value = new byte[num];
            reader.Read(value, 0, num);
            return num2 + num;
        }
        
        public static int ReadString(BinaryReader reader, out string value)
        {
            byte[] array;
            int result = VarintCodec.ReadBytes(reader, out array);
            value = System.Text.Encoding.UTF8.GetString(array);
            return result;
        }
    }
}
