/*
 * Holds an id and a type and encodes both as varints, id under tag 8 and type under tag 16, always
 * writing both even when they are 0. Setters clear cachedSize so GetSerializedSize recounts.
 * MergeFrom overwrites whichever of the two fields it reads and leaves the other unchanged.
 */
using System.IO;
using System.Linq;
namespace App.Messages.Tickets
{
    public class Ticket : App.Protocol.MessageBase
    {
        /// <summary>
        /// 0 means not yet computed. Two tags and two values are always counted, so a computed size
        /// is at least 4.
        /// </summary>
        private int cachedSize;
        private int id;
        private int typeValue;

        public int GetId()
        {
            return id;
        }

        public void SetId(int value)
        {
            id = value;
            cachedSize = 0;
        }

        /// <summary>
        /// Unlike an optional field, type has no presence flag, so 0 is written like any other
        /// value.
        /// </summary>
        public int type
        {
            get
            {
                return typeValue;
            }
            set
            {
                typeValue = value;
                cachedSize = 0;
            }
        }

        public Ticket()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public Ticket(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            MergeFrom(data);
        }

        public int GetSerializedSize()
        {
            if (cachedSize == 0)
            {
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetId());
                // Tag 16 is (2 << 3) | 0. With id 1 and type 2, the total is 1 + 1 + 1 + 1 = 4
                // bytes.
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(type);
            }
            return cachedSize;
        }

        public byte[] ToByteArray()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            WriteTo(writer);
            return stream.ToArray();
        }

        public void WriteTo(BinaryWriter writer)
        {
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, GetId());
            Encoding.WireFormat.WriteVarint32(writer, 16);
            Encoding.WireFormat.WriteVarint32(writer, type);
        }

        public void MergeFrom(byte[] data)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            MergeFrom(reader, data.Length);
        }

        public void MergeFrom(BinaryReader reader, int length)
        {
            while (length > 0)
            {
                int tag;
                // length falls by the bytes each read consumes, and the loop stops once this
                // message's bytes are used up.
                length -= Encoding.WireFormat.ReadVarint32(reader, out tag);
                // tag >> 3 drops the wire type, so 8 gives field 1 (id) and 16 gives field 2
                // (type).
                byte field = (byte)(tag >> 3);
                switch (field)
                {
                    case 1:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out id);
                        break;
                    case 2:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out typeValue);
                        break;
                }
            }
        }
    }
}
