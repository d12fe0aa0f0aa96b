/*
 * Holds one character record of 43 numbered fields and converts it to and from a compact tagged
 * binary form through VarintCodec. WriteTo emits every field on each call, in ascending field
 * order. Each value is preceded by a key equal to the field number times eight plus a low code: 0
 * for integers and the enum, and 2 for strings and nested DurationMessage values.
 * GetSerializedSize adds up the same keys and payloads and keeps the total in cachedSize, which
 * every setter clears. Reading goes through ParseBytes or ParseFields, which count a byte budget
 * down to zero and store each recognised field straight into its backing field.
 */
using System.IO;
using App.Net.Codec;
using App.Net.Timing;
using GameDefinitions;

namespace App.Characters3 {
/// <summary>
/// Fields are exposed in two styles, a few as properties (id, level, icon, speed) and the rest as
/// Get/Set method pairs. Both styles clear cachedSize when a value is assigned.
/// </summary>
public class Character : Runtime2.MessageBase {
    /// <summary>
    /// Byte total last computed by GetSerializedSize, where 0 means it must be recomputed. A
    /// computed total is never 0, because every field's key is always counted, so 0 can safely
    /// serve as the marker.
    /// </summary>
    private int cachedSize;
    private int idValue;
    private int levelValue;
    private int rank;
    private string title;
    private string summary;
    private string iconValue;
    private int power;
    /// <summary>
    /// Kept as the enum type but carried on the wire as its underlying int, under field 8 with key
    /// 64.
    /// </summary>
    private GameConstants2.EthnicityType ethnicity;
    private int vitality;
    private int agility;
    private int wisdom;
    private int luck;
    private int speedValue;
    /// <summary>
    /// Attributes 14 through 30 carry their field numbers in their names, and field n uses key n ×
    /// 8. So attribute14 is written with key 112 and attribute30 with key 240.
    /// </summary>
    private int attribute14;
    private int attribute15;
    private int attribute16;
    private int attribute17;
    private int attribute18;
    private int attribute19;
    private int attribute20;
    private int attribute21;
    private int attribute22;
    private int attribute23;
    private int attribute24;
    private int attribute25;
    private int attribute26;
    private int attribute27;
    private int attribute28;
    private int attribute29;
    private int attribute30;
    /// <summary>
    /// Each gear slot starts as its own empty DurationMessage, so sizing and writing can call
    /// GetEncodedSize and Serialize on it from the first use.
    /// </summary>
    private DurationMessage primaryGear = new DurationMessage();
    private DurationMessage secondaryGear = new DurationMessage();
    private DurationMessage mount = new DurationMessage();
    private DurationMessage pet = new DurationMessage();
    private DurationMessage weapon = new DurationMessage();
    private DurationMessage armor = new DurationMessage();
    private DurationMessage helmet = new DurationMessage();
    private DurationMessage boots = new DurationMessage();
    private DurationMessage gloves = new DurationMessage();
    private DurationMessage ring = new DurationMessage();
    /// <summary>
    /// Field 41, written with key 328 (41 × 8). Version below is field 42 with key 336.
    /// </summary>
    private int revision;
    private int version;
    /// <summary>
    /// Field 43, a string written with key 346 (43 × 8 + 2). It is the last field in the encoded
    /// form.
    /// </summary>
    private string nickname;

    public int id {
        get { return idValue; }
        set {
            idValue = value;
            // The varint length of a value depends on the value itself, so any change makes the
            // cached total out of date until the next GetSerializedSize call.
            cachedSize = 0;
        }
    }

    public int level {
        get { return levelValue; }
        set {
            levelValue = value;
            cachedSize = 0;
        }
    }

    public int GetRank() {
        return rank;
    }

    public void SetRank(int value) {
        rank = value;
        cachedSize = 0;
    }

    public string GetTitle() {
        return title;
    }

    public void SetTitle(string value) {
        title = value;
        cachedSize = 0;
    }

    public string GetSummary() {
        return summary;
    }

    public void SetSummary(string value) {
        summary = value;
        cachedSize = 0;
    }

    /// <summary>
    /// Backed by iconValue. It is field 6, a string written with key 50 (6 × 8 + 2).
    /// </summary>
    public string icon {
        get { return iconValue; }
        set {
            iconValue = value;
            cachedSize = 0;
        }
    }

