/*
 * Holds one item record of sixteen numbered fields (an int id, three strings and twelve more ints)
 * and converts it to and from a byte stream of protobuf-style tag/value pairs through VarintCodec.
 * Each setter stores its value and zeroes cachedSize, so CalculateSize sums the encoded length
 * again only after a change and otherwise returns the stored total. ToByteArray drives WriteTo,
 * which emits every field in ascending field number, and CalculateSize walks the same sequence of
 * tags and values. Decoding runs through MergeFrom, which reads pairs until a byte budget is used
 * up and overwrites just the fields it meets.
 */
using System.IO;
using App.Net.Codec;

namespace ItemMessages2 {
  public class ItemInfo : Runtime2.MessageBase {
    /// <summary>
    /// Encoded length from the last CalculateSize; 0 stands for not yet computed, and each setter
    /// writes 0 here so the next call recounts instead of returning a stale total.
    /// </summary>
    private int cachedSize;
    private int idValue;
    private string iconValue;
    private string nameValue;
    private string desValue;
    /// <summary>
    /// attribute5 to attribute16 are wire fields 5 to 16, every one a varint int; the suffix is the
    /// field number, so attributeN goes out under tag N &lt;&lt; 3, for example attribute9 under
    /// 72.
    /// </summary>
    private int attribute5;
    private int attribute6;
    private int attribute7;
    private int attribute8;
    private int attribute9;
    private int attribute10;
    private int attribute11;
    private int attribute12;
    private int attribute13;
    private int attribute14;
    private int attribute15;
    private int attribute16;

