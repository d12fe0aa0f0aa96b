/*
 * Pairs an integer count with a string label, encoding the count as a varint in field 1 and the
 * label as a string in field 2. Both fields are always written. Each setter zeroes cachedSize so
 * that ComputeSize rebuilds the length on its next call. MergeFrom reads tags until its byte
 * budget runs out and assigns count and label from fields 1 and 2.
 */
using System.IO;

namespace App.Messages.NamedValue
{
  public class NamedValue3 : App.Protocol.MessageBase {
    /// <summary>
    /// 0 marks the size as not computed. A computed size always includes two tag bytes, so it is
    /// never 0.
    /// </summary>
    private int cachedSize;

    private int count_;
    public int GetCount() {
      return count_;
    }
    public void SetCount(int value) {
      count_ = value;
      cachedSize = 0;
    }

    private string label_;
    public string GetLabel() {
      return label_;
    }
    public void SetLabel(string value) {
      label_ = value;
      cachedSize = 0;
    }

    public NamedValue3() {
      global::Bootstrapper.Bootstrap3.EnsureInitialized();
    }

    public NamedValue3(byte[] data)
    {
      global::Bootstrapper.Bootstrap3.EnsureInitialized();
      MergeFrom(data);
    }

    public int ComputeSize() {
      if (cachedSize != 0) {
        return cachedSize;
      }

      int cachedSize_ = 0;
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(8);
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(GetCount());
      // Tag 18 is field 2 with its low three bits set to 2 rather than 0. MergeFrom still reaches
      // case 2 because 18 >> 3 is 2, and that case reads with ReadString instead of ReadVarint32.
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(18);
      cachedSize_ += global::Encoding.WireFormat.ComputeStringSize(GetLabel());
      cachedSize = cachedSize_;
      return cachedSize_;
    }
 
    public byte[] ToByteArray()
    {
      MemoryStream stream = new MemoryStream();
      BinaryWriter writer = new BinaryWriter(stream);
      WriteTo(writer);
      return stream.ToArray();
    }


    /// <summary>
    /// Writes the count, then the label, in the same order and with the same tags that ComputeSize
    /// counts.
    /// </summary>
    public void WriteTo(BinaryWriter writer) {
      global::Encoding.WireFormat.WriteVarint32(writer, 8);
      global::Encoding.WireFormat.WriteVarint32(writer, GetCount());
      global::Encoding.WireFormat.WriteVarint32(writer, 18);
      global::Encoding.WireFormat.WriteString(writer, GetLabel());
    }

    public void MergeFrom(byte[] data)
    {
      BinaryReader reader = new BinaryReader(new MemoryStream(data));
      MergeFrom(reader, data.Length);
    }


    public void MergeFrom(BinaryReader reader, int remaining) {
      while (remaining > 0) {
        int tag;
        remaining -= global::Encoding.WireFormat.ReadVarint32(reader, out tag);
        byte fieldNumber = (byte)(tag >> 3);
        switch(fieldNumber) {
          case 1: {
            remaining -= global::Encoding.WireFormat.ReadVarint32(reader, out count_);
            break;
          }
          case 2: {
            // The count that ReadString returns is subtracted just like a varint read, so
            // remaining keeps tracking the whole string field.
            remaining -= global::Encoding.WireFormat.ReadString(reader, out label_);
            break;
          }
        }
      }
    }
  }
}
