/*
 * Encodes and decodes a message made of three always-present ints (fields 1 to 3) and a repeated
 * list of nested PlayerInfo.PlayerInfoData records (field 4), using tag-prefixed varints. Setters
 * and list mutators zero cachedSize so that GetSerializedSize recomputes. Serialize emits the same
 * tags in the same order that the size counts. Deserialize consumes tags against a byte budget,
 * writing the int fields directly and appending each nested record to items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace Wire.Catalog2
{
    public class CatalogIndex : App.Protocol.MessageBase
    {
        
        /// <summary>
        /// Zero means not computed. Once computed, the value is at least 6 bytes, since the three
        /// int fields and their tags are always counted.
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
        /// Created empty by the constructor. Deserialize appends to it without clearing it.
        /// </summary>
        private System.Collections.Generic.List<PlayerInfo.PlayerInfoData> items;

        [System.Runtime.CompilerServices.SpecialName]
        public System.Collections.Generic.List<PlayerInfo.PlayerInfoData> GetItems()
        {
            // Shallow copy: changing the returned list does not change items, but the entries
            // themselves are shared.
            return items.ToList();
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetItems(System.Collections.Generic.List<PlayerInfo.PlayerInfoData> value)
        {
            // Keeps the caller's list object rather than copying it.
            items = value;
            cachedSize = 0;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public Int32 GetItemCount()
        {
            return items.Count;
        }

        public PlayerInfo.PlayerInfoData GetItem(Int32 index)
        {
            return items[index];
        }

        public void SetItem(Int32 index, PlayerInfo.PlayerInfoData entry)
        {
            items[index] = entry;
            cachedSize = 0;
        }

        public void RemoveItem(Int32 index)
        {
            items.RemoveAt(index);
            cachedSize = 0;
        }

        public void AddItem(PlayerInfo.PlayerInfoData entry)
        {
            items.Add(entry);
            cachedSize = 0;
        }
        public CatalogIndex()
        {
            Bootstrapper.Bootstrap3.Import();
            
            items = new System.Collections.Generic.List<PlayerInfo.PlayerInfoData>();
        }
        
        /// <summary>
        /// Runs the parameterless constructor first, so items exists before decoding appends to it.
        /// </summary>
        public CatalogIndex(byte[] qryInst) : this()
        {
            Deserialize(qryInst);
        }
        
        [System.Runtime.CompilerServices.SpecialName]
        public Int32 GetSerializedSize()
        {
            if (cachedSize == 0)
            {
                // The three int fields are counted even when 0, unlike fields guarded by a
                // has-flag. Three zero ints and no items give 6 bytes.
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(8); // tag 8
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetPrimary());
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(16); // tag 16
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetSecondary());
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(24); // tag 24
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetTertiary());
                foreach (var item in items)
                {
                    // Tag 34 is field 4 with wire type 2 (4 shifted left three bits is 32, plus
                    // 2).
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
            // Must follow the same order as GetSerializedSize, whose result a parent uses as this
            // message's length prefix.
            Encoding.WireFormat.WriteVarint32(qryInst, 8); // tag is 8
            Encoding.WireFormat.WriteVarint32(qryInst, GetPrimary());
            Encoding.WireFormat.WriteVarint32(qryInst, 16); // tag is 16
            Encoding.WireFormat.WriteVarint32(qryInst, GetSecondary());
            Encoding.WireFormat.WriteVarint32(qryInst, 24); // tag is 24
            Encoding.WireFormat.WriteVarint32(qryInst, GetTertiary());
            foreach (var item in items)
            {
                Encoding.WireFormat.WriteVarint32(qryInst, 34); // tag is 34
                // The length prefix is taken from the entry's own size and must equal what
                // item.Serialize writes next.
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
            // msgStrLen counts down the bytes not yet read. ReadVarint32's return value is the
            // number of bytes it consumed.
            while (msgStrLen > 0)
            {
                Int32 msg;
                msgStrLen -= Encoding.WireFormat.ReadVarint32(binRead, out msg);
                // The field number is the tag shifted right three bits, so 34 gives field 4.
                Byte fieldNum = (Byte)(msg >> 3);
                switch (fieldNum)
                {
                    
                    case 1:
                        // Reads into the backing field directly, so the setters and their cache
                        // reset are bypassed.
                        msgStrLen -= Encoding.WireFormat.ReadVarint32(binRead, out primary);
                        break;
                    
                    case 2:
                        msgStrLen -= Encoding.WireFormat.ReadVarint32(binRead, out secondary);
                        break;
                    
                    case 3:
                        msgStrLen -= Encoding.WireFormat.ReadVarint32(binRead, out tertiary);
                        break;
                    
                    case 4:
                        Int32 itemLen;
                        msgStrLen -= Encoding.WireFormat.ReadVarint32(binRead, out itemLen);
                        // Rejects a negative length, or one longer than what remains of this
                        // message.
                        if (itemLen < 0 || itemLen > msgStrLen)
                        {
                            throw new InvalidDataException("Nested record length out of range");
                        }
                        PlayerInfo.PlayerInfoData entry = new PlayerInfo.PlayerInfoData();
                        // The entry reads exactly itemLen bytes from the same reader, and the
                        // parent then charges that length to its own budget.
                        entry.Deserialize(binRead, itemLen);
                        msgStrLen -= itemLen;
                        items.Add(entry);
                        break;
                }
            }
            return ;
        }
    }
    
}
