/*
 * Carries lv, a second integer and money as three varint fields and converts them to and from
 * bytes. Setters clear the cached size that ComputeSize fills, and MergeFrom resets it before
 * reading.
 */
namespace Game.Currency {
    using System.IO;

    public class CurrencyLevel: Runtime2.MessageBase {
        /// <summary>
        /// Zero marks the size as stale.
        /// </summary>
        int cachedSize;
        int lvValue;
        int value1;
        int moneyValue;
        
        public int lv { get {return lvValue;} set { lvValue = value; cachedSize = 0; } }
        public int GetValue1() {return value1;}
        public void SetValue1(int newValue) {  value1 = newValue; cachedSize = 0; }
        public int money { get {return moneyValue;} set { moneyValue = value; cachedSize = 0; } }
        
        public CurrencyLevel () {
        }
        
        public CurrencyLevel (byte[] data) {
            Deserialize(data);
        }
        
        /// <summary>
        /// Adds the varint lengths of tags 8, 16 and 24 and of the three values; the total is kept
        /// until a setter or MergeFrom clears cachedSize.
        /// </summary>
        public int ComputeSize() {
            if (cachedSize == 0) {
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(lv);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(16);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetValue1());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(24);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(money);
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
        /// Writes the fields in order 1 to 3, zero values included, matching what ComputeSize
        /// counts.
        /// </summary>
        public void Serialize (System.IO.BinaryWriter writer) {
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 8);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, lv);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 16);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetValue1());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 24);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, money);
        }
        
        public void Deserialize (byte[] data) {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            MergeFrom(reader, data.Length);
        }
        
        /// <summary>
        /// Reads until the remaining bytes are used; fields present in the input overwrite, absent
        /// ones keep their values.
        /// </summary>
        public void MergeFrom (System.IO.BinaryReader reader, int remaining) {
            // The cases below write the backing fields directly and bypass the setters, so the
            // cache is cleared here.
            cachedSize = 0;
            while (remaining > 0) {
                int tag;
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out tag);
                // Tag 16 gives 16 >> 3 = 2, which reads into value1.
                byte field = (byte) (tag >> 3);
                switch ((field))
                {
                    case (1):
                    {
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out lvValue);
                        break;
                    }
                    case (2):
                    {
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out value1);
                        break;
                    }
                    case (3):
                    {
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out moneyValue);
                        break;
                    }
                }
            }
        }
    }
}
