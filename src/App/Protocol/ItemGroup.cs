/*
 * Holds a protobuf-style message with an integer id (field 1), an integer total (field 2) and a
 * repeated list of EventSchedule sub-messages (field 3), and converts it to and from bytes. Every
 * setter and list mutator sets _cachedSize to 0 so that ComputeSize rebuilds the byte count on its
 * next call. Serialize writes each integer as a varint tag followed by its value. It writes each
 * list element as a tag, a length prefix and then the element's own bytes. Deserialize walks the
 * same layout, counting down a byte budget until it is used up.
 */
using System.Linq;

namespace App.Protocol
{
    public class ItemGroup : App.Protocol.MessageBase
    {
        /// <summary>
        /// Byte count of the serialized form; 0 means it has not been computed, so every mutation
        /// sets it back to 0.
        /// </summary>
        private int _cachedSize = 0;
        private int _id = 0;
        private int _total = 0;
        private System.Collections.Generic.List<App.Messages.Schedule.EventSchedule> _items = new System.Collections.Generic.List<App.Messages.Schedule.EventSchedule>();

        public int Id
        {
            get
            {
                return _id;
            }

            set
            {
                _id = value;
                _cachedSize = 0;
            }
        }

        public int Total
        {
            get
            {
                return _total;
            }

            set
            {
                _total = value;
                _cachedSize = 0;
            }
        }

        public System.Collections.Generic.List<App.Messages.Schedule.EventSchedule> Items
        {
            get
            {
                // Returns a copy, so adding to or removing from the returned list does not change
                // this message; use AddItem, SetItem or RemoveItemAt for that.
                return _items.ToList();
            }

            set
            {
                // Stores the caller's list object itself rather than a copy of it.
                _items = value;
                _cachedSize = 0;
            }
        }

        public int GetItemCount()
        {
            return _items.Count;
        }

        public App.Messages.Schedule.EventSchedule GetItem(int index)
        {
            return _items[index];
        }

        public void SetItem(int index, App.Messages.Schedule.EventSchedule val)
        {
            _items[index] = val;
            _cachedSize = 0;
        }

        public void RemoveItemAt(int index)
        {
            _items.RemoveAt(index);
            _cachedSize = 0;
        }

        public void AddItem(App.Messages.Schedule.EventSchedule val)
        {
            _items.Add(val);
            _cachedSize = 0;
        }

        public ItemGroup()
        {
        }

        public ItemGroup(byte[] data)
        {
            // Fields are filled on top of the defaults, and list items are appended to the empty
            // list created by the field initializer.
            Deserialize(data);
        }

        public int ComputeSize()
        {
            // Every scalar field is counted even when zero, so a message with Id 0, Total 0 and no
            // items is 4 bytes: one tag byte and one value byte for each field.
            if (_cachedSize == 0)
            {
                // 0x8 is field 1 shifted left by 3 with wire type 0 (varint), which matches the
                // tag >> 3 decoding in Deserialize.
                _cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x8);
                _cachedSize += Encoding.WireFormat.ComputeVarint32Size(Id);
                _cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x10);
                _cachedSize += Encoding.WireFormat.ComputeVarint32Size(Total);
                foreach (var item in _items)
                {
                    // 0x1a is 26, that is field 3 << 3 | wire type 2 (length-delimited). Each
                    // element adds its tag, the varint of its length and the length itself, so a
                    // 10-byte element adds 1 + 1 + 10 = 12.
                    _cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x1a);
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
            // Writes into an in-memory stream and returns that stream's contents as a new array.
            Serialize(writer);
            return stream.ToArray();
        }

        public void Serialize(System.IO.BinaryWriter output)
        {
            // Fields are written in the same order and with the same tags that ComputeSize counts.
            Encoding.WireFormat.WriteVarint32(output, 0x8);
            Encoding.WireFormat.WriteVarint32(output, Id);
            Encoding.WireFormat.WriteVarint32(output, 0x10);
            Encoding.WireFormat.WriteVarint32(output, Total);
            foreach (var item in _items)
            {
                Encoding.WireFormat.WriteVarint32(output, 0x1a);
                // The length prefix must come before the element bytes so that Deserialize knows
                // how many bytes to hand to the element's own Deserialize.
                Encoding.WireFormat.WriteVarint32(output, item.GetSerializedSize());
                item.Serialize(output);
            }
        }

        public void Deserialize(byte[] data)
        {
            var reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            // The whole array is the byte budget, so parsing stops once data.Length bytes have
            // been accounted for.
            Deserialize(reader, data.Length);
        }

        public void Deserialize(System.IO.BinaryReader input, int bound)
        {
            // Values are written straight into the backing fields below, bypassing the setters, so
            // the cached size is cleared here instead.
            _cachedSize = 0;
            while (bound > 0)
            {
                int tag;
                // ReadVarint32 returns the number of bytes it consumed, and subtracting each count
                // keeps bound equal to the bytes still left in this message.
                bound -= Encoding.WireFormat.ReadVarint32(input, out tag);
                // The low 3 bits of the tag hold the wire type and are not checked here; only the
                // field number selects a case.
                byte field = (byte)(tag >> 3);
                int length;
                App.Messages.Schedule.EventSchedule item;
                switch (field)
                {
                    case 1:
                        bound -= Encoding.WireFormat.ReadVarint32(input, out _id);
                        break;
                    case 2:
                        bound -= Encoding.WireFormat.ReadVarint32(input, out _total);
                        break;
                    case 3:
                        // Reads the element's length prefix. The element then reads exactly that
                        // many bytes, and the same length is taken off the budget.
                        bound -= Encoding.WireFormat.ReadVarint32(input, out length);
                        item = new App.Messages.Schedule.EventSchedule();
                        item.Deserialize(input, length);
                        bound -= length;
                        // Elements are appended, so deserializing into an instance that already
                        // holds items keeps the old ones.
                        _items.Add(item);
                        break;
                }
            }
        }
    }
}
