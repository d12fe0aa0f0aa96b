/*
 * Stores a width and a height and converts them to and from protobuf-style varint bytes as fields
 * 1 and 2. Setting either value clears cachedSize, so CalculateSize recomputes on its next call.
 * Serialize writes both fields every time, in the order CalculateSize counts them. Deserialize
 * loops over tag/value pairs until the given byte count is consumed and assigns the fields
 * directly. No range is enforced, so negative sizes pass through unchanged.
 */
namespace Messages.Dimensions
{
    using System.IO;

    public class DimensionsMessage : MessageBase
    {
        /// <summary>
        /// A value of 0 marks the cached length as not computed.
        /// </summary>
        private int cachedSize;
        private int width;
        private int height;

        public int GetWidth()
        {
            return this.width;
        }

        public void SetWidth(int value)
        {
            this.width = value;
            this.cachedSize = 0;
        }

        public int GetHeight()
        {
            return this.height;
        }

        public void SetHeight(int value)
        {
            this.height = value;
            this.cachedSize = 0;
        }

        public DimensionsMessage()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public DimensionsMessage(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.Deserialize(data);
        }

        public int CalculateSize()
        {
            // The cache is reused only while no setter has run since the last count.
            if (0 != this.cachedSize)
            {
                return this.cachedSize;
            }
            // 8 is the tag for field 1 as a varint (1 << 3), and 16 is the tag for field 2.
            this.cachedSize = this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(8);
            this.cachedSize = this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(this.GetWidth());
            this.cachedSize = this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(16);
            this.cachedSize = this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(this.GetHeight());
            return this.cachedSize;
        }

        public byte[] Serialize()
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            this.Serialize(writer);
            return stream.ToArray();
        }

        public void Serialize(System.IO.BinaryWriter writer)
        {
            // The field order and tags here must match CalculateSize so the two stay consistent.
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, this.GetWidth());
            Encoding.WireFormat.WriteVarint32(writer, 16);
            Encoding.WireFormat.WriteVarint32(writer, this.GetHeight());
        }

        public void Deserialize(byte[] data)
        {
            var reader = new BinaryReader(new MemoryStream(data));
            this.Deserialize(reader, data.Length);
        }

        public void Deserialize(System.IO.BinaryReader reader, int length)
        {
            // The loop stops once the remaining length, reduced by every byte count reported by
            // the reads, drops to 0 or below.
            while (length > 0)
            {
                int tag;
                var read = Encoding.WireFormat.ReadVarint32(reader, out tag);
                length -= read;
                // Shifting right by 3 removes the wire type. For example, tag 8 becomes field 1.
                byte field = (byte)(tag >> 3);
                switch (field)
                {
                case 1:
                    read = Encoding.WireFormat.ReadVarint32(reader, out this.width);
                    length -= read;
                    break;
                case 2:
                    read = Encoding.WireFormat.ReadVarint32(reader, out this.height);
                    length -= read;
                    break;
                }
            }
        }
    }
}
