/*
 * Holds one achievement record and converts it to and from a compact binary form built from
 * varint-encoded tags and values. The setters store a value and clear a cached byte count.
 * ComputeSize rebuilds that count on demand by adding up the size of every tag and value.
 * Serialize writes all fourteen fields in field-number order. Deserialize reads tags until its
 * byte budget runs out and sends each value to a backing field chosen by the tag's field number.
 */
using System.IO;
using App.Net.Codec;
using GameDefinitions;
namespace App.Achievements {
  #region Messages

  public class Achievement : Runtime2.MessageBase {

    /// <summary>
    /// Zero means the size has not been computed yet. Every setter resets it to zero so the next
    /// ComputeSize call recounts. Deserialize writes the backing fields directly and leaves this
    /// value as it was.
    /// </summary>
    private int _cachedSize;
    private int _number;
    /// <summary>
    /// Kept as an enum in memory. It is written and read as a plain integer through a cast, so its
    /// numeric value is what goes on the wire.
    /// </summary>
    private GameConstants2.ConditionType _condition;
    private int _conditionValue;
    private GameConstants2.RewardType _reward;
    private int _rewardValue;
    private string _title;
    private string _icon1;
    private string _extraText1;
    private string _extraText2;
    private string _extraText3;
    private string _extraText4;
    private string _extraText5;
    private string _extraText6;
    private string _extraText7;

    /// <summary>
    /// Field 1 on the wire, with tag 8. Like every setter in this class, assigning it clears the
    /// cached size.
    /// </summary>
    public int number {
      get { return _number; }
      set { _number = value; _cachedSize = 0; }
    }

    public GameConstants2.ConditionType GetCondition() {
      return _condition;
    }

    public void SetCondition(GameConstants2.ConditionType value) {
      _condition = value; _cachedSize = 0;
    }

    public int GetConditionValue() {
      return _conditionValue;
    }

    public void SetConditionValue(int value) {
      _conditionValue = value; _cachedSize = 0;
    }

    public GameConstants2.RewardType GetReward() {
      return _reward;
    }

    public void SetReward(GameConstants2.RewardType value) {
      _reward = value; _cachedSize = 0;
    }

    public int GetRewardValue() {
      return _rewardValue;
    }

    public void SetRewardValue(int value) {
      _rewardValue = value; _cachedSize = 0;
    }

    public string GetTitle() {
      return _title;
    }

    public void SetTitle(string value) {
      _title = value; _cachedSize = 0;
    }

    public string icon1 {
      get { return _icon1; }
      set { _icon1 = value; _cachedSize = 0; }
    }

    public string GetExtraText1() {
      return _extraText1;
    }

    public void SetExtraText1(string value) {
      _extraText1 = value; _cachedSize = 0;
    }

    public string GetExtraText2() {
      return _extraText2;
    }

    public void SetExtraText2(string value) {
      _extraText2 = value; _cachedSize = 0;
    }

    public string GetExtraText3() {
      return _extraText3;
    }

    public void SetExtraText3(string value) {
      _extraText3 = value; _cachedSize = 0;
    }

    public string GetExtraText4() {
      return _extraText4;
    }

    public void SetExtraText4(string value) {
      _extraText4 = value; _cachedSize = 0;
    }

    public string GetExtraText5() {
      return _extraText5;
    }

    public void SetExtraText5(string value) {
      _extraText5 = value; _cachedSize = 0;
    }

    public string GetExtraText6() {
      return _extraText6;
    }

    public void SetExtraText6(string value) {
      _extraText6 = value; _cachedSize = 0;
    }

    public string GetExtraText7() {
      return _extraText7;
    }

    public void SetExtraText7(string value) {
      _extraText7 = value; _cachedSize = 0;
    }

    public Achievement() {
    }

    /// <summary>
    /// Decodes the whole array into a new instance. Fields whose numbers never appear in the data
    /// keep their default values.
    /// </summary>
    public Achievement(byte[] data) {
      Deserialize(data);
    }

    /// <summary>
    /// Adds, for each field, the size of its tag plus the size of its encoded value. Default and
    /// empty values are counted as well, because Serialize writes every field unconditionally. The
    /// total is kept in _cachedSize and returned without recounting until a setter clears it.
    /// </summary>
    public int ComputeSize() {
      if (_cachedSize == 0) {
        int size = 0;
        size += VarintCodec.VarintSize32(8) + VarintCodec.VarintSize32(number);
        size += VarintCodec.VarintSize32(16) + VarintCodec.VarintSize32((int)GetCondition());
        size += VarintCodec.VarintSize32(24) + VarintCodec.VarintSize32(GetConditionValue());
        size += VarintCodec.VarintSize32(32) + VarintCodec.VarintSize32((int)GetReward());
        size += VarintCodec.VarintSize32(40) + VarintCodec.VarintSize32(GetRewardValue());
        // A tag packs the field number into the bits above the low three, and the low bits mark
        // the kind of value. For example, 50 is 6 << 3 | 2, which is field 6, the title, with 2
        // marking a string. The integer fields above use 0, so 8 is 1 << 3.
        size += VarintCodec.VarintSize32(50) + VarintCodec.StringSize(GetTitle());
        size += VarintCodec.VarintSize32(58) + VarintCodec.StringSize(icon1);
        size += VarintCodec.VarintSize32(66) + VarintCodec.StringSize(GetExtraText1());
        size += VarintCodec.VarintSize32(74) + VarintCodec.StringSize(GetExtraText2());
        size += VarintCodec.VarintSize32(82) + VarintCodec.StringSize(GetExtraText3());
        size += VarintCodec.VarintSize32(90) + VarintCodec.StringSize(GetExtraText4());
        size += VarintCodec.VarintSize32(98) + VarintCodec.StringSize(GetExtraText5());
        size += VarintCodec.VarintSize32(106) + VarintCodec.StringSize(GetExtraText6());
        size += VarintCodec.VarintSize32(114) + VarintCodec.StringSize(GetExtraText7());
        // _cachedSize is zero inside this branch, so adding to it is the same as assigning the new
        // total.
        _cachedSize += size;
      }
      return _cachedSize;
    }

