/*
 * Holds a version number and an ordered list of LoadoutEntry messages, encoded as field 1 followed
 * by one length-prefixed field 2 per entry. ByteSize adds each entry's own size. WriteTo writes
 * that size ahead of the entry's bytes. MergeFrom reads the prefix to tell each new LoadoutEntry
 * how many bytes belong to it. Every list mutator clears the cached size.
 */
using System.IO;
using System.Collections.Generic;
using System.Linq;

namespace Game.Loadouts
{
    public class Loadout2 : App.Protocol.MessageBase
    {
        private int cachedSize;
        private int version;
        public int GetVersion()
        {
            return version;
        }
        public void SetVersion(int newVersion)
        {
            version = newVersion;
            cachedSize = 0;
        }
        /// <summary>
        /// Both constructors set this to an empty list. SetEntries can replace it with any list,
        /// and after a null one, GetCount, ByteSize and WriteTo throw.
        /// </summary>
        private List<LoadoutEntries.LoadoutEntry> entries;
        public List<LoadoutEntries.LoadoutEntry> GetEntries()
        {
            // Returns a new list holding the same entry objects. Adding or removing through the
            // result leaves this message unchanged, but changing one of those entries alters it.
            return Enumerable.ToList(entries);
        }
        public void SetEntries(List<LoadoutEntries.LoadoutEntry> value)
        {
            // The caller's list is kept as the same reference, so later changes made through that
            // reference reach this message without clearing cachedSize.
            entries = value;
            cachedSize = 0;
        }
        public int GetCount()
        {
            return entries.Count;
        }
        public LoadoutEntries.LoadoutEntry GetEntry(int i)
        {
            // An index outside 0 to GetCount() - 1 makes the List indexer throw
            // ArgumentOutOfRangeException.
            return entries[i];
        }
        public void SetEntry(int i, LoadoutEntries.LoadoutEntry v)
        {
            entries[i] = v;
            cachedSize = 0;
        }
        public void RemoveEntry(int i)
        {
            entries.RemoveAt(i);
            cachedSize = 0;
        }
        public void AddEntry(LoadoutEntries.LoadoutEntry v)
        {
            entries.Add(v);
            cachedSize = 0;
        }

        public Loadout2()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.entries = new List<LoadoutEntries.LoadoutEntry>();
        }

        public Loadout2(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.entries = new List<LoadoutEntries.LoadoutEntry>();
            this.FromBytes(data);
        }

        public int ByteSize()
        {
            if (this.cachedSize == 0)
            {
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetVersion());
                // Each entry costs its tag, a varint holding its size, and the size itself.
                // Version 1 plus one 4-byte entry gives 2 + (1 + 1 + 4) = 8 bytes. The second
                // v.ByteSize() call returns the entry's cached value.
                foreach (LoadoutEntries.LoadoutEntry v in this.entries)
                {
                    this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(18);
                    this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(v.ByteSize());
                    this.cachedSize += v.ByteSize();
                }
            }
            return this.cachedSize;
        }

        public byte[] ToBytes()
        {
            MemoryStream memoryStream = new MemoryStream();
            BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
            this.WriteTo(binaryWriter);
            return memoryStream.ToArray();
        }

        public void WriteTo(BinaryWriter writer)
        {
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, this.GetVersion());
            foreach (LoadoutEntries.LoadoutEntry entry in this.entries)
            {
                Encoding.WireFormat.WriteVarint32(writer, 18);
                // The prefix comes from entry.ByteSize, and MergeFrom trusts it to delimit the
                // entry, so it must match what entry.WriteTo produces.
                Encoding.WireFormat.WriteVarint32(writer, entry.ByteSize());
                entry.WriteTo(writer);
            }
        }

        public void FromBytes(byte[] data)
        {
            BinaryReader binaryReader = new BinaryReader(new MemoryStream(data));
            this.MergeFrom(binaryReader, data.Length);
        }

        public void MergeFrom(BinaryReader reader, int length)
        {
            int tag;
            // Cleared first because merging can change version and always appends any entries it
            // reads.
            cachedSize = 0;
            while (length > 0)
            {
                length -= Encoding.WireFormat.ReadVarint32(reader, out tag);
                byte fieldNumber = (byte)(tag >> 3);
                switch (fieldNumber)
                {
                    case 1:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.version);
                        break;
                    case 2:
                        {
                            int size;
                            length -= Encoding.WireFormat.ReadVarint32(reader, out size);
                            LoadoutEntries.LoadoutEntry v = new LoadoutEntries.LoadoutEntry();
                            // The entry reads up to size bytes from the shared reader. It reports
                            // no count, so the full prefix value is subtracted on the next line.
                            v.MergeFrom(reader, size);
                            length -= size;
                            // Entries are appended, so merging into a message that already has
                            // entries keeps the old ones ahead of the new ones.
                            this.entries.Add(v);
                        }
                        break;
                }
            }
        }

    }
}
