/*
 * Encodes six kinds of game records to and from a tagged binary format through VarintCodec, with
 * one class per record. Each setter stores into a private backing field and clears _has, the
 * cached byte size that ComputeSize rebuilds from the same tag and value list that Serialize
 * writes. Serialize emits a tag and a value for every field in field-number order, defaults
 * included. Deserialize reads tag and value pairs against a byte budget, picks the field from tag
 * >> 3 and writes backing fields directly. BattleRecord embeds three DurationMessage values as
 * length-prefixed sub-messages.
 */
using System.IO;
using System.Linq;
using App.Net.Codec;
using App.Net.Timing;
using GameData.Item;
using GameData.Condition;
using GameData.FunctionUnlock;
using GameData.Battle;
using GameDefinitions;
using Runtime2;

namespace GameData.Item
{
    /// <summary>
    /// Holds ten numbered fields: seven 32-bit integers and three strings. Fields 1 to 3 are
    /// exposed as properties and fields 4 to 10 as Get/Set method pairs, and both kinds clear the
    /// cached size when written.
    /// </summary>
    public class ItemInfo : MessageBase
    {
        /// <summary>
        /// Cached encoded size in bytes, where 0 means it is not yet computed or a setter has
        /// invalidated it. A computed size includes the tag bytes of every field, so a real result
        /// is not expected to be 0.
        /// </summary>
        private int _has;
        private int _num;
        /// <summary>
        /// Clearing _has on every write makes the next ComputeSize recount, because the varint
        /// length of num depends on its value: 100 fits in one byte, while 200 needs two.
        /// </summary>
        public int num
        {
            get { return _num; }
            set
            {
                _num = value;
                _has = 0;
            }
        }

        private string _name;
        public string name
        {
            get { return _name; }
            set
            {
                _name = value;
                _has = 0;
            }
        }


        private string _icon;
        public string icon
        {
            get { return _icon; }
            set
            {
                _icon = value;
                _has = 0;
            }
        }


        private int _grade;
        public int GetGrade()
        {
            return _grade;
        }

        /// <summary>
        /// Uses a method pair instead of a property but has the same effect: the value is stored
        /// and the cached size is cleared.
        /// </summary>
        public void SetGrade(int value)
        {
            _grade = value;
            _has = 0;
        }

        private int _tier;
        public int GetTier()
        {
            return _tier;
        }

        public void SetTier(int value)
        {
            _tier = value;
            _has = 0;
        }

        private int _stackLimit;
        public int GetStackLimit()
        {
            return _stackLimit;
        }

        public void SetStackLimit(int value)
        {
            _stackLimit = value;
            _has = 0;
        }

        private int _sellPrice;
        public int GetSellPrice()
        {
            return _sellPrice;
        }

        public void SetSellPrice(int value)
        {
            _sellPrice = value;
            _has = 0;
        }

        private int _buyPrice;
        public int GetBuyPrice()
        {
            return _buyPrice;
        }

        public void SetBuyPrice(int value)
        {
            _buyPrice = value;
            _has = 0;
        }

        private int _sortOrder;
        public int GetSortOrder()
        {
            return _sortOrder;
        }

        public void SetSortOrder(int value)
        {
            _sortOrder = value;
            _has = 0;
        }

        private string _description;
        public string GetDescription()
        {
            return _description;
        }

        /// <summary>
        /// A string's encoded size grows with its length, so replacing the description must also
        /// drop the cached size.
        /// </summary>
        public void SetDescription(string value)
        {
            _description = value;
            _has = 0;
        }

        /// <summary>
        /// Leaves every field at its default: zero for the seven integers and null for the three
        /// strings.
        /// </summary>
        public ItemInfo()
        {
            
        }

        /// <summary>
        /// Fills the fields from one complete encoded record. Any field number missing from data
        /// keeps its default value.
        /// </summary>
        public ItemInfo(byte[] data)
        {
            Deserialize(data);
        }

        /// <summary>
        /// Returns the number of bytes Serialize will write. For each field it adds the size of the
        /// tag and the size of the value; integers are measured with VarintSize32 and strings with
        /// StringSize.
        /// </summary>
        public int ComputeSize()
        {
            if (_has == 0)
            {
                int size = 0;
                // Tag 8 is (1 << 3) | 0: field number 1 in the upper bits and wire kind 0, which
                // these classes use for plain varint values.
                size += VarintCodec.VarintSize32(8);
                size += VarintCodec.VarintSize32(num);
                // Tag 18 is (2 << 3) | 2. The low bits 2 mark a length-delimited value, the kind
                // every string field and nested message in these classes uses.
                size += VarintCodec.VarintSize32(18);
                size += VarintCodec.StringSize(name);
                size += VarintCodec.VarintSize32(26);
                size += VarintCodec.StringSize(icon);
                size += VarintCodec.VarintSize32(32);
                size += VarintCodec.VarintSize32(GetGrade());
                size += VarintCodec.VarintSize32(40);
                size += VarintCodec.VarintSize32(GetTier());
                size += VarintCodec.VarintSize32(48);
                size += VarintCodec.VarintSize32(GetStackLimit());
                size += VarintCodec.VarintSize32(56);
                size += VarintCodec.VarintSize32(GetSellPrice());
                size += VarintCodec.VarintSize32(64);
                size += VarintCodec.VarintSize32(GetBuyPrice());
                size += VarintCodec.VarintSize32(72);
                size += VarintCodec.VarintSize32(GetSortOrder());
                // 82 is (10 << 3) | 2, so the description travels as field 10, and Deserialize
                // recovers 10 from 82 >> 3.
                size += VarintCodec.VarintSize32(82);
                size += VarintCodec.StringSize(GetDescription());
                // The cached value stays valid only while every change goes through a setter or
                // Deserialize. Deserialize writes the backing fields directly and clears it itself.
                _has = size;
            }
            return _has;
        }

