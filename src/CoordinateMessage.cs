/*
 * Holds two integers and converts them to and from a tagged varint byte form built with
 * WireFormat, writing each value as a tag (8 for field 1, 16 for field 2) followed by its varint.
 * CalculateSize caches its byte count in a field that each setter resets to zero. MergeFrom reads
 * tag and value pairs until the given byte count is used up.
 */
using System.IO;

public class CoordinateMessage : MessageBase 
{
  public CoordinateMessage()
  {
  }
  public CoordinateMessage(byte[] bb)
  {
    MergeFrom(bb);
  }
  /// <summary>
  /// Cached encoded size; zero means not yet computed, so the next CalculateSize rebuilds it.
  /// </summary>
  private int __elementTotalSize = 0;

  private int _code;
  public int GetX()
  {
    return _code;
  }
  public void SetX(int value)
  {
    _code = value;
    __elementTotalSize = 0;
  }
  private int _eString;
  public int GetY()
  {
    return _eString;
  }
  public void SetY(int value)
  {
    _eString = value;
    __elementTotalSize = 0;
  }

  public int CalculateSize()
  {
    // Example: X = 1 and Y = 300 give 1 + 1 + 1 + 2 = 5 bytes, since 300 needs two seven-bit
    // groups.
    if (__elementTotalSize == 0)
    {
      __elementTotalSize += Encoding.WireFormat.ComputeVarint32Size(8);
      __elementTotalSize += Encoding.WireFormat.ComputeVarint32Size(GetX());
      __elementTotalSize += Encoding.WireFormat.ComputeVarint32Size(16);
      __elementTotalSize += Encoding.WireFormat.ComputeVarint32Size(GetY());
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
    Encoding.WireFormat.WriteVarint32(output, 8);
    Encoding.WireFormat.WriteVarint32(output, GetX());
    Encoding.WireFormat.WriteVarint32(output, 16);
    Encoding.WireFormat.WriteVarint32(output, GetY());
  }
  public void MergeFrom(byte[] bb)
  {
    BinaryReader br = new BinaryReader(new MemoryStream(bb));
    MergeFrom(br, bb.Length);
  }
  public void MergeFrom(BinaryReader br, int count)
  {
    int tag;
    // count holds the bytes still unread, and each read subtracts the bytes it consumed.
    while (count > 0)
    {
      count -= Encoding.WireFormat.ReadVarint32(br, out tag);
      // The field number is the tag shifted right by three bits, so tag 16 selects field 2.
      byte field = (byte)(tag >> 3);
      switch (field)
      {
        case 1: count -= Encoding.WireFormat.ReadVarint32(br, out this._code); break;
        case 2: count -= Encoding.WireFormat.ReadVarint32(br, out this._eString); break;
      }
    }
  }
}
