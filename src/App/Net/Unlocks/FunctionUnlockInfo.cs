/*
 * Holds one function unlock record with six numbered fields and converts it to and from tagged
 * varint bytes via VarintCodec. Fields 1 to 4 are varints, including the unlock type as its int
 * value. Fields 5 and 6 are length-prefixed UTF-8 strings with tags 42 and 50. Setters zero
 * encodedSize so GetEncodedSize recomputes. Serialize writes all six fields in order, and
 * Deserialize assigns them by field number.
 */
using System.IO;
using App.Net.Codec;

namespace App.Net.Unlocks
{
    public class FunctionUnlockInfo : Runtime2.MessageBase
    {
        /// <summary>
        /// Cached Serialize size; 0 means recompute.
        /// </summary>
        private int encodedSize;
        private int functionId;
        private GameDefinitions.GameConstants2.FunctionUnlockType unlockType;
        private int level;
        private int sortIndex;
        /// <summary>
        /// iconName and description start null. Set both before calling GetEncodedSize or
        /// Serialize, whose UTF-8 calls throw ArgumentNullException on null.
        /// </summary>
        private string iconName;
        private string description;
        public int id
        {
            get
            {
                return functionId;
            }
            set
            {
                functionId = value;
                encodedSize = 0;
            }
        }
        
        public GameDefinitions.GameConstants2.FunctionUnlockType GetUnlockType()
        {
            return unlockType;
        }
        
        public void SetUnlockType(GameDefinitions.GameConstants2.FunctionUnlockType value)
        {
            unlockType = value;
            encodedSize = 0;
        }
        
        public int Lv
        {
            get
            {
                return level;
            }
            set
            {
                level = value;
                encodedSize = 0;
            }
        }
        
        public int GetSortIndex()
        {
            return sortIndex;
        }
        
        public void SetSortIndex(int value)
        {
            sortIndex = value;
            encodedSize = 0;
        }
        
        public string icon
        {
            get
            {
                return iconName;
            }
            set
            {
                iconName = value;
                encodedSize = 0;
            }
        }
        
        public string des
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
                encodedSize = 0;
            }
        }
        
        public FunctionUnlockInfo()
        {
        }
        
        /// <summary>
        /// Expects one complete encoded message. Fields missing from the data keep their defaults,
        /// so the strings can stay null.
        /// </summary>
        public FunctionUnlockInfo(byte[] content)
        {
            Deserialize(content);
        }
        
        /// <summary>
        /// Sums tag and value sizes in Serialize's order. For example, with id 5, type 2, level 10,
        /// index 0, icon "a" and des "": six one-byte tags, four one-byte ints, 2 bytes for "a" and
        /// 1 for "" give 13.
        /// </summary>
        public int GetEncodedSize()
        {
            if(encodedSize == 0)
            {
                encodedSize += VarintCodec.VarintSize32(8);
                encodedSize += VarintCodec.VarintSize32(id);
                encodedSize += VarintCodec.VarintSize32(16);
                encodedSize += VarintCodec.VarintSize32((int)GetUnlockType());
                encodedSize += VarintCodec.VarintSize32(24);
                encodedSize += VarintCodec.VarintSize32(Lv);
                encodedSize += VarintCodec.VarintSize32(32);
                encodedSize += VarintCodec.VarintSize32(GetSortIndex());
                encodedSize += VarintCodec.VarintSize32(42);
                encodedSize += VarintCodec.StringSize(icon);
                encodedSize += VarintCodec.VarintSize32(50);
                encodedSize += VarintCodec.StringSize(des);
            }
            return encodedSize;
        }
        
        public byte[] Serialize()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            Serialize(writer);
            return stream.ToArray();
        }
        
        public void Serialize(BinaryWriter writer)
        {
            VarintCodec.WriteVarint32(writer, 8);
            VarintCodec.WriteVarint32(writer, id);
            VarintCodec.WriteVarint32(writer, 16);
            // The enum goes out as its int under tag 16 = 2 << 3 | 0, and Deserialize casts it
            // back.
            VarintCodec.WriteVarint32(writer, (int)GetUnlockType());
            VarintCodec.WriteVarint32(writer, 24);
            VarintCodec.WriteVarint32(writer, Lv);
            VarintCodec.WriteVarint32(writer, 32);
            VarintCodec.WriteVarint32(writer, GetSortIndex());
            VarintCodec.WriteVarint32(writer, 42);
            VarintCodec.WriteString(writer, icon);
            VarintCodec.WriteVarint32(writer, 50);
            VarintCodec.WriteString(writer, des);
        }
        
        public void Deserialize(byte[] data)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            Deserialize(reader, data.Length);
        }
        
        /// <summary>
        /// Subtracts each read's byte count from dataLength and stops once it reaches zero or
        /// below. tag &gt;&gt; 3 picks the field; for example, 50 &gt;&gt; 3 = 6 selects
        /// description.
        /// </summary>
        public void Deserialize(BinaryReader reader, int dataLength)
        {
            while(dataLength > 0)
            {
                int tag;
                dataLength -= VarintCodec.ReadVarint32(reader, out tag);
                byte field = (byte)(tag >> 3);
                int rawType;
                switch (field)
                {
                    case 1:
                        dataLength -= VarintCodec.ReadVarint32(reader, out functionId);
                        break;
                    case 2:
                        // Read as an int, then cast; a number with no named enum member is kept as
                        // that number.
                        dataLength -= VarintCodec.ReadVarint32(reader, out rawType);
                        unlockType = (GameDefinitions.GameConstants2.FunctionUnlockType)rawType;
                        break;
                    case 3:
                        dataLength -= VarintCodec.ReadVarint32(reader, out level);
                        break;
                    case 4:
                        dataLength -= VarintCodec.ReadVarint32(reader, out sortIndex);
                        break;
                    case 5:
                        // ReadString returns prefix plus payload bytes, so a 3-byte icon subtracts
                        // 4.
                        dataLength -= VarintCodec.ReadString(reader, out iconName);
                        break;
                    case 6:
                        dataLength -= VarintCodec.ReadString(reader, out description);
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