        /// <summary>
        /// Encodes into a fresh MemoryStream and returns its bytes. The array length matches
        /// ComputeSize as long as each codec size function counts exactly what its matching writer
        /// emits.
        /// </summary>
        public byte[] Serialize()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(stream);
                Serialize(writer);
                // Pushes anything the writer still holds into the stream before ToArray copies the
                // stream's contents.
                writer.Flush();
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Writes onto the caller's writer with no outer length prefix or end marker. A reader
        /// therefore has to learn the byte count from elsewhere, which is why Deserialize takes a
        /// remaining budget.
        /// </summary>
        public void Serialize(BinaryWriter writer)
        {
            VarintCodec.WriteVarint32(writer, 8);
            VarintCodec.WriteVarint32(writer, num);
            VarintCodec.WriteVarint32(writer, 18);
            VarintCodec.WriteString(writer, name);
            VarintCodec.WriteVarint32(writer, 26);
            VarintCodec.WriteString(writer, icon);
            VarintCodec.WriteVarint32(writer, 32);
            VarintCodec.WriteVarint32(writer, GetGrade());
            VarintCodec.WriteVarint32(writer, 40);
            VarintCodec.WriteVarint32(writer, GetTier());
            VarintCodec.WriteVarint32(writer, 48);
            VarintCodec.WriteVarint32(writer, GetStackLimit());
            VarintCodec.WriteVarint32(writer, 56);
            VarintCodec.WriteVarint32(writer, GetSellPrice());
            VarintCodec.WriteVarint32(writer, 64);
            VarintCodec.WriteVarint32(writer, GetBuyPrice());
            VarintCodec.WriteVarint32(writer, 72);
            VarintCodec.WriteVarint32(writer, GetSortOrder());
            VarintCodec.WriteVarint32(writer, 82);
            VarintCodec.WriteString(writer, GetDescription());
        }

        /// <summary>
        /// Uses the whole array length as the budget, so the entire array is parsed as one record.
        /// </summary>
        public void Deserialize(byte[] data)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            Deserialize(reader, data.Length);
        }

        public void Deserialize(BinaryReader reader, int remaining)
        {
            // Reads until the byte budget is used up. Fields may arrive in any order and may
            // repeat, and a repeated field overwrites the earlier value. Fields that are absent
            // keep their current values. The cached size is reset here, so the next ComputeSize
            // reflects the deserialized values.
            _has = 0;
            // The loop ends only when remaining falls to 0 or below, so a caller passing a reader
            // must give the exact byte count of this record.
            while (remaining > 0)
            {
                int tag;
                // Each codec read returns how many bytes it consumed. Subtracting that amount
                // keeps remaining in step with the stream position.
                remaining -= VarintCodec.ReadVarint32(reader, out tag);
                // Shifting right by 3 discards the wire kind and leaves the field number; for
                // example, 26 >> 3 = 3 selects icon. The wire kind itself is not checked.
                switch (tag >> 3)
                {
                    case 1:
                        // Reading through out into the backing field skips the setter, which is
                        // why the cache is reset once at the top instead of once per field.
                        remaining -= VarintCodec.ReadVarint32(reader, out _num);
                        break;
                    case 2:
                        remaining -= VarintCodec.ReadString(reader, out _name);
                        break;
                    case 3:
                        remaining -= VarintCodec.ReadString(reader, out _icon);
                        break;
                    case 4:
                        remaining -= VarintCodec.ReadVarint32(reader, out _grade);
                        break;
                    case 5:
                        remaining -= VarintCodec.ReadVarint32(reader, out _tier);
                        break;
                    case 6:
                        remaining -= VarintCodec.ReadVarint32(reader, out _stackLimit);
                        break;
                    case 7:
                        remaining -= VarintCodec.ReadVarint32(reader, out _sellPrice);
                        break;
                    case 8:
                        remaining -= VarintCodec.ReadVarint32(reader, out _buyPrice);
                        break;
                    case 9:
                        remaining -= VarintCodec.ReadVarint32(reader, out _sortOrder);
                        break;
                    case 10:
                        remaining -= VarintCodec.ReadString(reader, out _description);
                        break;
                }
            }
        }
    }

}
namespace GameData.Condition
{
    /// <summary>
    /// Holds nine numbered fields: seven plain integers, one ConditionType enum and one string,
    /// icon. The enum travels as its integer value.
    /// </summary>
    public class ConditionInfo : MessageBase
    {
        /// <summary>
        /// Uses the same cached-size scheme as ItemInfo: 0 means the size must be recomputed before
        /// it is returned.
        /// </summary>
        private int _has;