    public int GetPower() {
        return power;
    }

    public void SetPower(int value) {
        power = value;
        cachedSize = 0;
    }

    /// <summary>
    /// The enum is written as its int value, and ParseFields casts the int back without checking
    /// it.
    /// </summary>
    public GameConstants2.EthnicityType GetEthnicity() {
        return ethnicity;
    }

    public void SetEthnicity(GameConstants2.EthnicityType value) {
        ethnicity = value;
        cachedSize = 0;
    }

    public int GetVitality() {
        return vitality;
    }

    public void SetVitality(int value) {
        vitality = value;
        cachedSize = 0;
    }

    public int GetAgility() {
        return agility;
    }

    public void SetAgility(int value) {
        agility = value;
        cachedSize = 0;
    }

    public int GetWisdom() {
        return wisdom;
    }

    public void SetWisdom(int value) {
        wisdom = value;
        cachedSize = 0;
    }

    public int GetLuck() {
        return luck;
    }

    public void SetLuck(int value) {
        luck = value;
        cachedSize = 0;
    }

    /// <summary>
    /// Backed by speedValue, field 13 with key 104 (13 × 8).
    /// </summary>
    public int speed {
        get { return speedValue; }
        set {
            speedValue = value;
            cachedSize = 0;
        }
    }

    /// <summary>
    /// Field 14. From field 16 on, keys are 128 or more, which changes their varint length.
    /// </summary>
    public int GetAttribute14() {
        return attribute14;
    }

    public void SetAttribute14(int value) {
        attribute14 = value;
        cachedSize = 0;
    }

    public int GetAttribute15() {
        return attribute15;
    }

    public void SetAttribute15(int value) {
        attribute15 = value;
        cachedSize = 0;
    }

    public int GetAttribute16() {
        return attribute16;
    }

    public void SetAttribute16(int value) {
        attribute16 = value;
        cachedSize = 0;
    }

    public int GetAttribute17() {
        return attribute17;
    }

    public void SetAttribute17(int value) {
        attribute17 = value;
        cachedSize = 0;
    }

    public int GetAttribute18() {
        return attribute18;
    }

    public void SetAttribute18(int value) {
        attribute18 = value;
        cachedSize = 0;
    }

    public int GetAttribute19() {
        return attribute19;
    }

    public void SetAttribute19(int value) {
        attribute19 = value;
        cachedSize = 0;
    }

    public int GetAttribute20() {
        return attribute20;
    }

    public void SetAttribute20(int value) {
        attribute20 = value;
        cachedSize = 0;
    }

    public int GetAttribute21() {
        return attribute21;
    }

    public void SetAttribute21(int value) {
        attribute21 = value;
        cachedSize = 0;
    }

    public int GetAttribute22() {
        return attribute22;
    }

    public void SetAttribute22(int value) {
        attribute22 = value;
        cachedSize = 0;
    }

    public int GetAttribute23() {
        return attribute23;
    }

    public void SetAttribute23(int value) {
        attribute23 = value;
        cachedSize = 0;
    }

    public int GetAttribute24() {
        return attribute24;
    }

    public void SetAttribute24(int value) {
        attribute24 = value;
        cachedSize = 0;
    }

    public int GetAttribute25() {
        return attribute25;
    }

    public void SetAttribute25(int value) {
        attribute25 = value;
        cachedSize = 0;
    }

    public int GetAttribute26() {
        return attribute26;
    }

    public void SetAttribute26(int value) {
        attribute26 = value;
        cachedSize = 0;
    }

    public int GetAttribute27() {
        return attribute27;
    }

    public void SetAttribute27(int value) {
        attribute27 = value;
        cachedSize = 0;
    }

    public int GetAttribute28() {
        return attribute28;
    }

    public void SetAttribute28(int value) {
        attribute28 = value;
        cachedSize = 0;
    }

    public int GetAttribute29() {
        return attribute29;
    }

    public void SetAttribute29(int value) {
        attribute29 = value;
        cachedSize = 0;
    }

    public int GetAttribute30() {
        return attribute30;
    }

    public void SetAttribute30(int value) {
        attribute30 = value;
        cachedSize = 0;
    }

