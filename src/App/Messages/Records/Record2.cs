/*
 * Encodes a record made of an id, two repeated nested-message lists and an optional integer type,
 * in field order 1 to 4. The id is always written. Each chunk and attribute is written as a tag,
 * its length and its body, and the type is written only when hasType is set. Every mutator,
 * including the type setter, clears cachedSize, and the size count walks the fields in the same
 * order as WriteTo. MergeFrom overwrites id and type and appends to both lists.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace App.Messages.Records
{
    public class Record2 : App.Protocol.MessageBase
    {
        /// <summary>
        /// 0 means not yet computed. The id is always counted, so a computed size is never 0.
        /// </summary>
        private int cachedSize;
        private int id;
        private List<App.Messages.Status.StatusMessage> chunks;
        private List<App.Protocol.Inventory2.ItemQuota> attributes;
        /// <summary>
        /// Marks whether type should be encoded. The type setter or a field-4 read sets it, and
        /// nothing here clears it, so assigning 0 still causes the field to be written.
        /// </summary>
        private bool hasType;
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

        public List<App.Messages.Status.StatusMessage> GetChunks()
        {
            // Returns a copy of the list, but the chunk objects are shared.
            return chunks.ToList();
        }

        public void SetChunks(List<App.Messages.Status.StatusMessage> value)
        {
            // Keeps the caller's list, not a copy. A null list makes the list members and encoding
            // fail.
            chunks = value;
            cachedSize = 0;
        }

        public int GetChunkCount()
        {
            return chunks.Count;
        }

        public App.Messages.Status.StatusMessage GetChunk(int index)
        {
            return chunks[index];
        }

        public void SetChunk(int index, App.Messages.Status.StatusMessage chunk)
        {
            chunks[index] = chunk;
            cachedSize = 0;
        }

        public void RemoveChunk(int index)
        {
            chunks.RemoveAt(index);
            cachedSize = 0;
        }

        public void AddChunk(App.Messages.Status.StatusMessage chunk)
        {
            chunks.Add(chunk);
            cachedSize = 0;
        }

        public List<App.Protocol.Inventory2.ItemQuota> GetAttributes()
        {
            // Returns a copy of the list, but the attribute objects are the same instances.
            return attributes.ToList();
        }

        public void SetAttributes(List<App.Protocol.Inventory2.ItemQuota> value)
        {
            attributes = value;
            cachedSize = 0;
        }

        public int GetAttributeCount()
        {
            return attributes.Count;
        }

        public App.Protocol.Inventory2.ItemQuota GetAttribute(int index)
        {
            return attributes[index];
        }

        public void SetAttribute(int index, App.Protocol.Inventory2.ItemQuota attribute)
        {
            attributes[index] = attribute;
            cachedSize = 0;
        }

        public void RemoveAttribute(int index)
        {
            attributes.RemoveAt(index);
            cachedSize = 0;
        }

        public void AddAttribute(App.Protocol.Inventory2.ItemQuota attribute)
        {
            attributes.Add(attribute);
            cachedSize = 0;
        }

        /// <summary>
        /// Reading returns 0 when type was never set, which looks the same as an explicit 0. Only
        /// encoding tells the two apart, through hasType.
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
                hasType = true;
                cachedSize = 0;
            }
        }

        public Record2()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            chunks = new List<App.Messages.Status.StatusMessage>();
            attributes = new List<App.Protocol.Inventory2.ItemQuota>();
        }

        public Record2(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            chunks = new List<App.Messages.Status.StatusMessage>();
            attributes = new List<App.Protocol.Inventory2.ItemQuota>();
            MergeFrom(data);
        }

        public int GetSerializedSize()
        {
            if (cachedSize == 0)
            {
                // Tag 8 is field 1 with wire type varint. The id is always counted, even when it
                // is 0.
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetId());
                foreach (App.Messages.Status.StatusMessage chunk in chunks)
                {
                    // Tag 18 = (2 << 3) | 2 marks a chunk. Each chunk adds its tag, a length
                    // varint and the body, so a 10-byte chunk adds 1 + 1 + 10 = 12.
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(18);
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(chunk.ComputeSize());
                    cachedSize += chunk.ComputeSize();
                }
                foreach (App.Protocol.Inventory2.ItemQuota attribute in attributes)
                {
                    // Tag 26 = (3 << 3) | 2 marks an attribute, which is counted the same way as a
                    // chunk.
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(26);
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(attribute.ComputeSize());
                    cachedSize += attribute.ComputeSize();
                }
                if (hasType)
                {
                    // Tag 32 = (4 << 3) | 0. A type of 7 adds two bytes, and nothing is added when
                    // hasType is false.
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(32);
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(type);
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
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, GetId());
            foreach (App.Messages.Status.StatusMessage chunk in chunks)
            {
                Encoding.WireFormat.WriteVarint32(writer, 18);
                // The length prefix must equal what chunk.Encode writes, or the reader will
                // misplace the next tag.
                Encoding.WireFormat.WriteVarint32(writer, chunk.ComputeSize());
                chunk.Encode(writer);
            }
            foreach (App.Protocol.Inventory2.ItemQuota attribute in attributes)
            {
                Encoding.WireFormat.WriteVarint32(writer, 26);
                Encoding.WireFormat.WriteVarint32(writer, attribute.ComputeSize());
                // Attributes use WriteTo rather than Encode, so the prefix from ComputeSize must
                // match WriteTo's output.
                attribute.WriteTo(writer);
            }
            if (hasType)
            {
                Encoding.WireFormat.WriteVarint32(writer, 32);
                Encoding.WireFormat.WriteVarint32(writer, type);
            }
        }

        public void MergeFrom(byte[] data)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            MergeFrom(reader, data.Length);
        }

        public void MergeFrom(BinaryReader reader, int length)
        {
            // The cached size is cleared before reading, because appended entries and overwritten
            // fields change the encoded length.
            cachedSize = 0;
            while (length > 0)
            {
                int tag;
                length -= Encoding.WireFormat.ReadVarint32(reader, out tag);
                byte field = (byte)(tag >> 3);
                switch (field)
                {
                    case 1:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out id);
                        break;
                    case 2:
                        int chunkLength;
                        length -= Encoding.WireFormat.ReadVarint32(reader, out chunkLength);
                        // Rejects a negative length, or one longer than what remains of this
                        // record.
                        if (chunkLength < 0 || chunkLength > length)
                        {
                            throw new InvalidDataException("Nested message length out of range.");
                        }
                        App.Messages.Status.StatusMessage chunk = new App.Messages.Status.StatusMessage();
                        // The chunk is decoded from exactly chunkLength bytes of the shared
                        // reader, and then length drops by the same amount.
                        chunk.Decode(reader, chunkLength);
                        length -= chunkLength;
                        chunks.Add(chunk);
                        break;
                    case 3:
                        int attributeLength;
                        length -= Encoding.WireFormat.ReadVarint32(reader, out attributeLength);
                        if (attributeLength < 0 || attributeLength > length)
                        {
                            throw new InvalidDataException("Nested message length out of range.");
                        }
                        App.Protocol.Inventory2.ItemQuota attribute = new App.Protocol.Inventory2.ItemQuota();
                        // Attributes get the same bounded read, through MergeFrom on a fresh
                        // ItemQuota.
                        attribute.MergeFrom(reader, attributeLength);
                        length -= attributeLength;
                        attributes.Add(attribute);
                        break;
                    case 4:
                        // This reads straight into typeValue, bypassing the setter, so hasType is
                        // set by hand to get the value written again on encode.
                        length -= Encoding.WireFormat.ReadVarint32(reader, out typeValue);
                        hasType = true;
                        break;
                }
            }
        }
    }
}
