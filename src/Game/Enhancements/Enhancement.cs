/*
 * Carries three integers, stage, lv and star, as fields 1, 2 and 3 of a tagged varint message.
 * Each setter clears the cached size. ByteSize sums tag and value lengths in the same order
 * WriteTo writes them. FromBytes hands the whole buffer to MergeFrom, which assigns each field as
 * its tag appears.
 */
using System.IO;

namespace Game.Enhancements
{
    public class Enhancement : App.Protocol.MessageBase
    {
        /// <summary>
        /// Zero marks the size as stale. SetStage, the lv setter and SetStar reset it, so the next
        /// ByteSize call recomputes.
        /// </summary>
        private int cachedSize;
        private int stage;
        public int GetStage()
        {
            return this.stage;
        }
        public void SetStage(int newStage)
        {
            this.stage = newStage;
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
        private int star;
        public int GetStar()
        {
            return this.star;
        }
        public void SetStar(int newStar)
        {
            this.star = newStar;
            this.cachedSize = 0;
        }

        public Enhancement()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public Enhancement(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.FromBytes(data);
        }

        public int ByteSize()
        {
            if (this.cachedSize == 0)
            {
                // Tags are the field number shifted left by three with wire type 0, giving 8, 16
                // and 24 for fields 1 to 3. With stage 2, lv 10 and star 3 in one-byte varints,
                // the total is six bytes.
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetStage());
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.lv);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetStar());
            }
            return this.cachedSize;
        }

        public byte[] ToBytes()
        {
            // MemoryStream.ToArray returns only the bytes written, not the stream's spare
            // capacity.
            MemoryStream memoryStream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(memoryStream);
            this.WriteTo(writer);
            return memoryStream.ToArray();
        }

        public void WriteTo(BinaryWriter writer)
        {
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, this.GetStage());
            Encoding.WireFormat.WriteVarint32(writer, 16);
            Encoding.WireFormat.WriteVarint32(writer, this.lv);
            Encoding.WireFormat.WriteVarint32(writer, 24);
            Encoding.WireFormat.WriteVarint32(writer, this.GetStar());
        }

        public void FromBytes(byte[] data)
        {
            BinaryReader binaryReader = new BinaryReader(new MemoryStream(data));
            // The whole array is treated as one message, so its length is the byte budget
            // MergeFrom counts down.
            this.MergeFrom(binaryReader, data.Length);
        }

        public void MergeFrom(BinaryReader reader, int length)
        {
            int tag;
            // Each read subtracts what it consumed from length. Fields absent from the input keep
            // their current values, so merging into a used object overwrites only the fields
            // present.
            while (length > 0)
            {
                length -= Encoding.WireFormat.ReadVarint32(reader, out tag);
                // Shifting off the three wire-type bits gives the field number: 8 becomes 1, 16
                // becomes 2 and 24 becomes 3.
                byte fieldNumber = (byte)(tag >> 3);
                switch (fieldNumber)
                {
                    case 1:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.stage);
                        break;
                    case 2:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.levelValue);
                        break;
                    case 3:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.star);
                        break;
                }
            }
        }

    }
}
