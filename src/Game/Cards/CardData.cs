/*
 * Holds one card's stats and converts them to and from a tag-prefixed varint byte format. Each tag
 * packs a field number in its upper bits and a wire kind in its low three bits. Every setter
 * clears cachedSize and ComputeSize rebuilds it on demand. WriteTo emits every field in
 * field-number order, 1 to 29, with the same tags and sizes that ComputeSize counts. ReadFrom
 * wraps a byte array and hands it to ReadFields, which walks tags until its byte budget is spent
 * and stores each value straight into its backing field.
 */
namespace Game.Cards
{
    /// <summary>
    /// State is private and changes only through the accessors, a few as properties and the rest as
    /// Get/Set pairs, each of which clears cachedSize; ReadFields is the one path that writes the
    /// backing fields directly.
    /// </summary>
    public class CardData : Runtime2.MessageBase
    {
        /// <summary>
        /// Encoded byte length as last counted by ComputeSize, with 0 meaning not counted. Every
        /// accessor that changes a field sets it back to 0. Tags alone add to every count, so a
        /// real size is never 0 and cannot be mistaken for the mark.
        /// </summary>
        private int cachedSize;
        private int idValue;
        /// <summary>
        /// Field 1 on the wire, under tag 8 (1 &lt;&lt; 3 with wire kind 0, a plain varint).
        /// </summary>
        public int id
        {
            get { return idValue; }
            set { idValue = value; cachedSize = 0; }
        }
        private string nameValue;
        /// <summary>
        /// Field 2 under tag 18: 2 &lt;&lt; 3 = 16, plus wire kind 2, which this format uses for
        /// strings and nested messages alike.
        /// </summary>
        public string name
        {
            get { return nameValue; }
            set { nameValue = value; cachedSize = 0; }
        }
        private string title;
        public string GetTitle()
        {
            return title;
        }
        public void SetTitle( string value)
        {
            title = value;
            cachedSize = 0;
        }
        private int cost;
        public int GetCost()
        {
            return cost;
        }
        public void SetCost( int value)
        {
            cost = value;
            cachedSize = 0;
        }
        /// <summary>
        /// Enum sent as its int value, field 5 under tag 40. ReadFields casts the decoded int back
        /// without a check, so a number with no named member survives a round trip unchanged.
        /// </summary>
        private GameDefinitions.GameConstants2.WeaponType weapon;
        public GameDefinitions.GameConstants2.WeaponType GetWeapon()
        {
            return weapon;
        }
        public void SetWeapon( GameDefinitions.GameConstants2.WeaponType value)
        {
            weapon = value;
            cachedSize = 0;
        }
        /// <summary>
        /// Nested message, field 6 under tag 50 (48 + 2). It starts null, and both ComputeSize and
        /// WriteTo call GetEncodedSize on it, so it must be set before either runs; the same holds
        /// for defense and for aura through ending.
        /// </summary>
        private App.Net.Timing.DurationMessage attack = null;
        public App.Net.Timing.DurationMessage GetAttack()
        {
            return attack;
        }
        public void SetAttack( App.Net.Timing.DurationMessage value)
        {
            attack = value;
            cachedSize = 0;
        }
        private App.Net.Timing.DurationMessage defense = null;
        public App.Net.Timing.DurationMessage GetDefense()
        {
            return defense;
        }
        public void SetDefense( App.Net.Timing.DurationMessage value)
        {
            defense = value;
            cachedSize = 0;
        }
        private int health;
        public int GetHealth()
        {
            return health;
        }
        public void SetHealth( int value)
        {
            health = value;
            cachedSize = 0;
        }
        private int speed;
        public int GetSpeed()
        {
            return speed;
        }
        public void SetSpeed( int value)
        {
            speed = value;
            cachedSize = 0;
        }
        /// <summary>
        /// Field 10, a string under tag 82 (80 + 2).
        /// </summary>
        private string iconValue;
        public string icon
        {
            get { return iconValue; }
            set { iconValue = value; cachedSize = 0; }
        }
        private int tier;
        public int GetTier()
        {
            return tier;
        }
        public void SetTier( int value)
        {
            tier = value;
            cachedSize = 0;
        }
        private int cooldown;
        public int GetCooldown()
        {
            return cooldown;
        }
        public void SetCooldown( int value)
        {
            cooldown = value;
            cachedSize = 0;
        }
        private int stamina;
        public int GetStamina()
        {
            return stamina;
        }
        public void SetStamina( int value)
        {
            stamina = value;
            cachedSize = 0;
        }
        private GameDefinitions.GameConstants2.SkillType skillType;
        public GameDefinitions.GameConstants2.SkillType GetSkillType()
        {
            return skillType;
        }
        public void SetSkillType( GameDefinitions.GameConstants2.SkillType value)
        {
            skillType = value;
            cachedSize = 0;
        }
        private GameDefinitions.GameConstants2.SkillRange skillRange;
        public GameDefinitions.GameConstants2.SkillRange GetSkillRange()
        {
            return skillRange;
        }
        public void SetSkillRange( GameDefinitions.GameConstants2.SkillRange value)
        {
            skillRange = value;
            cachedSize = 0;
        }
        /// <summary>
        /// Field 16 under tag 128, the first tag in this message that needs more than seven bits.
        /// </summary>
        private GameDefinitions.GameConstants2.SkillRule skillRule;
        public GameDefinitions.GameConstants2.SkillRule GetSkillRule()
        {
            return skillRule;
        }
        public void SetSkillRule( GameDefinitions.GameConstants2.SkillRule value)
        {
            skillRule = value;
            cachedSize = 0;
        }
        private int shield;
        public int GetShield()
        {
            return shield;
        }
        public void SetShield( int value)
        {
            shield = value;
            cachedSize = 0;
        }
        private int reach;
        public int GetReach()
        {
            return reach;
        }
        public void SetReach( int value)
        {
            reach = value;
            cachedSize = 0;
        }
        private int charge;
        public int GetCharge()
        {
            return charge;
        }
        public void SetCharge( int value)
        {
            charge = value;
            cachedSize = 0;
        }
        // The buff a skill puts on its user (a battle action's skillSource) and the buff it puts on
        // its targets (their displayDamage), as the skill preview reads them. Which fields hold
        // them nothing in the code tells; two int fields no other reader uses are chosen.
        public int GetSource()
        {
            return charge;
        }
        public int GetBuffId()
        {
            return focus;
        }
        private int focus;
        public int GetFocus()
        {
            return focus;
        }
        public void SetFocus( int value)
        {
            focus = value;
            cachedSize = 0;
        }
        /// <summary>
        /// Field 21 under tag 168, exposed as a property like id, name, icon and des.
        /// </summary>
        private int energyValue;
        public int energy
        {
            get { return energyValue; }
            set { energyValue = value; cachedSize = 0; }
        }
        private int drain;
        public int GetDrain()
        {
            return drain;
        }
        public void SetDrain( int value)
        {
            drain = value;
            cachedSize = 0;
        }
        /// <summary>
        /// Fields 23 to 28 (aura, trigger, echo, burst, shadow, ending) are nested messages under
        /// tags 186 to 226, each n &lt;&lt; 3 | 2; for aura, 23 &lt;&lt; 3 = 184, plus 2 gives 186.
        /// </summary>
        private App.Net.Timing.DurationMessage aura = null;
        public App.Net.Timing.DurationMessage GetAura()
        {
            return aura;
        }
        public void SetAura( App.Net.Timing.DurationMessage value)
        {
            aura = value;
            cachedSize = 0;
        }
        private App.Net.Timing.DurationMessage trigger = null;
        public App.Net.Timing.DurationMessage GetTrigger()
        {
            return trigger;
        }
        public void SetTrigger( App.Net.Timing.DurationMessage value)
        {
            trigger = value;
            cachedSize = 0;
        }
        private App.Net.Timing.DurationMessage echo = null;
        public App.Net.Timing.DurationMessage GetEcho()
        {
            return echo;
        }
        public void SetEcho( App.Net.Timing.DurationMessage value)
        {
            echo = value;
            cachedSize = 0;
        }
        private App.Net.Timing.DurationMessage burst = null;
        public App.Net.Timing.DurationMessage GetBurst()
        {
            return burst;
        }
        public void SetBurst( App.Net.Timing.DurationMessage value)
        {
            burst = value;
            cachedSize = 0;
        }
        private App.Net.Timing.DurationMessage shadow = null;
        public App.Net.Timing.DurationMessage GetShadow()
        {
            return shadow;
        }
        public void SetShadow( App.Net.Timing.DurationMessage value)
        {
            shadow = value;
            cachedSize = 0;
        }
        private App.Net.Timing.DurationMessage ending = null;
        public App.Net.Timing.DurationMessage GetEnding()
        {
            return ending;
        }
        public void SetEnding( App.Net.Timing.DurationMessage value)
        {
            ending = value;
            cachedSize = 0;
        }
        /// <summary>
        /// Field 29 and the last one written, a string under tag 234 (29 &lt;&lt; 3 = 232, plus 2).
        /// </summary>
        private string desValue;
        public string des
        {
            get { return desValue; }
            set { desValue = value; cachedSize = 0; }
        }
        /// <summary>
        /// Fields keep their defaults: numbers and enums 0, strings and nested messages null. The
        /// nested messages need setting before this object is sized or written.
        /// </summary>
        public CardData()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }
        /// <summary>
        /// Initializes as the empty constructor does, then decodes data in full through ReadFrom;
        /// fields whose tags are not in data stay at their defaults.
        /// </summary>
        public CardData(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            ReadFrom( data);
        }
        /// <summary>
        /// Adds up, field by field in the order WriteTo uses, the varint size of each tag and the
        /// size of each value. Strings are counted by StringSize, and a nested message by the
        /// varint size of its length plus that length, matching the prefix and body WriteTo writes.
        /// The sum stays in cachedSize and is returned as is until a setter clears it.
        /// </summary>
        public int ComputeSize()
        {
            // A cleared cache starts the sum from 0; a non-zero value is reused without
            // recounting.
            if (cachedSize == 0)
            {
                // Tag 8 is field 1 with wire kind 0; each tag's size is counted the same way as
                // its value's.
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(id);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(18);
                cachedSize += App.Net.Codec.VarintCodec.StringSize(name);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(26);
                cachedSize += App.Net.Codec.VarintCodec.StringSize(GetTitle());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(32);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetCost());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(40);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(( int)GetWeapon());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(50);
                // Length prefix and body both come from GetEncodedSize, as in the two writes
                // WriteTo makes for this field.
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetAttack().GetEncodedSize());
                cachedSize += GetAttack().GetEncodedSize();
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(58);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetDefense().GetEncodedSize());
                cachedSize += GetDefense().GetEncodedSize();
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(64);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetHealth());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(72);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetSpeed());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(82);
                cachedSize += App.Net.Codec.VarintCodec.StringSize(icon);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(88);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetTier());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(96);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetCooldown());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(104);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetStamina());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(112);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(( int)GetSkillType());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(120);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(( int)GetSkillRange());
                // Tags from here on are 128 or more, wider than seven bits, so as base-128 varints
                // they take two bytes rather than one.
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(128);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(( int)GetSkillRule());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(136);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetShield());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(144);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetReach());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(152);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetCharge());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(160);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetFocus());
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(168);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(energy);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(176);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetDrain());
                // 186 is 23 << 3 | 2: the six nested messages from here on use wire kind 2 like
                // the strings.
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(186);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetAura().GetEncodedSize());
                cachedSize += GetAura().GetEncodedSize();
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(194);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetTrigger().GetEncodedSize());
                cachedSize += GetTrigger().GetEncodedSize();
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(202);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetEcho().GetEncodedSize());
                cachedSize += GetEcho().GetEncodedSize();
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(210);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetBurst().GetEncodedSize());
                cachedSize += GetBurst().GetEncodedSize();
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(218);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetShadow().GetEncodedSize());
                cachedSize += GetShadow().GetEncodedSize();
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(226);
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetEnding().GetEncodedSize());
                cachedSize += GetEnding().GetEncodedSize();
                // Field 29: 234 >> 3 = 29 and 234 & 7 = 2, the string kind.
                cachedSize += App.Net.Codec.VarintCodec.VarintSize32(234);
                cachedSize += App.Net.Codec.VarintCodec.StringSize(des);
            }
            return cachedSize;
        }
        /// <summary>
        /// Builds the bytes in a growable MemoryStream via WriteTo and copies them out. ComputeSize
        /// is not consulted, so the array's length matches it only while both methods list the same
        /// fields with the same tags.
        /// </summary>
        public byte[] ToBytes()
        {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
            WriteTo( writer);
            return stream.ToArray();
        }
        /// <summary>
        /// Emits all 29 fields on every call, zeros and defaults included, each as its tag followed
        /// by its value, in field-number order. Tags and order here must stay in step with
        /// ComputeSize and with the cases in ReadFields.
        /// </summary>
        public void WriteTo(System.IO.BinaryWriter writer)
        {
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 8);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, id);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 18);
            App.Net.Codec.VarintCodec.WriteString(writer, name);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 26);
            App.Net.Codec.VarintCodec.WriteString(writer, GetTitle());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 32);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetCost());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 40);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, ( int)GetWeapon());
            // Nested messages are length-prefixed: the size goes out first so a reader knows where
            // the body ends, then Serialize writes the body.
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 50);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetAttack().GetEncodedSize());
            GetAttack().Serialize(writer);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 58);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetDefense().GetEncodedSize());
            GetDefense().Serialize(writer);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 64);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetHealth());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 72);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetSpeed());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 82);
            App.Net.Codec.VarintCodec.WriteString(writer, icon);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 88);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetTier());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 96);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetCooldown());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 104);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetStamina());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 112);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, ( int)GetSkillType());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 120);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, ( int)GetSkillRange());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 128);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, ( int)GetSkillRule());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 136);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetShield());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 144);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetReach());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 152);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetCharge());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 160);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetFocus());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 168);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, energy);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 176);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetDrain());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 186);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetAura().GetEncodedSize());
            GetAura().Serialize(writer);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 194);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetTrigger().GetEncodedSize());
            GetTrigger().Serialize(writer);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 202);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetEcho().GetEncodedSize());
            GetEcho().Serialize(writer);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 210);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetBurst().GetEncodedSize());
            GetBurst().Serialize(writer);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 218);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetShadow().GetEncodedSize());
            GetShadow().Serialize(writer);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 226);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, GetEnding().GetEncodedSize());
            GetEnding().Serialize(writer);
            // The string fields 2, 3, 10 and 29 all use wire kind 2; their tags 18, 26, 82 and 234
            // all end in binary 010.
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 234);
            App.Net.Codec.VarintCodec.WriteString(writer, des);
        }
        /// <summary>
        /// Treats the whole array as one message by handing data.Length to ReadFields as the byte
        /// budget.
        /// </summary>
        public void ReadFrom(byte[] data)
        {
            System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            ReadFields( reader, data.Length);
        }
        /// <summary>
        /// Reads tag after tag until remaining drops to zero or below. Each codec read returns the
        /// number of bytes it consumed, which comes off remaining; a nested message is given its
        /// length prefix as its own budget. Only remaining bounds the loop, so the reader may sit
        /// inside a larger stream. Values go straight into the backing fields, and a field whose
        /// tag never appears keeps what it held before.
        /// </summary>
        public void ReadFields(System.IO.BinaryReader reader, int remaining)
        {
            while (remaining > 0)
            {
                int tag;
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out tag);
                // The upper bits give the field number, e.g. 186 >> 3 = 23 for aura; the low three
                // bits are not looked at, since each case already knows its field's kind.
                byte field = ( byte)(tag >> 3);
                int weaponValue, attackLength, defenseLength, skillTypeValue, skillRangeValue, skillRuleValue;
                int auraLength, triggerLength, echoLength, burstLength, shadowLength, endingLength;
                switch (field)
                {
                    // Cases 1 to 29 match the tag >> 3 values that WriteTo emits.
                    case  1:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out idValue);
                        break;
                    case  2:
                        remaining -= App.Net.Codec.VarintCodec.ReadString(reader, out nameValue);
                        break;
                    case  3:
                        remaining -= App.Net.Codec.VarintCodec.ReadString(reader, out title);
                        break;
                    case  4:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out cost);
                        break;
                    // The int is read into a local and then cast, since an out argument must match
                    // the parameter type exactly and an enum field cannot stand in for an int.
                    case  5:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out weaponValue);
                        weapon = (GameDefinitions.GameConstants2.WeaponType) weaponValue;
                        break;
                    // A fresh DurationMessage is given attackLength as its budget, and that same
                    // count comes off remaining. A repeated field 6 replaces the earlier object
                    // rather than merging into it.
                    case  6:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out attackLength);
                        attack = new App.Net.Timing.DurationMessage();
                        attack.Deserialize(reader, attackLength);
                        remaining -= attackLength;
                        break;
                    case  7:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out defenseLength);
                        defense = new App.Net.Timing.DurationMessage();
                        defense.Deserialize(reader, defenseLength);
                        remaining -= defenseLength;
                        break;
                    case  8:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out health);
                        break;
                    case  9:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out speed);
                        break;
                    case  10:
                        remaining -= App.Net.Codec.VarintCodec.ReadString(reader, out iconValue);
                        break;
                    case  11:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out tier);
                        break;
                    case  12:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out cooldown);
                        break;
                    case  13:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out stamina);
                        break;
                    case  14:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out skillTypeValue);
                        skillType = (GameDefinitions.GameConstants2.SkillType) skillTypeValue;
                        break;
                    case  15:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out skillRangeValue);
                        skillRange = (GameDefinitions.GameConstants2.SkillRange) skillRangeValue;
                        break;
                    case  16:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out skillRuleValue);
                        skillRule = (GameDefinitions.GameConstants2.SkillRule) skillRuleValue;
                        break;
                    case  17:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out shield);
                        break;
                    case  18:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out reach);
                        break;
                    case  19:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out charge);
                        break;
                    case  20:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out focus);
                        break;
                    case  21:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out energyValue);
                        break;
                    case  22:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out drain);
                        break;
                    // Fields 23 to 28 follow the same pattern as fields 6 and 7: read the length
                    // prefix, create a new object, subtract the length.
                    case  23:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out auraLength);
                        aura = new App.Net.Timing.DurationMessage();
                        aura.Deserialize(reader, auraLength);
                        remaining -= auraLength;
                        break;
                    case  24:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out triggerLength);
                        trigger = new App.Net.Timing.DurationMessage();
                        trigger.Deserialize(reader, triggerLength);
                        remaining -= triggerLength;
                        break;
                    case  25:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out echoLength);
                        echo = new App.Net.Timing.DurationMessage();
                        echo.Deserialize(reader, echoLength);
                        remaining -= echoLength;
                        break;
                    case  26:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out burstLength);
                        burst = new App.Net.Timing.DurationMessage();
                        burst.Deserialize(reader, burstLength);
                        remaining -= burstLength;
                        break;
                    case  27:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out shadowLength);
                        shadow = new App.Net.Timing.DurationMessage();
                        shadow.Deserialize(reader, shadowLength);
                        remaining -= shadowLength;
                        break;
                    case  28:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out endingLength);
                        ending = new App.Net.Timing.DurationMessage();
                        ending.Deserialize(reader, endingLength);
                        remaining -= endingLength;
                        break;
                    // des, field 29, closes the sequence WriteTo writes; no case handles a number
                    // above it.
                    case  29:
                        remaining -= App.Net.Codec.VarintCodec.ReadString(reader, out desValue);
                        break;
                }
            }
        }
    }
}