        private int _number;
        public int number
        {
            get { return _number; }
            set
            {
                _number = value;
                _has = 0;
            }
        }


        private string _icon;
        public string icon
        {
            get { return _icon; }
            set
            {
                _icon = value;
                _has = 0;
            }
        }


        private int _conditionValue;
        public int GetConditionValue()
        {
            return _conditionValue;
        }

        public void SetConditionValue(int value)
        {
            _conditionValue = value;
            _has = 0;
        }


        /// <summary>
        /// Stored as the enum but written and read as a 32-bit integer, so the enum's numeric
        /// values are part of the encoded format.
        /// </summary>
        private GameConstants2.ConditionType _kind;
        public GameConstants2.ConditionType GetKind()
        {
            return _kind;
        }

        public void SetKind(GameConstants2.ConditionType value)
        {
            _kind = value;
            _has = 0;
        }


        private int _param1;
        public int GetParam1()
        {
            return _param1;
        }

        public void SetParam1(int value)
        {
            _param1 = value;
            _has = 0;
        }


        private int _param2;
        public int GetParam2()
        {
            return _param2;
        }

        public void SetParam2(int value)
        {
            _param2 = value;
            _has = 0;
        }


        private int _param3;
        public int GetParam3()
        {
            return _param3;
        }

        public void SetParam3(int value)
        {
            _param3 = value;
            _has = 0;
        }


        private int _param4;
        public int GetParam4()
        {
            return _param4;
        }

        public void SetParam4(int value)
        {
            _param4 = value;
            _has = 0;
        }


        private int _param5;
        public int GetParam5()
        {
            return _param5;
        }

        public void SetParam5(int value)
        {
            _param5 = value;
            _has = 0;
        }

        public ConditionInfo()
        {

        }

        /// <summary>
        /// Decodes one complete record from data. Fields not present in it keep their defaults.
        /// </summary>
        public ConditionInfo(byte[] data)
        {
            Deserialize(data);
        }

        /// <summary>
        /// Unlike ItemInfo, field 3 here is an integer, so its tag is 24 = (3 &lt;&lt; 3) | 0
        /// rather than the length-delimited 26.
        /// </summary>
        public int ComputeSize()
        {
            if (_has == 0)
            {
                int size = 0;
                size += VarintCodec.VarintSize32(8);
                size += VarintCodec.VarintSize32(number);
                size += VarintCodec.VarintSize32(18);
                size += VarintCodec.StringSize(icon);
                size += VarintCodec.VarintSize32(24);
                size += VarintCodec.VarintSize32(GetConditionValue());
                size += VarintCodec.VarintSize32(32);
                // The enum is counted by its integer value, matching the cast Serialize uses, so
                // both sides agree on its byte length.
                size += VarintCodec.VarintSize32((int)GetKind());
                size += VarintCodec.VarintSize32(40);
                size += VarintCodec.VarintSize32(GetParam1());
                size += VarintCodec.VarintSize32(48);
                size += VarintCodec.VarintSize32(GetParam2());
                size += VarintCodec.VarintSize32(56);
                size += VarintCodec.VarintSize32(GetParam3());
                size += VarintCodec.VarintSize32(64);
                size += VarintCodec.VarintSize32(GetParam4());
                size += VarintCodec.VarintSize32(72);
                size += VarintCodec.VarintSize32(GetParam5());
                _has = size;
            }
            return _has;
        }

        public byte[] Serialize()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(stream);
                Serialize(writer);
                writer.Flush();
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Writes nine tag and value pairs in field order. Each tag here must equal the one
        /// ComputeSize counted, or the reported size and the actual bytes drift apart.
        /// </summary>
        public void Serialize(BinaryWriter writer)
        {
            VarintCodec.WriteVarint32(writer, 8);
            VarintCodec.WriteVarint32(writer, number);
            VarintCodec.WriteVarint32(writer, 18);
            VarintCodec.WriteString(writer, icon);
            VarintCodec.WriteVarint32(writer, 24);
            VarintCodec.WriteVarint32(writer, GetConditionValue());
            VarintCodec.WriteVarint32(writer, 32);
            VarintCodec.WriteVarint32(writer, (int)GetKind());
            VarintCodec.WriteVarint32(writer, 40);
            VarintCodec.WriteVarint32(writer, GetParam1());
            VarintCodec.WriteVarint32(writer, 48);
            VarintCodec.WriteVarint32(writer, GetParam2());
            VarintCodec.WriteVarint32(writer, 56);
            VarintCodec.WriteVarint32(writer, GetParam3());
            VarintCodec.WriteVarint32(writer, 64);
            VarintCodec.WriteVarint32(writer, GetParam4());
            VarintCodec.WriteVarint32(writer, 72);
            VarintCodec.WriteVarint32(writer, GetParam5());
        }

