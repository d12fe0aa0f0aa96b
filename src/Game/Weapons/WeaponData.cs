/*
 * Stores one weapon record of 29 fields and converts it to and from a tagged binary form built
 * from VarintCodec calls. The fields are integers, strings, two WeaponType enums and eight nested
 * DurationMessage values. ComputeSize, Serialize and Deserialize each walk fields 1 to 29 in order
 * and must agree on the key for each one, and a nested message goes out as a length followed by
 * its own bytes. Every setter zeroes __cachedSize so that the next ComputeSize recounts. The
 * constructor fills all eight nested slots first, because the size and write paths call methods on
 * each slot.
 */
using System.IO;
using App.Net.Codec;
using App.Net.Timing;
using GameDefinitions;
using Runtime2;

namespace Game.Weapons {
  /// <summary>
  /// Public access mixes properties (id, icon, description, icon1) with Get/Set pairs for the other
  /// fields; both forms read the backing field, or store to it and zero the size cache.
  /// </summary>
  public class WeaponData : MessageBase {

    // message fields
    private int __id;
    private string __icon;
    private string __description;
    private int __damage;
    private int __range;
    private int __accuracy;
    private int __fire_rate;
    private int __magazine_size;
    private string __icon1;
    private string __model;
    private string __sound;
    private string __animation;
    private string __effect;
    private string __prefab;
    /// <summary>
    /// Held as enum values but carried on the wire as their int casts, as fields 15 and 16.
    /// </summary>
    private GameConstants2.WeaponType __primary_type;
    private GameConstants2.WeaponType __secondary_type;
    private int __price;
    private int __weight;
    private int __tier;
    private int __slot;
    private int __rank;
    /// <summary>
    /// The eight nested slots are created in the constructor, and both Deserialize and
    /// SetAttachmentN replace a slot outright rather than merging into it.
    /// </summary>
    private DurationMessage __attachment1;
    private DurationMessage __attachment2;
    private DurationMessage __attachment3;
    private DurationMessage __attachment4;
    private DurationMessage __attachment5;
    private DurationMessage __attachment6;
    private DurationMessage __attachment7;
    private DurationMessage __attachment8;

    // cached serialized size
    private int __cachedSize = 0;

    public int id {
      get { return __id; }
      set {
        __id = value;
        __cachedSize = 0;
      }
    }

    public string icon {
      get { return __icon; }
      set {
        __icon = value;
        __cachedSize = 0;
      }
    }

    public string description {
      get { return __description; }
      set {
        __description = value;
        __cachedSize = 0;
      }
    }

    public int GetDamage() {
      return __damage;
    }

    /// <summary>
    /// As with every setter here, zeroing __cachedSize is what makes ComputeSize recount; a setter
    /// added without this step would leave a stale size in place.
    /// </summary>
    public void SetDamage(int value) {
      __damage = value;
      __cachedSize = 0;
    }

    public int GetRange() {
      return __range;
    }

    public void SetRange(int value) {
      __range = value;
      __cachedSize = 0;
    }

    public int GetAccuracy() {
      return __accuracy;
    }

    public void SetAccuracy(int value) {
      __accuracy = value;
      __cachedSize = 0;
    }

    public int GetFireRate() {
      return __fire_rate;
    }

    public void SetFireRate(int value) {
      __fire_rate = value;
      __cachedSize = 0;
    }

    public int GetMagazineSize() {
      return __magazine_size;
    }

    public void SetMagazineSize(int value) {
      __magazine_size = value;
      __cachedSize = 0;
    }

    public string icon1 {
      get { return __icon1; }
      set {
        __icon1 = value;
        __cachedSize = 0;
      }
    }

    public string GetModel() {
      return __model;
    }

    public void SetModel(string value) {
      __model = value;
      __cachedSize = 0;
    }

    public string GetSound() {
      return __sound;
    }

    public void SetSound(string value) {
      __sound = value;
      __cachedSize = 0;
    }

    public string GetAnimation() {
      return __animation;
    }

    public void SetAnimation(string value) {
      __animation = value;
      __cachedSize = 0;
    }

    public string GetEffect() {
      return __effect;
    }

    public void SetEffect(string value) {
      __effect = value;
      __cachedSize = 0;
    }

