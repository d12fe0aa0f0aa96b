/*
 * Holds one game-function record and converts it to and from a compact binary form made of varint
 * tags followed by values. Setters and property setters store a value and clear a cached byte
 * count. ComputeSize rebuilds that count on demand. Serialize writes all twenty-four fields in
 * field-number order, and Deserialize maps each tag's field number back to its backing field.
 * Fields 2 to 4 are strings, field 5 is an enum stored as an integer, and every other field is a
 * 32-bit integer.
 */
using System.IO;
using App.Net.Codec;
using GameDefinitions;
namespace App.GameFunctions {
  #region Messages

  public class GameFunction : Runtime2.MessageBase {

    /// <summary>
    /// Zero marks the size as not yet computed. Every setter sets it back to zero. Deserialize
    /// assigns the backing fields directly and does not change it.
    /// </summary>
    private int _cachedSize;
    private int _id;
    private string _icon;
    private string _name;
    private string _des;
    /// <summary>
    /// Held as an enum. On the wire it is the enum's integer value, produced by a cast in Serialize
    /// and cast back in Deserialize.
    /// </summary>
    private GameConstants2.FunctionUnlockType _unlock;
    private int _lv;
    private int _requiredLevel;
    private int _conAttr1;
    private int _conAttr2;
    /// <summary>
    /// From here on, attrN is carried as field N + 7 on the wire. For example, _attr3 is field 10
    /// with tag 80, and _attr17 is field 24 with tag 192.
    /// </summary>
    private int _attr3;
    private int _attr4;
    private int _attr5;
    private int _attr6;
    private int _attr7;
    private int _attr8;
    private int _attr9;
    private int _attr10;
    private int _attr11;
    private int _attr12;
    private int _attr13;
    private int _attr14;
    private int _attr15;
    private int _attr16;
    private int _attr17;

    /// <summary>
    /// Field 1, tag 8. Each property setter and Set method in this class clears the cached size, so
    /// ComputeSize stays in step with edits.
    /// </summary>
    public int id {
      get { return _id; }
      set { _id = value; _cachedSize = 0; }
    }

    public string icon {
      get { return _icon; }
      set { _icon = value; _cachedSize = 0; }
    }

    public string name {
      get { return _name; }
      set { _name = value; _cachedSize = 0; }
    }

    public string des {
      get { return _des; }
      set { _des = value; _cachedSize = 0; }
    }

    public GameConstants2.FunctionUnlockType unlock {
      get { return _unlock; }
      set { _unlock = value; _cachedSize = 0; }
    }

    public int lv {
      get { return _lv; }
      set { _lv = value; _cachedSize = 0; }
    }

    public int GetRequiredLevel() {
      return _requiredLevel;
    }

    public void SetRequiredLevel(int value) {
      _requiredLevel = value; _cachedSize = 0;
    }

    public int conAttr1 {
      get { return _conAttr1; }
      set { _conAttr1 = value; _cachedSize = 0; }
    }

    public int conAttr2 {
      get { return _conAttr2; }
      set { _conAttr2 = value; _cachedSize = 0; }
    }

    public int GetAttr3() {
      return _attr3;
    }

    public void SetAttr3(int value) {
      _attr3 = value; _cachedSize = 0;
    }

    public int GetAttr4() {
      return _attr4;
    }

    public void SetAttr4(int value) {
      _attr4 = value; _cachedSize = 0;
    }

    public int GetAttr5() {
      return _attr5;
    }

    public void SetAttr5(int value) {
      _attr5 = value; _cachedSize = 0;
    }

    public int GetAttr6() {
      return _attr6;
    }

    public void SetAttr6(int value) {
      _attr6 = value; _cachedSize = 0;
    }

    public int GetAttr7() {
      return _attr7;
    }

    public void SetAttr7(int value) {
      _attr7 = value; _cachedSize = 0;
    }

    public int GetAttr8() {
      return _attr8;
    }

    public void SetAttr8(int value) {
      _attr8 = value; _cachedSize = 0;
    }

    public int GetAttr9() {
      return _attr9;
    }

    public void SetAttr9(int value) {
      _attr9 = value; _cachedSize = 0;
    }

