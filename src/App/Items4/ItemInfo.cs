/*
 * Holds an item record as protobuf fields 1 to 6: an integer id, two strings and three further
 * integers. ComputeSize and Serialize cover the fields in the same order with the same keys, and
 * ComputeSize caches its sum until a setter clears it. Deserialize clears that cache first, then
 * reads keys against a byte bound, filling backing fields directly and passing unknown field
 * numbers to SkipField.
 */
using System.IO;
using App.Net.Codec;
using Runtime2;

namespace App.Items4
{
    public class ItemInfo : MessageBase
    {
        /// <summary>
        /// Cached total from ComputeSize; 0 means recount.
        /// </summary>
        private int __pbn__cachedSize;
        private int _id = default(int);
        private string _name;
        private string _icon;
        /// <summary>
        /// _slot, _type and _subType are fields 4, 5 and 6, reached through GetKind/SetKind,
        /// GetGrade/SetGrade and GetOrder/SetOrder respectively.
        /// </summary>
        private int _slot = default(int);
        private int _type = default(int);
        private int _subType = default(int);

        public int id
        {
            get { return _id; }
            set { _id = value;__pbn__cachedSize = 0; }
        }

        public string name
        {
            get { return _name; }
            set { _name = value;__pbn__cachedSize = 0; }
        }

        public string icon
        {
            get { return _icon; }
            set { _icon = value;__pbn__cachedSize = 0; }
        }

        public int GetKind()
        {
            return _slot;
        }

        public void SetKind(int value)
        {
            _slot = value;__pbn__cachedSize = 0;
        }

        public int GetGrade()
        {
            return _type;
        }

        public void SetGrade(int value)
        {
            _type = value;__pbn__cachedSize = 0;
        }

        public int GetOrder()
        {
            return _subType;
        }

        public void SetOrder(int value)
        {
            _subType = value;__pbn__cachedSize = 0;
        }

          public ItemInfo()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public ItemInfo(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            Deserialize(data);
        }

        public int ComputeSize()
        {
            if (__pbn__cachedSize == 0)
            {
                // Keys: 8 is field 1 as a varint, 18 and 26 are fields 2 and 3 as strings (wire
                // type 2), and 32, 40 and 48 are fields 4 to 6 as varints; each key fits in one
                // byte.
                __pbn__cachedSize += VarintCodec.VarintSize32(8);
                __pbn__cachedSize += VarintCodec.VarintSize32(id);
                __pbn__cachedSize += VarintCodec.VarintSize32(18);
                // The string's size comes from StringSize, which has to match what WriteString
                // emits for Serialize and ComputeSize to agree.
                __pbn__cachedSize += VarintCodec.StringSize(name);
                __pbn__cachedSize += VarintCodec.VarintSize32(26);
                __pbn__cachedSize += VarintCodec.StringSize(icon);
                __pbn__cachedSize += VarintCodec.VarintSize32(32);
                __pbn__cachedSize += VarintCodec.VarintSize32(GetKind());
                __pbn__cachedSize += VarintCodec.VarintSize32(40);
                __pbn__cachedSize += VarintCodec.VarintSize32(GetGrade());
                __pbn__cachedSize += VarintCodec.VarintSize32(48);
                __pbn__cachedSize += VarintCodec.VarintSize32(GetOrder());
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
            // Every field is written, zeros and strings included, in the same order ComputeSize
            // counts.
            VarintCodec.WriteVarint32(bb, 8);
            VarintCodec.WriteVarint32(bb, id);
            VarintCodec.WriteVarint32(bb, 18);
            VarintCodec.WriteString(bb, name);
            VarintCodec.WriteVarint32(bb, 26);
            VarintCodec.WriteString(bb, icon);
            VarintCodec.WriteVarint32(bb, 32);
            VarintCodec.WriteVarint32(bb, GetKind());
            VarintCodec.WriteVarint32(bb, 40);
            VarintCodec.WriteVarint32(bb, GetGrade());
            VarintCodec.WriteVarint32(bb, 48);
            VarintCodec.WriteVarint32(bb, GetOrder());
        }
        public void Deserialize(byte[] data)
        {
            BinaryReader br = new BinaryReader(new MemoryStream(data));
            Deserialize(br, data.Length);
        }
        public void Deserialize(BinaryReader br, int bound)
        {
            // The reads below write straight to backing fields and bypass the setters, so the
            // cache is cleared here instead; without this, ComputeSize would return the size from
            // before the read.
            __pbn__cachedSize = 0;
            while (bound > 0)
            {
                int key;
                bound -= VarintCodec.ReadVarint32(br, out key);
                // The low three wire-type bits are used only to skip unknown fields.
                byte field = (byte)(key >> 3);
                switch (field)
                {
                    case 1:
                        bound -= VarintCodec.ReadVarint32(br, out _id);
                        break;
                    case 2:
                        // A repeated field 2 overwrites _name, so the last occurrence wins.
                        bound -= VarintCodec.ReadString(br, out _name);
                        break;
                    case 3:
                        bound -= VarintCodec.ReadString(br, out _icon);
                        break;
                    case 4:
                        bound -= VarintCodec.ReadVarint32(br, out _slot);
                        break;
                    case 5:
                        bound -= VarintCodec.ReadVarint32(br, out _type);
                        break;
                    case 6:
                        bound -= VarintCodec.ReadVarint32(br, out _subType);
                        break;
                    default:
                        // Unknown fields are consumed by wire type, so the next key is read at the
                        // right position.
                        bound -= SkipField(br, key & 7);
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the bytes consumed for one value after its key: a varint up to the first byte
        /// below 0x80, 8 for fixed64, prefix plus payload for length-delimited, 4 for fixed32, and
        /// 0 without reading for any other wire type.
        /// </summary>
        private static int SkipField(BinaryReader br, int wireType)
        {
            switch (wireType)
            {
                case 0:
                    {
                        int n = 1;
                        while ((br.ReadByte() & 0x80) != 0) n++;
                        // For bytes 96 01 the loop reads both bytes and returns 2.
                        return n;
                    }
                case 1:
                    br.ReadBytes(8);
                    return 8;
                case 2:
                    {
                        int len;
                        int used = VarintCodec.ReadVarint32(br, out len);
                        br.ReadBytes(len);
                        // For a prefix 05 the result is 1 + 5 = 6.
                        return used + len;
                    }
                case 5:
                    br.ReadBytes(4);
                    return 4;
                default:
                    return 0;
            }
        }

    }

}
