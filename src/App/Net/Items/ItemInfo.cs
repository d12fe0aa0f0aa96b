/*
 * Holds one item record with eight numbered fields and converts it to and from tagged varint bytes
 * via VarintCodec. Fields 1, 4 and 8 are varints. Fields 2, 3, 5, 6 and 7 are UTF-8 strings with a
 * length prefix, which is why their tags end in wire type 2, for example 26 = 3 << 3 | 2. Setters
 * zero encodedSize so GetEncodedSize recomputes, and Deserialize also zeroes it before reading.
 * Serialize writes all eight fields in order, whatever their values.
 */
using System.IO;
using App.Net.Codec;

namespace App.Net.Items
{
    public class ItemInfo : Runtime2.MessageBase
    {
        /// <summary>
        /// Cached size of Serialize's output; 0 forces a recompute on the next GetEncodedSize call.
        /// </summary>
        private int encodedSize;
        private int itemId;
        /// <summary>
        /// Every string field starts as "" so a new item can be sized and serialized. StringSize
        /// and WriteString pass the text to UTF-8 encoding, which throws ArgumentNullException on
        /// null.
        /// </summary>
        private string itemName = "";
        private string extraText3 = "";
        private int extraInt4;
        private string iconName = "";
        private string extraText6 = "";
        private string extraText7 = "";
        private int level;
        public int id
        {
            get
            {
                return itemId;
            }
            set
            {
                itemId = value;
                encodedSize = 0;
            }
        }
        
        public string name
        {
            get
            {
                return itemName;
            }
            set
            {
                itemName = value;
                encodedSize = 0;
            }
        }
        
        public string GetExtraText3()
        {
            return extraText3;
        }
        
        public void SetExtraText3(string value)
        {
            extraText3 = value;
            encodedSize = 0;
        }
        
        public int GetExtraInt4()
        {
            return extraInt4;
        }
        
        public void SetExtraInt4(int value)
        {
            extraInt4 = value;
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
        
        public string GetExtraText6()
        {
            return extraText6;
        }
        
        public void SetExtraText6(string value)
        {
            extraText6 = value;
            encodedSize = 0;
        }
        
        public string GetExtraText7()
        {
            return extraText7;
        }
        
        public void SetExtraText7(string value)
        {
            extraText7 = value;
            encodedSize = 0;
        }
        
        public int lv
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
        
        public ItemInfo()
        {
        }
        
        public ItemInfo(byte[] content)
        {
            Deserialize(content);
        }
        
        /// <summary>
        /// Adds each tag's size and each value's size in Serialize's order. A new item has 8
        /// one-byte tags and 8 one-byte values (0, or an empty string's 0 length), giving 16. A
        /// 200-byte icon adds 201: a two-byte prefix plus 200 bytes replace the single 0.
        /// </summary>
        public int GetEncodedSize()
        {
            if(encodedSize == 0)
            {
                encodedSize += VarintCodec.VarintSize32(8);
                encodedSize += VarintCodec.VarintSize32(id);
                encodedSize += VarintCodec.VarintSize32(18);
                encodedSize += VarintCodec.StringSize(name);
                encodedSize += VarintCodec.VarintSize32(26);
                encodedSize += VarintCodec.StringSize(GetExtraText3());
                encodedSize += VarintCodec.VarintSize32(32);
                encodedSize += VarintCodec.VarintSize32(GetExtraInt4());
                encodedSize += VarintCodec.VarintSize32(42);
                encodedSize += VarintCodec.StringSize(icon);
                encodedSize += VarintCodec.VarintSize32(50);
                encodedSize += VarintCodec.StringSize(GetExtraText6());
                encodedSize += VarintCodec.VarintSize32(58);
                encodedSize += VarintCodec.StringSize(GetExtraText7());
                encodedSize += VarintCodec.VarintSize32(64);
                encodedSize += VarintCodec.VarintSize32(lv);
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
        
        /// <summary>
        /// Tags are the field number &lt;&lt; 3 | wire type. 8, 32 and 64 are varints for fields 1,
        /// 4 and 8. 18, 26, 42, 50 and 58 are length-prefixed values for fields 2, 3, 5, 6 and 7.
        /// </summary>
        public void Serialize(BinaryWriter writer)
        {
            VarintCodec.WriteVarint32(writer, 8);
            VarintCodec.WriteVarint32(writer, id);
            VarintCodec.WriteVarint32(writer, 18);
            VarintCodec.WriteString(writer, name);
            VarintCodec.WriteVarint32(writer, 26);
            VarintCodec.WriteString(writer, GetExtraText3());
            VarintCodec.WriteVarint32(writer, 32);
            VarintCodec.WriteVarint32(writer, GetExtraInt4());
            VarintCodec.WriteVarint32(writer, 42);
            VarintCodec.WriteString(writer, icon);
            VarintCodec.WriteVarint32(writer, 50);
            VarintCodec.WriteString(writer, GetExtraText6());
            VarintCodec.WriteVarint32(writer, 58);
            VarintCodec.WriteString(writer, GetExtraText7());
            VarintCodec.WriteVarint32(writer, 64);
            VarintCodec.WriteVarint32(writer, lv);
        }
        
        /// <summary>
        /// An empty array runs no iterations, so the fields keep their values, though the cached
        /// size is still cleared.
        /// </summary>
        public void Deserialize(byte[] data)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            Deserialize(reader, data.Length);
        }
        
        /// <summary>
        /// Consumes tag and value pairs until dataLength reaches zero or below, subtracting the
        /// count each read returns. The field number tag &gt;&gt; 3 picks which private field is
        /// overwritten.
        /// </summary>
        public void Deserialize(BinaryReader reader, int dataLength)
        {
            // Clears the cached size here because the reads below assign the backing fields
            // directly, bypassing the setters that would otherwise zero it.
            encodedSize = 0;
            while(dataLength > 0)
            {
                int tag;
                dataLength -= VarintCodec.ReadVarint32(reader, out tag);
                byte field = (byte)(tag >> 3);
                switch (field)
                {
                    case 1:
                        dataLength -= VarintCodec.ReadVarint32(reader, out itemId);
                        break;
                    case 2:
                        dataLength -= VarintCodec.ReadString(reader, out itemName);
                        break;
                    case 3:
                        dataLength -= VarintCodec.ReadString(reader, out extraText3);
                        break;
                    case 4:
                        dataLength -= VarintCodec.ReadVarint32(reader, out extraInt4);
                        break;
                    case 5:
                        dataLength -= VarintCodec.ReadString(reader, out iconName);
                        break;
                    case 6:
                        dataLength -= VarintCodec.ReadString(reader, out extraText6);
                        break;
                    case 7:
                        dataLength -= VarintCodec.ReadString(reader, out extraText7);
                        break;
                    case 8:
                        dataLength -= VarintCodec.ReadVarint32(reader, out level);
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
