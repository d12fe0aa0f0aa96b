/*
 * Holds three ints (id, rmb and tier) as varint fields 1 to 3 under tags 8, 16 and 24, and
 * converts them to and from bytes with the same cached-size, write and merge pattern as the other
 * messages.
 */
using System.IO;
using App.Net.Codec;

namespace PriceMessages {
  public class PriceTier : Runtime2.MessageBase {
    /// <summary>
    /// Zeroed by each setter; CalculateSize recomputes only while it is 0.
    /// </summary>
    private int cachedSize;
    private int idValue;
    private int rmbValue;
    private int tier;

    public int id {
      get { return idValue; }
      set {
        idValue = value;
        cachedSize = 0;
      }
    }
    public int rmb {
      get { return rmbValue; }
      set {
        rmbValue = value;
        cachedSize = 0;
      }
    }
    public int GetTier() {
      return tier;
    }
    public void SetTier(int value) {
      tier = value;
      cachedSize = 0;
    }

    public PriceTier() {
      Bootstrapper.Bootstrap3.EnsureInitialized();
    }
    public PriceTier(byte[] data) {
      Bootstrapper.Bootstrap3.EnsureInitialized();
      MergeFrom(data);
    }

    public int CalculateSize() {
      if (cachedSize == 0) {
        cachedSize += VarintCodec.VarintSize32(8);
        cachedSize += VarintCodec.VarintSize32(id);
        // 16 = 2 << 3 | 0: field 2 is a varint here, where ChapterNote's field 2 is a string under
        // 18.
        cachedSize += VarintCodec.VarintSize32(16);
        cachedSize += VarintCodec.VarintSize32(rmb);
        cachedSize += VarintCodec.VarintSize32(24);
        cachedSize += VarintCodec.VarintSize32(GetTier());
      }
      return cachedSize;
    }

    public byte[] ToByteArray() {
      MemoryStream stream = new MemoryStream();
      BinaryWriter writer = new BinaryWriter(stream);
      WriteTo(writer);
      return stream.ToArray();
    }

    /// <summary>
    /// Every field is written, zero or not, in the order CalculateSize counts them.
    /// </summary>
    public void WriteTo(BinaryWriter writer) {
      VarintCodec.WriteVarint32(writer, 8);
      VarintCodec.WriteVarint32(writer, id);
      VarintCodec.WriteVarint32(writer, 16);
      VarintCodec.WriteVarint32(writer, rmb);
      VarintCodec.WriteVarint32(writer, 24);
      VarintCodec.WriteVarint32(writer, GetTier());
    }

    public void MergeFrom(byte[] data) {
      BinaryReader reader = new BinaryReader(new MemoryStream(data));
      MergeFrom(reader, data.Length);
    }

    /// <summary>
    /// Consumes tag/value pairs until the length budget reaches 0 or below, assigning each
    /// recognised field number straight into its backing field.
    /// </summary>
    public void MergeFrom(BinaryReader reader, int length) {
      while (length > 0) {
        int tag;
        length -= VarintCodec.ReadVarint32(reader, out tag);
        // Tag 24 gives 24 >> 3 = 3, which reads tier.
        switch ((byte)(tag >> 3)) {
        case 1:
          length -= VarintCodec.ReadVarint32(reader, out idValue);
          break;
        case 2:
          length -= VarintCodec.ReadVarint32(reader, out rmbValue);
          break;
        case 3:
          length -= VarintCodec.ReadVarint32(reader, out tier);
          break;
        }
      }
    }
  }
}
