/*
 * Stores an X and Y position as varint fields 1 and 2 in a tag-prefixed encoding. The setters
 * clear cachedSize so that ComputeSize adds up the tag and value bytes again. WriteFields writes X
 * and then Y. MergeFrom reads the tags, takes the field number from tag >> 3, and overwrites the
 * matching coordinate while leaving the other one unchanged when it is missing from the input.
 */
using System.IO;

namespace GameData.Positions
{
    public class PositionPair : MessageBase
    {
        /// <summary>
        /// Caches the encoded length, with 0 meaning not computed. The two tag bytes ensure that a
        /// real size is never 0.
        /// </summary>
        private int cachedSize;

        private int positionX;
        private int positionY;
        [global::System.Runtime.CompilerServices.SpecialName]
        public int GetPositionX()
        {
            return this.positionX;
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public void SetPositionX(int a)
        {
            this.positionX = a;
            this.cachedSize = 0;
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public int GetPositionY()
        {
            return this.positionY;
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public void SetPositionY(int a)
        {
            this.positionY = a;
            this.cachedSize = 0;
        }

        public PositionPair()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        /// <summary>
        /// The chained this() call runs initialization before the position is merged from the
        /// bytes.
        /// </summary>
        public PositionPair(byte[] a) : this()
        {
            MergeFrom(a);
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public int ComputeSize()
        {
            // Example with standard varint sizing: X = 64 and Y = 128 give 1 + 1 + 1 + 2 = 5,
            // because 128 is just past the one-byte limit of 127.
            if (this.cachedSize == 0)
            {
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetPositionX());
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetPositionY());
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
            // Tag 8 carries field 1 (X) and tag 16 carries field 2 (Y). These must match the cases
            // in MergeFrom.
            Encoding.WireFormat.WriteVarint32(stream, 8);
            Encoding.WireFormat.WriteVarint32(stream, this.GetPositionX());
            Encoding.WireFormat.WriteVarint32(stream, 16);
            Encoding.WireFormat.WriteVarint32(stream, this.GetPositionY());
        }
        public void MergeFrom(byte[] value)
        {
            BinaryReader gbytesStream = new BinaryReader(new MemoryStream(value));
            MergeFrom(gbytesStream , value.Length);
        }
        public void MergeFrom(BinaryReader stream, int length)
        {
            // The input length acts as a byte budget that each read reduces. On empty input the
            // loop body never executes, and a repeated field keeps its last value.
            while (length > 0)
            {
                int value;
                int num2 = Encoding.WireFormat.ReadVarint32(stream, out value);
                length -= num2;
                // The low three bits are the wire type, so tag 8 maps to 1, positionX.
                byte b2 = (byte)(value >> 3);
                byte b = b2;
                switch (b)
                {
                    case 1:
                        int num3 = Encoding.WireFormat.ReadVarint32(stream, out this.positionX);
                        length -= num3;
                        break;

                    case 2:
                        int num = Encoding.WireFormat.ReadVarint32(stream, out this.positionY);
                        length -= num;
                        break;
                }
            }
        }
    }
}
