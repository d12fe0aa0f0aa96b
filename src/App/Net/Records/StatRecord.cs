/*
 * Holds a record of thirteen numbered fields, all ints except field 5, the name string, and
 * converts it to and from tagged varint bytes via VarintCodec. Each setter zeroes encodedSize, so
 * GetEncodedSize recomputes on the next call after any change. Serialize writes every field in
 * number order, using tags 8 through 104 in steps of eight except 42 for the length-prefixed name.
 * Deserialize fills the private fields directly by field number.
 */
using System.IO;
using App.Net.Codec;

namespace App.Net.Records
{
    public class StatRecord : Runtime2.MessageBase
    {
        /// <summary>
        /// Cached Serialize size. 0 means not computed, so a setter only needs to zero it.
        /// </summary>
        private int encodedSize;
        private int recordId;
        private int count;
        private int extraInt3;
        private int secondAttribute;
        /// <summary>
        /// Unlike the int fields, which default to 0, this starts null. Set name, either directly
        /// or through Deserialize reading field 5, before calling GetEncodedSize or Serialize,
        /// because their UTF-8 calls throw ArgumentNullException on null.
        /// </summary>
        private string recordName;
        private int extraInt6;
        private int firstValue;
        private int extraInt8;
        private int secondValue;
        private int extraInt10;
        private int extraInt11;
        private int extraInt12;
        private int extraInt13;
        /// <summary>
        /// Every property and Set method below stores its value and zeroes encodedSize. Which field
        /// number each maps to is fixed by its place in Serialize and Deserialize.
        /// </summary>
        public int id
        {
            get
            {
                return recordId;
            }
            set
            {
                recordId = value;
                encodedSize = 0;
            }
        }
        
        public int num
        {
            get
            {
                return count;
            }
            set
            {
                count = value;
                encodedSize = 0;
            }
        }
        
        /// <summary>
        /// Fields 3, 6, 8 and 10 to 13 are reached only through Get/Set pairs, but they encode
        /// exactly like the properties.
        /// </summary>
        public int GetExtraInt3()
        {
            return extraInt3;
        }
        
        public void SetExtraInt3(int value)
        {
            extraInt3 = value;
            encodedSize = 0;
        }
        
        public int attr2
        {
            get
            {
                return secondAttribute;
            }
            set
            {
                secondAttribute = value;
                encodedSize = 0;
            }
        }
        
        public string name
        {
            get
            {
                return recordName;
            }
            set
            {
                recordName = value;
                encodedSize = 0;
            }
        }
        
        public int GetExtraInt6()
        {
            return extraInt6;
        }
        
        public void SetExtraInt6(int value)
        {
            extraInt6 = value;
            encodedSize = 0;
        }
        
        public int value1
        {
            get
            {
                return firstValue;
            }
            set
            {
                firstValue = value;
                encodedSize = 0;
            }
        }
        
        public int GetExtraInt8()
        {
            return extraInt8;
        }
        
        public void SetExtraInt8(int value)
        {
            extraInt8 = value;
            encodedSize = 0;
        }
        
        public int value2
        {
            get
            {
                return secondValue;
            }
            set
            {
                secondValue = value;
                encodedSize = 0;
            }
        }
        
        public int GetExtraInt10()
        {
            return extraInt10;
        }
        
        public void SetExtraInt10(int value)
        {
            extraInt10 = value;
            encodedSize = 0;
        }
        
        public int GetExtraInt11()
        {
            return extraInt11;
        }
        
        public void SetExtraInt11(int value)
        {
            extraInt11 = value;
            encodedSize = 0;
        }
        
        public int GetExtraInt12()
        {
            return extraInt12;
        }
        
        public void SetExtraInt12(int value)
        {
            extraInt12 = value;
            encodedSize = 0;
        }
        
        public int GetExtraInt13()
        {
            return extraInt13;
        }
        
        public void SetExtraInt13(int value)
        {
            extraInt13 = value;
            encodedSize = 0;
        }
        
        public StatRecord()
        {
        }
        
        /// <summary>
        /// Fills the fields from one complete encoded message; name stays null if the data has no
        /// field 5.
        /// </summary>
        public StatRecord(byte[] content)
        {
            Deserialize(content);
        }
        
        /// <summary>
        /// Sums sizes in Serialize's order. Every tag here is below 128, so each takes one byte (13
        /// in all), plus each value's varint size. For example, all ints 0 and name "ab" give 13 +
        /// 12 + 3 = 28. Each negative int raises its share from 1 byte to 10.
        /// </summary>
        public int GetEncodedSize()
        {
            if(encodedSize == 0)
            {
                encodedSize += VarintCodec.VarintSize32(8);
                encodedSize += VarintCodec.VarintSize32(id);
                encodedSize += VarintCodec.VarintSize32(16);
                encodedSize += VarintCodec.VarintSize32(num);
                encodedSize += VarintCodec.VarintSize32(24);
                encodedSize += VarintCodec.VarintSize32(GetExtraInt3());
                encodedSize += VarintCodec.VarintSize32(32);
                encodedSize += VarintCodec.VarintSize32(attr2);
                encodedSize += VarintCodec.VarintSize32(42);
                encodedSize += VarintCodec.StringSize(name);
                encodedSize += VarintCodec.VarintSize32(48);
                encodedSize += VarintCodec.VarintSize32(GetExtraInt6());
                encodedSize += VarintCodec.VarintSize32(56);
                encodedSize += VarintCodec.VarintSize32(value1);
                encodedSize += VarintCodec.VarintSize32(64);
                encodedSize += VarintCodec.VarintSize32(GetExtraInt8());
                encodedSize += VarintCodec.VarintSize32(72);
                encodedSize += VarintCodec.VarintSize32(value2);
                encodedSize += VarintCodec.VarintSize32(80);
                encodedSize += VarintCodec.VarintSize32(GetExtraInt10());
                encodedSize += VarintCodec.VarintSize32(88);
                encodedSize += VarintCodec.VarintSize32(GetExtraInt11());
                encodedSize += VarintCodec.VarintSize32(96);
                encodedSize += VarintCodec.VarintSize32(GetExtraInt12());
                encodedSize += VarintCodec.VarintSize32(104);
                encodedSize += VarintCodec.VarintSize32(GetExtraInt13());
            }
            return encodedSize;
        }
        
