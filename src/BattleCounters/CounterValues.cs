/*
 * Carries three integer counters, numbered as fields 1, 2 and 3, and turns them into and back from
 * a tag-prefixed varint byte format. Setters zero _cachedSize so that GetSerializedSize re-sums
 * tag and value sizes in the order Serialize writes them. Deserialize consumes a byte budget tag
 * by tag and steps over any field number it does not handle, using that field's wire type.
 */
using System.IO;
using System.Linq;
namespace BattleCounters
{
    public class CounterValues : App.Protocol.MessageBase 
    {
        /// <summary>
        /// Zero marks the size as not yet computed.
        /// </summary>
        private int _cachedSize = 0;
        private int _firstCount = default(int);
        public int GetFirstCount()
        {
            return _firstCount;
        }

        public void SetFirstCount(int value)
        {
            _firstCount = value;
            _cachedSize = 0;
        }
    
        private int _secondCount = default(int);
        public int GetSecondCount()
        {
            return _secondCount;
        }

        public void SetSecondCount(int value)
        {
            _secondCount = value;
            _cachedSize = 0;
        }
    
        private int _thirdCount = default(int);
        public int GetThirdCount()
        {
            return _thirdCount;
        }

        public void SetThirdCount(int value)
        {
            _thirdCount = value;
            _cachedSize = 0;
        }
    
        public CounterValues() 
        {
        }
    
        public CounterValues(byte[] data) 
        {
            this.Deserialize(data);
        }
    
        public int GetSerializedSize() 
        {
            if (0 == this._cachedSize) 
            {
                // Tags 0x8, 0x10 and 0x18 are fields 1, 2 and 3 with wire type 0 (for example,
                // 0x18 = 3 << 3 | 0); all three counters are counted even when they are zero.
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x8);
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetFirstCount());
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x10);
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetSecondCount());
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x18);
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetThirdCount());
            }
            return this._cachedSize;
        }
    
        public byte[] Serialize() 
        {
            MemoryStream memory = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(memory);
            this.Serialize(writer);
            return memory.ToArray();
        }
    
        /// <summary>
        /// Writes all three fields unconditionally in field order, matching GetSerializedSize byte
        /// for byte.
        /// </summary>
        public void Serialize(BinaryWriter stream) 
        {
            Encoding.WireFormat.WriteVarint32(stream, 0x8);
            Encoding.WireFormat.WriteVarint32(stream, this.GetFirstCount());
            Encoding.WireFormat.WriteVarint32(stream, 0x10);
            Encoding.WireFormat.WriteVarint32(stream, this.GetSecondCount());
            Encoding.WireFormat.WriteVarint32(stream, 0x18);
            Encoding.WireFormat.WriteVarint32(stream, this.GetThirdCount());
        }
    
        public void Deserialize(byte[] buff) 
        {
            BinaryReader stream = new BinaryReader(new MemoryStream(buff));
            this.Deserialize(stream, buff.Length);
        }
    
        public void Deserialize(BinaryReader __reader, int __readCount) 
        {
            int __tag;
            // Reset first because the reads below overwrite the counters directly through out
            // arguments, bypassing the setters that would otherwise invalidate the cached size.
            this._cachedSize = 0;
            // Each read subtracts the bytes it consumed from __readCount; the loop ends once the
            // caller's budget, either the whole array or a parent's length prefix, is used up.
            while (__readCount > 0) 
            {
                __readCount -= Encoding.WireFormat.ReadVarint32(__reader, out __tag);
                // The field number is the tag shifted right by three; the wire type in the low three bits
                // only tells how an unknown field's value is skipped.
                var __value = (byte)(__tag >> 3);
                switch (__value) 
                {
                    case 1:
                    {
                        __readCount -= Encoding.WireFormat.ReadVarint32(__reader, out this._firstCount);
                    }break;
                    case 2:
                    {
                        __readCount -= Encoding.WireFormat.ReadVarint32(__reader, out this._secondCount);
                    }break;
                    case 3:
                    {
                        __readCount -= Encoding.WireFormat.ReadVarint32(__reader, out this._thirdCount);
                    }break;
                    default:
                    {
                        // These are the low three bits of the tag; for example, tag 0x21 gives
                        // field 4 with wire type 1, so eight bytes are skipped.
                        int __wire = __tag & 7;
                        if (__wire == 0) {
                            byte __b;
                            // Varint skip: bytes are read until one has its top bit 0x80 clear,
                            // and each byte is charged to the budget, so a three-byte varint costs
                            // three.
                            do {
                                __b = __reader.ReadByte();
                                __readCount -= 1;
                            } while ((__b & 0x80) != 0);
                        } else if (__wire == 1) {
                            __reader.ReadBytes(8);
                            __readCount -= 8;
                        } else if (__wire == 2) {
                            // Length-delimited skip: the length varint is read and charged, then
                            // that many bytes are discarded and charged too.
                            int __len;
                            __readCount -= Encoding.WireFormat.ReadVarint32(__reader, out __len);
                            __reader.ReadBytes(__len);
                            __readCount -= __len;
                        } else if (__wire == 5) {
                            __reader.ReadBytes(4);
                            __readCount -= 4;
                        }
                    }break;
                }
            }
        }
    }
}
