/*
 * Holds a version number and a list of Character items in a protobuf-style encoding. The version
 * is field 1 as a varint. Each item is field 2 as a length-prefixed nested message, whose size
 * comes from the item's ComputeSize property. The setters and list mutators zero cachedSize so
 * that CalculateSize recounts on demand, and Serialize follows the same field order. Deserialize
 * adds the decoded items after any already present.
 */
namespace App.ItemCollections
{
    using App.Protocol;
    using App.Characters4;
    using Encoding;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    public class ItemCollection : MessageBase
    {
        /// <summary>
        /// Encoded byte length, where 0 means not computed. Any computed size is at least two
        /// bytes, so 0 cannot be confused with a result.
        /// </summary>
        private int cachedSize;
        private int version;
        private List<Character> items;

        public int GetVersion()
        {
            return this.version;
        }

        public void SetVersion(int value)
        {
            this.version = value;
            this.cachedSize = 0;
        }

        public List<Character> GetItems()
        {
            // ToList returns a separate list, so its changes do not reach this message or reset
            // its cache. The elements themselves are shared.
            return this.items.ToList<Character>();
        }

        public void SetItems(List<Character> value)
        {
            // Stores the caller's list reference directly as the backing store.
            this.items = value;
            this.cachedSize = 0;
        }

        public int GetItemCount()
        {
            return this.items.Count;
        }

        public Character GetItem(int index)
        {
            return this.items[index];
        }

        public void ReplaceItem(int index, Character item)
        {
            this.items[index] = item;
            this.cachedSize = 0;
        }

        public void RemoveItemAt(int index)
        {
            this.items.RemoveAt(index);
            this.cachedSize = 0;
        }

        public void AddItem(Character item)
        {
            this.items.Add(item);
            this.cachedSize = 0;
        }

        public ItemCollection()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.items = new List<Character>();
        }

        public ItemCollection(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            // The items list must exist before Deserialize, because each decoded item is added to
            // it.
            this.items = new List<Character>();
            this.Deserialize(data);
        }

        public int CalculateSize()
        {
            if (this.cachedSize == 0)
            {
                // Tag 8 (field 1, varint) takes one byte. A version of 1 therefore measures 2
                // bytes before any items are counted.
                this.cachedSize += WireFormat.ComputeVarint32Size(8);
                this.cachedSize += WireFormat.ComputeVarint32Size(this.GetVersion());
                foreach (Character item in this.items)
                {
                    // Each item adds a one-byte tag 0x12, the varint size of its length, and the
                    // item's own bytes. A 200-byte item adds 1 + 2 + 200 = 203, because 200 needs
                    // two varint bytes.
                    this.cachedSize += WireFormat.ComputeVarint32Size(0x12);
                    this.cachedSize += WireFormat.ComputeVarint32Size(item.ComputeSize);
                    this.cachedSize += item.ComputeSize;
                }
            }
            return this.cachedSize;
        }

        public byte[] Serialize()
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output);
            this.Serialize(writer);
            return output.ToArray();
        }

        public void Serialize(BinaryWriter writer)
        {
            WireFormat.WriteVarint32(writer, 8);
            WireFormat.WriteVarint32(writer, this.GetVersion());
            foreach (Character item in this.items)
            {
                WireFormat.WriteVarint32(writer, 0x12);
                // The length prefix has to equal the number of bytes that WriteTo emits, because
                // the reader uses it as that item's budget.
                WireFormat.WriteVarint32(writer, item.ComputeSize);
                item.WriteTo(writer);
            }
        }

        public void Deserialize(byte[] data)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            this.Deserialize(reader, data.Length);
        }

        public void Deserialize(BinaryReader reader, int remaining)
        {
            int tag;
            int length;
            Character item;
            while (remaining > 0)
            {
                // Each read reports how many bytes it consumed, so remaining shrinks to match the
                // stream.
                remaining -= WireFormat.ReadVarint32(reader, out tag);
                switch ((tag >> 3))
                {
                    case 1:
                        remaining -= WireFormat.ReadVarint32(reader, out this.version);
                        break;

                    case 2:
                        remaining -= WireFormat.ReadVarint32(reader, out length);
                        item = new Character();
                        // MergeFrom consumes length bytes, and remaining is reduced by the same
                        // length to keep both counts aligned.
                        item.MergeFrom(reader, length);
                        remaining -= length;
                        this.items.Add(item);
                        break;
                }
            }
        }
    }
}
