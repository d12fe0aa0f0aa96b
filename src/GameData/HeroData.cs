/*
 * Holds one hero's record and converts it to and from a protobuf-style tag/value byte stream. The
 * record is a flat set of ints and strings, two enums and eight nested DurationMessage values.
 * Every mutator stores its value and zeroes _cachedSize, so the next CalculateSize call recounts
 * the encoded length. Serialize writes fields 1 through 52 in ascending order, each behind a tag
 * of (field number << 3) | wire type, and CalculateSize adds up the same tags and values in the
 * same order. Deserialize reads by field number until its byte budget runs out, and skips numbers
 * it has no case for by wire type.
 */
using System.IO;
using App.Net.Codec;
using scg = System.Collections.Generic;
namespace GameData {
  public class HeroData : Runtime2.MessageBase {
    /// <summary>
    /// Encoded byte length as last counted by CalculateSize, where 0 means not counted yet. Each
    /// mutator writes 0 here to force a recount. A counted size can never be 0, because Serialize
    /// always emits all 52 tags and each takes at least one byte, so 0 is free to act as the stale
    /// marker.
    /// </summary>
    private int _cachedSize;
    private int _id;
    /// <summary>
    /// Properties and Get/Set method pairs behave the same in this class: an assignment stores the
    /// value and clears the cached size, and a read never touches the cache.
    /// </summary>
    public int id {
      get { return _id; }
      set {
        _id = value;
        _cachedSize = 0;
      }
    }

    /// <summary>
    /// Field 2, carried under tag 18, which is (2 &lt;&lt; 3) | 2, so it is a length-delimited
    /// string on the wire.
    /// </summary>
    private string _name;
    public string name {
      get { return _name; }
      set {
        _name = value;
        _cachedSize = 0;
      }
    }

    private string _icon;
    public string icon {
      get { return _icon; }
      set {
        _icon = value;
        _cachedSize = 0;
      }
    }

    /// <summary>
    /// Field 4, tag 34, which is (4 &lt;&lt; 3) | 2. Like name and icon, it is read and written
    /// through the codec's string routines.
    /// </summary>
    private string _description;
    public string GetDescription() {
      return _description;
    }

    public void SetDescription(string value) {
      _description = value;
      _cachedSize = 0;
    }

    private int _lv;
    public int lv {
      get { return _lv; }
      set {
        _lv = value;
        _cachedSize = 0;
      }
    }

    private int _hp;
    public int GetHp() {
      return _hp;
    }

    public void SetHp(int value) {
      _hp = value;
      _cachedSize = 0;
    }

    private int _atk;
    public int GetAtk() {
      return _atk;
    }

    public void SetAtk(int value) {
      _atk = value;
      _cachedSize = 0;
    }

    private int _def;
    public int GetDef() {
      return _def;
    }

    public void SetDef(int value) {
      _def = value;
      _cachedSize = 0;
    }

    /// <summary>
    /// Field 9, tag 72, which is 9 &lt;&lt; 3 with wire type 0, a plain varint.
    /// </summary>
    private int _money;
    public int money {
      get { return _money; }
      set {
        _money = value;
        _cachedSize = 0;
      }
    }

    private int _mp;
    public int GetMp() {
      return _mp;
    }

    public void SetMp(int value) {
      _mp = value;
      _cachedSize = 0;
    }

    // The energy a partner's skill costs in battle (Fighter.LoadSkillEnergyCost). Which field
    // holds it nothing in the code tells; spirit, read nowhere else, is chosen.
    public int GetEnergyCost() {
      // Reads the same backing field as GetSpirit, so the two always return the same number and a
      // SetSpirit call changes both.
      return _spirit;
    }

    /// <summary>
    /// Field 11, tag 88 (11 &lt;&lt; 3), read in case 11 of Deserialize.
    /// </summary>
    private int _spirit;
    public int GetSpirit() {
      return _spirit;
    }

    public void SetSpirit(int value) {
      _spirit = value;
      _cachedSize = 0;
    }

    private int _exp;
    public int exp {
      get { return _exp; }
      set {
        _exp = value;
        _cachedSize = 0;
      }
    }

    private int _rmb;
    public int rmb {
      get { return _rmb; }
      set {
        _rmb = value;
        _cachedSize = 0;
      }
    }

    private int _agility;
    public int GetAgility() {
      return _agility;
    }

    public void SetAgility(int value) {
      _agility = value;
      _cachedSize = 0;
    }

    private int _itemId;
    public int itemId {
      get { return _itemId; }
      set {
        _itemId = value;
        _cachedSize = 0;
      }
    }

    private int _luck;
    public int GetLuck() {
      return _luck;
    }

    public void SetLuck(int value) {
      _luck = value;
      _cachedSize = 0;
    }

    private int _charm;
    public int GetCharm() {
      return _charm;
    }

    public void SetCharm(int value) {
      _charm = value;
      _cachedSize = 0;
    }

    /// <summary>
    /// Held as the enum type but carried on the wire as its int value: field 18, tag 144.
    /// Deserialize casts the raw number back into the enum.
    /// </summary>
    private GameDefinitions.GameConstants2.WeaponType _weaponType;
    public GameDefinitions.GameConstants2.WeaponType GetWeaponType() {
      return _weaponType;
    }

