/*
 * Encodes a version number followed by a list of integers. Each integer is written as its own
 * tag-16 and varint pair rather than as one packed block. Mutators clear cachedSize so
 * GetSerializedSize recounts lazily. MergeFrom overwrites the version and appends each field-2
 * value it reads, so repeated merges accumulate values.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace App.Messages.IntLists
{
    public class IntList : App.Protocol.MessageBase
    {
        private int cachedSize;
        private int version;
        /// <summary>
        /// Kept in insertion order. WriteTo emits values in this order and MergeFrom appends them
        /// in stream order, so a round trip preserves both order and duplicates.
        /// </summary>
        private List<int> values;

        public int GetVersion()
        {
            return version;
        }

        public void SetVersion(int value)
        {
            version = value;
            cachedSize = 0;
        }

        public List<int> GetValues()
        {
            // Returns a new list, so changes to it do not reach this message.
            return values.ToList();
        }

        public void SetValues(List<int> value)
        {
            // Stores the caller's list itself, so both share it. It must not be null, because the
            // count, index and encoding members dereference it.
            values = value;
            cachedSize = 0;
        }

        public int GetValueCount()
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

        public void RemoveValue(int index)
        {
            values.RemoveAt(index);
            cachedSize = 0;
        }

        public void AddValue(int value)
        {
            values.Add(value);
            cachedSize = 0;
        }

        public IntList()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            values = new List<int>();
        }

        public IntList(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            values = new List<int>();
            MergeFrom(data);
        }

        public int GetSerializedSize()
        {
            if (cachedSize == 0)
            {
                // The version is counted even when it is 0, matching WriteTo, which always writes
                // it.
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetVersion());
                foreach (int value in values)
                {
                    // Each value costs a one-byte tag 16 (field 2, wire type 0) plus its varint.
                    // Values 1 and 300 give 1 + 1 + 1 + 2 = 5 bytes on top of the version pair.
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(value);
                }
            }
            return cachedSize;
        }

        public byte[] ToByteArray()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            WriteTo(writer);
            return stream.ToArray();
        }

        public void WriteTo(BinaryWriter writer)
        {
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, GetVersion());
            foreach (int value in values)
            {
                Encoding.WireFormat.WriteVarint32(writer, 16);
                Encoding.WireFormat.WriteVarint32(writer, value);
            }
        }

        public void MergeFrom(byte[] data)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            MergeFrom(reader, data.Length);
        }

        public void MergeFrom(BinaryReader reader, int length)
        {
            while (length > 0)
            {
                int tag;
                length -= Encoding.WireFormat.ReadVarint32(reader, out tag);
                byte field = (byte)(tag >> 3);
                switch (field)
                {
                    case 1:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out version);
                        break;
                    case 2:
                        int value;
                        // ReadVarint32 reports the bytes it consumed, and subtracting them keeps
                        // length in step with the reader.
                        length -= Encoding.WireFormat.ReadVarint32(reader, out value);
                        values.Add(value);
                        break;
                }
            }
        }
    }
}
