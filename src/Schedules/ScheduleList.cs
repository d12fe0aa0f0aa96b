/*
 * Groups a session id, a repeated list of AutoBattleSettings entries and a flags value into one
 * message, and converts it to and from bytes. Each entry is written as a length-prefixed nested
 * message: the prefix comes from that entry's own cached GetSerializedSize and is followed by its
 * Serialize output. Setters and list mutators zero _cachedSize. Deserialize reads tags against a
 * byte budget and hands each nested entry exactly its prefixed length.
 */
using System.IO;
using System.Collections.Generic;
using System.Linq;
namespace Schedules
{
    public class ScheduleList : App.Protocol.MessageBase 
    {
        /// <summary>
        /// Zero marks the size as stale; the setters and session mutators of this class reset it.
        /// </summary>
        private int _cachedSize = 0;
        private int _sessionId = default(int);
        public int GetSessionId()
        {
            return _sessionId;
        }

        public void SetSessionId(int value)
        {
            _sessionId = value;
            _cachedSize = 0;
        }
        private List<AutoBattle.AutoBattleSettings> _sessions = default(List<AutoBattle.AutoBattleSettings>);

        /// <summary>
        /// Returns a shallow copy: list edits made through it do not reach this message, though the
        /// entries in it are the same objects.
        /// </summary>
        public List<AutoBattle.AutoBattleSettings> GetSessions()
        {
            return this._sessions.ToList();
        }

        /// <summary>
        /// Keeps the given list itself rather than a copy.
        /// </summary>
        public void SetSessions(List<AutoBattle.AutoBattleSettings> value)
        {
            _sessions = value;
            _cachedSize = 0;
        }

        public int GetSessionCount() { return _sessions.Count; }
        public AutoBattle.AutoBattleSettings GetSession(int index) { return _sessions[index]; }
        public void SetSession(int index, AutoBattle.AutoBattleSettings val) { _sessions[index] = val; _cachedSize = 0; }
        public void RemoveSession(int index) { _sessions.RemoveAt(index); _cachedSize = 0; }
        public void AddSession(AutoBattle.AutoBattleSettings val) { _sessions.Add(val); _cachedSize = 0; }
        private int _flags = default(int);
        public int GetFlags()
        {
            return _flags;
        }

        public void SetFlags(int value)
        {
            _flags = value;
            _cachedSize = 0;
        }
        public ScheduleList() 
        {
            this._sessions = new List<AutoBattle.AutoBattleSettings>();
        }
    
        public ScheduleList(byte[] data) 
        {
            // The list must exist before Deserialize because case 2 appends to it.
            this._sessions = new List<AutoBattle.AutoBattleSettings>();
            this.Deserialize(data);
        }
    
        public int GetSerializedSize() 
        {
            if (0 == this._cachedSize) 
            {
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x8);
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetSessionId());
                // Wire order is field 1, then every session, then field 3, so the flags follow the
                // repeated entries. Each entry adds the size of tag 0x12 (2 << 3 | 2), the size of
                // its length prefix, and its body.
                for (int i = 0; i < this.GetSessionCount(); i++) 
                {
                    var val = this.GetSession(i);
                    this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x12);
                    this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(val.GetSerializedSize());
                    this._cachedSize += val.GetSerializedSize();
                }
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x18);
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetFlags());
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
    
        public void Serialize(BinaryWriter stream) 
        {
            Encoding.WireFormat.WriteVarint32(stream, 0x8);
            Encoding.WireFormat.WriteVarint32(stream, this.GetSessionId());
            for (int i = 0; i < this.GetSessionCount(); i++) 
            {
                var val = this.GetSession(i);
                Encoding.WireFormat.WriteVarint32(stream, 0x12);
                // The prefix must equal the bytes val.Serialize writes, because the reader hands
                // exactly that many bytes to the nested Deserialize.
                Encoding.WireFormat.WriteVarint32(stream, val.GetSerializedSize());
                val.Serialize(stream);
            }
            Encoding.WireFormat.WriteVarint32(stream, 0x18);
            Encoding.WireFormat.WriteVarint32(stream, this.GetFlags());
        }
    
        public void Deserialize(byte[] buff) 
        {
            BinaryReader stream = new BinaryReader(new MemoryStream(buff));
            this.Deserialize(stream, buff.Length);
        }
    
        public void Deserialize(BinaryReader __reader, int __readCount) 
        {
            int __tag;
            int __valueSize;
            while (__readCount > 0) 
            {
                __readCount -= Encoding.WireFormat.ReadVarint32(__reader, out __tag);
                var __value = (byte)(__tag >> 3);
                switch (__value) 
                {
                    case 1:
                    {
                        __readCount -= Encoding.WireFormat.ReadVarint32(__reader, out this._sessionId);
                    }break;
                    case 2:
                    {
                        // Nested budget: the child consumes __valueSize bytes and the parent
                        // subtracts the same amount afterwards, which keeps both counts in step.
                        __readCount -= Encoding.WireFormat.ReadVarint32(__reader, out __valueSize);
                        var val = new AutoBattle.AutoBattleSettings();
                        val.Deserialize(__reader, __valueSize);
                        __readCount -= __valueSize;
                        // Entries are appended after any already in the list, in wire order.
                        this._sessions.Add(val);
                    }break;
                    case 3:
                    {
                        __readCount -= Encoding.WireFormat.ReadVarint32(__reader, out this._flags);
                    }break;
                }
            }
        }
    }
}
