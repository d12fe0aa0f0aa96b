/*
 * Holds a minimum and a maximum as two always-present varint fields, numbered 1 and 2. Nothing
 * here compares them, so a minimum above the maximum is stored and encoded as given. Setters zero
 * cachedSize, and ComputeSize fills it again on demand. ToByteArray and MergeFrom convert to and
 * from bytes through WriteTo and the reader-based MergeFrom.
 */
using System;


using System.IO;

namespace App.Messages.Range
{
  public class RangeRecord : App.Protocol.MessageBase {
    private int cachedSize;

    private int minimum_;
    public int GetMinimum() {
      return minimum_;
    }
    public void SetMinimum(int value) {
      minimum_ = value;
      cachedSize = 0;
    }

    private int maximum_;
    public int GetMaximum() {
      return maximum_;
    }
    public void SetMaximum(int value) {
      maximum_ = value;
      cachedSize = 0;
    }

    public RangeRecord() {
      global::Bootstrapper.Bootstrap3.EnsureInitialized();
    }

    public RangeRecord(byte[] data)
    {
      global::Bootstrapper.Bootstrap3.EnsureInitialized();
      MergeFrom(data);
    }

    /// <summary>
    /// The cached result is reused until a setter clears it. The total is the two tag sizes plus
    /// the two value sizes.
    /// </summary>
    public int ComputeSize() {
      if (cachedSize != 0) {
        return cachedSize;
      }

      int cachedSize_ = 0;
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(8);
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(GetMinimum());
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(16);
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(GetMaximum());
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
    /// Emits tag 8 followed by the minimum, then tag 16 followed by the maximum. Because 8 &gt;&gt;
    /// 3 is 1 and 16 &gt;&gt; 3 is 2, these tags map to the case numbers used when reading.
    /// </summary>
    public void WriteTo(BinaryWriter writer) {
      global::Encoding.WireFormat.WriteVarint32(writer, 8);
      global::Encoding.WireFormat.WriteVarint32(writer, GetMinimum());
      global::Encoding.WireFormat.WriteVarint32(writer, 16);
      global::Encoding.WireFormat.WriteVarint32(writer, GetMaximum());
    }

    public void MergeFrom(byte[] data)
    {
      BinaryReader reader = new BinaryReader(new MemoryStream(data));
      MergeFrom(reader, data.Length);
    }


    /// <summary>
    /// Each pass reads one tag and one value and subtracts both byte counts from remaining. If a
    /// field number appears twice, the later value overwrites the earlier one.
    /// </summary>
    public void MergeFrom(BinaryReader reader, int remaining) {
      while (remaining > 0) {
        int tag;
        remaining -= global::Encoding.WireFormat.ReadVarint32(reader, out tag);
        byte fieldNumber = (byte)(tag >> 3);
        switch(fieldNumber) {
          case 1: {
            remaining -= global::Encoding.WireFormat.ReadVarint32(reader, out minimum_);
            break;
          }
          case 2: {
            remaining -= global::Encoding.WireFormat.ReadVarint32(reader, out maximum_);
            break;
          }
        }
      }
    }
  }
}
