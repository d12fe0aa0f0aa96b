/*
 * Pairs a slot number with an equipIndex as fields 1 and 2 of a tagged varint message. Loadout2
 * embeds it as a length-prefixed item: it calls ByteSize to get the prefix and WriteTo or
 * MergeFrom for the body.
 */
using System.IO;

namespace Game.LoadoutEntries
{
    public class LoadoutEntry : App.Protocol.MessageBase
    {
        /// <summary>
        /// Zero means stale. The slot and equipIndex setters clear it, and Loadout2 reads it
        /// through ByteSize when sizing its entries.
        /// </summary>
        private int cachedSize;
        private int slotValue;
        public int slot
        {
            get
            {
                return this.slotValue;
            }
            set
            {
                this.slotValue = value;
                this.cachedSize = 0;
            }
        }
        private int equipIndexValue;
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

        public LoadoutEntry()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public LoadoutEntry(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.FromBytes(data);
        }

        public int ByteSize()
        {
            if (this.cachedSize == 0)
            {
                // Slot 3 and equipIndex 5 as one-byte varints give 1 + 1 + 1 + 1 = 4 bytes.
                // Loadout2 then writes that 4 as this entry's length prefix.
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.slot);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.equipIndex);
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
            Encoding.WireFormat.WriteVarint32(writer, this.slot);
            Encoding.WireFormat.WriteVarint32(writer, 16);
            Encoding.WireFormat.WriteVarint32(writer, this.equipIndex);
        }

        public void FromBytes(byte[] data)
        {
            BinaryReader binaryReader = new BinaryReader(new MemoryStream(data));
            this.MergeFrom(binaryReader, data.Length);
        }

        public void MergeFrom(BinaryReader binaryReader, int length)
        {
            // When Loadout2 calls this, length is the prefix it read just before. The loop then
            // ends at this entry's last byte, provided the reads consume exactly that many bytes,
            // and leaves the shared reader at the next outer tag.
            while (length > 0)
            {
                int tag;
                length -= Encoding.WireFormat.ReadVarint32(binaryReader, out tag);
                // Dropping the three wire-type bits leaves the field number: 8 becomes 1 and 16
                // becomes 2.
                byte fieldNumber = (byte)(tag >> 3);
                switch (fieldNumber)
                {
                    case 1:
                        length -= Encoding.WireFormat.ReadVarint32(binaryReader, out this.slotValue);
                        break;
                    case 2:
                        length -= Encoding.WireFormat.ReadVarint32(binaryReader, out this.equipIndexValue);
                        break;
                }
            }
        }

    }
}
