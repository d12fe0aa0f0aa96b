/*
 * Converts a message to and from bytes. The message has three ints that are always present (fields
 * 1 to 3) and a repeated list of nested PlayerStatus.PlayerStatusData records (field 4), all
 * written as tag-prefixed varints. Any setter or list change zeroes cachedSize, and
 * GetSerializedSize rebuilds the count lazily on its next call. Serialize relies on that count for
 * nothing itself, but writes the exact layout it describes. Deserialize walks tags within a byte
 * budget, storing ints into the fields and appending decoded entries to the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace Wire.Ledger2
{
    public class LedgerBook : App.Protocol.MessageBase
    {
        
        /// <summary>
        /// Zero marks the size as stale. A computed size is never below 6 bytes, because all three
        /// int fields and their tags are always included.
        /// </summary>
        private Int32 cachedSize;

        private Int32 primary;
        [System.Runtime.CompilerServices.SpecialName]
        public Int32 GetPrimary()
        {
            return primary;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetPrimary(Int32 value)
        {
            primary = value;
            cachedSize = 0;
        }
        
        private Int32 secondary;

        [System.Runtime.CompilerServices.SpecialName]
        public Int32 GetSecondary()
        {
            return secondary;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetSecondary(Int32 value)
        {
            secondary = value;
            cachedSize = 0;
        }
        
        private Int32 tertiary;

        [System.Runtime.CompilerServices.SpecialName]
        public Int32 GetTertiary()
        {
            return tertiary;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetTertiary(Int32 value)
        {
            tertiary = value;
            cachedSize = 0;
        }
        
        /// <summary>
        /// Starts empty from the constructor. Decoding only appends to it, so existing entries
        /// remain.
        /// </summary>
        private System.Collections.Generic.List<PlayerStatus.PlayerStatusData> entries;

        [System.Runtime.CompilerServices.SpecialName]
        public System.Collections.Generic.List<PlayerStatus.PlayerStatusData> GetEntries()
        {
            // Returns a new list holding the same entry objects, so adding to or removing from it
            // does not touch entries.
            return entries.ToList();
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetEntries(System.Collections.Generic.List<PlayerStatus.PlayerStatusData> value)
        {
            // Adopts the given list object as is.
            entries = value;
            cachedSize = 0;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public Int32 GetEntryCount()
        {
            return entries.Count;
        }

        public PlayerStatus.PlayerStatusData GetEntry(Int32 index)
        {
            return entries[index];
        }

        public void SetEntry(Int32 index, PlayerStatus.PlayerStatusData entry)
        {
            entries[index] = entry;
            cachedSize = 0;
        }

        public void RemoveEntry(Int32 index)
        {
            entries.RemoveAt(index);
            cachedSize = 0;
        }

        public void AddEntry(PlayerStatus.PlayerStatusData entry)
        {
            entries.Add(entry);
            cachedSize = 0;
        }
        public LedgerBook()
        {
            Bootstrapper.Bootstrap3.Import();
            
            entries = new System.Collections.Generic.List<PlayerStatus.PlayerStatusData>();
        }
        
        /// <summary>
        /// this() runs first so the entries list exists when Deserialize appends.
        /// </summary>
        public LedgerBook(byte[] qryInst) : this()
        {
            Deserialize(qryInst);
        }
        
        [System.Runtime.CompilerServices.SpecialName]
        public Int32 GetSerializedSize()
        {
            if (cachedSize == 0)
            {
                // Example: primary 1, secondary 2, tertiary 300 and no entries gives 1+1 + 1+1 +
                // 1+2 = 7 bytes, since 300 needs two varint bytes.
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(8); // tag 8
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetPrimary());
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(16); // tag 16
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetSecondary());
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(24); // tag 24
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetTertiary());
                foreach (var item in entries)
                {
                    // Each entry adds tag 34 (field 4, wire type 2), a varint length and the
                    // entry's own bytes.
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(34); // tag 34
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(item.GetSerializedSize());
                    cachedSize += item.GetSerializedSize();
                }
            }
            return cachedSize;
        }
        
        public byte[] Serialize()
        {
            MemoryStream qryInst = new MemoryStream();
            BinaryWriter binWriter = new BinaryWriter(qryInst);
            Serialize(binWriter);
            return qryInst.ToArray();
        }
        
        public void Serialize(System.IO.BinaryWriter qryInst)
        {
            // Must write the same fields in the same order as GetSerializedSize, since a parent
            // writes that size as the length prefix.
            Encoding.WireFormat.WriteVarint32(qryInst, 8); // tag is 8
            Encoding.WireFormat.WriteVarint32(qryInst, GetPrimary());
            Encoding.WireFormat.WriteVarint32(qryInst, 16); // tag is 16
            Encoding.WireFormat.WriteVarint32(qryInst, GetSecondary());
            Encoding.WireFormat.WriteVarint32(qryInst, 24); // tag is 24
            Encoding.WireFormat.WriteVarint32(qryInst, GetTertiary());
            foreach (var item in entries)
            {
                Encoding.WireFormat.WriteVarint32(qryInst, 34); // tag is 34
                // The prefix must equal the bytes item.Serialize writes just after it.
                Encoding.WireFormat.WriteVarint32(qryInst, item.GetSerializedSize());
                item.Serialize(qryInst);
            }
            return ;
        }
        
        public void Deserialize(byte[] qryInst)
        {
            BinaryReader binRead=new BinaryReader(new MemoryStream(qryInst));
            Deserialize(binRead, qryInst.Length);
        }
        
        public void Deserialize(System.IO.BinaryReader binRead, Int32 msgStrLen)
        {
            // The loop continues while the remaining byte budget is positive. Each read lowers it
            // by the bytes consumed.
            while (msgStrLen > 0)
            {
                Int32 msg;
                msgStrLen -= Encoding.WireFormat.ReadVarint32(binRead, out msg);
                // Shifting the tag right three bits drops the wire type, so 24 gives field 3.
                Byte fieldNum = (Byte)(msg >> 3);
                switch (fieldNum)
                {
                    
                    case 1:
                        // Stores into the field directly, skipping SetPrimary and its cache reset.
                        msgStrLen -= Encoding.WireFormat.ReadVarint32(binRead, out primary);
                        break;
                    
                    case 2:
                        msgStrLen -= Encoding.WireFormat.ReadVarint32(binRead, out secondary);
                        break;
                    
                    case 3:
                        msgStrLen -= Encoding.WireFormat.ReadVarint32(binRead, out tertiary);
                        break;
                    
                    case 4:
                        Int32 entryLen;
                        msgStrLen -= Encoding.WireFormat.ReadVarint32(binRead, out entryLen);
                        // A negative length, or one past the end of this message, throws
                        // InvalidDataException.
                        if (entryLen < 0 || entryLen > msgStrLen)
                        {
                            throw new InvalidDataException("Nested record length out of range");
                        }
                        PlayerStatus.PlayerStatusData entry = new PlayerStatus.PlayerStatusData();
                        // The child consumes entryLen bytes from the shared reader, and the parent
                        // subtracts the same amount from its own budget.
                        entry.Deserialize(binRead, entryLen);
                        msgStrLen -= entryLen;
                        entries.Add(entry);
                        break;
                }
            }
            return ;
        }
    }
    
}
