/*
 * Stores a width and a height as varint fields 1 and 2 with a tag-prefixed byte form. Both setters
 * clear cachedSize, so ComputeSize recounts on its next call. WriteFields emits width and then
 * height. MergeFrom walks the tags within its length budget and overwrites the field that tag >> 3
 * selects, leaving missing fields as they were.
 */
using System.IO;

namespace GameData.Sizes
{
    public class SizeInfo : MessageBase
    {
        /// <summary>
        /// Caches the encoded length, where 0 means it must be recomputed. The two tags keep any
        /// real size above 0.
        /// </summary>
        private int cachedSize;

        private int sizeWidth;
        private int sizeHeight;
        [global::System.Runtime.CompilerServices.SpecialName]
        public int GetSizeWidth()
        {
            return this.sizeWidth;
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public void SetSizeWidth(int a)
        {
            this.sizeWidth = a;
            this.cachedSize = 0;
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public int GetSizeHeight()
        {
            return this.sizeHeight;
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public void SetSizeHeight(int a)
        {
            this.sizeHeight = a;
            this.cachedSize = 0;
        }

        public SizeInfo()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        /// <summary>
        /// Chains to this() so that initialization happens before the fields are merged from the
        /// bytes.
        /// </summary>
        public SizeInfo(byte[] a) : this()
        {
            MergeFrom(a);
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public int ComputeSize()
        {
            // Example with standard varint sizing: width 1920 (two bytes) and height 1080 (two
            // bytes) give 1 + 2 + 1 + 2 = 6.
            if (this.cachedSize == 0)
            {
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetSizeWidth());
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetSizeHeight());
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
            // Tags 8 and 16 are fields 1 and 2 with wire type 0. They must keep matching the
            // switch in MergeFrom.
            Encoding.WireFormat.WriteVarint32(stream, 8);
            Encoding.WireFormat.WriteVarint32(stream, this.GetSizeWidth());
            Encoding.WireFormat.WriteVarint32(stream, 16);
            Encoding.WireFormat.WriteVarint32(stream, this.GetSizeHeight());
        }
        public void MergeFrom(byte[] value)
        {
            BinaryReader gbytesStream = new BinaryReader(new MemoryStream(value));
            MergeFrom(gbytesStream , value.Length);
        }
        public void MergeFrom(BinaryReader stream, int length)
        {
            // length falls by the size of every tag and value read, and reading stops when the
            // budget is used up. A zero-length array changes nothing.
            while (length > 0)
            {
                int value;
                int num2 = Encoding.WireFormat.ReadVarint32(stream, out value);
                length -= num2;
                // Dropping the wire-type bits turns tag 16 into 2, which selects sizeHeight.
                byte b2 = (byte)(value >> 3);
                byte b = b2;
                switch (b)
                {
                    case 1:
                        int num3 = Encoding.WireFormat.ReadVarint32(stream, out this.sizeWidth);
                        length -= num3;
                        break;

                    case 2:
                        int num = Encoding.WireFormat.ReadVarint32(stream, out this.sizeHeight);
                        length -= num;
                        break;
                }
            }
        }
    }
}
