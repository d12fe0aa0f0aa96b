/*
 * Holds two integers and two flags and converts them to and from protobuf-style bytes as fields 1
 * to 4. number and amount are written as varints, and the two flags go through WriteBool and
 * ReadBool. Every setter, including the bFree property, zeroes cachedSize so CalculateSize
 * recounts. Serialize always writes all four fields, even when they are zero or false, in the same
 * order CalculateSize counts them. Deserialize consumes tag/value pairs until the given length is
 * used up and stores into the fields directly.
 */
namespace Messages.Options
{
    using System.IO;

    public class OptionsMessage : MessageBase
    {
        /// <summary>
        /// A value of 0 means the size is unknown and must be recomputed.
        /// </summary>
        private int cachedSize;
        private int number;
        private int amount;
        private bool flag;
        private bool free;

        public int GetNumber()
        {
            return this.number;
        }

        public void SetNumber(int value)
        {
            this.number = value;
            this.cachedSize = 0;
        }

        public int GetAmount()
        {
            return this.amount;
        }

        public void SetAmount(int value)
        {
            this.amount = value;
            this.cachedSize = 0;
        }

        public bool GetFlag()
        {
            return this.flag;
        }

        public void SetFlag(bool value)
        {
            this.flag = value;
            this.cachedSize = 0;
        }

        /// <summary>
        /// Unlike the other values, this one is exposed as a property. Its setter still clears the
        /// cached size like the other setters.
        /// </summary>
        public bool bFree
        {
            get { return this.free; }
            set
            {
                this.free = value;
                this.cachedSize = 0;
            }
        }

        public OptionsMessage()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public OptionsMessage(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.Deserialize(data);
        }

        public int CalculateSize()
        {
            // The cache holds until any setter or bFree assignment resets it.
            if (0 != this.cachedSize)
            {
                return this.cachedSize;
            }
            this.cachedSize = this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(8);
            this.cachedSize = this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(this.GetNumber());
            this.cachedSize = this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(16);
            this.cachedSize = this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(this.GetAmount());
            // Tag 24 is field 3 and tag 32 is field 4, both with wire type 0 (3 << 3 and 4 << 3).
            // The boolean values are sized by ComputeBoolSize.
            this.cachedSize = this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(24);
            this.cachedSize = this.cachedSize + Encoding.WireFormat.ComputeBoolSize(this.GetFlag());
            this.cachedSize = this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(32);
            this.cachedSize = this.cachedSize + Encoding.WireFormat.ComputeBoolSize(this.bFree);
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
            Encoding.WireFormat.WriteVarint32(writer, this.GetNumber());
            Encoding.WireFormat.WriteVarint32(writer, 16);
            Encoding.WireFormat.WriteVarint32(writer, this.GetAmount());
            // Order and tags must match CalculateSize, or the reported size would not equal the
            // bytes written.
            Encoding.WireFormat.WriteVarint32(writer, 24);
            Encoding.WireFormat.WriteBool(writer, this.GetFlag());
            Encoding.WireFormat.WriteVarint32(writer, 32);
            Encoding.WireFormat.WriteBool(writer, this.bFree);
        }

        public void Deserialize(byte[] data)
        {
            var reader = new BinaryReader(new MemoryStream(data));
            this.Deserialize(reader, data.Length);
        }

        public void Deserialize(System.IO.BinaryReader reader, int length)
        {
            // Every read returns the bytes it consumed, and these are taken off length until
            // nothing remains.
            while (length > 0)
            {
                int tag;
                var read = Encoding.WireFormat.ReadVarint32(reader, out tag);
                length -= read;
                // The tag shifted right by 3 gives the field number. For example, 24 yields 3 and
                // 32 yields 4.
                byte field = (byte)(tag >> 3);
                switch (field)
                {
                case 1:
                    read = Encoding.WireFormat.ReadVarint32(reader, out this.number);
                    length -= read;
                    break;
                case 2:
                    read = Encoding.WireFormat.ReadVarint32(reader, out this.amount);
                    length -= read;
                    break;
                case 3:
                    // The flags are read with ReadBool and counted against length the same way as
                    // the varints.
                    read = Encoding.WireFormat.ReadBool(reader, out this.flag);
                    length -= read;
                    break;
                case 4:
                    read = Encoding.WireFormat.ReadBool(reader, out this.free);
                    length -= read;
                    break;
                }
            }
        }
    }
}
