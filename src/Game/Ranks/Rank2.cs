/*
 * Carries a rank and an lv integer as fields 1 and 2 of a tagged varint message. SetRank and the
 * lv setter clear cachedSize. ByteSize and WriteTo follow the same field order, and MergeFrom
 * matches fields by number.
 */
using System.IO;

namespace Game.Ranks
{
    public class Rank2 : App.Protocol.MessageBase
    {
        /// <summary>
        /// Zero marks the cached size as out of date, and each setter sets it to zero.
        /// </summary>
        private int cachedSize;
        private int rank;
        public int GetRank()
        {
            return this.rank;
        }
        public void SetRank(int newRank)
        {
            this.rank = newRank;
            this.cachedSize = 0;
        }
        private int levelValue;
        public int lv
        {
            get
            {
                return this.levelValue;
            }
            set
            {
                this.levelValue = value;
                this.cachedSize = 0;
            }
        }

        public Rank2()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public Rank2(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.FromBytes(data);
        }

        public int ByteSize()
        {
            if (this.cachedSize == 0)
            {
                // Tags 8 and 16 are fields 1 and 2 shifted left by three. With rank 3 and lv 45 in
                // one-byte varints, the size is 4 bytes.
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetRank());
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.lv);
            }
            return this.cachedSize;
        }

        public byte[] ToBytes()
        {
            // ToBytes runs WriteTo into a fresh stream and returns a copy of its contents.
            MemoryStream memoryStream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(memoryStream);
            this.WriteTo(writer);
            return memoryStream.ToArray();
        }

        public void WriteTo(BinaryWriter writer)
        {
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, this.GetRank());
            Encoding.WireFormat.WriteVarint32(writer, 16);
            Encoding.WireFormat.WriteVarint32(writer, this.lv);
        }

        public void FromBytes(byte[] buffer)
        {
            BinaryReader binaryReader = new BinaryReader(new MemoryStream(buffer));
            this.MergeFrom(binaryReader, buffer.Length);
        }

        public void MergeFrom(BinaryReader reader, int length)
        {
            int tag;
            // length counts the bytes still to be read and falls by each returned count. The loop
            // ends at zero or below.
            while (length > 0)
            {
                length -= Encoding.WireFormat.ReadVarint32(reader, out tag);
                // The tag's low three bits are dropped, so 8 maps to field 1 and 16 to field 2.
                byte fieldNumber = (byte)(tag >> 3);
                switch (fieldNumber)
                {
                    case 1:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.rank);
                        break;
                    case 2:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.levelValue);
                        break;
                }
            }
        }

    }
}
