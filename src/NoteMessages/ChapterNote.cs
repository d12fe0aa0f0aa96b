/*
 * Holds a three-field note record (int id, string des and int priority), encodes it as tag/value
 * pairs under tags 8, 18 and 24, and decodes that layout back with MergeFrom; setters zero
 * cachedSize so CalculateSize recounts after any change.
 */
using System.IO;
using App.Net.Codec;

namespace NoteMessages {
  public class ChapterNote : Runtime2.MessageBase {
    /// <summary>
    /// 0 marks the size as stale; otherwise it holds the last total from CalculateSize.
    /// </summary>
    private int cachedSize;
    private int idValue;
    private string desValue;
    private int priority;

    public int id {
      get { return idValue; }
      set {
        idValue = value;
        cachedSize = 0;
      }
    }
    public string des {
      get { return desValue; }
      set {
        desValue = value;
        cachedSize = 0;
      }
    }
    public int GetPriority() {
      return priority;
    }
    public void SetPriority(int value) {
      priority = value;
      cachedSize = 0;
    }

    public ChapterNote() {
      Bootstrapper.Bootstrap3.EnsureInitialized();
    }
    public ChapterNote(byte[] data) {
      Bootstrapper.Bootstrap3.EnsureInitialized();
      MergeFrom(data);
    }

    public int CalculateSize() {
      if (cachedSize == 0) {
        cachedSize += VarintCodec.VarintSize32(8);
        cachedSize += VarintCodec.VarintSize32(id);
        cachedSize += VarintCodec.VarintSize32(18);
        cachedSize += VarintCodec.StringSize(des);
        // Tag 24 is 3 << 3 with wire type 0, so priority is varint field 3.
        cachedSize += VarintCodec.VarintSize32(24);
        cachedSize += VarintCodec.VarintSize32(GetPriority());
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
    /// Field order and tags here must match CalculateSize: id, des, priority.
    /// </summary>
    public void WriteTo(BinaryWriter writer) {
      VarintCodec.WriteVarint32(writer, 8);
      VarintCodec.WriteVarint32(writer, id);
      VarintCodec.WriteVarint32(writer, 18);
      VarintCodec.WriteString(writer, des);
      VarintCodec.WriteVarint32(writer, 24);
      VarintCodec.WriteVarint32(writer, GetPriority());
    }

    public void MergeFrom(byte[] data) {
      BinaryReader reader = new BinaryReader(new MemoryStream(data));
      MergeFrom(reader, data.Length);
    }

    /// <summary>
    /// Subtracts the bytes each read reports from length and stops at 0 or below; fields missing
    /// from the input keep their current values.
    /// </summary>
    public void MergeFrom(BinaryReader reader, int length) {
      while (length > 0) {
        int tag;
        length -= VarintCodec.ReadVarint32(reader, out tag);
        // For example tag 18 gives 18 >> 3 = 2 and the des string is read.
        switch ((byte)(tag >> 3)) {
        case 1:
          length -= VarintCodec.ReadVarint32(reader, out idValue);
          break;
        case 2:
          length -= VarintCodec.ReadString(reader, out desValue);
          break;
        case 3:
          length -= VarintCodec.ReadVarint32(reader, out priority);
          break;
        }
      }
    }
  }
}
