/*
 * Holds a record of three int fields, numbered 1 to 3, and converts it to and from varint-tagged
 * bytes via VarintCodec. Setters zero encodedSize so GetEncodedSize recomputes. Serialize writes
 * all three tag and value pairs every time. Deserialize stores fields 1 to 3 and steps over other
 * field numbers according to the wire type in the tag's low three bits.
 */
using System.IO;
using App.Net.Codec;

namespace App.Net.Pairs
{
    public class RankedEntry : Runtime2.MessageBase
    {
        /// <summary>
        /// Cached Serialize size; 0 means recompute.
        /// </summary>
        private int encodedSize;
        private int entryId;
        private int extraInt2;
        private int extraInt3;
        public int id
        {
            get
            {
                return entryId;
            }
            set
            {
                entryId = value;
                encodedSize = 0;
            }
        }
        
        public int GetExtraInt2()
        {
            return extraInt2;
        }
        
        public void SetExtraInt2(int value)
        {
            extraInt2 = value;
            encodedSize = 0;
        }
        
        public int GetExtraInt3()
        {
            return extraInt3;
        }
        
        public void SetExtraInt3(int value)
        {
            extraInt3 = value;
            encodedSize = 0;
        }
        
        public RankedEntry()
        {
        }
        
        public RankedEntry(byte[] content)
        {
            Deserialize(content);
        }
        
        /// <summary>
        /// Sums tag and value sizes in Serialize's order. With all zeros the result is 6, and each
        /// negative value takes 10 bytes instead of 1.
        /// </summary>
        public int GetEncodedSize()
        {
            if(encodedSize == 0)
            {
                encodedSize += VarintCodec.VarintSize32(8);
                encodedSize += VarintCodec.VarintSize32(id);
                encodedSize += VarintCodec.VarintSize32(16);
                encodedSize += VarintCodec.VarintSize32(GetExtraInt2());
                encodedSize += VarintCodec.VarintSize32(24);
                encodedSize += VarintCodec.VarintSize32(GetExtraInt3());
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
            VarintCodec.WriteVarint32(writer, id);
            VarintCodec.WriteVarint32(writer, 16);
            VarintCodec.WriteVarint32(writer, GetExtraInt2());
            VarintCodec.WriteVarint32(writer, 24);
            VarintCodec.WriteVarint32(writer, GetExtraInt3());
        }
        
        public void Deserialize(byte[] data)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            Deserialize(reader, data.Length);
        }
        
        /// <summary>
        /// Subtracts each read's byte count from dataLength and stops when it reaches zero or
        /// below.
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
                        dataLength -= VarintCodec.ReadVarint32(reader, out entryId);
                        break;
                    case 2:
                        dataLength -= VarintCodec.ReadVarint32(reader, out extraInt2);
                        break;
                    case 3:
                        dataLength -= VarintCodec.ReadVarint32(reader, out extraInt3);
                        break;
                    default:
                        // The low three bits of the tag say how to step over an unknown field; for
                        // example, tag 34 is field 4 with wire type 2.
                        int wireType = tag & 7;
                        if(wireType == 0)
                        {
                            int skipped;
                            dataLength -= VarintCodec.ReadVarint32(reader, out skipped);
                        }
                        else if(wireType == 1)
                        {
                            reader.ReadBytes(8);
                            dataLength -= 8;
                        }
                        else if(wireType == 2)
                        {
                            // Wire type 2 is a varint length followed by that many bytes; both the
                            // prefix and the payload are subtracted.
                            int length;
                            dataLength -= VarintCodec.ReadVarint32(reader, out length);
                            reader.ReadBytes(length);
                            dataLength -= length;
                        }
                        else if(wireType == 5)
                        {
                            // Wire type 5 is a fixed four-byte value.
                            reader.ReadBytes(4);
                            dataLength -= 4;
                        }
                        break;
                }
            }
        }
    }
}
