/*
 * Holds an integer id (field 1), an integer count (field 2) and a repeated list of ScoreRecord
 * sub-messages (field 3), and converts them to and from a protobuf-style byte layout. Setters and
 * list mutators set _cachedSize to 0 so that ComputeSize recounts the bytes on its next call.
 * Serialize writes the integers as a tag plus a varint. It writes each record as a tag, a length
 * prefix and the record's own bytes. Deserialize reads that layout back while counting down a byte
 * budget.
 */
using System.Linq;

namespace ItemSetProto
{
    public class ItemSet : App.Protocol.MessageBase
    {
        /// <summary>
        /// Serialized byte count; 0 means it must be recomputed.
        /// </summary>
        private int _cachedSize = 0;
        private int _id = 0;
        private int _count = 0;
        private System.Collections.Generic.List<App.Messages.Score2.ScoreRecord> _items = new System.Collections.Generic.List<App.Messages.Score2.ScoreRecord>();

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

        public int Count
        {
            get
            {
                return _count;
            }

            set
            {
                _count = value;
                _cachedSize = 0;
            }
        }

        public System.Collections.Generic.List<App.Messages.Score2.ScoreRecord> Items
        {
            get
            {
                // Returns a copy, so mutating the result does not touch this set; the Add, Set and
                // Remove methods change the real list.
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

        public App.Messages.Score2.ScoreRecord GetItem(int index)
        {
            return _items[index];
        }

        public void SetItem(int index, App.Messages.Score2.ScoreRecord val)
        {
            _items[index] = val;
            _cachedSize = 0;
        }

        public void RemoveItemAt(int index)
        {
            _items.RemoveAt(index);
            _cachedSize = 0;
        }

        public void AddItem(App.Messages.Score2.ScoreRecord val)
        {
            _items.Add(val);
            _cachedSize = 0;
        }

        public ItemSet()
        {
        }

        public ItemSet(byte[] data)
        {
            // Parsed records are appended to the empty list created by the field initializer.
            Deserialize(data);
        }

        public int ComputeSize()
        {
            if (_cachedSize == 0)
            {
                // Both integer fields are always counted, even at zero. With Id 1, Count 0 and no
                // items the size is 4 bytes: two one-byte tags and two one-byte values.
                _cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x8);
                _cachedSize += Encoding.WireFormat.ComputeVarint32Size(Id);
                _cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x10);
                _cachedSize += Encoding.WireFormat.ComputeVarint32Size(Count);
                foreach (var item in _items)
                {
                    // 0x1a is 26, that is field 3 << 3 | wire type 2. A 130-byte record adds 1 tag
                    // byte, 2 prefix bytes (130 is over 127) and 130 body bytes, 133 in all.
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
            Serialize(writer);
            return stream.ToArray();
        }

        public void Serialize(System.IO.BinaryWriter output)
        {
            // Written in the same order and with the same tags that ComputeSize counts.
            Encoding.WireFormat.WriteVarint32(output, 0x8);
            Encoding.WireFormat.WriteVarint32(output, Id);
            Encoding.WireFormat.WriteVarint32(output, 0x10);
            Encoding.WireFormat.WriteVarint32(output, Count);
            foreach (var item in _items)
            {
                Encoding.WireFormat.WriteVarint32(output, 0x1a);
                // The prefix tells Deserialize how many bytes belong to this record before the
                // next tag starts.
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
                // ReadVarint32 returns how many bytes it consumed, and that count is deducted so
                // bound tracks what is left.
                bound -= Encoding.WireFormat.ReadVarint32(input, out tag);
                // Shifting out the 3 wire-type bits leaves the field number; for 0x1a that is 3.
                byte field = (byte)(tag >> 3);
                int length;
                App.Messages.Score2.ScoreRecord item;
                switch (field)
                {
                    case 1:
                        bound -= Encoding.WireFormat.ReadVarint32(input, out _id);
                        break;
                    case 2:
                        bound -= Encoding.WireFormat.ReadVarint32(input, out _count);
                        break;
                    case 3:
                        // The record is given its prefixed length as its budget, and that same
                        // length is then deducted here.
                        bound -= Encoding.WireFormat.ReadVarint32(input, out length);
                        item = new App.Messages.Score2.ScoreRecord();
                        item.Deserialize(input, length);
                        bound -= length;
                        // Appending means that records from an earlier Deserialize on the same
                        // instance stay in the list.
                        _items.Add(item);
                        break;
                }
            }
        }
    }
}
