/*
 * Represents one combatant as a message with three fields (slot, faction, health) that are written
 * on every serialization, plus seventeen optional fields. Each optional field is paired with a
 * __has_ flag that its setter or the reader raises. Only flagged optional fields reach the output,
 * so the defaults the constructors assign stay local until a setter is called. Serialize emits
 * fields in ascending field number, and GetSerializedSize sums the same pieces and caches the
 * total until a setter clears it. Deserialize accepts fields in any order and passes unknown ones
 * to SkipField.
 */
using System.IO;
using App.Protocol;
using Encoding;

namespace Messages2
{
    public class Actor2 : MessageBase
    {
        /// <summary>
        /// The role is sent as its underlying int. Reading casts the received number straight to
        /// Role, so values other than 0 through 4 are kept as unnamed Role values rather than
        /// rejected.
        /// </summary>
        public enum Role
        {
            PLAYER   = 0,
            PARTNER  = 1,
            MONSTER  = 2,
            ANIMAL   = 3,
            IMMORTAL = 4
        }
        
        /// <summary>
        /// Zero marks an uncomputed size; every setter resets it.
        /// </summary>
        private int __cached_size = 0;
        /// <summary>
        /// Slot, faction and health have no presence flag. They are sized and written on every call
        /// and read back without raising any flag.
        /// </summary>
        private int __slot;
        private Role __faction;
        private int __health;
        /// <summary>
        /// Each __has_ flag records whether its partner field was set by a setter or by
        /// Deserialize. GetSerializedSize and Serialize include the field only when the flag is
        /// true, and no member here clears a flag once it is raised.
        /// </summary>
        private bool __has_attack;
        private int __attack;
        private bool __has_defense;
        private int __defense;
        private bool __has_initiative;
        private int __initiative;
        private bool __has_energy;
        private int __energy;
        private bool __has_stamina;
        private int __stamina;
        private bool __has_armor;
        private int __armor;
        private bool __has_evasion;
        private int __evasion;
        private bool __has_accuracy;
        private int __accuracy;
        private bool __has_critical;
        private int __critical;
        private bool __has_luck;
        private int __luck;
        private bool __has_state;
        /// <summary>
        /// The enum is sent as its int value under field 9.
        /// </summary>
        private global::xNetwork.State __state;
        private bool __has_extra;
        /// <summary>
        /// This nested message goes out as length-delimited field 10; it stays null until it is set
        /// or read.
        /// </summary>
        private global::Game.Mounts.MountInfo __extra;
        private bool __has_bonus;
        private int __bonus;
        private bool __has_cooldown;
        private int __cooldown;
        private bool __has_level;
        private int __level;
        private bool __has_range;
        private int __range;
        private bool __has_morale;
        private int __morale;
        
