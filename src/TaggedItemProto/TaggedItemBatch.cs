/*
 * Holds an integer id (field 1), an integer total (field 2) and a repeated list of
 * BattleResultRecord sub-messages (field 3), converting them to and from a protobuf-style byte
 * layout. Setters and list mutators set _cachedSize to 0 so that ComputeSize recounts. Serialize
 * writes the integers as a tag plus a varint. It writes each record as a tag, a length prefix from
 * the record's ComputeSize, and then the record's bytes. Deserialize reads fields under a byte
 * budget and appends records. It skips unknown fields by wire type, stepping through varints one
 * byte at a time.
 */
using System.Linq;

namespace TaggedItemProto
{
    public class TaggedItemBatch : App.Protocol.MessageBase
    {
        /// <summary>
        /// 0 marks the byte count as stale; every mutator resets it.
        /// </summary>
        private int _cachedSize = 0;
        private int _id = 0;
        private int _total = 0;
        private System.Collections.Generic.List<Game.Battle2.BattleResultRecord> _items = new System.Collections.Generic.List<Game.Battle2.BattleResultRecord>();

        public int GetItemCount()
        {
            return _items.Count;
        }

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

        public System.Collections.Generic.List<Game.Battle2.BattleResultRecord> Items
        {
            get
            {
                // Returns a copy, so changes to the result do not reach this batch.
                return _items.ToList();
            }

            set
            {
                _items = value;
                _cachedSize = 0;
            }
        }

        public Game.Battle2.BattleResultRecord GetItem(int index)
        {
            return _items[index];
        }

        public void SetItem(int index, Game.Battle2.BattleResultRecord val)
        {
            _items[index] = val;
            _cachedSize = 0;
        }

        public void RemoveItemAt(int index)
        {
            _items.RemoveAt(index);
            _cachedSize = 0;
        }

        public void AddItem(Game.Battle2.BattleResultRecord val)
        {
            _items.Add(val);
            _cachedSize = 0;
        }

        public TaggedItemBatch()
        {
        }

        public TaggedItemBatch(byte[] data)
        {
            // Parsed records are appended to the empty list created by the field initializer.
            Deserialize(data);
        }

        public int ComputeSize()
        {
            if (_cachedSize == 0)
            {
                // With Id 0, Total 0 and no records this counts 4 bytes: tags 0x8 and 0x10 plus
                // one byte for each zero value.
                _cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x8);
                _cachedSize += Encoding.WireFormat.ComputeVarint32Size(Id);
                _cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x10);
                _cachedSize += Encoding.WireFormat.ComputeVarint32Size(Total);
                foreach (var item in _items)
                {
                    // 0x1a is field 3 << 3 | wire type 2; a 40-byte record adds 1 + 1 + 40 = 42.
                    _cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x1a);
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
            Encoding.WireFormat.WriteVarint32(output, 0x10);
            Encoding.WireFormat.WriteVarint32(output, Total);
            foreach (var item in _items)
            {
                Encoding.WireFormat.WriteVarint32(output, 0x1a);
                // The prefix is taken again from the record's ComputeSize, the same value that
                // ComputeSize above used, so the two stay in step.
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
                // ReadVarint32 returns the bytes it consumed, and subtracting them keeps bound at
                // the bytes still to read.
                bound -= Encoding.WireFormat.ReadVarint32(input, out tag);
                // The field number alone selects a known case; the wire type bits matter only in
                // the default branch.
                byte field = (byte)(tag >> 3);
                int length;
                Game.Battle2.BattleResultRecord item;
                // Unknown field numbers have their value skipped according to the tag's wire type.
                switch (field)
                {
                    case 1:
                        bound -= Encoding.WireFormat.ReadVarint32(input, out _id);
                        break;
                    case 2:
                        bound -= Encoding.WireFormat.ReadVarint32(input, out _total);
                        break;
                    case 3:
                        // The length prefix becomes the record's own budget, and exactly that many
                        // bytes are then deducted here.
                        bound -= Encoding.WireFormat.ReadVarint32(input, out length);
                        item = new Game.Battle2.BattleResultRecord();
                        item.Deserialize(input, length);
                        bound -= length;
                        // Appended, so records from an earlier Deserialize on the same instance
                        // remain.
                        _items.Add(item);
                        break;
                    default:
                        // tag & 7 gives the wire type, and each handled type consumes a known
                        // number of bytes.
                        switch (tag & 7)
                        {
                            case 0:
                                // A varint ends at the first byte whose top bit (0x80) is clear,
                                // so 0xAC 0x02 is two bytes and takes 2 off bound; the value
                                // itself is never assembled.
                                byte b;
                                do
                                {
                                    b = input.ReadByte();
                                    bound--;
                                } while ((b & 0x80) != 0);
                                break;
                            // Wire type 1 is a fixed 8-byte value.
                            case 1:
                                input.ReadBytes(8);
                                bound -= 8;
                                break;
                            case 2:
                                // length is reused here for the skipped field's size, and its
                                // prefix bytes and then its payload are both taken off bound.
                                bound -= Encoding.WireFormat.ReadVarint32(input, out length);
                                input.ReadBytes(length);
                                bound -= length;
                                break;
                            // Wire type 5 is a fixed 4-byte value.
                            case 5:
                                input.ReadBytes(4);
                                bound -= 4;
                                break;
                        }
                        break;
                }
            }
        }
    }
}
