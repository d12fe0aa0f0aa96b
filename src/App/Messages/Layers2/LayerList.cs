/*
 * Carries a kind, a depth, a list of Zone messages and a list of integer indices, all encoded as
 * tagged varints. Kind and depth are always written, as fields 1 and 2. Each Zone becomes one
 * length-delimited field 3 entry, and each index becomes one varint field 4 entry, so the wire
 * order follows the list order. Deserialize appends every repeated entry it meets, and ComputeSize
 * caches the total until any setter or list mutator clears it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace App.Messages.Layers2
{
    public class LayerList : global::App.Protocol.MessageBase
    {
        private int _kind = default(int);
        private int _depth = default(int);
        /// <summary>
        /// SetItems stores the given list itself, not a copy. Editing that list, or a Zone obtained
        /// from GetItem, does not clear _cachedSize.
        /// </summary>
        private global::System.Collections.Generic.List<global::Game.Zones.Zone> _items = new global::System.Collections.Generic.List<global::Game.Zones.Zone>();
        private global::System.Collections.Generic.List<int> _indices = new global::System.Collections.Generic.List<int>();
        private int _cachedSize = 0;
        public int GetKind()
        {
            return _kind;
        }
        public void SetKind(int value)
        {
            _kind = value;
            _cachedSize = 0;
        }
        public int GetDepth()
        {
            return _depth;
        }
        public void SetDepth(int value)
        {
            _depth = value;
            _cachedSize = 0;
        }
        public global::System.Collections.Generic.List<global::Game.Zones.Zone> GetItems()
        {
            // Returns a shallow copy. Adding to or removing from the result leaves this message
            // unchanged, but the Zone objects are the same instances.
            return _items.ToList();
        }
        public void SetItems(global::System.Collections.Generic.List<global::Game.Zones.Zone> value)
        {
            _items = value;
            _cachedSize = 0;
        }
        public int GetItemCount()
        {
            return _items.Count;
        }
        public global::Game.Zones.Zone GetItem(int index)
        {
            // An index outside 0..Count-1 throws ArgumentOutOfRangeException, as List<T> does.
            return _items[index];
        }
        public void SetItem(int index, global::Game.Zones.Zone value)
        {
            _items[index] = value;
            _cachedSize = 0;
        }
        public void RemoveItem(int index)
        {
            _items.RemoveAt(index);
            _cachedSize = 0;
        }
        public void AddItem(global::Game.Zones.Zone value)
        {
            _items.Add(value);
            _cachedSize = 0;
        }
        public global::System.Collections.Generic.List<int> GetIndices()
        {
            // Returns a copy of the index list, so changing it does not affect what Serialize
            // writes.
            return _indices.ToList();
        }
        public void SetIndices(global::System.Collections.Generic.List<int> value)
        {
            _indices = value;
            _cachedSize = 0;
        }
        public int GetIndexCount()
        {
            return _indices.Count;
        }
        public int GetIndex(int index)
        {
            return _indices[index];
        }
        public void SetIndex(int index, int value)
        {
            _indices[index] = value;
            _cachedSize = 0;
        }
        public void RemoveIndex(int index)
        {
            _indices.RemoveAt(index);
            _cachedSize = 0;
        }
        public void AddIndex(int value)
        {
            _indices.Add(value);
            _cachedSize = 0;
        }
        public LayerList() : base()
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
        }
        public LayerList(byte[] data) : base()
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            Deserialize(data);
        }

        public int ComputeSize()
        {
            if (_cachedSize == 0)
            {
                _cachedSize = 0;
                // Kind and depth are counted even when they are zero, since nothing tests them for
                // presence.
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(8);
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(GetKind());
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(16);
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(GetDepth());
                // Each Zone costs a field 3 tag (26 is 3 shifted left by three, plus 2), a length
                // varint and its own bytes. The Zone's ComputeSize runs twice here and once more
                // in Serialize.
                foreach (global::Game.Zones.Zone item in _items)
                {
                    _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(26);
                    _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(item.ComputeSize());
                    _cachedSize += item.ComputeSize();
                }
                // Indices use tag 32, which is field 4. Empty lists add nothing, so a LayerList
                // with no items and no indices is just the four varints for kind and depth.
                foreach (int item in _indices)
                {
                    _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(32);
                    _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(item);
                }
            }

            return _cachedSize;
        }

        public byte[] Serialize()
        {
            MemoryStream lenghtStream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(lenghtStream);
            Serialize(writer);
            return lenghtStream.ToArray();
        }
        public void Serialize(BinaryWriter writer)
        {

            global::Encoding.WireFormat.WriteVarint32(writer, 8);
            global::Encoding.WireFormat.WriteVarint32(writer, GetKind());
            global::Encoding.WireFormat.WriteVarint32(writer, 16);
            global::Encoding.WireFormat.WriteVarint32(writer, GetDepth());
            // Zones are written before indices. Deserialize accepts the two in any order because
            // it dispatches on each tag.
            foreach (var item in _items)
            {
                global::Encoding.WireFormat.WriteVarint32(writer, 26);
                global::Encoding.WireFormat.WriteVarint32(writer, item.ComputeSize());
                item.Serialize(writer);
            }
            foreach (var item in _indices)
            {
                global::Encoding.WireFormat.WriteVarint32(writer, 32);
                global::Encoding.WireFormat.WriteVarint32(writer, item);
            }
        }
        public void Deserialize(byte[] data)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            Deserialize(reader, data.Length);
        }
        /// <summary>
        /// The lists are not cleared first, so reading into an object that already holds entries
        /// adds to them.
        /// </summary>
        public void Deserialize(BinaryReader strBuf_r, int total)
        {

            while (total > 0)
            {
                int stag;
                total -= global::Encoding.WireFormat.ReadVarint32(strBuf_r, out stag);
                byte type = (byte)(stag >> 3);
                byte type_h = type;
                int objectLength;
                switch (type_h)
                {
                    case 1:
                        {
                            total -= global::Encoding.WireFormat.ReadVarint32(strBuf_r, out _kind);
                        }
                        break;
                    case 2:
                        {
                            total -= global::Encoding.WireFormat.ReadVarint32(strBuf_r, out _depth);
                        }
                        break;
                    case 3:
                        {
                            // The length read here bounds the Zone's own Deserialize. It is then
                            // subtracted so the outer loop moves past the nested bytes.
                            total -= global::Encoding.WireFormat.ReadVarint32(strBuf_r, out objectLength); var item = new global::Game.Zones.Zone();
                            item.Deserialize(strBuf_r, objectLength);
                            total -= objectLength; _items.Add(item);
                        }
                        break;
                    case 4:
                        {
                            // Here objectLength holds the index value itself, not a length, and
                            // that value is appended to _indices as read.
                            total -= global::Encoding.WireFormat.ReadVarint32(strBuf_r, out objectLength); _indices.Add(objectLength);
                        }
                        break;
                }
            }
        }

    }
}