    /// <summary>
    /// Returns the stored instance itself. Editing it in place changes what WriteTo emits but does
    /// not clear cachedSize; only the setters on this class do that. The same holds for every gear
    /// getter below.
    /// </summary>
    public DurationMessage GetPrimaryGear() {
        return primaryGear;
    }

    /// <summary>
    /// GetSerializedSize and WriteTo call methods on the stored value. A null value therefore makes
    /// either of them throw once the setter has run.
    /// </summary>
    public void SetPrimaryGear(DurationMessage value) {
        primaryGear = value;
        cachedSize = 0;
    }

    public DurationMessage GetSecondaryGear() {
        return secondaryGear;
    }

    public void SetSecondaryGear(DurationMessage value) {
        secondaryGear = value;
        cachedSize = 0;
    }

    public DurationMessage GetMount() {
        return mount;
    }

    public void SetMount(DurationMessage value) {
        mount = value;
        cachedSize = 0;
    }

    public DurationMessage GetPet() {
        return pet;
    }

    public void SetPet(DurationMessage value) {
        pet = value;
        cachedSize = 0;
    }

    public DurationMessage GetWeapon() {
        return weapon;
    }

    public void SetWeapon(DurationMessage value) {
        weapon = value;
        cachedSize = 0;
    }

    public DurationMessage GetArmor() {
        return armor;
    }

    public void SetArmor(DurationMessage value) {
        armor = value;
        cachedSize = 0;
    }

    public DurationMessage GetHelmet() {
        return helmet;
    }

    public void SetHelmet(DurationMessage value) {
        helmet = value;
        cachedSize = 0;
    }

    public DurationMessage GetBoots() {
        return boots;
    }

    public void SetBoots(DurationMessage value) {
        boots = value;
        cachedSize = 0;
    }

    public DurationMessage GetGloves() {
        return gloves;
    }

    public void SetGloves(DurationMessage value) {
        gloves = value;
        cachedSize = 0;
    }

    public DurationMessage GetRing() {
        return ring;
    }

    public void SetRing(DurationMessage value) {
        ring = value;
        cachedSize = 0;
    }

    public int GetRevision() {
        return revision;
    }

    public void SetRevision(int value) {
        revision = value;
        cachedSize = 0;
    }

    public int GetVersion() {
        return version;
    }

    public void SetVersion(int value) {
        version = value;
        cachedSize = 0;
    }

    public string GetNickname() {
        return nickname;
    }

    public void SetNickname(string value) {
        nickname = value;
        cachedSize = 0;
    }

    /// <summary>
    /// Calls Bootstrapper.Bootstrap3.EnsureInitialized before the instance is used. The byte-array
    /// constructor makes the same call.
    /// </summary>
    public Character() {
        Bootstrapper.Bootstrap3.EnsureInitialized();
    }

    /// <summary>
    /// Builds a record by parsing a complete encoded buffer. Fields missing from the buffer keep
    /// their default values, which are 0, null, an empty DurationMessage or the default enum value.
    /// </summary>
    public Character(byte[] data) {
        // The call comes ahead of ParseBytes, so the same setup holds on the parsing path as on
        // the empty one.
        Bootstrapper.Bootstrap3.EnsureInitialized();
        ParseBytes(data);
    }

