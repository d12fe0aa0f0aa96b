/*
 * Pairs two integers, num and rmb, and encodes them as varint fields 1 and 2 with tags 8 and 16,
 * caching the encoded size until a setter clears it. Decoding reads tag and value pairs from a
 * reader, choosing the case by tag >> 3, until the given byte length is used up.
 */
namespace App.Config.Recharge
{
    using Runtime2;
    using App.Net.Codec;
    using Bootstrapper;
    using System.IO;

    public class RechargeOption : MessageBase
    {
        private int cachedSize;
        private int numValue;
        private int rmbValue;

        public int num
        {
            get { return this.numValue; }
            set { this.numValue = value; this.cachedSize = 0; }
        }

        public int rmb
        {
            get { return this.rmbValue; }
            set { this.rmbValue = value; this.cachedSize = 0; }
        }

        public RechargeOption()
        {
            Bootstrap3.EnsureInitialized();
        }

        public RechargeOption(byte[] bytes)
        {
            Bootstrap3.EnsureInitialized();
            this.MergeFrom(bytes);
        }

        /// <summary>
        /// Adds the tag and value lengths for both fields in the same order WriteTo emits them, so
        /// the total stays in step with what WriteTo writes.
        /// </summary>
        public int GetSerializedSize()
        {
            if (this.cachedSize == 0)
            {
                this.cachedSize += VarintCodec.VarintSize32(8);
                this.cachedSize += VarintCodec.VarintSize32(this.num);
                this.cachedSize += VarintCodec.VarintSize32(16);
                this.cachedSize += VarintCodec.VarintSize32(this.rmb);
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
            VarintCodec.WriteVarint32(writer, this.num);
            VarintCodec.WriteVarint32(writer, 16);
            VarintCodec.WriteVarint32(writer, this.rmb);
        }

        public void MergeFrom(byte[] bytes)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(bytes));
            this.MergeFrom(reader, bytes.Length);
        }

        /// <summary>
        /// Each ReadVarint32 returns the bytes it took, which come off length. Input holding only
        /// field 2 leaves num unchanged, and a repeated field keeps its last value.
        /// </summary>
        public void MergeFrom(BinaryReader reader, int length)
        {
            while (length > 0)
            {
                int tag;
                length -= VarintCodec.ReadVarint32(reader, out tag);
                byte fieldField = (byte)(tag >> 3);
                switch (fieldField)
                {
                    case 1:
                        {
                            length -= VarintCodec.ReadVarint32(reader, out this.numValue);
                            break;
                        }

                    case 2:
                        {
                            length -= VarintCodec.ReadVarint32(reader, out this.rmbValue);
                            break;
                        }
                }
            }
        }
    }
}