    public string GetPrefab() {
      return __prefab;
    }

    public void SetPrefab(string value) {
      __prefab = value;
      __cachedSize = 0;
    }

    public GameConstants2.WeaponType GetPrimaryType() {
      return __primary_type;
    }

    public void SetPrimaryType(GameConstants2.WeaponType value) {
      __primary_type = value;
      __cachedSize = 0;
    }

    public GameConstants2.WeaponType GetSecondaryType() {
      return __secondary_type;
    }

    public void SetSecondaryType(GameConstants2.WeaponType value) {
      __secondary_type = value;
      __cachedSize = 0;
    }

    public int GetPrice() {
      return __price;
    }

    public void SetPrice(int value) {
      __price = value;
      __cachedSize = 0;
    }

    public int GetWeight() {
      return __weight;
    }

    public void SetWeight(int value) {
      __weight = value;
      __cachedSize = 0;
    }

    public int GetTier() {
      return __tier;
    }

    public void SetTier(int value) {
      __tier = value;
      __cachedSize = 0;
    }

    public int GetSlot() {
      return __slot;
    }

    public void SetSlot(int value) {
      __slot = value;
      __cachedSize = 0;
    }

    public int GetRank() {
      return __rank;
    }

    public void SetRank(int value) {
      __rank = value;
      __cachedSize = 0;
    }

    public DurationMessage GetAttachment1() {
      return __attachment1;
    }

    public void SetAttachment1(DurationMessage value) {
      __attachment1 = value;
      __cachedSize = 0;
    }

    public DurationMessage GetAttachment2() {
      return __attachment2;
    }

    public void SetAttachment2(DurationMessage value) {
      __attachment2 = value;
      __cachedSize = 0;
    }

    public DurationMessage GetAttachment3() {
      return __attachment3;
    }

    public void SetAttachment3(DurationMessage value) {
      __attachment3 = value;
      __cachedSize = 0;
    }

    public DurationMessage GetAttachment4() {
      return __attachment4;
    }

    public void SetAttachment4(DurationMessage value) {
      __attachment4 = value;
      __cachedSize = 0;
    }

    public DurationMessage GetAttachment5() {
      return __attachment5;
    }

    public void SetAttachment5(DurationMessage value) {
      __attachment5 = value;
      __cachedSize = 0;
    }

    public DurationMessage GetAttachment6() {
      return __attachment6;
    }

    public void SetAttachment6(DurationMessage value) {
      __attachment6 = value;
      __cachedSize = 0;
    }

    public DurationMessage GetAttachment7() {
      return __attachment7;
    }

    public void SetAttachment7(DurationMessage value) {
      __attachment7 = value;
      __cachedSize = 0;
    }

    public DurationMessage GetAttachment8() {
      return __attachment8;
    }

    public void SetAttachment8(DurationMessage value) {
      __attachment8 = value;
      __cachedSize = 0;
    }

    /// <summary>
    /// EnsureInitialized runs first, then each nested slot gets an empty DurationMessage so that
    /// ComputeSize and Serialize can call GetEncodedSize and Serialize on all eight.
    /// </summary>
    public WeaponData() {
      Bootstrapper.Bootstrap3.EnsureInitialized();
      __attachment1 = new DurationMessage();
      __attachment2 = new DurationMessage();
      __attachment3 = new DurationMessage();
      __attachment4 = new DurationMessage();
      __attachment5 = new DurationMessage();
      __attachment6 = new DurationMessage();
      __attachment7 = new DurationMessage();
      __attachment8 = new DurationMessage();
    }

    /// <summary>
    /// Chaining to this() makes the bootstrap call and the empty nested slots exist before the
    /// decoded bytes are merged over them.
    /// </summary>
    public WeaponData(byte[] bytes) : this() {
      Deserialize(bytes);
    }