    public void SetWeaponType(GameDefinitions.GameConstants2.WeaponType value) {
      _weaponType = value;
      _cachedSize = 0;
    }

    private int _wisdom;
    public int GetWisdom() {
      return _wisdom;
    }

    public void SetWisdom(int value) {
      _wisdom = value;
      _cachedSize = 0;
    }

    /// <summary>
    /// Field 20, tag 162, which is (20 &lt;&lt; 3) | 2. It is the first string field whose tag
    /// needs two varint bytes, since 162 is above 127.
    /// </summary>
    private string _title;
    public string GetTitle() {
      return _title;
    }

    public void SetTitle(string value) {
      _title = value;
      _cachedSize = 0;
    }

    /// <summary>
    /// Field 21, tag 168. Like the weapon type, it travels as the enum's int value.
    /// </summary>
    private GameDefinitions.GameConstants2.EthnicityType _ethnicityType;
    public GameDefinitions.GameConstants2.EthnicityType GetEthnicityType() {
      return _ethnicityType;
    }

    public void SetEthnicityType(GameDefinitions.GameConstants2.EthnicityType value) {
      _ethnicityType = value;
      _cachedSize = 0;
    }

    private int _talent;
    public int GetTalent() {
      return _talent;
    }

    public void SetTalent(int value) {
      _talent = value;
      _cachedSize = 0;
    }

    private int _potential;
    public int GetPotential() {
      return _potential;
    }

    public void SetPotential(int value) {
      _potential = value;
      _cachedSize = 0;
    }

    private int _stamina;
    public int GetStamina() {
      return _stamina;
    }

    public void SetStamina(int value) {
      _stamina = value;
      _cachedSize = 0;
    }

    private int _focus;
    public int GetFocus() {
      return _focus;
    }

    public void SetFocus(int value) {
      _focus = value;
      _cachedSize = 0;
    }

    private int _resolve;
    public int GetResolve() {
      return _resolve;
    }

    public void SetResolve(int value) {
      _resolve = value;
      _cachedSize = 0;
    }

    private int _courage;
    public int GetCourage() {
      return _courage;
    }

    public void SetCourage(int value) {
      _courage = value;
      _cachedSize = 0;
    }

    private int _grace;
    public int GetGrace() {
      return _grace;
    }

    public void SetGrace(int value) {
      _grace = value;
      _cachedSize = 0;
    }

    /// <summary>
    /// Starts as a fresh DurationMessage rather than null. This lets CalculateSize and Serialize
    /// call GetEncodedSize and Serialize on it even when nothing was set or decoded. The same holds
    /// for the other seven equipment fields.
    /// </summary>
    private App.Net.Timing.DurationMessage _equipment1 = new App.Net.Timing.DurationMessage();
    public App.Net.Timing.DurationMessage GetEquipment1() {
      return _equipment1;
    }

    /// <summary>
    /// Replaces the stored object rather than copying into it. Deserialize likewise swaps in a new
    /// instance when field 29 arrives.
    /// </summary>
    public void SetEquipment1(App.Net.Timing.DurationMessage value) {
      _equipment1 = value;
      _cachedSize = 0;
    }

    private App.Net.Timing.DurationMessage _equipment2 = new App.Net.Timing.DurationMessage();
    public App.Net.Timing.DurationMessage GetEquipment2() {
      return _equipment2;
    }

    public void SetEquipment2(App.Net.Timing.DurationMessage value) {
      _equipment2 = value;
      _cachedSize = 0;
    }

    private App.Net.Timing.DurationMessage _equipment3 = new App.Net.Timing.DurationMessage();
    public App.Net.Timing.DurationMessage GetEquipment3() {
      return _equipment3;
    }

    public void SetEquipment3(App.Net.Timing.DurationMessage value) {
      _equipment3 = value;
      _cachedSize = 0;
    }

    private App.Net.Timing.DurationMessage _equipment4 = new App.Net.Timing.DurationMessage();
    public App.Net.Timing.DurationMessage GetEquipment4() {
      return _equipment4;
    }

    public void SetEquipment4(App.Net.Timing.DurationMessage value) {
      _equipment4 = value;
      _cachedSize = 0;
    }

    private App.Net.Timing.DurationMessage _equipment5 = new App.Net.Timing.DurationMessage();
    public App.Net.Timing.DurationMessage GetEquipment5() {
      return _equipment5;
    }

    public void SetEquipment5(App.Net.Timing.DurationMessage value) {
      _equipment5 = value;
      _cachedSize = 0;
    }

    private App.Net.Timing.DurationMessage _equipment6 = new App.Net.Timing.DurationMessage();
    public App.Net.Timing.DurationMessage GetEquipment6() {
      return _equipment6;
    }

    public void SetEquipment6(App.Net.Timing.DurationMessage value) {
      _equipment6 = value;
      _cachedSize = 0;
    }

    private App.Net.Timing.DurationMessage _equipment7 = new App.Net.Timing.DurationMessage();
    public App.Net.Timing.DurationMessage GetEquipment7() {
      return _equipment7;
    }

    public void SetEquipment7(App.Net.Timing.DurationMessage value) {
      _equipment7 = value;
      _cachedSize = 0;
    }

