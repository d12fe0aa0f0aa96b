/*
 * Holds a player's uid, name, level, rank, score and guild name as six fields numbered 1 to 6, and
 * converts them to and from bytes. The two strings use length-delimited tags, while the four
 * integers use varint tags. Every setter zeroes _cachedSize, and GetSerializedSize re-sums tag and
 * value sizes in the exact order Serialize writes them. Deserialize consumes a byte budget tag by
 * tag and stores each recognised field straight into its backing member.
 */
using System.IO;
using System.Linq;
namespace PlayerInfo
{
    public class PlayerInfoData : App.Protocol.MessageBase 
    {
        /// <summary>
        /// Zero means the size is not yet computed; Deserialize does not reset it.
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
    
        /// <summary>
        /// Holds null until it is set or read; Serialize passes whatever is stored to WriteString.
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
    
        private int _score = default(int);
        public int GetScore()
        {
            return _score;
        }

        public void SetScore(int value)
        {
            _score = value;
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
    
        public PlayerInfoData() 
        {
        }
    
        /// <summary>
        /// Decodes a whole message, using the array length as the read budget.
        /// </summary>
        public PlayerInfoData(byte[] data) 
        {
            this.Deserialize(data);
        }
    
        public int GetSerializedSize() 
        {
            if (0 == this._cachedSize) 
            {
                // Integer fields pair a wire-type-0 tag with the value's varint size. 0x12 (2 << 3
                // | 2) and 0x32 (6 << 3 | 2) mark the name and the guild name, whose sizes come
                // from ComputeStringSize.
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x8);
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.uid);
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x12);
                this._cachedSize += Encoding.WireFormat.ComputeStringSize(this.GetName());
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x18);
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.lv);
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x20);
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetRank());
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x28);
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetScore());
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x32);
                this._cachedSize += Encoding.WireFormat.ComputeStringSize(this.GetGuildName());
            }
            return this._cachedSize;
        }
    
        public byte[] Serialize() 
        {
            MemoryStream memory = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(memory);
            this.Serialize(writer);
            return memory.ToArray();
        }
    
        /// <summary>
        /// Writes all six fields unconditionally in field-number order. Each string write must
        /// produce as many bytes as ComputeStringSize reports, or GetSerializedSize will disagree
        /// with the output.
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
            Encoding.WireFormat.WriteVarint32(stream, this.GetScore());
            Encoding.WireFormat.WriteVarint32(stream, 0x32);
            Encoding.WireFormat.WriteString(stream, this.GetGuildName());
        }
    
        public void Deserialize(byte[] buff) 
        {
            BinaryReader stream = new BinaryReader(new MemoryStream(buff));
            this.Deserialize(stream, buff.Length);
        }
    
        /// <summary>
        /// Each helper returns the bytes it consumed, which are subtracted from __readCount until
        /// the budget is spent; for example, a tag of 0x32 gives field 6, so ReadString fills
        /// _guildName.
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
                        // ReadString's return value is subtracted just like the varint reads, so
                        // it has to count every byte taken for the string.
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
                        __readCount -= Encoding.WireFormat.ReadVarint32(__reader, out this._score);
                    }break;
                    case 6:
                    {
                        __readCount -= Encoding.WireFormat.ReadString(__reader, out this._guildName);
                    }break;
                }
            }
        }
    }
}
