/*
 * Carries an NPC record of integer, enum and string fields and converts it to and from tag and
 * value bytes using VarintCodec. Integers and the enum are written as varints and strings with
 * WriteString. Each value is preceded by a tag whose upper bits give the field number that
 * Deserialize switches on. GetSerializedSize caches its total in _serializedSize, and every
 * setter, whether a property or a Set method, clears it. The size method, Serialize and the read
 * cases all share one numbering from 1 to 9.
 */
using System.IO;
using App.Net.Codec;

namespace App.Data.Npc {

    public class NpcData : Runtime2.MessageBase {
        /// <summary>
        /// Zero tells GetSerializedSize to sum the fields again. All nine setters reset it.
        /// </summary>
        private int _serializedSize; //total size
        private int _id;

        public int Id {
            get { return _id; }
            set { _id = value; _serializedSize = 0; }
        }

        private int _rank;

        public int GetRank() { return _rank; }

        public void SetRank(int value) { _rank = value; _serializedSize = 0; }

        /// <summary>
        /// Stored as an enum but carried as its integer value: the size and write paths cast it to
        /// int, and Deserialize casts the read integer back.
        /// </summary>
        private GameDefinitions.GameConstants2.NPCFuncType _functionType;

        public GameDefinitions.GameConstants2.NPCFuncType GetFunctionType() { return _functionType; }

        public void SetFunctionType(GameDefinitions.GameConstants2.NPCFuncType value) { _functionType = value; _serializedSize = 0; }

        private string _name;

        public string Name {
            get { return _name; }
            set { _name = value; _serializedSize = 0; }
        }

        private string _title;

        public string GetTitle() { return _title; }

        public void SetTitle(string value) { _title = value; _serializedSize = 0; }

        private int _slot;

        public int Slot {
            get { return _slot; }
            set { _slot = value; _serializedSize = 0; }
        }

        private string _dialogue;

        public string GetDialogue() { return _dialogue; }

        public void SetDialogue(string value) { _dialogue = value; _serializedSize = 0; }

        private string _quest;

        public string GetQuest() { return _quest; }

        public void SetQuest(string value) { _quest = value; _serializedSize = 0; }

        private string _reward;

        public string GetReward() { return _reward; }

        public void SetReward(string value) { _reward = value; _serializedSize = 0; }

        public NpcData() : base() {
        }

        public NpcData(byte[] buf) : base() {
            // Fields with no tag in buf keep zero, null or the enum's zero value.
            Deserialize(buf); //主动序列化
        }

        public int GetSerializedSize() {
            if (0 == _serializedSize) {
                // Integers use n << 3 with zero low bits: 8, 16, 24 and 48 are fields 1, 2, 3 and
                // 6. Strings use (n << 3) | 2: 34, 42, 58, 66 and 74 are fields 4, 5, 7, 8 and 9.
                _serializedSize += VarintCodec.VarintSize32(8);
                _serializedSize += VarintCodec.VarintSize32(Id);
                _serializedSize += VarintCodec.VarintSize32(16);
                _serializedSize += VarintCodec.VarintSize32(GetRank());
                _serializedSize += VarintCodec.VarintSize32(24);
                _serializedSize += VarintCodec.VarintSize32((int)GetFunctionType());
                _serializedSize += VarintCodec.VarintSize32(34);
                _serializedSize += VarintCodec.StringSize(Name);
                _serializedSize += VarintCodec.VarintSize32(42);
                _serializedSize += VarintCodec.StringSize(GetTitle());
                // Slot is an integer placed between string fields, so its tag 48 ends in zero
                // while its neighbours 42 and 58 end in 2.
                _serializedSize += VarintCodec.VarintSize32(48);
                _serializedSize += VarintCodec.VarintSize32(Slot);
                _serializedSize += VarintCodec.VarintSize32(58);
                _serializedSize += VarintCodec.StringSize(GetDialogue());
                _serializedSize += VarintCodec.VarintSize32(66);
                _serializedSize += VarintCodec.StringSize(GetQuest());
                _serializedSize += VarintCodec.VarintSize32(74);
                _serializedSize += VarintCodec.StringSize(GetReward());
            }
            return _serializedSize;
        }

        public byte[] Serialize() {
            // Bytes go into a MemoryStream through the BinaryWriter, and ToArray copies them out
            // as the result.
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            Serialize(bw); //主动序列化
            return ms.ToArray();
        }

        public void Serialize(BinaryWriter bw) {
            // Changing the order or a tag here also requires changing GetSerializedSize and the
            // matching case in Deserialize.
            VarintCodec.WriteVarint32(bw, 8);
            VarintCodec.WriteVarint32(bw, Id);
            VarintCodec.WriteVarint32(bw, 16);
            VarintCodec.WriteVarint32(bw, GetRank());
            VarintCodec.WriteVarint32(bw, 24);
            VarintCodec.WriteVarint32(bw, (int)GetFunctionType());
            VarintCodec.WriteVarint32(bw, 34);
            VarintCodec.WriteString(bw, Name);
            VarintCodec.WriteVarint32(bw, 42);
            VarintCodec.WriteString(bw, GetTitle());
            VarintCodec.WriteVarint32(bw, 48);
            VarintCodec.WriteVarint32(bw, Slot);
            VarintCodec.WriteVarint32(bw, 58);
            VarintCodec.WriteString(bw, GetDialogue());
            VarintCodec.WriteVarint32(bw, 66);
            VarintCodec.WriteString(bw, GetQuest());
            VarintCodec.WriteVarint32(bw, 74);
            VarintCodec.WriteString(bw, GetReward());
        }

        public void Deserialize(byte[] buf) {
            BinaryReader br = new BinaryReader(new MemoryStream(buf));
            Deserialize(br, buf.Length);
        }

        public void Deserialize(BinaryReader reader, int length) {
            while (length > 0) {
                int tag;
                // Each pass subtracts the bytes reported for the tag, and then those for the value
                // read by the chosen case.
                length -= VarintCodec.ReadVarint32(reader, out tag);
                // Example: tag 58 gives 58 >> 3 = 7, which reads a string into _dialogue.
                byte fieldType = (byte)(tag >> 3);
                // tmptype takes the raw integer for field 3, because the int reader's out
                // parameter cannot target the enum field directly.
                int tmptype;
                switch (fieldType) {
                    case 1:
                        length -= VarintCodec.ReadVarint32(reader, out _id);
                        break;
                    case 2:
                        length -= VarintCodec.ReadVarint32(reader, out _rank);
                        break;
                    case 3:
                        length -= VarintCodec.ReadVarint32(reader, out tmptype);
                        // The cast accepts any integer, including values that name no NPCFuncType
                        // member.
                        _functionType = (GameDefinitions.GameConstants2.NPCFuncType)tmptype;
                        break;
                    case 4:
                        length -= VarintCodec.ReadString(reader, out _name);
                        break;
                    case 5:
                        length -= VarintCodec.ReadString(reader, out _title);
                        break;
                    case 6:
                        length -= VarintCodec.ReadVarint32(reader, out _slot);
                        break;
                    case 7:
                        length -= VarintCodec.ReadString(reader, out _dialogue);
                        break;
                    case 8:
                        length -= VarintCodec.ReadString(reader, out _quest);
                        break;
                    case 9:
                        length -= VarintCodec.ReadString(reader, out _reward);
                        break;
                }
            }
        }

    }
}