        public int GetSlot()
        {
            return __slot;
        }
        public void SetSlot(int value)
        {
            __slot = value;
            __cached_size = 0;
        }
        public Role GetFaction()
        {
            return __faction;
        }
        public void SetFaction(Role value)
        {
            __faction = value;
            __cached_size = 0;
        }
        public int GetHealth()
        {
            return __health;
        }
        public void SetHealth(int value)
        {
            __health = value;
            __cached_size = 0;
        }
        /// <summary>
        /// Returns the constructor default of 1 until a value is set or read, even though that
        /// default is not serialized.
        /// </summary>
        public int GetAttack()
        {
            return __attack;
        }
        /// <summary>
        /// Raising __has_attack is what makes the value go out. Assigning 1, the same as the
        /// default, still marks it present.
        /// </summary>
        public void SetAttack(int value)
        {
            __attack = value;
            __has_attack = true;
            __cached_size = 0;
        }
        public int GetDefense()
        {
            return __defense;
        }
        public void SetDefense(int value)
        {
            __defense = value;
            __has_defense = true;
            __cached_size = 0;
        }
        /// <summary>
        /// A fresh instance reports -1 here.
        /// </summary>
        public int GetInitiative()
        {
            return __initiative;
        }
        public void SetInitiative(int value)
        {
            __initiative = value;
            __has_initiative = true;
            __cached_size = 0;
        }
        /// <summary>
        /// Property form of the set-and-flag pattern used by the Set methods; a fresh instance
        /// reads 0.
        /// </summary>
        public int energy
        {
            get { return __energy; }
            set { __energy = value; __has_energy = true; __cached_size = 0; }
        }
        public int GetStamina()
        {
            return __stamina;
        }
        public void SetStamina(int value)
        {
            __stamina = value;
            __has_stamina = true;
            __cached_size = 0;
        }
        public int GetArmor()
        {
            return __armor;
        }
        public void SetArmor(int value)
        {
            __armor = value;
            __has_armor = true;
            __cached_size = 0;
        }
        public int GetEvasion()
        {
            return __evasion;
        }
        public void SetEvasion(int value)
        {
            __evasion = value;
            __has_evasion = true;
            __cached_size = 0;
        }
        public int GetAccuracy()
        {
            return __accuracy;
        }
        public void SetAccuracy(int value)
        {
            __accuracy = value;
            __has_accuracy = true;
            __cached_size = 0;
        }
        public int GetCritical()
        {
            return __critical;
        }
        public void SetCritical(int value)
        {
            __critical = value;
            __has_critical = true;
            __cached_size = 0;
        }
        public int GetLuck()
        {
            return __luck;
        }
        public void SetLuck(int value)
        {
            __luck = value;
            __has_luck = true;
            __cached_size = 0;
        }
        /// <summary>
        /// Assigning any value, including the enum's zero value, raises __has_state, so the field
        /// gets serialized.
        /// </summary>
        public global::xNetwork.State state
        {
            get { return __state; }
            set { __state = value; __has_state = true; __cached_size = 0; }
        }
        /// <summary>
        /// The size and write paths dereference this only when __has_extra is true.
        /// </summary>
        public global::Game.Mounts.MountInfo GetExtra()
        {
            return __extra;
        }
        public void SetExtra(global::Game.Mounts.MountInfo value)
        {
            __extra = value;
            __has_extra = true;
            __cached_size = 0;
        }
        public int GetBonus()
        {
            return __bonus;
        }
        public void SetBonus(int value)
        {
            __bonus = value;
            __has_bonus = true;
            __cached_size = 0;
        }
        public int GetCooldown()
        {
            return __cooldown;
        }
        public void SetCooldown(int value)
        {
            __cooldown = value;
            __has_cooldown = true;
            __cached_size = 0;
        }
        /// <summary>
        /// Defaults to 1 from the constructors but, like the other optional fields, is serialized
        /// only after assignment.
        /// </summary>
        public int Level
        {
            get { return __level; }
            set { __level = value; __has_level = true; __cached_size = 0; }
        }
        public int GetRange()
        {
            return __range;
        }
        public void SetRange(int value)
        {
            __range = value;
            __has_range = true;
            __cached_size = 0;
        }
        public int GetMorale()
        {
            return __morale;
        }
        public void SetMorale(int value)
        {
            __morale = value;
            __has_morale = true;
            __cached_size = 0;
        }
        
        /// <summary>
        /// Defaults are assigned after EnsureInitialized runs, with every __has_ flag left false. A
        /// fresh actor therefore serializes to just slot, faction and health: three one-byte tags
        /// (8, 16, 24) plus three one-byte zero values, 6 bytes in all.
        /// </summary>
        public Actor2()
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            __attack = 1;
            __defense = 1;
            __initiative = -1;
            __cooldown = 1;
            __level = 1;
            __range = 1;
            __morale = 1;
        }
        
