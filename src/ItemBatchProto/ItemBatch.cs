/*
 * Holds an integer id (field 1) and a repeated list of UnitRecord sub-messages (field 2),
 * converting them to and from a protobuf-style byte layout. Setters and list mutators set
 * _cachedSize to 0 so that ComputeSize recounts on demand. Serialize writes the id as a tag plus a
 * varint. It then writes each record as a tag, a length prefix taken from the record's own
 * ComputeSize, and the record's bytes. Deserialize reads the same layout back under a byte budget.
 */
using System.Linq;

namespace ItemBatchProto
{
    public class ItemBatch : App.Protocol.MessageBase
    {
        /// <summary>
        /// Cached serialized length; 0 marks it as stale.
        /// </summary>
        private int _cachedSize = 0;
        private int _id = 0;
        private System.Collections.Generic.List<Game.Unit.UnitRecord> _items = new System.Collections.Generic.List<Game.Unit.UnitRecord>();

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

        public System.Collections.Generic.List<Game.Unit.UnitRecord> Items
        {
            get
            {
                // Returns a copy; changes to the returned list leave this batch unchanged.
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

        public Game.Unit.UnitRecord GetItem(int index)
        {
            return _items[index];
        }

        public void SetItem(int index, Game.Unit.UnitRecord val)
        {
            _items[index] = val;
            _cachedSize = 0;
        }

        public void RemoveItemAt(int index)
        {
            _items.RemoveAt(index);
            _cachedSize = 0;
        }

        public void AddItem(Game.Unit.UnitRecord val)
        {
            _items.Add(val);
            _cachedSize = 0;
        }

        public ItemBatch()
        {
        }

        public ItemBatch(byte[] data)
        {
            // Records read from data are appended to the list created by the field initializer.
            Deserialize(data);
        }

        public int ComputeSize()
        {
            if (_cachedSize == 0)
            {
                _cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x8);
                _cachedSize += Encoding.WireFormat.ComputeVarint32Size(Id);
                foreach (var item in _items)
                {
                    // 0x12 is 18, that is field 2 << 3 | wire type 2 (length-delimited). A record
                    // whose ComputeSize is 200 adds 1 tag byte, 2 length bytes (200 needs two
                    // 7-bit groups) and 200 body bytes, 203 in all.
                    _cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x12);
                    _cachedSize += Encoding.WireFormat.ComputeVarint32Size(item.ComputeSize());
                    _cachedSize += item.ComputeSize();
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
            Encoding.WireFormat.WriteVarint32(output, 0x8);
            Encoding.WireFormat.WriteVarint32(output, Id);
            foreach (var item in _items)
            {
                Encoding.WireFormat.WriteVarint32(output, 0x12);
                // The record's ComputeSize supplies the prefix both here and in ComputeSize above,
                // so the two agree on each element's length.
                Encoding.WireFormat.WriteVarint32(output, item.ComputeSize());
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
                // Each read returns the number of bytes it consumed, and subtracting it keeps
                // bound equal to the bytes still to parse.
                bound -= Encoding.WireFormat.ReadVarint32(input, out tag);
                byte field = (byte)(tag >> 3);
                int length;
                Game.Unit.UnitRecord item;
                switch (field)
                {
                    case 1:
                        bound -= Encoding.WireFormat.ReadVarint32(input, out _id);
                        break;
                    case 2:
                        bound -= Encoding.WireFormat.ReadVarint32(input, out length);
                        item = new Game.Unit.UnitRecord();
                        // The record gets only its prefixed length as its own budget, and that
                        // length is then removed from this message's budget.
                        item.Deserialize(input, length);
                        bound -= length;
                        // Appended, so repeated Deserialize calls on one instance accumulate
                        // records.
                        _items.Add(item);
                        break;
                }
            }
        }
    }
}
