/*
 * Encodes a start and an end value as two varint fields of a protobuf-style message, and decodes
 * them back. The setters zero cachedSize so that CalculateSize recounts lazily. Serialize writes
 * start and then end, in the same order that CalculateSize counts them, and both are written even
 * when zero.
 */
namespace App.Intervals
{
    using App.Protocol;
    using Encoding;
    using System.IO;

    public class Interval : MessageBase
    {
        /// <summary>
        /// Encoded byte length, where 0 means not computed. A computed size is at least four bytes,
        /// so 0 works as the marker.
        /// </summary>
        private int cachedSize;
        private int start;
        private int end;

        public int GetStart()
        {
            return this.start;
        }

        public void SetStart(int value)
        {
            this.start = value;
            this.cachedSize = 0;
        }

        public int GetEnd()
        {
            return this.end;
        }

        public void SetEnd(int value)
        {
            this.end = value;
            this.cachedSize = 0;
        }

        public Interval()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public Interval(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.Deserialize(data);
        }

        public int CalculateSize()
        {
            if (this.cachedSize == 0)
            {
                // Tag 8 is field 1 and tag 0x10 is field 2, both varints. Start 0 and end 1 encode
                // as 08 00 10 01, for a total of 4 bytes.
                this.cachedSize += WireFormat.ComputeVarint32Size(8);
                this.cachedSize += WireFormat.ComputeVarint32Size(this.GetStart());
                this.cachedSize += WireFormat.ComputeVarint32Size(0x10);
                this.cachedSize += WireFormat.ComputeVarint32Size(this.GetEnd());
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
            WireFormat.WriteVarint32(writer, this.GetStart());
            WireFormat.WriteVarint32(writer, 0x10);
            WireFormat.WriteVarint32(writer, this.GetEnd());
        }

        public void Deserialize(byte[] data)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            this.Deserialize(reader, data.Length);
        }

        public void Deserialize(BinaryReader reader, int remaining)
        {
            int tag;
            while (remaining > 0)
            {
                // remaining is reduced by each reported byte count, and the loop ends once the
                // budget reaches zero or below.
                remaining -= WireFormat.ReadVarint32(reader, out tag);
                // The field number from tag >> 3 selects start (1) or end (2). A repeated field
                // keeps its last value.
                switch ((tag >> 3))
                {
                    case 1:
                        remaining -= WireFormat.ReadVarint32(reader, out this.start);
                        break;

                    case 2:
                        remaining -= WireFormat.ReadVarint32(reader, out this.end);
                        break;
                }
            }
        }
    }
}
