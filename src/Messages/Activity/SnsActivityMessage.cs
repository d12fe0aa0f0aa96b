/*
 * Holds one social activity record, made of a user id, an optional amount, a timestamp and a kind
 * from SnsType, and converts it to and from protobuf-style varint bytes as fields 1 to 4. Every
 * setter stores its value and zeroes cachedSize, so the next CalculateSize recounts instead of
 * returning a stale length. Serialize and CalculateSize walk the fields in the same order with the
 * same tags and the same hasAmount test, so the counted size matches the bytes written.
 * Deserialize reads tag/value pairs until the given byte count is used up and writes the private
 * fields directly, bypassing the setters.
 */
namespace Messages.Activity
{
    using System.IO;

    public class SnsActivityMessage : MessageBase
    {
        /// <summary>
        /// The numeric values are what travels as field 4. Deserialize casts whatever integer it
        /// reads to this type, so a value outside 0–7 is kept as an unnamed enum value rather than
        /// rejected.
        /// </summary>
        public enum SnsType
        {
            SNSTYPE_SHOWOFF = 0,
            SNSTYPE_INVITE = 1,
            SNSTYPE_SENDHEART = 2,
            SNSTYPE_RECEIVEHEART = 3,
            SNSTYPE_SENDEMAIL = 4,
            SNSTYPE_RECEIVEEMAIL = 5,
            SNSTYPE_SHARE = 6,
            SNSTYPE_OTHER = 7,
        }

        /// <summary>
        /// Byte length from the last CalculateSize. A value of 0 means it is not computed, and
        /// every setter restores that state.
        /// </summary>
        private int cachedSize;
        private int userId;
        /// <summary>
        /// Becomes true only through SetAmount or by reading field 2. It alone decides whether
        /// amount is written and counted.
        /// </summary>
        private bool hasAmount;
        private int amount;
        private int timestamp;
        private SnsActivityMessage.SnsType kind;

        public int GetUserId()
        {
            return this.userId;
        }

        public void SetUserId(int value)
        {
            this.userId = value;
            this.cachedSize = 0;
        }

        public int GetAmount()
        {
            return this.amount;
        }

        public void SetAmount(int value)
        {
            this.amount = value;
            this.hasAmount = true;
            this.cachedSize = 0;
        }

        public int GetTimestamp()
        {
            return this.timestamp;
        }

        public void SetTimestamp(int value)
        {
            this.timestamp = value;
            this.cachedSize = 0;
        }

        public SnsActivityMessage.SnsType GetKind()
        {
            return this.kind;
        }

        public void SetKind(SnsActivityMessage.SnsType value)
        {
            this.kind = value;
            this.cachedSize = 0;
        }

        public SnsActivityMessage()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            // The default of 1 is not written while hasAmount is false. A message built without
            // SetAmount therefore serializes without field 2, and a reader built through this
            // class keeps its own default of 1 for it.
            this.amount = 1;
        }

        public SnsActivityMessage(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.amount = 1;
            this.Deserialize(data);
        }

        public int CalculateSize()
        {
            if (0 != this.cachedSize)
            {
                return this.cachedSize;
            }
            // Tag 8 is field 1 with wire type 0 (varint), that is 1 << 3 | 0. Tags 16, 24 and 32
            // below are fields 2, 3 and 4 in the same way.
            this.cachedSize = this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(8);
            this.cachedSize = this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(this.GetUserId());
            // This must test the same condition as Serialize, or the reported size would differ
            // from the bytes actually written.
            if (this.hasAmount)
            {
                this.cachedSize = this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(16);
                this.cachedSize = this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(this.GetAmount());
            }
            this.cachedSize = this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(24);
            this.cachedSize = this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(this.GetTimestamp());
            this.cachedSize = this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(32);
            this.cachedSize = this.cachedSize + Encoding.WireFormat.ComputeVarint32Size((int)this.GetKind());
            return this.cachedSize;
        }

        public byte[] Serialize()
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            this.Serialize(writer);
            // ToArray returns only the bytes written, not the stream's unused capacity.
            return stream.ToArray();
        }

        public void Serialize(System.IO.BinaryWriter writer)
        {
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, this.GetUserId());
            if (this.hasAmount)
            {
                Encoding.WireFormat.WriteVarint32(writer, 16);
                Encoding.WireFormat.WriteVarint32(writer, this.GetAmount());
            }
            Encoding.WireFormat.WriteVarint32(writer, 24);
            Encoding.WireFormat.WriteVarint32(writer, this.GetTimestamp());
            Encoding.WireFormat.WriteVarint32(writer, 32);
            Encoding.WireFormat.WriteVarint32(writer, (int)this.GetKind());
        }

        public void Deserialize(byte[] data)
        {
            var reader = new BinaryReader(new MemoryStream(data));
            this.Deserialize(reader, data.Length);
        }

        public void Deserialize(System.IO.BinaryReader reader, int length)
        {
            // length holds the bytes still expected. Each varint read subtracts the count it
            // reports, and the loop ends once length reaches 0 or below.
            while (length > 0)
            {
                int tag;
                var read = Encoding.WireFormat.ReadVarint32(reader, out tag);
                length -= read;
                // Dropping the three wire-type bits gives the field number. For example, tag 32
                // yields 4 and tag 16 yields 2.
                byte field = (byte)(tag >> 3);
                int kindValue;
                switch (field)
                {
                case 1:
                    read = Encoding.WireFormat.ReadVarint32(reader, out this.userId);
                    length -= read;
                    break;
                case 2:
                    read = Encoding.WireFormat.ReadVarint32(reader, out this.amount);
                    length -= read;
                    // Marks amount as present, so serializing this message again writes field 2
                    // back out.
                    this.hasAmount = true;
                    break;
                case 3:
                    read = Encoding.WireFormat.ReadVarint32(reader, out this.timestamp);
                    length -= read;
                    break;
                case 4:
                    read = Encoding.WireFormat.ReadVarint32(reader, out kindValue);
                    length -= read;
                    this.kind = (SnsActivityMessage.SnsType)kindValue;
                    break;
                }
            }
        }
    }
}
