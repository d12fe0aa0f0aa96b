/*
 * Holds a minimum and a maximum integer and converts them to and from protobuf-style varint bytes
 * as fields 1 and 2. The setters zero cachedSize so that CalculateSize recounts. Serialize always
 * writes both fields, even when they are zero, in the same order CalculateSize counts them.
 * Deserialize consumes tag/value pairs until the supplied length runs out. Nothing here checks
 * that minimum is at most maximum.
 */
namespace Messages.Bounds
{
    using System.IO;

    public class BoundsMessage : MessageBase
    {
        /// <summary>
        /// Memoized encoded length. A value of 0 means it must be recomputed.
        /// </summary>
        private int cachedSize;
        private int minimum;
        private int maximum;

        public int GetMinimum()
        {
            return this.minimum;
        }

        public void SetMinimum(int value)
        {
            this.minimum = value;
            this.cachedSize = 0;
        }

        public int GetMaximum()
        {
            return this.maximum;
        }

        public void SetMaximum(int value)
        {
            this.maximum = value;
            this.cachedSize = 0;
        }

        public BoundsMessage()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public BoundsMessage(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.Deserialize(data);
        }

        public int CalculateSize()
        {
            // A non-zero value is returned as is until a setter clears it.
            if (0 != this.cachedSize)
            {
                return this.cachedSize;
            }
            // Tag 8 is field 1 with wire type 0 (1 << 3 | 0), and tag 16 is field 2 with the same
            // wire type.
            this.cachedSize = this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(8);
            this.cachedSize = this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(this.GetMinimum());
            this.cachedSize = this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(16);
            this.cachedSize = this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(this.GetMaximum());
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
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, this.GetMinimum());
            Encoding.WireFormat.WriteVarint32(writer, 16);
            Encoding.WireFormat.WriteVarint32(writer, this.GetMaximum());
        }

        public void Deserialize(byte[] data)
        {
            var reader = new BinaryReader(new MemoryStream(data));
            // The whole array length is the read limit, so the array is read as exactly one
            // message.
            this.Deserialize(reader, data.Length);
        }

        public void Deserialize(System.IO.BinaryReader reader, int length)
        {
            // length counts down the bytes left, using the byte counts each ReadVarint32 call
            // returns.
            while (length > 0)
            {
                int tag;
                var read = Encoding.WireFormat.ReadVarint32(reader, out tag);
                length -= read;
                // The low three bits of the tag are the wire type, so shifting them off leaves the
                // field number. For example, 16 >> 3 is 2.
                byte field = (byte)(tag >> 3);
                switch (field)
                {
                case 1:
                    read = Encoding.WireFormat.ReadVarint32(reader, out this.minimum);
                    length -= read;
                    break;
                case 2:
                    read = Encoding.WireFormat.ReadVarint32(reader, out this.maximum);
                    length -= read;
                    break;
                }
            }
        }
    }
}
