/*
 * Holds an integer id and two strings, writes them as protobuf-style fields 1 to 3 under tags 8,
 * 18 and 26, and reads them back from such a stream. Setters zero a cached size that CalculateSize
 * refills on demand. WriteTo always emits all three fields in order. MergeFrom assigns fields as
 * their tags arrive until its byte budget runs out.
 */
namespace App.Items5
{
    using System.IO;
    using Runtime2;
    using App.Net.Codec;

    public class ItemInfo : MessageBase
    {
        /// <summary>
        /// A value of 0 means CalculateSize must recount, and each of the three setters resets it
        /// to 0.
        /// </summary>
        private int cachedSize;
        private int idValue;
        private string infoValue;
        private string iconValue;

        public int id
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

        public string info
        {
            get
            {
                return this.infoValue;
            }

            set
            {
                this.infoValue = value;
                this.cachedSize = 0;
            }
        }

        public string icon
        {
            get
            {
                return this.iconValue;
            }

            set
            {
                this.iconValue = value;
                this.cachedSize = 0;
            }
        }

        public ItemInfo()
        {
            Bootstrapper.Bootstrap3.Initialize();
        }

        public ItemInfo(byte[] data)
        {
            Bootstrapper.Bootstrap3.Initialize();
            this.MergeFrom(data);
        }

        public int CalculateSize()
        {
            if (this.cachedSize == 0)
            {
                this.cachedSize += VarintCodec.VarintSize32(8);
                this.cachedSize += VarintCodec.VarintSize32(this.id);
                // 18 = 2 << 3 | 2, which marks field 2 as a length-delimited string, and 26 does
                // the same for field 3. The tag 8 used for id marks a varint.
                this.cachedSize += VarintCodec.VarintSize32(18);
                this.cachedSize += VarintCodec.StringSize(this.info);
                this.cachedSize += VarintCodec.VarintSize32(26);
                this.cachedSize += VarintCodec.StringSize(this.icon);
            }

            return this.cachedSize;
        }

        /// <summary>
        /// Routes through WriteTo into a MemoryStream and returns a copy of the bytes written.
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
            VarintCodec.WriteVarint32(writer, 8);
            VarintCodec.WriteVarint32(writer, this.id);
            VarintCodec.WriteVarint32(writer, 18);
            VarintCodec.WriteString(writer, this.info);
            VarintCodec.WriteVarint32(writer, 26);
            VarintCodec.WriteString(writer, this.icon);
        }

        public void MergeFrom(byte[] data)
        {
            var reader = new BinaryReader(new MemoryStream(data));
            this.MergeFrom(reader, data.Length);
        }

        /// <summary>
        /// Charges each varint and string read against length and stops at zero or below. A
        /// repeated field overwrites its earlier value.
        /// </summary>
        public void MergeFrom(BinaryReader reader, int length)
        {
            while (length > 0)
            {
                int tag;
                length -= VarintCodec.ReadVarint32(reader, out tag);
                // The field number is the tag without its three wire-type bits, narrowed to byte,
                // so tag 26 gives 3.
                var fieldNumber = (byte)(tag >> 3);

                switch (fieldNumber)
                {
                    case 1:
                        length -= VarintCodec.ReadVarint32(reader, out this.idValue);
                        break;
                    case 2:
                        length -= VarintCodec.ReadString(reader, out this.infoValue);
                        break;
                    case 3:
                        length -= VarintCodec.ReadString(reader, out this.iconValue);
                        break;
                }
            }
        }
    }
}
