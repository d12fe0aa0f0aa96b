/*
 * Represents an inventory item with uid, name, itemId and quantity, encoded as four tagged fields
 * of which only the name is not a varint. The property setters and SetQuantity clear cachedSize.
 * ByteSize, WriteTo and MergeFrom each walk fields 1 to 4 in the same order. The constructor that
 * takes bytes fills the fields through FromBytes.
 */
using System.IO;

namespace Game.Items5
{
    public class InventoryItem : App.Protocol.MessageBase
    {
        /// <summary>
        /// Cached result of ByteSize. Zero forces a recomputation, and every setter restores zero.
        /// </summary>
        private int cachedSize;
        private int uidValue;
        public int uid
        {
            get
            {
                return uidValue;
            }
            set
            {
                uidValue = value;
                cachedSize = 0;
            }
        }
        /// <summary>
        /// Stays null until it is assigned or read from bytes.
        /// </summary>
        private string nameValue;
        public string name
        {
            get
            {
                return nameValue;
            }
            set
            {
                nameValue = value;
                cachedSize = 0;
            }
        }
        private int itemIdValue;
        public int itemId
        {
            get
            {
                return itemIdValue;
            }
            set
            {
                itemIdValue = value;
                cachedSize = 0;
            }
        }
        /// <summary>
        /// Reached through GetQuantity and SetQuantity rather than a property. MergeFrom writes
        /// this field directly, which bypasses SetQuantity.
        /// </summary>
        private int quantity;

        public int GetQuantity()
        {
            return quantity;
        }
        public void SetQuantity(int newQuantity)
        {
            quantity = newQuantity;
            cachedSize = 0;
        }

        public InventoryItem()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public InventoryItem(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            FromBytes(data);
        }

        public int ByteSize()
        {
            if (this.cachedSize == 0)
            {
                // With one-byte varints and lengths, uid 5, a three-character ASCII name, itemId
                // 20 and quantity 2 take 2 + (1 + ComputeStringSize) + 2 + 2 bytes.
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(uid);
                // 18 is field 2 with wire type 2 (2 << 3 | 2), the length-delimited form used for
                // the string. The other tags here use wire type 0.
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(18);
                this.cachedSize += Encoding.WireFormat.ComputeStringSize(name);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(itemId);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(32);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetQuantity());
            }
            return this.cachedSize;
        }

        public byte[] ToBytes()
        {
            // The stream is filled by WriteTo and copied out with ToArray, so the array holds
            // exactly the bytes written.
            MemoryStream memoryStream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(memoryStream);
            this.WriteTo(writer);
            return memoryStream.ToArray();
        }

        public void WriteTo(BinaryWriter writer)
        {
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, this.uid);
            Encoding.WireFormat.WriteVarint32(writer, 18);
            Encoding.WireFormat.WriteString(writer, this.name);
            Encoding.WireFormat.WriteVarint32(writer, 24);
            Encoding.WireFormat.WriteVarint32(writer, this.itemId);
            Encoding.WireFormat.WriteVarint32(writer, 32);
            Encoding.WireFormat.WriteVarint32(writer, this.GetQuantity());
        }

        public void FromBytes(byte[] buffer)
        {
            BinaryReader binaryReader = new BinaryReader(new MemoryStream(buffer));
            this.MergeFrom(binaryReader, buffer.Length);
        }

        public void MergeFrom(BinaryReader binaryReader, int length)
        {
            int tag;
            // Each pass reads one tag and then the value its field number selects. length drops by
            // every count returned, and the loop stops once it is used up.
            while (length > 0)
            {
                length -= Encoding.WireFormat.ReadVarint32(binaryReader, out tag);
                byte fieldNumber = (byte)(tag >> 3);
                switch (fieldNumber)
                {
                    case 1:
                        length -= Encoding.WireFormat.ReadVarint32(binaryReader, out this.uidValue);
                        break;
                    case 2:
                        // ReadString's returned byte count is subtracted like the varint reads, so
                        // length stays aligned with what remains.
                        length -= Encoding.WireFormat.ReadString(binaryReader, out this.nameValue);
                        break;
                    case 3:
                        length -= Encoding.WireFormat.ReadVarint32(binaryReader, out this.itemIdValue);
                        break;
                    case 4:
                        length -= Encoding.WireFormat.ReadVarint32(binaryReader, out this.quantity);
                        break;
                }
            }
        }
    }
}