    private App.Net.Timing.DurationMessage _equipment8 = new App.Net.Timing.DurationMessage();
    public App.Net.Timing.DurationMessage GetEquipment8() {
      return _equipment8;
    }

    public void SetEquipment8(App.Net.Timing.DurationMessage value) {
      _equipment8 = value;
      _cachedSize = 0;
    }

    /// <summary>
    /// The five growth values are fields 37 to 41. Their tags run from 296 to 328 in steps of 8,
    /// each with wire type 0.
    /// </summary>
    private int _hpGrowth;
    public int hpGrowth {
      get { return _hpGrowth; }
      set {
        _hpGrowth = value;
        _cachedSize = 0;
      }
    }

    private int _pAtkGrowth;
    public int pAtkGrowth {
      get { return _pAtkGrowth; }
      set {
        _pAtkGrowth = value;
        _cachedSize = 0;
      }
    }

    private int _pDefGrowth;
    public int pDefGrowth {
      get { return _pDefGrowth; }
      set {
        _pDefGrowth = value;
        _cachedSize = 0;
      }
    }

    private int _mAtkGrowth;
    public int mAtkGrowth {
      get { return _mAtkGrowth; }
      set {
        _mAtkGrowth = value;
        _cachedSize = 0;
      }
    }

    private int _mDefGrowth;
    public int mDefGrowth {
      get { return _mDefGrowth; }
      set {
        _mDefGrowth = value;
        _cachedSize = 0;
      }
    }

    /// <summary>
    /// Field 42, tag 336. From here to field 52, every tag is a multiple of 8 and so marks a
    /// varint.
    /// </summary>
    private int _star;
    public int GetStar() {
      return _star;
    }

    public void SetStar(int value) {
      _star = value;
      _cachedSize = 0;
    }

    private int _rank;
    public int GetRank() {
      return _rank;
    }

    public void SetRank(int value) {
      _rank = value;
      _cachedSize = 0;
    }

    private int _evolution;
    public int GetEvolution() {
      return _evolution;
    }

    public void SetEvolution(int value) {
      _evolution = value;
      _cachedSize = 0;
    }

    // The partner's rebirth count, which the treasure draw shows for a partner drawn the first
    // time; the evolution column is the one that counts a partner's rebirths.
    public int GetRebirthCount() {
      // Delegates to GetEvolution, so it reports field 44 as last set or decoded; there is no
      // separate backing field to keep in step.
      return GetEvolution();
    }

    private int _skin;
    public int GetSkin() {
      return _skin;
    }

    public void SetSkin(int value) {
      _skin = value;
      _cachedSize = 0;
    }

    private int _awaken;
    public int GetAwaken() {
      return _awaken;
    }

    public void SetAwaken(int value) {
      _awaken = value;
      _cachedSize = 0;
    }

    private int _bond;
    public int GetBond() {
      return _bond;
    }

    public void SetBond(int value) {
      _bond = value;
      _cachedSize = 0;
    }

    private int _seal;
    public int GetSeal() {
      return _seal;
    }

    public void SetSeal(int value) {
      _seal = value;
      _cachedSize = 0;
    }

    private int _relic;
    public int GetRelic() {
      return _relic;
    }

    public void SetRelic(int value) {
      _relic = value;
      _cachedSize = 0;
    }

    private int _shard;
    public int GetShard() {
      return _shard;
    }

    public void SetShard(int value) {
      _shard = value;
      _cachedSize = 0;
    }

    private int _token;
    public int GetToken() {
      return _token;
    }

    public void SetToken(int value) {
      _token = value;
      _cachedSize = 0;
    }

    /// <summary>
    /// Field 52 is the highest number this class knows, tag 416. Any higher number reaches the
    /// default branch of Deserialize and is skipped.
    /// </summary>
    private int _version;
    public int GetVersion() {
      return _version;
    }

    public void SetVersion(int value) {
      _version = value;
      _cachedSize = 0;
    }

    /// <summary>
    /// Leaves every int at 0, every string null and both enums at their zero value. Only the eight
    /// equipment messages get objects, from their field initializers.
    /// </summary>
    public HeroData() : base() {
    }

    /// <summary>
    /// Decodes pb in the constructor, so the instance is already filled when the caller first gets
    /// it.
    /// </summary>
    public HeroData(byte[] pb) : base() {
      Deserialize(pb);
    }

     /// <summary>
     /// Wraps the array in a MemoryStream and passes the whole array length as the byte budget. The
     /// array is therefore read as one HeroData from its first byte to its last.
     /// </summary>
     public void Deserialize(byte[] pb) {
      System.IO.BinaryReader br = new System.IO.BinaryReader(new MemoryStream(pb));
      Deserialize(br, pb.Length);
    }

