/*
 * Wraps a single rank value as varint field 1, preceded by tag 8. SetRankValue clears cachedSize
 * so that ComputeSize recounts the bytes. WriteFields and MergeFrom write and read the one field.
 */
using System.IO;

namespace GameData.Ranks
{
    public class RankInfo : MessageBase
    {
        /// <summary>
        /// Holds the memoized length, with 0 meaning stale. A computed size is at least 2 bytes,
        /// one for the tag and one for the value.
        /// </summary>
        private int cachedSize;

        private int rankValue;
        [global::System.Runtime.CompilerServices.SpecialName]
        public int GetRankValue()
        {
            return this.rankValue;
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public void SetRankValue(int a)
        {
            this.rankValue = a;
            this.cachedSize = 0;
        }

        public RankInfo()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        /// <summary>
        /// Runs initialization through this() before the rank is read from the bytes.
        /// </summary>
        public RankInfo(byte[] a) : this()
        {
            MergeFrom(a);
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public int ComputeSize()
        {
            // Example with standard varint sizing: a rank of 5 totals 1 + 1 = 2 bytes, and a rank
            // of 300 totals 1 + 2 = 3.
            if (this.cachedSize == 0)
            {
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetRankValue());
            }
            return this.cachedSize;
        }

        public byte[] ToByteArray()
        {
            MemoryStream byteArrayStream = new MemoryStream();
            BinaryWriter lineWriteStream = new BinaryWriter(byteArrayStream);
            WriteFields(lineWriteStream);
            return byteArrayStream.ToArray();
        }
        public void WriteFields(BinaryWriter stream)
        {
            // Tag 8 is field 1 with wire type 0, which the single case in MergeFrom expects.
            Encoding.WireFormat.WriteVarint32(stream, 8);
            Encoding.WireFormat.WriteVarint32(stream, this.GetRankValue());
        }
        public void MergeFrom(byte[] value)
        {
            BinaryReader gbytesStream = new BinaryReader(new MemoryStream(value));
            MergeFrom(gbytesStream , value.Length);
        }
        public void MergeFrom(BinaryReader stream, int length)
        {
            // Subtracts each read's byte count from length until nothing is left. Empty input
            // leaves rankValue unchanged, and if the field appears several times, the last value
            // is kept.
            while (length > 0)
            {
                int value;
                int num2 = Encoding.WireFormat.ReadVarint32(stream, out value);
                length -= num2;
                // Tag 8 >> 3 = 1 is the only field number that has a case here.
                byte b2 = (byte)(value >> 3);
                byte b = b2;
                switch (b)
                {
                    case 1:
                        int num = Encoding.WireFormat.ReadVarint32(stream, out this.rankValue);
                        length -= num;
                        break;
                }
            }
        }
    }
}
