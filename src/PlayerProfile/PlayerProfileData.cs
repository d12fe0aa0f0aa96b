/*
 * Holds a player's uid, name, level, rank, coins, guild id and guild name as seven fields numbered
 * 1 to 7, and converts them to and from bytes. Name and guild name travel as length-delimited
 * strings, while the other five are varints. All setters zero _cachedSize so that
 * GetSerializedSize re-sums tags and values in the order Serialize writes them. Deserialize
 * consumes a byte budget tag by tag into the backing fields. Fields 1 to 4 use the same numbers
 * and tags as PlayerInfoData; here, field 6 is a varint guild id and the guild name is field 7.
 */
using System.IO;
using System.Linq;
namespace PlayerProfile
{
    public class PlayerProfileData : App.Protocol.MessageBase 
    {
        /// <summary>
        /// Zero marks the size as stale; only the setters and properties reset it, and Deserialize
        /// leaves it alone.
        /// </summary>
        private int _cachedSize = 0;
        private int _uid = default(int);
        public int uid
        {
            get { return _uid; }
            set
            {
                _uid = value;
                _cachedSize = 0;
            }
        }
    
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
    
        private int _lv = default(int);
        public int lv
        {
            get { return _lv; }
            set
            {
                _lv = value;
                _cachedSize = 0;
            }
        }
    
        private int _rank = default(int);
        public int GetRank()
        {
            return _rank;
        }

        public void SetRank(int value)
        {
            _rank = value;
            _cachedSize = 0;
        }
    
        private int _coins = default(int);
        public int GetCoins()
        {
            return _coins;
        }

        public void SetCoins(int value)
        {
            _coins = value;
            _cachedSize = 0;
        }
    
        private int _guildId = default(int);
        public int GetGuildId()
        {
            return _guildId;
        }

        public void SetGuildId(int value)
        {
            _guildId = value;
            _cachedSize = 0;
        }
    
        private string _guildName = default(string);
        public string GetGuildName()
        {
            return _guildName;
        }

        public void SetGuildName(string value)
        {
            _guildName = value;
            _cachedSize = 0;
        }
    
        public PlayerProfileData() 
        {
        }
    
        /// <summary>
        /// Decodes a whole message, using the array length as the byte budget.
        /// </summary>
        public PlayerProfileData(byte[] data) 
        {
            this.Deserialize(data);
        }
    
        public int GetSerializedSize() 
        {
            if (0 == this._cachedSize) 
            {
                // Tag values are field << 3 | wire type: 0x30 is field 6 as a varint, and 0x3A (7
                // << 3 | 2) is field 7 as a length-delimited string. Every field is counted even
                // when its value is zero.
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x8);
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.uid);
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x12);
                this._cachedSize += Encoding.WireFormat.ComputeStringSize(this.GetName());
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x18);
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.lv);
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x20);
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetRank());
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x28);
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetCoins());
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x30);
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetGuildId());
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x3A);
                this._cachedSize += Encoding.WireFormat.ComputeStringSize(this.GetGuildName());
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
        /// Emits all seven fields in order, even when they are zero or default, matching the sum in
        /// GetSerializedSize.
        /// </summary>
        public void Serialize(BinaryWriter stream) 
        {
            Encoding.WireFormat.WriteVarint32(stream, 0x8);
            Encoding.WireFormat.WriteVarint32(stream, this.uid);
            Encoding.WireFormat.WriteVarint32(stream, 0x12);
            Encoding.WireFormat.WriteString(stream, this.GetName());
            Encoding.WireFormat.WriteVarint32(stream, 0x18);
            Encoding.WireFormat.WriteVarint32(stream, this.lv);
            Encoding.WireFormat.WriteVarint32(stream, 0x20);
            Encoding.WireFormat.WriteVarint32(stream, this.GetRank());
            Encoding.WireFormat.WriteVarint32(stream, 0x28);
            Encoding.WireFormat.WriteVarint32(stream, this.GetCoins());
            Encoding.WireFormat.WriteVarint32(stream, 0x30);
            Encoding.WireFormat.WriteVarint32(stream, this.GetGuildId());
            Encoding.WireFormat.WriteVarint32(stream, 0x3A);
            Encoding.WireFormat.WriteString(stream, this.GetGuildName());
        }
    
        public void Deserialize(byte[] buff) 
        {
            BinaryReader stream = new BinaryReader(new MemoryStream(buff));
            this.Deserialize(stream, buff.Length);
        }
    
        /// <summary>
        /// Reads until __readCount, reduced by each helper's returned byte count, reaches zero; for
        /// example, a tag of 0x3A gives 0x3A &gt;&gt; 3 = 7, so the string lands in _guildName.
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
                        __readCount -= Encoding.WireFormat.ReadVarint32(__reader, out this._uid);
                    }break;
                    case 2:
                    {
                        __readCount -= Encoding.WireFormat.ReadString(__reader, out this._name);
                    }break;
                    case 3:
                    {
                        __readCount -= Encoding.WireFormat.ReadVarint32(__reader, out this._lv);
                    }break;
                    case 4:
                    {
                        __readCount -= Encoding.WireFormat.ReadVarint32(__reader, out this._rank);
                    }break;
                    case 5:
                    {
                        __readCount -= Encoding.WireFormat.ReadVarint32(__reader, out this._coins);
                    }break;
                    case 6:
                    {
                        // Unlike the string field 6 in PlayerInfoData, field 6 here is read as a
                        // varint into _guildId.
                        __readCount -= Encoding.WireFormat.ReadVarint32(__reader, out this._guildId);
                    }break;
                    case 7:
                    {
                        __readCount -= Encoding.WireFormat.ReadString(__reader, out this._guildName);
                    }break;
                }
            }
        }
    }
}
