/*
 * Holds a level number with a minimum and a maximum integer, encoded as three varint fields tagged
 * 8, 16 and 24, which are fields 1 to 3 with wire type 0. Setters clear cachedSize so that
 * GetSerializedSize recomputes the sum of the same encodings WriteTo writes. MergeFrom reads the
 * fields back by field number while counting down the remaining byte length.
 */
namespace App.Config.Levels
{
    using Runtime2;
    using App.Net.Codec;
    using Bootstrapper;
    using System.IO;

    public class LevelConfig : MessageBase
    {
        private int cachedSize;
        private int lvValue;
        private int minValue;
        private int maxValue;

        public int lv
        {
            get { return this.lvValue; }
            set { this.lvValue = value; this.cachedSize = 0; }
        }

        public int GetMinValue()
        {
            return this.minValue;
        }

        public void SetMinValue(int value)
        {
            this.minValue = value;
            this.cachedSize = 0;
        }

        public int GetMaxValue()
        {
            return this.maxValue;
        }

        public void SetMaxValue(int value)
        {
            this.maxValue = value;
            this.cachedSize = 0;
        }

        public LevelConfig()
        {
            Bootstrap3.EnsureInitialized();
        }

        public LevelConfig(byte[] bytes)
        {
            Bootstrap3.EnsureInitialized();
            this.MergeFrom(bytes);
        }

        /// <summary>
        /// For each field, the size adds the tag's varint length and then the value's, in the order
        /// WriteTo writes them; a change to one method must be mirrored in the other.
        /// </summary>
        public int GetSerializedSize()
        {
            if (this.cachedSize == 0)
            {
                this.cachedSize += VarintCodec.VarintSize32(8);
                this.cachedSize += VarintCodec.VarintSize32(this.lv);
                this.cachedSize += VarintCodec.VarintSize32(16);
                this.cachedSize += VarintCodec.VarintSize32(this.GetMinValue());
                this.cachedSize += VarintCodec.VarintSize32(24);
                this.cachedSize += VarintCodec.VarintSize32(this.GetMaxValue());
            }

            return this.cachedSize;
        }

        public byte[] ToByteArray()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            this.WriteTo(bw);
            return ms.ToArray();
        }

        public void WriteTo(BinaryWriter writer)
        {
            VarintCodec.WriteVarint32(writer, 8);
            VarintCodec.WriteVarint32(writer, this.lv);
            VarintCodec.WriteVarint32(writer, 16);
            VarintCodec.WriteVarint32(writer, this.GetMinValue());
            VarintCodec.WriteVarint32(writer, 24);
            VarintCodec.WriteVarint32(writer, this.GetMaxValue());
        }

        public void MergeFrom(byte[] bytes)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(bytes));
            this.MergeFrom(reader, bytes.Length);
        }

        /// <summary>
        /// length is the number of bytes that belong to this record; each read subtracts the bytes
        /// it consumed, and the loop stops when nothing is left. A field found twice keeps its last
        /// value, and fields missing from the input keep whatever they held before.
        /// </summary>
        public void MergeFrom(BinaryReader reader, int length)
        {
            while (length > 0)
            {
                int tag;
                length -= VarintCodec.ReadVarint32(reader, out tag);
                // Tag 16 shifted right three bits gives 2, which selects the minValue case; tag 24
                // gives 3, which selects maxValue.
                byte fieldField = (byte)(tag >> 3);
                switch (fieldField)
                {
                    case 1:
                        {
                            length -= VarintCodec.ReadVarint32(reader, out this.lvValue);
                            break;
                        }

                    case 2:
                        {
                            length -= VarintCodec.ReadVarint32(reader, out this.minValue);
                            break;
                        }

                    case 3:
                        {
                            length -= VarintCodec.ReadVarint32(reader, out this.maxValue);
                            break;
                        }
                }
            }
        }
    }
}
