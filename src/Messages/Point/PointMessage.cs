/*
 * Holds an x and a y integer and converts them to and from protobuf-style varint bytes as fields 1
 * and 2. Setting either coordinate zeroes cachedSize so CalculateSize recomputes. Serialize always
 * writes both fields, even when they are zero, in the same order CalculateSize counts them.
 * Deserialize reads tag/value pairs until the supplied byte count is consumed and assigns x and y
 * directly.
 */
namespace Messages.Point
{
    using System.IO;

    public class PointMessage : MessageBase
    {
        /// <summary>
        /// The encoded length from the last count. A value of 0 means it is not computed yet.
        /// </summary>
        private int cachedSize;
        private int x;
        private int y;

        public int GetX()
        {
            return this.x;
        }

        public void SetX(int value)
        {
            this.x = value;
            this.cachedSize = 0;
        }

        public int GetY()
        {
            return this.y;
        }

        public void SetY(int value)
        {
            this.y = value;
            this.cachedSize = 0;
        }

        public PointMessage()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public PointMessage(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.Deserialize(data);
        }

        public int CalculateSize()
        {
            // The cached length is reused while neither setter has run since the last count.
            if (0 != this.cachedSize)
            {
                return this.cachedSize;
            }
            // 8 is the tag for field 1 as a varint (1 << 3), and 16 is the tag for field 2.
            this.cachedSize = this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(8);
            this.cachedSize = this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(this.GetX());
            this.cachedSize = this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(16);
            this.cachedSize = this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(this.GetY());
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
            // Must use the same tags and order as CalculateSize so the sizes agree.
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, this.GetX());
            Encoding.WireFormat.WriteVarint32(writer, 16);
            Encoding.WireFormat.WriteVarint32(writer, this.GetY());
        }

        public void Deserialize(byte[] data)
        {
            var reader = new BinaryReader(new MemoryStream(data));
            this.Deserialize(reader, data.Length);
        }

        public void Deserialize(System.IO.BinaryReader reader, int length)
        {
            // length shrinks by each byte count the reads report, and the loop ends at 0 or below.
            while (length > 0)
            {
                int tag;
                var read = Encoding.WireFormat.ReadVarint32(reader, out tag);
                length -= read;
                // Removing the three wire-type bits leaves the field number. For example, tag 16
                // gives 2, which is y.
                byte field = (byte)(tag >> 3);
                switch (field)
                {
                case 1:
                    read = Encoding.WireFormat.ReadVarint32(reader, out this.x);
                    length -= read;
                    break;
                case 2:
                    read = Encoding.WireFormat.ReadVarint32(reader, out this.y);
                    length -= read;
                    break;
                }
            }
        }
    }
}
