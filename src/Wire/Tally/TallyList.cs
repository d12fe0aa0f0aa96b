/*
 * Encodes and decodes a message holding a version int (field 1) and a repeated list of nested
 * Game.Items4.ItemStack records (field 2), using tag-prefixed varints. The version setter, the
 * item property setter and the mark mutators zero cachedSize, and GetSerializedSize recounts on
 * its next call. Serialize writes the version and then each mark with its length prefix.
 * Deserialize reads tags within a byte budget, appends decoded marks, and skips other fields by
 * wire type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace Wire.Tally
{
    public class TallyList : App.Protocol.MessageBase
    {
        
        /// <summary>
        /// Zero means stale. A computed value is at least 2 bytes, since the version and its tag
        /// are always counted.
        /// </summary>
        private Int32 cachedSize;

        private Int32 version;
        [System.Runtime.CompilerServices.SpecialName]
        public Int32 GetVersion()
        {
            return version;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetVersion(Int32 value)
        {
            version = value;
            cachedSize = 0;
        }
        
        /// <summary>
        /// Created empty by the constructor. Deserialize appends to it without clearing it.
        /// </summary>
        private System.Collections.Generic.List<Game.Items4.ItemStack> marks;
        /// <summary>
        /// The getter returns a shallow copy of marks, and the setter adopts the given list object
        /// and resets the cached size.
        /// </summary>
        public System.Collections.Generic.List<Game.Items4.ItemStack> item
        {
            get
            {
                return marks.ToList();
            }
            set 
            {
                marks = value;
                cachedSize = 0;
            }
        }

        [System.Runtime.CompilerServices.SpecialName]
        public Int32 GetMarkCount()
        {
            return marks.Count;
        }

        public Game.Items4.ItemStack GetMark(Int32 index)
        {
            return marks[index];
        }

        public void SetMark(Int32 index, Game.Items4.ItemStack mark)
        {
            marks[index] = mark;
            cachedSize = 0;
        }

        public void RemoveMark(Int32 index)
        {
            marks.RemoveAt(index);
            cachedSize = 0;
        }

        public void AddMark(Game.Items4.ItemStack mark)
        {
            marks.Add(mark);
            cachedSize = 0;
        }
        public TallyList()
        {
            Bootstrapper.Bootstrap3.Import();
            marks = new System.Collections.Generic.List<Game.Items4.ItemStack>();
        }
        
        /// <summary>
        /// Chaining to this() creates marks before Deserialize appends to it.
        /// </summary>
        public TallyList(byte[] qryInst) : this()
        {
            Deserialize(qryInst);
        }
        
        [System.Runtime.CompilerServices.SpecialName]
        public Int32 GetSerializedSize()
        {
            if (cachedSize == 0)
            {
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(8); // tag 8
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetVersion());
                // Inside this loop the local item is the list element and shadows the item
                // property. The same holds in Serialize.
                foreach (var item in marks)
                {
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(18); // tag 18
                    // Nested ItemStack sizes come from ComputeSize, both here and in Serialize, so
                    // the prefix and the counted bytes agree.
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(item.ComputeSize());
                    cachedSize += item.ComputeSize();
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
            // Fields must be written in the order GetSerializedSize counts them, since a parent
            // uses that size as the length prefix.
            Encoding.WireFormat.WriteVarint32(qryInst, 8); // tag is 8
            Encoding.WireFormat.WriteVarint32(qryInst, GetVersion());
            foreach (var item in marks)
            {
                Encoding.WireFormat.WriteVarint32(qryInst, 18); // tag is 18
                Encoding.WireFormat.WriteVarint32(qryInst, item.ComputeSize());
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
            while (msgStrLen > 0)
            {
                Int32 msg;
                msgStrLen -= Encoding.WireFormat.ReadVarint32(binRead, out msg);
                // Field number from the tag: 18 shifted right three bits gives 2, and 18 & 7 gives
                // wire type 2.
                Byte fieldNum = (Byte)(msg >> 3);
                switch (fieldNum)
                {
                    
                    case 1:
                        msgStrLen -= Encoding.WireFormat.ReadVarint32(binRead, out version);
                        break;
                    
                    case 2:
                        Int32 markLen;
                        msgStrLen -= Encoding.WireFormat.ReadVarint32(binRead, out markLen);
                        // Rejects a negative length, or one longer than what remains of this
                        // message. With 3 bytes left, a length of 4 throws.
                        if (markLen < 0 || markLen > msgStrLen)
                        {
                            throw new InvalidDataException("Nested record length out of range");
                        }
                        Game.Items4.ItemStack mark = new Game.Items4.ItemStack();
                        // The mark consumes exactly markLen bytes from the shared reader, and the
                        // parent then deducts that length from its budget.
                        mark.Deserialize(binRead, markLen);
                        msgStrLen -= markLen;
                        marks.Add(mark);
                        break;
                    
                    default:
                        // Unknown fields are skipped according to their wire type.
                        switch (msg & 7)
                        {
                            case 0:
                                Byte skipByte;
                                do
                                {
                                    // Reads one byte at a time until a byte with a clear high bit.
                                    // For example, 300 takes two bytes, so two are charged.
                                    skipByte = binRead.ReadByte();
                                    msgStrLen -= 1;
                                } while ((skipByte & 0x80) != 0);
                                break;
                            case 1:
                                // Wire type 1 is a fixed 8-byte value, and wire type 5 below is a
                                // fixed 4-byte one.
                                binRead.ReadBytes(8);
                                msgStrLen -= 8;
                                break;
                            case 2:
                                Int32 skipLen;
                                // Wire type 2: the varint length is read, then that many bytes are
                                // discarded and charged to the budget.
                                msgStrLen -= Encoding.WireFormat.ReadVarint32(binRead, out skipLen);
                                binRead.ReadBytes(skipLen);
                                msgStrLen -= skipLen;
                                break;
                            case 5:
                                binRead.ReadBytes(4);
                                msgStrLen -= 4;
                                break;
                        }
                        break;
                }
            }
            return ;
        }
    }
    
}