        public void Deserialize(byte[] data)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            Deserialize(reader, data.Length);
        }

        /// <summary>
        /// Walks tag and value pairs until the byte budget is spent. A repeated field number
        /// overwrites the earlier value, and absent fields keep what they held.
        /// </summary>
        public void Deserialize(BinaryReader reader, int remaining)
        {
            while (remaining > 0)
            {
                int tag;
                remaining -= VarintCodec.ReadVarint32(reader, out tag);
                // Scratch integer for field 4, needed because an out argument must be an int
                // variable and cannot be the enum field itself.
                int kind;
                switch (tag >> 3)
                {
                    case 1:
                        remaining -= VarintCodec.ReadVarint32(reader, out _number);
                        break;
                    case 2:
                        remaining -= VarintCodec.ReadString(reader, out _icon);
                        break;
                    case 3:
                        remaining -= VarintCodec.ReadVarint32(reader, out _conditionValue);
                        break;
                    case 4:
                        remaining -= VarintCodec.ReadVarint32(reader, out kind);
                        // Casting an int to an enum accepts any number, so a value with no named
                        // ConditionType member is stored unchanged.
                        _kind = (GameConstants2.ConditionType)kind;
                        break;
                    case 5:
                        remaining -= VarintCodec.ReadVarint32(reader, out _param1);
                        break;
                    case 6:
                        remaining -= VarintCodec.ReadVarint32(reader, out _param2);
                        break;
                    case 7:
                        remaining -= VarintCodec.ReadVarint32(reader, out _param3);
                        break;
                    case 8:
                        remaining -= VarintCodec.ReadVarint32(reader, out _param4);
                        break;
                    case 9:
                        remaining -= VarintCodec.ReadVarint32(reader, out _param5);
                        break;
                }
            }
        }

    }

}
namespace GameData.FunctionUnlock
{
    /// <summary>
    /// Holds six fields. Field 1 is a FunctionUnlockType enum sent as an integer, fields 2 and 3
    /// are strings, and fields 4 to 6 are integers.
    /// </summary>
    public class FunctionUnlockInfo : MessageBase
    {
        private int _has;

        /// <summary>
        /// Enum-typed identifier; its integer value is what ComputeSize and Serialize encode.
        /// </summary>
        private GameConstants2.FunctionUnlockType _id;
        public GameConstants2.FunctionUnlockType id
        {
            get { return _id; }
            set
            {
                _id = value;
                _has = 0;
            }
        }


        private string _des;
        public string des
        {
            get { return _des; }
            set
            {
                _des = value;
                _has = 0;
            }
        }


        private string _icon;
        public string icon
        {
            get { return _icon; }
            set
            {
                _icon = value;
                _has = 0;
            }
        }


        private int _lv;
        public int lv
        {
            get { return _lv; }
            set
            {
                _lv = value;
                _has = 0;
            }
        }


        private int _openLevel;
        public int GetOpenLevel()
        {
            return _openLevel;
        }

        public void SetOpenLevel(int value)
        {
            _openLevel = value;
            _has = 0;
        }


        private int _order;
        public int GetOrder()
        {
            return _order;
        }

        public void SetOrder(int value)
        {
            _order = value;
            _has = 0;
        }

        public FunctionUnlockInfo()
        {

        }

        /// <summary>
        /// Decodes one complete record from data, leaving any field that does not appear at its
        /// default.
        /// </summary>
        public FunctionUnlockInfo(byte[] data)
        {
            Deserialize(data);
        }

        /// <summary>
        /// Counts six tag and value pairs. For example, when id casts to 3, the first pair costs
        /// one byte for tag 8 plus one byte for the value.
        /// </summary>
        public int ComputeSize()
        {
            if (_has == 0)
            {
                int size = 0;
                size += VarintCodec.VarintSize32(8);
                size += VarintCodec.VarintSize32((int)id);
                size += VarintCodec.VarintSize32(18);
                size += VarintCodec.StringSize(des);
                size += VarintCodec.VarintSize32(26);
                size += VarintCodec.StringSize(icon);
                size += VarintCodec.VarintSize32(32);
                size += VarintCodec.VarintSize32(lv);
                size += VarintCodec.VarintSize32(40);
                size += VarintCodec.VarintSize32(GetOpenLevel());
                size += VarintCodec.VarintSize32(48);
                size += VarintCodec.VarintSize32(GetOrder());
                _has = size;
            }
            return _has;
        }

