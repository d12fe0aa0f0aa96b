/*
 * Holds a badge's id and tier and converts them to and from a protocol-buffers-style byte stream.
 * Setters store a value and clear cachedSize. ComputeSize recomputes and caches the encoded length
 * while that cache is zero. WriteTo emits both fields as tag/varint pairs in field order, and
 * MergeFrom reads tags until its byte budget runs out, storing fields 1 and 2. ToByteArray and the
 * byte-array constructor wrap WriteTo and MergeFrom.
 */
using System.IO;
namespace App.Badges2
{
    public class BadgeInfo : Runtime2.MessageBase
    {
        /// <summary>
        /// Encoded length in bytes, where zero means not yet computed; each setter resets it so the
        /// next ComputeSize sums afresh.
        /// </summary>
        private int cachedSize;
        private int badgeId;
        private int tier;

        public int id
        {
            get {
                return badgeId;
            }
            set {
                badgeId = value;
                cachedSize = 0;
            }
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int GetTier()
        {
            return tier;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetTier(int value)
        {
            tier = value;
            cachedSize = 0;
        }

        public BadgeInfo() : base()
        {
            this.cachedSize = 0;
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so EnsureInitialized has run before the
        /// bytes are merged.
        /// </summary>
        public BadgeInfo(byte[] data) : this()
        {
            this.MergeFrom(data);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int ComputeSize()
        {
            // With 7-bit varint groups, id 5 and tier 300 give 1 + 1 + 1 + 2 = 5 bytes; tag 8 is
            // field 1 and tag 16 is field 2, both wire type 0.
            if (this.cachedSize == 0)
            {
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(this.id);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(16);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetTier());
            }

            return this.cachedSize;
        }

        public byte[] ToByteArray()
        {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new BinaryWriter(stream);
            this.WriteTo(writer);
            return stream.ToArray();
        }

        public void WriteTo(System.IO.BinaryWriter writer)
        {
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 8);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this.id);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 16);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this.GetTier());
        }

        public void MergeFrom(byte[] data)
        {
            System.IO.BinaryReader reader = new BinaryReader(new MemoryStream(data));
            // An empty array gives a zero budget, so the loop in the overload below never runs and
            // both fields keep their values.
            this.MergeFrom(reader, data.Length);
        }

        public void MergeFrom(System.IO.BinaryReader reader, int remaining)
        {
            while (remaining > 0)
            {
                int tag;
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out tag);
                byte fieldNumber = (byte)(tag >> 3);

                switch (fieldNumber)
                {
                    case 1:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out this.badgeId);
                        break;
                    case 2:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out this.tier);
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
