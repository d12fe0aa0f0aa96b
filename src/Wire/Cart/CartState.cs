/*
 * Encodes and decodes a message with four parts: a revision number, a repeated list of nested
 * LevelProgress.LevelProgressData records, and two optional ints, all written as tag-prefixed
 * varints. Every setter and list mutator zeroes cachedSize, so GetSerializedSize recomputes the
 * byte count on its next call. Serialize writes the same tags, in the same order and under the
 * same conditions, that GetSerializedSize counts. Deserialize reads tags until its byte budget
 * runs out. It writes values straight into the backing fields, appends nested records to lines,
 * and skips unrecognized fields by their wire type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace Wire.Cart
{
    public class CartState : App.Protocol.MessageBase
    {
        
        /// <summary>
        /// Byte count from the last GetSerializedSize call, and 0 means it must be recomputed. A
        /// computed value is never 0, because the revision tag and value always add at least 2
        /// bytes.
        /// </summary>
        private Int32 cachedSize;

        private Int32 revision;
        [System.Runtime.CompilerServices.SpecialName]
        public Int32 GetRevision()
        {
            return revision;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetRevision(Int32 value)
        {
            revision = value;
            cachedSize = 0;
        }
        
        /// <summary>
        /// Repeated field 2. The constructor creates the list empty, and Deserialize appends to it
        /// without clearing, so decoding into an object that already has lines keeps the old ones.
        /// </summary>
        private System.Collections.Generic.List<LevelProgress.LevelProgressData> lines;

        [System.Runtime.CompilerServices.SpecialName]
        public System.Collections.Generic.List<LevelProgress.LevelProgressData> GetLines()
        {
            // Returns a shallow copy. Adding to or removing from the result leaves lines
            // unchanged, but the records inside are the same objects.
            return lines.ToList();
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetLines(System.Collections.Generic.List<LevelProgress.LevelProgressData> value)
        {
            // Stores the caller's list itself, not a copy.
            lines = value;
            cachedSize = 0;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public Int32 GetLineCount()
        {
            return lines.Count;
        }

        public LevelProgress.LevelProgressData GetLine(Int32 index)
        {
            return lines[index];
        }

        public void SetLine(Int32 index, LevelProgress.LevelProgressData line)
        {
            lines[index] = line;
            cachedSize = 0;
        }

        public void RemoveLine(Int32 index)
        {
            lines.RemoveAt(index);
            cachedSize = 0;
        }

        public void AddLine(LevelProgress.LevelProgressData line)
        {
            lines.Add(line);
            cachedSize = 0;
        }
        
        private Int32 discount;

        /// <summary>
        /// True once SetDiscount runs or field 3 is decoded, and only then is the discount written.
        /// GetDiscount returns 0 both when unset and when set to 0, and only this flag tells the
        /// two apart.
        /// </summary>
        private bool hasDiscount;

        [System.Runtime.CompilerServices.SpecialName]
        public Int32 GetDiscount()
        {
            return discount;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetDiscount(Int32 value)
        {
            discount = value;
            hasDiscount = true;
            cachedSize = 0;
        }
        
        private Int32 total;

        /// <summary>
        /// Plays the same role for total and field 4 that hasDiscount plays for discount.
        /// </summary>
        private bool hasTotal;

        [System.Runtime.CompilerServices.SpecialName]
        public Int32 GetTotal()
        {
            return total;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetTotal(Int32 value)
        {
            total = value;
            hasTotal = true;
            cachedSize = 0;
        }
        public CartState()
        {
            Bootstrapper.Bootstrap3.Import();
            
            lines = new System.Collections.Generic.List<LevelProgress.LevelProgressData>();
        }
        
        /// <summary>
        /// Chaining to this() creates the empty lines list before Deserialize appends to it.
        /// Without it the first Add would hit a null list.
        /// </summary>
        public CartState(byte[] qryInst) : this()
        {
            Deserialize(qryInst);
        }
        
        [System.Runtime.CompilerServices.SpecialName]
        public Int32 GetSerializedSize()
        {
            // Example: revision 5, no lines, discount 10 and total unset gives tag 8 (1 byte) + 5
            // (1) + tag 24 (1) + 10 (1) = 4 bytes.
            if (cachedSize == 0)
            {
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(8); // tag 8
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetRevision());
                foreach (var item in lines)
                {
                    // Tag 18 is field 2 shifted left three bits plus wire type 2. Each line
                    // therefore costs its tag, a varint length and the nested body.
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(18); // tag 18
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(item.GetSerializedSize());
                    cachedSize += item.GetSerializedSize();
                }
                if (hasDiscount)
                {
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(24); // tag 24
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetDiscount());
                }
                if (hasTotal)
                {
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(32); // tag 32
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetTotal());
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
            // The order and conditions here must match GetSerializedSize, since a parent message
            // writes that size as this message's length prefix.
            Encoding.WireFormat.WriteVarint32(qryInst, 8); // tag is 8
            Encoding.WireFormat.WriteVarint32(qryInst, GetRevision());
            foreach (var item in lines)
            {
                Encoding.WireFormat.WriteVarint32(qryInst, 18); // tag is 18
                // The length prefix comes from the nested record's own size calculation, so it
                // must agree with the bytes item.Serialize writes next.
                Encoding.WireFormat.WriteVarint32(qryInst, item.GetSerializedSize());
                item.Serialize(qryInst);
            }
            if (hasDiscount)
            {
                Encoding.WireFormat.WriteVarint32(qryInst, 24); // tag is 24
                Encoding.WireFormat.WriteVarint32(qryInst, GetDiscount());
            }
            if (hasTotal)
            {
                Encoding.WireFormat.WriteVarint32(qryInst, 32); // tag is 32
                Encoding.WireFormat.WriteVarint32(qryInst, GetTotal());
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
            // msgStrLen is the remaining byte budget. Each read subtracts the byte count that
            // ReadVarint32 returns, and the loop ends once the budget reaches 0 or below.
            while (msgStrLen > 0)
            {
                Int32 msg;
                msgStrLen -= Encoding.WireFormat.ReadVarint32(binRead, out msg);
                // The low three bits of the tag are the wire type and the rest is the field
                // number. For example, tag 18 gives field 2 with wire type 2.
                Byte fieldNum = (Byte)(msg >> 3);
                switch (fieldNum)
                {
                    
                    case 1:
                        // Writes straight into the field, bypassing SetRevision, so cachedSize is
                        // not reset here.
                        msgStrLen -= Encoding.WireFormat.ReadVarint32(binRead, out revision);
                        break;
                    
                    case 2:
                        Int32 lineLen;
                        msgStrLen -= Encoding.WireFormat.ReadVarint32(binRead, out lineLen);
                        // The nested length must fit in what is left of this message. With 5 bytes
                        // left, a length of 9 throws.
                        if (lineLen < 0 || lineLen > msgStrLen)
                        {
                            throw new InvalidDataException("Nested record length out of range");
                        }
                        LevelProgress.LevelProgressData line = new LevelProgress.LevelProgressData();
                        // The nested record reads exactly lineLen bytes from the shared reader.
                        // The parent then subtracts lineLen itself, since that call returns
                        // nothing.
                        line.Deserialize(binRead, lineLen);
                        msgStrLen -= lineLen;
                        lines.Add(line);
                        break;
                    
                    case 3:                
                        msgStrLen -= Encoding.WireFormat.ReadVarint32(binRead, out discount);
                        hasDiscount = true;
                        break;
                    
                    case 4:                
                        msgStrLen -= Encoding.WireFormat.ReadVarint32(binRead, out total);
                        hasTotal = true;
                        break;
                    
                    default:
                        switch (msg & 7)
                        {
                            case 0:
                                Byte skipByte;
                                // A varint ends at the first byte whose high bit is clear. For
                                // example, 300 is encoded in two bytes and the first has 0x80 set,
                                // so this loop reads two bytes and charges two.
                                do { skipByte = binRead.ReadByte(); msgStrLen--; } while ((skipByte & 0x80) != 0);
                                break;
                            case 1:
                                // Wire type 1 is a fixed 8-byte value, and wire type 5 below is a
                                // fixed 4-byte one.
                                binRead.ReadBytes(8);
                                msgStrLen -= 8;
                                break;
                            case 2:
                                Int32 skipLen;
                                // Wire type 2 is length-prefixed: the length is read first, then
                                // that many bytes are discarded.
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
