/*
 * Stores a slot index and an item count as varint fields 1 and 2 with a tag-prefixed encoding.
 * Each setter clears cachedSize, so ComputeSize totals the bytes again on its next call.
 * WriteFields writes tag 8 and the slot index, then tag 16 and the count. MergeFrom consumes tags
 * until its byte budget runs out and overwrites the field that each tag's number selects.
 */
using System.IO;

namespace GameData.Items2
{
    public class ItemSlotData : MessageBase
    {
        /// <summary>
        /// Holds the memoized encoded length, with 0 meaning stale. The two tags guarantee that a
        /// real size is nonzero.
        /// </summary>
        private int cachedSize;

        private int slotIndex;
        private int itemCount;
        [global::System.Runtime.CompilerServices.SpecialName]
        public int GetSlotIndex()
        {
            return this.slotIndex;
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public void SetSlotIndex(int a)
        {
            this.slotIndex = a;
            this.cachedSize = 0;
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public int GetItemCount()
        {
            return this.itemCount;
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public void SetItemCount(int a)
        {
            this.itemCount = a;
            this.cachedSize = 0;
        }

        public ItemSlotData()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        /// <summary>
        /// Runs initialization through this() before the fields are read from the bytes.
        /// </summary>
        public ItemSlotData(byte[] a) : this()
        {
            MergeFrom(a);
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public int ComputeSize()
        {
            // Example with standard varint sizing: slot index 2 and item count 500 (two bytes)
            // give 1 + 1 + 1 + 2 = 5.
            if (this.cachedSize == 0)
            {
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetSlotIndex());
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetItemCount());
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
            // Tag 8 marks field 1 and tag 16 marks field 2, both with wire type 0. These numbers
            // must agree with the cases in MergeFrom.
            Encoding.WireFormat.WriteVarint32(stream, 8);
            Encoding.WireFormat.WriteVarint32(stream, this.GetSlotIndex());
            Encoding.WireFormat.WriteVarint32(stream, 16);
            Encoding.WireFormat.WriteVarint32(stream, this.GetItemCount());
        }
        public void MergeFrom(byte[] value)
        {
            BinaryReader gbytesStream = new BinaryReader(new MemoryStream(value));
            MergeFrom(gbytesStream , value.Length);
        }
        public void MergeFrom(BinaryReader stream, int length)
        {
            // length starts as the input size and drops by the bytes each read reports. Fields
            // that are missing from the input keep their prior values, and a repeated field keeps
            // its last value.
            while (length > 0)
            {
                int value;
                int num2 = Encoding.WireFormat.ReadVarint32(stream, out value);
                length -= num2;
                // Removing the three wire-type bits turns tag 16 into field 2, itemCount.
                byte b2 = (byte)(value >> 3);
                byte b = b2;
                switch (b)
                {
                    case 1:
                        int num3 = Encoding.WireFormat.ReadVarint32(stream, out this.slotIndex);
                        length -= num3;
                        break;

                    case 2:
                        int num = Encoding.WireFormat.ReadVarint32(stream, out this.itemCount);
                        length -= num;
                        break;
                }
            }
        }
    }
}
