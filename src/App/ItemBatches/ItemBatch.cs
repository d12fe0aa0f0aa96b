/*
 * Holds a revision number and a list of Counter2 items, and converts them to and from a
 * protobuf-style byte stream. The revision is field 1 as a varint. Each item is field 2 as a
 * length-prefixed nested message, whose size comes from the item's ComputeSize method. The setters
 * and list mutators zero cachedSize so that CalculateSize recounts on its next call. Deserialize
 * adds the decoded items to the existing list.
 */
namespace App.ItemBatches
{
    using App.Protocol;
    using App.Wire.Counter;
    using Encoding;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    public class ItemBatch : MessageBase
    {
        /// <summary>
        /// Encoded byte length, where 0 means stale. A computed value is at least two bytes (the
        /// revision tag and value), so 0 never stands for a real size.
        /// </summary>
        private int cachedSize;
        private int revision;
        private List<Counter2> items;

        public int GetRevision()
        {
            return this.revision;
        }

        public void SetRevision(int value)
        {
            this.revision = value;
            this.cachedSize = 0;
        }

        public List<Counter2> GetItems()
        {
            // ToList returns a new list, so adding to or removing from it does not alter this
            // message. The Counter2 objects inside are the same instances.
            return this.items.ToList<Counter2>();
        }

        public void SetItems(List<Counter2> value)
        {
            // Adopts the caller's list reference as the backing store.
            this.items = value;
            this.cachedSize = 0;
        }

        public int GetItemCount()
        {
            return this.items.Count;
        }

        public Counter2 GetItem(int index)
        {
            return this.items[index];
        }

        public void ReplaceItem(int index, Counter2 item)
        {
            this.items[index] = item;
            this.cachedSize = 0;
        }

        public void RemoveItemAt(int index)
        {
            this.items.RemoveAt(index);
            this.cachedSize = 0;
        }

        public void AddItem(Counter2 item)
        {
            this.items.Add(item);
            this.cachedSize = 0;
        }

        public ItemBatch()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.items = new List<Counter2>();
        }

        public ItemBatch(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            // The list is created before Deserialize, because decoding adds each item to it.
            this.items = new List<Counter2>();
            this.Deserialize(data);
        }

        public int CalculateSize()
        {
            if (this.cachedSize == 0)
            {
                this.cachedSize += WireFormat.ComputeVarint32Size(8);
                this.cachedSize += WireFormat.ComputeVarint32Size(this.GetRevision());
                foreach (Counter2 item in this.items)
                {
                    // Each item adds a one-byte tag 0x12 (field 2, length-delimited), the varint
                    // size of its length, and the length itself. A 10-byte item adds 1 + 1 + 10 =
                    // 12.
                    this.cachedSize += WireFormat.ComputeVarint32Size(0x12);
                    this.cachedSize += WireFormat.ComputeVarint32Size(item.ComputeSize());
                    this.cachedSize += item.ComputeSize();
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
            WireFormat.WriteVarint32(writer, this.GetRevision());
            foreach (Counter2 item in this.items)
            {
                WireFormat.WriteVarint32(writer, 0x12);
                // The length written here tells the reader how many bytes belong to this item.
                WireFormat.WriteVarint32(writer, item.ComputeSize());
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
            Counter2 item;
            while (remaining > 0)
            {
                // The tag's byte count comes off the budget first. Shifting the tag right by 3
                // then drops the wire-type bits and leaves the field number.
                remaining -= WireFormat.ReadVarint32(reader, out tag);
                switch ((tag >> 3))
                {
                    case 1:
                        remaining -= WireFormat.ReadVarint32(reader, out this.revision);
                        break;

                    case 2:
                        remaining -= WireFormat.ReadVarint32(reader, out length);
                        item = new Counter2();
                        // MergeFrom gets exactly length bytes to read, and the same length is
                        // subtracted from remaining so that the outer loop stays in step.
                        item.MergeFrom(reader, length);
                        remaining -= length;
                        this.items.Add(item);
                        break;
                }
            }
        }
    }
}
