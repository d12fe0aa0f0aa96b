/*
 * Holds seven integer fields and two repeated lists, one of nested Talisman2 messages and one of
 * integers, and converts them to and from bytes as tag/value varint pairs. Every setter and list
 * mutator zeroes cachedSize, so ComputeSize recomputes on its next call. WriteTo emits fields in
 * the same order, with the same tags, that ComputeSize counts, so the two must change together.
 * Decoding runs through MergeFrom, which the byte-array constructor calls after creating empty
 * lists. MergeFrom overwrites the scalar fields but appends to both lists.
 */
using System.Collections.Generic;
using System.Linq;
namespace Messages.Catalog2
{
    public class Catalog3 : MessageBase
    {
        /// <summary>
        /// Encoded byte length of the message, with 0 meaning it is not yet computed. Only this
        /// class's setters and list methods reset it, so changing the inside of an already added
        /// Talisman2 leaves a stale value here.
        /// </summary>
        private int cachedSize;
        private int key;
        private int sequence;
        private int priority;
        private int quantity;
        private int weight;
        private int threshold;
        private int expiry;
        /// <summary>
        /// Repeated field 8; each element is written as a length-prefixed nested message.
        /// </summary>
        private List<Game.Talismans.Talisman2> entries;
        /// <summary>
        /// Repeated field 9; each value is written with its own tag rather than packed.
        /// </summary>
        private List<int> codes;
        public int GetKey()
        {
            return key;
        }
        public void SetKey(int value)
        {
            key = value;
            cachedSize = 0;
        }
        public int GetSequence()
        {
            return sequence;
        }
        public void SetSequence(int value)
        {
            sequence = value;
            cachedSize = 0;
        }
        public int GetPriority()
        {
            return priority;
        }
        public void SetPriority(int value)
        {
            priority = value;
            cachedSize = 0;
        }
        public int GetQuantity()
        {
            return quantity;
        }
        public void SetQuantity(int value)
        {
            quantity = value;
            cachedSize = 0;
        }
        public int GetWeight()
        {
            return weight;
        }
        public void SetWeight(int value)
        {
            weight = value;
            cachedSize = 0;
        }
        public int GetThreshold()
        {
            return threshold;
        }
        public void SetThreshold(int value)
        {
            threshold = value;
            cachedSize = 0;
        }
        public int GetExpiry()
        {
            return expiry;
        }
        public void SetExpiry(int value)
        {
            expiry = value;
            cachedSize = 0;
        }
        /// <summary>
        /// Returns a new list built by ToList, so adding to or removing from the result leaves this
        /// message's list and cachedSize untouched.
        /// </summary>
        public List<Game.Talismans.Talisman2> GetEntries()
        {
            return entries.ToList();
        }
        /// <summary>
        /// Keeps the given list itself rather than a copy, so the caller and this message share it
        /// from here on.
        /// </summary>
        public void SetEntries(List<Game.Talismans.Talisman2> value)
        {
            entries = value;
            cachedSize = 0;
        }
        public int EntryCount()
        {
            return entries.Count;
        }
        /// <summary>
        /// Indexes the list directly, so an index outside 0..EntryCount()-1 throws from List.
        /// </summary>
        public Game.Talismans.Talisman2 GetEntry(int index)
        {
            return entries[index];
        }
        public void SetEntry(int index, Game.Talismans.Talisman2 entry)
        {
            entries[index] = entry;
            cachedSize = 0;
        }
        public void RemoveEntryAt(int index)
        {
            entries.RemoveAt(index);
            cachedSize = 0;
        }
        public void AddEntry(Game.Talismans.Talisman2 entry)
        {
            entries.Add(entry);
            cachedSize = 0;
        }
        public List<int> GetCodes()
        {
            return codes.ToList();
        }
        public void SetCodes(List<int> value)
        {
            codes = value;
            cachedSize = 0;
        }
        public int CodeCount()
        {
            return codes.Count;
        }
        public int GetCode(int index)
        {
            return codes[index];
        }
        public void SetCode(int index, int code)
        {
            codes[index] = code;
            cachedSize = 0;
        }
        public void RemoveCodeAt(int index)
        {
            codes.RemoveAt(index);
            cachedSize = 0;
        }
        public void AddCode(int code)
        {
            codes.Add(code);
            cachedSize = 0;
        }
        /// <summary>
        /// Starts with empty lists so the list accessors and MergeFrom can add to them without null
        /// checks.
        /// </summary>
        public Catalog3()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            entries = new List<Game.Talismans.Talisman2>();
            codes = new List<int>();
        }
        /// <summary>
        /// Builds an instance by decoding data through MergeFrom into the fresh empty lists.
        /// </summary>
        public Catalog3(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            entries = new List<Game.Talismans.Talisman2>();
            codes = new List<int>();
            MergeFrom(data);
        }
        /// <summary>
        /// Sums the varint sizes of each tag and value. A tag is the field number shifted left
        /// three bits, ORed with the wire type, so 8 is field 1 type 0 and 66 is field 8 type 2
        /// (length-delimited). All seven scalars are counted even when 0, as WriteTo always writes
        /// them. The result is therefore at least 14 and never collides with the 0 "not computed"
        /// marker.
        /// </summary>
        public int ComputeSize()
        {
            if (cachedSize == 0)
            {
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetKey());
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetSequence());
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetPriority());
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(32);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetQuantity());
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(40);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetWeight());
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(48);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetThreshold());
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(56);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetExpiry());
                // Each entry costs its tag, the varint of its ByteSize as a length prefix, and the
                // ByteSize bytes themselves; an entry of 5 bytes adds 1 + 1 + 5 = 7.
                foreach (Game.Talismans.Talisman2 entry in entries)
                {
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(66);
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(entry.ByteSize());
                    cachedSize += entry.ByteSize();
                }

                // Each code repeats tag 72 (field 9, wire type 0); a code of 300 adds 1 tag byte
                // plus 2 varint bytes.
                foreach (int code in codes)
                {
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(72);
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(code);
                }
            }

            return cachedSize;
        }
        /// <summary>
        /// Serializes the whole message into a new byte array by running WriteTo over an in-memory
        /// stream.
        /// </summary>
        public byte[] ToByteArray()
        {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
            WriteTo(writer);
            return stream.ToArray();
        }
        /// <summary>
        /// Writes exactly the bytes ComputeSize counts only while both keep the same field order
        /// and tags.
        /// </summary>
        public void WriteTo(System.IO.BinaryWriter writer)
        {
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, GetKey());
            Encoding.WireFormat.WriteVarint32(writer, 16);
            Encoding.WireFormat.WriteVarint32(writer, GetSequence());
            Encoding.WireFormat.WriteVarint32(writer, 24);
            Encoding.WireFormat.WriteVarint32(writer, GetPriority());
            Encoding.WireFormat.WriteVarint32(writer, 32);
            Encoding.WireFormat.WriteVarint32(writer, GetQuantity());
            Encoding.WireFormat.WriteVarint32(writer, 40);
            Encoding.WireFormat.WriteVarint32(writer, GetWeight());
            Encoding.WireFormat.WriteVarint32(writer, 48);
            Encoding.WireFormat.WriteVarint32(writer, GetThreshold());
            Encoding.WireFormat.WriteVarint32(writer, 56);
            Encoding.WireFormat.WriteVarint32(writer, GetExpiry());
            foreach (Game.Talismans.Talisman2 entry in entries)
            {
                // The length prefix is written before the entry's body, so a reader can hand
                // exactly that many bytes to Talisman2.MergeFrom.
                Encoding.WireFormat.WriteVarint32(writer, 66);
                Encoding.WireFormat.WriteVarint32(writer, entry.ByteSize());
                entry.WriteTo(writer);
            }

            foreach (int code in codes)
            {
                Encoding.WireFormat.WriteVarint32(writer, 72);
                Encoding.WireFormat.WriteVarint32(writer, code);
            }
        }
        /// <summary>
        /// Wraps data in a reader and gives the loop the whole array length as its byte budget.
        /// </summary>
        public void MergeFrom(byte[] data)
        {
            System.IO.BinaryReader readBuffer = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            MergeFrom(readBuffer, data.Length);
        }
        /// <summary>
        /// Consumes fields until remaining reaches 0. Each ReadVarint32 returns the number of bytes
        /// it read, and subtracting it keeps remaining equal to the bytes left in this message's
        /// span. Zeroing cachedSize first makes the next ComputeSize reflect the merged values.
        /// </summary>
        public void MergeFrom(System.IO.BinaryReader reader, int remaining)
        {
            cachedSize = 0;
            while (remaining > 0)
            {
                int tag;
                remaining -= Encoding.WireFormat.ReadVarint32(reader, out tag);
                // The low three bits of the tag hold the wire type and are dropped here; the rest
                // is the field number, cast to byte.
                byte field = (byte)(tag >> 3);
                switch (field)
                {
                    case 1:
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out key);
                        break;
                    case 2:
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out sequence);
                        break;
                    case 3:
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out priority);
                        break;
                    case 4:
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out quantity);
                        break;
                    case 5:
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out weight);
                        break;
                    case 6:
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out threshold);
                        break;
                    case 7:
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out expiry);
                        break;
                    // For a nested message, the code reads its length, lets Talisman2 consume
                    // exactly that many bytes from the shared reader, then charges them to
                    // remaining. Merging the same bytes twice appends the entries twice.
                    case 8:
                        int entryLength;
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out entryLength);
                        Game.Talismans.Talisman2 entry = new Game.Talismans.Talisman2();
                        entry.MergeFrom(reader, entryLength);
                        remaining -= entryLength;
                        entries.Add(entry);
                        break;
                    // Codes are appended like entries, so codes already present stay ahead of
                    // decoded ones.
                    case 9:
                        int code;
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out code);
                        codes.Add(code);
                        break;
                }
            }
        }
    }
}
