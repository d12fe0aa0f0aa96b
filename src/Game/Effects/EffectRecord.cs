/*
 * Holds an id, lv, an effect type and a nested DurationMessage and converts them to and from
 * bytes. The first three are varint fields; the fourth is length-delimited, so both ComputeSize
 * and Serialize ask the nested message for its encoded size, write that as a varint and then the
 * nested bytes. MergeFrom reads the length back and hands exactly that many bytes to a fresh
 * DurationMessage.
 */
namespace Game.Effects {
    using System.IO;

    public class EffectRecord: Runtime2.MessageBase {
        int cachedSize;
        int idValue;
        int lvValue;
        GameDefinitions.GameConstants2.EffectType typeValue;
        /// <summary>
        /// Left null by the default constructor; ComputeSize and Serialize call methods on it, so
        /// it must be set or decoded before either is used.
        /// </summary>
        App.Net.Timing.DurationMessage valueField;
        
        public int id { get {return idValue;} set { idValue = value; cachedSize = 0; } }
        public int lv { get {return lvValue;} set { lvValue = value; cachedSize = 0; } }
        public GameDefinitions.GameConstants2.EffectType type { get {return typeValue;} set { typeValue = value; cachedSize = 0; } }
        public App.Net.Timing.DurationMessage value { get {return valueField;} set { valueField = value; cachedSize = 0; } }
        
        public EffectRecord () {
        }
        
        public EffectRecord (byte[] data) {
            Deserialize(data);
        }
        
        /// <summary>
        /// The nested part adds the size of tag 34, the varint size of its length, and the length
        /// itself.
        /// </summary>
        public int ComputeSize() {
            if (cachedSize == 0) {
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(id);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(16);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(lv);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(24);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32((int) (type));
                // 34 is (4 << 3) | 2: field 4 with wire type 2, length-delimited.
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(34);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(value.GetEncodedSize());
                cachedSize += value.GetEncodedSize();
            }
            return cachedSize;
        }
        
        public byte[] ToBytes () {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            Serialize(writer);
            return stream.ToArray();
        }
        
        public void Serialize (System.IO.BinaryWriter writer) {
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 8);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, id);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 16);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, lv);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 24);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, (int) (type));
            // The length prefix must come before the nested bytes so MergeFrom knows where the
            // nested message ends.
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 34);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, value.GetEncodedSize());
            value.Serialize(writer);
        }
        
        public void Deserialize (byte[] data) {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            MergeFrom(reader, data.Length);
        }
        
        public void MergeFrom (System.IO.BinaryReader reader, int remaining) {
            // Fields are read into backing fields directly, so the cache is cleared here instead
            // of through setters.
            cachedSize = 0;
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
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out lvValue);
                        break;
                    }
                    case (3):
                    {
                        int raw;
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out raw);
                        typeValue = (GameDefinitions.GameConstants2.EffectType) raw;
                        break;
                    }
                    case (4):
                    {
                        int length;
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out length);
                        // Each occurrence of field 4 replaces any earlier DurationMessage rather
                        // than merging into it.
                        valueField = new App.Net.Timing.DurationMessage();
                        valueField.Deserialize(reader, length);
                        // The nested decode reads from the same reader, so only the outer counter
                        // needs the length subtracted here.
                        remaining -= length;
                        break;
                    }
                }
            }
        }
    }
}