        public byte[] Serialize()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(stream);
                Serialize(writer);
                writer.Flush();
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Writes the same six pairs ComputeSize counts, in field order 1 to 6, with id converted
        /// to its integer value.
        /// </summary>
        public void Serialize(BinaryWriter writer)
        {
            VarintCodec.WriteVarint32(writer, 8);
            VarintCodec.WriteVarint32(writer, (int)id);
            VarintCodec.WriteVarint32(writer, 18);
            VarintCodec.WriteString(writer, des);
            VarintCodec.WriteVarint32(writer, 26);
            VarintCodec.WriteString(writer, icon);
            VarintCodec.WriteVarint32(writer, 32);
            VarintCodec.WriteVarint32(writer, lv);
            VarintCodec.WriteVarint32(writer, 40);
            VarintCodec.WriteVarint32(writer, GetOpenLevel());
            VarintCodec.WriteVarint32(writer, 48);
            VarintCodec.WriteVarint32(writer, GetOrder());
        }

        public void Deserialize(byte[] data)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            Deserialize(reader, data.Length);
        }

        /// <summary>
        /// Fills fields from tag and value pairs until remaining reaches 0. Field 1 passes through
        /// unlockType because an out argument cannot target the enum field.
        /// </summary>
        public void Deserialize(BinaryReader reader, int remaining)
        {
            while (remaining > 0)
            {
                int tag;
                remaining -= VarintCodec.ReadVarint32(reader, out tag);
                int unlockType;
                switch (tag >> 3)
                {
                    case 1:
                        remaining -= VarintCodec.ReadVarint32(reader, out unlockType);
                        // Any integer is kept, including numbers with no named FunctionUnlockType
                        // member.
                        _id = (GameConstants2.FunctionUnlockType)unlockType;
                        break;
                    case 2:
                        remaining -= VarintCodec.ReadString(reader, out _des);
                        break;
                    case 3:
                        remaining -= VarintCodec.ReadString(reader, out _icon);
                        break;
                    case 4:
                        remaining -= VarintCodec.ReadVarint32(reader, out _lv);
                        break;
                    case 5:
                        remaining -= VarintCodec.ReadVarint32(reader, out _openLevel);
                        break;
                    case 6:
                        remaining -= VarintCodec.ReadVarint32(reader, out _order);
                        break;
                }
            }
        }



    }

}

namespace GameData.Battle
{
    /// <summary>
    /// Holds eleven fields: five integers in fields 1 to 5, three nested DurationMessage values
    /// stored as length-prefixed sub-messages in fields 6 to 8, and three strings in fields 9 to
    /// 11.
    /// </summary>
    public class BattleRecord : MessageBase
    {
        /// <summary>
        /// Caches this record's encoded size, including each of the three nested sub-messages with
        /// its tag and length prefix.
        /// </summary>
        private int _has;

        private int _lv;
        public int lv
        {
            get { return _lv; }
            set
            {
                _lv = value;
                _has = 0;
            }
        }


        private int _battleId;
        public int battleId
        {
            get { return _battleId; }
            set
            {
                _battleId = value;
                _has = 0;
            }
        }


        private int _score;
        public int GetScore()
        {
            return _score;
        }

        public void SetScore(int value)
        {
            _score = value;
            _has = 0;
        }


        private int _stars;
        public int GetStars()
        {
            return _stars;
        }

        public void SetStars(int value)
        {
            _stars = value;
            _has = 0;
        }


        private int _turns;
        public int GetTurns()
        {
            return _turns;
        }

        public void SetTurns(int value)
        {
            _turns = value;
            _has = 0;
        }


        /// <summary>
        /// Held by reference: the getter returns the same object, and Deserialize replaces it with
        /// a new instance when field 6 arrives.
        /// </summary>
        private DurationMessage _rewardFirst;
        public DurationMessage GetRewardFirst()
        {
            return _rewardFirst;
        }

        public void SetRewardFirst(DurationMessage value)
        {
            _rewardFirst = value;
            _has = 0;
        }


        private DurationMessage _rewardRepeat;
        public DurationMessage GetRewardRepeat()
        {
            return _rewardRepeat;
        }

        public void SetRewardRepeat(DurationMessage value)
        {
            _rewardRepeat = value;
            _has = 0;
        }


        private DurationMessage _time;
        public DurationMessage time
        {
            get { return _time; }
            set
            {
                _time = value;
                _has = 0;
            }
        }


        private string _title;
        public string GetTitle()
        {
            return _title;
        }

        public void SetTitle(string value)
        {
            _title = value;
            _has = 0;
        }


        private string _subtitle;
        public string GetSubtitle()
        {
            return _subtitle;
        }

        public void SetSubtitle(string value)
        {
            _subtitle = value;
            _has = 0;
        }


        private string _note;
        public string GetNote()
        {
            return _note;
        }

        public void SetNote(string value)
        {
            _note = value;
            _has = 0;
        }

