/*
 * Holds a formation record in protobuf wire format: a level under field 1, eighteen nested
 * DurationMessage values under fields 2 to 19, and a count under field 20. Serialize and
 * ComputeSize visit the fields in the same fixed order, each nested value as a key, a length
 * prefix from its GetEncodedSize, then its own bytes. ComputeSize caches the sum until any setter
 * clears it. Deserialize reads keys against a byte bound, creates a fresh DurationMessage for each
 * nested field it meets, and hands unknown field numbers to SkipField, which consumes them by wire
 * type.
 */
using System.IO;
using App.Net.Codec;
using App.Net.Timing;
using Runtime2;

namespace App.Formation
{
    /// <summary>
    /// Field numbering on the wire is level 1, children 2 to 19 and count 20; changing any number
    /// means changing the key constants in ComputeSize and Serialize and the matching case in
    /// Deserialize together.
    /// </summary>
    public class FormationData : MessageBase
    {
        /// <summary>
        /// Cached result of ComputeSize; every setter writes 0 here, and 0 makes the next call
        /// recount.
        /// </summary>
        private int __pbn__cachedSize;
        private int _level = default(int);
        /// <summary>
        /// ChildN is stored under protobuf field N+1, so _child1 is field 2 and _child18 is field
        /// 19; all start null.
        /// </summary>
        private DurationMessage _child1 = null;
        private DurationMessage _child2 = null;
        private DurationMessage _child3 = null;
        private DurationMessage _child4 = null;
        private DurationMessage _child5 = null;
        private DurationMessage _child6 = null;
        private DurationMessage _child7 = null;
        private DurationMessage _child8 = null;
        private DurationMessage _child9 = null;
        private DurationMessage _child10 = null;
        private DurationMessage _child11 = null;
        private DurationMessage _child12 = null;
        private DurationMessage _child13 = null;
        private DurationMessage _child14 = null;
        private DurationMessage _child15 = null;
        private DurationMessage _child16 = null;
        private DurationMessage _child17 = null;
        private DurationMessage _child18 = null;
        /// <summary>
        /// Field 20, a plain varint.
        /// </summary>
        private int _count = default(int);

        public int level
        {
            get { return _level; }
            set { _level = value;__pbn__cachedSize = 0; }
        }

        /// <summary>
        /// Each GetChildN/SetChildN pair reads or replaces one nested value; the setters clear the
        /// cached size, since a new value can change the total length.
        /// </summary>
        public DurationMessage GetChild1()
        {
            return _child1;
        }

        public void SetChild1(DurationMessage value)
        {
            _child1 = value;__pbn__cachedSize = 0;
        }

        public DurationMessage GetChild2()
        {
            return _child2;
        }

        public void SetChild2(DurationMessage value)
        {
            _child2 = value;__pbn__cachedSize = 0;
        }

        public DurationMessage GetChild3()
        {
            return _child3;
        }

        public void SetChild3(DurationMessage value)
        {
            _child3 = value;__pbn__cachedSize = 0;
        }

        public DurationMessage GetChild4()
        {
            return _child4;
        }

        public void SetChild4(DurationMessage value)
        {
            _child4 = value;__pbn__cachedSize = 0;
        }

        public DurationMessage GetChild5()
        {
            return _child5;
        }

        public void SetChild5(DurationMessage value)
        {
            _child5 = value;__pbn__cachedSize = 0;
        }

        public DurationMessage GetChild6()
        {
            return _child6;
        }

        public void SetChild6(DurationMessage value)
        {
            _child6 = value;__pbn__cachedSize = 0;
        }

        public DurationMessage GetChild7()
        {
            return _child7;
        }

        public void SetChild7(DurationMessage value)
        {
            _child7 = value;__pbn__cachedSize = 0;
        }

        public DurationMessage GetChild8()
        {
            return _child8;
        }

        public void SetChild8(DurationMessage value)
        {
            _child8 = value;__pbn__cachedSize = 0;
        }

        public DurationMessage GetChild9()
        {
            return _child9;
        }

