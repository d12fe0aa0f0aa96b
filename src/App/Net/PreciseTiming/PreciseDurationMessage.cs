/*
 * Carries one duration in microseconds as field 1 (tag 8) and converts it to and from varint bytes
 * via VarintCodec. SetMicroseconds zeroes the cached encodedSize so GetEncodedSize recomputes.
 * DurationSeconds converts the stored count for callers that want seconds.
 */
using System.IO;
using App.Net.Codec;

namespace App.Net.PreciseTiming
{
    public class PreciseDurationMessage : Runtime2.MessageBase
    {
        private int encodedSize;
        
        private int microseconds;
        
        /// <summary>
        /// Divides by one million as a float, so 1500000 gives 1.5. A float keeps about seven
        /// significant digits, so large counts are rounded.
        /// </summary>
        public float DurationSeconds()
        {
            return GetMicroseconds() / 1e+06f;
        }
        
        public int GetMicroseconds()
        {
            return microseconds;
        }
        
        public void SetMicroseconds(int value)
        {
            microseconds = value;
            encodedSize = 0;
        }
        
        public PreciseDurationMessage()
        {
        }
        
        public PreciseDurationMessage(byte[] content)
        {
            Deserialize(content);
        }
        
        /// <summary>
        /// One tag byte plus the value's varint: 2 for values 0 to 127, and 11 for any negative
        /// value.
        /// </summary>
        public int GetEncodedSize()
        {
            if(encodedSize == 0)
            {
                encodedSize += VarintCodec.VarintSize32(8);
                encodedSize += VarintCodec.VarintSize32(GetMicroseconds());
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
            VarintCodec.WriteVarint32(writer, GetMicroseconds());
        }
        
        public void Deserialize(byte[] data)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            Deserialize(reader, data.Length);
        }
        
        /// <summary>
        /// Reads tag and value until dataLength bytes are consumed; only field 1 is stored.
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
                        dataLength -= VarintCodec.ReadVarint32(reader, out microseconds);
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
