/*
 * Pairs a level with a cash price and converts the pair to and from tag and varint bytes using
 * VarintCodec. GetSerializedSize caches its total in _serializedSize, and the Level and CashPrice
 * setters zero it. Deserialize walks the bytes by tag, taking tag >> 3 as the field number, until
 * the given length is used up.
 */
using System.IO;
using App.Net.Codec;

namespace App.Data.Level {

    public class LevelPriceRecord : Runtime2.MessageBase {
        /// <summary>
        /// Zero means the sum must be recomputed. Both setters write zero here.
        /// </summary>
        private int _serializedSize; //total size
        private int _level;

        public int Level {
            get { return _level; }
            set { _level = value; _serializedSize = 0; }
        }

        private int _cashPrice;

        public int CashPrice {
            get { return _cashPrice; }
            set { _cashPrice = value; _serializedSize = 0; }
        }

        public LevelPriceRecord() : base() {
        }

        public LevelPriceRecord(byte[] buf) : base() {
            // An empty buf leaves Level and CashPrice at zero, because the read loop never starts.
            Deserialize(buf); //主动序列化
        }

        public int GetSerializedSize() {
            if (0 == _serializedSize) {
                // Tag 8 = 1 << 3 marks Level, and tag 16 = 2 << 3 marks CashPrice. Both have zero
                // in the low three bits because both are integers.
                _serializedSize += VarintCodec.VarintSize32(8);
                _serializedSize += VarintCodec.VarintSize32(Level);
                _serializedSize += VarintCodec.VarintSize32(16);
                _serializedSize += VarintCodec.VarintSize32(CashPrice);
            }
            return _serializedSize;
        }

        public byte[] Serialize() {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            Serialize(bw); //主动序列化
            return ms.ToArray();
        }

        public void Serialize(BinaryWriter bw) {
            // The order and tags here must agree with GetSerializedSize and with the cases in
            // Deserialize.
            VarintCodec.WriteVarint32(bw, 8);
            VarintCodec.WriteVarint32(bw, Level);
            VarintCodec.WriteVarint32(bw, 16);
            VarintCodec.WriteVarint32(bw, CashPrice);
        }

        public void Deserialize(byte[] buf) {
            BinaryReader br = new BinaryReader(new MemoryStream(buf));
            Deserialize(br, buf.Length);
        }

        public void Deserialize(BinaryReader reader, int length) {
            while (length > 0) {
                int tag;
                // length is reduced by the byte count ReadVarint32 returns, for both the tag and
                // the value.
                length -= VarintCodec.ReadVarint32(reader, out tag);
                // Example: 16 >> 3 = 2 routes the next varint into _cashPrice.
                byte fieldType = (byte)(tag >> 3);
                switch (fieldType) {
                    case 1:
                        length -= VarintCodec.ReadVarint32(reader, out _level);
                        break;
                    case 2:
                        length -= VarintCodec.ReadVarint32(reader, out _cashPrice);
                        break;
                }
            }
        }

    }
}