    /// <summary>
    /// Must mirror WriteTo term for term: the size of each key, then the size of its payload, in
    /// the same order with the same key values. A field added to or dropped from one method but not
    /// the other leaves the cached total out of step with the bytes actually written.
    /// </summary>
    public int GetSerializedSize() {
        if (cachedSize == 0) {
            // With id = 5, this pair counts key 8 and value 5. Both are below 128, so under
            // base-128 varints each takes one byte and the pair adds 2 to the total.
            cachedSize += VarintCodec.VarintSize32(8);
            cachedSize += VarintCodec.VarintSize32(id);
            cachedSize += VarintCodec.VarintSize32(16);
            cachedSize += VarintCodec.VarintSize32(level);
            cachedSize += VarintCodec.VarintSize32(24);
            cachedSize += VarintCodec.VarintSize32(GetRank());
            cachedSize += VarintCodec.VarintSize32(34);
            // Strings are sized with StringSize, the counterpart of the WriteString call that
            // WriteTo makes for the same field.
            cachedSize += VarintCodec.StringSize(GetTitle());
            cachedSize += VarintCodec.VarintSize32(42);
            cachedSize += VarintCodec.StringSize(GetSummary());
            cachedSize += VarintCodec.VarintSize32(50);
            cachedSize += VarintCodec.StringSize(icon);
            cachedSize += VarintCodec.VarintSize32(56);
            cachedSize += VarintCodec.VarintSize32(GetPower());
            cachedSize += VarintCodec.VarintSize32(64);
            // The cast matches the one in WriteTo, so the size is that of the enum's int value.
            cachedSize += VarintCodec.VarintSize32((int) (GetEthnicity()));
            cachedSize += VarintCodec.VarintSize32(72);
            cachedSize += VarintCodec.VarintSize32(GetVitality());
            cachedSize += VarintCodec.VarintSize32(80);
            cachedSize += VarintCodec.VarintSize32(GetAgility());
            cachedSize += VarintCodec.VarintSize32(88);
            cachedSize += VarintCodec.VarintSize32(GetWisdom());
            cachedSize += VarintCodec.VarintSize32(96);
            cachedSize += VarintCodec.VarintSize32(GetLuck());
            cachedSize += VarintCodec.VarintSize32(104);
            cachedSize += VarintCodec.VarintSize32(speed);
            cachedSize += VarintCodec.VarintSize32(112);
            cachedSize += VarintCodec.VarintSize32(GetAttribute14());
            cachedSize += VarintCodec.VarintSize32(120);
            cachedSize += VarintCodec.VarintSize32(GetAttribute15());
            // Key 128 is field 16 × 8. It is the first key to reach 128, so under base-128 varints
            // it takes two bytes instead of one.
            cachedSize += VarintCodec.VarintSize32(128);
            cachedSize += VarintCodec.VarintSize32(GetAttribute16());
            cachedSize += VarintCodec.VarintSize32(136);
            cachedSize += VarintCodec.VarintSize32(GetAttribute17());
            cachedSize += VarintCodec.VarintSize32(144);
            cachedSize += VarintCodec.VarintSize32(GetAttribute18());
            cachedSize += VarintCodec.VarintSize32(152);
            cachedSize += VarintCodec.VarintSize32(GetAttribute19());
            cachedSize += VarintCodec.VarintSize32(160);
            cachedSize += VarintCodec.VarintSize32(GetAttribute20());
            cachedSize += VarintCodec.VarintSize32(168);
            cachedSize += VarintCodec.VarintSize32(GetAttribute21());
            cachedSize += VarintCodec.VarintSize32(176);
            cachedSize += VarintCodec.VarintSize32(GetAttribute22());
            cachedSize += VarintCodec.VarintSize32(184);
            cachedSize += VarintCodec.VarintSize32(GetAttribute23());
            cachedSize += VarintCodec.VarintSize32(192);
            cachedSize += VarintCodec.VarintSize32(GetAttribute24());
            cachedSize += VarintCodec.VarintSize32(200);
            cachedSize += VarintCodec.VarintSize32(GetAttribute25());
            cachedSize += VarintCodec.VarintSize32(208);
            cachedSize += VarintCodec.VarintSize32(GetAttribute26());
            cachedSize += VarintCodec.VarintSize32(216);
            cachedSize += VarintCodec.VarintSize32(GetAttribute27());
            cachedSize += VarintCodec.VarintSize32(224);
            cachedSize += VarintCodec.VarintSize32(GetAttribute28());
            cachedSize += VarintCodec.VarintSize32(232);
            cachedSize += VarintCodec.VarintSize32(GetAttribute29());
            cachedSize += VarintCodec.VarintSize32(240);
            cachedSize += VarintCodec.VarintSize32(GetAttribute30());
            // Each nested message counts three terms. First the key (250 = 31 × 8 + 2), then the
            // varint holding the inner length, then the inner length itself as reported by
            // GetEncodedSize.
            cachedSize += VarintCodec.VarintSize32(250);
            cachedSize += VarintCodec.VarintSize32(GetPrimaryGear().GetEncodedSize());
            cachedSize += GetPrimaryGear().GetEncodedSize();
            cachedSize += VarintCodec.VarintSize32(258);
            cachedSize += VarintCodec.VarintSize32(GetSecondaryGear().GetEncodedSize());
            cachedSize += GetSecondaryGear().GetEncodedSize();
            cachedSize += VarintCodec.VarintSize32(266);
            cachedSize += VarintCodec.VarintSize32(GetMount().GetEncodedSize());
            cachedSize += GetMount().GetEncodedSize();
            cachedSize += VarintCodec.VarintSize32(274);
            cachedSize += VarintCodec.VarintSize32(GetPet().GetEncodedSize());
            cachedSize += GetPet().GetEncodedSize();
            cachedSize += VarintCodec.VarintSize32(282);
            cachedSize += VarintCodec.VarintSize32(GetWeapon().GetEncodedSize());
            cachedSize += GetWeapon().GetEncodedSize();
            cachedSize += VarintCodec.VarintSize32(290);
            cachedSize += VarintCodec.VarintSize32(GetArmor().GetEncodedSize());
            cachedSize += GetArmor().GetEncodedSize();
            cachedSize += VarintCodec.VarintSize32(298);
            cachedSize += VarintCodec.VarintSize32(GetHelmet().GetEncodedSize());
            cachedSize += GetHelmet().GetEncodedSize();
            cachedSize += VarintCodec.VarintSize32(306);
            cachedSize += VarintCodec.VarintSize32(GetBoots().GetEncodedSize());
            cachedSize += GetBoots().GetEncodedSize();
            cachedSize += VarintCodec.VarintSize32(314);
            cachedSize += VarintCodec.VarintSize32(GetGloves().GetEncodedSize());
            cachedSize += GetGloves().GetEncodedSize();
            cachedSize += VarintCodec.VarintSize32(322);
            cachedSize += VarintCodec.VarintSize32(GetRing().GetEncodedSize());
            cachedSize += GetRing().GetEncodedSize();
            // Back to plain integers: key 328 is field 41 with low code 0.
            cachedSize += VarintCodec.VarintSize32(328);
            cachedSize += VarintCodec.VarintSize32(GetRevision());
            cachedSize += VarintCodec.VarintSize32(336);
            cachedSize += VarintCodec.VarintSize32(GetVersion());
            // Key 346 is 43 × 8 + 2, the string code, matching the nickname write at the end of
            // WriteTo.
            cachedSize += VarintCodec.VarintSize32(346);
            cachedSize += VarintCodec.StringSize(GetNickname());
        }
        
        // Later calls return the stored total unchanged until a setter resets cachedSize to 0.
        return cachedSize;
    }

