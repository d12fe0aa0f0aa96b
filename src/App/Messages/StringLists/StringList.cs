/*
 * Encodes a revision number followed by a list of strings: the revision under tag 8, and each
 * string as its own field-2 entry under tag 18. Mutators clear cachedSize so GetSerializedSize
 * recounts lazily over the same fields WriteTo writes. MergeFrom clears the cache, overwrites the
 * revision and appends every string it reads, so repeated merges grow the list.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace App.Messages.StringLists
{
    public class StringList : App.Protocol.MessageBase
    {
        private int cachedSize;
        private int revision;
        /// <summary>
        /// Order and duplicates are kept, because each name is written as a separate entry and read
        /// back in stream order.
        /// </summary>
        private List<string> names;

        public int GetRevision()
        {
            return revision;
        }

        public void SetRevision(int value)
        {
            revision = value;
            cachedSize = 0;
        }

        public List<string> GetNames()
        {
            // Returns a copy, so changing it does not affect this message.
            return names.ToList();
        }

        public void SetNames(List<string> value)
        {
            // Stores the caller's list itself rather than a copy. A null list makes the count,
            // index and encoding members fail.
            names = value;
            cachedSize = 0;
        }

        public int GetNameCount()
        {
            return names.Count;
        }

        public string GetName(int index)
        {
            return names[index];
        }

        public void SetName(int index, string name)
        {
            names[index] = name;
            cachedSize = 0;
        }

        public void RemoveName(int index)
        {
            names.RemoveAt(index);
            cachedSize = 0;
        }

        public void AddName(string name)
        {
            names.Add(name);
            cachedSize = 0;
        }

        public StringList()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            names = new List<string>();
        }

        public StringList(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            names = new List<string>();
            MergeFrom(data);
        }

        public int GetSerializedSize()
        {
            if (cachedSize == 0)
            {
                // The revision is counted even when it is 0, because WriteTo always writes it, so
                // a computed size is never 0.
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetRevision());
                foreach (string name in names)
                {
                    // Each name adds tag 18 (field 2, length-delimited) plus ComputeStringSize,
                    // which has to agree with the bytes WriteString emits.
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(18);
                    cachedSize += Encoding.WireFormat.ComputeStringSize(name);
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
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, GetRevision());
            foreach (string name in names)
            {
                Encoding.WireFormat.WriteVarint32(writer, 18);
                Encoding.WireFormat.WriteString(writer, name);
            }
        }

        public void MergeFrom(byte[] data)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            MergeFrom(reader, data.Length);
        }

        public void MergeFrom(BinaryReader reader, int length)
        {
            // The cache is reset first, since reading changes the revision and the list.
            cachedSize = 0;
            while (length > 0)
            {
                int tag;
                length -= Encoding.WireFormat.ReadVarint32(reader, out tag);
                byte field = (byte)(tag >> 3);
                switch (field)
                {
                    case 1:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out revision);
                        break;
                    case 2:
                        string name;
                        // ReadString reports the bytes it consumed, and taking them off length
                        // keeps the loop bounded to this message.
                        length -= Encoding.WireFormat.ReadString(reader, out name);
                        names.Add(name);
                        break;
                }
            }
        }
    }
}
