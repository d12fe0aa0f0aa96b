/*
 * Carries one round's data in a protocol-buffers-style encoding of tagged varints and
 * length-delimited entries. It has a turn number written on every serialization, six optional
 * scalars guarded by __has_ flags, three repeated nested-message lists and one repeated int list.
 * Setters and list mutators clear the cached size that GetSerializedSize rebuilds. Serialize
 * writes fields 1 to 11 in field order with one tag per list element. Deserialize reads tagged
 * fields until its byte budget runs out, appends to the lists, and skips unknown fields inline by
 * wire type.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using App.Protocol;
using Encoding;

namespace Snapshots
{
    public class Round : MessageBase
    {
        /// <summary>
        /// Zero means the size is not computed yet; any setter or list mutator resets it.
        /// </summary>
        private int __cached_size = 0;
        /// <summary>
        /// Field 1 has no presence flag and is written on every Serialize.
        /// </summary>
        private int __turn;
        /// <summary>
        /// Each __has_ flag is raised by its setter or by Deserialize and decides whether its
        /// partner field is sized and written; nothing here lowers it again.
        /// </summary>
        private bool __has_sequence;
        private int __sequence;
        private bool __has_phase;
        private int __phase;
        private bool __has_category;
        private global::xNetwork.EventType __category;
        private bool __has_id;
        private int __id;
        private bool __has_energy;
        private int __energy;
        private bool __has_duration;
        private int __duration;
        /// <summary>
        /// The four repeated fields are Entity as field 5, AttackReport as field 8, Formation3 as
        /// field 10, and plain ints as field 11.
        /// </summary>
        private List<Game.Entities.Entity> __items;
        private List<Protocol.Combat.AttackReport> __effects;
        private List<Game.Formations.Formation3> __modifiers;
        private List<int> __values;

        public int GetTurn()
        {
            return __turn;
        }
        public void SetTurn(int value)
        {
            __turn = value;
            __cached_size = 0;
        }
        public int GetSequence()
        {
            return __sequence;
        }
        public void SetSequence(int value)
        {
            __sequence = value;
            __has_sequence = true;
            __cached_size = 0;
        }
        public int GetPhase()
        {
            return __phase;
        }
        public void SetPhase(int value)
        {
            __phase = value;
            __has_phase = true;
            __cached_size = 0;
        }
        public global::xNetwork.EventType GetCategory()
        {
            return __category;
        }
        public void SetCategory(global::xNetwork.EventType value)
        {
            __category = value;
            __has_category = true;
            __cached_size = 0;
        }
        public int id
        {
            get { return __id; }
            set { __id = value; __has_id = true; __cached_size = 0; }
        }
        public int energy
        {
            get { return __energy; }
            set { __energy = value; __has_energy = true; __cached_size = 0; }
        }
        public int GetDuration()
        {
            return __duration;
        }
        public void SetDuration(int value)
        {
            __duration = value;
            __has_duration = true;
            __cached_size = 0;
        }

        /// <summary>
        /// __sequence starts at -1 with its flag false. GetSequence reports -1, but nothing is
        /// written for field 2 until SetSequence is called.
        /// </summary>
        public Round()
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            __sequence = (-1);
            __items = new List<Game.Entities.Entity>();
            __effects = new List<Protocol.Combat.AttackReport>();
            __modifiers = new List<Game.Formations.Formation3>();
            __values = new List<int>();
        }

        /// <summary>
        /// The lists are created before Deserialize because the reader appends to them.
        /// </summary>
        public Round(byte[] __data)
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            __sequence = (-1);
            __items = new List<Game.Entities.Entity>();
            __effects = new List<Protocol.Combat.AttackReport>();
            __modifiers = new List<Game.Formations.Formation3>();
            __values = new List<int>();
            Deserialize(__data);
        }

        /// <summary>
        /// ToList returns a new list, so adding to or removing from it doesn't change the message;
        /// GetEffects, GetModifiers and GetValues work the same way.
        /// </summary>
        public List<Game.Entities.Entity> GetItems()
        {
            return __items.ToList<Game.Entities.Entity>();
        }
        /// <summary>
        /// Stores the caller's list object rather than a copy; SetEffects, SetModifiers and
        /// SetValues do the same.
        /// </summary>
        public void SetItems(List<Game.Entities.Entity> value)
        {
            __items = value;
            __cached_size = 0;
        }
        public int GetItemCount()
        {
            return __items.Count;
        }
        public Game.Entities.Entity GetItem(int index)
        {
            return __items[index];
        }
        public void SetItem(int index, Game.Entities.Entity value)
        {
            __items[index] = value;
            __cached_size = 0;
        }
        public void RemoveItem(int index)
        {
            __items.RemoveAt(index);
            __cached_size = 0;
        }
        public void AddItem(Game.Entities.Entity value)
        {
            __items.Add(value);
            __cached_size = 0;
        }

        public List<Protocol.Combat.AttackReport> GetEffects()
        {
            return __effects.ToList<Protocol.Combat.AttackReport>();
        }
        public void SetEffects(List<Protocol.Combat.AttackReport> value)
        {
            __effects = value;
            __cached_size = 0;
        }
        public int GetEffectCount()
        {
            return __effects.Count;
        }
        public Protocol.Combat.AttackReport GetEffect(int index)
        {
            return __effects[index];
        }
        public void SetEffect(int index, Protocol.Combat.AttackReport value)
        {
            __effects[index] = value;
            __cached_size = 0;
        }
        public void RemoveEffect(int index)
        {
            __effects.RemoveAt(index);
            __cached_size = 0;
        }
        public void AddEffect(Protocol.Combat.AttackReport value)
        {
            __effects.Add(value);
            __cached_size = 0;
        }

        public List<Game.Formations.Formation3> GetModifiers()
        {
            return __modifiers.ToList<Game.Formations.Formation3>();
        }
        public void SetModifiers(List<Game.Formations.Formation3> value)
        {
            __modifiers = value;
            __cached_size = 0;
        }
        public int GetModifierCount()
        {
            return __modifiers.Count;
        }
        public Game.Formations.Formation3 GetModifier(int index)
        {
            return __modifiers[index];
        }
        public void SetModifier(int index, Game.Formations.Formation3 value)
        {
            __modifiers[index] = value;
            __cached_size = 0;
        }
        public void RemoveModifier(int index)
        {
            __modifiers.RemoveAt(index);
            __cached_size = 0;
        }
        public void AddModifier(Game.Formations.Formation3 value)
        {
            __modifiers.Add(value);
            __cached_size = 0;
        }

        public List<int> GetValues()
        {
            return __values.ToList<int>();
        }
        public void SetValues(List<int> value)
        {
            __values = value;
            __cached_size = 0;
        }
        public int GetValueCount()
        {
            return __values.Count;
        }
        public int GetValue(int index)
        {
            return __values[index];
        }
        public void SetValue(int index, int value)
        {
            __values[index] = value;
            __cached_size = 0;
        }
        public void RemoveValue(int index)
        {
            __values.RemoveAt(index);
            __cached_size = 0;
        }
        public void AddValue(int value)
        {
            __values.Add(value);
            __cached_size = 0;
        }

        /// <summary>
        /// The turn field alone takes at least 2 bytes, so a computed total is never zero. For turn
        /// 3 and values [5, 300], field 1 takes 1+1 bytes. Each value then adds a one-byte tag 88,
        /// plus 1 byte for 5 and 2 for 300, giving 7 bytes in all.
        /// </summary>
        public int GetSerializedSize()
        {
            if (__cached_size == 0) {
                __cached_size += WireFormat.ComputeVarint32Size((1 << 3) | 0);
                __cached_size += WireFormat.ComputeVarint32Size(__turn);
                if(__has_sequence) {
                    __cached_size += WireFormat.ComputeVarint32Size((2 << 3) | 0);
                    __cached_size += WireFormat.ComputeVarint32Size(__sequence);
                }
                if(__has_phase) {
                    __cached_size += WireFormat.ComputeVarint32Size((3 << 3) | 0);
                    __cached_size += WireFormat.ComputeVarint32Size(__phase);
                }
                if (__has_category) {
                    __cached_size += WireFormat.ComputeVarint32Size((4 << 3) | 0);
                    __cached_size += WireFormat.ComputeVarint32Size((int) __category);
                }
                // Each entity costs its tag 42, (5 << 3) | 2, then the varint of its ComputeSize,
                // then the body itself.
                foreach (Game.Entities.Entity __item in __items) {
                    __cached_size += WireFormat.ComputeVarint32Size((5 << 3) | 2);
                    __cached_size += WireFormat.ComputeVarint32Size(__item.ComputeSize());
                    __cached_size += __item.ComputeSize();
                }
                if (__has_duration) {
                    __cached_size += WireFormat.ComputeVarint32Size((6 << 3) | 0);
                    __cached_size += WireFormat.ComputeVarint32Size(__duration);
                }
                if (__has_id) {
                    __cached_size += WireFormat.ComputeVarint32Size((7 << 3) | 0);
                    __cached_size += WireFormat.ComputeVarint32Size(__id);
                }
                // Attack reports use tag 66, (8 << 3) | 2, with the same prefix-and-body layout.
                foreach (Protocol.Combat.AttackReport __item in __effects) {
                    __cached_size += WireFormat.ComputeVarint32Size((8 << 3) | 2);
                    __cached_size += WireFormat.ComputeVarint32Size(__item.ComputeSize());
                    __cached_size += __item.ComputeSize();
                }
                if (__has_energy) {
                    __cached_size += WireFormat.ComputeVarint32Size((9 << 3) | 0);
                    __cached_size += WireFormat.ComputeVarint32Size(__energy);
                }
                // Formations use tag 82, (10 << 3) | 2.
                foreach (Game.Formations.Formation3 __item in __modifiers) {
                    __cached_size += WireFormat.ComputeVarint32Size((10 << 3) | 2);
                    __cached_size += WireFormat.ComputeVarint32Size(__item.ComputeSize());
                    __cached_size += __item.ComputeSize();
                }
                // Ints are not packed: each element carries its own tag 88, (11 << 3) | 0.
                foreach (int __item in __values) {
                    __cached_size += WireFormat.ComputeVarint32Size((11 << 3) | 0);
                    __cached_size += WireFormat.ComputeVarint32Size(__item);
                }
            }
            return __cached_size;
        }

        public byte[] Serialize()
        {
            MemoryStream __stream = new MemoryStream();
            BinaryWriter __writer = new BinaryWriter(__stream);
            Serialize(__writer);
            return __stream.ToArray();
        }

        /// <summary>
        /// Writes fields in ascending number from 1 to 11, matching the pieces GetSerializedSize
        /// sums; list elements appear in list order.
        /// </summary>
        public void Serialize(BinaryWriter __writer)
        {
            WireFormat.WriteVarint32(__writer, (1 << 3) | 0);
            WireFormat.WriteVarint32(__writer, __turn);
            if(__has_sequence) {
                WireFormat.WriteVarint32(__writer, (2 << 3) | 0);
                WireFormat.WriteVarint32(__writer, __sequence);
            }
            if(__has_phase) {
                WireFormat.WriteVarint32(__writer, (3 << 3) | 0);
                WireFormat.WriteVarint32(__writer, __phase);
            }
            if (__has_category) {
                WireFormat.WriteVarint32(__writer, (4 << 3) | 0);
                WireFormat.WriteVarint32(__writer, (int) __category);
            }
            foreach (Game.Entities.Entity __proto in __items) {
                WireFormat.WriteVarint32(__writer, (5 << 3) | 2);
                // The length prefix comes from ComputeSize and must equal what the entity's
                // Serialize writes, since the reader bounds the nested parse by it.
                WireFormat.WriteVarint32(__writer, __proto.ComputeSize());
                __proto.Serialize(__writer);
            }
            if (__has_duration) {
                WireFormat.WriteVarint32(__writer, (6 << 3) | 0);
                WireFormat.WriteVarint32(__writer, __duration);
            }
            if (__has_id) {
                WireFormat.WriteVarint32(__writer, (7 << 3) | 0);
                WireFormat.WriteVarint32(__writer, __id);
            }
            foreach (Protocol.Combat.AttackReport __proto in __effects) {
                WireFormat.WriteVarint32(__writer, (8 << 3) | 2);
                WireFormat.WriteVarint32(__writer, __proto.ComputeSize());
                __proto.Serialize(__writer);
            }
            if (__has_energy) {
                WireFormat.WriteVarint32(__writer, (9 << 3) | 0);
                WireFormat.WriteVarint32(__writer, __energy);
            }
            foreach (Game.Formations.Formation3 __proto in __modifiers) {
                WireFormat.WriteVarint32(__writer, (10 << 3) | 2);
                WireFormat.WriteVarint32(__writer, __proto.ComputeSize());
                __proto.Serialize(__writer);
            }
            foreach (int __item in __values) {
                WireFormat.WriteVarint32(__writer, (11 << 3) | 0);
                WireFormat.WriteVarint32(__writer, __item);
            }
        }

        public void Deserialize(byte[] __data)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(__data));
            Deserialize(reader, __data.Length);
        }

        /// <summary>
        /// Merges into this instance. Scalars present in the input overwrite current values, and
        /// list entries are appended after any already held.
        /// </summary>
        public void Deserialize(BinaryReader reader, int __size)
        {
            // __size counts down by every byte consumed, and the loop ends at zero or below.
            while (__size > 0) {
                int __value;
                __size -= WireFormat.ReadVarint32(reader, out __value);
                // Drops the three wire-type bits, so the field number alone chooses the case.
                byte __tag = (byte) (__value >> 3);
                switch (__tag) {
                case 1: {
                    __size -= WireFormat.ReadVarint32(reader, out __turn);
                    break;
                }
                case 2: {
                    __size -= WireFormat.ReadVarint32(reader, out __sequence);
                    __has_sequence = true;
                    break;
                }
                case 3: {
                    __size -= WireFormat.ReadVarint32(reader, out __phase);
                    __has_phase = true;
                    break;
                }
                case 4: {
                    int tmpvalue;
                    __size -= WireFormat.ReadVarint32(reader, out tmpvalue);
                    // The int is cast to EventType without a range check.
                    __category = (global::xNetwork.EventType) tmpvalue;
                    __has_category = true;
                    break;
                }
                case 5: {
                    int size__;
                    // The length prefix is subtracted here and the body length after the nested
                    // read, so the budget drops by exactly the bytes of this entry.
                    __size -= WireFormat.ReadVarint32(reader, out size__);
                    Game.Entities.Entity proto__ = new Game.Entities.Entity();
                    // The entity reads from the same reader, limited to size__ bytes as its own
                    // budget.
                    proto__.Deserialize(reader, size__);
                    __size -= size__;
                    __items.Add(proto__);
                    break;
                }
                case 6: {
                    __size -= WireFormat.ReadVarint32(reader, out __duration);
                    __has_duration = true;
                    break;
                }
                case 7: {
                    __size -= WireFormat.ReadVarint32(reader, out __id);
                    __has_id = true;
                    break;
                }
                case 8: {
                    int size__;
                    __size -= WireFormat.ReadVarint32(reader, out size__);
                    Protocol.Combat.AttackReport proto__ = new Protocol.Combat.AttackReport();
                    proto__.Deserialize(reader, size__);
                    __size -= size__;
                    __effects.Add(proto__);
                    break;
                }
                case 9: {
                    __size -= WireFormat.ReadVarint32(reader, out __energy);
                    __has_energy = true;
                    break;
                }
                case 10: {
                    int size__;
                    __size -= WireFormat.ReadVarint32(reader, out size__);
                    Game.Formations.Formation3 proto__ = new Game.Formations.Formation3();
                    proto__.Deserialize(reader, size__);
                    __size -= size__;
                    __modifiers.Add(proto__);
                    break;
                }
                case 11: {
                    int __item;
                    // One element per tag, so a list of n ints arrives as n separate tag-value
                    // pairs.
                    __size -= WireFormat.ReadVarint32(reader, out __item);
                    __values.Add(__item);
                    break;
                }
                default: {
                    // For an unknown field, the wire type in the low three bits says how far to
                    // advance, following the same steps as Actor2.SkipField.
                    int __wire = __value & 7;
                    if (__wire == 0) {
                        byte __b;
                        // For a varint, bytes are read until one has the high bit clear, counting
                        // each byte. The bytes 0xAC 0x02 take two iterations and reduce the budget
                        // by 2.
                        do {
                            __b = reader.ReadByte();
                            __size -= 1;
                        } while ((__b & 0x80) != 0);
                    } else if (__wire == 1) {
                        // Wire type 1 is a fixed 64-bit value.
                        reader.ReadBytes(8);
                        __size -= 8;
                    } else if (__wire == 2) {
                        // For length-delimited data, the prefix bytes are subtracted first, then
                        // the payload length.
                        int __len;
                        __size -= WireFormat.ReadVarint32(reader, out __len);
                        reader.ReadBytes(__len);
                        __size -= __len;
                    } else if (__wire == 5) {
                        // Wire type 5 is a fixed 32-bit value. Other wire types consume nothing
                        // beyond the tag.
                        reader.ReadBytes(4);
                        __size -= 4;
                    }
                    break;    
                }
                }
            }
        }
    }
}
