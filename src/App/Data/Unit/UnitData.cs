/*
 * Holds a unit record of ten integer fields followed by four string fields, and converts it to and
 * from tag and value bytes using VarintCodec. Integers are encoded as varints and strings through
 * the string calls. The tag before each value carries the field number, from 1 to 14, in its upper
 * bits. GetSerializedSize caches its total in _serializedSize. Every setter, whether a property
 * such as Id, speed or energy or a Set method such as SetHp, clears that cache. Serialize and
 * GetSerializedSize list the fields in the same order, and Deserialize maps each case number back
 * to the field written under that number.
 */
using System.IO;
using App.Net.Codec;

namespace App.Data.Unit {

    public class UnitData : Runtime2.MessageBase {
        /// <summary>
        /// Zero means the size has to be summed again. All fourteen setters write zero here after
        /// assigning.
        /// </summary>
        private int _serializedSize; //total size
        private int _id;

        public int Id {
            get { return _id; }
            set { _id = value; _serializedSize = 0; }
        }

        private int _hp;

        /// <summary>
        /// The Get and Set pairs work like the properties: the setter stores the value and zeroes
        /// _serializedSize.
        /// </summary>
        public int GetHp() { return _hp; }

        public void SetHp(int value) { _hp = value; _serializedSize = 0; }

        private int _maxHp;

        public int GetMaxHp() { return _maxHp; }

        public void SetMaxHp(int value) { _maxHp = value; _serializedSize = 0; }

        private int _attack;

        public int GetAttack() { return _attack; }

        public void SetAttack(int value) { _attack = value; _serializedSize = 0; }

        private int _level;

        public int Level {
            get { return _level; }
            set { _level = value; _serializedSize = 0; }
        }

        private int _speed;

        public int speed {
            get { return _speed; }
            set { _speed = value; _serializedSize = 0; }
        }

        private int _defense;

        public int GetDefense() { return _defense; }

        public void SetDefense(int value) { _defense = value; _serializedSize = 0; }

        private int _critical;

        public int GetCritical() { return _critical; }

        public void SetCritical(int value) { _critical = value; _serializedSize = 0; }

        private int _energy;

        public int energy {
            get { return _energy; }
            set { _energy = value; _serializedSize = 0; }
        }

        private int _dodge;

        public int GetDodge() { return _dodge; }

        public void SetDodge(int value) { _dodge = value; _serializedSize = 0; }

        private string _icon;

        public string Icon {
            get { return _icon; }
            set { _icon = value; _serializedSize = 0; }
        }

        private string _name;

        public string Name {
            get { return _name; }
            set { _name = value; _serializedSize = 0; }
        }

        private string _title;

        public string GetTitle() { return _title; }

        public void SetTitle(string value) { _title = value; _serializedSize = 0; }

        private string _description;

        public string GetDescription() { return _description; }

        public void SetDescription(string value) { _description = value; _serializedSize = 0; }

        public UnitData() : base() {
        }

        public UnitData(byte[] buf) : base() {
            // Any of the fourteen fields whose tag does not appear in buf stays at zero or null.
            Deserialize(buf); //主动序列化
        }

        public int GetSerializedSize() {
            if (0 == _serializedSize) {
                // Integer tags run 8, 16, up to 80 in steps of eight, so field n has tag n << 3;
                // for example, Dodge is field 10 and has tag 80.
                _serializedSize += VarintCodec.VarintSize32(8);
                _serializedSize += VarintCodec.VarintSize32(Id);
                _serializedSize += VarintCodec.VarintSize32(16);
                _serializedSize += VarintCodec.VarintSize32(GetHp());
                _serializedSize += VarintCodec.VarintSize32(24);
                _serializedSize += VarintCodec.VarintSize32(GetMaxHp());
                _serializedSize += VarintCodec.VarintSize32(32);
                _serializedSize += VarintCodec.VarintSize32(GetAttack());
                _serializedSize += VarintCodec.VarintSize32(40);
                _serializedSize += VarintCodec.VarintSize32(Level);
                _serializedSize += VarintCodec.VarintSize32(48);
                _serializedSize += VarintCodec.VarintSize32(speed);
                _serializedSize += VarintCodec.VarintSize32(56);
                _serializedSize += VarintCodec.VarintSize32(GetDefense());
                _serializedSize += VarintCodec.VarintSize32(64);
                _serializedSize += VarintCodec.VarintSize32(GetCritical());
                _serializedSize += VarintCodec.VarintSize32(72);
                _serializedSize += VarintCodec.VarintSize32(energy);
                _serializedSize += VarintCodec.VarintSize32(80);
                _serializedSize += VarintCodec.VarintSize32(GetDodge());
                // String tags set the low bits to 2: 90 = (11 << 3) | 2, 98 = (12 << 3) | 2, 106 =
                // (13 << 3) | 2 and 114 = (14 << 3) | 2.
                _serializedSize += VarintCodec.VarintSize32(90);
                _serializedSize += VarintCodec.StringSize(Icon);
                _serializedSize += VarintCodec.VarintSize32(98);
                _serializedSize += VarintCodec.StringSize(Name);
                _serializedSize += VarintCodec.VarintSize32(106);
                _serializedSize += VarintCodec.StringSize(GetTitle());
                _serializedSize += VarintCodec.VarintSize32(114);
                _serializedSize += VarintCodec.StringSize(GetDescription());
            }
            return _serializedSize;
        }

