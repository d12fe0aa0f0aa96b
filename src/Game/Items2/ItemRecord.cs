/*
 * Holds eight integers (value1, itemId and value2 through value7) as varint fields 1 to 8 and
 * converts them to and from bytes. Each setter stores its value and zeros cachedSize, and
 * ComputeSize sums the tag and value lengths only when cachedSize is zero. Serialize emits the
 * same eight tag/value pairs in field order, and Deserialize passes the whole array length to
 * MergeFrom, which decodes pairs until that count is spent.
 */
namespace Game.Items2 {
    using System.IO;

    public class ItemRecord: Runtime2.MessageBase {
        /// <summary>
        /// Last total from ComputeSize; zero means it is not yet computed.
        /// </summary>
        int cachedSize;
        int value1;
        int itemIdValue;
        int value2;
        int value3;
        int value4;
        int value5;
        int value6;
        int value7;
        
        public int GetValue1() {return value1;}
        public void SetValue1(int newValue) {  value1 = newValue; cachedSize = 0; }
        /// <summary>
        /// itemId sits at field 2, between value1 and value2, so from field 3 on the value numbers
        /// lag the field numbers by one.
        /// </summary>
        public int itemId { get {return itemIdValue;} set { itemIdValue = value; cachedSize = 0; } }
        public int GetValue2() {return value2;}
        public void SetValue2(int newValue) {  value2 = newValue; cachedSize = 0; }
        public int GetValue3() {return value3;}
        public void SetValue3(int newValue) {  value3 = newValue; cachedSize = 0; }
        public int GetValue4() {return value4;}
        public void SetValue4(int newValue) {  value4 = newValue; cachedSize = 0; }
        public int GetValue5() {return value5;}
        public void SetValue5(int newValue) {  value5 = newValue; cachedSize = 0; }
        public int GetValue6() {return value6;}
        public void SetValue6(int newValue) {  value6 = newValue; cachedSize = 0; }
        public int GetValue7() {return value7;}
        public void SetValue7(int newValue) {  value7 = newValue; cachedSize = 0; }
        
        public ItemRecord () {
        }
        
        public ItemRecord (byte[] data) {
            Deserialize(data);
        }
        
        /// <summary>
        /// Recomputed only after a setter clears cachedSize; the sum covers eight pairs of one tag
        /// and one value.
        /// </summary>
        public int ComputeSize() {
            if (cachedSize == 0) {
                // Tags step by 8 because the field number sits above three wire-type bits: 8 for
                // field 1 up to 64 for field 8.
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetValue1());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(16);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(itemId);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(24);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetValue2());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(32);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetValue3());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(40);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetValue4());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(48);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetValue5());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(56);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetValue6());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(64);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetValue7());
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
        /// All eight fields are written each time, even when zero, in the order ComputeSize
        /// measures them.
        /// </summary>
        public void Serialize (System.IO.BinaryWriter writer) {
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 8);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetValue1());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 16);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, itemId);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 24);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetValue2());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 32);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetValue3());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 40);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetValue4());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 48);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetValue5());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 56);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetValue6());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 64);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetValue7());
        }
        
        public void Deserialize (byte[] data) {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            MergeFrom(reader, data.Length);
        }
        
        /// <summary>
        /// remaining is the byte budget for this message, and every tag and value read subtracts
        /// its varint length. Values present in the input overwrite fields, and absent ones keep
        /// their earlier contents.
        /// </summary>
        public void MergeFrom (System.IO.BinaryReader reader, int remaining) {
            while (remaining > 0) {
                int tag;
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out tag);
                // Tag 40 yields 40 >> 3 = 5, which reads into value4.
                byte field = (byte) (tag >> 3);
                switch ((field))
                {
                    case (1):
                    {
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out value1);
                        break;
                    }
                    case (2):
                    {
                        // Writes the backing field, not the itemId property.
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out itemIdValue);
                        break;
                    }
                    case (3):
                    {
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out value2);
                        break;
                    }
                    case (4):
                    {
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out value3);
                        break;
                    }
                    case (5):
                    {
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out value4);
                        break;
                    }
                    case (6):
                    {
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out value5);
                        break;
                    }
                    case (7):
                    {
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out value6);
                        break;
                    }
                    case (8):
                    {
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out value7);
                        break;
                    }
                }
            }
        }
    }
}
