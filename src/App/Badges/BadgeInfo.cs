/*
 * Represents a message of two integers and converts it to and from a byte layout of varint tags
 * and varint values. Setters clear cachedSize, so CalculateSize rebuilds it lazily on the next
 * read. WriteTo always emits field 1 and then field 2, each tag before its value. The two
 * MergeFrom overloads walk the input tag by tag, charging each read against a byte budget until it
 * is spent.
 */
#pragma warning disable 1591, 0612, 0618, 1587

namespace App.Badges
{
    #region Messages
    public class BadgeInfo : Runtime2.MessageBase
    {
        public int id
        {
            get
            {
                return idValue;
            }
            set
            {
                idValue = value;
                // Zero means the size is stale, and CalculateSize treats it as a request to
                // recompute from every field.
                cachedSize = 0;
            }
        }

        private int idValue;

        public int Slot2
        {
            get
            {
                return slot2;
            }
            set
            {
                slot2 = value;
                cachedSize = 0;
            }
        }

        private int slot2;

        public BadgeInfo()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public BadgeInfo(byte[] b)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            MergeFrom(b);
        }

        public int CalculateSize
        {
            get
            {
                // A built size is at least four bytes, one for each tag and each value varint, so
                // zero cannot be mistaken for a real result.
                if (cachedSize == 0)
                {
                    // Tag 8 is (1 << 3) | 0, field 1 as a varint, and tag 16 below is (2 << 3) |
                    // 0, field 2. Both are under 128, so each costs one byte.
                    cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
                    cachedSize += App.Net.Codec.VarintCodec.VarintSize32(id);
                    cachedSize += App.Net.Codec.VarintCodec.VarintSize32(16);
                    cachedSize += App.Net.Codec.VarintCodec.VarintSize32(Slot2);
                }

                return cachedSize;
            }
        }

        int cachedSize = 0;

        public byte[] ToByteArray()
        {
            var byteArrayStream = new System.IO.MemoryStream();
            var binaryWriter = new System.IO.BinaryWriter(byteArrayStream);
            WriteTo(binaryWriter);
            return byteArrayStream.ToArray();
        }

        public void WriteTo(System.IO.BinaryWriter binaryWriter)
        {
            App.Net.Codec.VarintCodec.WriteVarint32(binaryWriter, 8);
            App.Net.Codec.VarintCodec.WriteVarint32(binaryWriter, id);
            App.Net.Codec.VarintCodec.WriteVarint32(binaryWriter, 16);
            App.Net.Codec.VarintCodec.WriteVarint32(binaryWriter, Slot2);
        }

        public void MergeFrom(byte[] data)
        {
            var reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            MergeFrom(reader, data.Length);
        }

        public void MergeFrom(System.IO.BinaryReader reader, int length)
        {
            while (length > 0)
            {
                int tag;
                // ReadVarint32 returns the number of bytes it consumed, so subtracting it keeps
                // length equal to the bytes left. The loop ends once length reaches zero or goes
                // below it.
                length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out tag);
                switch ((byte)(tag >> 3))
                {
                    case 1:
                        length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out idValue);
                        break;
                    case 2:
                        length -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out slot2);
                        break;
                }
            }
        }
    }

    #endregion
}

#pragma warning restore 1591, 0612, 0618, 1587