        /// <summary>
        /// Builds the bytes in a MemoryStream through the writer overload. The array's length
        /// equals what GetEncodedSize computes from the same values.
        /// </summary>
        public byte[] Serialize()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            Serialize(writer);
            return stream.ToArray();
        }
        
        /// <summary>
        /// Writes tag then value for fields 1 to 13. Deserialize dispatches on each tag, so it
        /// would read these fields in any order.
        /// </summary>
        public void Serialize(BinaryWriter writer)
        {
            VarintCodec.WriteVarint32(writer, 8);
            VarintCodec.WriteVarint32(writer, id);
            VarintCodec.WriteVarint32(writer, 16);
            VarintCodec.WriteVarint32(writer, num);
            VarintCodec.WriteVarint32(writer, 24);
            VarintCodec.WriteVarint32(writer, GetExtraInt3());
            VarintCodec.WriteVarint32(writer, 32);
            VarintCodec.WriteVarint32(writer, attr2);
            // 42 is field 5 with wire type 2, the length-prefixed string; every other tag here
            // uses wire type 0.
            VarintCodec.WriteVarint32(writer, 42);
            VarintCodec.WriteString(writer, name);
            VarintCodec.WriteVarint32(writer, 48);
            VarintCodec.WriteVarint32(writer, GetExtraInt6());
            VarintCodec.WriteVarint32(writer, 56);
            VarintCodec.WriteVarint32(writer, value1);
            VarintCodec.WriteVarint32(writer, 64);
            VarintCodec.WriteVarint32(writer, GetExtraInt8());
            VarintCodec.WriteVarint32(writer, 72);
            VarintCodec.WriteVarint32(writer, value2);
            VarintCodec.WriteVarint32(writer, 80);
            VarintCodec.WriteVarint32(writer, GetExtraInt10());
            VarintCodec.WriteVarint32(writer, 88);
            VarintCodec.WriteVarint32(writer, GetExtraInt11());
            VarintCodec.WriteVarint32(writer, 96);
            VarintCodec.WriteVarint32(writer, GetExtraInt12());
            // 104 = 13 << 3 | 0, still under 128, so it fits in one byte. A field numbered 16 or
            // above would need a two-byte tag.
            VarintCodec.WriteVarint32(writer, 104);
            VarintCodec.WriteVarint32(writer, GetExtraInt13());
        }
        
        /// <summary>
        /// Reads the whole array as one message; an empty array leaves all fields unchanged.
        /// </summary>
        public void Deserialize(byte[] data)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            Deserialize(reader, data.Length);
        }
        
        /// <summary>
        /// Loops while dataLength is positive, subtracting the bytes each read reports. For
        /// example, with bytes 0x10 0x05: tag 16 is consumed (1 byte), 16 &gt;&gt; 3 = 2 selects
        /// count, which reads 5 (1 byte), and dataLength drops from 2 to 0.
        /// </summary>
        public void Deserialize(BinaryReader reader, int dataLength)
        {
            while(dataLength > 0)
            {
                int tag;
                dataLength -= VarintCodec.ReadVarint32(reader, out tag);
                byte field = (byte)(tag >> 3);
                switch (field)
                {
                    case 1:
                        dataLength -= VarintCodec.ReadVarint32(reader, out recordId);
                        break;
                    case 2:
                        dataLength -= VarintCodec.ReadVarint32(reader, out count);
                        break;
                    case 3:
                        dataLength -= VarintCodec.ReadVarint32(reader, out extraInt3);
                        break;
                    case 4:
                        dataLength -= VarintCodec.ReadVarint32(reader, out secondAttribute);
                        break;
                    case 5:
                        // Field 5 is the only length-prefixed field. ReadString returns prefix
                        // plus payload bytes, for example 3 for "ab".
                        dataLength -= VarintCodec.ReadString(reader, out recordName);
                        break;
                    case 6:
                        dataLength -= VarintCodec.ReadVarint32(reader, out extraInt6);
                        break;
                    case 7:
                        dataLength -= VarintCodec.ReadVarint32(reader, out firstValue);
                        break;
                    case 8:
                        dataLength -= VarintCodec.ReadVarint32(reader, out extraInt8);
                        break;
                    case 9:
                        dataLength -= VarintCodec.ReadVarint32(reader, out secondValue);
                        break;
                    case 10:
                        dataLength -= VarintCodec.ReadVarint32(reader, out extraInt10);
                        break;
                    case 11:
                        dataLength -= VarintCodec.ReadVarint32(reader, out extraInt11);
                        break;
                    case 12:
                        dataLength -= VarintCodec.ReadVarint32(reader, out extraInt12);
                        break;
                    case 13:
                        // Field 13, tag 104, is the highest field number stored.
                        dataLength -= VarintCodec.ReadVarint32(reader, out extraInt13);
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
