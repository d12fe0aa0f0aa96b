/*
 * Encodes a list of nested NoticeMessage parts as repeated field 1, writing each part as tag 10,
 * its body length and the body produced by Encode. Mutators reset cachedSize so the size is summed
 * lazily. MergeFrom decodes each part from exactly its declared length and appends it, leaving
 * existing parts in place.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace App.Messages.PartLists
{
    public class PartList : App.Protocol.MessageBase
    {
        /// <summary>
        /// 0 means not yet computed. An empty list also totals 0, so its size is simply recomputed
        /// on each call.
        /// </summary>
        private int cachedSize;
        private List<App.Messages.Notice2.NoticeMessage> parts;

        public List<App.Messages.Notice2.NoticeMessage> GetParts()
        {
            // Returns a copy of the list, but the parts inside are the same objects.
            return parts.ToList();
        }

        public void SetParts(List<App.Messages.Notice2.NoticeMessage> value)
        {
            // Stores the given list itself, shared with the caller. A null list would make the
            // other members fail.
            parts = value;
            cachedSize = 0;
        }

        public int GetPartCount()
        {
            return parts.Count;
        }

        public App.Messages.Notice2.NoticeMessage GetPart(int index)
        {
            return parts[index];
        }

        public void SetPart(int index, App.Messages.Notice2.NoticeMessage part)
        {
            parts[index] = part;
            cachedSize = 0;
        }

        public void RemovePart(int index)
        {
            parts.RemoveAt(index);
            cachedSize = 0;
        }

        public void AddPart(App.Messages.Notice2.NoticeMessage part)
        {
            parts.Add(part);
            cachedSize = 0;
        }

        public PartList()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            parts = new List<App.Messages.Notice2.NoticeMessage>();
        }

        public PartList(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            parts = new List<App.Messages.Notice2.NoticeMessage>();
            MergeFrom(data);
        }

        public int GetSerializedSize()
        {
            if (cachedSize == 0)
            {
                foreach (App.Messages.Notice2.NoticeMessage part in parts)
                {
                    // Each part costs tag 10 (field 1, length-delimited), the varint of
                    // ComputeSize and the body. Two parts of 3 and 200 bytes give 1 + 1 + 3 plus 1
                    // + 2 + 200, which is 208.
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(10);
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(part.ComputeSize());
                    cachedSize += part.ComputeSize();
                }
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
            foreach (App.Messages.Notice2.NoticeMessage part in parts)
            {
                Encoding.WireFormat.WriteVarint32(writer, 10);
                // Decoders rely on this prefix to find the end of the part, so ComputeSize must
                // equal what Encode writes.
                Encoding.WireFormat.WriteVarint32(writer, part.ComputeSize());
                part.Encode(writer);
            }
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
                length -= Encoding.WireFormat.ReadVarint32(reader, out tag);
                byte field = (byte)(tag >> 3);
                switch (field)
                {
                    case 1:
                        int partLength;
                        length -= Encoding.WireFormat.ReadVarint32(reader, out partLength);
                        // Negative lengths, and lengths past the bytes left for this list, are
                        // refused before decoding.
                        if (partLength < 0 || partLength > length)
                        {
                            throw new InvalidDataException("Nested message length out of range.");
                        }
                        App.Messages.Notice2.NoticeMessage part = new App.Messages.Notice2.NoticeMessage();
                        // Decode reads from the same reader, bounded by partLength. Subtracting
                        // partLength afterwards keeps length aligned with the stream position.
                        part.Decode(reader, partLength);
                        length -= partLength;
                        parts.Add(part);
                        cachedSize = 0;
                        break;
                }
            }
        }
    }
}
