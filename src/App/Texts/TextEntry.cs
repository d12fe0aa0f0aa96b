/*
 * Holds three strings, an id, a name and a description, and converts them to and from a
 * protobuf-style byte stream as fields 1 to 3. Setters zero cachedSize so CalculateSize recounts.
 * WriteTo writes all three fields in order, and MergeFrom assigns them as their tags are read
 * until the byte budget is spent.
 */
namespace App.Texts
{
    using System.IO;
    using Runtime2;
    using App.Net.Codec;

    public class TextEntry : MessageBase
    {
        /// <summary>
        /// 0 means the size must be recomputed, and each setter resets it to 0.
        /// </summary>
        private int cachedSize;
        /// <summary>
        /// The id is a string here, so it travels as field 1 with wire type 2 rather than as a
        /// varint.
        /// </summary>
        private string idValue;
        private string name;
        private string description;

        public string id
        {
            get
            {
                return this.idValue;
            }

            set
            {
                this.idValue = value;
                this.cachedSize = 0;
            }
        }

        public string GetName()
        {
            return this.name;
        }

        public void SetName(string value)
        {
            this.name = value;
            this.cachedSize = 0;
        }

        public string GetDescription()
        {
            return this.description;
        }

        public void SetDescription(string value)
        {
            this.description = value;
            this.cachedSize = 0;
        }

        public TextEntry()
        {
            Bootstrapper.Bootstrap3.Initialize();
        }

        public TextEntry(byte[] data)
        {
            Bootstrapper.Bootstrap3.Initialize();
            this.MergeFrom(data);
        }

        public int CalculateSize()
        {
            if (this.cachedSize == 0)
            {
                // Tags 10, 18 and 26 are fields 1, 2 and 3 shifted left three bits with wire type
                // 2 added, and each fits in one varint byte.
                this.cachedSize += VarintCodec.VarintSize32(10);
                this.cachedSize += VarintCodec.StringSize(this.id);
                this.cachedSize += VarintCodec.VarintSize32(18);
                this.cachedSize += VarintCodec.StringSize(this.GetName());
                this.cachedSize += VarintCodec.VarintSize32(26);
                this.cachedSize += VarintCodec.StringSize(this.GetDescription());
            }

            return this.cachedSize;
        }

        /// <summary>
        /// Writes through WriteTo into a MemoryStream and returns a copy of its bytes.
        /// </summary>
        public byte[] ToByteArray()
        {
            MemoryStream stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            this.WriteTo(writer);
            return stream.ToArray();
        }

        public void WriteTo(BinaryWriter writer)
        {
            VarintCodec.WriteVarint32(writer, 10);
            VarintCodec.WriteString(writer, this.id);
            VarintCodec.WriteVarint32(writer, 18);
            VarintCodec.WriteString(writer, this.GetName());
            VarintCodec.WriteVarint32(writer, 26);
            VarintCodec.WriteString(writer, this.GetDescription());
        }

        public void MergeFrom(byte[] data)
        {
            var reader = new BinaryReader(new MemoryStream(data));
            this.MergeFrom(reader, data.Length);
        }

        /// <summary>
        /// Subtracts each tag and string read from length and stops once it is zero or below. A
        /// later copy of a field replaces an earlier one.
        /// </summary>
        public void MergeFrom(BinaryReader reader, int length)
        {
            while (length > 0)
            {
                int tag;
                length -= VarintCodec.ReadVarint32(reader, out tag);
                // Shifting out the three wire-type bits turns tag 18 into field 2.
                var fieldNumber = (byte)(tag >> 3);

                switch (fieldNumber)
                {
                    case 1:
                        length -= VarintCodec.ReadString(reader, out this.idValue);
                        break;
                    case 2:
                        length -= VarintCodec.ReadString(reader, out this.name);
                        break;
                    case 3:
                        length -= VarintCodec.ReadString(reader, out this.description);
                        break;
                }
            }
        }
    }
}