    // get the serialized size
    public int ComputeSize() {
      // Zero is the "stale" marker that every setter writes; once summed, the total is returned
      // unchanged until some setter zeroes it again.
      if (__cachedSize == 0) {
        // Keys are the field number times eight plus a type in the low three bits: 8 is field 1
        // with type 0, while 18 and 26 are fields 2 and 3 with type 2 for strings.
        __cachedSize += VarintCodec.VarintSize32(8);
        __cachedSize += VarintCodec.VarintSize32(id);
        __cachedSize += VarintCodec.VarintSize32(18);
        __cachedSize += VarintCodec.StringSize(icon);
        __cachedSize += VarintCodec.VarintSize32(26);
        __cachedSize += VarintCodec.StringSize(description);
        __cachedSize += VarintCodec.VarintSize32(32);
        __cachedSize += VarintCodec.VarintSize32(GetDamage());
        __cachedSize += VarintCodec.VarintSize32(40);
        __cachedSize += VarintCodec.VarintSize32(GetRange());
        __cachedSize += VarintCodec.VarintSize32(48);
        __cachedSize += VarintCodec.VarintSize32(GetAccuracy());
        __cachedSize += VarintCodec.VarintSize32(56);
        __cachedSize += VarintCodec.VarintSize32(GetFireRate());
        __cachedSize += VarintCodec.VarintSize32(64);
        __cachedSize += VarintCodec.VarintSize32(GetMagazineSize());
        // 74 = 9 × 8 + 2, since icon1 is field 9 and is a string; the string keys for fields 9 to
        // 14 step by eight up to 114.
        __cachedSize += VarintCodec.VarintSize32(74);
        __cachedSize += VarintCodec.StringSize(icon1);
        __cachedSize += VarintCodec.VarintSize32(82);
        __cachedSize += VarintCodec.StringSize(GetModel());
        __cachedSize += VarintCodec.VarintSize32(90);
        __cachedSize += VarintCodec.StringSize(GetSound());
        __cachedSize += VarintCodec.VarintSize32(98);
        __cachedSize += VarintCodec.StringSize(GetAnimation());
        __cachedSize += VarintCodec.VarintSize32(106);
        __cachedSize += VarintCodec.StringSize(GetEffect());
        __cachedSize += VarintCodec.VarintSize32(114);
        __cachedSize += VarintCodec.StringSize(GetPrefab());
        // 120 = 15 × 8 + 0 and 128 = 16 × 8 + 0 carry the two enum fields as plain integers; the
        // integer keys for fields 17 to 21 go on from 136 to 168.
        __cachedSize += VarintCodec.VarintSize32(120);
        __cachedSize += VarintCodec.VarintSize32((int)GetPrimaryType());
        __cachedSize += VarintCodec.VarintSize32(128);
        __cachedSize += VarintCodec.VarintSize32((int)GetSecondaryType());
        __cachedSize += VarintCodec.VarintSize32(136);
        __cachedSize += VarintCodec.VarintSize32(GetPrice());
        __cachedSize += VarintCodec.VarintSize32(144);
        __cachedSize += VarintCodec.VarintSize32(GetWeight());
        __cachedSize += VarintCodec.VarintSize32(152);
        __cachedSize += VarintCodec.VarintSize32(GetTier());
        __cachedSize += VarintCodec.VarintSize32(160);
        __cachedSize += VarintCodec.VarintSize32(GetSlot());
        __cachedSize += VarintCodec.VarintSize32(168);
        __cachedSize += VarintCodec.VarintSize32(GetRank());
        // From here on, the keys run from 178 = 22 × 8 + 2 to 234 = 29 × 8 + 2 for length-prefixed
        // values, and each nested slot counts its key, the size of its length prefix and then its
        // body.
        __cachedSize += VarintCodec.VarintSize32(178);
        // GetEncodedSize is used twice per slot, once for the size of the prefix and once for the
        // body itself, and both counts have to match what Serialize writes.
        __cachedSize += VarintCodec.VarintSize32(GetAttachment1().GetEncodedSize());
        __cachedSize += GetAttachment1().GetEncodedSize();
        __cachedSize += VarintCodec.VarintSize32(186);
        __cachedSize += VarintCodec.VarintSize32(GetAttachment2().GetEncodedSize());
        __cachedSize += GetAttachment2().GetEncodedSize();
        __cachedSize += VarintCodec.VarintSize32(194);
        __cachedSize += VarintCodec.VarintSize32(GetAttachment3().GetEncodedSize());
        __cachedSize += GetAttachment3().GetEncodedSize();
        __cachedSize += VarintCodec.VarintSize32(202);
        __cachedSize += VarintCodec.VarintSize32(GetAttachment4().GetEncodedSize());
        __cachedSize += GetAttachment4().GetEncodedSize();
        __cachedSize += VarintCodec.VarintSize32(210);
        __cachedSize += VarintCodec.VarintSize32(GetAttachment5().GetEncodedSize());
        __cachedSize += GetAttachment5().GetEncodedSize();
        __cachedSize += VarintCodec.VarintSize32(218);
        __cachedSize += VarintCodec.VarintSize32(GetAttachment6().GetEncodedSize());
        __cachedSize += GetAttachment6().GetEncodedSize();
        __cachedSize += VarintCodec.VarintSize32(226);
        __cachedSize += VarintCodec.VarintSize32(GetAttachment7().GetEncodedSize());
        __cachedSize += GetAttachment7().GetEncodedSize();
        __cachedSize += VarintCodec.VarintSize32(234);
        __cachedSize += VarintCodec.VarintSize32(GetAttachment8().GetEncodedSize());
        __cachedSize += GetAttachment8().GetEncodedSize();
      }
      return __cachedSize;
    }

