/*
 * Two-string message in the same tagged form as the other messages, holding field 1 (tag 10) and
 * field 2 (tag 18), both length-prefixed UTF-8 and always written. Setters clear the cached size
 * that CalculateSize fills. MergeFrom reads tag and value pairs until the given byte count is
 * consumed.
 */
using System;
using System.IO;

public class NameMessage : MessageBase 
{
  public NameMessage()
  {
  }
  public NameMessage(byte[] bb)
  {
    MergeFrom(bb);
  }
  private int __elementTotalSize = 0;

  private System.String _name;
  public System.String name
  {
    get { return _name; }
    set { _name = value; __elementTotalSize = 0; }
  }
  private System.String _data;
  public System.String GetExtraText()
  {
    return _data;
  }
  public void SetExtraText(System.String value)
  {
    _data = value;
    __elementTotalSize = 0;
  }

  public int CalculateSize()
  {
    if (__elementTotalSize == 0)
    {
      // Example: name "abc" with second string "xy" gives 1 + (1 + 3) + 1 + (1 + 2) = 9 bytes.
      __elementTotalSize += Encoding.WireFormat.ComputeVarint32Size(10);
      // Both strings are always encoded, so a null one makes UTF8.GetByteCount throw here and
      // UTF8.GetBytes throw in WriteTo.
      __elementTotalSize += Encoding.WireFormat.ComputeStringSize(name);
      __elementTotalSize += Encoding.WireFormat.ComputeVarint32Size(18);
      __elementTotalSize += Encoding.WireFormat.ComputeStringSize(GetExtraText());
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
  public void WriteTo(BinaryWriter output)
  {
    Encoding.WireFormat.WriteVarint32(output, 10);
    Encoding.WireFormat.WriteString(output, name);
    Encoding.WireFormat.WriteVarint32(output, 18);
    Encoding.WireFormat.WriteString(output, GetExtraText());
  }
  public void MergeFrom(byte[] bb)
  {
    BinaryReader br = new BinaryReader(new MemoryStream(bb));
    MergeFrom(br, bb.Length);
  }
  public void MergeFrom(BinaryReader br, int count)
  {
    int tag;
    while (count > 0)
    {
      count -= Encoding.WireFormat.ReadVarint32(br, out tag);
      // The tags map to field numbers as 10 >> 3 = 1 and 18 >> 3 = 2.
      byte field = (byte)(tag >> 3);
      switch (field)
      {
        case 1: count -= Encoding.WireFormat.ReadString(br, out this._name); break;
        case 2: count -= Encoding.WireFormat.ReadString(br, out this._data); break;
      }
    }
  }
}
