/*
 * Encodes a list of nested App.Wire.Label.Label2 messages and no other fields, writing each entry
 * as tag 10, its length and its body. The list methods and setters reset cachedSize so the size is
 * recounted lazily. MergeFrom appends every field-1 entry it reads to the existing items.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace App.Messages.EntryLists
{
    public class EntryList2 : App.Protocol.MessageBase
    {
        /// <summary>
        /// 0 means not yet computed. An empty list also sums to 0, so its size is recomputed on
        /// every call, which costs nothing because the loop does not run.
        /// </summary>
        private int cachedSize;
        private List<App.Wire.Label.Label2> items;

        public List<App.Wire.Label.Label2> GetItems()
        {
            // Returns a copy of the list, but the Label2 objects inside are the same instances.
            return items.ToList();
        }

        public void SetItems(List<App.Wire.Label.Label2> value)
        {
            // Stores the given list itself, not a copy. It must not be null, because every other
            // member dereferences it.
            items = value;
            cachedSize = 0;
        }

        public int GetItemCount()
        {
            return items.Count;
        }

        public App.Wire.Label.Label2 GetItem(int index)
        {
            return items[index];
        }

        public void SetItem(int index, App.Wire.Label.Label2 item)
        {
            items[index] = item;
            cachedSize = 0;
        }

        public void RemoveItem(int index)
        {
            items.RemoveAt(index);
            cachedSize = 0;
        }

        public void AddItem(App.Wire.Label.Label2 item)
        {
            items.Add(item);
            cachedSize = 0;
        }

        public EntryList2()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            items = new List<App.Wire.Label.Label2>();
        }

        public EntryList2(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            items = new List<App.Wire.Label.Label2>();
            MergeFrom(data);
        }

        public int GetSerializedSize()
        {
            if (cachedSize == 0)
            {
                foreach (App.Wire.Label.Label2 item in items)
                {
                    // Tag 10 is (1 << 3) | 2: field 1, length-delimited. An item with a 4-byte
                    // body adds 1 + 1 + 4 = 6.
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(10);
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(item.ComputeSize());
                    cachedSize += item.ComputeSize();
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
            foreach (App.Wire.Label.Label2 item in items)
            {
                Encoding.WireFormat.WriteVarint32(writer, 10);
                // This prefix must match what item.WriteTo produces, since the reader uses it to
                // find where the item ends.
                Encoding.WireFormat.WriteVarint32(writer, item.ComputeSize());
                item.WriteTo(writer);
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
                        int itemLength;
                        length -= Encoding.WireFormat.ReadVarint32(reader, out itemLength);
                        // Rejects a negative length, or one that runs past the bytes left for this
                        // list.
                        if (itemLength < 0 || itemLength > length)
                        {
                            throw new InvalidDataException("Nested message length out of range.");
                        }
                        App.Wire.Label.Label2 item = new App.Wire.Label.Label2();
                        // The nested MergeFrom fills a fresh Label2 from exactly itemLength bytes
                        // of the shared reader. length is then reduced by the same count to stay
                        // in step with the stream.
                        item.MergeFrom(reader, itemLength);
                        length -= itemLength;
                        items.Add(item);
                        cachedSize = 0;
                        break;
                }
            }
        }
    }
}
