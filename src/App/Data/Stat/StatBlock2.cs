/*
 * Stores seven integer stats, an Id and six named values, and converts them to and from varint
 * bytes using VarintCodec. Each value is preceded by a tag equal to its field number shifted left
 * by three. GetSerializedSize sums the tag and value sizes once and keeps the total in
 * _serializedSize. The Id property and each Set method clear that cache. Deserialize reverses the
 * layout: it reads a tag, takes tag >> 3 as the field number and reads one varint into the
 * matching field, until the given length is consumed.
 */
using System.IO;
using App.Net.Codec;

namespace App.Data.Stat {

    public class StatBlock2 : Runtime2.MessageBase {
        /// <summary>
        /// Zero means the cached total must be rebuilt; the Id setter and all six Set methods write
        /// zero here.
        /// </summary>
        private int _serializedSize; //total size
        private int _id;

        public int Id {
            get { return _id; }
            set { _id = value; _serializedSize = 0; }
        }

        private int _strength;

        public int GetStrength() { return _strength; }

        /// <summary>
        /// Each Get and Set pair wraps one stat, and the setter clears the size cache just as the
        /// Id property does.
        /// </summary>
        public void SetStrength(int value) { _strength = value; _serializedSize = 0; }

        private int _agility;

        public int GetAgility() { return _agility; }

        public void SetAgility(int value) { _agility = value; _serializedSize = 0; }

        private int _intellect;

        public int GetIntellect() { return _intellect; }

        public void SetIntellect(int value) { _intellect = value; _serializedSize = 0; }

        private int _stamina;

        public int GetStamina() { return _stamina; }

        public void SetStamina(int value) { _stamina = value; _serializedSize = 0; }

        private int _spirit;

        public int GetSpirit() { return _spirit; }

        public void SetSpirit(int value) { _spirit = value; _serializedSize = 0; }

        private int _luck;

        public int GetLuck() { return _luck; }

        public void SetLuck(int value) { _luck = value; _serializedSize = 0; }

        public StatBlock2() : base() {
        }

        public StatBlock2(byte[] buf) : base() {
            // Stats with no tag in buf stay at zero, and an empty buf leaves all seven untouched.
            Deserialize(buf); //主动序列化
        }

        public int GetSerializedSize() {
            if (0 == _serializedSize) {
                // Every tag is the field number times eight, with zero low bits because all fields
                // are integers. For example, Luck is field 7, and 7 << 3 = 56.
                _serializedSize += VarintCodec.VarintSize32(8);
                _serializedSize += VarintCodec.VarintSize32(Id);
                _serializedSize += VarintCodec.VarintSize32(16);
                _serializedSize += VarintCodec.VarintSize32(GetStrength());
                _serializedSize += VarintCodec.VarintSize32(24);
                _serializedSize += VarintCodec.VarintSize32(GetAgility());
                _serializedSize += VarintCodec.VarintSize32(32);
                _serializedSize += VarintCodec.VarintSize32(GetIntellect());
                _serializedSize += VarintCodec.VarintSize32(40);
                _serializedSize += VarintCodec.VarintSize32(GetStamina());
                _serializedSize += VarintCodec.VarintSize32(48);
                _serializedSize += VarintCodec.VarintSize32(GetSpirit());
                _serializedSize += VarintCodec.VarintSize32(56);
                _serializedSize += VarintCodec.VarintSize32(GetLuck());
            }
            return _serializedSize;
        }

        public byte[] Serialize() {
            // The BinaryWriter writes into the MemoryStream, whose ToArray gives the encoded
            // bytes.
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            Serialize(bw); //主动序列化
            return ms.ToArray();
        }

        public void Serialize(BinaryWriter bw) {
            // The sequence here, Id then strength, agility, intellect, stamina, spirit and luck,
            // must match GetSerializedSize and the case numbers in Deserialize.
            VarintCodec.WriteVarint32(bw, 8);
            VarintCodec.WriteVarint32(bw, Id);
            VarintCodec.WriteVarint32(bw, 16);
            VarintCodec.WriteVarint32(bw, GetStrength());
            VarintCodec.WriteVarint32(bw, 24);
            VarintCodec.WriteVarint32(bw, GetAgility());
            VarintCodec.WriteVarint32(bw, 32);
            VarintCodec.WriteVarint32(bw, GetIntellect());
            VarintCodec.WriteVarint32(bw, 40);
            VarintCodec.WriteVarint32(bw, GetStamina());
            VarintCodec.WriteVarint32(bw, 48);
            VarintCodec.WriteVarint32(bw, GetSpirit());
            VarintCodec.WriteVarint32(bw, 56);
            VarintCodec.WriteVarint32(bw, GetLuck());
        }

        public void Deserialize(byte[] buf) {
            BinaryReader br = new BinaryReader(new MemoryStream(buf));
            // buf.Length is the byte budget, so the array must hold exactly one encoded block.
            Deserialize(br, buf.Length);
        }

        public void Deserialize(BinaryReader reader, int length) {
            while (length > 0) {
                int tag;
                // The bytes reported for the tag are subtracted, and the chosen case then
                // subtracts those for the value.
                length -= VarintCodec.ReadVarint32(reader, out tag);
                // Example: tag 40 gives 40 >> 3 = 5, which reads into _stamina.
                byte fieldType = (byte)(tag >> 3);
                // Cases 1 to 7 follow the write order, so case n is the field whose tag is n << 3.
                switch (fieldType) {
                    case 1:
                        length -= VarintCodec.ReadVarint32(reader, out _id);
                        break;
                    case 2:
                        length -= VarintCodec.ReadVarint32(reader, out _strength);
                        break;
                    case 3:
                        length -= VarintCodec.ReadVarint32(reader, out _agility);
                        break;
                    case 4:
                        length -= VarintCodec.ReadVarint32(reader, out _intellect);
                        break;
                    case 5:
                        length -= VarintCodec.ReadVarint32(reader, out _stamina);
                        break;
                    case 6:
                        length -= VarintCodec.ReadVarint32(reader, out _spirit);
                        break;
                    case 7:
                        length -= VarintCodec.ReadVarint32(reader, out _luck);
                        break;
                }
            }
        }

    }
}
