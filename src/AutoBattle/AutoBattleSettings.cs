/*
 * Holds one auto-battle setup, made of a type, a battle id, repeated party-member entries and
 * repeated item-stack entries, and converts it to and from a tag-prefixed varint byte format.
 * Every setter and list mutator zeroes _cachedSize. GetSerializedSize then refills it by summing
 * the same tags and values that Serialize(BinaryWriter) writes, in the same order. Deserialize
 * walks the bytes tag by tag: it fills the scalar fields directly and builds a new nested element
 * for each length-prefixed entry. ScheduleList embeds instances of this class as its repeated
 * sessions and uses GetSerializedSize for their length prefixes.
 */
using System.IO;
using System.Collections.Generic;
using System.Linq;
namespace AutoBattle
{
    public class AutoBattleSettings : App.Protocol.MessageBase 
    {
        public enum AutoBattleType
        {
        
            RT_BATTLE = 1,
        
            RT_QUESTION = 2,
        
            RT_END = 3,
        }
        
        /// <summary>
        /// Zero means the size has not been computed yet; every mutation made through this class's
        /// members resets it, so the next GetSerializedSize call recomputes.
        /// </summary>
        private int _cachedSize = 0;
        /// <summary>
        /// A fresh instance holds 0, which is none of the named values, until the value is set or
        /// read from data.
        /// </summary>
        private AutoBattleType _autoBattleType = default(AutoBattleType);
        public AutoBattleType GetAutoBattleType()
        {
            return _autoBattleType;
        }

        public void SetAutoBattleType(AutoBattleType value)
        {
            _autoBattleType = value;
            _cachedSize = 0;
        }
    
        private int _battleId = default(int);
        public int battleId
        {
            get { return _battleId; }
            set
            {
                _battleId = value;
                _cachedSize = 0;
            }
        }
        private List<Game.Members.PartyMember> _actions = default(List<Game.Members.PartyMember>);

        /// <summary>
        /// Returns a shallow copy, so adding or removing through the result leaves this message and
        /// its cached size untouched; use the indexed members below to change the stored list.
        /// </summary>
        public List<Game.Members.PartyMember> GetActions()
        {
            return this._actions.ToList();
        }

        /// <summary>
        /// Keeps the given list itself rather than a copy, unlike GetActions.
        /// </summary>
        public void SetActions(List<Game.Members.PartyMember> value)
        {
            _actions = value;
            _cachedSize = 0;
        }

        public int GetActionCount() { return _actions.Count; }
        public Game.Members.PartyMember GetAction(int index) { return _actions[index]; }
        public void SetAction(int index, Game.Members.PartyMember val) { _actions[index] = val; _cachedSize = 0; }
        public void RemoveAction(int index) { _actions.RemoveAt(index); _cachedSize = 0; }
        public void AddAction(Game.Members.PartyMember val) { _actions.Add(val); _cachedSize = 0; }
        private List<Game.Items4.ItemStack> _items = default(List<Game.Items4.ItemStack>);

        public List<Game.Items4.ItemStack> item
        {
            get
            {
                return this._items.ToList();
            }
            set
            {
                _items = value;
                _cachedSize = 0;
            }
        }

        public int GetItemCount() { return _items.Count; }
        public Game.Items4.ItemStack GetItem(int index) { return _items[index]; }
        public void SetItem(int index, Game.Items4.ItemStack val) { _items[index] = val; _cachedSize = 0; }
        public void RemoveItem(int index) { _items.RemoveAt(index); _cachedSize = 0; }
        public void AddItem(Game.Items4.ItemStack val) { _items.Add(val); _cachedSize = 0; }
        public AutoBattleSettings() 
        {
            this._actions = new List<Game.Members.PartyMember>();
            this._items = new List<Game.Items4.ItemStack>();
        }
    
        /// <summary>
        /// Both lists are created before Deserialize because the repeated-field cases append to
        /// them.
        /// </summary>
        public AutoBattleSettings(byte[] data) 
        {
            this._actions = new List<Game.Members.PartyMember>();
            this._items = new List<Game.Items4.ItemStack>();
            this.Deserialize(data);
        }
    
