/*
 * Holds one timed event record and converts it to and from tagged varint bytes through
 * VarintCodec. Each field has a number, and its tag is that number shifted left three bits with
 * the wire type in the low bits. So 8 is field 1 as a varint and 18 is field 2 as a
 * length-prefixed string. Every setter clears encodedSize so GetEncodedSize recomputes after a
 * change. Serialize writes all seven fields in number order, even when they hold zero or empty
 * text.
 */
using System.IO;
using App.Net.Codec;

namespace App.Net.Events
{
    public class TimedEvent : Runtime2.MessageBase
    {
        /// <summary>
        /// Cached byte count of Serialize's output; 0 means it has not been computed yet.
        /// </summary>
        private int encodedSize;
        private int eventId;
        /// <summary>
        /// Starts empty rather than null, so a new instance can be sized and serialized without
        /// setting a name first.
        /// </summary>
        private string eventName = "";
        private int startTime;
        private int endTime;
        private int extraInt5;
        private int extraInt6;
        /// <summary>
        /// Carried on the wire as its int value, in field 7.
        /// </summary>
        private GameDefinitions.GameConstants2.FunctionUnlockType unlockType;
        public int id
        {
            get
            {
                return eventId;
            }
            set
            {
                eventId = value;
                encodedSize = 0;
            }
        }
        
        public string name
        {
            get
            {
                return eventName;
            }
            set
            {
                eventName = value;
                encodedSize = 0;
            }
        }
        
        public int starttime
        {
            get
            {
                return startTime;
            }
            set
            {
                startTime = value;
                encodedSize = 0;
            }
        }
        
        public int endtime
        {
            get
            {
                return endTime;
            }
            set
            {
                endTime = value;
                encodedSize = 0;
            }
        }
        
        public int GetExtraInt5()
        {
            return extraInt5;
        }
        
        public void SetExtraInt5(int value)
        {
            extraInt5 = value;
            encodedSize = 0;
        }
        
        public int GetExtraInt6()
        {
            return extraInt6;
        }
        
        public void SetExtraInt6(int value)
        {
            extraInt6 = value;
            encodedSize = 0;
        }

        // The activity's free attempts a day, which the arena view reads for activity 6006.
        // ExtraInt5 is the base value PlayerState's level rewards read, so the other one is taken.
        public int GetFreeCount()
        {
            return GetExtraInt6();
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
        
        public TimedEvent()
        {
        }
        
        public TimedEvent(byte[] content)
        {
            Deserialize(content);
        }
        
        /// <summary>
        /// Sums tag and value sizes in the same order Serialize writes them. With all defaults,
        /// every tag and every value takes one byte (an empty name is a lone 0 length), so the
        /// result is 14.
        /// </summary>
        public int GetEncodedSize()
        {
            if(encodedSize == 0)
            {
                encodedSize += VarintCodec.VarintSize32(8);
                encodedSize += VarintCodec.VarintSize32(id);
                encodedSize += VarintCodec.VarintSize32(18);
                encodedSize += VarintCodec.StringSize(name);
                encodedSize += VarintCodec.VarintSize32(24);
                encodedSize += VarintCodec.VarintSize32(starttime);
                encodedSize += VarintCodec.VarintSize32(32);
                encodedSize += VarintCodec.VarintSize32(endtime);
                encodedSize += VarintCodec.VarintSize32(40);
                encodedSize += VarintCodec.VarintSize32(GetExtraInt5());
                encodedSize += VarintCodec.VarintSize32(48);
                encodedSize += VarintCodec.VarintSize32(GetExtraInt6());
                encodedSize += VarintCodec.VarintSize32(56);
                encodedSize += VarintCodec.VarintSize32((int)GetUnlockType());
            }
            return encodedSize;
        }
        
        /// <summary>
        /// Builds the bytes in a MemoryStream through the writer overload and returns them as an
        /// array.
        /// </summary>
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
            VarintCodec.WriteVarint32(writer, 18);
            VarintCodec.WriteString(writer, name);
            VarintCodec.WriteVarint32(writer, 24);
            VarintCodec.WriteVarint32(writer, starttime);
            VarintCodec.WriteVarint32(writer, 32);
            VarintCodec.WriteVarint32(writer, endtime);
            VarintCodec.WriteVarint32(writer, 40);
            VarintCodec.WriteVarint32(writer, GetExtraInt5());
            VarintCodec.WriteVarint32(writer, 48);
            VarintCodec.WriteVarint32(writer, GetExtraInt6());
            VarintCodec.WriteVarint32(writer, 56);
            VarintCodec.WriteVarint32(writer, (int)GetUnlockType());
        }
        
        /// <summary>
        /// Treats the whole array as one message. An empty array leaves every field as it was.
        /// </summary>
        public void Deserialize(byte[] data)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            Deserialize(reader, data.Length);
        }
        
        /// <summary>
        /// Reads a tag, then a value, until dataLength bytes are used, subtracting the count each
        /// read returns. The field number is tag &gt;&gt; 3, so tag 18 gives 2 and fills eventName.
        /// Field 7's int is cast to the enum, so an int with no named member is kept as its number.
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
                        dataLength -= VarintCodec.ReadVarint32(reader, out eventId);
                        break;
                    case 2:
                        dataLength -= VarintCodec.ReadString(reader, out eventName);
                        break;
                    case 3:
                        dataLength -= VarintCodec.ReadVarint32(reader, out startTime);
                        break;
                    case 4:
                        dataLength -= VarintCodec.ReadVarint32(reader, out endTime);
                        break;
                    case 5:
                        dataLength -= VarintCodec.ReadVarint32(reader, out extraInt5);
                        break;
                    case 6:
                        dataLength -= VarintCodec.ReadVarint32(reader, out extraInt6);
                        break;
                    case 7:
                        dataLength -= VarintCodec.ReadVarint32(reader, out rawType);
                        unlockType = (GameDefinitions.GameConstants2.FunctionUnlockType)rawType;
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