        public byte[] Serialize() {
            // BinaryWriter output lands in the MemoryStream, and ToArray returns it as the encoded
            // record.
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            Serialize(bw); //主动序列化
            return ms.ToArray();
        }

        public void Serialize(BinaryWriter bw) {
            // Adding or moving a field here also requires the same change in GetSerializedSize and
            // a matching case in Deserialize.
            VarintCodec.WriteVarint32(bw, 8);
            VarintCodec.WriteVarint32(bw, Id);
            VarintCodec.WriteVarint32(bw, 16);
            VarintCodec.WriteVarint32(bw, GetHp());
            VarintCodec.WriteVarint32(bw, 24);
            VarintCodec.WriteVarint32(bw, GetMaxHp());
            VarintCodec.WriteVarint32(bw, 32);
            VarintCodec.WriteVarint32(bw, GetAttack());
            VarintCodec.WriteVarint32(bw, 40);
            VarintCodec.WriteVarint32(bw, Level);
            VarintCodec.WriteVarint32(bw, 48);
            VarintCodec.WriteVarint32(bw, speed);
            VarintCodec.WriteVarint32(bw, 56);
            VarintCodec.WriteVarint32(bw, GetDefense());
            VarintCodec.WriteVarint32(bw, 64);
            VarintCodec.WriteVarint32(bw, GetCritical());
            VarintCodec.WriteVarint32(bw, 72);
            VarintCodec.WriteVarint32(bw, energy);
            VarintCodec.WriteVarint32(bw, 80);
            VarintCodec.WriteVarint32(bw, GetDodge());
            VarintCodec.WriteVarint32(bw, 90);
            // From Icon onwards the fields are strings, written with WriteString after their tags.
            VarintCodec.WriteString(bw, Icon);
            VarintCodec.WriteVarint32(bw, 98);
            VarintCodec.WriteString(bw, Name);
            VarintCodec.WriteVarint32(bw, 106);
            VarintCodec.WriteString(bw, GetTitle());
            VarintCodec.WriteVarint32(bw, 114);
            VarintCodec.WriteString(bw, GetDescription());
        }

        public void Deserialize(byte[] buf) {
            BinaryReader br = new BinaryReader(new MemoryStream(buf));
            // The whole array is read as one record; an empty array assigns nothing.
            Deserialize(br, buf.Length);
        }

        public void Deserialize(BinaryReader reader, int length) {
            while (length > 0) {
                int tag;
                // Each tag's byte count is subtracted, and the chosen case then subtracts the
                // bytes of its value.
                length -= VarintCodec.ReadVarint32(reader, out tag);
                // Example: tag 106 gives 106 >> 3 = 13, which reads a string into _title.
                byte fieldType = (byte)(tag >> 3);
                // Cases 1 to 10 read varints and cases 11 to 14 read strings. Case n matches the
                // field written with tag n << 3, or (n << 3) | 2 for strings.
                switch (fieldType) {
                    case 1:
                        length -= VarintCodec.ReadVarint32(reader, out _id);
                        break;
                    case 2:
                        length -= VarintCodec.ReadVarint32(reader, out _hp);
                        break;
                    case 3:
                        length -= VarintCodec.ReadVarint32(reader, out _maxHp);
                        break;
                    case 4:
                        length -= VarintCodec.ReadVarint32(reader, out _attack);
                        break;
                    case 5:
                        length -= VarintCodec.ReadVarint32(reader, out _level);
                        break;
                    case 6:
                        length -= VarintCodec.ReadVarint32(reader, out _speed);
                        break;
                    case 7:
                        length -= VarintCodec.ReadVarint32(reader, out _defense);
                        break;
                    case 8:
                        length -= VarintCodec.ReadVarint32(reader, out _critical);
                        break;
                    case 9:
                        length -= VarintCodec.ReadVarint32(reader, out _energy);
                        break;
                    case 10:
                        length -= VarintCodec.ReadVarint32(reader, out _dodge);
                        break;
                    // The string cases use ReadString so their byte counts come from the string
                    // reader, not from ReadVarint32.
                    case 11:
                        length -= VarintCodec.ReadString(reader, out _icon);
                        break;
                    case 12:
                        length -= VarintCodec.ReadString(reader, out _name);
                        break;
                    case 13:
                        length -= VarintCodec.ReadString(reader, out _title);
                        break;
                    case 14:
                        length -= VarintCodec.ReadString(reader, out _description);
                        break;
                }
            }
        }

    }
}
