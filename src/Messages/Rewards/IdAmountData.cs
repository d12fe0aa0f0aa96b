/*
 * Carries an id and an amount as varint fields 1 and 2, under keys 8 and 16, and converts them to
 * and from bytes. Setters reset cachedSize so ComputeSize recomputes after a change, and
 * ReadFields writes the values straight into the backing fields.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using System.IO;
using App.Net.Codec;
using Runtime2;

namespace Messages.Rewards {

  public class IdAmountData : MessageBase {
    private int cachedSize;
    private int idValue;
    private int amountValue;

    public int id {
      get { return idValue; }
      set {
        idValue = value;
        cachedSize = 0;
      }
    }

    public int Amount {
      get { return amountValue; }
      set {
        amountValue = value;
        cachedSize = 0;
      }
    }

    public IdAmountData() {
    }

    public IdAmountData(byte[] data) {
      Deserialize(data);
    }

    /// <summary>
    /// Sums key and value lengths for both fields, always including both, in the same order as
    /// WriteFields.
    /// </summary>
    public int ComputeSize() {
      if (cachedSize == 0) {
        cachedSize += VarintCodec.VarintSize32(8);
        cachedSize += VarintCodec.VarintSize32(id);
        cachedSize += VarintCodec.VarintSize32(16);
        cachedSize += VarintCodec.VarintSize32(Amount);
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
      VarintCodec.WriteVarint32(writer, id);
      VarintCodec.WriteVarint32(writer, 16);
      VarintCodec.WriteVarint32(writer, Amount);
    }

    public void Deserialize(byte[] data) {
      BinaryReader reader = new BinaryReader(new MemoryStream(data));
      ReadFields(reader, data.Length);
    }

    /// <summary>
    /// Each codec read returns the bytes it consumed, which are subtracted from remaining. An empty
    /// array skips the loop, and a repeated key keeps its last value.
    /// </summary>
    public void ReadFields(BinaryReader reader, int remaining) {
      while (remaining > 0) {
        int tag;
        remaining -= VarintCodec.ReadVarint32(reader, out tag);
        // Key 16 gives 16 >> 3 = 2, the amount.
        byte fieldNumber = (byte)(tag >> 3);
        switch (fieldNumber) {
          case 1:
            remaining -= VarintCodec.ReadVarint32(reader, out idValue);
            break;
          case 2:
            remaining -= VarintCodec.ReadVarint32(reader, out amountValue);
            break;
        }
      }
    }
  }

}

#endregion Designer generated code
