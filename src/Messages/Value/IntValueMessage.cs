/*
 * Wraps a single integer and converts it to and from protobuf-style varint bytes as field 1.
 * SetValue zeroes cachedSize so CalculateSize recounts. Serialize writes the tag and value even
 * when the value is zero, and Deserialize reads tag/value pairs until the given length is
 * consumed.
 */
namespace Messages.Value
{
    using System.IO;

    public class IntValueMessage : MessageBase
    {
        /// <summary>
        /// Cached encoded length. A value of 0 forces a recount.
        /// </summary>
        private int cachedSize;
        private int value;

        public int GetValue()
        {
            return this.value;
        }

        public void SetValue(int newValue)
        {
            this.value = newValue;
            this.cachedSize = 0;
        }

        public IntValueMessage()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public IntValueMessage(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.Deserialize(data);
        }

        public int CalculateSize()
        {
            // The earlier count is returned until SetValue clears it.
            if (0 != this.cachedSize)
            {
                return this.cachedSize;
            }
            // Tag 8 is field 1 with wire type 0 (1 << 3 | 0).
            this.cachedSize = this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(8);
            this.cachedSize = this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(this.GetValue());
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
            Encoding.WireFormat.WriteVarint32(writer, this.GetValue());
        }

        public void Deserialize(byte[] data)
        {
            var reader = new BinaryReader(new MemoryStream(data));
            this.Deserialize(reader, data.Length);
        }

        public void Deserialize(System.IO.BinaryReader reader, int length)
        {
            // length drops by each byte count the reads return, until no bytes remain.
            while (length > 0)
            {
                int tag;
                var read = Encoding.WireFormat.ReadVarint32(reader, out tag);
                length -= read;
                // Shifting off the three wire-type bits gives the field number, so tag 8 gives 1.
                byte field = (byte)(tag >> 3);
                switch (field)
                {
                case 1:
                    read = Encoding.WireFormat.ReadVarint32(reader, out this.value);
                    length -= read;
                    break;
                }
            }
        }
    }
}
