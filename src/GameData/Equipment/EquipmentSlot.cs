/*
 * Encodes an owner id, a slot kind and an equip index as varint fields numbered 1, 3 and 4, with
 * no field 2. Setters and the equipIndex property clear cachedSize so that ComputeSize totals the
 * tag and value bytes again. WriteFields writes the three fields in that order. MergeFrom reads
 * each tag, shifts it right by 3 to get the field number, and overwrites the matching field,
 * leaving fields that are absent from the input unchanged.
 */
using System.IO;

namespace GameData.Equipment
{
    public class EquipmentSlot : MessageBase
    {
        /// <summary>
        /// Holds the cached encoded length, where 0 means it must be recomputed. A real size is
        /// never 0, because each of the three tags adds at least a byte.
        /// </summary>
        private int cachedSize;

        private int ownerId;
        private int slotKind;
        private int equipIndexValue;
        [global::System.Runtime.CompilerServices.SpecialName]
        public int GetOwnerId()
        {
            return this.ownerId;
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public void SetOwnerId(int a)
        {
            this.ownerId = a;
            this.cachedSize = 0;
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public int GetSlotKind()
        {
            return this.slotKind;
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public void SetSlotKind(int a)
        {
            this.slotKind = a;
            this.cachedSize = 0;
        }

        /// <summary>
        /// Travels as field 4, with tag 32.
        /// </summary>
        public int equipIndex
        {
            get
            {
                return this.equipIndexValue;
            }
            set
            {
                this.equipIndexValue = value;
                this.cachedSize = 0;
            }
        }

        public EquipmentSlot()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        /// <summary>
        /// The chained this() call runs initialization before MergeFrom fills the fields from the
        /// bytes.
        /// </summary>
        public EquipmentSlot(byte[] a) : this()
        {
            MergeFrom(a);
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public int ComputeSize()
        {
            // The tags jump from 8 to 24 and then 32 because the field numbers are 1, 3 and 4.
            // Example with small values: 1 + 1 + 1 + 1 + 1 + 1 = 6 bytes, and an owner id of 300
            // raises the total to 7.
            if (this.cachedSize == 0)
            {
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetOwnerId());
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetSlotKind());
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(32);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.equipIndex);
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
            // The tag values must keep matching the cases in MergeFrom (1, 3, 4), or the written
            // bytes would be read back into the wrong fields.
            Encoding.WireFormat.WriteVarint32(stream, 8);
            Encoding.WireFormat.WriteVarint32(stream, this.GetOwnerId());
            Encoding.WireFormat.WriteVarint32(stream, 24);
            Encoding.WireFormat.WriteVarint32(stream, this.GetSlotKind());
            Encoding.WireFormat.WriteVarint32(stream, 32);
            Encoding.WireFormat.WriteVarint32(stream, this.equipIndex);
        }
        public void MergeFrom(byte[] value)
        {
            BinaryReader gbytesStream = new BinaryReader(new MemoryStream(value));
            MergeFrom(gbytesStream , value.Length);
        }
        public void MergeFrom(BinaryReader stream, int length)
        {
            // length is the remaining byte budget, and it drops by each varint's consumed size.
            // Input of zero length leaves every field as it was.
            while (length > 0)
            {
                int value;
                int num2 = Encoding.WireFormat.ReadVarint32(stream, out value);
                length -= num2;
                // For example, tag 24 >> 3 = 3 selects slotKind. A field number of 2 matches no
                // case here.
                byte b2 = (byte)(value >> 3);
                byte b = b2;
                switch (b)
                {
                    case 1:
                        int num3 = Encoding.WireFormat.ReadVarint32(stream, out this.ownerId);
                        length -= num3;
                        break;

                    case 3:
                        int num4 = Encoding.WireFormat.ReadVarint32(stream, out this.slotKind);
                        length -= num4;
                        break;

                    case 4:
                        int num = Encoding.WireFormat.ReadVarint32(stream, out this.equipIndexValue);
                        length -= num;
                        break;
                }
            }
        }
    }
}
