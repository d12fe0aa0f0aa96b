/*
 * Encodes a type and a value integer as fields 1 and 2, each written as a varint after its tag.
 * The property setters clear cachedSize, so ByteSize recomputes only after a change. FromBytes
 * feeds the whole buffer to MergeFrom.
 */
using System.IO;

namespace Game.Modifiers
{
    public class Modifier : App.Protocol.MessageBase
    {
        /// <summary>
        /// Zero means the size must be recomputed. Both property setters reset it.
        /// </summary>
        private int cachedSize;
        private int typeValue;
        public int type
        {
            get
            {
                return this.typeValue;
            }
            set
            {
                this.typeValue = value;
                this.cachedSize = 0;
            }
        }
        private int modifierValue;
        public int value
        {
            get
            {
                return this.modifierValue;
            }
            set
            {
                this.modifierValue = value;
                this.cachedSize = 0;
            }
        }

        public Modifier()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public Modifier(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.FromBytes(data);
        }

        public int ByteSize()
        {
            if (this.cachedSize == 0)
            {
                // Tag 8 is field 1 and tag 16 is field 2 (field << 3, wire type 0). With type 4
                // and value 20 in one-byte varints, the total is 4 bytes.
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.type);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.value);
            }
            return this.cachedSize;
        }

        public byte[] ToBytes()
        {
            MemoryStream memoryStream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(memoryStream);
            // WriteTo fills the stream, and ToArray copies out only the written bytes.
            this.WriteTo(writer);
            return memoryStream.ToArray();
        }

        public void WriteTo(BinaryWriter writer)
        {
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, this.type);
            Encoding.WireFormat.WriteVarint32(writer, 16);
            Encoding.WireFormat.WriteVarint32(writer, this.value);
        }

        public void FromBytes(byte[] buffer)
        {
            BinaryReader binaryReader = new BinaryReader(new MemoryStream(buffer));
            this.MergeFrom(binaryReader, buffer.Length);
        }

        public void MergeFrom(BinaryReader reader, int length)
        {
            int tag;
            // length shrinks by every count a read returns. An empty buffer skips the loop and
            // leaves type and value at zero.
            while (length > 0)
            {
                length -= Encoding.WireFormat.ReadVarint32(reader, out tag);
                byte fieldNumber = (byte)(tag >> 3);
                // Field 1 sets typeValue and field 2 sets modifierValue. If a field appears twice,
                // the last occurrence wins.
                switch (fieldNumber)
                {
                    case 1:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.typeValue);
                        break;
                    case 2:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.modifierValue);
                        break;
                }
            }
        }

    }
}
