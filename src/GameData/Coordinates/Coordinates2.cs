/*
 * Carries a map X and Y pair as two varint fields with a tag-prefixed binary form. The setters
 * invalidate the cached size so that ComputeSize can total the tag and value bytes again.
 * WriteFields emits field 1 (X) and then field 2 (Y). MergeFrom walks the input tag by tag and
 * overwrites only the fields it finds, so absent fields keep their previous values.
 */
using System.IO;

namespace GameData.Coordinates
{
    public class Coordinates2 : MessageBase
    {
        /// <summary>
        /// Stores the memoized encoded length. Zero forces a recount, and because the tags always
        /// add bytes, a computed size is never zero.
        /// </summary>
        private int cachedSize;

        private int mapX;
        private int mapY;
        [global::System.Runtime.CompilerServices.SpecialName]
        public int GetMapX()
        {
            return this.mapX;
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public void SetMapX(int a)
        {
            this.mapX = a;
            this.cachedSize = 0;
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public int GetMapY()
        {
            return this.mapY;
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public void SetMapY(int a)
        {
            this.mapY = a;
            this.cachedSize = 0;
        }

        public Coordinates2()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        /// <summary>
        /// Runs the shared initialization through this() before MergeFrom fills mapX and mapY from
        /// the bytes.
        /// </summary>
        public Coordinates2(byte[] a) : this()
        {
            MergeFrom(a);
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public int ComputeSize()
        {
            // Example with standard varint sizing: X = 10 and Y = 200 give 1 + 1 + 1 + 2 = 5
            // bytes, since 200 needs a second varint byte.
            if (this.cachedSize == 0)
            {
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetMapX());
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetMapY());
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
            // The tags 8 and 16 are field numbers 1 and 2 shifted left by 3 with wire type 0. They
            // must match the cases in MergeFrom.
            Encoding.WireFormat.WriteVarint32(stream, 8);
            Encoding.WireFormat.WriteVarint32(stream, this.GetMapX());
            Encoding.WireFormat.WriteVarint32(stream, 16);
            Encoding.WireFormat.WriteVarint32(stream, this.GetMapY());
        }
        public void MergeFrom(byte[] value)
        {
            BinaryReader gbytesStream = new BinaryReader(new MemoryStream(value));
            MergeFrom(gbytesStream , value.Length);
        }
        public void MergeFrom(BinaryReader stream, int length)
        {
            // Uses the array length as a byte budget. Every tag and value read subtracts the bytes
            // it consumed, and the loop stops once the budget reaches zero.
            while (length > 0)
            {
                int value;
                int num2 = Encoding.WireFormat.ReadVarint32(stream, out value);
                length -= num2;
                // Shifting right by 3 strips the wire type, so tag 8 gives 1 and selects mapX.
                byte b2 = (byte)(value >> 3);
                byte b = b2;
                switch (b)
                {
                    case 1:
                        int num3 = Encoding.WireFormat.ReadVarint32(stream, out this.mapX);
                        length -= num3;
                        break;

                    case 2:
                        int num = Encoding.WireFormat.ReadVarint32(stream, out this.mapY);
                        length -= num;
                        break;
                }
            }
        }
    }
}
