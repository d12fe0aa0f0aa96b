/*
 * Holds a version number and an ordered list of strings and converts them to and from
 * protobuf-style bytes. The version is varint field 1, and each string is its own repeated field 2
 * entry. Every list mutator and setter zeroes cachedSize so CalculateSize recounts. Serialize
 * writes the version once and then one tag/string pair per item, in list order. Deserialize
 * appends every field 2 it meets and skips other field numbers by their wire type, so unknown
 * varint, 64-bit, length-delimited and 32-bit fields do not stop the read.
 */
namespace Messages.Items
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    public class StringListMessage : MessageBase
    {
        private int cachedSize;
        private int version;
        /// <summary>
        /// Created in both constructors before anything else uses it. Deserialize appends to it, so
        /// it must already exist.
        /// </summary>
        private List<System.String> items;

        public int GetVersion()
        {
            return this.version;
        }

        public void SetVersion(int value)
        {
            this.version = value;
            this.cachedSize = 0;
        }

        public List<System.String> GetItems()
        {
            // ToList returns a new list, so changes to the result do not reach this message.
            return this.items.ToList();
        }

        public void SetItems(List<System.String> value)
        {
            // Keeps the caller's list itself, not a copy.
            this.items = value;
            this.cachedSize = 0;
        }

        public int GetItemCount()
        {
            return this.items.Count;
        }

        public System.String GetItem(int index)
        {
            return this.items[index];
        }

        public void SetItem(int index, System.String item)
        {
            this.items[index] = item;
            this.cachedSize = 0;
        }

        public void RemoveItem(int index)
        {
            this.items.RemoveAt(index);
            this.cachedSize = 0;
        }

        public void AddItem(System.String item)
        {
            this.items.Add(item);
            this.cachedSize = 0;
        }

        public StringListMessage()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.items = new List<System.String>();
        }

        public StringListMessage(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            // Must come before Deserialize, which calls items.Add on each string it reads.
            this.items = new List<System.String>();
            this.Deserialize(data);
        }

        public int CalculateSize()
        {
            if (0 != this.cachedSize)
            {
                return this.cachedSize;
            }
            this.cachedSize = this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(8);
            this.cachedSize = this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(this.GetVersion());
            // Each item costs a one-tag header plus its string size. With no items, only the
            // version is counted.
            foreach (var entry in this.items)
            {
                var item = entry;
                this.cachedSize = this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(18);
                this.cachedSize = this.cachedSize + Encoding.WireFormat.ComputeStringSize(item);
            }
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
            Encoding.WireFormat.WriteVarint32(writer, this.GetVersion());
            foreach (var entry in this.items)
            {
                var item = entry;
                // Tag 18 is field 2 as length-delimited (2 << 3 | 2), repeated once per item.
                Encoding.WireFormat.WriteVarint32(writer, 18);
                Encoding.WireFormat.WriteString(writer, item);
            }
        }

        public void Deserialize(byte[] data)
        {
            var reader = new BinaryReader(new MemoryStream(data));
            this.Deserialize(reader, data.Length);
        }

        public void Deserialize(System.IO.BinaryReader reader, int length)
        {
            while (length > 0)
            {
                int tag;
                var read = Encoding.WireFormat.ReadVarint32(reader, out tag);
                length -= read;
                byte field = (byte)(tag >> 3);
                System.String item;
                switch (field)
                {
                case 1:
                    read = Encoding.WireFormat.ReadVarint32(reader, out this.version);
                    length -= read;
                    break;
                case 2:
                    read = Encoding.WireFormat.ReadString(reader, out item);
                    length -= read;
                    // Items are appended, so a message that is deserialized twice keeps the
                    // strings from both reads.
                    this.items.Add(item);
                    break;
                default:
                    // The wire type sits in the low three bits. For example, tag 29 is field 3
                    // with type 5, so 4 bytes are skipped.
                    int wireType = tag & 7;
                    int skipped;
                    if (wireType == 0)
                    {
                        length -= Encoding.WireFormat.ReadVarint32(reader, out skipped);
                    }
                    else if (wireType == 1)
                    {
                        reader.ReadBytes(8);
                        length -= 8;
                    }
                    else if (wireType == 2)
                    {
                        // For a length-delimited field, the prefix gives the payload size. With a
                        // 1-byte prefix of 5, five bytes are skipped and length drops by 6.
                        read = Encoding.WireFormat.ReadVarint32(reader, out skipped);
                        reader.ReadBytes(skipped);
                        length -= read + skipped;
                    }
                    else if (wireType == 5)
                    {
                        reader.ReadBytes(4);
                        length -= 4;
                    }
                    break;
                }
            }
        }
    }
}
