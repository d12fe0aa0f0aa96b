/*
 * Holds three strings, an Id, a text and a note, and converts them to and from tag and string
 * bytes using VarintCodec. Every field is a string, so each is sized, written and read with the
 * string calls and tagged with 2 in its low three bits. GetSerializedSize caches its sum in
 * _serializedSize until a setter clears it. Deserialize selects the field from tag >> 3.
 */
using System.IO;
using App.Net.Codec;

namespace App.Data.Text {

    public class LocalizedText : Runtime2.MessageBase {
        /// <summary>
        /// Zero marks the cached size as out of date. The Id setter, SetText and SetNote store
        /// zero.
        /// </summary>
        private int _serializedSize; //total size
        private string _id;

        public string Id {
            get { return _id; }
            set { _id = value; _serializedSize = 0; }
        }

        private string _text;

        public string GetText() { return _text; }

        public void SetText(string value) { _text = value; _serializedSize = 0; }

        private string _note;

        public string GetNote() { return _note; }

        public void SetNote(string value) { _note = value; _serializedSize = 0; }

        public LocalizedText() : base() {
        }

        public LocalizedText(byte[] buf) : base() {
            // Strings whose tags are absent from buf stay null.
            Deserialize(buf); //主动序列化
        }

        public int GetSerializedSize() {
            if (0 == _serializedSize) {
                // Tags are (n << 3) | 2 for fields 1 to 3: 10, 18 and 26.
                _serializedSize += VarintCodec.VarintSize32(10);
                _serializedSize += VarintCodec.StringSize(Id);
                _serializedSize += VarintCodec.VarintSize32(18);
                _serializedSize += VarintCodec.StringSize(GetText());
                _serializedSize += VarintCodec.VarintSize32(26);
                _serializedSize += VarintCodec.StringSize(GetNote());
            }
            return _serializedSize;
        }

        public byte[] Serialize() {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            // The writer feeds a MemoryStream, and ToArray returns what was written.
            Serialize(bw); //主动序列化
            return ms.ToArray();
        }

        public void Serialize(BinaryWriter bw) {
            // Each string is preceded by its tag. The order must agree with GetSerializedSize and
            // with the cases in Deserialize.
            VarintCodec.WriteVarint32(bw, 10);
            VarintCodec.WriteString(bw, Id);
            VarintCodec.WriteVarint32(bw, 18);
            VarintCodec.WriteString(bw, GetText());
            VarintCodec.WriteVarint32(bw, 26);
            VarintCodec.WriteString(bw, GetNote());
        }

        public void Deserialize(byte[] buf) {
            BinaryReader br = new BinaryReader(new MemoryStream(buf));
            // An empty buf gives length zero, so no field is assigned.
            Deserialize(br, buf.Length);
        }

        public void Deserialize(BinaryReader reader, int length) {
            while (length > 0) {
                int tag;
                // length falls by the bytes counted for the tag and then for the string read by
                // the chosen case.
                length -= VarintCodec.ReadVarint32(reader, out tag);
                // Example: tag 26 gives 26 >> 3 = 3, which reads into _note; the 2 in the low bits
                // is ignored.
                byte fieldType = (byte)(tag >> 3);
                switch (fieldType) {
                    case 1:
                        length -= VarintCodec.ReadString(reader, out _id);
                        break;
                    case 2:
                        length -= VarintCodec.ReadString(reader, out _text);
                        break;
                    case 3:
                        length -= VarintCodec.ReadString(reader, out _note);
                        break;
                }
            }
        }

    }
}
