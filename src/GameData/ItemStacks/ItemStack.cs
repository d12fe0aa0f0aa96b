/*
 * Encodes a slot, an item id and a count as varint fields 1, 2 and 3 in a tag-prefixed binary
 * form. The setters and the itemId property clear cachedSize, and ComputeSize recounts once it is
 * 0. WriteFields emits the fields in number order. MergeFrom starts by clearing the cached size,
 * because it writes the backing fields directly and never goes through the setters. It then
 * overwrites whichever fields appear in the input.
 */
using System.IO;

namespace GameData.ItemStacks
{
    public class ItemStack : MessageBase
    {
        /// <summary>
        /// Caches the encoded length, with 0 meaning not yet computed. A computed value is at least
        /// 6, since every field has a one-byte tag and at least one value byte.
        /// </summary>
        private int cachedSize;

        private int stackSlot;
        private int itemIdValue;
        private int stackCount;
        [global::System.Runtime.CompilerServices.SpecialName]
        public int GetStackSlot()
        {
            return this.stackSlot;
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public void SetStackSlot(int a)
        {
            this.stackSlot = a;
            this.cachedSize = 0;
        }

        /// <summary>
        /// Field 2 on the wire, with tag 16.
        /// </summary>
        public int itemId
        {
            get
            {
                return this.itemIdValue;
            }
            set
            {
                this.itemIdValue = value;
                this.cachedSize = 0;
            }
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public int GetStackCount()
        {
            return this.stackCount;
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public void SetStackCount(int a)
        {
            this.stackCount = a;
            this.cachedSize = 0;
        }

        public ItemStack()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        /// <summary>
        /// Chains to this() so that initialization runs before the bytes are merged.
        /// </summary>
        public ItemStack(byte[] a) : this()
        {
            MergeFrom(a);
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public int ComputeSize()
        {
            // Example with standard varint sizing: slot 3, item id 1000 (two bytes) and count 64
            // give 1 + 1 + 1 + 2 + 1 + 1 = 7.
            if (this.cachedSize == 0)
            {
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetStackSlot());
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.itemId);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetStackCount());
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
            // Tags 8, 16 and 24 are field numbers 1 to 3 shifted left by 3 with wire type 0, and
            // the switch in MergeFrom depends on them.
            Encoding.WireFormat.WriteVarint32(stream, 8);
            Encoding.WireFormat.WriteVarint32(stream, this.GetStackSlot());
            Encoding.WireFormat.WriteVarint32(stream, 16);
            Encoding.WireFormat.WriteVarint32(stream, this.itemId);
            Encoding.WireFormat.WriteVarint32(stream, 24);
            Encoding.WireFormat.WriteVarint32(stream, this.GetStackCount());
        }
        public void MergeFrom(byte[] value)
        {
            BinaryReader gbytesStream = new BinaryReader(new MemoryStream(value));
            MergeFrom(gbytesStream , value.Length);
        }
        public void MergeFrom(BinaryReader stream, int length)
        {
            // Reset first because the cases below write stackSlot, itemIdValue and stackCount
            // directly. Without this, ComputeSize could return the length cached before the merge.
            this.cachedSize = 0;
            // The byte budget shrinks by the size of every tag and value read, and the loop ends
            // when it reaches zero or below. An empty input changes nothing beyond the cache
            // reset.
            while (length > 0)
            {
                int value;
                int num2 = Encoding.WireFormat.ReadVarint32(stream, out value);
                length -= num2;
                // The low three bits are the wire type, so tag 24 becomes field 3, stackCount.
                byte b2 = (byte)(value >> 3);
                byte b = b2;
                switch (b)
                {
                    case 1:
                        int num5 = Encoding.WireFormat.ReadVarint32(stream, out this.stackSlot);
                        length -= num5;
                        break;

                    case 2:
                        int num4 = Encoding.WireFormat.ReadVarint32(stream, out this.itemIdValue);
                        length -= num4;
                        break;

                    case 3:
                        int num3 = Encoding.WireFormat.ReadVarint32(stream, out this.stackCount);
                        length -= num3;
                        break;
                }
            }
        }
    }
}
