/*
 * Holds an equipment record as protobuf fields 1 to 6: an enum slot, a level, two nested
 * DurationMessage values and two attribute enums. Serialize writes every field in field-number
 * order, putting a length from GetEncodedSize before each nested message. ComputeSize sums the
 * same pieces and caches the total until a setter clears it. Deserialize reads keys until its byte
 * bound is used up, and builds a fresh DurationMessage for fields 3 and 4 over the same reader.
 */
using System.IO;
using App.Net.Codec;
using App.Net.Timing;
using GameDefinitions;
using Runtime2;

namespace App.Equipment
{
    public class EquipmentData : MessageBase
    {
        /// <summary>
        /// Cached result of ComputeSize; each setter resets it to 0 so the next call recounts.
        /// </summary>
        private int __pbn__cachedSize;
        private GameConstants2.EquipSlot _slot;
        private int _level = default(int);
        /// <summary>
        /// Both nodes start null and must be set before ComputeSize or Serialize, since those
        /// dereference them without a check.
        /// </summary>
        private DurationMessage _curAttr = null;
        private DurationMessage _nextAttr = null;
        private GameConstants2.AttrType _curAttrIcon = default(GameConstants2.AttrType);
        private GameConstants2.AttrType _nextAttrIcon = default(GameConstants2.AttrType);

        public GameConstants2.EquipSlot GetSlot()
        {
            return _slot;
        }

        public void SetSlot(GameConstants2.EquipSlot value)
        {
            _slot = value;__pbn__cachedSize = 0;
        }

        public int level
        {
            get { return _level; }
            set { _level = value;__pbn__cachedSize = 0; }
        }

        public DurationMessage GetFirstNode()
        {
            return _curAttr;
        }

        public void SetFirstNode(DurationMessage value)
        {
            _curAttr = value;__pbn__cachedSize = 0;
        }

        public DurationMessage GetSecondNode()
        {
            return _nextAttr;
        }

        public void SetSecondNode(DurationMessage value)
        {
            _nextAttr = value;__pbn__cachedSize = 0;
        }

        public GameConstants2.AttrType GetFirstAttr()
        {
            return _curAttrIcon;
        }

        public void SetFirstAttr(GameConstants2.AttrType value)
        {
            _curAttrIcon = value;__pbn__cachedSize = 0;
        }

        public GameConstants2.AttrType GetSecondAttr()
        {
            return _nextAttrIcon;
        }

        public void SetSecondAttr(GameConstants2.AttrType value)
        {
            _nextAttrIcon = value;__pbn__cachedSize = 0;
        }

          public EquipmentData()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public EquipmentData(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            Deserialize(data);
        }

        public int ComputeSize()
        {
            if (__pbn__cachedSize == 0)
            {
                // Keys: 8 and 16 are fields 1 and 2 as varints, 26 and 34 are fields 3 and 4
                // length-delimited (3<<3|2, 4<<3|2), and 40 and 48 are fields 5 and 6 as varints.
                __pbn__cachedSize += VarintCodec.VarintSize32(8);
                __pbn__cachedSize += VarintCodec.VarintSize32((int)GetSlot());
                __pbn__cachedSize += VarintCodec.VarintSize32(16);
                __pbn__cachedSize += VarintCodec.VarintSize32(level);
                __pbn__cachedSize += VarintCodec.VarintSize32(26);
                // A nested field costs its key, the varint of its length and the length itself: a
                // node whose GetEncodedSize is 3 adds 1 + 1 + 3 = 5 bytes.
                __pbn__cachedSize += VarintCodec.VarintSize32(GetFirstNode().GetEncodedSize());
                __pbn__cachedSize += GetFirstNode().GetEncodedSize();
                __pbn__cachedSize += VarintCodec.VarintSize32(34);
                __pbn__cachedSize += VarintCodec.VarintSize32(GetSecondNode().GetEncodedSize());
                __pbn__cachedSize += GetSecondNode().GetEncodedSize();
                __pbn__cachedSize += VarintCodec.VarintSize32(40);
                __pbn__cachedSize += VarintCodec.VarintSize32((int)GetFirstAttr());
                __pbn__cachedSize += VarintCodec.VarintSize32(48);
                __pbn__cachedSize += VarintCodec.VarintSize32((int)GetSecondAttr());
            }
            return __pbn__cachedSize;
        }
        public byte[] Serialize()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(stream);
            Serialize(bw);
            return stream.ToArray();
        }
        public void Serialize(BinaryWriter bb)
        {
            VarintCodec.WriteVarint32(bb, 8);
            // Enums go out as their integer values; Deserialize casts whatever integer it reads
            // back to the enum type.
            VarintCodec.WriteVarint32(bb, (int)GetSlot());
            VarintCodec.WriteVarint32(bb, 16);
            VarintCodec.WriteVarint32(bb, level);
            VarintCodec.WriteVarint32(bb, 26);
            // The length written here must equal the bytes the node's Serialize writes next,
            // because the reader passes this number as the node's bound and then steps its own
            // bound past it.
            VarintCodec.WriteVarint32(bb, GetFirstNode().GetEncodedSize());
            GetFirstNode().Serialize(bb);
            VarintCodec.WriteVarint32(bb, 34);
            VarintCodec.WriteVarint32(bb, GetSecondNode().GetEncodedSize());
            GetSecondNode().Serialize(bb);
            VarintCodec.WriteVarint32(bb, 40);
            VarintCodec.WriteVarint32(bb, (int)GetFirstAttr());
            VarintCodec.WriteVarint32(bb, 48);
            VarintCodec.WriteVarint32(bb, (int)GetSecondAttr());
        }
        public void Deserialize(byte[] data)
        {
            BinaryReader br = new BinaryReader(new MemoryStream(data));
            Deserialize(br, data.Length);
        }
        public void Deserialize(BinaryReader br, int bound)
        {
            while (bound > 0)
            {
                int key;
                bound -= VarintCodec.ReadVarint32(br, out key);
                // Casting to byte keeps only the low 8 bits of the field number; all six field
                // numbers used here fit.
                byte field = (byte)(key >> 3);
                switch (field)
                {
                    case 1:
                        int num;
                        bound -= VarintCodec.ReadVarint32(br, out num);
                        _slot = (GameConstants2.EquipSlot)num;
                        break;
                    case 2:
                        bound -= VarintCodec.ReadVarint32(br, out _level);
                        break;
                    case 3:
                        int num1;
                        bound -= VarintCodec.ReadVarint32(br, out num1);
                        // A new node replaces any earlier one, so a repeated field 3 keeps only
                        // its last occurrence.
                        _curAttr = new DurationMessage();
                        _curAttr.Deserialize(br, num1);
                        // The node reads from the same reader within num1 bytes; subtracting num1
                        // here charges those bytes to this message's bound.
                        bound -= num1;
                        break;
                    case 4:
                        int num2;
                        bound -= VarintCodec.ReadVarint32(br, out num2);
                        _nextAttr = new DurationMessage();
                        _nextAttr.Deserialize(br, num2);
                        bound -= num2;
                        break;
                    case 5:
                        int num3;
                        bound -= VarintCodec.ReadVarint32(br, out num3);
                        _curAttrIcon = (GameConstants2.AttrType)num3;
                        break;
                    case 6:
                        int num4;
                        bound -= VarintCodec.ReadVarint32(br, out num4);
                        _nextAttrIcon = (GameConstants2.AttrType)num4;
                        break;
                }
            }
        }

    }

}
