/*
 * Pairs an integer id with a string name and converts them to and from protobuf-style bytes. The
 * id is varint field 1 and the name is length-delimited field 2. The setters reset cachedSize so
 * that CalculateSize recounts, and Serialize writes the fields in the same order and with the same
 * tags that CalculateSize uses. Deserialize reads tag/value pairs until the supplied length is
 * consumed. name stays null until SetName or a read of field 2.
 */
namespace Messages.IdName
{
    using System.IO;

    public class IdNameMessage : MessageBase
    {
        /// <summary>
        /// Cached byte length. A value of 0 forces recomputation.
        /// </summary>
        private int cachedSize;
        private int id;
        private string name;

        public int GetId()
        {
            return this.id;
        }

        public void SetId(int value)
        {
            this.id = value;
            this.cachedSize = 0;
        }

        public string GetName()
        {
            return this.name;
        }

        public void SetName(string value)
        {
            this.name = value;
            this.cachedSize = 0;
        }

        public IdNameMessage()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public IdNameMessage(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.Deserialize(data);
        }

        public int CalculateSize()
        {
            // Reuses the earlier count until a setter zeroes it.
            if (0 != this.cachedSize)
            {
                return this.cachedSize;
            }
            this.cachedSize = this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(8);
            this.cachedSize = this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(this.GetId());
            // Tag 18 is field 2 with wire type 2 (2 << 3 | 2), the length-delimited type used for
            // strings. Its value size comes from ComputeStringSize rather than from the varint
            // size.
            this.cachedSize = this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(18);
            this.cachedSize = this.cachedSize + Encoding.WireFormat.ComputeStringSize(this.GetName());
            return this.cachedSize;
        }

        public byte[] Serialize()
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            this.Serialize(writer);
            return stream.ToArray();
        }

        public void Serialize(System.IO.BinaryWriter writer)
        {
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, this.GetId());
            // Must stay 18, the same tag CalculateSize counted, so that Deserialize sees field 2.
            Encoding.WireFormat.WriteVarint32(writer, 18);
            Encoding.WireFormat.WriteString(writer, this.GetName());
        }

        public void Deserialize(byte[] data)
        {
            var reader = new BinaryReader(new MemoryStream(data));
            this.Deserialize(reader, data.Length);
        }

        public void Deserialize(System.IO.BinaryReader reader, int length)
        {
            // length is reduced by each byte count the reads return, until nothing remains.
            while (length > 0)
            {
                int tag;
                var read = Encoding.WireFormat.ReadVarint32(reader, out tag);
                length -= read;
                byte field = (byte)(tag >> 3);
                switch (field)
                {
                case 1:
                    read = Encoding.WireFormat.ReadVarint32(reader, out this.id);
                    length -= read;
                    break;
                case 2:
                    // ReadString reports how many bytes it consumed, and that count is taken off
                    // length like the varint reads.
                    read = Encoding.WireFormat.ReadString(reader, out this.name);
                    length -= read;
                    break;
                }
            }
        }
    }
}
