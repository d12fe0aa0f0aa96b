using System;
using System.IO;

namespace App.Protocol;

/// <summary>
/// Message with a single length-prefixed string in field 1.
/// </summary>
public class DataMessage : MessageBase 
{
  public DataMessage()
  {
  }
  public DataMessage(byte[] bb)
  {
    MergeFrom(bb);
  }
  /// <summary>
  /// Zero marks the cached size as stale. The data setter resets it.
  /// </summary>
  private int __elementTotalSize = 0;

  private System.String _data;
  public System.String data
  {
    get { return _data; }
    set { _data = value; __elementTotalSize = 0; }
  }

  public int CalculateSize()
  {
    if (__elementTotalSize == 0)
    {
      // Tag 10 is field 1 with wire type 2. The value is a varint byte length followed by the
      // UTF-8 bytes.
      __elementTotalSize += Encoding.WireFormat.ComputeVarint32Size(10);
      __elementTotalSize += Encoding.WireFormat.ComputeStringSize(data);
    }
    return __elementTotalSize;
  }
  public byte[] ToByteArray()
  {
    MemoryStream ms = new MemoryStream();
    BinaryWriter output = new BinaryWriter(ms);
    WriteTo(output);
    return ms.ToArray();
  }
  /// <summary>
  /// The string is always written. It is never skipped, even when empty.
  /// </summary>
  public void WriteTo(BinaryWriter output)
  {
    Encoding.WireFormat.WriteVarint32(output, 10);
    Encoding.WireFormat.WriteString(output, data);
  }
  public void MergeFrom(byte[] bb)
  {
    BinaryReader br = new BinaryReader(new MemoryStream(bb));
    MergeFrom(br, bb.Length);
  }
  /// <summary>
  /// The count argument is the number of bytes remaining. Each decoded field subtracts the bytes it
  /// consumed.
  /// </summary>
  public void MergeFrom(BinaryReader br, int count)
  {
    int tag;
    while (count > 0)
    {
      count -= Encoding.WireFormat.ReadVarint32(br, out tag);
      byte field = (byte)(tag >> 3);
      switch (field)
      {
        case 1: count -= Encoding.WireFormat.ReadString(br, out this._data); break;
      }
    }
  }
}