    /// <summary>
    /// Reads fields until length bytes are used up. Each codec call's return value is taken off
    /// length, so length always holds how many bytes of this message remain. A field missing from
    /// the input keeps whatever value the object already had. A field number that appears twice is
    /// simply overwritten by its later occurrence.
    /// </summary>
    public void Deserialize(BinaryReader input, int length) {
      while (length > 0) {
        int tag;
        length -= VarintCodec.ReadVarint32(input, out tag);
        // The low three bits of the tag are the wire type and the rest are the field number. Only
        // the field number picks the case; the wire type is used only by SkipField. For example,
        // tag 162 gives 162 >> 3 = 20, which selects the title case.
        byte fieldNumber = (byte) (tag >> 3); switch (fieldNumber) {
        case 1: {
          // Values are stored straight into the backing fields through out, without going through
          // the setters.
          length -= VarintCodec.ReadVarint32(input, out _id);
          break;
        }
        case 2: {
          length -= VarintCodec.ReadString(input, out _name);
          break;
        }
        case 3: {
          length -= VarintCodec.ReadString(input, out _icon);
          break;
        }
        case 4: {
          length -= VarintCodec.ReadString(input, out _description);
          break;
        }
        case 5: {
          length -= VarintCodec.ReadVarint32(input, out _lv);
          break;
        }
        case 6: {
          length -= VarintCodec.ReadVarint32(input, out _hp);
          break;
        }
        case 7: {
          length -= VarintCodec.ReadVarint32(input, out _atk);
          break;
        }
        case 8: {
          length -= VarintCodec.ReadVarint32(input, out _def);
          break;
        }
        case 9: {
          length -= VarintCodec.ReadVarint32(input, out _money);
          break;
        }
        case 10: {
          length -= VarintCodec.ReadVarint32(input, out _mp);
          break;
        }
        case 11: {
          length -= VarintCodec.ReadVarint32(input, out _spirit);
          break;
        }
        case 12: {
          length -= VarintCodec.ReadVarint32(input, out _exp);
          break;
        }
        case 13: {
          length -= VarintCodec.ReadVarint32(input, out _rmb);
          break;
        }
        case 14: {
          length -= VarintCodec.ReadVarint32(input, out _agility);
          break;
        }
        case 15: {
          length -= VarintCodec.ReadVarint32(input, out _itemId);
          break;
        }
        case 16: {
          length -= VarintCodec.ReadVarint32(input, out _luck);
          break;
        }
        case 17: {
          length -= VarintCodec.ReadVarint32(input, out _charm);
          break;
        }
        case 18: {
          // Any integer is cast into the enum, including one that no named member has. The raw
          // number survives and is written back unchanged by Serialize's (int) cast.
          int __enum;
          length -= VarintCodec.ReadVarint32(input, out __enum);
          _weaponType = (GameDefinitions.GameConstants2.WeaponType) __enum;
          break;
        }
        case 19: {
          length -= VarintCodec.ReadVarint32(input, out _wisdom);
          break;
        }
        case 20: {
          length -= VarintCodec.ReadString(input, out _title);
          break;
        }
        case 21: {
          int __enum;
          length -= VarintCodec.ReadVarint32(input, out __enum);
          _ethnicityType = (GameDefinitions.GameConstants2.EthnicityType) __enum;
          break;
        }
        case 22: {
          length -= VarintCodec.ReadVarint32(input, out _talent);
          break;
        }
        case 23: {
          length -= VarintCodec.ReadVarint32(input, out _potential);
          break;
        }
        case 24: {
          length -= VarintCodec.ReadVarint32(input, out _stamina);
          break;
        }
        case 25: {
          length -= VarintCodec.ReadVarint32(input, out _focus);
          break;
        }
        case 26: {
          length -= VarintCodec.ReadVarint32(input, out _resolve);
          break;
        }
        case 27: {
          length -= VarintCodec.ReadVarint32(input, out _courage);
          break;
        }
        case 28: {
          length -= VarintCodec.ReadVarint32(input, out _grace);
          break;
        }
        case 29: {
          // A nested message is length-prefixed. Its size sz is read first, then the
          // DurationMessage decodes within a budget of sz bytes, and sz is charged to the outer
          // length afterwards. The outer count stays right only if the nested decode consumes
          // exactly sz bytes.
          int sz;
          length -= VarintCodec.ReadVarint32(input, out sz);
          // A new instance replaces the old one, so values from an earlier decode of this field do
          // not carry over into the new one.
          _equipment1 = new App.Net.Timing.DurationMessage();
          _equipment1.Deserialize(input, sz);
          length -= sz;
          break;
        }
        case 30: {
          int sz;
          length -= VarintCodec.ReadVarint32(input, out sz);
          _equipment2 = new App.Net.Timing.DurationMessage();
          _equipment2.Deserialize(input, sz);
          length -= sz;
          break;
        }
        case 31: {
          int sz;
          length -= VarintCodec.ReadVarint32(input, out sz);
          _equipment3 = new App.Net.Timing.DurationMessage();
          _equipment3.Deserialize(input, sz);
          length -= sz;
          break;
        }
        case 32: {
          int sz;
          length -= VarintCodec.ReadVarint32(input, out sz);
          _equipment4 = new App.Net.Timing.DurationMessage();
          _equipment4.Deserialize(input, sz);
          length -= sz;
          break;
        }
        case 33: {
          int sz;
          length -= VarintCodec.ReadVarint32(input, out sz);
          _equipment5 = new App.Net.Timing.DurationMessage();
          _equipment5.Deserialize(input, sz);
          length -= sz;
          break;
        }
        case 34: {
          int sz;
          length -= VarintCodec.ReadVarint32(input, out sz);
          _equipment6 = new App.Net.Timing.DurationMessage();
          _equipment6.Deserialize(input, sz);
          length -= sz;
          break;
        }
        case 35: {
          int sz;
          length -= VarintCodec.ReadVarint32(input, out sz);
          _equipment7 = new App.Net.Timing.DurationMessage();
          _equipment7.Deserialize(input, sz);
          length -= sz;
          break;
        }
        case 36: {
          int sz;
          length -= VarintCodec.ReadVarint32(input, out sz);
          _equipment8 = new App.Net.Timing.DurationMessage();
          _equipment8.Deserialize(input, sz);
          length -= sz;
          break;
        }
        case 37: {
          length -= VarintCodec.ReadVarint32(input, out _hpGrowth);
          break;
        }
        case 38: {
          length -= VarintCodec.ReadVarint32(input, out _pAtkGrowth);
          break;
        }
        case 39: {
          length -= VarintCodec.ReadVarint32(input, out _pDefGrowth);
          break;
        }
        case 40: {
          length -= VarintCodec.ReadVarint32(input, out _mAtkGrowth);
          break;
        }
        case 41: {
          length -= VarintCodec.ReadVarint32(input, out _mDefGrowth);
          break;
        }
        case 42: {
          length -= VarintCodec.ReadVarint32(input, out _star);
          break;
        }
        case 43: {
          length -= VarintCodec.ReadVarint32(input, out _rank);
          break;
        }
        case 44: {
          length -= VarintCodec.ReadVarint32(input, out _evolution);
          break;
        }
        case 45: {
          length -= VarintCodec.ReadVarint32(input, out _skin);
          break;
        }
        case 46: {
          length -= VarintCodec.ReadVarint32(input, out _awaken);
          break;
        }
        case 47: {
          length -= VarintCodec.ReadVarint32(input, out _bond);
          break;
        }
        case 48: {
          length -= VarintCodec.ReadVarint32(input, out _seal);
          break;
        }
        case 49: {
          length -= VarintCodec.ReadVarint32(input, out _relic);
          break;
        }
        case 50: {
          length -= VarintCodec.ReadVarint32(input, out _shard);
          break;
        }
        case 51: {
          length -= VarintCodec.ReadVarint32(input, out _token);
          break;
        }
        case 52: {
          length -= VarintCodec.ReadVarint32(input, out _version);
          break;
        }
        // Numbers with no case are skipped by wire type, so fields this class does not define do
        // not stop the decode. The tag's own bytes were already counted when it was read.
        default: {
          length -= SkipField(input, tag & 7);
          break;
        }
        }
      }
    }

