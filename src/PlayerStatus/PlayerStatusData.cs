/*
 * Holds a player's id, name, level, title, power, gold and gems as seven fields numbered 1 to 7,
 * and converts them to and from bytes. Name and title are length-delimited strings under tags 0x12
 * and 0x22, while the remaining five are varints. Every setter zeroes _cachedSize so that
 * GetSerializedSize recomputes the sum of tag and value sizes in the order Serialize writes them.
 * Deserialize consumes a byte budget tag by tag into the backing fields.
 */
using System.IO;
using System.Linq;
namespace PlayerStatus
{
    public class PlayerStatusData : App.Protocol.MessageBase 
    {
        /// <summary>
        /// A value of zero marks the size as needing recomputation; Deserialize writes the backing
        /// fields directly without touching it.
        /// </summary>
        private int _cachedSize = 0;
        private int _playerId = default(int);
        public int GetPlayerId()
        {
            return _playerId;
        }

        public void SetPlayerId(int value)
        {
            _playerId = value;
            _cachedSize = 0;
        }
    
        /// <summary>
        /// Holds null until it is set or read; the same holds for _title.
        /// </summary>
        private string _name = default(string);
        public string GetName()
        {
            return _name;
        }

        public void SetName(string value)
        {
            _name = value;
            _cachedSize = 0;
        }
    
        private int _level = default(int);
        public int GetLevel()
        {
            return _level;
        }

        public void SetLevel(int value)
        {
            _level = value;
            _cachedSize = 0;
        }
    
        private string _title = default(string);
        public string GetTitle()
        {
            return _title;
        }

        public void SetTitle(string value)
        {
            _title = value;
            _cachedSize = 0;
        }
    
        private int _power = default(int);
        public int GetPower()
        {
            return _power;
        }

        public void SetPower(int value)
        {
            _power = value;
            _cachedSize = 0;
        }
    
        private int _gold = default(int);
        public int GetGold()
        {
            return _gold;
        }

        public void SetGold(int value)
        {
            _gold = value;
            _cachedSize = 0;
        }
    
        private int _gems = default(int);
        public int GetGems()
        {
            return _gems;
        }

        public void SetGems(int value)
        {
            _gems = value;
            _cachedSize = 0;
        }
    
        public PlayerStatusData() 
        {
        }
    
        /// <summary>
        /// Reads a whole encoded message, using the array's length as the budget.
        /// </summary>
        public PlayerStatusData(byte[] data) 
        {
            this.Deserialize(data);
        }
    
        public int GetSerializedSize() 
        {
            if (0 == this._cachedSize) 
            {
                // Each integer field adds the size of its wire-type-0 tag plus the size of its
                // value. 0x22 is 4 << 3 | 2, so the title's size comes from ComputeStringSize,
                // like the name's.
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x8);
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetPlayerId());
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x12);
                this._cachedSize += Encoding.WireFormat.ComputeStringSize(this.GetName());
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x18);
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetLevel());
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x22);
                this._cachedSize += Encoding.WireFormat.ComputeStringSize(this.GetTitle());
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x28);
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetPower());
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x30);
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetGold());
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x38);
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetGems());
            }
            return this._cachedSize;
        }
    
        /// <summary>
        /// Wraps the stream overload with an in-memory writer and returns the bytes it accumulated.
        /// </summary>
        public byte[] Serialize() 
        {
            MemoryStream memory = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(memory);
            this.Serialize(writer);
            return memory.ToArray();
        }
    
        /// <summary>
        /// All seven fields are written unconditionally, strings included, so any change here must
        /// be mirrored in GetSerializedSize.
        /// </summary>
        public void Serialize(BinaryWriter stream) 
        {
            Encoding.WireFormat.WriteVarint32(stream, 0x8);
            Encoding.WireFormat.WriteVarint32(stream, this.GetPlayerId());
            Encoding.WireFormat.WriteVarint32(stream, 0x12);
            Encoding.WireFormat.WriteString(stream, this.GetName());
            Encoding.WireFormat.WriteVarint32(stream, 0x18);
            Encoding.WireFormat.WriteVarint32(stream, this.GetLevel());
            Encoding.WireFormat.WriteVarint32(stream, 0x22);
            Encoding.WireFormat.WriteString(stream, this.GetTitle());
            Encoding.WireFormat.WriteVarint32(stream, 0x28);
            Encoding.WireFormat.WriteVarint32(stream, this.GetPower());
            Encoding.WireFormat.WriteVarint32(stream, 0x30);
            Encoding.WireFormat.WriteVarint32(stream, this.GetGold());
            Encoding.WireFormat.WriteVarint32(stream, 0x38);
            Encoding.WireFormat.WriteVarint32(stream, this.GetGems());
        }
    
        public void Deserialize(byte[] buff) 
        {
            BinaryReader stream = new BinaryReader(new MemoryStream(buff));
            this.Deserialize(stream, buff.Length);
        }
    
        /// <summary>
        /// Each read helper returns the bytes it consumed, which are taken off __readCount until
        /// the budget is used; for example, tag 0x22 yields 0x22 &gt;&gt; 3 = 4 and is read as the
        /// title.
        /// </summary>
        public void Deserialize(BinaryReader __reader, int __readCount) 
        {
            int __tag;
            while (__readCount > 0) 
            {
                __readCount -= Encoding.WireFormat.ReadVarint32(__reader, out __tag);
                var __value = (byte)(__tag >> 3);
                switch (__value) 
                {
                    case 1:
                    {
                        __readCount -= Encoding.WireFormat.ReadVarint32(__reader, out this._playerId);
                    }break;
                    case 2:
                    {
                        // Strings go through ReadString, whose return value is charged to the
                        // budget just like a varint read.
                        __readCount -= Encoding.WireFormat.ReadString(__reader, out this._name);
                    }break;
                    case 3:
                    {
                        __readCount -= Encoding.WireFormat.ReadVarint32(__reader, out this._level);
                    }break;
                    case 4:
                    {
                        __readCount -= Encoding.WireFormat.ReadString(__reader, out this._title);
                    }break;
                    case 5:
                    {
                        __readCount -= Encoding.WireFormat.ReadVarint32(__reader, out this._power);
                    }break;
                    case 6:
                    {
                        __readCount -= Encoding.WireFormat.ReadVarint32(__reader, out this._gold);
                    }break;
                    case 7:
                    {
                        __readCount -= Encoding.WireFormat.ReadVarint32(__reader, out this._gems);
                    }break;
                }
            }
        }
    }
}
