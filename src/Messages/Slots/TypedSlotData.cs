/*
 * Stores a type and two integers as varint fields 1 to 3, under keys 8, 16 and 24 (field << 3),
 * and converts them to and from bytes. Setters clear cachedSize so ComputeSize recomputes, and
 * WriteFields writes all three fields in field order. ReadFields fills the backing fields by field
 * number until its byte budget is spent.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using System.IO;
using App.Net.Codec;
using Runtime2;

namespace Messages.Slots {

  public class TypedSlotData : MessageBase {
    private int cachedSize;
    private int typeValue;
    private int firstValue;
    private int secondValue;

    public int type {
      get { return typeValue; }
      set {
        typeValue = value;
        cachedSize = 0;
      }
    }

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

    public TypedSlotData() {
    }

    public TypedSlotData(byte[] data) {
      Deserialize(data);
    }

    /// <summary>
    /// Counts keys and values for all three fields, zeros included, in WriteFields order; the total
    /// is cached until a setter clears it.
    /// </summary>
    public int ComputeSize() {
      if (cachedSize == 0) {
        cachedSize += VarintCodec.VarintSize32(8);
        cachedSize += VarintCodec.VarintSize32(type);
        cachedSize += VarintCodec.VarintSize32(16);
        cachedSize += VarintCodec.VarintSize32(GetFirstValue());
        cachedSize += VarintCodec.VarintSize32(24);
        cachedSize += VarintCodec.VarintSize32(GetSecondValue());
      }
      return cachedSize;
    }

    public byte[] ToBytes() {
      MemoryStream stream = new MemoryStream();
      BinaryWriter writer = new BinaryWriter(stream);
      WriteFields(writer);
      return stream.ToArray();
    }

    public void WriteFields(BinaryWriter writer) {
      VarintCodec.WriteVarint32(writer, 8);
      VarintCodec.WriteVarint32(writer, type);
      VarintCodec.WriteVarint32(writer, 16);
      VarintCodec.WriteVarint32(writer, GetFirstValue());
      VarintCodec.WriteVarint32(writer, 24);
      VarintCodec.WriteVarint32(writer, GetSecondValue());
    }

    /// <summary>
    /// Uses the array length as the budget; an empty array reads nothing and leaves the fields as
    /// they were.
    /// </summary>
    public void Deserialize(byte[] data) {
      BinaryReader reader = new BinaryReader(new MemoryStream(data));
      ReadFields(reader, data.Length);
    }

    public void ReadFields(BinaryReader reader, int remaining) {
      while (remaining > 0) {
        int tag;
        remaining -= VarintCodec.ReadVarint32(reader, out tag);
        // Key 24 gives 24 >> 3 = 3, which stores into secondValue, while field 2 holds firstValue.
        // A repeated key keeps its last value.
        byte fieldNumber = (byte)(tag >> 3);
        switch (fieldNumber) {
          case 1:
            remaining -= VarintCodec.ReadVarint32(reader, out typeValue);
            break;
          case 2:
            remaining -= VarintCodec.ReadVarint32(reader, out firstValue);
            break;
          case 3:
            remaining -= VarintCodec.ReadVarint32(reader, out secondValue);
            break;
        }
      }
    }
  }

}

#endregion Designer generated code