    /// <summary>
    /// WriteTo does not read cachedSize, so the array always reflects the current field values,
    /// even when the cached total is stale.
    /// </summary>
    public byte[] ToByteArray() {
        MemoryStream _ms = new MemoryStream();
        System.IO.BinaryWriter _bw = new System.IO.BinaryWriter(_ms);
        
        WriteTo(_bw);
        // ToArray copies the whole stream contents regardless of the current position, giving
        // exactly the bytes WriteTo produced.
        return _ms.ToArray();
    }

    /// <summary>
    /// Emits every field unconditionally, zeros and empty nested messages included. The key values
    /// and their order here must stay identical to those in GetSerializedSize and to the field
    /// numbers ParseFields expects.
    /// </summary>
    public void WriteTo(System.IO.BinaryWriter _bw) {
        VarintCodec.WriteVarint32(_bw, 8);
        VarintCodec.WriteVarint32(_bw, id);
        VarintCodec.WriteVarint32(_bw, 16);
        VarintCodec.WriteVarint32(_bw, level);
        VarintCodec.WriteVarint32(_bw, 24);
        VarintCodec.WriteVarint32(_bw, GetRank());
        VarintCodec.WriteVarint32(_bw, 34);
        VarintCodec.WriteString(_bw, GetTitle());
        VarintCodec.WriteVarint32(_bw, 42);
        VarintCodec.WriteString(_bw, GetSummary());
        VarintCodec.WriteVarint32(_bw, 50);
        VarintCodec.WriteString(_bw, icon);
        VarintCodec.WriteVarint32(_bw, 56);
        VarintCodec.WriteVarint32(_bw, GetPower());
        VarintCodec.WriteVarint32(_bw, 64);
        // The enum goes out as its underlying int, matching the cast in GetSerializedSize and the
        // reverse cast in ParseFields case 8.
        VarintCodec.WriteVarint32(_bw, (int) (GetEthnicity()));
        VarintCodec.WriteVarint32(_bw, 72);
        VarintCodec.WriteVarint32(_bw, GetVitality());
        VarintCodec.WriteVarint32(_bw, 80);
        VarintCodec.WriteVarint32(_bw, GetAgility());
        VarintCodec.WriteVarint32(_bw, 88);
        VarintCodec.WriteVarint32(_bw, GetWisdom());
        VarintCodec.WriteVarint32(_bw, 96);
        VarintCodec.WriteVarint32(_bw, GetLuck());
        VarintCodec.WriteVarint32(_bw, 104);
        VarintCodec.WriteVarint32(_bw, speed);
        VarintCodec.WriteVarint32(_bw, 112);
        VarintCodec.WriteVarint32(_bw, GetAttribute14());
        VarintCodec.WriteVarint32(_bw, 120);
        VarintCodec.WriteVarint32(_bw, GetAttribute15());
        VarintCodec.WriteVarint32(_bw, 128);
        VarintCodec.WriteVarint32(_bw, GetAttribute16());
        VarintCodec.WriteVarint32(_bw, 136);
        VarintCodec.WriteVarint32(_bw, GetAttribute17());
        VarintCodec.WriteVarint32(_bw, 144);
        VarintCodec.WriteVarint32(_bw, GetAttribute18());
        VarintCodec.WriteVarint32(_bw, 152);
        VarintCodec.WriteVarint32(_bw, GetAttribute19());
        VarintCodec.WriteVarint32(_bw, 160);
        VarintCodec.WriteVarint32(_bw, GetAttribute20());
        VarintCodec.WriteVarint32(_bw, 168);
        VarintCodec.WriteVarint32(_bw, GetAttribute21());
        VarintCodec.WriteVarint32(_bw, 176);
        VarintCodec.WriteVarint32(_bw, GetAttribute22());
        VarintCodec.WriteVarint32(_bw, 184);
        VarintCodec.WriteVarint32(_bw, GetAttribute23());
        VarintCodec.WriteVarint32(_bw, 192);
        VarintCodec.WriteVarint32(_bw, GetAttribute24());
        VarintCodec.WriteVarint32(_bw, 200);
        VarintCodec.WriteVarint32(_bw, GetAttribute25());
        VarintCodec.WriteVarint32(_bw, 208);
        VarintCodec.WriteVarint32(_bw, GetAttribute26());
        VarintCodec.WriteVarint32(_bw, 216);
        VarintCodec.WriteVarint32(_bw, GetAttribute27());
        VarintCodec.WriteVarint32(_bw, 224);
        VarintCodec.WriteVarint32(_bw, GetAttribute28());
        VarintCodec.WriteVarint32(_bw, 232);
        VarintCodec.WriteVarint32(_bw, GetAttribute29());
        VarintCodec.WriteVarint32(_bw, 240);
        VarintCodec.WriteVarint32(_bw, GetAttribute30());
        // Length comes before body. The inner size from GetEncodedSize is written first so a
        // reader can hand exactly that many bytes to Deserialize, as ParseFields case 31 does.
        VarintCodec.WriteVarint32(_bw, 250);
        VarintCodec.WriteVarint32(_bw, GetPrimaryGear().GetEncodedSize());
        GetPrimaryGear().Serialize(_bw);
        VarintCodec.WriteVarint32(_bw, 258);
        VarintCodec.WriteVarint32(_bw, GetSecondaryGear().GetEncodedSize());
        GetSecondaryGear().Serialize(_bw);
        VarintCodec.WriteVarint32(_bw, 266);
        VarintCodec.WriteVarint32(_bw, GetMount().GetEncodedSize());
        GetMount().Serialize(_bw);
        VarintCodec.WriteVarint32(_bw, 274);
        VarintCodec.WriteVarint32(_bw, GetPet().GetEncodedSize());
        GetPet().Serialize(_bw);
        VarintCodec.WriteVarint32(_bw, 282);
        VarintCodec.WriteVarint32(_bw, GetWeapon().GetEncodedSize());
        GetWeapon().Serialize(_bw);
        VarintCodec.WriteVarint32(_bw, 290);
        VarintCodec.WriteVarint32(_bw, GetArmor().GetEncodedSize());
        GetArmor().Serialize(_bw);
        VarintCodec.WriteVarint32(_bw, 298);
        VarintCodec.WriteVarint32(_bw, GetHelmet().GetEncodedSize());
        GetHelmet().Serialize(_bw);
        VarintCodec.WriteVarint32(_bw, 306);
        VarintCodec.WriteVarint32(_bw, GetBoots().GetEncodedSize());
        GetBoots().Serialize(_bw);
        VarintCodec.WriteVarint32(_bw, 314);
        VarintCodec.WriteVarint32(_bw, GetGloves().GetEncodedSize());
        GetGloves().Serialize(_bw);
        VarintCodec.WriteVarint32(_bw, 322);
        VarintCodec.WriteVarint32(_bw, GetRing().GetEncodedSize());
        GetRing().Serialize(_bw);
        VarintCodec.WriteVarint32(_bw, 328);
        VarintCodec.WriteVarint32(_bw, GetRevision());
        VarintCodec.WriteVarint32(_bw, 336);
        VarintCodec.WriteVarint32(_bw, GetVersion());
        // Field 43 closes the record, so for bytes from WriteTo a parser's budget reaches zero
        // right after this string.
        VarintCodec.WriteVarint32(_bw, 346);
        VarintCodec.WriteString(_bw, GetNickname());
    }