        /// <summary>
        /// Leaves the three DurationMessage fields null. ComputeSize and Serialize call
        /// GetEncodedSize on them, so all three must be assigned first.
        /// </summary>
        public BattleRecord()
        {


        }

        /// <summary>
        /// Decodes one complete record; each nested field is built fresh as it is read.
        /// </summary>
        public BattleRecord(byte[] data)
        {
            Deserialize(data);
        }

        /// <summary>
        /// Each nested value costs three parts: its tag, a varint holding its encoded size, and the
        /// encoded bytes themselves.
        /// </summary>
        public int ComputeSize()
        {
            if (_has == 0)
            {
                int size = 0;
                size += VarintCodec.VarintSize32(8);
                size += VarintCodec.VarintSize32(lv);
                size += VarintCodec.VarintSize32(16);
                size += VarintCodec.VarintSize32(battleId);
                size += VarintCodec.VarintSize32(24);
                size += VarintCodec.VarintSize32(GetScore());
                size += VarintCodec.VarintSize32(32);
                size += VarintCodec.VarintSize32(GetStars());
                size += VarintCodec.VarintSize32(40);
                size += VarintCodec.VarintSize32(GetTurns());
                // 50 is (6 << 3) | 2, which marks field 6 as length-delimited.
                size += VarintCodec.VarintSize32(50);
                // Worked example: a nested payload of 5 bytes adds 1 byte for tag 50, 1 byte for
                // the length 5 and 5 bytes of payload, 7 bytes in all.
                size += VarintCodec.VarintSize32(GetRewardFirst().GetEncodedSize());
                size += GetRewardFirst().GetEncodedSize();
                size += VarintCodec.VarintSize32(58);
                size += VarintCodec.VarintSize32(GetRewardRepeat().GetEncodedSize());
                size += GetRewardRepeat().GetEncodedSize();
                size += VarintCodec.VarintSize32(66);
                size += VarintCodec.VarintSize32(time.GetEncodedSize());
                size += time.GetEncodedSize();
                size += VarintCodec.VarintSize32(74);
                size += VarintCodec.StringSize(GetTitle());
                size += VarintCodec.VarintSize32(82);
                size += VarintCodec.StringSize(GetSubtitle());
                size += VarintCodec.VarintSize32(90);
                size += VarintCodec.StringSize(GetNote());
                _has = size;
            }
            return _has;
        }

        /// <summary>
        /// Same wrapper as the other classes; the nested sub-messages are written inside the same
        /// stream.
        /// </summary>
        public byte[] Serialize()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(stream);
                Serialize(writer);
                writer.Flush();
                return stream.ToArray();
            }
        }

        public void Serialize(BinaryWriter writer)
        {
            VarintCodec.WriteVarint32(writer, 8);
            VarintCodec.WriteVarint32(writer, lv);
            VarintCodec.WriteVarint32(writer, 16);
            VarintCodec.WriteVarint32(writer, battleId);
            VarintCodec.WriteVarint32(writer, 24);
            VarintCodec.WriteVarint32(writer, GetScore());
            VarintCodec.WriteVarint32(writer, 32);
            VarintCodec.WriteVarint32(writer, GetStars());
            VarintCodec.WriteVarint32(writer, 40);
            VarintCodec.WriteVarint32(writer, GetTurns());
            // The length written here comes from GetEncodedSize, so the nested Serialize must emit
            // exactly that many bytes or a reader would misplace every later field.
            VarintCodec.WriteVarint32(writer, 50);
            VarintCodec.WriteVarint32(writer, GetRewardFirst().GetEncodedSize());
            GetRewardFirst().Serialize(writer);
            VarintCodec.WriteVarint32(writer, 58);
            VarintCodec.WriteVarint32(writer, GetRewardRepeat().GetEncodedSize());
            GetRewardRepeat().Serialize(writer);
            VarintCodec.WriteVarint32(writer, 66);
            VarintCodec.WriteVarint32(writer, time.GetEncodedSize());
            time.Serialize(writer);
            VarintCodec.WriteVarint32(writer, 74);
            VarintCodec.WriteString(writer, GetTitle());
            VarintCodec.WriteVarint32(writer, 82);
            VarintCodec.WriteString(writer, GetSubtitle());
            VarintCodec.WriteVarint32(writer, 90);
            VarintCodec.WriteString(writer, GetNote());
        }

        public void Deserialize(byte[] data)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            Deserialize(reader, data.Length);
        }

        /// <summary>
        /// Reads fields 6 to 8 as a length followed by that many bytes, which are handed to a new
        /// DurationMessage with its own budget.
        /// </summary>
        public void Deserialize(BinaryReader reader, int remaining)
        {
            while (remaining > 0)
            {
                int tag;
                remaining -= VarintCodec.ReadVarint32(reader, out tag);
                // Shared scratch for the length prefix of whichever nested field is being read.
                int length;
                switch (tag >> 3)
                {
                    case 1:
                        remaining -= VarintCodec.ReadVarint32(reader, out _lv);
                        break;
                    case 2:
                        remaining -= VarintCodec.ReadVarint32(reader, out _battleId);
                        break;
                    case 3:
                        remaining -= VarintCodec.ReadVarint32(reader, out _score);
                        break;
                    case 4:
                        remaining -= VarintCodec.ReadVarint32(reader, out _stars);
                        break;
                    case 5:
                        remaining -= VarintCodec.ReadVarint32(reader, out _turns);
                        break;
                    case 6:
                        remaining -= VarintCodec.ReadVarint32(reader, out length);
                        // Creates a new instance rather than reusing the old one, so an object
                        // previously returned by a getter is not touched by this read.
                        _rewardFirst = new DurationMessage();
                        _rewardFirst.Deserialize(reader, length);
                        // The nested Deserialize spends only its own budget, so the parent charges
                        // the payload length here to keep remaining aligned with the stream.
                        remaining -= length;
                        break;
                    case 7:
                        remaining -= VarintCodec.ReadVarint32(reader, out length);
                        _rewardRepeat = new DurationMessage();
                        _rewardRepeat.Deserialize(reader, length);
                        remaining -= length;
                        break;
                    case 8:
                        remaining -= VarintCodec.ReadVarint32(reader, out length);
                        // Rebuilds time the same way as the two reward fields: read the length,
                        // create a fresh object, then charge the payload to remaining.
                        _time = new DurationMessage();
                        _time.Deserialize(reader, length);
                        remaining -= length;
                        break;
                    case 9:
                        // Fields 9 to 11 are strings, so their tags are 74, 82 and 90, and
                        // shifting right by 3 gives 9, 10 and 11.
                        remaining -= VarintCodec.ReadString(reader, out _title);
                        break;
                    case 10:
                        remaining -= VarintCodec.ReadString(reader, out _subtitle);
                        break;
                    case 11:
                        remaining -= VarintCodec.ReadString(reader, out _note);
                        break;
                }
            }
        }
    }

}
namespace GameData.LevelCap
{
    /// <summary>
    /// Holds three integer fields, numbered 1 to 3, each tagged as a varint with tags 8, 16 and 24.
    /// </summary>
    public class LevelCapInfo : MessageBase
    {
        private int _has;

