/*
 * Holds three integer fields and converts them to and from a tagged byte format. Each field is
 * written as a varint tag followed by its varint value, always in the order kind, sceneId,
 * battleId. The tag is the field number shifted left three bits, ORed with wire type 0.
 * CalculateSize predicts that byte count and keeps it in cachedSize until a setter clears it.
 * MergeFrom reads tags back and overwrites the matching field.
 */
using System.IO;
using System.Linq;
 
namespace Battle2
{
    public class BattleLocation : App.Protocol.MessageBase
    {
        /// <summary>
        /// Zero means not yet computed. All three setters reset it, so the next CalculateSize
        /// recomputes from the current values.
        /// </summary>
        private int cachedSize; // cached byte size
 
        private int kind;
        public int GetKind()
        {
            return kind;
        }

        public void SetKind(int value)
        { 
            kind = value;
 
            cachedSize = 0;
        }
        
        private int sceneIdValue;
        public int sceneId
        {
            get
            {
                return sceneIdValue;
            }
            set
            { 
                sceneIdValue = value;
 
                cachedSize = 0;
            }
        }
        
        
        private int battleIdValue;
        public int battleId
        {
            get
            {
                return battleIdValue;
            }
            set
            { 
                battleIdValue = value;
 
                cachedSize = 0;
            }
        }
 
        public BattleLocation()
        {
        }
        
        public BattleLocation(byte[] data)
        {
            MergeFrom(data);
        }

        /// <summary>
        /// Sums the tag size and value size for all three fields, which are counted even when zero.
        /// Because shift binds tighter than OR, the tags are 8, 16 and 24. If each tag and value
        /// takes one varint byte, kind 5, sceneId 7 and battleId 9 total 6.
        /// </summary>
        public int CalculateSize()
        { 
            if (cachedSize == 0)
            {
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(1 << 3 | 0);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetKind());
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(2 << 3 | 0);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(sceneId);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(3 << 3 | 0);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(battleId);
            }
            return cachedSize;
        }
 
        public byte[] ToByteArray()
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            WriteTo(writer);
            return stream.ToArray();
        }

        /// <summary>
        /// Writes the same tags in the same order that CalculateSize counts, so the two methods
        /// must change together or the predicted size stops matching the output.
        /// </summary>
        public void WriteTo(BinaryWriter writer)
        {
            Encoding.WireFormat.WriteVarint32(writer, 1 << 3 | 0);
            Encoding.WireFormat.WriteVarint32(writer, GetKind());
            Encoding.WireFormat.WriteVarint32(writer, 2 << 3 | 0);
            Encoding.WireFormat.WriteVarint32(writer, sceneId);
            Encoding.WireFormat.WriteVarint32(writer, 3 << 3 | 0);
            Encoding.WireFormat.WriteVarint32(writer, battleId);
        }
        
        public void MergeFrom(byte[] data)
        {
            var stream = new MemoryStream(data);
            var reader = new BinaryReader(stream);
            MergeFrom(reader, data.Length);
        }
        
        /// <summary>
        /// Loops until remaining reaches zero, subtracting the byte count each ReadVarint32
        /// reports. remaining is the number of bytes that belong to this message, not the stream
        /// length. Values go straight into the backing fields, bypassing the setters, and a
        /// repeated tag overwrites the earlier value.
        /// </summary>
        public void MergeFrom(BinaryReader reader, int remaining)
        {
            while (remaining > 0)
            {
                int tag;
                remaining -= Encoding.WireFormat.ReadVarint32(reader, out tag);
                // Shifting out the low three bits drops the wire type, so tag 16 gives field 2.
                var fieldId = (byte)(tag >> 3);
 
                switch (fieldId)
                {
                    case 1:
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out kind);
                        break;
                    case 2:
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out sceneIdValue);
                        break;
                    case 3:
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out battleIdValue);
                        break;
                }
            }
        }
    }
}