    /// <summary>
    /// Uses the whole array length as the byte budget and parses into the current instance, so
    /// fields absent from data keep whatever values they already held. A null array throws before
    /// any field is read.
    /// </summary>
    public void ParseBytes(byte[] data) {
        System.IO.BinaryReader _br = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
        ParseFields(_br, data.Length);
    }

    /// <summary>
    /// Reads key/value pairs until size bytes are used up, so the caller must pass exactly the
    /// number of bytes that belong to this record. Reading stops on the budget alone, not on the
    /// end of the stream.
    /// </summary>
    public void ParseFields(System.IO.BinaryReader _br, int size) {
        // A field that runs past the budget drives size below zero, and the loop treats that the
        // same as zero.
        while (size > 0) {
            int _k;
            // ReadVarint32 yields the number of bytes it consumed, which is taken off the budget.
            // Every read below follows the same pattern.
            size -= VarintCodec.ReadVarint32(_br, out _k);
            // Shifting right by three drops the low code and leaves the field number: key 250
            // gives 31 and key 346 gives 43. The low bits are not checked, and the byte cast keeps
            // only the lowest eight bits of the result.
            byte _f = (byte) (_k >> 3);
            int _s;
            int _size;
            // A field number with no case here has only its key consumed before the loop reads the
            // next key.
            switch (_f) {
                case 1:
                    // Values go straight into backing fields, bypassing the setters, so cachedSize
                    // is left as it was before parsing.
                    size -= VarintCodec.ReadVarint32(_br, out idValue);
                    break;
                case 2:
                    size -= VarintCodec.ReadVarint32(_br, out levelValue);
                    break;
                case 3:
                    size -= VarintCodec.ReadVarint32(_br, out rank);
                    break;
                case 4:
                    size -= VarintCodec.ReadString(_br, out title);
                    break;
                case 5:
                    size -= VarintCodec.ReadString(_br, out summary);
                    break;
                case 6:
                    size -= VarintCodec.ReadString(_br, out iconValue);
                    break;
                case 7:
                    size -= VarintCodec.ReadVarint32(_br, out power);
                    break;
                case 8:
                    // Any int read here is cast to the enum, including values with no named
                    // member, since C# enum casts do not check range.
                    size -= VarintCodec.ReadVarint32(_br, out _s);
                    ethnicity = (GameConstants2.EthnicityType) _s;
                    break;
                case 9:
                    size -= VarintCodec.ReadVarint32(_br, out vitality);
                    break;
                case 10:
                    size -= VarintCodec.ReadVarint32(_br, out agility);
                    break;
                case 11:
                    size -= VarintCodec.ReadVarint32(_br, out wisdom);
                    break;
                case 12:
                    size -= VarintCodec.ReadVarint32(_br, out luck);
                    break;
                case 13:
                    size -= VarintCodec.ReadVarint32(_br, out speedValue);
                    break;
                case 14:
                    size -= VarintCodec.ReadVarint32(_br, out attribute14);
                    break;
                case 15:
                    size -= VarintCodec.ReadVarint32(_br, out attribute15);
                    break;
                case 16:
                    size -= VarintCodec.ReadVarint32(_br, out attribute16);
                    break;
                case 17:
                    size -= VarintCodec.ReadVarint32(_br, out attribute17);
                    break;
                case 18:
                    size -= VarintCodec.ReadVarint32(_br, out attribute18);
                    break;
                case 19:
                    size -= VarintCodec.ReadVarint32(_br, out attribute19);
                    break;
                case 20:
                    size -= VarintCodec.ReadVarint32(_br, out attribute20);
                    break;
                case 21:
                    size -= VarintCodec.ReadVarint32(_br, out attribute21);
                    break;
                case 22:
                    size -= VarintCodec.ReadVarint32(_br, out attribute22);
                    break;
                case 23:
                    size -= VarintCodec.ReadVarint32(_br, out attribute23);
                    break;
                case 24:
                    size -= VarintCodec.ReadVarint32(_br, out attribute24);
                    break;
                case 25:
                    size -= VarintCodec.ReadVarint32(_br, out attribute25);
                    break;
                case 26:
                    size -= VarintCodec.ReadVarint32(_br, out attribute26);
                    break;
                case 27:
                    size -= VarintCodec.ReadVarint32(_br, out attribute27);
                    break;
                case 28:
                    size -= VarintCodec.ReadVarint32(_br, out attribute28);
                    break;
                case 29:
                    size -= VarintCodec.ReadVarint32(_br, out attribute29);
                    break;
                case 30:
                    size -= VarintCodec.ReadVarint32(_br, out attribute30);
                    break;
                case 31:
                    // Reads the inner length, gives the nested message exactly that many bytes,
                    // then takes _size off the budget here. This relies on Deserialize consuming
                    // exactly _size bytes from the shared reader.
                    size -= VarintCodec.ReadVarint32(_br, out _size);
                    // A fresh instance replaces the old one, so a repeated field 31 keeps only its
                    // last occurrence. Any reference returned earlier by GetPrimaryGear no longer
                    // belongs to this record.
                    primaryGear = new DurationMessage();
                    primaryGear.Deserialize(_br, _size);
                    size -= _size;
                    break;
                case 32:
                    size -= VarintCodec.ReadVarint32(_br, out _size);
                    secondaryGear = new DurationMessage();
                    secondaryGear.Deserialize(_br, _size);
                    size -= _size;
                    break;
                case 33:
                    size -= VarintCodec.ReadVarint32(_br, out _size);
                    mount = new DurationMessage();
                    mount.Deserialize(_br, _size);
                    size -= _size;
                    break;
                case 34:
                    size -= VarintCodec.ReadVarint32(_br, out _size);
                    pet = new DurationMessage();
                    pet.Deserialize(_br, _size);
                    size -= _size;
                    break;
                case 35:
                    size -= VarintCodec.ReadVarint32(_br, out _size);
                    weapon = new DurationMessage();
                    weapon.Deserialize(_br, _size);
                    size -= _size;
                    break;
                case 36:
                    size -= VarintCodec.ReadVarint32(_br, out _size);
                    armor = new DurationMessage();
                    armor.Deserialize(_br, _size);
                    size -= _size;
                    break;
                case 37:
                    size -= VarintCodec.ReadVarint32(_br, out _size);
                    helmet = new DurationMessage();
                    helmet.Deserialize(_br, _size);
                    size -= _size;
                    break;
                case 38:
                    size -= VarintCodec.ReadVarint32(_br, out _size);
                    boots = new DurationMessage();
                    boots.Deserialize(_br, _size);
                    size -= _size;
                    break;
                case 39:
                    size -= VarintCodec.ReadVarint32(_br, out _size);
                    gloves = new DurationMessage();
                    gloves.Deserialize(_br, _size);
                    size -= _size;
                    break;
                case 40:
                    size -= VarintCodec.ReadVarint32(_br, out _size);
                    ring = new DurationMessage();
                    ring.Deserialize(_br, _size);
                    size -= _size;
                    break;
                case 41:
                    // Field 41 again holds a plain integer after the ten nested-message fields 31
                    // to 40.
                    size -= VarintCodec.ReadVarint32(_br, out revision);
                    break;
                case 42:
                    size -= VarintCodec.ReadVarint32(_br, out version);
                    break;
                case 43:
                    size -= VarintCodec.ReadString(_br, out nickname);
                    break;
            }
        }
    }
}
}