    // get the serialized bytes
    public byte[] Serialize() {
      // Fills a growable MemoryStream and returns a copy of exactly the bytes the writer put into
      // it.
      MemoryStream stream = new MemoryStream();
      BinaryWriter writer = new BinaryWriter(stream);
      Serialize(writer);
      return stream.ToArray();
    }

    // get the serialized bytes
    public void Serialize(BinaryWriter writer) {
      // All 29 fields are written whether or not they hold defaults or empty strings, in the same
      // order and with the same keys that ComputeSize sums; a field added here must also be added
      // there and in Deserialize.
      VarintCodec.WriteVarint32(writer, 8);
      VarintCodec.WriteVarint32(writer, id);
      VarintCodec.WriteVarint32(writer, 18);
      VarintCodec.WriteString(writer, icon);
      VarintCodec.WriteVarint32(writer, 26);
      VarintCodec.WriteString(writer, description);
      VarintCodec.WriteVarint32(writer, 32);
      VarintCodec.WriteVarint32(writer, GetDamage());
      VarintCodec.WriteVarint32(writer, 40);
      VarintCodec.WriteVarint32(writer, GetRange());
      VarintCodec.WriteVarint32(writer, 48);
      VarintCodec.WriteVarint32(writer, GetAccuracy());
      VarintCodec.WriteVarint32(writer, 56);
      VarintCodec.WriteVarint32(writer, GetFireRate());
      VarintCodec.WriteVarint32(writer, 64);
      VarintCodec.WriteVarint32(writer, GetMagazineSize());
      VarintCodec.WriteVarint32(writer, 74);
      VarintCodec.WriteString(writer, icon1);
      VarintCodec.WriteVarint32(writer, 82);
      VarintCodec.WriteString(writer, GetModel());
      VarintCodec.WriteVarint32(writer, 90);
      VarintCodec.WriteString(writer, GetSound());
      VarintCodec.WriteVarint32(writer, 98);
      VarintCodec.WriteString(writer, GetAnimation());
      VarintCodec.WriteVarint32(writer, 106);
      VarintCodec.WriteString(writer, GetEffect());
      VarintCodec.WriteVarint32(writer, 114);
      VarintCodec.WriteString(writer, GetPrefab());
      VarintCodec.WriteVarint32(writer, 120);
      VarintCodec.WriteVarint32(writer, (int)GetPrimaryType());
      VarintCodec.WriteVarint32(writer, 128);
      VarintCodec.WriteVarint32(writer, (int)GetSecondaryType());
      VarintCodec.WriteVarint32(writer, 136);
      VarintCodec.WriteVarint32(writer, GetPrice());
      VarintCodec.WriteVarint32(writer, 144);
      VarintCodec.WriteVarint32(writer, GetWeight());
      VarintCodec.WriteVarint32(writer, 152);
      VarintCodec.WriteVarint32(writer, GetTier());
      VarintCodec.WriteVarint32(writer, 160);
      VarintCodec.WriteVarint32(writer, GetSlot());
      VarintCodec.WriteVarint32(writer, 168);
      VarintCodec.WriteVarint32(writer, GetRank());
      // Each nested slot is written as a key, a body length from GetEncodedSize, and then the
      // body; Deserialize reads exactly that many bytes back, so GetEncodedSize must equal the
      // bytes DurationMessage.Serialize emits.
      VarintCodec.WriteVarint32(writer, 178);
      VarintCodec.WriteVarint32(writer, GetAttachment1().GetEncodedSize());
      GetAttachment1().Serialize(writer);
      VarintCodec.WriteVarint32(writer, 186);
      VarintCodec.WriteVarint32(writer, GetAttachment2().GetEncodedSize());
      GetAttachment2().Serialize(writer);
      VarintCodec.WriteVarint32(writer, 194);
      VarintCodec.WriteVarint32(writer, GetAttachment3().GetEncodedSize());
      GetAttachment3().Serialize(writer);
      VarintCodec.WriteVarint32(writer, 202);
      VarintCodec.WriteVarint32(writer, GetAttachment4().GetEncodedSize());
      GetAttachment4().Serialize(writer);
      VarintCodec.WriteVarint32(writer, 210);
      VarintCodec.WriteVarint32(writer, GetAttachment5().GetEncodedSize());
      GetAttachment5().Serialize(writer);
      VarintCodec.WriteVarint32(writer, 218);
      VarintCodec.WriteVarint32(writer, GetAttachment6().GetEncodedSize());
      GetAttachment6().Serialize(writer);
      VarintCodec.WriteVarint32(writer, 226);
      VarintCodec.WriteVarint32(writer, GetAttachment7().GetEncodedSize());
      GetAttachment7().Serialize(writer);
      VarintCodec.WriteVarint32(writer, 234);
      VarintCodec.WriteVarint32(writer, GetAttachment8().GetEncodedSize());
      GetAttachment8().Serialize(writer);
    }

