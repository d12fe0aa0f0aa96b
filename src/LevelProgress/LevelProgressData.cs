/*
 * Holds a server id, a level and an experience value as three varint fields numbered 1 to 3, and
 * converts them to and from bytes. Setters and properties zero _cachedSize so that
 * GetSerializedSize re-sums tag and value sizes in the order Serialize writes them. Deserialize
 * reads tags until its byte budget runs out and stores each recognised field directly.
 */
using System.IO;
using System.Linq;
namespace LevelProgress
{
    public class LevelProgressData : App.Protocol.MessageBase 
    {
        /// <summary>
        /// Zero marks the size as not yet computed; Deserialize writes the fields directly and
        /// leaves this value as it was.
        /// </summary>
        private int _cachedSize = 0;
        private int _serverId = default(int);
        public int GetServerId()
        {
            return _serverId;
        }

        public void SetServerId(int value)
        {
            _serverId = value;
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
    
        private int _exp = default(int);
        public int exp
        {
            get { return _exp; }
            set
            {
                _exp = value;
                _cachedSize = 0;
            }
        }
    
        public LevelProgressData() 
        {
        }
    
        /// <summary>
        /// Fills the fields from a complete encoded message, using the array length as the byte
        /// budget.
        /// </summary>
        public LevelProgressData(byte[] data) 
        {
            this.Deserialize(data);
        }
    
        public int GetSerializedSize() 
        {
            if (0 == this._cachedSize) 
            {
                // Tags 0x8, 0x10 and 0x18 are fields 1, 2 and 3, each with wire type 0; every
                // field counts even when its value is zero.
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x8);
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetServerId());
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x10);
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.lv);
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x18);
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.exp);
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
        /// Writes all three tag-and-value pairs unconditionally, so even a default instance
        /// produces six varints.
        /// </summary>
        public void Serialize(BinaryWriter stream) 
        {
            Encoding.WireFormat.WriteVarint32(stream, 0x8);
            Encoding.WireFormat.WriteVarint32(stream, this.GetServerId());
            Encoding.WireFormat.WriteVarint32(stream, 0x10);
            Encoding.WireFormat.WriteVarint32(stream, this.lv);
            Encoding.WireFormat.WriteVarint32(stream, 0x18);
            Encoding.WireFormat.WriteVarint32(stream, this.exp);
        }
    
        public void Deserialize(byte[] buff) 
        {
            BinaryReader stream = new BinaryReader(new MemoryStream(buff));
            this.Deserialize(stream, buff.Length);
        }
    
        public void Deserialize(BinaryReader __reader, int __readCount) 
        {
            int __tag;
            // Each read helper returns its byte count, which is subtracted from __readCount; for
            // example, a tag of 0x10 gives 0x10 >> 3 = 2 and fills _lv.
            while (__readCount > 0) 
            {
                __readCount -= Encoding.WireFormat.ReadVarint32(__reader, out __tag);
                var __value = (byte)(__tag >> 3);
                switch (__value) 
                {
                    case 1:
                    {
                        __readCount -= Encoding.WireFormat.ReadVarint32(__reader, out this._serverId);
                    }break;
                    case 2:
                    {
                        __readCount -= Encoding.WireFormat.ReadVarint32(__reader, out this._lv);
                    }break;
                    case 3:
                    {
                        __readCount -= Encoding.WireFormat.ReadVarint32(__reader, out this._exp);
                    }break;
                }
            }
        }
    }
}
