/*
 * Carries an id and an amount as two varint fields, keys 8 and 16, and converts them to and from
 * the tagged binary layout. Setters and ReadFields both clear cachedSize, so ComputeSize
 * recomputes after any change.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using System.IO;
using App.Net.Codec;
using Runtime2;

namespace Messages.Counters {

  public class IdAmountRecord : MessageBase {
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

    public IdAmountRecord() {
    }

    public IdAmountRecord(byte[] data) {
      Deserialize(data);
    }

    public int ComputeSize() {
      if (cachedSize == 0) {
        // 16 = 2 << 3 | 0, which is field 2 as a varint; ComputeSize and WriteFields must keep the
        // same keys and order.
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
      // An empty array gives a zero budget, so no field is read and both values stay as they were.
      ReadFields(reader, data.Length);
    }

    /// <summary>
    /// Fields are chosen by tag &gt;&gt; 3; the wire type (tag &amp; 7) only tells how another field's value
    /// is skipped. A later duplicate overwrites the earlier value.
    /// The loop ends once the byte budget reaches zero or below.
    /// </summary>
    public void ReadFields(BinaryReader reader, int remaining) {
      // The out reads below write the backing fields directly rather than through the setters, so
      // the cached size is cleared once here instead.
      cachedSize = 0;
      while (remaining > 0) {
        int tag;
        remaining -= VarintCodec.ReadVarint32(reader, out tag);
        byte fieldNumber = (byte)(tag >> 3);
        switch (fieldNumber) {
          case 1:
            remaining -= VarintCodec.ReadVarint32(reader, out idValue);
            break;
          case 2:
            remaining -= VarintCodec.ReadVarint32(reader, out amountValue);
            break;
          default:
            // Key 24, for example, gives field 3 with wire type 0, and its varint is read into
            // length and discarded. Key 26 gives wire type 2, so the varint read is a byte count
            // that is then skipped, which lowers remaining by the prefix plus the length.
            int wireType = tag & 7, length;
            if (wireType == 0) {
              remaining -= VarintCodec.ReadVarint32(reader, out length);
            } else if (wireType == 1) {
              reader.ReadBytes(8);
              remaining -= 8;
            } else if (wireType == 2) {
              remaining -= VarintCodec.ReadVarint32(reader, out length);
              reader.ReadBytes(length);
              remaining -= length;
            } else if (wireType == 5) {
              reader.ReadBytes(4);
              remaining -= 4;
            }
            break;
        }
      }
    }
  }

}

#endregion Designer generated code
