/*
 * Holds only a repeated list of ProfileRecord sub-messages, each encoded as field 2 with a length
 * prefix, and converts it to and from bytes. List mutators and the Items setter set _cachedSize to
 * 0, and ComputeSize sums the tag, prefix and body for each record. Deserialize reads the records
 * back under a byte budget and appends them.
 */
using System.Linq;

namespace ListedItemProto
{
    public class ItemList2 : App.Protocol.MessageBase
    {
        /// <summary>
        /// 0 marks the size as stale. With an empty list the computed size is itself 0, so it is
        /// simply recomputed, again to 0, on each call.
        /// </summary>
        private int _cachedSize = 0;
        private System.Collections.Generic.List<App.Messages.Profile.ProfileRecord> _items = new System.Collections.Generic.List<App.Messages.Profile.ProfileRecord>();

        public System.Collections.Generic.List<App.Messages.Profile.ProfileRecord> Items
        {
            get
            {
                // Returns a copy; edits to it do not reach this message.
                return _items.ToList();
            }

            set
            {
                _items = value;
                _cachedSize = 0;
            }
        }

        public int GetItemCount()
        {
            return _items.Count;
        }

        public App.Messages.Profile.ProfileRecord GetItem(int index)
        {
            return _items[index];
        }

        public void SetItem(int index, App.Messages.Profile.ProfileRecord val)
        {
            _items[index] = val;
            _cachedSize = 0;
        }

        public void RemoveItemAt(int index)
        {
            _items.RemoveAt(index);
            _cachedSize = 0;
        }

        public void AddItem(App.Messages.Profile.ProfileRecord val)
        {
            _items.Add(val);
            _cachedSize = 0;
        }

        public ItemList2()
        {
        }

        public ItemList2(byte[] data)
        {
            // Parsed records are appended to the empty list created by the field initializer.
            Deserialize(data);
        }

        public int ComputeSize()
        {
            if (_cachedSize == 0)
            {
                // With no items nothing is counted or written, so an empty list serializes to zero
                // bytes.
                foreach (var item in _items)
                {
                    // 0x12 is field 2 << 3 | wire type 2; this message writes no field 1. A 5-byte
                    // record adds 1 + 1 + 5 = 7.
                    _cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x12);
                    _cachedSize += Encoding.WireFormat.ComputeVarint32Size(item.GetSerializedSize());
                    _cachedSize += item.GetSerializedSize();
                }
            }

            return _cachedSize;
        }

        public byte[] Serialize()
        {
            var stream = new System.IO.MemoryStream();
            var writer = new System.IO.BinaryWriter(stream);
            Serialize(writer);
            return stream.ToArray();
        }

        public void Serialize(System.IO.BinaryWriter output)
        {
            foreach (var item in _items)
            {
                Encoding.WireFormat.WriteVarint32(output, 0x12);
                // The prefix lets the reader hand exactly this many bytes to the record.
                Encoding.WireFormat.WriteVarint32(output, item.GetSerializedSize());
                item.Serialize(output);
            }
        }

        public void Deserialize(byte[] data)
        {
            var reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            Deserialize(reader, data.Length);
        }

        public void Deserialize(System.IO.BinaryReader input, int bound)
        {
            while (bound > 0)
            {
                int tag;
                // ReadVarint32 returns the bytes it consumed, and bound keeps the count still to
                // read.
                bound -= Encoding.WireFormat.ReadVarint32(input, out tag);
                byte field = (byte)(tag >> 3);
                int length;
                App.Messages.Profile.ProfileRecord item;
                switch (field)
                {
                    case 2:
                        // The length prefix becomes the record's budget and is then removed from
                        // this message's budget.
                        bound -= Encoding.WireFormat.ReadVarint32(input, out length);
                        item = new App.Messages.Profile.ProfileRecord();
                        item.Deserialize(input, length);
                        bound -= length;
                        // Appended, so parsing into a non-empty instance keeps the existing
                        // records.
                        _items.Add(item);
                        break;
                }
            }
        }
    }
}