    public int GetId() {
      return idValue;
    }
    /// <summary>
    /// Field 1, written as a varint after tag 8, which is 1 &lt;&lt; 3 with wire type 0.
    /// </summary>
    public void SetId(int value) {
      idValue = value;
      cachedSize = 0;
    }
    /// <summary>
    /// Field 2, a length-prefixed string after tag 18 (2 &lt;&lt; 3 | 2); name and des follow the
    /// same pattern as fields 3 and 4 under tags 26 and 34.
    /// </summary>
    public string icon {
      get { return iconValue; }
      set {
        iconValue = value;
        cachedSize = 0;
      }
    }
    public string name {
      get { return nameValue; }
      set {
        nameValue = value;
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
    public int GetAttribute5() {
      return attribute5;
    }
    public void SetAttribute5(int value) {
      attribute5 = value;
      cachedSize = 0;
    }
    public int GetAttribute6() {
      return attribute6;
    }
    public void SetAttribute6(int value) {
      attribute6 = value;
      cachedSize = 0;
    }
    public int GetAttribute7() {
      return attribute7;
    }
    public void SetAttribute7(int value) {
      attribute7 = value;
      cachedSize = 0;
    }
    public int GetAttribute8() {
      return attribute8;
    }
    public void SetAttribute8(int value) {
      attribute8 = value;
      cachedSize = 0;
    }
    public int GetAttribute9() {
      return attribute9;
    }
    public void SetAttribute9(int value) {
      attribute9 = value;
      cachedSize = 0;
    }
    public int GetAttribute10() {
      return attribute10;
    }
    public void SetAttribute10(int value) {
      attribute10 = value;
      cachedSize = 0;
    }
    public int GetAttribute11() {
      return attribute11;
    }
    public void SetAttribute11(int value) {
      attribute11 = value;
      cachedSize = 0;
    }
    public int GetAttribute12() {
      return attribute12;
    }
    public void SetAttribute12(int value) {
      attribute12 = value;
      cachedSize = 0;
    }
    public int GetAttribute13() {
      return attribute13;
    }
    public void SetAttribute13(int value) {
      attribute13 = value;
      cachedSize = 0;
    }
    public int GetAttribute14() {
      return attribute14;
    }
    public void SetAttribute14(int value) {
      attribute14 = value;
      cachedSize = 0;
    }
    public int GetAttribute15() {
      return attribute15;
    }
    public void SetAttribute15(int value) {
      attribute15 = value;
      cachedSize = 0;
    }
    public int GetAttribute16() {
      return attribute16;
    }
    public void SetAttribute16(int value) {
      attribute16 = value;
      cachedSize = 0;
    }

    /// <summary>
    /// Leaves every field at its default, 0 or null, and only runs
    /// Bootstrapper.Bootstrap3.EnsureInitialized.
    /// </summary>
    public ItemInfo() {
      Bootstrapper.Bootstrap3.EnsureInitialized();
    }
    public ItemInfo(byte[] data) {
      // EnsureInitialized is called first so it has run before MergeFrom decodes any byte.
      Bootstrapper.Bootstrap3.EnsureInitialized();
      MergeFrom(data);
    }

    /// <summary>
    /// Returns the byte count WriteTo would emit, adding for each field the size of its tag and the
    /// size of its value; the steps must keep the same order and tag numbers as WriteTo, or the
    /// reported size and the written bytes disagree.
    /// </summary>
    public int CalculateSize() {
      // The sum is built on the zero that marks it stale, so += yields a fresh total rather than
      // adding onto an old one.
      if (cachedSize == 0) {
        cachedSize += VarintCodec.VarintSize32(8);
        cachedSize += VarintCodec.VarintSize32(GetId());
        cachedSize += VarintCodec.VarintSize32(18);
        // Strings go through StringSize rather than VarintSize32, matching the WriteString calls
        // in WriteTo.
        cachedSize += VarintCodec.StringSize(icon);
        cachedSize += VarintCodec.VarintSize32(26);
        cachedSize += VarintCodec.StringSize(name);
        cachedSize += VarintCodec.VarintSize32(34);
        cachedSize += VarintCodec.StringSize(des);
        cachedSize += VarintCodec.VarintSize32(40);
        cachedSize += VarintCodec.VarintSize32(GetAttribute5());
        cachedSize += VarintCodec.VarintSize32(48);
        cachedSize += VarintCodec.VarintSize32(GetAttribute6());
        cachedSize += VarintCodec.VarintSize32(56);
        cachedSize += VarintCodec.VarintSize32(GetAttribute7());
        cachedSize += VarintCodec.VarintSize32(64);
        cachedSize += VarintCodec.VarintSize32(GetAttribute8());
        cachedSize += VarintCodec.VarintSize32(72);
        cachedSize += VarintCodec.VarintSize32(GetAttribute9());
        cachedSize += VarintCodec.VarintSize32(80);
        cachedSize += VarintCodec.VarintSize32(GetAttribute10());
        cachedSize += VarintCodec.VarintSize32(88);
        cachedSize += VarintCodec.VarintSize32(GetAttribute11());
        cachedSize += VarintCodec.VarintSize32(96);
        cachedSize += VarintCodec.VarintSize32(GetAttribute12());
        cachedSize += VarintCodec.VarintSize32(104);
        cachedSize += VarintCodec.VarintSize32(GetAttribute13());
        cachedSize += VarintCodec.VarintSize32(112);
        cachedSize += VarintCodec.VarintSize32(GetAttribute14());
        cachedSize += VarintCodec.VarintSize32(120);
        cachedSize += VarintCodec.VarintSize32(GetAttribute15());
        // Field 16's tag: 16 << 3 = 128, wire type 0.
        cachedSize += VarintCodec.VarintSize32(128);
        cachedSize += VarintCodec.VarintSize32(GetAttribute16());
      }
      return cachedSize;
    }

    /// <summary>
    /// Serializes into a fresh MemoryStream through WriteTo and returns MemoryStream.ToArray, a new
    /// array the caller owns.
    /// </summary>
    public byte[] ToByteArray() {
      MemoryStream stream = new MemoryStream();
      BinaryWriter writer = new BinaryWriter(stream);
      WriteTo(writer);
      return stream.ToArray();
    }

    /// <summary>
    /// Writes all sixteen fields as tag then value in ascending field number; zero ints are written
    /// too, so the output always carries every tag and never omits defaults.
    /// </summary>
    public void WriteTo(BinaryWriter writer) {
      VarintCodec.WriteVarint32(writer, 8);
      VarintCodec.WriteVarint32(writer, GetId());
      VarintCodec.WriteVarint32(writer, 18);
      VarintCodec.WriteString(writer, icon);
      VarintCodec.WriteVarint32(writer, 26);
      VarintCodec.WriteString(writer, name);
      VarintCodec.WriteVarint32(writer, 34);
      VarintCodec.WriteString(writer, des);
      VarintCodec.WriteVarint32(writer, 40);
      VarintCodec.WriteVarint32(writer, GetAttribute5());
      VarintCodec.WriteVarint32(writer, 48);
      VarintCodec.WriteVarint32(writer, GetAttribute6());
      VarintCodec.WriteVarint32(writer, 56);
      VarintCodec.WriteVarint32(writer, GetAttribute7());
      VarintCodec.WriteVarint32(writer, 64);
      VarintCodec.WriteVarint32(writer, GetAttribute8());
      VarintCodec.WriteVarint32(writer, 72);
      VarintCodec.WriteVarint32(writer, GetAttribute9());
      VarintCodec.WriteVarint32(writer, 80);
      VarintCodec.WriteVarint32(writer, GetAttribute10());
      VarintCodec.WriteVarint32(writer, 88);
      VarintCodec.WriteVarint32(writer, GetAttribute11());
      VarintCodec.WriteVarint32(writer, 96);
      VarintCodec.WriteVarint32(writer, GetAttribute12());
      VarintCodec.WriteVarint32(writer, 104);
      VarintCodec.WriteVarint32(writer, GetAttribute13());
      VarintCodec.WriteVarint32(writer, 112);
      VarintCodec.WriteVarint32(writer, GetAttribute14());
      VarintCodec.WriteVarint32(writer, 120);
      VarintCodec.WriteVarint32(writer, GetAttribute15());
      VarintCodec.WriteVarint32(writer, 128);
      VarintCodec.WriteVarint32(writer, GetAttribute16());
    }

    /// <summary>
    /// Wraps the array in a reader and passes its full length as the budget, so the whole array is
    /// decoded as one message.
    /// </summary>
    public void MergeFrom(byte[] data) {
      BinaryReader reader = new BinaryReader(new MemoryStream(data));
      MergeFrom(reader, data.Length);
    }

    /// <summary>
    /// Reads tag/value pairs until length bytes are consumed: each VarintCodec read returns the
    /// bytes it took, which is subtracted, and the loop ends once the budget reaches 0 or below.
    /// Fields found in the input overwrite current values, fields absent keep what the object
    /// already held, and a field number seen twice keeps its last value.
    /// </summary>
    public void MergeFrom(BinaryReader reader, int length) {
      while (length > 0) {
        int tag;
        length -= VarintCodec.ReadVarint32(reader, out tag);
        // The field number is the tag shifted right by 3 and cast to byte; for tag 34, 34 >> 3 = 4
        // selects des, while the wire-type bits (34 & 7 = 2) are not examined.
        switch ((byte)(tag >> 3)) {
        case 1:
          length -= VarintCodec.ReadVarint32(reader, out idValue);
          break;
        case 2:
          // Strings come back through ReadString, which also returns its byte count for the
          // budget.
          length -= VarintCodec.ReadString(reader, out iconValue);
          break;
        case 3:
          length -= VarintCodec.ReadString(reader, out nameValue);
          break;
        case 4:
          length -= VarintCodec.ReadString(reader, out desValue);
          break;
        case 5:
          length -= VarintCodec.ReadVarint32(reader, out attribute5);
          break;
        case 6:
          length -= VarintCodec.ReadVarint32(reader, out attribute6);
          break;
        case 7:
          length -= VarintCodec.ReadVarint32(reader, out attribute7);
          break;
        case 8:
          length -= VarintCodec.ReadVarint32(reader, out attribute8);
          break;
        case 9:
          length -= VarintCodec.ReadVarint32(reader, out attribute9);
          break;
        case 10:
          length -= VarintCodec.ReadVarint32(reader, out attribute10);
          break;
        case 11:
          length -= VarintCodec.ReadVarint32(reader, out attribute11);
          break;
        case 12:
          length -= VarintCodec.ReadVarint32(reader, out attribute12);
          break;
        case 13:
          length -= VarintCodec.ReadVarint32(reader, out attribute13);
          break;
        case 14:
          length -= VarintCodec.ReadVarint32(reader, out attribute14);
          break;
        case 15:
          length -= VarintCodec.ReadVarint32(reader, out attribute15);
          break;
        case 16:
          length -= VarintCodec.ReadVarint32(reader, out attribute16);
          break;
        }
      }
    }
  }
}
