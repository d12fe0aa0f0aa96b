/*
 * Holds a count and a cash price and converts them to and from varint bytes with a tag before each
 * value, through VarintCodec. The Count and CashPrice setters zero _serializedSize so
 * GetSerializedSize recomputes its cached sum. Deserialize reads tag and value pairs until the
 * supplied length is consumed, and maps tag >> 3 to a field.
 */
using System.IO;
using App.Net.Codec;

namespace App.Data.Price {

    public class PriceRecord : Runtime2.MessageBase {
        /// <summary>
        /// A value of zero means no cached size. Both setters store zero after an assignment.
        /// </summary>
        private int _serializedSize; //total size
        private int _count;

        public int Count {
            get { return _count; }
            set { _count = value; _serializedSize = 0; }
        }

        private int _cashPrice;

        public int CashPrice {
            get { return _cashPrice; }
            set { _cashPrice = value; _serializedSize = 0; }
        }

        public PriceRecord() : base() {
        }

        public PriceRecord(byte[] buf) : base() {
            // An empty buf runs no loop passes and leaves both fields at zero.
            Deserialize(buf); //主动序列化
        }

        public int GetSerializedSize() {
            if (0 == _serializedSize) {
                // Tag 8 = 1 << 3 is Count, and tag 16 = 2 << 3 is CashPrice; both end in zero bits
                // as plain varints.
                _serializedSize += VarintCodec.VarintSize32(8);
                _serializedSize += VarintCodec.VarintSize32(Count);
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
            // These tags and this order must match GetSerializedSize and the case numbers below.
            VarintCodec.WriteVarint32(bw, 8);
            VarintCodec.WriteVarint32(bw, Count);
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
                // The counts returned by ReadVarint32 are subtracted, so the loop ends once every
                // byte in length has been read.
                length -= VarintCodec.ReadVarint32(reader, out tag);
                // Example: 8 >> 3 = 1 sends the next varint to _count.
                byte fieldType = (byte)(tag >> 3);
                switch (fieldType) {
                    case 1:
                        length -= VarintCodec.ReadVarint32(reader, out _count);
                        break;
                    case 2:
                        length -= VarintCodec.ReadVarint32(reader, out _cashPrice);
                        break;
                }
            }
        }

    }
}
