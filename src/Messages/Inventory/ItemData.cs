/*
 * Carries ten integer fields, numbered 1 to 10, and converts them to and from a tagged binary
 * layout. Every value is a varint preceded by its key (field number << 3), so the keys are the
 * multiples of 8 from 8 to 80. WriteFields emits all ten in field order, and ComputeSize sums the
 * same keys and values. Each setter clears cachedSize so that the next ComputeSize call rebuilds
 * the total. Deserialize hands the whole array to ReadFields, which assigns each value by field
 * number into the backing fields.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using System.IO;
using App.Net.Codec;
using Runtime2;

namespace Messages.Inventory {

  public class ItemData : MessageBase {
    /// <summary>
    /// Zero marks the total as not yet computed; ComputeSize fills it and every setter clears it.
    /// </summary>
    private int cachedSize;
    private int firstValue;
    private int secondValue;
    private int typeValue;
    private int itemIdValue;
    private int thirdValue;
    private int fourthValue;
    private int fifthValue;
    private int sixthValue;
    private int seventhValue;
    private int eighthValue;

    public int GetFirstValue() {
      return firstValue;
    }

    public void SetFirstValue(int value) {
      firstValue = value;
      cachedSize = 0;
    }

    public int GetSecondValue() {
      return secondValue;
    }

    public void SetSecondValue(int value) {
      secondValue = value;
      cachedSize = 0;
    }

    public int type {
      get { return typeValue; }
      set {
        typeValue = value;
        cachedSize = 0;
      }
    }

    public int itemId {
      get { return itemIdValue; }
      set {
        itemIdValue = value;
        cachedSize = 0;
      }
    }

    public int GetThirdValue() {
      return thirdValue;
    }

    public void SetThirdValue(int value) {
      thirdValue = value;
      cachedSize = 0;
    }

    public int GetFourthValue() {
      return fourthValue;
    }

    public void SetFourthValue(int value) {
      fourthValue = value;
      cachedSize = 0;
    }

    public int GetFifthValue() {
      return fifthValue;
    }

    public void SetFifthValue(int value) {
      fifthValue = value;
      cachedSize = 0;
    }

    public int GetSixthValue() {
      return sixthValue;
    }

    public void SetSixthValue(int value) {
      sixthValue = value;
      cachedSize = 0;
    }

    public int GetSeventhValue() {
      return seventhValue;
    }

    public void SetSeventhValue(int value) {
      seventhValue = value;
      cachedSize = 0;
    }

    public int GetEighthValue() {
      return eighthValue;
    }

    public void SetEighthValue(int value) {
      eighthValue = value;
      cachedSize = 0;
    }

    public ItemData() {
    }

    public ItemData(byte[] data) {
      Deserialize(data);
    }

    /// <summary>
    /// Adds key and value lengths for all ten fields whatever their values, so a zero field still
    /// counts its key and value; the total stays cached until a setter runs.
    /// </summary>
    public int ComputeSize() {
      if (cachedSize == 0) {
        cachedSize += VarintCodec.VarintSize32(8);
        cachedSize += VarintCodec.VarintSize32(GetFirstValue());
        cachedSize += VarintCodec.VarintSize32(16);
        cachedSize += VarintCodec.VarintSize32(GetSecondValue());
        // Key 24 is 3 << 3 with wire type 0, the type property; key 32 below is field 4, itemId.
        cachedSize += VarintCodec.VarintSize32(24);
        cachedSize += VarintCodec.VarintSize32(type);
        cachedSize += VarintCodec.VarintSize32(32);
        cachedSize += VarintCodec.VarintSize32(itemId);
        cachedSize += VarintCodec.VarintSize32(40);
        cachedSize += VarintCodec.VarintSize32(GetThirdValue());
        cachedSize += VarintCodec.VarintSize32(48);
        cachedSize += VarintCodec.VarintSize32(GetFourthValue());
        cachedSize += VarintCodec.VarintSize32(56);
        cachedSize += VarintCodec.VarintSize32(GetFifthValue());
        cachedSize += VarintCodec.VarintSize32(64);
        cachedSize += VarintCodec.VarintSize32(GetSixthValue());
        cachedSize += VarintCodec.VarintSize32(72);
        cachedSize += VarintCodec.VarintSize32(GetSeventhValue());
        // Key 80 is field 10 (80 >> 3), the last field ReadFields handles.
        cachedSize += VarintCodec.VarintSize32(80);
        cachedSize += VarintCodec.VarintSize32(GetEighthValue());
      }
      return cachedSize;
    }

    public byte[] ToBytes() {
      MemoryStream stream = new MemoryStream();
      BinaryWriter writer = new BinaryWriter(stream);
      WriteFields(writer);
      return stream.ToArray();
    }

    /// <summary>
    /// The order and keys here must match ComputeSize, and the field numbers must match the cases
    /// in ReadFields, or a round trip puts values into the wrong members.
    /// </summary>
    public void WriteFields(BinaryWriter writer) {
      VarintCodec.WriteVarint32(writer, 8);
      VarintCodec.WriteVarint32(writer, GetFirstValue());
      VarintCodec.WriteVarint32(writer, 16);
      VarintCodec.WriteVarint32(writer, GetSecondValue());
      VarintCodec.WriteVarint32(writer, 24);
      VarintCodec.WriteVarint32(writer, type);
      VarintCodec.WriteVarint32(writer, 32);
      VarintCodec.WriteVarint32(writer, itemId);
      VarintCodec.WriteVarint32(writer, 40);
      VarintCodec.WriteVarint32(writer, GetThirdValue());
      VarintCodec.WriteVarint32(writer, 48);
      VarintCodec.WriteVarint32(writer, GetFourthValue());
      VarintCodec.WriteVarint32(writer, 56);
      VarintCodec.WriteVarint32(writer, GetFifthValue());
      VarintCodec.WriteVarint32(writer, 64);
      VarintCodec.WriteVarint32(writer, GetSixthValue());
      VarintCodec.WriteVarint32(writer, 72);
      VarintCodec.WriteVarint32(writer, GetSeventhValue());
      VarintCodec.WriteVarint32(writer, 80);
      VarintCodec.WriteVarint32(writer, GetEighthValue());
    }

    /// <summary>
    /// The array length is the byte budget for ReadFields; an empty array reads nothing and keeps
    /// the current values.
    /// </summary>
    public void Deserialize(byte[] data) {
      BinaryReader reader = new BinaryReader(new MemoryStream(data));
      ReadFields(reader, data.Length);
    }

    /// <summary>
    /// Each iteration reads a key, takes field = key &gt;&gt; 3, and reads a varint into the
    /// matching backing field; the byte counts the codec returns are subtracted from remaining
    /// until it reaches zero or below.
    /// </summary>
    public void ReadFields(BinaryReader reader, int remaining) {
      while (remaining > 0) {
        int tag;
        remaining -= VarintCodec.ReadVarint32(reader, out tag);
        // For example, key 40 gives 40 >> 3 = 5, which lands in thirdValue. Fields 5 to 10 hold
        // the third to eighth values because type and itemId take fields 3 and 4.
        byte fieldNumber = (byte)(tag >> 3);
        switch (fieldNumber) {
          case 1:
            remaining -= VarintCodec.ReadVarint32(reader, out firstValue);
            break;
          case 2:
            remaining -= VarintCodec.ReadVarint32(reader, out secondValue);
            break;
          case 3:
            remaining -= VarintCodec.ReadVarint32(reader, out typeValue);
            break;
          case 4:
            // A repeated key overwrites the earlier value, so only the last occurrence is kept.
            remaining -= VarintCodec.ReadVarint32(reader, out itemIdValue);
            break;
          case 5:
            remaining -= VarintCodec.ReadVarint32(reader, out thirdValue);
            break;
          case 6:
            remaining -= VarintCodec.ReadVarint32(reader, out fourthValue);
            break;
          case 7:
            remaining -= VarintCodec.ReadVarint32(reader, out fifthValue);
            break;
          case 8:
            remaining -= VarintCodec.ReadVarint32(reader, out sixthValue);
            break;
          case 9:
            remaining -= VarintCodec.ReadVarint32(reader, out seventhValue);
            break;
          case 10:
            remaining -= VarintCodec.ReadVarint32(reader, out eighthValue);
            break;
        }
      }
    }
  }

}

#endregion Designer generated code
