/*
 * Stores a charge type and an rmb amount as two varint fields and converts them to and from bytes.
 * Setters clear the cached size; ComputeSize and Serialize both cover tag 8 with the type and tag
 * 16 with rmb, and MergeFrom reads them back by field number.
 */
namespace Game.Charges {
    using System.IO;

    public class ChargeRecord: Runtime2.MessageBase {
        int cachedSize;
        GameDefinitions.GameConstants2.ChargeType idValue;
        int rmbValue;
        
        public GameDefinitions.GameConstants2.ChargeType id { get {return idValue;} set { idValue = value; cachedSize = 0; } }
        public int rmb { get {return rmbValue;} set { rmbValue = value; cachedSize = 0; } }
        
        public ChargeRecord () {
        }
        
        public ChargeRecord (byte[] data) {
            Deserialize(data);
        }
        
        public int ComputeSize() {
            if (cachedSize == 0) {
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
                // The enum is encoded as its underlying integer value.
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32((int) (id));
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(16);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(rmb);
            }
            return cachedSize;
        }
        
        public byte[] ToBytes () {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            Serialize(writer);
            return stream.ToArray();
        }
        
        /// <summary>
        /// Both fields are written every time, type first, so ToBytes of a default instance still
        /// yields two tag/value pairs.
        /// </summary>
        public void Serialize (System.IO.BinaryWriter writer) {
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 8);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, (int) (id));
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 16);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, rmb);
        }
        
        public void Deserialize (byte[] data) {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            MergeFrom(reader, data.Length);
        }
        
        /// <summary>
        /// Counts remaining down by each varint's byte length until the message's bytes are used; a
        /// repeated field keeps its last value.
        /// </summary>
        public void MergeFrom (System.IO.BinaryReader reader, int remaining) {
            while (remaining > 0) {
                int tag;
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out tag);
                byte field = (byte) (tag >> 3);
                switch ((field))
                {
                    case (1):
                    {
                        int raw;
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out raw);
                        // The cast does not check the number against the enum's named members, so
                        // any integer read is stored as it is.
                        idValue = (GameDefinitions.GameConstants2.ChargeType) raw;
                        break;
                    }
                    case (2):
                    {
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out rmbValue);
                        break;
                    }
                }
            }
        }
    }
}
