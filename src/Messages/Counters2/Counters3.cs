/*
 * Encodes a total and a repeated list of integers as fields 1 and 2 in tag/value varint form, and
 * decodes them back. Setters and list mutators zero cachedSize so ComputeSize recalculates, and
 * WriteTo walks the same fields in the same order. MergeFrom reads tags until its byte budget is
 * spent, overwriting total and appending to values. It passes any other field number to SkipField,
 * so that field's payload is consumed and counted.
 */
using System.Collections.Generic;
using System.Linq;
namespace Messages.Counters2
{
    public class Counters3 : MessageBase
    {
        private int cachedSize;
        private int total;
        /// <summary>
        /// Repeated field 2; each value is written with its own tag 16 (field 2, wire type 0).
        /// </summary>
        private List<int> values;
        public int GetTotal()
        {
            return total;
        }
        public void SetTotal(int value)
        {
            total = value;
            cachedSize = 0;
        }
        /// <summary>
        /// Returns a ToList copy, so edits to the result don't reach this message or reset
        /// cachedSize.
        /// </summary>
        public List<int> GetValues()
        {
            return values.ToList();
        }
        /// <summary>
        /// Stores the caller's list itself, so both references see the same values.
        /// </summary>
        public void SetValues(List<int> value)
        {
            values = value;
            cachedSize = 0;
        }
        public int ValueCount()
        {
            return values.Count;
        }
        public int GetValue(int index)
        {
            return values[index];
        }
        public void SetValue(int index, int value)
        {
            values[index] = value;
            cachedSize = 0;
        }
        public void RemoveValueAt(int index)
        {
            values.RemoveAt(index);
            cachedSize = 0;
        }
        public void AddValue(int value)
        {
            values.Add(value);
            cachedSize = 0;
        }
        public Counters3()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            values = new List<int>();
        }
        public Counters3(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            values = new List<int>();
            MergeFrom(data);
        }
        /// <summary>
        /// Total is always counted; with total 0 and an empty list the result is 2 bytes, one for
        /// tag 8 and one for the zero value.
        /// </summary>
        public int ComputeSize()
        {
            if (cachedSize == 0)
            {
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetTotal());
                foreach (int counter in values)
                {
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(counter);
                }
            }

            return cachedSize;
        }
        public byte[] ToByteArray()
        {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
            WriteTo(writer);
            return stream.ToArray();
        }
        public void WriteTo(System.IO.BinaryWriter writer)
        {
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, GetTotal());
            foreach (int counter in values)
            {
                Encoding.WireFormat.WriteVarint32(writer, 16);
                Encoding.WireFormat.WriteVarint32(writer, counter);
            }
        }
        public void MergeFrom(byte[] data)
        {
            System.IO.BinaryReader readBuffer = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            MergeFrom(readBuffer, data.Length);
        }
        /// <summary>
        /// remaining is the byte span of this message, and each read subtracts the bytes it
        /// consumed.
        /// </summary>
        public void MergeFrom(System.IO.BinaryReader reader, int remaining)
        {
            cachedSize = 0;
            while (remaining > 0)
            {
                int tag;
                remaining -= Encoding.WireFormat.ReadVarint32(reader, out tag);
                byte field = (byte)(tag >> 3);
                switch (field)
                {
                    case 1:
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out total);
                        break;
                    case 2:
                        int counter;
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out counter);
                        values.Add(counter);
                        break;
                    // Unknown fields are skipped by their wire type (tag & 7), so the next read
                    // lands on the following tag.
                    default:
                        remaining -= SkipField(reader, tag & 7);
                        break;
                }
            }
        }
        /// <summary>
        /// Consumes one field payload of the given wire type and returns its byte count. Type 0 is
        /// a varint read until a byte lacks the 0x80 continuation bit (0xAC 0x02 returns 2). Type 1
        /// is 8 fixed bytes, type 2 is a varint length plus that many bytes (length 5 with a
        /// one-byte prefix returns 6), and type 5 is 4 fixed bytes. Any other type reads nothing
        /// and returns 0.
        /// </summary>
        private static int SkipField(System.IO.BinaryReader reader, int wireType)
        {
            switch (wireType)
            {
                case 0:
                    // Starts at 1 because the loop condition reads the first byte before counting
                    // any further ones.
                    int read = 1;
                    while ((reader.ReadByte() & 0x80) != 0)
                    {
                        read++;
                    }
                    return read;
                case 1:
                    reader.ReadBytes(8);
                    return 8;
                case 2:
                    int length;
                    int lengthSize = Encoding.WireFormat.ReadVarint32(reader, out length);
                    reader.ReadBytes(length);
                    return lengthSize + length;
                case 5:
                    reader.ReadBytes(4);
                    return 4;
                default:
                    return 0;
            }
        }
    }
}
