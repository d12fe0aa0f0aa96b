/*
 * Stores an integer id and an rmb amount as varint fields 1 and 2 and converts them to and from
 * bytes. Setters clear the cached size, ComputeSize and Serialize both cover tags 8 and 16, and
 * MergeFrom reads them back.
 */
namespace Game.Payments {
    using System.IO;

    public class PaymentRecord: Runtime2.MessageBase {
        int cachedSize;
        int idValue;
        int rmbValue;
        
        public int id { get {return idValue;} set { idValue = value; cachedSize = 0; } }
        public int rmb { get {return rmbValue;} set { rmbValue = value; cachedSize = 0; } }
        
        public PaymentRecord () {
        }
        
        public PaymentRecord (byte[] data) {
            Deserialize(data);
        }
        
        /// <summary>
        /// Sums the varint size of tag 8, id, tag 16 and rmb, reusing the total until a setter
        /// clears it.
        /// </summary>
        public int ComputeSize() {
            if (cachedSize == 0) {
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(id);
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
        /// Both fields are always written, id first.
        /// </summary>
        public void Serialize (System.IO.BinaryWriter writer) {
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 8);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, id);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 16);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, rmb);
        }
        
        public void Deserialize (byte[] data) {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            MergeFrom(reader, data.Length);
        }
        
        /// <summary>
        /// Consumes tag/value pairs until remaining reaches zero; the last occurrence of a field
        /// wins.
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
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out idValue);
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
