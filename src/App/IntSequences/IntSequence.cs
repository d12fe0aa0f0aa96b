/*
 * Carries a version number and an ordered list of ints in a protobuf-style encoding. Field 1 holds
 * the version as a varint. Field 2 repeats once per value, each with its own tag, rather than as
 * one packed block. The setters and list mutators zero cachedSize so that CalculateSize recounts
 * on demand. Deserialize adds decoded values after any values already in the list.
 */
namespace App.IntSequences
{
    using App.Protocol;
    using Encoding;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    public class IntSequence : MessageBase
    {
        /// <summary>
        /// Encoded byte length, where 0 means stale. A real size is never 0, because the version
        /// tag and value are always counted.
        /// </summary>
        private int cachedSize;
        private int version;
        private List<int> values;

        public int GetVersion()
        {
            return this.version;
        }

        public void SetVersion(int value)
        {
            this.version = value;
            this.cachedSize = 0;
        }

        public List<int> GetValues()
        {
            // Returns a new list, so changes made to the result do not reach this message or its
            // cache.
            return this.values.ToList<int>();
        }

        public void SetValues(List<int> value)
        {
            // Keeps the caller's list reference itself as the backing store.
            this.values = value;
            this.cachedSize = 0;
        }

        public int GetValueCount()
        {
            return this.values.Count;
        }

        public int GetValue(int index)
        {
            return this.values[index];
        }

        public void ReplaceValue(int index, int value)
        {
            this.values[index] = value;
            this.cachedSize = 0;
        }

        public void RemoveValueAt(int index)
        {
            this.values.RemoveAt(index);
            this.cachedSize = 0;
        }

        public void AddValue(int value)
        {
            this.values.Add(value);
            this.cachedSize = 0;
        }

        public IntSequence()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.values = new List<int>();
        }

        public IntSequence(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            // The list must exist before decoding, because each field-2 entry is added to it.
            this.values = new List<int>();
            this.Deserialize(data);
        }

        public int CalculateSize()
        {
            if (this.cachedSize == 0)
            {
                this.cachedSize += WireFormat.ComputeVarint32Size(8);
                this.cachedSize += WireFormat.ComputeVarint32Size(this.GetVersion());
                foreach (int num in this.values)
                {
                    // Every value gets its own one-byte tag 0x10 (field 2, varint). The values 1,
                    // 2 and 3 therefore add 3 × (1 + 1) = 6 bytes on top of the version.
                    this.cachedSize += WireFormat.ComputeVarint32Size(0x10);
                    this.cachedSize += WireFormat.ComputeVarint32Size(num);
                }
            }
            return this.cachedSize;
        }

        public byte[] Serialize()
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output);
            this.Serialize(writer);
            return output.ToArray();
        }

        public void Serialize(BinaryWriter writer)
        {
            WireFormat.WriteVarint32(writer, 8);
            WireFormat.WriteVarint32(writer, this.GetVersion());
            foreach (int num in this.values)
            {
                WireFormat.WriteVarint32(writer, 0x10);
                // Values are written in list order, and Deserialize rebuilds them in the same
                // order.
                WireFormat.WriteVarint32(writer, num);
            }
        }

        public void Deserialize(byte[] data)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            this.Deserialize(reader, data.Length);
        }

        public void Deserialize(BinaryReader reader, int remaining)
        {
            int tag;
            int num2;
            while (remaining > 0)
            {
                // Each read reports how many bytes it consumed, so subtracting that count keeps
                // remaining aligned with the stream.
                remaining -= WireFormat.ReadVarint32(reader, out tag);
                switch ((tag >> 3))
                {
                    case 1:
                        // A repeated version field overwrites the earlier value.
                        remaining -= WireFormat.ReadVarint32(reader, out this.version);
                        break;

                    case 2:
                        remaining -= WireFormat.ReadVarint32(reader, out num2);
                        // Decoded values are added after the existing entries, so decoding into a
                        // non-empty list keeps the old values in front.
                        this.values.Add(num2);
                        break;
                }
            }
        }
    }
}