    public int GetAttr10() {
      return _attr10;
    }

    public void SetAttr10(int value) {
      _attr10 = value; _cachedSize = 0;
    }

    public int GetAttr11() {
      return _attr11;
    }

    public void SetAttr11(int value) {
      _attr11 = value; _cachedSize = 0;
    }

    public int GetAttr12() {
      return _attr12;
    }

    public void SetAttr12(int value) {
      _attr12 = value; _cachedSize = 0;
    }

    public int GetAttr13() {
      return _attr13;
    }

    public void SetAttr13(int value) {
      _attr13 = value; _cachedSize = 0;
    }

    public int GetAttr14() {
      return _attr14;
    }

    public void SetAttr14(int value) {
      _attr14 = value; _cachedSize = 0;
    }

    public int GetAttr15() {
      return _attr15;
    }

    public void SetAttr15(int value) {
      _attr15 = value; _cachedSize = 0;
    }

    public int GetAttr16() {
      return _attr16;
    }

    public void SetAttr16(int value) {
      _attr16 = value; _cachedSize = 0;
    }

    public int GetAttr17() {
      return _attr17;
    }

    public void SetAttr17(int value) {
      _attr17 = value; _cachedSize = 0;
    }

    public GameFunction() {
    }

    /// <summary>
    /// Builds an instance straight from encoded bytes. Fields absent from the data keep their
    /// defaults: zero for integers and the enum, and null for strings.
    /// </summary>
    public GameFunction(byte[] data) {
      Deserialize(data);
    }

    /// <summary>
    /// Adds the tag size and the value size for every field, including zero and empty ones, because
    /// Serialize writes each field unconditionally. The result is stored in _cachedSize, so later
    /// calls return it directly until a setter resets it.
    /// </summary>
    public int ComputeSize() {
      if (_cachedSize == 0) {
        int size = 0;
        size += VarintCodec.VarintSize32(8) + VarintCodec.VarintSize32(id);
        // String tags use kind 2 in the low three bits. 18 is 2 << 3 | 2, which is field 2, the
        // icon. 26 and 34 are fields 3 and 4 in the same way. Integer tags use kind 0.
        size += VarintCodec.VarintSize32(18) + VarintCodec.StringSize(icon);
        size += VarintCodec.VarintSize32(26) + VarintCodec.StringSize(name);
        size += VarintCodec.VarintSize32(34) + VarintCodec.StringSize(des);
        size += VarintCodec.VarintSize32(40) + VarintCodec.VarintSize32((int)unlock);
        size += VarintCodec.VarintSize32(48) + VarintCodec.VarintSize32(lv);
        size += VarintCodec.VarintSize32(56) + VarintCodec.VarintSize32(GetRequiredLevel());
        size += VarintCodec.VarintSize32(64) + VarintCodec.VarintSize32(conAttr1);
        size += VarintCodec.VarintSize32(72) + VarintCodec.VarintSize32(conAttr2);
        size += VarintCodec.VarintSize32(80) + VarintCodec.VarintSize32(GetAttr3());
        size += VarintCodec.VarintSize32(88) + VarintCodec.VarintSize32(GetAttr4());
        size += VarintCodec.VarintSize32(96) + VarintCodec.VarintSize32(GetAttr5());
        size += VarintCodec.VarintSize32(104) + VarintCodec.VarintSize32(GetAttr6());
        size += VarintCodec.VarintSize32(112) + VarintCodec.VarintSize32(GetAttr7());
        size += VarintCodec.VarintSize32(120) + VarintCodec.VarintSize32(GetAttr8());
        // Tags from 128 upward are larger than any of the earlier ones. VarintSize32 is asked for
        // their size rather than a fixed count being assumed, so the sum follows whatever the
        // codec reports.
        size += VarintCodec.VarintSize32(128) + VarintCodec.VarintSize32(GetAttr9());
        size += VarintCodec.VarintSize32(136) + VarintCodec.VarintSize32(GetAttr10());
        size += VarintCodec.VarintSize32(144) + VarintCodec.VarintSize32(GetAttr11());
        size += VarintCodec.VarintSize32(152) + VarintCodec.VarintSize32(GetAttr12());
        size += VarintCodec.VarintSize32(160) + VarintCodec.VarintSize32(GetAttr13());
        size += VarintCodec.VarintSize32(168) + VarintCodec.VarintSize32(GetAttr14());
        size += VarintCodec.VarintSize32(176) + VarintCodec.VarintSize32(GetAttr15());
        size += VarintCodec.VarintSize32(184) + VarintCodec.VarintSize32(GetAttr16());
        size += VarintCodec.VarintSize32(192) + VarintCodec.VarintSize32(GetAttr17());
        // Inside this branch _cachedSize is zero, so the addition works as an assignment of the
        // fresh total.
        _cachedSize += size;
      }
      return _cachedSize;
    }

