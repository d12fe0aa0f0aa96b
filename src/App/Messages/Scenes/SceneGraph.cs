/*
 * Encodes a scene record of seven fields as tagged varints. Revision, mode and flags are fields 1
 * to 3; lists of PartyMember and ItemStack messages are repeated length-delimited fields 4 and 5;
 * level and experience are fields 6 and 7. Scalars are always written, even at zero, and each list
 * element carries its own length prefix taken from its ComputeSize. Deserialize routes values by
 * field number and appends nested entries, and ComputeSize caches the total until any setter,
 * property setter or list mutator clears it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace App.Messages.Scenes
{
    public class SceneGraph : global::App.Protocol.MessageBase
    {
        private int _revision = default(int);
        private int _mode = default(int);
        private int _flags = default(int);
        /// <summary>
        /// SetFrames stores the caller's list itself, so later changes through that list do not
        /// clear _cachedSize. GetFrames hands out a copy instead.
        /// </summary>
        private global::System.Collections.Generic.List<global::Game.Members.PartyMember> _frames = new global::System.Collections.Generic.List<global::Game.Members.PartyMember>();
        /// <summary>
        /// Has the same ownership as _frames: SetNodes keeps the given list, while GetNodes returns
        /// a shallow copy whose ItemStack objects are shared.
        /// </summary>
        private global::System.Collections.Generic.List<global::Game.Items4.ItemStack> _nodes = new global::System.Collections.Generic.List<global::Game.Items4.ItemStack>();
        private int _cachedSize = 0;
        public int GetRevision()
        {
            return _revision;
        }
        public void SetRevision(int value)
        {
            _revision = value;
            _cachedSize = 0;
        }
        public int GetMode()
        {
            return _mode;
        }
        public void SetMode(int value)
        {
            _mode = value;
            _cachedSize = 0;
        }
        public int GetFlags()
        {
            return _flags;
        }
        public void SetFlags(int value)
        {
            _flags = value;
            _cachedSize = 0;
        }
        public global::System.Collections.Generic.List<global::Game.Members.PartyMember> GetFrames()
        {
            return _frames.ToList();
        }
        public void SetFrames(global::System.Collections.Generic.List<global::Game.Members.PartyMember> value)
        {
            _frames = value;
            _cachedSize = 0;
        }
        public int GetFrameCount()
        {
            return _frames.Count;
        }
        public global::Game.Members.PartyMember GetFrame(int index)
        {
            // Returns the stored PartyMember. Editing it in place changes what Serialize writes
            // but not the cached size.
            return _frames[index];
        }
        public void SetFrame(int index, global::Game.Members.PartyMember value)
        {
            _frames[index] = value;
            _cachedSize = 0;
        }
        public void RemoveFrame(int index)
        {
            _frames.RemoveAt(index);
            _cachedSize = 0;
        }
        public void AddFrame(global::Game.Members.PartyMember value)
        {
            _frames.Add(value);
            _cachedSize = 0;
        }
        public global::System.Collections.Generic.List<global::Game.Items4.ItemStack> GetNodes()
        {
            return _nodes.ToList();
        }
        public void SetNodes(global::System.Collections.Generic.List<global::Game.Items4.ItemStack> value)
        {
            _nodes = value;
            _cachedSize = 0;
        }
        public int GetNodeCount()
        {
            return _nodes.Count;
        }
        public global::Game.Items4.ItemStack GetNode(int index)
        {
            return _nodes[index];
        }
        public void SetNode(int index, global::Game.Items4.ItemStack value)
        {
            _nodes[index] = value;
            _cachedSize = 0;
        }
        public void RemoveNode(int index)
        {
            _nodes.RemoveAt(index);
            _cachedSize = 0;
        }
        public void AddNode(global::Game.Items4.ItemStack value)
        {
            _nodes.Add(value);
            _cachedSize = 0;
        }
        private int _level = default(int);
        /// <summary>
        /// Level and Experience are properties rather than Get/Set pairs, but they clear the cache
        /// in the same way.
        /// </summary>
        public int Level
        {
            get { return _level; }
            set { _level = value; _cachedSize = 0; }
        }
        private int _experience = default(int);
        public int Experience
        {
            get { return _experience; }
            set { _experience = value; _cachedSize = 0; }
        }
        public SceneGraph() : base()
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
        }
        /// <summary>
        /// EnsureInitialized runs before decoding. Entries read from data go into the empty lists
        /// created by the field initializers.
        /// </summary>
        public SceneGraph(byte[] data) : base()
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            Deserialize(data);
        }

        public int ComputeSize()
        {
            if (_cachedSize == 0)
            {
                _cachedSize = 0;
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(8);
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(GetRevision());
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(16);
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(GetMode());
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(24);
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(GetFlags());
                // Each frame adds tag 34 (field 4), a length varint and its body. A 12-byte member
                // with a one-byte length adds 14 bytes.
                foreach (global::Game.Members.PartyMember item in _frames)
                {
                    _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(34);
                    _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(item.ComputeSize());
                    _cachedSize += item.ComputeSize();
                }
                // Nodes use tag 42 (field 5) with the same layout, and an empty list adds nothing.
                foreach (global::Game.Items4.ItemStack item in _nodes)
                {
                    _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(42);
                    _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(item.ComputeSize());
                    _cachedSize += item.ComputeSize();
                }
                // Level and Experience are counted unconditionally, matching Serialize, which
                // writes them even when they are zero.
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(48);
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(Level);
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(56);
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(Experience);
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
        /// <summary>
        /// Writes the fields in numeric order from 1 to 7. Each length prefix is recomputed from
        /// the element, so it matches the bytes item.Serialize writes next only if that element's
        /// ComputeSize and Serialize agree.
        /// </summary>
        public void Serialize(BinaryWriter writer)
        {

            global::Encoding.WireFormat.WriteVarint32(writer, 8);
            global::Encoding.WireFormat.WriteVarint32(writer, GetRevision());
            global::Encoding.WireFormat.WriteVarint32(writer, 16);
            global::Encoding.WireFormat.WriteVarint32(writer, GetMode());
            global::Encoding.WireFormat.WriteVarint32(writer, 24);
            global::Encoding.WireFormat.WriteVarint32(writer, GetFlags());
            // Frames are written before nodes, so a reader sees all field 4 entries first and then
            // all field 5 entries.
            foreach (var item in _frames)
            {
                global::Encoding.WireFormat.WriteVarint32(writer, 34);
                global::Encoding.WireFormat.WriteVarint32(writer, item.ComputeSize());
                item.Serialize(writer);
            }
            foreach (var item in _nodes)
            {
                global::Encoding.WireFormat.WriteVarint32(writer, 42);
                global::Encoding.WireFormat.WriteVarint32(writer, item.ComputeSize());
                item.Serialize(writer);
            }
            global::Encoding.WireFormat.WriteVarint32(writer, 48);
            global::Encoding.WireFormat.WriteVarint32(writer, Level);
            global::Encoding.WireFormat.WriteVarint32(writer, 56);
            global::Encoding.WireFormat.WriteVarint32(writer, Experience);
        }
        public void Deserialize(byte[] data)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            Deserialize(reader, data.Length);
        }
        /// <summary>
        /// Fields may arrive in any order. Scalars are overwritten, and entries for fields 4 and 5
        /// are added to the existing lists without clearing them.
        /// </summary>
        public void Deserialize(BinaryReader strBuf_r, int total)
        {

            while (total > 0)
            {
                int stag;
                total -= global::Encoding.WireFormat.ReadVarint32(strBuf_r, out stag);
                // The field number is the tag with its low three bits dropped: 34 >> 3 = 4, 42 >>
                // 3 = 5 and 56 >> 3 = 7.
                byte type = (byte)(stag >> 3);
                byte type_h = type;
                int objectLength;
                switch (type_h)
                {
                    case 1:
                        {
                            total -= global::Encoding.WireFormat.ReadVarint32(strBuf_r, out _revision);
                        }
                        break;
                    case 2:
                        {
                            total -= global::Encoding.WireFormat.ReadVarint32(strBuf_r, out _mode);
                        }
                        break;
                    case 3:
                        {
                            total -= global::Encoding.WireFormat.ReadVarint32(strBuf_r, out _flags);
                        }
                        break;
                    case 4:
                        {
                            // The member gets exactly objectLength bytes to read. The outer count
                            // then drops by that length, so the loop resumes at the next tag.
                            total -= global::Encoding.WireFormat.ReadVarint32(strBuf_r, out objectLength); var item = new global::Game.Members.PartyMember();
                            item.Deserialize(strBuf_r, objectLength);
                            total -= objectLength; _frames.Add(item);
                        }
                        break;
                    case 5:
                        {
                            // Uses the same length-bounded read as frames and produces one
                            // ItemStack per field 5 entry.
                            total -= global::Encoding.WireFormat.ReadVarint32(strBuf_r, out objectLength); var item = new global::Game.Items4.ItemStack();
                            item.Deserialize(strBuf_r, objectLength);
                            total -= objectLength; _nodes.Add(item);
                        }
                        break;
                    case 6:
                        {
                            // Reads straight into the backing fields and bypasses the property
                            // setters, so _cachedSize is not cleared here.
                            total -= global::Encoding.WireFormat.ReadVarint32(strBuf_r, out _level);
                        }
                        break;
                    case 7:
                        {
                            total -= global::Encoding.WireFormat.ReadVarint32(strBuf_r, out _experience);
                        }
                        break;
                }
            }
        }

    }
}
