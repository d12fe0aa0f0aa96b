/*
 * Holds a width and a height as two varint fields and turns them into a tag-prefixed byte encoding
 * and back. Each setter stores its value and clears cachedSize, so the next ComputeSize call
 * recomputes the encoded length. WriteFields writes tag 8 and then the width, followed by tag 16
 * and then the height. MergeFrom reads tags back and uses tag >> 3 to pick which field to
 * overwrite. ToByteArray and the byte[] constructor are thin wrappers over WriteFields and
 * MergeFrom.
 */
using System.IO;

namespace GameData.Bounds
{
    public class RectBounds : MessageBase
    {
        /// <summary>
        /// Holds the encoded length once computed, and 0 means it has not been computed yet. A real
        /// size can never be 0, because the two tags alone take at least a byte each.
        /// </summary>
        private int cachedSize;

        private int boundsWidth;
        private int boundsHeight;
        [global::System.Runtime.CompilerServices.SpecialName]
        public int GetBoundsWidth()
        {
            return this.boundsWidth;
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public void SetBoundsWidth(int a)
        {
            this.boundsWidth = a;
            this.cachedSize = 0;
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public int GetBoundsHeight()
        {
            return this.boundsHeight;
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public void SetBoundsHeight(int a)
        {
            this.boundsHeight = a;
            this.cachedSize = 0;
        }

        public RectBounds()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        /// <summary>
        /// Chains to the parameterless constructor so that initialization runs before the bytes are
        /// merged into the zeroed fields.
        /// </summary>
        public RectBounds(byte[] a) : this()
        {
            MergeFrom(a);
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public int ComputeSize()
        {
            // Recomputes only after a setter has cleared the cached value. Example with standard
            // varint sizing: a width of 300 takes two bytes and a height of 5 takes one, so the
            // total is 1 + 2 + 1 + 1 = 5.
            if (this.cachedSize == 0)
            {
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetBoundsWidth());
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetBoundsHeight());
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
            // Tag 8 is field 1 with wire type 0 (1 << 3 | 0), and tag 16 below is field 2.
            // MergeFrom switches on these same field numbers, so the two methods must change
            // together.
            Encoding.WireFormat.WriteVarint32(stream, 8);
            Encoding.WireFormat.WriteVarint32(stream, this.GetBoundsWidth());
            Encoding.WireFormat.WriteVarint32(stream, 16);
            Encoding.WireFormat.WriteVarint32(stream, this.GetBoundsHeight());
        }
        public void MergeFrom(byte[] value)
        {
            BinaryReader gbytesStream = new BinaryReader(new MemoryStream(value));
            MergeFrom(gbytesStream , value.Length);
        }
        public void MergeFrom(BinaryReader stream, int length)
        {
            // length counts down by the byte count that each ReadVarint32 call returns. On an
            // empty array the loop never runs, and the fields keep their current values. If a
            // field appears twice, its last value wins.
            while (length > 0)
            {
                int value;
                int num2 = Encoding.WireFormat.ReadVarint32(stream, out value);
                length -= num2;
                // Dropping the low three wire-type bits leaves the field number, so tag 16 becomes
                // 2 and selects the height case.
                byte b2 = (byte)(value >> 3);
                byte b = b2;
                switch (b)
                {
                    case 1:
                        int num4 = Encoding.WireFormat.ReadVarint32(stream, out this.boundsWidth);
                        length -= num4;
                        break;

                    case 2:
                        int num3 = Encoding.WireFormat.ReadVarint32(stream, out this.boundsHeight);
                        length -= num3;
                        break;
                }
            }
        }
    }
}