    /// <summary>
    /// Serializes into a fresh in-memory stream and returns the bytes as a new array.
    /// </summary>
    public byte[] Serialize() {
      MemoryStream stream = new MemoryStream();
      BinaryWriter writer = new BinaryWriter(stream);
      Serialize(writer);
      return stream.ToArray();
    }

    /// <summary>
    /// The tags and values written here match ComputeSize line for line and the cases in
    /// Deserialize. Adding, removing or renumbering a field means editing all three together.
    /// </summary>
    public void Serialize(BinaryWriter writer) {
      VarintCodec.WriteVarint32(writer, 8);
      VarintCodec.WriteVarint32(writer, id);
      // The icon, name and des fields are written through WriteString with tags 18, 26 and 34.
      // Every other field in this method goes through WriteVarint32.
      VarintCodec.WriteVarint32(writer, 18);
      VarintCodec.WriteString(writer, icon);
      VarintCodec.WriteVarint32(writer, 26);
      VarintCodec.WriteString(writer, name);
      VarintCodec.WriteVarint32(writer, 34);
      VarintCodec.WriteString(writer, des);
      // The enum is cast to int, so the stored number is the enum's underlying value.
      VarintCodec.WriteVarint32(writer, 40);
      VarintCodec.WriteVarint32(writer, (int)unlock);
      VarintCodec.WriteVarint32(writer, 48);
      VarintCodec.WriteVarint32(writer, lv);
      VarintCodec.WriteVarint32(writer, 56);
      VarintCodec.WriteVarint32(writer, GetRequiredLevel());
      VarintCodec.WriteVarint32(writer, 64);
      VarintCodec.WriteVarint32(writer, conAttr1);
      VarintCodec.WriteVarint32(writer, 72);
      VarintCodec.WriteVarint32(writer, conAttr2);
      VarintCodec.WriteVarint32(writer, 80);
      VarintCodec.WriteVarint32(writer, GetAttr3());
      VarintCodec.WriteVarint32(writer, 88);
      VarintCodec.WriteVarint32(writer, GetAttr4());
      VarintCodec.WriteVarint32(writer, 96);
      VarintCodec.WriteVarint32(writer, GetAttr5());
      VarintCodec.WriteVarint32(writer, 104);
      VarintCodec.WriteVarint32(writer, GetAttr6());
      VarintCodec.WriteVarint32(writer, 112);
      VarintCodec.WriteVarint32(writer, GetAttr7());
      VarintCodec.WriteVarint32(writer, 120);
      VarintCodec.WriteVarint32(writer, GetAttr8());
      VarintCodec.WriteVarint32(writer, 128);
      VarintCodec.WriteVarint32(writer, GetAttr9());
      VarintCodec.WriteVarint32(writer, 136);
      VarintCodec.WriteVarint32(writer, GetAttr10());
      VarintCodec.WriteVarint32(writer, 144);
      VarintCodec.WriteVarint32(writer, GetAttr11());
      VarintCodec.WriteVarint32(writer, 152);
      VarintCodec.WriteVarint32(writer, GetAttr12());
      VarintCodec.WriteVarint32(writer, 160);
      VarintCodec.WriteVarint32(writer, GetAttr13());
      VarintCodec.WriteVarint32(writer, 168);
      VarintCodec.WriteVarint32(writer, GetAttr14());
      VarintCodec.WriteVarint32(writer, 176);
      VarintCodec.WriteVarint32(writer, GetAttr15());
      VarintCodec.WriteVarint32(writer, 184);
      VarintCodec.WriteVarint32(writer, GetAttr16());
      VarintCodec.WriteVarint32(writer, 192);
      VarintCodec.WriteVarint32(writer, GetAttr17());
    }