    /// <summary>
    /// Consumes one field value of the given wire type and returns how many bytes it used, which
    /// the caller takes off its remaining budget.
    /// </summary>
    private static int SkipField(BinaryReader input, int wireType) {
      switch (wireType) {
      // Varint: reads bytes until one has its 0x80 bit clear. For example, the bytes 0xAC 0x02
      // count as 2 bytes.
      case 0: {
        int count = 0;
        byte b;
        do {
          b = input.ReadByte();
          count++;
        } while ((b & 0x80) != 0);
        return count;
      }
      // Wire type 1 is a fixed 64-bit value and always takes 8 bytes.
      case 1: {
        input.ReadBytes(8);
        return 8;
      }
      // Length-delimited: the varint prefix plus n payload bytes. For example, a one-byte prefix
      // of 5 makes this return 1 + 5 = 6.
      case 2: {
        int n;
        int read = VarintCodec.ReadVarint32(input, out n);
        input.ReadBytes(n);
        return read + n;
      }
      // Wire type 5 is a fixed 32-bit value and always takes 4 bytes.
      case 5: {
        input.ReadBytes(4);
        return 4;
      }
      // For any other wire type (3, 4, 6 or 7) nothing more is read and 0 is returned, so only the
      // tag's bytes are charged.
      default:
        return 0;
      }
    }