        /// <summary>
        /// Each field adds its tag's varint size plus its value's size, and each nested entry also
        /// adds the size of its length prefix. For example, an action whose ComputeSize is 5 adds
        /// the size of tag 0x1A, the size of the varint 5, and 5 itself.
        /// </summary>
        public int GetSerializedSize() 
        {
            if (0 == this._cachedSize) 
            {
                // 0x8 is field 1 with wire type 0 (1 << 3 | 0); 0x10 is field 2, also a plain
                // varint.
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x8);
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size((int)this.GetAutoBattleType());
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x10);
                this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.battleId);
                for (int i = 0; i < this.GetActionCount(); i++) 
                {
                    var val = this.GetAction(i);
                    // 0x1A is field 3 with wire type 2 (3 << 3 | 2), marking a length-prefixed
                    // entry; the item loop uses 0x22, which is field 4.
                    this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x1A);
                    this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(val.ComputeSize());
                    this._cachedSize += val.ComputeSize();
                }
                for (int i = 0; i < this.GetItemCount(); i++) 
                {
                    var val = this.GetItem(i);
                    this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x22);
                    this._cachedSize += Encoding.WireFormat.ComputeVarint32Size(val.ComputeSize());
                    this._cachedSize += val.ComputeSize();
                }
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
        /// Writes both scalars even when they are zero, then every action and every item in list
        /// order. Each entry's length prefix must equal the bytes its Serialize emits, or a reader
        /// that consumes __valueSize bytes will land mid-entry.
        /// </summary>
        public void Serialize(BinaryWriter stream) 
        {
            Encoding.WireFormat.WriteVarint32(stream, 0x8);
            Encoding.WireFormat.WriteVarint32(stream, (int)this.GetAutoBattleType());
            Encoding.WireFormat.WriteVarint32(stream, 0x10);
            Encoding.WireFormat.WriteVarint32(stream, this.battleId);
            for (int i = 0; i < this.GetActionCount(); i++) 
            {
                var val = this.GetAction(i);
                Encoding.WireFormat.WriteVarint32(stream, 0x1A);
                Encoding.WireFormat.WriteVarint32(stream, val.ComputeSize());
                val.Serialize(stream);
            }
            for (int i = 0; i < this.GetItemCount(); i++) 
            {
                var val = this.GetItem(i);
                Encoding.WireFormat.WriteVarint32(stream, 0x22);
                Encoding.WireFormat.WriteVarint32(stream, val.ComputeSize());
                val.Serialize(stream);
            }
        }
    
        public void Deserialize(byte[] buff) 
        {
            BinaryReader stream = new BinaryReader(new MemoryStream(buff));
            this.Deserialize(stream, buff.Length);
        }
    
        /// <summary>
        /// __readCount is the byte budget: every read helper returns how many bytes it consumed,
        /// and that count is subtracted until the budget reaches zero. For example, a tag of 0x1A
        /// gives 0x1A &gt;&gt; 3 = 3, so the bytes that follow are read as one PartyMember.
        /// </summary>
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
                        int _tval;
                        // The value is read into a local int because an out argument cannot be the
                        // enum-typed field; the cast keeps any number, whether it is named or not.
                        __readCount -= Encoding.WireFormat.ReadVarint32(__reader, out _tval);
                        this._autoBattleType = (AutoBattleType)_tval;
                    }break;
                    case 2:
                    {
                        __readCount -= Encoding.WireFormat.ReadVarint32(__reader, out this._battleId);
                    }break;
                    case 3:
                    {
                        __readCount -= Encoding.WireFormat.ReadVarint32(__reader, out __valueSize);
                        var val = new Game.Members.PartyMember();
                        // The child gets exactly __valueSize bytes as its own budget; the parent
                        // then subtracts that size itself, because the child's count is local to
                        // the child.
                        val.Deserialize(__reader, __valueSize);
                        __readCount -= __valueSize;
                        // Entries are appended in wire order and the list is not cleared first, so
                        // reading into a populated instance keeps the earlier entries in front.
                        this._actions.Add(val);
                    }break;
                    case 4:
                    {
                        __readCount -= Encoding.WireFormat.ReadVarint32(__reader, out __valueSize);
                        var val = new Game.Items4.ItemStack();
                        val.Deserialize(__reader, __valueSize);
                        __readCount -= __valueSize;
                        this._items.Add(val);
                    }break;
                }
            }
        }
    }
}
