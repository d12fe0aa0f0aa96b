/*
 * Holds an owner id, a mode and a list of nested Enhancement messages, encoded as fields 1, 2 and
 * 3 with varint tags and read back by MergeFrom. ComputeSize caches its result in cachedSize until
 * a setter or list method zeroes it. WriteTo must emit the same fields in the same order for that
 * size to match the bytes. Decoding overwrites ownerId and mode and appends each decoded child
 * after any already present.
 */
using System.Collections.Generic;
using System.Linq;
namespace Messages.Folder
{
    public class Folder2 : MessageBase
    {
        private int cachedSize;
        private int ownerId;
        private int mode;
        /// <summary>
        /// Repeated field 3; each child is written as tag 26 (3 &lt;&lt; 3 | 2), a length prefix,
        /// then the child's own bytes.
        /// </summary>
        private List<Game.Enhancements.Enhancement> children;
        public int GetOwnerId()
        {
            return ownerId;
        }
        public void SetOwnerId(int value)
        {
            ownerId = value;
            cachedSize = 0;
        }
        public int GetMode()
        {
            return mode;
        }
        public void SetMode(int value)
        {
            mode = value;
            cachedSize = 0;
        }
        /// <summary>
        /// Hands back a ToList copy, so adding to or removing from it doesn't change this folder or
        /// its cachedSize.
        /// </summary>
        public List<Game.Enhancements.Enhancement> GetChildren()
        {
            return children.ToList();
        }
        /// <summary>
        /// Stores the caller's list, not a copy, so both references see the same children.
        /// </summary>
        public void SetChildren(List<Game.Enhancements.Enhancement> value)
        {
            children = value;
            cachedSize = 0;
        }
        public int ChildCount()
        {
            return children.Count;
        }
        public Game.Enhancements.Enhancement GetChild(int index)
        {
            return children[index];
        }
        public void SetChild(int index, Game.Enhancements.Enhancement child)
        {
            children[index] = child;
            cachedSize = 0;
        }
        public void RemoveChildAt(int index)
        {
            children.RemoveAt(index);
            cachedSize = 0;
        }
        public void AddChild(Game.Enhancements.Enhancement child)
        {
            children.Add(child);
            cachedSize = 0;
        }
        public Folder2()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            children = new List<Game.Enhancements.Enhancement>();
        }
        public Folder2(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            children = new List<Game.Enhancements.Enhancement>();
            MergeFrom(data);
        }
        /// <summary>
        /// A folder with ownerId 1, mode 0 and one 4-byte child sizes to 1+1 + 1+1 + (1+1+4) = 10.
        /// </summary>
        public int ComputeSize()
        {
            if (cachedSize == 0)
            {
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetOwnerId());
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetMode());
                foreach (Game.Enhancements.Enhancement child in children)
                {
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(26);
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(child.ByteSize());
                    // ByteSize is taken twice, once for the length varint and once for the body,
                    // and both must agree with what child.WriteTo later emits.
                    cachedSize += child.ByteSize();
                }
            }

            return cachedSize;
        }
        public byte[] ToByteArray()
        {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
            WriteTo(writer);
            return stream.ToArray();
        }
        public void WriteTo(System.IO.BinaryWriter writer)
        {
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, GetOwnerId());
            Encoding.WireFormat.WriteVarint32(writer, 16);
            Encoding.WireFormat.WriteVarint32(writer, GetMode());
            foreach (Game.Enhancements.Enhancement child in children)
            {
                // The length written here tells the decoder how many following bytes belong to
                // this child.
                Encoding.WireFormat.WriteVarint32(writer, 26);
                Encoding.WireFormat.WriteVarint32(writer, child.ByteSize());
                child.WriteTo(writer);
            }
        }
        public void MergeFrom(byte[] data)
        {
            System.IO.BinaryReader readBuffer = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            MergeFrom(readBuffer, data.Length);
        }
        /// <summary>
        /// Reads tags until remaining, the byte span given, is used up; each read subtracts the
        /// bytes it took.
        /// </summary>
        public void MergeFrom(System.IO.BinaryReader reader, int remaining)
        {
            while (remaining > 0)
            {
                int tag;
                remaining -= Encoding.WireFormat.ReadVarint32(reader, out tag);
                byte field = (byte)(tag >> 3);
                switch (field)
                {
                    case 1:
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out ownerId);
                        break;
                    case 2:
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out mode);
                        break;
                    // The child's bytes go to Enhancement.MergeFrom with their length as its
                    // budget. That length is then taken off remaining, since the child read those
                    // bytes from the same reader.
                    case 3:
                        int childLength;
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out childLength);
                        Game.Enhancements.Enhancement child = new Game.Enhancements.Enhancement();
                        child.MergeFrom(reader, childLength);
                        remaining -= childLength;
                        children.Add(child);
                        break;
                }
            }
        }
    }
}