    /// <summary>
    /// Returns the byte length Serialize produces, recounting only when _cachedSize is 0. Each
    /// field adds the varint size of its tag plus the size of its value. Strings go through
    /// StringSize, and each nested message adds both its length prefix and its body via
    /// GetEncodedSize. Tags below 128 take one byte and the rest take two: tag 120 (field 15) is 1
    /// byte, while tag 128 (field 16) encodes as 0x80 0x01, 2 bytes.
    /// </summary>
    public int CalculateSize() {
      if (_cachedSize == 0) {
        // The sum builds up in place in _cachedSize, which works only because this branch starts
        // from 0.
        _cachedSize += VarintCodec.VarintSize32(8);
        _cachedSize += VarintCodec.VarintSize32(id);
        _cachedSize += VarintCodec.VarintSize32(18);
        _cachedSize += VarintCodec.StringSize(name);
        _cachedSize += VarintCodec.VarintSize32(26);
        _cachedSize += VarintCodec.StringSize(icon);
        _cachedSize += VarintCodec.VarintSize32(34);
        _cachedSize += VarintCodec.StringSize(GetDescription());
        _cachedSize += VarintCodec.VarintSize32(40);
        _cachedSize += VarintCodec.VarintSize32(lv);
        _cachedSize += VarintCodec.VarintSize32(48);
        _cachedSize += VarintCodec.VarintSize32(GetHp());
        _cachedSize += VarintCodec.VarintSize32(56);
        _cachedSize += VarintCodec.VarintSize32(GetAtk());
        _cachedSize += VarintCodec.VarintSize32(64);
        _cachedSize += VarintCodec.VarintSize32(GetDef());
        _cachedSize += VarintCodec.VarintSize32(72);
        _cachedSize += VarintCodec.VarintSize32(money);
        _cachedSize += VarintCodec.VarintSize32(80);
        _cachedSize += VarintCodec.VarintSize32(GetMp());
        _cachedSize += VarintCodec.VarintSize32(88);
        _cachedSize += VarintCodec.VarintSize32(GetSpirit());
        _cachedSize += VarintCodec.VarintSize32(96);
        _cachedSize += VarintCodec.VarintSize32(exp);
        _cachedSize += VarintCodec.VarintSize32(104);
        _cachedSize += VarintCodec.VarintSize32(rmb);
        _cachedSize += VarintCodec.VarintSize32(112);
        _cachedSize += VarintCodec.VarintSize32(GetAgility());
        _cachedSize += VarintCodec.VarintSize32(120);
        _cachedSize += VarintCodec.VarintSize32(itemId);
        _cachedSize += VarintCodec.VarintSize32(128);
        _cachedSize += VarintCodec.VarintSize32(GetLuck());
        _cachedSize += VarintCodec.VarintSize32(136);
        _cachedSize += VarintCodec.VarintSize32(GetCharm());
        _cachedSize += VarintCodec.VarintSize32(144);
        // The enum is counted by its int value, the same number Serialize writes.
        _cachedSize += VarintCodec.VarintSize32((int) GetWeaponType());
        _cachedSize += VarintCodec.VarintSize32(152);
        _cachedSize += VarintCodec.VarintSize32(GetWisdom());
        _cachedSize += VarintCodec.VarintSize32(162);
        _cachedSize += VarintCodec.StringSize(GetTitle());
        _cachedSize += VarintCodec.VarintSize32(168);
        _cachedSize += VarintCodec.VarintSize32((int) GetEthnicityType());
        _cachedSize += VarintCodec.VarintSize32(176);
        _cachedSize += VarintCodec.VarintSize32(GetTalent());
        _cachedSize += VarintCodec.VarintSize32(184);
        _cachedSize += VarintCodec.VarintSize32(GetPotential());
        _cachedSize += VarintCodec.VarintSize32(192);
        _cachedSize += VarintCodec.VarintSize32(GetStamina());
        _cachedSize += VarintCodec.VarintSize32(200);
        _cachedSize += VarintCodec.VarintSize32(GetFocus());
        _cachedSize += VarintCodec.VarintSize32(208);
        _cachedSize += VarintCodec.VarintSize32(GetResolve());
        _cachedSize += VarintCodec.VarintSize32(216);
        _cachedSize += VarintCodec.VarintSize32(GetCourage());
        _cachedSize += VarintCodec.VarintSize32(224);
        _cachedSize += VarintCodec.VarintSize32(GetGrace());
        // Equipment tags use wire type 2, for example 234 = (29 << 3) | 2. The varint length of
        // the size prefix is counted first, then the body length that prefix describes.
        _cachedSize += VarintCodec.VarintSize32(234);
        _cachedSize += VarintCodec.VarintSize32(GetEquipment1().GetEncodedSize());
        _cachedSize += GetEquipment1().GetEncodedSize();
        _cachedSize += VarintCodec.VarintSize32(242);
        _cachedSize += VarintCodec.VarintSize32(GetEquipment2().GetEncodedSize());
        _cachedSize += GetEquipment2().GetEncodedSize();
        _cachedSize += VarintCodec.VarintSize32(250);
        _cachedSize += VarintCodec.VarintSize32(GetEquipment3().GetEncodedSize());
        _cachedSize += GetEquipment3().GetEncodedSize();
        _cachedSize += VarintCodec.VarintSize32(258);
        _cachedSize += VarintCodec.VarintSize32(GetEquipment4().GetEncodedSize());
        _cachedSize += GetEquipment4().GetEncodedSize();
        _cachedSize += VarintCodec.VarintSize32(266);
        _cachedSize += VarintCodec.VarintSize32(GetEquipment5().GetEncodedSize());
        _cachedSize += GetEquipment5().GetEncodedSize();
        _cachedSize += VarintCodec.VarintSize32(274);
        _cachedSize += VarintCodec.VarintSize32(GetEquipment6().GetEncodedSize());
        _cachedSize += GetEquipment6().GetEncodedSize();
        _cachedSize += VarintCodec.VarintSize32(282);
        _cachedSize += VarintCodec.VarintSize32(GetEquipment7().GetEncodedSize());
        _cachedSize += GetEquipment7().GetEncodedSize();
        _cachedSize += VarintCodec.VarintSize32(290);
        _cachedSize += VarintCodec.VarintSize32(GetEquipment8().GetEncodedSize());
        _cachedSize += GetEquipment8().GetEncodedSize();
        _cachedSize += VarintCodec.VarintSize32(296);
        _cachedSize += VarintCodec.VarintSize32(hpGrowth);
        _cachedSize += VarintCodec.VarintSize32(304);
        _cachedSize += VarintCodec.VarintSize32(pAtkGrowth);
        _cachedSize += VarintCodec.VarintSize32(312);
        _cachedSize += VarintCodec.VarintSize32(pDefGrowth);
        _cachedSize += VarintCodec.VarintSize32(320);
        _cachedSize += VarintCodec.VarintSize32(mAtkGrowth);
        _cachedSize += VarintCodec.VarintSize32(328);
        _cachedSize += VarintCodec.VarintSize32(mDefGrowth);
        _cachedSize += VarintCodec.VarintSize32(336);
        _cachedSize += VarintCodec.VarintSize32(GetStar());
        _cachedSize += VarintCodec.VarintSize32(344);
        _cachedSize += VarintCodec.VarintSize32(GetRank());
        _cachedSize += VarintCodec.VarintSize32(352);
        _cachedSize += VarintCodec.VarintSize32(GetEvolution());
        _cachedSize += VarintCodec.VarintSize32(360);
        _cachedSize += VarintCodec.VarintSize32(GetSkin());
        _cachedSize += VarintCodec.VarintSize32(368);
        _cachedSize += VarintCodec.VarintSize32(GetAwaken());
        _cachedSize += VarintCodec.VarintSize32(376);
        _cachedSize += VarintCodec.VarintSize32(GetBond());
        _cachedSize += VarintCodec.VarintSize32(384);
        _cachedSize += VarintCodec.VarintSize32(GetSeal());
        _cachedSize += VarintCodec.VarintSize32(392);
        _cachedSize += VarintCodec.VarintSize32(GetRelic());
        _cachedSize += VarintCodec.VarintSize32(400);
        _cachedSize += VarintCodec.VarintSize32(GetShard());
        _cachedSize += VarintCodec.VarintSize32(408);
        _cachedSize += VarintCodec.VarintSize32(GetToken());
        // The last term; it must match the final pair that Serialize writes.
        _cachedSize += VarintCodec.VarintSize32(416);
        _cachedSize += VarintCodec.VarintSize32(GetVersion());
      }
      return _cachedSize;
    }