        private int _lv;
        public int lv
        {
            get { return _lv; }
            set
            {
                _lv = value;
                _has = 0;
            }
        }


        private int _baseLevel;
        public int GetBaseLevel()
        {
            return _baseLevel;
        }

        public void SetBaseLevel(int value)
        {
            _baseLevel = value;
            _has = 0;
        }

        private int _max;
        public int max
        {
            get { return _max; }
            set
            {
                _max = value;
                _has = 0;
            }
        }

        public LevelCapInfo()
        {

        }

        /// <summary>
        /// Decodes one complete record; fields not present stay 0.
        /// </summary>
        public LevelCapInfo(byte[] data)
        {
            Deserialize(data);
        }

        /// <summary>
        /// Worked example: lv = 1, a base level of 20 and max = 60 each fit in one varint byte, so
        /// with three one-byte tags the size is 6.
        /// </summary>
        public int ComputeSize()
        {
            if (_has == 0)
            {
                int size = 0;
                size += VarintCodec.VarintSize32(8);
                size += VarintCodec.VarintSize32(lv);
                size += VarintCodec.VarintSize32(16);
                size += VarintCodec.VarintSize32(GetBaseLevel());
                size += VarintCodec.VarintSize32(24);
                size += VarintCodec.VarintSize32(max);
                _has = size;
            }
            return _has;
        }

        public byte[] Serialize()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(stream);
                Serialize(writer);
                writer.Flush();
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Always writes all three pairs, so even an all-zero record encodes as three tags, each
        /// followed by a 0.
        /// </summary>
        public void Serialize(BinaryWriter writer)
        {
            VarintCodec.WriteVarint32(writer, 8);
            VarintCodec.WriteVarint32(writer, lv);
            VarintCodec.WriteVarint32(writer, 16);
            VarintCodec.WriteVarint32(writer, GetBaseLevel());
            VarintCodec.WriteVarint32(writer, 24);
            VarintCodec.WriteVarint32(writer, max);
        }

        public void Deserialize(byte[] data)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            Deserialize(reader, data.Length);
        }

