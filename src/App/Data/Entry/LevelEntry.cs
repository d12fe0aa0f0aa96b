/*
 * Holds a level and an experience value and converts them to and from a byte form made of tag and
 * varint pairs through VarintCodec. GetSerializedSize caches its sum in _serializedSize, and both
 * setters clear that cache so the next call recomputes it. Serialize writes each field as a tag
 * followed by its value. Deserialize reads tag and value pairs until the byte count it was given
 * is used up, and routes each value by the tag shifted right by three.
 */
using System.IO;
using App.Net.Codec;

namespace App.Data.Entry {

    public class LevelEntry : Runtime2.MessageBase {
        /// <summary>
        /// Zero here means the size has not been computed yet. The Level setter and SetExperience
        /// store zero so the next GetSerializedSize call sums the fields again.
        /// </summary>
        private int _serializedSize; //total size
        private int _level;

        public int Level {
            get { return _level; }
            set { _level = value; _serializedSize = 0; }
        }

        private int _experience;

        public int GetExperience() { return _experience; }

        public void SetExperience(int value) { _experience = value; _serializedSize = 0; }

        public LevelEntry() : base() {
        }

        public LevelEntry(byte[] buf) : base() {
            // Fields that have no tag in buf keep their default of zero; an empty buf reads
            // nothing at all.
            Deserialize(buf); //主动序列化
        }

        public int GetSerializedSize() {
            if (0 == _serializedSize) {
                // Tag 8 is field number 1 shifted left by three, with zero in the low three bits.
                // Tag 16 is field 2 built the same way, and Deserialize gets back 1 and 2 with tag
                // >> 3.
                _serializedSize += VarintCodec.VarintSize32(8);
                _serializedSize += VarintCodec.VarintSize32(Level);
                _serializedSize += VarintCodec.VarintSize32(16);
                _serializedSize += VarintCodec.VarintSize32(GetExperience());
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
            // The tags and their order here must match GetSerializedSize and the case numbers in
            // Deserialize, or the size and the read-back values fall out of step.
            VarintCodec.WriteVarint32(bw, 8);
            VarintCodec.WriteVarint32(bw, Level);
            VarintCodec.WriteVarint32(bw, 16);
            VarintCodec.WriteVarint32(bw, GetExperience());
        }

        public void Deserialize(byte[] buf) {
            BinaryReader br = new BinaryReader(new MemoryStream(buf));
            Deserialize(br, buf.Length);
        }

        public void Deserialize(BinaryReader reader, int length) {
            while (length > 0) {
                int tag;
                // The codec's return value is subtracted as the number of bytes consumed, so the
                // loop stops once length bytes have been read.
                length -= VarintCodec.ReadVarint32(reader, out tag);
                // Example: tag 16 gives 16 >> 3 = 2, which selects the experience case; the low
                // three bits are dropped.
                byte fieldType = (byte)(tag >> 3);
                switch (fieldType) {
                    case 1:
                        length -= VarintCodec.ReadVarint32(reader, out _level);
                        break;
                    case 2:
                        length -= VarintCodec.ReadVarint32(reader, out _experience);
                        break;
                }
            }
        }

    }
}
