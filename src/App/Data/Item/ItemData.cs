/*
 * Encodes an item's three integer fields (Id, Level, value) and three string fields (Icon,
 * Description, effect) as tag and value pairs through VarintCodec. Integers go through the varint
 * size, write and read calls, and strings go through the string ones. The tag written before each
 * value tells Deserialize which field that value belongs to. GetSerializedSize keeps its sum in
 * _serializedSize until a property setter clears it. The size method and Serialize(BinaryWriter)
 * visit the fields in the same order with the same tags.
 */
using System.IO;
using App.Net.Codec;

namespace App.Data.Item {

    public class ItemData : Runtime2.MessageBase {
        /// <summary>
        /// Zero marks the cached size as stale. Each of the six setters stores zero here after
        /// assigning its field.
        /// </summary>
        private int _serializedSize; //total size
        private int _id;

        public int Id {
            get { return _id; }
            set { _id = value; _serializedSize = 0; }
        }

        private int _level;

        public int Level {
            get { return _level; }
            set { _level = value; _serializedSize = 0; }
        }

        private int _value;

        /// <summary>
        /// Inside the setter, value is the implicit setter parameter, not this property, so _value
        /// = value stores the incoming number.
        /// </summary>
        public int value {
            get { return _value; }
            set { _value = value; _serializedSize = 0; }
        }

        private string _icon;

        public string Icon {
            get { return _icon; }
            set { _icon = value; _serializedSize = 0; }
        }

        private string _description;

        public string Description {
            get { return _description; }
            set { _description = value; _serializedSize = 0; }
        }

        private string _effect;

        public string effect {
            get { return _effect; }
            set { _effect = value; _serializedSize = 0; }
        }

        public ItemData() : base() {
        }

        public ItemData(byte[] buf) : base() {
            // Deserialize only assigns fields whose tags appear in buf, so the others stay at zero
            // or null.
            Deserialize(buf); //主动序列化
        }

        public int GetSerializedSize() {
            if (0 == _serializedSize) {
                // Integer tags 8, 16 and 24 are fields 1 to 3 shifted left by three, with zero in
                // the low bits.
                _serializedSize += VarintCodec.VarintSize32(8);
                _serializedSize += VarintCodec.VarintSize32(Id);
                _serializedSize += VarintCodec.VarintSize32(16);
                _serializedSize += VarintCodec.VarintSize32(Level);
                _serializedSize += VarintCodec.VarintSize32(24);
                _serializedSize += VarintCodec.VarintSize32(value);
                // String tags set the low three bits to 2: 34 = (4 << 3) | 2, 42 = (5 << 3) | 2
                // and 50 = (6 << 3) | 2. Each string is sized with StringSize instead of
                // VarintSize32.
                _serializedSize += VarintCodec.VarintSize32(34);
                _serializedSize += VarintCodec.StringSize(Icon);
                _serializedSize += VarintCodec.VarintSize32(42);
                _serializedSize += VarintCodec.StringSize(Description);
                _serializedSize += VarintCodec.VarintSize32(50);
                _serializedSize += VarintCodec.StringSize(effect);
            }
            return _serializedSize;
        }

        public byte[] Serialize() {
            // The writer fills an in-memory stream, and ToArray returns the bytes written to it.
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            Serialize(bw); //主动序列化
            return ms.ToArray();
        }

        public void Serialize(BinaryWriter bw) {
            VarintCodec.WriteVarint32(bw, 8);
            VarintCodec.WriteVarint32(bw, Id);
            VarintCodec.WriteVarint32(bw, 16);
            VarintCodec.WriteVarint32(bw, Level);
            VarintCodec.WriteVarint32(bw, 24);
            VarintCodec.WriteVarint32(bw, value);
            VarintCodec.WriteVarint32(bw, 34);
            // A string has to be written with WriteString so Deserialize can read it back with
            // ReadString under the same field number.
            VarintCodec.WriteString(bw, Icon);
            VarintCodec.WriteVarint32(bw, 42);
            VarintCodec.WriteString(bw, Description);
            VarintCodec.WriteVarint32(bw, 50);
            VarintCodec.WriteString(bw, effect);
        }

        public void Deserialize(byte[] buf) {
            BinaryReader br = new BinaryReader(new MemoryStream(buf));
            // The whole array length is the byte budget, so a message must fill buf exactly; an
            // empty array leaves every field untouched.
            Deserialize(br, buf.Length);
        }

        public void Deserialize(BinaryReader reader, int length) {
            while (length > 0) {
                int tag;
                // Each pass reads one tag and then one value, whose reader depends on the case.
                // length drops by the byte count each call reports.
                length -= VarintCodec.ReadVarint32(reader, out tag);
                // Example: tag 42 gives 42 >> 3 = 5, the description case. The 2 in the low bits
                // is not checked here.
                byte fieldType = (byte)(tag >> 3);
                switch (fieldType) {
                    case 1:
                        length -= VarintCodec.ReadVarint32(reader, out _id);
                        break;
                    case 2:
                        length -= VarintCodec.ReadVarint32(reader, out _level);
                        break;
                    case 3:
                        length -= VarintCodec.ReadVarint32(reader, out _value);
                        break;
                    // Cases 4 to 6 read strings and cases 1 to 3 read varints, matching the write
                    // calls for the same field numbers.
                    case 4:
                        length -= VarintCodec.ReadString(reader, out _icon);
                        break;
                    case 5:
                        length -= VarintCodec.ReadString(reader, out _description);
                        break;
                    case 6:
                        length -= VarintCodec.ReadString(reader, out _effect);
                        break;
                }
            }
        }

    }
}
