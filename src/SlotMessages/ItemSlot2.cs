/*
 * Holds a slot record of two varint ints and a nested DurationMessage, the nested one carried as a
 * length-prefixed field 3 within the same tag/value stream. CalculateSize and WriteTo ask the
 * DurationMessage for its encoded size to write the prefix, after which WriteTo lets it serialize
 * itself into the shared writer; MergeFrom reads the prefix and hands that many bytes to a new
 * DurationMessage.
 */
using System.IO;
using App.Net.Codec;
using App.Net.Timing;

namespace SlotMessages {
  public class ItemSlot2 : Runtime2.MessageBase {
    private int cachedSize;
    private int slotIndex;
    private int count;
    /// <summary>
    /// Null until SetDetail or a field 3 in MergeFrom supplies one; CalculateSize and WriteTo
    /// dereference it, so calling them while it is null throws NullReferenceException.
    /// </summary>
    private DurationMessage detail;

    public int GetSlotIndex() {
      return slotIndex;
    }
    public void SetSlotIndex(int value) {
      slotIndex = value;
      cachedSize = 0;
    }
    public int GetCount() {
      return count;
    }
    public void SetCount(int value) {
      count = value;
      cachedSize = 0;
    }
    public DurationMessage GetDetail() {
      return detail;
    }
    public void SetDetail(DurationMessage value) {
      detail = value;
      cachedSize = 0;
    }

    public ItemSlot2() {
      Bootstrapper.Bootstrap3.EnsureInitialized();
    }
    public ItemSlot2(byte[] data) {
      Bootstrapper.Bootstrap3.EnsureInitialized();
      MergeFrom(data);
    }

    public int CalculateSize() {
      if (cachedSize == 0) {
        cachedSize += VarintCodec.VarintSize32(8);
        cachedSize += VarintCodec.VarintSize32(GetSlotIndex());
        cachedSize += VarintCodec.VarintSize32(16);
        cachedSize += VarintCodec.VarintSize32(GetCount());
        // 26 = 3 << 3 | 2: field 3 is length-delimited, so its size is the prefix varint plus the
        // nested bytes.
        cachedSize += VarintCodec.VarintSize32(26);
        cachedSize += VarintCodec.VarintSize32(GetDetail().GetEncodedSize());
        cachedSize += GetDetail().GetEncodedSize();
      }
      return cachedSize;
    }

    public byte[] ToByteArray() {
      MemoryStream stream = new MemoryStream();
      BinaryWriter writer = new BinaryWriter(stream);
      WriteTo(writer);
      return stream.ToArray();
    }

    public void WriteTo(BinaryWriter writer) {
      VarintCodec.WriteVarint32(writer, 8);
      VarintCodec.WriteVarint32(writer, GetSlotIndex());
      VarintCodec.WriteVarint32(writer, 16);
      VarintCodec.WriteVarint32(writer, GetCount());
      VarintCodec.WriteVarint32(writer, 26);
      // The prefix must come before Serialize so a reader knows how many bytes belong to the
      // nested message.
      VarintCodec.WriteVarint32(writer, GetDetail().GetEncodedSize());
      GetDetail().Serialize(writer);
    }

    public void MergeFrom(byte[] data) {
      BinaryReader reader = new BinaryReader(new MemoryStream(data));
      MergeFrom(reader, data.Length);
    }

    public void MergeFrom(BinaryReader reader, int length) {
      while (length > 0) {
        int tag;
        length -= VarintCodec.ReadVarint32(reader, out tag);
        int detailLength;
        switch ((byte)(tag >> 3)) {
        case 1:
          length -= VarintCodec.ReadVarint32(reader, out slotIndex);
          break;
        case 2:
          length -= VarintCodec.ReadVarint32(reader, out count);
          break;
        case 3:
          length -= VarintCodec.ReadVarint32(reader, out detailLength);
          // Each field 3 builds a fresh DurationMessage, replacing any earlier one instead of
          // merging into it.
          detail = new DurationMessage();
          detail.Deserialize(reader, detailLength);
          // The outer budget drops by the declared nested length, not by a count returned from
          // Deserialize.
          length -= detailLength;
          break;
        }
      }
    }
  }
}