    /// <summary>
    /// Writes through a BinaryWriter into an in-memory stream and returns a copy of the bytes
    /// written.
    /// </summary>
    public byte[] Serialize() {
      MemoryStream stream = new MemoryStream();
      BinaryWriter writer = new BinaryWriter(stream);
      Serialize(writer);
      return stream.ToArray();
    }

    /// <summary>
    /// Emits the same tags and values, in the same order, that ComputeSize adds up. A change to a
    /// tag or field here must be made there, and in Deserialize, to keep all three in step.
    /// </summary>
    public void Serialize(BinaryWriter writer) {
      VarintCodec.WriteVarint32(writer, 8);
      VarintCodec.WriteVarint32(writer, number);
      VarintCodec.WriteVarint32(writer, 16);
      VarintCodec.WriteVarint32(writer, (int)GetCondition());
      VarintCodec.WriteVarint32(writer, 24);
      VarintCodec.WriteVarint32(writer, GetConditionValue());
      VarintCodec.WriteVarint32(writer, 32);
      VarintCodec.WriteVarint32(writer, (int)GetReward());
      VarintCodec.WriteVarint32(writer, 40);
      VarintCodec.WriteVarint32(writer, GetRewardValue());
      VarintCodec.WriteVarint32(writer, 50);
      VarintCodec.WriteString(writer, GetTitle());
      VarintCodec.WriteVarint32(writer, 58);
      VarintCodec.WriteString(writer, icon1);
      VarintCodec.WriteVarint32(writer, 66);
      VarintCodec.WriteString(writer, GetExtraText1());
      VarintCodec.WriteVarint32(writer, 74);
      VarintCodec.WriteString(writer, GetExtraText2());
      VarintCodec.WriteVarint32(writer, 82);
      VarintCodec.WriteString(writer, GetExtraText3());
      VarintCodec.WriteVarint32(writer, 90);
      VarintCodec.WriteString(writer, GetExtraText4());
      VarintCodec.WriteVarint32(writer, 98);
      VarintCodec.WriteString(writer, GetExtraText5());
      VarintCodec.WriteVarint32(writer, 106);
      VarintCodec.WriteString(writer, GetExtraText6());
      VarintCodec.WriteVarint32(writer, 114);
      VarintCodec.WriteString(writer, GetExtraText7());
    }

    /// <summary>
    /// Uses the array length as the byte budget, so decoding stops at the end of the input.
    /// </summary>
    public void Deserialize(byte[] data) {
      BinaryReader reader = new BinaryReader(new MemoryStream(data));
      Deserialize(reader, data.Length);
    }

    /// <summary>
    /// remaining is the number of bytes this message may use. Each codec read returns how many
    /// bytes it consumed, and that count is subtracted. The loop ends once the budget reaches zero
    /// or goes below it. A caller embedding this message in a larger stream therefore passes only
    /// this message's length.
    /// </summary>
    public void Deserialize(BinaryReader reader, int remaining) {
      while (remaining > 0) {
        int tag;
        remaining -= VarintCodec.ReadVarint32(reader, out tag);
        int enumValue;
        // Shifting right by three drops the kind bits and leaves the field number. For example,
        // tag 58 gives 58 >> 3 = 7, which selects icon1. The byte cast keeps the low eight bits,
        // which covers field numbers 1 to 14 unchanged.
        switch ((byte)(tag >> 3)) {
          case 1:
            remaining -= VarintCodec.ReadVarint32(reader, out _number);
            break;
          case 2:
            // enumValue is scratch space shared by both enum fields. The cast to the enum type
            // accepts any integer, whether or not it names a defined member.
            remaining -= VarintCodec.ReadVarint32(reader, out enumValue);
            _condition = (GameConstants2.ConditionType)enumValue;
            break;
          case 3:
            remaining -= VarintCodec.ReadVarint32(reader, out _conditionValue);
            break;
          case 4:
            remaining -= VarintCodec.ReadVarint32(reader, out enumValue);
            _reward = (GameConstants2.RewardType)enumValue;
            break;
          case 5:
            remaining -= VarintCodec.ReadVarint32(reader, out _rewardValue);
            break;
          case 6:
            remaining -= VarintCodec.ReadString(reader, out _title);
            break;
          case 7:
            remaining -= VarintCodec.ReadString(reader, out _icon1);
            break;
          case 8:
            remaining -= VarintCodec.ReadString(reader, out _extraText1);
            break;
          case 9:
            remaining -= VarintCodec.ReadString(reader, out _extraText2);
            break;
          case 10:
            remaining -= VarintCodec.ReadString(reader, out _extraText3);
            break;
          case 11:
            remaining -= VarintCodec.ReadString(reader, out _extraText4);
            break;
          case 12:
            remaining -= VarintCodec.ReadString(reader, out _extraText5);
            break;
          case 13:
            remaining -= VarintCodec.ReadString(reader, out _extraText6);
            break;
          case 14:
            remaining -= VarintCodec.ReadString(reader, out _extraText7);
            break;
        }
      }
    }
  }
  #endregion

}