        public void SetChild9(DurationMessage value)
        {
            _child9 = value;__pbn__cachedSize = 0;
        }

        public DurationMessage GetChild10()
        {
            return _child10;
        }

        public void SetChild10(DurationMessage value)
        {
            _child10 = value;__pbn__cachedSize = 0;
        }

        public DurationMessage GetChild11()
        {
            return _child11;
        }

        public void SetChild11(DurationMessage value)
        {
            _child11 = value;__pbn__cachedSize = 0;
        }

        public DurationMessage GetChild12()
        {
            return _child12;
        }

        public void SetChild12(DurationMessage value)
        {
            _child12 = value;__pbn__cachedSize = 0;
        }

        public DurationMessage GetChild13()
        {
            return _child13;
        }

        public void SetChild13(DurationMessage value)
        {
            _child13 = value;__pbn__cachedSize = 0;
        }

        public DurationMessage GetChild14()
        {
            return _child14;
        }

        public void SetChild14(DurationMessage value)
        {
            _child14 = value;__pbn__cachedSize = 0;
        }

        public DurationMessage GetChild15()
        {
            return _child15;
        }

        public void SetChild15(DurationMessage value)
        {
            _child15 = value;__pbn__cachedSize = 0;
        }

        public DurationMessage GetChild16()
        {
            return _child16;
        }

        public void SetChild16(DurationMessage value)
        {
            _child16 = value;__pbn__cachedSize = 0;
        }

        public DurationMessage GetChild17()
        {
            return _child17;
        }

        public void SetChild17(DurationMessage value)
        {
            _child17 = value;__pbn__cachedSize = 0;
        }

        public DurationMessage GetChild18()
        {
            return _child18;
        }

        public void SetChild18(DurationMessage value)
        {
            _child18 = value;__pbn__cachedSize = 0;
        }

        public int GetCount()
        {
            return _count;
        }

        /// <summary>
        /// Stores the value as given; nothing in this class ties it to the children.
        /// </summary>
        public void SetCount(int value)
        {
            _count = value;__pbn__cachedSize = 0;
        }

          /// <summary>
          /// All children stay null here, so a caller has to set all eighteen before encoding.
          /// </summary>
          public FormationData()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        /// <summary>
        /// Deserialize runs after the initialization call; fields absent from data keep their
        /// defaults, 0 for level and count and null for children.
        /// </summary>
        public FormationData(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            Deserialize(data);
        }

