/*
 * Writes a scene id and a zone as varint fields 1 and 2, which are always written, plus an
 * optional extra as varint field 3, written only when hasExtra is set. hasExtra becomes true
 * through SetExtra or when field 3 is decoded, and no member here clears it. CalculateSize mirrors
 * WriteTo and caches the total in cachedSize until a setter clears it.
 */
using System.IO;
using System.Linq;
 
namespace Scene
{
    public class SceneRecord : App.Protocol.MessageBase
    {
        private int cachedSize; // cached byte size
 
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
        
        private int zone;
        public int GetZone()
        {
            return zone;
        }

        public void SetZone(int value)
        {
            zone = value;
            cachedSize = 0;
        }
        
        /// <summary>
        /// Lets an extra explicitly set to 0 still be written, unlike an extra that was never set.
        /// </summary>
        private bool hasExtra;
        private int extra;
        public int GetExtra()
        {
            return extra;
        }

        public void SetExtra(int value)
        { 
            extra = value;
            hasExtra = true;
            cachedSize = 0;
        }
 
        public SceneRecord()
        {
        }
        
        public SceneRecord(byte[] data)
        {
            MergeFrom(data);
        }

        /// <summary>
        /// Counts tags 8 and 16 with their values, plus tag 24 and extra only when present. With
        /// sceneId 4, zone 1 and one-byte varints, the total is 4 without extra and 6 with it.
        /// </summary>
        public int CalculateSize()
        { 
            if (cachedSize == 0)
            {
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(1 << 3 | 0);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(sceneId);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(2 << 3 | 0);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetZone());
                if (hasExtra)
                {
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(3 << 3 | 0);
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetExtra());
                }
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

        public void WriteTo(BinaryWriter writer)
        {
            Encoding.WireFormat.WriteVarint32(writer, 1 << 3 | 0);
            Encoding.WireFormat.WriteVarint32(writer, sceneId);
            Encoding.WireFormat.WriteVarint32(writer, 2 << 3 | 0);
            Encoding.WireFormat.WriteVarint32(writer, GetZone());
            if (hasExtra)
            {
                Encoding.WireFormat.WriteVarint32(writer, 3 << 3 | 0);
                Encoding.WireFormat.WriteVarint32(writer, GetExtra());
            }
        }
        
        public void MergeFrom(byte[] data)
        {
            var stream = new MemoryStream(data);
            var reader = new BinaryReader(stream);
            MergeFrom(reader, data.Length);
        }
        
        /// <summary>
        /// Values go straight into the backing fields, so a later tag for the same field overwrites
        /// the earlier one. Decoding field 3 also marks extra as present, so a round trip keeps it.
        /// </summary>
        public void MergeFrom(BinaryReader reader, int remaining)
        {
            while (remaining > 0)
            {
                int tag;
                remaining -= Encoding.WireFormat.ReadVarint32(reader, out tag);
                var fieldId = (byte)(tag >> 3);
 
                switch (fieldId)
                {
                    case 1:
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out sceneIdValue);
                        break;
                    case 2:
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out zone);
                        break;
                    case 3:
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out extra);
                        hasExtra = true;
                        break;
                }
            }
        }
    }
}
