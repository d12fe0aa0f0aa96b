/*
 * Stores a min and a max as fields 1 and 2 of a tagged varint message, with getter and setter
 * pairs that clear the cached size. Nothing here checks that min is at most max: each is written
 * and read on its own.
 */
using System.IO;

namespace Game.Ranges
{
    public class ValueRange : App.Protocol.MessageBase
    {
        /// <summary>
        /// Reset to zero by SetMin and SetMax. ByteSize recomputes whenever it finds zero.
        /// </summary>
        private int cachedSize;
        private int min;
        public int GetMin()
        {
            return this.min;
        }
        public void SetMin(int newMin)
        {
            this.min = newMin;
            this.cachedSize = 0;
        }
        private int max;
        public int GetMax()
        {
            return this.max;
        }
        public void SetMax(int newMax)
        {
            this.max = newMax;
            this.cachedSize = 0;
        }

        public ValueRange()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public ValueRange(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.FromBytes(data);
        }

        public int ByteSize()
        {
            if (this.cachedSize == 0)
            {
                // With min 1 and max 10 in one-byte varints, tags 8 and 16 plus the two values
                // come to 4 bytes.
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetMin());
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetMax());
            }
            return this.cachedSize;
        }

        public byte[] ToBytes()
        {
            MemoryStream memoryStream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(memoryStream);
            this.WriteTo(writer);
            return memoryStream.ToArray();
        }

        public void WriteTo(BinaryWriter writer)
        {
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, this.GetMin());
            Encoding.WireFormat.WriteVarint32(writer, 16);
            Encoding.WireFormat.WriteVarint32(writer, this.GetMax());
        }

        public void FromBytes(byte[] buffer)
        {
            BinaryReader binaryReader = new BinaryReader(new MemoryStream(buffer));
            // The buffer's length becomes MergeFrom's byte budget.
            this.MergeFrom(binaryReader, buffer.Length);
        }

        public void MergeFrom(BinaryReader reader, int length)
        {
            int tag;
            // Each read lowers length by what it consumed. Fields missing from the input keep
            // their earlier values, which are zero on a new object.
            while (length > 0)
            {
                length -= Encoding.WireFormat.ReadVarint32(reader, out tag);
                byte fieldNumber = (byte)(tag >> 3);
                switch (fieldNumber)
                {
                    case 1:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.min);
                        break;
                    case 2:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.max);
                        break;
                }
            }
        }

    }
}