    /// <summary>
    /// Uses the length of the whole array as the byte budget for decoding.
    /// </summary>
    public void Deserialize(byte[] data) {
      BinaryReader reader = new BinaryReader(new MemoryStream(data));
      Deserialize(reader, data.Length);
    }

    /// <summary>
    /// remaining starts as the number of bytes this message owns. Every tag read and every value
    /// read subtracts the byte count the codec reports, and decoding stops once the count is zero
    /// or below. Tags may arrive in any order, because each one selects its field through the
    /// switch. A field that appears twice keeps the later value.
    /// </summary>
    public void Deserialize(BinaryReader reader, int remaining) {
      while (remaining > 0) {
        int tag;
        remaining -= VarintCodec.ReadVarint32(reader, out tag);
        int enumValue;
        // The field number is the tag shifted right by three. For example, tag 128 gives 128 >> 3
        // = 16, which lands in case 16 and fills _attr9. The byte cast leaves field numbers 1 to
        // 24 unchanged.
        switch ((byte)(tag >> 3)) {
          case 1:
            remaining -= VarintCodec.ReadVarint32(reader, out _id);
            break;
          case 2:
            remaining -= VarintCodec.ReadString(reader, out _icon);
            break;
          case 3:
            remaining -= VarintCodec.ReadString(reader, out _name);
            break;
          case 4:
            remaining -= VarintCodec.ReadString(reader, out _des);
            break;
          case 5:
            // enumValue is a local scratch integer. It is cast to FunctionUnlockType without a
            // range check, so an integer that names no defined member is still stored.
            remaining -= VarintCodec.ReadVarint32(reader, out enumValue);
            _unlock = (GameConstants2.FunctionUnlockType)enumValue;
            break;
          case 6:
            remaining -= VarintCodec.ReadVarint32(reader, out _lv);
            break;
          case 7:
            remaining -= VarintCodec.ReadVarint32(reader, out _requiredLevel);
            break;
          case 8:
            // conAttr1 and conAttr2 use fields 8 and 9. The attrN fields continue from 10, which
            // is why their names and case numbers differ by seven.
            remaining -= VarintCodec.ReadVarint32(reader, out _conAttr1);
            break;
          case 9:
            remaining -= VarintCodec.ReadVarint32(reader, out _conAttr2);
            break;
          case 10:
            remaining -= VarintCodec.ReadVarint32(reader, out _attr3);
            break;
          case 11:
            remaining -= VarintCodec.ReadVarint32(reader, out _attr4);
            break;
          case 12:
            remaining -= VarintCodec.ReadVarint32(reader, out _attr5);
            break;
          case 13:
            remaining -= VarintCodec.ReadVarint32(reader, out _attr6);
            break;
          case 14:
            remaining -= VarintCodec.ReadVarint32(reader, out _attr7);
            break;
          case 15:
            remaining -= VarintCodec.ReadVarint32(reader, out _attr8);
            break;
          case 16:
            remaining -= VarintCodec.ReadVarint32(reader, out _attr9);
            break;
          case 17:
            remaining -= VarintCodec.ReadVarint32(reader, out _attr10);
            break;
          case 18:
            remaining -= VarintCodec.ReadVarint32(reader, out _attr11);
            break;
          case 19:
            remaining -= VarintCodec.ReadVarint32(reader, out _attr12);
            break;
          case 20:
            remaining -= VarintCodec.ReadVarint32(reader, out _attr13);
            break;
          case 21:
            remaining -= VarintCodec.ReadVarint32(reader, out _attr14);
            break;
          case 22:
            remaining -= VarintCodec.ReadVarint32(reader, out _attr15);
            break;
          case 23:
            remaining -= VarintCodec.ReadVarint32(reader, out _attr16);
            break;
          case 24:
            // Field 24, from tag 192, is the last field this switch recognises.
            remaining -= VarintCodec.ReadVarint32(reader, out _attr17);
            break;
        }
      }
    }
  }
  #endregion

}
