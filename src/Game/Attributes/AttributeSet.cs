/*
 * Holds a level value and eight integer stats and converts them to and from a tag-prefixed varint
 * byte layout. Each setter stores its value and zeros cachedSize, which ComputeSize treats as a
 * signal to sum the encoded length again. Serialize writes the same nine tag/value pairs that
 * ComputeSize measures, so the two must list the same fields in the same way. Deserialize wraps a
 * byte array in a reader and hands its full length to MergeFrom, which reads tag/value pairs until
 * that count is used up.
 */
namespace Game.Attributes {
    using System.IO;

    public class AttributeSet: Runtime2.MessageBase {
        /// <summary>
        /// Encoded length from the last ComputeSize call; zero means it has to be summed again,
        /// which is why every setter clears it.
        /// </summary>
        int cachedSize;
        int lvValue;
        int stat1;
        int stat2;
        int stat3;
        int stat4;
        int stat5;
        int stat6;
        int stat7;
        int stat8;
        
        /// <summary>
        /// lv is field 1; stats 1 to 8 occupy fields 2 to 9, one field number above their own
        /// suffix.
        /// </summary>
        public int lv { get {return lvValue;} set { lvValue = value; cachedSize = 0; } }
        public int GetStat1() {return stat1;}
        public void SetStat1(int newValue) {  stat1 = newValue; cachedSize = 0; }
        public int GetStat2() {return stat2;}
        public void SetStat2(int newValue) {  stat2 = newValue; cachedSize = 0; }
        public int GetStat3() {return stat3;}
        public void SetStat3(int newValue) {  stat3 = newValue; cachedSize = 0; }
        public int GetStat4() {return stat4;}
        public void SetStat4(int newValue) {  stat4 = newValue; cachedSize = 0; }
        public int GetStat5() {return stat5;}
        public void SetStat5(int newValue) {  stat5 = newValue; cachedSize = 0; }
        public int GetStat6() {return stat6;}
        public void SetStat6(int newValue) {  stat6 = newValue; cachedSize = 0; }
        public int GetStat7() {return stat7;}
        public void SetStat7(int newValue) {  stat7 = newValue; cachedSize = 0; }
        public int GetStat8() {return stat8;}
        public void SetStat8(int newValue) {  stat8 = newValue; cachedSize = 0; }
        
        public AttributeSet () {
        }
        
        /// <summary>
        /// Decodes data into the new instance; fields missing from data stay at zero.
        /// </summary>
        public AttributeSet (byte[] data) {
            Deserialize(data);
        }
        
        /// <summary>
        /// Returns the byte count Serialize would write by summing the varint size of each tag and
        /// each value; the total is kept until a setter clears cachedSize.
        /// </summary>
        public int ComputeSize() {
            if (cachedSize == 0) {
                // Each tag is the field number shifted left by three, with wire type 0 (varint) in
                // the low bits: 8 is field 1, 16 is field 2, and so on up to 72 for field 9.
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(lv);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(16);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetStat1());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(24);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetStat2());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(32);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetStat3());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(40);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetStat4());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(48);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetStat5());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(56);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetStat6());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(64);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetStat7());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(72);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetStat8());
            }
            return cachedSize;
        }
        
        /// <summary>
        /// Serializes into an in-memory stream and returns its contents as a new array.
        /// </summary>
        public byte[] ToBytes () {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            Serialize(writer);
            return stream.ToArray();
        }
        
        /// <summary>
        /// Writes all nine fields in field order, including ones that are zero, so the output
        /// length matches what ComputeSize counts.
        /// </summary>
        public void Serialize (System.IO.BinaryWriter writer) {
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 8);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, lv);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 16);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetStat1());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 24);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetStat2());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 32);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetStat3());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 40);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetStat4());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 48);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetStat5());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 56);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetStat6());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 64);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetStat7());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 72);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetStat8());
        }
        
        public void Deserialize (byte[] data) {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            MergeFrom(reader, data.Length);
        }
        
        /// <summary>
        /// Reads tag/value pairs until remaining, the number of bytes assigned to this message,
        /// drops to zero or below; each read subtracts the byte count ReadVarint32 reports. A field
        /// seen twice keeps its last value, and fields not present keep what they had, so calling
        /// it on a filled instance merges rather than replaces.
        /// </summary>
        public void MergeFrom (System.IO.BinaryReader reader, int remaining) {
            while (remaining > 0) {
                int tag;
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out tag);
                // Shifting out the three wire-type bits gives the field number; tag 24, for
                // example, gives 24 >> 3 = 3, which selects stat2.
                byte field = (byte) (tag >> 3);
                switch ((field))
                {
                    case (1):
                    {
                        // Reads into the backing field rather than through the lv property.
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out lvValue);
                        break;
                    }
                    case (2):
                    {
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out stat1);
                        break;
                    }
                    case (3):
                    {
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out stat2);
                        break;
                    }
                    case (4):
                    {
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out stat3);
                        break;
                    }
                    case (5):
                    {
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out stat4);
                        break;
                    }
                    case (6):
                    {
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out stat5);
                        break;
                    }
                    case (7):
                    {
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out stat6);
                        break;
                    }
                    case (8):
                    {
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out stat7);
                        break;
                    }
                    case (9):
                    {
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out stat8);
                        break;
                    }
                }
            }
        }
    }
}
