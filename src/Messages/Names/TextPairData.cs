/*
 * Holds two strings, text and altText, written as fields 1 and 2 with wire type 2. Keys 10 (1 << 3
 * | 2) and 18 (2 << 3 | 2) therefore each precede a length-prefixed string. Setters clear
 * cachedSize for ComputeSize, and ReadFields reads both strings back by field number.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using System.IO;
using App.Net.Codec;
using Runtime2;

namespace Messages.Names {

  public class TextPairData : MessageBase {
    private int cachedSize;
    private string text;
    private string altText;

    public string GetText() {
      return text;
    }

    public void SetText(string value) {
      text = value;
      cachedSize = 0;
    }

    public string GetAltText() {
      return altText;
    }

    public void SetAltText(string value) {
      altText = value;
      cachedSize = 0;
    }

    public TextPairData() {
    }

    public TextPairData(byte[] data) {
      Deserialize(data);
    }

    /// <summary>
    /// Counts both keys and both strings in the order WriteFields writes them; a zero total
    /// triggers recomputation.
    /// </summary>
    public int ComputeSize() {
      if (cachedSize == 0) {
        cachedSize += VarintCodec.VarintSize32(10);
        cachedSize += VarintCodec.StringSize(GetText());
        cachedSize += VarintCodec.VarintSize32(18);
        cachedSize += VarintCodec.StringSize(GetAltText());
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
      VarintCodec.WriteVarint32(writer, 10);
      VarintCodec.WriteString(writer, GetText());
      VarintCodec.WriteVarint32(writer, 18);
      VarintCodec.WriteString(writer, GetAltText());
    }

    public void Deserialize(byte[] data) {
      BinaryReader reader = new BinaryReader(new MemoryStream(data));
      ReadFields(reader, data.Length);
    }

    /// <summary>
    /// An empty input leaves both strings unchanged, and a repeated field number replaces the
    /// string read earlier.
    /// </summary>
    public void ReadFields(BinaryReader reader, int remaining) {
      while (remaining > 0) {
        int tag;
        remaining -= VarintCodec.ReadVarint32(reader, out tag);
        byte fieldNumber = (byte)(tag >> 3);
        switch (fieldNumber) {
          case 1:
            // Key 10 gives 10 >> 3 = 1, which is text; key 18 gives 2, which is altText.
            remaining -= VarintCodec.ReadString(reader, out text);
            break;
          case 2:
            remaining -= VarintCodec.ReadString(reader, out altText);
            break;
        }
      }
    }
  }

}

#endregion Designer generated code