    // merge from serialized bytes
    public void Deserialize(byte[] bytes) {
      // The whole array's length becomes the byte budget, so the loop decodes pairs until the
      // array is used up.
      BinaryReader reader = new BinaryReader(new MemoryStream(bytes));
      Deserialize(reader, bytes.Length);
    }

    // merge from byte buffer
    public void Deserialize(BinaryReader reader, int remain) {
      // remain counts the bytes not yet decoded; each ReadVarint32 and ReadString returns how many
      // bytes it consumed, and the loop stops when remain reaches zero or below.
      while (remain > 0) {
        int readByte;
        remain -= VarintCodec.ReadVarint32(reader, out readByte);
        // Dropping the low three bits leaves the field number, e.g. 178 >> 3 = 22 selects the
        // first nested slot and 128 >> 3 = 16 the secondary type; the type bits are not checked.
        byte tag = (byte)(readByte >> 3);
        switch (tag) {
        case 1: {
          // Values go straight into the backing fields rather than through the setters, and a
          // field whose key is absent keeps its current value.
          remain -= VarintCodec.ReadVarint32(reader, out __id);
          break;
        }
        case 2: {
          remain -= VarintCodec.ReadString(reader, out __icon);
          break;
        }
        case 3: {
          remain -= VarintCodec.ReadString(reader, out __description);
          break;
        }
        // Fields 4 to 8 are integers written with keys 32 to 64 in steps of eight, all with type
        // 0.
        case 4: {
          remain -= VarintCodec.ReadVarint32(reader, out __damage);
          break;
        }
        case 5: {
          remain -= VarintCodec.ReadVarint32(reader, out __range);
          break;
        }
        case 6: {
          remain -= VarintCodec.ReadVarint32(reader, out __accuracy);
          break;
        }
        case 7: {
          remain -= VarintCodec.ReadVarint32(reader, out __fire_rate);
          break;
        }
        case 8: {
          remain -= VarintCodec.ReadVarint32(reader, out __magazine_size);
          break;
        }
        // Fields 9 to 14 are strings whose keys run from 74 to 114, each with type 2 in the low
        // bits.
        case 9: {
          remain -= VarintCodec.ReadString(reader, out __icon1);
          break;
        }
        case 10: {
          remain -= VarintCodec.ReadString(reader, out __model);
          break;
        }
        case 11: {
          remain -= VarintCodec.ReadString(reader, out __sound);
          break;
        }
        case 12: {
          remain -= VarintCodec.ReadString(reader, out __animation);
          break;
        }
        case 13: {
          remain -= VarintCodec.ReadString(reader, out __effect);
          break;
        }
        case 14: {
          remain -= VarintCodec.ReadString(reader, out __prefab);
          break;
        }
        case 15: {
          int value;
          remain -= VarintCodec.ReadVarint32(reader, out value);
          // The decoded integer is cast to WeaponType as is, and C# allows a value that names no
          // member.
          __primary_type = (GameConstants2.WeaponType)value;
          break;
        }
        case 16: {
          int value;
          remain -= VarintCodec.ReadVarint32(reader, out value);
          __secondary_type = (GameConstants2.WeaponType)value;
          break;
        }
        // Fields 17 to 21 are plain integers with keys 136 to 168.
        case 17: {
          remain -= VarintCodec.ReadVarint32(reader, out __price);
          break;
        }
        case 18: {
          remain -= VarintCodec.ReadVarint32(reader, out __weight);
          break;
        }
        case 19: {
          remain -= VarintCodec.ReadVarint32(reader, out __tier);
          break;
        }
        case 20: {
          remain -= VarintCodec.ReadVarint32(reader, out __slot);
          break;
        }
        case 21: {
          remain -= VarintCodec.ReadVarint32(reader, out __rank);
          break;
        }
        // A nested slot arrives as a varint length followed by that many bytes, which a fresh
        // DurationMessage decodes.
        case 22: {
          int valueLen;
          remain -= VarintCodec.ReadVarint32(reader, out valueLen);
          // A new instance replaces the slot, so the previous value is dropped rather than merged
          // into.
          __attachment1 = new DurationMessage();
          // The nested decoder is given valueLen as its own budget, so it stops at the end of this
          // field's body instead of running into later fields.
          __attachment1.Deserialize(reader, valueLen);
          // The nested Deserialize returns no byte count, so valueLen itself is subtracted; e.g. a
          // 5-byte body after a 1-byte length lowers remain by 1 and then by 5.
          remain -= valueLen;
          break;
        }
        case 23: {
          int valueLen;
          remain -= VarintCodec.ReadVarint32(reader, out valueLen);
          __attachment2 = new DurationMessage();
          __attachment2.Deserialize(reader, valueLen);
          remain -= valueLen;
          break;
        }
        case 24: {
          int valueLen;
          remain -= VarintCodec.ReadVarint32(reader, out valueLen);
          __attachment3 = new DurationMessage();
          __attachment3.Deserialize(reader, valueLen);
          remain -= valueLen;
          break;
        }
        case 25: {
          int valueLen;
          remain -= VarintCodec.ReadVarint32(reader, out valueLen);
          __attachment4 = new DurationMessage();
          __attachment4.Deserialize(reader, valueLen);
          remain -= valueLen;
          break;
        }
        case 26: {
          int valueLen;
          remain -= VarintCodec.ReadVarint32(reader, out valueLen);
          __attachment5 = new DurationMessage();
          __attachment5.Deserialize(reader, valueLen);
          remain -= valueLen;
          break;
        }
        case 27: {
          int valueLen;
          remain -= VarintCodec.ReadVarint32(reader, out valueLen);
          __attachment6 = new DurationMessage();
          __attachment6.Deserialize(reader, valueLen);
          remain -= valueLen;
          break;
        }
        case 28: {
          int valueLen;
          remain -= VarintCodec.ReadVarint32(reader, out valueLen);
          __attachment7 = new DurationMessage();
          __attachment7.Deserialize(reader, valueLen);
          remain -= valueLen;
          break;
        }
        // Field 29 is the last case, with key 234 = 29 × 8 + 2, and it is decoded the same way as
        // the other seven nested slots.
        case 29: {
          int valueLen;
          remain -= VarintCodec.ReadVarint32(reader, out valueLen);
          __attachment8 = new DurationMessage();
          __attachment8.Deserialize(reader, valueLen);
          remain -= valueLen;
          break;
        }
        }
      }
    }

  }
}