        /// <summary>
        /// All eighteen children must be non-null before this runs, since each is dereferenced
        /// twice without a check.
        /// </summary>
        public int ComputeSize()
        {
            if (__pbn__cachedSize == 0)
            {
                // Key 8 is field 1 as a varint (1<<3|0); the value's size follows.
                __pbn__cachedSize += VarintCodec.VarintSize32(8);
                __pbn__cachedSize += VarintCodec.VarintSize32(level);
                // 18 is field 2 length-delimited (2<<3|2); each nested entry adds its key, the
                // varint size of its length, and the length itself.
                __pbn__cachedSize += VarintCodec.VarintSize32(18);
                __pbn__cachedSize += VarintCodec.VarintSize32(GetChild1().GetEncodedSize());
                __pbn__cachedSize += GetChild1().GetEncodedSize();
                __pbn__cachedSize += VarintCodec.VarintSize32(26);
                __pbn__cachedSize += VarintCodec.VarintSize32(GetChild2().GetEncodedSize());
                __pbn__cachedSize += GetChild2().GetEncodedSize();
                __pbn__cachedSize += VarintCodec.VarintSize32(34);
                __pbn__cachedSize += VarintCodec.VarintSize32(GetChild3().GetEncodedSize());
                __pbn__cachedSize += GetChild3().GetEncodedSize();
                __pbn__cachedSize += VarintCodec.VarintSize32(42);
                __pbn__cachedSize += VarintCodec.VarintSize32(GetChild4().GetEncodedSize());
                __pbn__cachedSize += GetChild4().GetEncodedSize();
                __pbn__cachedSize += VarintCodec.VarintSize32(50);
                __pbn__cachedSize += VarintCodec.VarintSize32(GetChild5().GetEncodedSize());
                __pbn__cachedSize += GetChild5().GetEncodedSize();
                __pbn__cachedSize += VarintCodec.VarintSize32(58);
                __pbn__cachedSize += VarintCodec.VarintSize32(GetChild6().GetEncodedSize());
                __pbn__cachedSize += GetChild6().GetEncodedSize();
                __pbn__cachedSize += VarintCodec.VarintSize32(66);
                __pbn__cachedSize += VarintCodec.VarintSize32(GetChild7().GetEncodedSize());
                __pbn__cachedSize += GetChild7().GetEncodedSize();
                __pbn__cachedSize += VarintCodec.VarintSize32(74);
                __pbn__cachedSize += VarintCodec.VarintSize32(GetChild8().GetEncodedSize());
                __pbn__cachedSize += GetChild8().GetEncodedSize();
                // 82 is field 10 (10<<3|2); keys for fields 2 to 15 step by 8 from 18 to 122, and
                // each of them fits in one byte.
                __pbn__cachedSize += VarintCodec.VarintSize32(82);
                __pbn__cachedSize += VarintCodec.VarintSize32(GetChild9().GetEncodedSize());
                __pbn__cachedSize += GetChild9().GetEncodedSize();
                __pbn__cachedSize += VarintCodec.VarintSize32(90);
                __pbn__cachedSize += VarintCodec.VarintSize32(GetChild10().GetEncodedSize());
                __pbn__cachedSize += GetChild10().GetEncodedSize();
                __pbn__cachedSize += VarintCodec.VarintSize32(98);
                __pbn__cachedSize += VarintCodec.VarintSize32(GetChild11().GetEncodedSize());
                __pbn__cachedSize += GetChild11().GetEncodedSize();
                __pbn__cachedSize += VarintCodec.VarintSize32(106);
                __pbn__cachedSize += VarintCodec.VarintSize32(GetChild12().GetEncodedSize());
                __pbn__cachedSize += GetChild12().GetEncodedSize();
                __pbn__cachedSize += VarintCodec.VarintSize32(114);
                __pbn__cachedSize += VarintCodec.VarintSize32(GetChild13().GetEncodedSize());
                __pbn__cachedSize += GetChild13().GetEncodedSize();
                __pbn__cachedSize += VarintCodec.VarintSize32(122);
                __pbn__cachedSize += VarintCodec.VarintSize32(GetChild14().GetEncodedSize());
                __pbn__cachedSize += GetChild14().GetEncodedSize();
                // 130 is field 16 (16<<3|2) and needs two varint bytes, 0x82 0x01, so from here on
                // each key adds 2 bytes instead of 1.
                __pbn__cachedSize += VarintCodec.VarintSize32(130);
                __pbn__cachedSize += VarintCodec.VarintSize32(GetChild15().GetEncodedSize());
                __pbn__cachedSize += GetChild15().GetEncodedSize();
                __pbn__cachedSize += VarintCodec.VarintSize32(138);
                __pbn__cachedSize += VarintCodec.VarintSize32(GetChild16().GetEncodedSize());
                __pbn__cachedSize += GetChild16().GetEncodedSize();
                __pbn__cachedSize += VarintCodec.VarintSize32(146);
                __pbn__cachedSize += VarintCodec.VarintSize32(GetChild17().GetEncodedSize());
                __pbn__cachedSize += GetChild17().GetEncodedSize();
                __pbn__cachedSize += VarintCodec.VarintSize32(154);
                __pbn__cachedSize += VarintCodec.VarintSize32(GetChild18().GetEncodedSize());
                __pbn__cachedSize += GetChild18().GetEncodedSize();
                // 160 is field 20 as a varint (20<<3|0), also a two-byte key.
                __pbn__cachedSize += VarintCodec.VarintSize32(160);
                __pbn__cachedSize += VarintCodec.VarintSize32(GetCount());
            }
            // Each key counts at least one byte under varint encoding, so a computed total is
            // never 0 and the 0 sentinel cannot be mistaken for a real size.
            return __pbn__cachedSize;
        }
        /// <summary>
        /// Builds the bytes in a MemoryStream; ToArray returns the whole buffer regardless of the
        /// stream position.
        /// </summary>
        public byte[] Serialize()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(stream);
            Serialize(bw);
            return stream.ToArray();
        }
        public void Serialize(BinaryWriter bb)
        {
            // Fields go out in field-number order, and every field is written even when it holds
            // 0, matching what ComputeSize counts.
            VarintCodec.WriteVarint32(bb, 8);
            VarintCodec.WriteVarint32(bb, level);
            VarintCodec.WriteVarint32(bb, 18);
            // This length prefix has to equal what GetChild1().Serialize writes next, since the
            // reader uses it as the child's bound and then deducts it.
            VarintCodec.WriteVarint32(bb, GetChild1().GetEncodedSize());
            GetChild1().Serialize(bb);
            VarintCodec.WriteVarint32(bb, 26);
            VarintCodec.WriteVarint32(bb, GetChild2().GetEncodedSize());
            GetChild2().Serialize(bb);
            VarintCodec.WriteVarint32(bb, 34);
            VarintCodec.WriteVarint32(bb, GetChild3().GetEncodedSize());
            GetChild3().Serialize(bb);
            VarintCodec.WriteVarint32(bb, 42);
            VarintCodec.WriteVarint32(bb, GetChild4().GetEncodedSize());
            GetChild4().Serialize(bb);
            VarintCodec.WriteVarint32(bb, 50);
            VarintCodec.WriteVarint32(bb, GetChild5().GetEncodedSize());
            GetChild5().Serialize(bb);
            VarintCodec.WriteVarint32(bb, 58);
            VarintCodec.WriteVarint32(bb, GetChild6().GetEncodedSize());
            GetChild6().Serialize(bb);
            VarintCodec.WriteVarint32(bb, 66);
            VarintCodec.WriteVarint32(bb, GetChild7().GetEncodedSize());
            GetChild7().Serialize(bb);
            VarintCodec.WriteVarint32(bb, 74);
            VarintCodec.WriteVarint32(bb, GetChild8().GetEncodedSize());
            GetChild8().Serialize(bb);
            VarintCodec.WriteVarint32(bb, 82);
            VarintCodec.WriteVarint32(bb, GetChild9().GetEncodedSize());
            GetChild9().Serialize(bb);
            VarintCodec.WriteVarint32(bb, 90);
            VarintCodec.WriteVarint32(bb, GetChild10().GetEncodedSize());
            GetChild10().Serialize(bb);
            VarintCodec.WriteVarint32(bb, 98);
            VarintCodec.WriteVarint32(bb, GetChild11().GetEncodedSize());
            GetChild11().Serialize(bb);
            VarintCodec.WriteVarint32(bb, 106);
            VarintCodec.WriteVarint32(bb, GetChild12().GetEncodedSize());
            GetChild12().Serialize(bb);
            VarintCodec.WriteVarint32(bb, 114);
            VarintCodec.WriteVarint32(bb, GetChild13().GetEncodedSize());
            GetChild13().Serialize(bb);
            VarintCodec.WriteVarint32(bb, 122);
            VarintCodec.WriteVarint32(bb, GetChild14().GetEncodedSize());
            GetChild14().Serialize(bb);
            // From here on each key integer is 130 or more, so its varint form takes two bytes.
            VarintCodec.WriteVarint32(bb, 130);
            VarintCodec.WriteVarint32(bb, GetChild15().GetEncodedSize());
            GetChild15().Serialize(bb);
            VarintCodec.WriteVarint32(bb, 138);
            VarintCodec.WriteVarint32(bb, GetChild16().GetEncodedSize());
            GetChild16().Serialize(bb);
            VarintCodec.WriteVarint32(bb, 146);
            VarintCodec.WriteVarint32(bb, GetChild17().GetEncodedSize());
            GetChild17().Serialize(bb);
            VarintCodec.WriteVarint32(bb, 154);
            VarintCodec.WriteVarint32(bb, GetChild18().GetEncodedSize());
            GetChild18().Serialize(bb);
            // Field 20 closes the message; the reader has no end marker and stops only when its
            // bound reaches 0.
            VarintCodec.WriteVarint32(bb, 160);
            VarintCodec.WriteVarint32(bb, GetCount());
        }
        /// <summary>
        /// The whole array is one message, so its length becomes the bound. An empty array reads
        /// nothing and leaves the fields unchanged.
        /// </summary>
        public void Deserialize(byte[] data)
        {
            BinaryReader br = new BinaryReader(new MemoryStream(data));
            Deserialize(br, data.Length);
        }
        /// <summary>
        /// bound is the number of bytes that belong to this message; the loop stops when it is used
        /// up rather than at the end of the stream, so bytes after this message stay unread on the
        /// reader.
        /// </summary>
        public void Deserialize(BinaryReader br, int bound)
        {
            // Each read subtracts the bytes it consumed; for a nested field the child's declared
            // length is subtracted after the child has read it.
            while (bound > 0)
            {
                int key;
                // The key is read and charged to the bound before its field is chosen.
                bound -= VarintCodec.ReadVarint32(br, out key);
                // Known fields are matched by field number alone. The three wire-type bits are
                // used only to skip fields this code does not know.
                int field = key >> 3;
                switch (field)
                {
                    case 1:
                        // Example: bytes 08 03 set level to 3 and take 2 bytes off the bound.
                        bound -= VarintCodec.ReadVarint32(br, out _level);
                        break;
                    case 2:
                        int num;
                        // num is the child's byte length; for bytes 12 00 the key 0x12 is field 2,
                        // the length is 0, and the child gets a bound of 0.
                        bound -= VarintCodec.ReadVarint32(br, out num);
                        // A fresh instance replaces any earlier _child1, so a repeated field 2
                        // keeps only its last occurrence.
                        _child1 = new DurationMessage();
                        _child1.Deserialize(br, num);
                        // The child has read from the same reader within num bytes; subtracting
                        // num charges them to this bound.
                        bound -= num;
                        break;
                    case 3:
                        int num1;
                        bound -= VarintCodec.ReadVarint32(br, out num1);
                        _child2 = new DurationMessage();
                        _child2.Deserialize(br, num1);
                        bound -= num1;
                        break;
                    case 4:
                        int num2;
                        bound -= VarintCodec.ReadVarint32(br, out num2);
                        _child3 = new DurationMessage();
                        _child3.Deserialize(br, num2);
                        bound -= num2;
                        break;
                    case 5:
                        int num3;
                        bound -= VarintCodec.ReadVarint32(br, out num3);
                        _child4 = new DurationMessage();
                        _child4.Deserialize(br, num3);
                        bound -= num3;
                        break;
                    case 6:
                        int num4;
                        bound -= VarintCodec.ReadVarint32(br, out num4);
                        _child5 = new DurationMessage();
                        _child5.Deserialize(br, num4);
                        bound -= num4;
                        break;
                    case 7:
                        int num5;
                        bound -= VarintCodec.ReadVarint32(br, out num5);
                        _child6 = new DurationMessage();
                        _child6.Deserialize(br, num5);
                        bound -= num5;
                        break;
                    case 8:
                        int num6;
                        bound -= VarintCodec.ReadVarint32(br, out num6);
                        _child7 = new DurationMessage();
                        _child7.Deserialize(br, num6);
                        bound -= num6;
                        break;
                    case 9:
                        int num7;
                        bound -= VarintCodec.ReadVarint32(br, out num7);
                        _child8 = new DurationMessage();
                        _child8.Deserialize(br, num7);
                        bound -= num7;
                        break;
                    // Cases 2 to 19 map field N to _child(N-1), and each follows the same steps:
                    // read the length, create the child, let it read, deduct the length.
                    case 10:
                        int num8;
                        bound -= VarintCodec.ReadVarint32(br, out num8);
                        _child9 = new DurationMessage();
                        _child9.Deserialize(br, num8);
                        bound -= num8;
                        break;
                    case 11:
                        int num9;
                        bound -= VarintCodec.ReadVarint32(br, out num9);
                        _child10 = new DurationMessage();
                        _child10.Deserialize(br, num9);
                        bound -= num9;
                        break;
                    case 12:
                        int num10;
                        bound -= VarintCodec.ReadVarint32(br, out num10);
                        _child11 = new DurationMessage();
                        _child11.Deserialize(br, num10);
                        bound -= num10;
                        break;
                    case 13:
                        int num11;
                        bound -= VarintCodec.ReadVarint32(br, out num11);
                        _child12 = new DurationMessage();
                        _child12.Deserialize(br, num11);
                        bound -= num11;
                        break;
                    case 14:
                        int num12;
                        bound -= VarintCodec.ReadVarint32(br, out num12);
                        _child13 = new DurationMessage();
                        _child13.Deserialize(br, num12);
                        bound -= num12;
                        break;
                    case 15:
                        int num13;
                        bound -= VarintCodec.ReadVarint32(br, out num13);
                        _child14 = new DurationMessage();
                        _child14.Deserialize(br, num13);
                        bound -= num13;
                        break;
                    // Field 16's key, 130, arrives as two bytes, and the key read above already
                    // deducted 2 for it.
                    case 16:
                        int num14;
                        bound -= VarintCodec.ReadVarint32(br, out num14);
                        _child15 = new DurationMessage();
                        _child15.Deserialize(br, num14);
                        bound -= num14;
                        break;
                    case 17:
                        int num15;
                        bound -= VarintCodec.ReadVarint32(br, out num15);
                        _child16 = new DurationMessage();
                        _child16.Deserialize(br, num15);
                        bound -= num15;
                        break;
                    case 18:
                        int num16;
                        bound -= VarintCodec.ReadVarint32(br, out num16);
                        _child17 = new DurationMessage();
                        _child17.Deserialize(br, num16);
                        bound -= num16;
                        break;
                    // Field 19 is _child18, the last nested value; its key 154 (19<<3|2) arrives
                    // as 9A 01.
                    case 19:
                        int num17;
                        bound -= VarintCodec.ReadVarint32(br, out num17);
                        _child18 = new DurationMessage();
                        _child18.Deserialize(br, num17);
                        bound -= num17;
                        break;
                    // Key 160 arrives as A0 01, so bytes A0 01 04 set the count to 4 and take 3
                    // off the bound.
                    case 20:
                        bound -= VarintCodec.ReadVarint32(br, out _count);
                        break;
                    default:
                        // Any field number other than 1 to 20 is skipped by wire type, so the next
                        // read starts at the following key.
                        bound -= SkipField(br, key & 7);
                        break;
                }
            }
        }