    /// <summary>
    /// Serializes into a growable MemoryStream and returns its bytes as a new array. The length
    /// matches what CalculateSize counts, because both go through the same fields with the same
    /// tags.
    /// </summary>
    public byte[] Serialize() {
      MemoryStream stream = new MemoryStream();
      BinaryWriter b = new BinaryWriter(stream);
      Serialize(b);

      return stream.ToArray();
    }

    /// <summary>
    /// Writes every field in ascending field order, zero or not, each as tag then value. This order
    /// and these tag constants must stay in step with CalculateSize and with the cases in
    /// Deserialize, or sizes and decodes will disagree.
    /// </summary>
    public void Serialize(BinaryWriter output) {
      // Tag 8 is field 1 with wire type 0, that is (1 << 3) | 0, followed by the id as a varint.
      VarintCodec.WriteVarint32(output, 8);
      VarintCodec.WriteVarint32(output, id);
      // Tag 18 is field 2 with wire type 2. WriteString emits the bytes that ReadString reads back
      // in case 2.
      VarintCodec.WriteVarint32(output, 18);
      VarintCodec.WriteString(output, name);
      VarintCodec.WriteVarint32(output, 26);
      VarintCodec.WriteString(output, icon);
      VarintCodec.WriteVarint32(output, 34);
      VarintCodec.WriteString(output, GetDescription());

      VarintCodec.WriteVarint32(output, 40);
      VarintCodec.WriteVarint32(output, lv);
      VarintCodec.WriteVarint32(output, 48);
      VarintCodec.WriteVarint32(output, GetHp());

      VarintCodec.WriteVarint32(output, 56);
      VarintCodec.WriteVarint32(output, GetAtk());

      VarintCodec.WriteVarint32(output, 64);
      VarintCodec.WriteVarint32(output, GetDef());

      VarintCodec.WriteVarint32(output, 72);
      VarintCodec.WriteVarint32(output, money);
      VarintCodec.WriteVarint32(output, 80);
      VarintCodec.WriteVarint32(output, GetMp());

      VarintCodec.WriteVarint32(output, 88);
      VarintCodec.WriteVarint32(output, GetSpirit());

      VarintCodec.WriteVarint32(output, 96);
      VarintCodec.WriteVarint32(output, exp);
      VarintCodec.WriteVarint32(output, 104);
      VarintCodec.WriteVarint32(output, rmb);
      VarintCodec.WriteVarint32(output, 112);
      VarintCodec.WriteVarint32(output, GetAgility());

      VarintCodec.WriteVarint32(output, 120);
      VarintCodec.WriteVarint32(output, itemId);
      VarintCodec.WriteVarint32(output, 128);
      VarintCodec.WriteVarint32(output, GetLuck());

      VarintCodec.WriteVarint32(output, 136);
      VarintCodec.WriteVarint32(output, GetCharm());

      // The enum goes out as its int value, which case 18 casts back.
      VarintCodec.WriteVarint32(output, 144);
      VarintCodec.WriteVarint32(output, (int) GetWeaponType());

      VarintCodec.WriteVarint32(output, 152);
      VarintCodec.WriteVarint32(output, GetWisdom());

      // Tag 162 is field 20, length-delimited, and the first string tag written as two bytes.
      VarintCodec.WriteVarint32(output, 162);
      VarintCodec.WriteString(output, GetTitle());

      VarintCodec.WriteVarint32(output, 168);
      VarintCodec.WriteVarint32(output, (int) GetEthnicityType());

      VarintCodec.WriteVarint32(output, 176);
      VarintCodec.WriteVarint32(output, GetTalent());

      VarintCodec.WriteVarint32(output, 184);
      VarintCodec.WriteVarint32(output, GetPotential());
      VarintCodec.WriteVarint32(output, 192);
      VarintCodec.WriteVarint32(output, GetStamina());
      VarintCodec.WriteVarint32(output, 200);
      VarintCodec.WriteVarint32(output, GetFocus());

      VarintCodec.WriteVarint32(output, 208);
      VarintCodec.WriteVarint32(output, GetResolve());

      VarintCodec.WriteVarint32(output, 216);
      VarintCodec.WriteVarint32(output, GetCourage());

      VarintCodec.WriteVarint32(output, 224);
      VarintCodec.WriteVarint32(output, GetGrace());

      // Each equipment message is written as tag, then its encoded size, then its body. Cases 29
      // to 36 read this shape back: size first, then Deserialize with that size as the budget.
      VarintCodec.WriteVarint32(output, 234);
      VarintCodec.WriteVarint32(output, GetEquipment1().GetEncodedSize());
      GetEquipment1().Serialize(output);
      VarintCodec.WriteVarint32(output, 242);
      VarintCodec.WriteVarint32(output, GetEquipment2().GetEncodedSize());
      GetEquipment2().Serialize(output);
      VarintCodec.WriteVarint32(output, 250);
      VarintCodec.WriteVarint32(output, GetEquipment3().GetEncodedSize());
      GetEquipment3().Serialize(output);
      VarintCodec.WriteVarint32(output, 258);
      VarintCodec.WriteVarint32(output, GetEquipment4().GetEncodedSize());
      GetEquipment4().Serialize(output);
      VarintCodec.WriteVarint32(output, 266);
      VarintCodec.WriteVarint32(output, GetEquipment5().GetEncodedSize());
      GetEquipment5().Serialize(output);
      VarintCodec.WriteVarint32(output, 274);
      VarintCodec.WriteVarint32(output, GetEquipment6().GetEncodedSize());
      GetEquipment6().Serialize(output);
      VarintCodec.WriteVarint32(output, 282);
      VarintCodec.WriteVarint32(output, GetEquipment7().GetEncodedSize());
      GetEquipment7().Serialize(output);
      VarintCodec.WriteVarint32(output, 290);
      VarintCodec.WriteVarint32(output, GetEquipment8().GetEncodedSize());
      GetEquipment8().Serialize(output);
      // Growth values follow the equipment block, fields 37 to 41, each a plain varint.
      VarintCodec.WriteVarint32(output, 296);
      VarintCodec.WriteVarint32(output, hpGrowth);
      VarintCodec.WriteVarint32(output, 304);
      VarintCodec.WriteVarint32(output, pAtkGrowth);
      VarintCodec.WriteVarint32(output, 312);
      VarintCodec.WriteVarint32(output, pDefGrowth);
      VarintCodec.WriteVarint32(output, 320);
      VarintCodec.WriteVarint32(output, mAtkGrowth);
      VarintCodec.WriteVarint32(output, 328);
      VarintCodec.WriteVarint32(output, mDefGrowth);
      VarintCodec.WriteVarint32(output, 336);
      VarintCodec.WriteVarint32(output, GetStar());

      VarintCodec.WriteVarint32(output, 344);
      VarintCodec.WriteVarint32(output, GetRank());

      VarintCodec.WriteVarint32(output, 352);
      VarintCodec.WriteVarint32(output, GetEvolution());

      VarintCodec.WriteVarint32(output, 360);
      VarintCodec.WriteVarint32(output, GetSkin());

      VarintCodec.WriteVarint32(output, 368);
      VarintCodec.WriteVarint32(output, GetAwaken());

      VarintCodec.WriteVarint32(output, 376);
      VarintCodec.WriteVarint32(output, GetBond());

      VarintCodec.WriteVarint32(output, 384);
      VarintCodec.WriteVarint32(output, GetSeal());

      VarintCodec.WriteVarint32(output, 392);
      VarintCodec.WriteVarint32(output, GetRelic());
      VarintCodec.WriteVarint32(output, 400);
      VarintCodec.WriteVarint32(output, GetShard());
      VarintCodec.WriteVarint32(output, 408);
      VarintCodec.WriteVarint32(output, GetToken());

      // Field 52 closes the message. No end marker follows, because a reader stops once its byte
      // budget reaches 0.
      VarintCodec.WriteVarint32(output, 416);
      VarintCodec.WriteVarint32(output, GetVersion());
    }
  }
}