        /// <summary>
        /// Reads up to three integer fields until the budget is used. A record carrying only field
        /// 3 sets max and leaves lv and the base level untouched.
        /// </summary>
        public void Deserialize(BinaryReader reader, int remaining)
        {
            while (remaining > 0)
            {
                int tag;
                remaining -= VarintCodec.ReadVarint32(reader, out tag);
                switch (tag >> 3)
                {
                    case 1:
                        remaining -= VarintCodec.ReadVarint32(reader, out _lv);
                        break;
                    case 2:
                        remaining -= VarintCodec.ReadVarint32(reader, out _baseLevel);
                        break;
                    case 3:
                        remaining -= VarintCodec.ReadVarint32(reader, out _max);
                        break;
                }
            }
        }

    }

}
namespace GameData.Reward
{
    /// <summary>
    /// Holds six integer fields, numbered 1 to 6, all varints with tags 8 through 48 in steps of 8.
    /// </summary>
    public class RewardInfo : MessageBase
    {
        /// <summary>
        /// Cached encoded size; each of the six setters resets it to 0 so the next ComputeSize
        /// recounts.
        /// </summary>
        private int _has;
        private int _battleId;
        public int battleId
        {
            get { return _battleId; }
            set
            {
                _battleId = value;
                _has = 0;
            }
        }


        private int _exp;
        public int exp
        {
            get { return _exp; }
            set
            {
                _exp = value;
                _has = 0;
            }
        }


        private int _faith;
        public int faith
        {
            get { return _faith; }
            set
            {
                _faith = value;
                _has = 0;
            }
        }


        private int _money;
        public int money
        {
            get { return _money; }
            set
            {
                _money = value;
                _has = 0;
            }
        }


        private int _bonus;
        public int GetBonus()
        {
            return _bonus;
        }

        public void SetBonus(int value)
        {
            _bonus = value;
            _has = 0;
        }


        private int _rmb;
        public int rmb
        {
            get { return _rmb; }
            set
            {
                _rmb = value;
                _has = 0;
            }
        }

        public RewardInfo()
        {


        }

        /// <summary>
        /// Decodes one complete record from data, leaving absent fields at 0.
        /// </summary>
        public RewardInfo(byte[] data)
        {
            Deserialize(data);
        }

        /// <summary>
        /// Larger values cost more bytes: a money value of 1000 needs two varint bytes where 100
        /// needs one, so the cached total is valid only for the values it was computed from.
        /// </summary>
        public int ComputeSize()
        {
            if (_has == 0)
            {
                int size = 0;
                size += VarintCodec.VarintSize32(8);
                size += VarintCodec.VarintSize32(battleId);
                size += VarintCodec.VarintSize32(16);
                size += VarintCodec.VarintSize32(exp);
                size += VarintCodec.VarintSize32(24);
                size += VarintCodec.VarintSize32(faith);
                size += VarintCodec.VarintSize32(32);
                size += VarintCodec.VarintSize32(money);
                size += VarintCodec.VarintSize32(40);
                size += VarintCodec.VarintSize32(GetBonus());
                size += VarintCodec.VarintSize32(48);
                size += VarintCodec.VarintSize32(rmb);
                _has = size;
            }
            return _has;
        }

        /// <summary>
        /// Encodes into a new stream and returns the bytes, which a receiver can decode with the
        /// byte-array constructor.
        /// </summary>
        public byte[] Serialize()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(stream);
                Serialize(writer);
                writer.Flush();
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Writes every field even when it is 0, so each record carries all six tags; with all
        /// values under 128 the output is 12 bytes.
        /// </summary>
        public void Serialize(BinaryWriter writer)
        {
            VarintCodec.WriteVarint32(writer, 8);
            VarintCodec.WriteVarint32(writer, battleId);
            VarintCodec.WriteVarint32(writer, 16);
            VarintCodec.WriteVarint32(writer, exp);
            VarintCodec.WriteVarint32(writer, 24);
            VarintCodec.WriteVarint32(writer, faith);
            VarintCodec.WriteVarint32(writer, 32);
            VarintCodec.WriteVarint32(writer, money);
            VarintCodec.WriteVarint32(writer, 40);
            VarintCodec.WriteVarint32(writer, GetBonus());
            VarintCodec.WriteVarint32(writer, 48);
            VarintCodec.WriteVarint32(writer, rmb);
        }

        public void Deserialize(byte[] data)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            Deserialize(reader, data.Length);
        }

        /// <summary>
        /// Assigns fields in whatever order their numbers appear; tag 40, for example, gives 40
        /// &gt;&gt; 3 = 5 and routes the value to the bonus field.
        /// </summary>
        public void Deserialize(BinaryReader reader, int remaining)
        {
            while (remaining > 0)
            {
                int tag;
                remaining -= VarintCodec.ReadVarint32(reader, out tag);
                switch (tag >> 3)
                {
                    case 1:
                        remaining -= VarintCodec.ReadVarint32(reader, out _battleId);
                        break;
                    case 2:
                        remaining -= VarintCodec.ReadVarint32(reader, out _exp);
                        break;
                    case 3:
                        remaining -= VarintCodec.ReadVarint32(reader, out _faith);
                        break;
                    case 4:
                        remaining -= VarintCodec.ReadVarint32(reader, out _money);
                        break;
                    case 5:
                        remaining -= VarintCodec.ReadVarint32(reader, out _bonus);
                        break;
                    case 6:
                        remaining -= VarintCodec.ReadVarint32(reader, out _rmb);
                        break;
                }
            }
        }
    }

}