        /// <summary>
        /// Consumes one field's value after its key and returns how many bytes it read, so the
        /// caller can charge them to the bound.
        /// </summary>
        private static int SkipField(BinaryReader br, int wireType)
        {
            // The wire type is the low three bits of the key, passed in as key & 7.
            switch (wireType)
            {
                // Wire type 0, varint: read until a byte without the 0x80 continuation bit; bytes
                // 96 01 give n = 2.
                case 0:
                    int n = 1;
                    while ((br.ReadByte() & 0x80) != 0) n++;
                    // n counts the final byte too, since it starts at 1 and only continuation
                    // bytes increment it.
                    return n;
                // Wire type 1, fixed 64-bit: 8 bytes.
                case 1:
                    br.ReadBytes(8);
                    return 8;
                // Wire type 2, length-delimited: the prefix bytes plus the payload, so a prefix 03
                // followed by 3 bytes returns 1 + 3 = 4.
                case 2:
                    int len;
                    int used = VarintCodec.ReadVarint32(br, out len);
                    br.ReadBytes(len);
                    return used + len;
                // Wire type 5, fixed 32-bit: 4 bytes.
                case 5:
                    br.ReadBytes(4);
                    return 4;
                // Wire types 3, 4, 6 and 7 read nothing and return 0, so only the key's bytes are
                // deducted for them.
                default:
                    return 0;
            }
        }

    }

}
