/*
 * Carries one duration in milliseconds as field 1 (tag 8) and converts it to and from varint bytes
 * via VarintCodec. The float, int and text getters all read the same stored count, either raw or
 * converted to seconds, and SetDurationMs zeroes the cached size. Deserialize hands unknown fields
 * to SkipField, which returns how many bytes it stepped over.
 */
using System.IO;
using App.Net.Codec;

namespace App.Net.Timing
{
    public class DurationMessage : Runtime2.MessageBase
    {
        private int encodedSize;
        
        private int durationMs;
        
        /// <summary>
        /// Divides by 1000 as a float, so 250 ms gives 0.25.
        /// </summary>
        public float DurationSeconds()
        {
            return GetDurationMs() / 1000f;
        }
        
        public int GetDurationMs()
        {
            return durationMs;
        }
        
        public void SetDurationMs(int value)
        {
            durationMs = value;
            encodedSize = 0;
        }
        
        // DurationSeconds and GetDurationMs under the names their callers use.
        public float ToFloat()
        {
            return DurationSeconds();
        }
        
        public float GetFloatValue()
        {
            return DurationSeconds();
        }
        
        public float GetValue()
        {
            return DurationSeconds();
        }
        
        public int ToInt()
        {
            return GetDurationMs();
        }
        
        public int GetIntValue()
        {
            return GetDurationMs();
        }
        
        public int GetAmount()
        {
            return GetDurationMs();
        }
        
        /// <summary>
        /// The value in seconds as text, e.g. 1500 ms gives "1.5".
        /// </summary>
        public string GetText()
        {
            return DurationSeconds().ToString();
        }
        
        public DurationMessage()
        {
        }
        
        public DurationMessage(byte[] content)
        {
            Deserialize(content);
        }
        
        /// <summary>
        /// One tag byte plus the value's varint. For example, 1500 gives 3, because 1500 needs two
        /// seven-bit groups.
        /// </summary>
        public int GetEncodedSize()
        {
            if(encodedSize == 0)
            {
                encodedSize += VarintCodec.VarintSize32(8);
                encodedSize += VarintCodec.VarintSize32(GetDurationMs());
            }
            return encodedSize;
        }
        
        public byte[] Serialize()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            Serialize(writer);
            return stream.ToArray();
        }
        
        public void Serialize(BinaryWriter writer)
        {
            VarintCodec.WriteVarint32(writer, 8);
            VarintCodec.WriteVarint32(writer, GetDurationMs());
        }
        
        public void Deserialize(byte[] data)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            Deserialize(reader, data.Length);
        }
        
        /// <summary>
        /// Reads until dataLength bytes are consumed. Each read subtracts the byte count it
        /// returns. Only field 1 is taken; other fields are skipped by their wire type.
        /// </summary>
        public void Deserialize(BinaryReader reader, int dataLength)
        {
            while(dataLength > 0)
            {
                int tag;
                dataLength -= VarintCodec.ReadVarint32(reader, out tag);
                // Only the field number selects the case. The low 3 bits of the tag, the wire type,
                // are used only to skip fields this code does not know.
                byte field = (byte)(tag >> 3);
                switch (field)
                {
                    case 1:
                        dataLength -= VarintCodec.ReadVarint32(reader, out durationMs);
                        break;
                    default:
                        dataLength -= SkipField(reader, tag & 7);
                        break;
                }
            }
        }

        /// <summary>
        /// Steps over one field's value by its wire type and returns the bytes read, so the
        /// caller's dataLength stays in step. Type 0 counts varint bytes until one has bit 7 clear.
        /// Types 1 and 5 are fixed at 8 and 4 bytes. Type 2 is a varint length plus that many
        /// bytes. Other wire types read nothing and return 0.
        /// </summary>
        private static int SkipField(BinaryReader reader, int wireType)
        {
            switch (wireType)
            {
                case 0:
                    // Starts at 1 because the loop condition itself reads the first byte; each
                    // byte read with bit 7 set adds one more. For example, 0xAC 0x02 gives 2.
                    int n = 1;
                    while ((reader.ReadByte() & 0x80) != 0) n++;
                    return n;
                case 1:
                    reader.ReadBytes(8);
                    return 8;
                case 2:
                    int len;
                    // used is the length prefix's own byte count, which is added to len so both
                    // are subtracted.
                    int used = VarintCodec.ReadVarint32(reader, out len);
                    reader.ReadBytes(len);
                    return used + len;
                case 5:
                    reader.ReadBytes(4);
                    return 4;
                default:
                    return 0;
            }
        }
    }
}