        /// <summary>
        /// Defaults are set before Deserialize so that fields absent from data keep them. Fields
        /// present in data overwrite them and raise their flags.
        /// </summary>
        public Actor2(byte[] data)
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            __attack = 1;
            __defense = 1;
            __initiative = -1;
            __cooldown = 1;
            __level = 1;
            __range = 1;
            __morale = 1;
            Deserialize(data);
        }
        
        /// <summary>
        /// The three unconditional fields add at least 6 bytes, so a computed total is never zero.
        /// The cached value is reused until a setter resets it.
        /// </summary>
        public int GetSerializedSize()
        {
            if (__cached_size == 0) {
                // Field 1 with wire type 0 gives tag 8. Fields 1 through 15 all fit their tag in
                // one varint byte, since 15 << 3 is 120.
                __cached_size += WireFormat.ComputeVarint32Size((1 << 3) | 0);
                __cached_size += WireFormat.ComputeVarint32Size(__slot);
                __cached_size += WireFormat.ComputeVarint32Size((2 << 3) | 0);
                __cached_size += WireFormat.ComputeVarint32Size((int) __faction);
                __cached_size += WireFormat.ComputeVarint32Size((3 << 3) | 0);
                __cached_size += WireFormat.ComputeVarint32Size(__health);
                // Optional fields add their tag and value only when flagged; an unset attack adds
                // nothing even though it holds 1.
                if(__has_attack) {
                    __cached_size += WireFormat.ComputeVarint32Size((4 << 3) | 0);
                    __cached_size += WireFormat.ComputeVarint32Size(__attack);
                }
                if(__has_defense) {
                    __cached_size += WireFormat.ComputeVarint32Size((5 << 3) | 0);
                    __cached_size += WireFormat.ComputeVarint32Size(__defense);
                }
                if(__has_initiative) {
                    __cached_size += WireFormat.ComputeVarint32Size((6 << 3) | 0);
                    __cached_size += WireFormat.ComputeVarint32Size(__initiative);
                }
                if(__has_energy) {
                    __cached_size += WireFormat.ComputeVarint32Size((7 << 3) | 0);
                    __cached_size += WireFormat.ComputeVarint32Size(__energy);
                }
                if(__has_stamina) {
                    __cached_size += WireFormat.ComputeVarint32Size((8 << 3) | 0);
                    __cached_size += WireFormat.ComputeVarint32Size(__stamina);
                }
                if(__has_armor) {
                    // Tag (17 << 3) | 0 is 136, which is above 127, so fields 17 to 21 each spend
                    // two bytes on the tag.
                    __cached_size += WireFormat.ComputeVarint32Size((17 << 3) | 0);
                    __cached_size += WireFormat.ComputeVarint32Size(__armor);
                }
                if(__has_evasion) {
                    __cached_size += WireFormat.ComputeVarint32Size((18 << 3) | 0);
                    __cached_size += WireFormat.ComputeVarint32Size(__evasion);
                }
                if(__has_accuracy) {
                    __cached_size += WireFormat.ComputeVarint32Size((19 << 3) | 0);
                    __cached_size += WireFormat.ComputeVarint32Size(__accuracy);
                }
                if(__has_critical) {
                    __cached_size += WireFormat.ComputeVarint32Size((20 << 3) | 0);
                    __cached_size += WireFormat.ComputeVarint32Size(__critical);
                }
                if(__has_luck) {
                    __cached_size += WireFormat.ComputeVarint32Size((21 << 3) | 0);
                    __cached_size += WireFormat.ComputeVarint32Size(__luck);
                }
                // Field 9 is summed here after fields 17 to 21, while Serialize writes it before
                // them; the order doesn't change a total.
                if(__has_state) {
                    __cached_size += WireFormat.ComputeVarint32Size((9 << 3) | 0);
                    __cached_size += WireFormat.ComputeVarint32Size((int) __state);
                }
                if(__has_extra) {
                    // Tag 82 marks field 10 as length-delimited. ComputeSize is counted once for
                    // the varint prefix and once for the body itself.
                    __cached_size += WireFormat.ComputeVarint32Size((10 << 3) | 2);
                    __cached_size += WireFormat.ComputeVarint32Size(__extra.ComputeSize());
                    __cached_size += __extra.ComputeSize();
                }
                if(__has_bonus) {
                    __cached_size += WireFormat.ComputeVarint32Size((11 << 3) | 0);
                    __cached_size += WireFormat.ComputeVarint32Size(__bonus);
                }
                if(__has_cooldown) {
                    __cached_size += WireFormat.ComputeVarint32Size((12 << 3) | 0);
                    __cached_size += WireFormat.ComputeVarint32Size(__cooldown);
                }
                if(__has_level) {
                    __cached_size += WireFormat.ComputeVarint32Size((13 << 3) | 0);
                    __cached_size += WireFormat.ComputeVarint32Size(__level);
                }
                if(__has_range) {
                    __cached_size += WireFormat.ComputeVarint32Size((14 << 3) | 0);
                    __cached_size += WireFormat.ComputeVarint32Size(__range);
                }
                if(__has_morale) {
                    __cached_size += WireFormat.ComputeVarint32Size((15 << 3) | 0);
                    __cached_size += WireFormat.ComputeVarint32Size(__morale);
                }
            }
            return __cached_size;
        }
        
        /// <summary>
        /// Collects the output of Serialize(BinaryWriter) in a memory stream and returns it as a
        /// new array.
        /// </summary>
        public byte[] Serialize()
        {
            MemoryStream __stream = new MemoryStream();
            BinaryWriter __writer = new BinaryWriter(__stream);
            Serialize(__writer);
            return __stream.ToArray();
        }
        
        /// <summary>
        /// Writes fields in ascending number, 1 to 15 and then 17 to 21; field 16 is not used. No
        /// total length is written in front.
        /// </summary>
        public void Serialize(BinaryWriter __writer)
        {
            // These three fields have no presence flag and are written on every call, even when
            // zero.
            WireFormat.WriteVarint32(__writer, (1 << 3) | 0);
            WireFormat.WriteVarint32(__writer, __slot);
            WireFormat.WriteVarint32(__writer, (2 << 3) | 0);
            WireFormat.WriteVarint32(__writer, (int) __faction);
            WireFormat.WriteVarint32(__writer, (3 << 3) | 0);
            WireFormat.WriteVarint32(__writer, __health);
            if(__has_attack) {
                WireFormat.WriteVarint32(__writer, (4 << 3) | 0);
                WireFormat.WriteVarint32(__writer, __attack);
            }
            if(__has_defense) {
                WireFormat.WriteVarint32(__writer, (5 << 3) | 0);
                WireFormat.WriteVarint32(__writer, __defense);
            }
            if(__has_initiative) {
                WireFormat.WriteVarint32(__writer, (6 << 3) | 0);
                WireFormat.WriteVarint32(__writer, __initiative);
            }
            if(__has_energy) {
                WireFormat.WriteVarint32(__writer, (7 << 3) | 0);
                WireFormat.WriteVarint32(__writer, __energy);
            }
            if(__has_stamina) {
                WireFormat.WriteVarint32(__writer, (8 << 3) | 0);
                WireFormat.WriteVarint32(__writer, __stamina);
            }
            if(__has_state) {
                WireFormat.WriteVarint32(__writer, (9 << 3) | 0);
                WireFormat.WriteVarint32(__writer, (int) __state);
            }
            if(__has_extra) {
                // The length written first must equal the bytes MountInfo.Serialize produces,
                // because the reader hands exactly that many bytes to MergeFrom.
                WireFormat.WriteVarint32(__writer, (10 << 3) | 2);
                WireFormat.WriteVarint32(__writer, __extra.ComputeSize());
                __extra.Serialize(__writer);
            }
            if(__has_bonus) {
                WireFormat.WriteVarint32(__writer, (11 << 3) | 0);
                WireFormat.WriteVarint32(__writer, __bonus);
            }
            if(__has_cooldown) {
                WireFormat.WriteVarint32(__writer, (12 << 3) | 0);
                WireFormat.WriteVarint32(__writer, __cooldown);
            }
            if(__has_level) {
                WireFormat.WriteVarint32(__writer, (13 << 3) | 0);
                WireFormat.WriteVarint32(__writer, __level);
            }
            if(__has_range) {
                WireFormat.WriteVarint32(__writer, (14 << 3) | 0);
                WireFormat.WriteVarint32(__writer, __range);
            }
            if(__has_morale) {
                WireFormat.WriteVarint32(__writer, (15 << 3) | 0);
                WireFormat.WriteVarint32(__writer, __morale);
            }
            // Fields 17 to 21 come last, after field 15.
            if(__has_armor) {
                WireFormat.WriteVarint32(__writer, (17 << 3) | 0);
                WireFormat.WriteVarint32(__writer, __armor);
            }
            if(__has_evasion) {
                WireFormat.WriteVarint32(__writer, (18 << 3) | 0);
                WireFormat.WriteVarint32(__writer, __evasion);
            }
            if(__has_accuracy) {
                WireFormat.WriteVarint32(__writer, (19 << 3) | 0);
                WireFormat.WriteVarint32(__writer, __accuracy);
            }
            if(__has_critical) {
                WireFormat.WriteVarint32(__writer, (20 << 3) | 0);
                WireFormat.WriteVarint32(__writer, __critical);
            }
            if(__has_luck) {
                WireFormat.WriteVarint32(__writer, (21 << 3) | 0);
                WireFormat.WriteVarint32(__writer, __luck);
            }
        }
        
        /// <summary>
        /// Consumes the value of a field this class does not know and returns the bytes read.
        /// </summary>
        private static int SkipField(BinaryReader reader, int wireType)
        {
            // The wire type comes from the low three bits of the tag. Each case advances the
            // reader past one value, and Deserialize subtracts the returned count from its budget.
            switch (wireType) {
            // A varint ends at the first byte whose high bit is clear. For the bytes 0x96 0x01,
            // the loop reads two bytes and returns 2.
            case 0: {
                int n = 1;
                while ((reader.ReadByte() & 0x80) != 0) {
                    n++;
                }
                return n;
            }
            // Wire type 1 is a fixed 8-byte value.
            case 1: {
                reader.ReadBytes(8);
                return 8;
            }
            // Length-delimited: the result counts both the length prefix and the payload, so a
            // 3-byte payload with a one-byte prefix returns 4.
            case 2: {
                int len;
                int n = WireFormat.ReadVarint32(reader, out len);
                reader.ReadBytes(len);
                return n + len;
            }
            // Wire type 5 is a fixed 4-byte value.
            case 5: {
                reader.ReadBytes(4);
                return 4;
            }
            // Any other wire type reads nothing and reports 0 bytes.
            default:
                return 0;
            }
        }

        /// <summary>
        /// The array length becomes the byte budget for the top-level read.
        /// </summary>
        public void Deserialize(byte[] __data)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(__data));
            Deserialize(reader, __data.Length);
        }

        public void Deserialize(BinaryReader reader, int __size)
        {
            // __size counts down by each byte consumed, whether by a tag, a value or a skipped
            // field; reading stops at zero or below.
            while (__size > 0) {
                int __value;
                __size -= WireFormat.ReadVarint32(reader, out __value);
                // Only the field number selects the case. The wire type is ignored for known
                // fields and passed to SkipField for unknown ones.
                byte __tag = (byte) (__value >> 3);
                switch (__tag) {
                case 1: {
                    __size -= WireFormat.ReadVarint32(reader, out __slot);
                    break;
                }
                case 2: {
                    int tmpvalue;
                    __size -= WireFormat.ReadVarint32(reader, out tmpvalue);
                    // The cast keeps any number, including ones outside 0 to 4.
                    __faction = (Role) tmpvalue;
                    break;
                }
                case 3: {
                    __size -= WireFormat.ReadVarint32(reader, out __health);
                    break;
                }
                case 4: {
                    __size -= WireFormat.ReadVarint32(reader, out __attack);
                    __has_attack = true;
                    break;
                }
                case 5: {
                    __size -= WireFormat.ReadVarint32(reader, out __defense);
                    __has_defense = true;
                    break;
                }
                case 6: {
                    __size -= WireFormat.ReadVarint32(reader, out __initiative);
                    __has_initiative = true;
                    break;
                }
                case 7: {
                    __size -= WireFormat.ReadVarint32(reader, out __energy);
                    __has_energy = true;
                    break;
                }
                case 8: {
                    __size -= WireFormat.ReadVarint32(reader, out __stamina);
                    __has_stamina = true;
                    break;
                }
                // Cases need not follow field order, because the switch dispatches purely by
                // number.
                case 17: {
                    __size -= WireFormat.ReadVarint32(reader, out __armor);
                    __has_armor = true;
                    break;
                }
                case 18: {
                    __size -= WireFormat.ReadVarint32(reader, out __evasion);
                    __has_evasion = true;
                    break;
                }
                case 19: {
                    __size -= WireFormat.ReadVarint32(reader, out __accuracy);
                    __has_accuracy = true;
                    break;
                }
                case 20: {
                    __size -= WireFormat.ReadVarint32(reader, out __critical);
                    __has_critical = true;
                    break;
                }
                case 21: {
                    __size -= WireFormat.ReadVarint32(reader, out __luck);
                    __has_luck = true;
                    break;
                }
                case 9: {
                    int tmpvalue;
                    __size -= WireFormat.ReadVarint32(reader, out tmpvalue);
                    __state = (global::xNetwork.State) tmpvalue;
                    __has_state = true;
                    break;
                }
                case 10: {
                    int size__;
                    __size -= WireFormat.ReadVarint32(reader, out size__);
                    // A new MountInfo is made for each occurrence, so a repeated field 10 replaces
                    // the earlier one instead of combining with it.
                    __extra = new global::Game.Mounts.MountInfo();
                    // MergeFrom gets size__ as its limit, and this budget is then reduced by the
                    // same size__. The nested read has to consume exactly that many bytes to keep
                    // the two in step.
                    __extra.MergeFrom(reader, size__);
                    __size -= size__;
                    __has_extra = true;
                    break;
                }
                case 11: {
                    __size -= WireFormat.ReadVarint32(reader, out __bonus);
                    __has_bonus = true;
                    break;
                }
                case 12: {
                    __size -= WireFormat.ReadVarint32(reader, out __cooldown);
                    __has_cooldown = true;
                    break;
                }
                case 13: {
                    __size -= WireFormat.ReadVarint32(reader, out __level);
                    __has_level = true;
                    break;
                }
                case 14: {
                    __size -= WireFormat.ReadVarint32(reader, out __range);
                    __has_range = true;
                    break;
                }
                case 15: {
                    __size -= WireFormat.ReadVarint32(reader, out __morale);
                    __has_morale = true;
                    break;
                }
                default: {
                    // Unknown fields are skipped, so input carrying extra field numbers still
                    // parses; __value & 7 extracts the wire type.
                    __size -= SkipField(reader, __value & 7);
                    break;    
                }
                }
            }
        }
    }
}
