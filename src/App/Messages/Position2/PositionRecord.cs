/*
 * Stores a slot, a uid and an index, each an int sent as a varint after a tag, in field order 1,
 * 2, 3. All three are always encoded, so there are no presence flags. The setters and the uid
 * property setter zero cachedSize to force ComputeSize to recompute. MergeFrom fills fields from
 * bytes, spending a byte budget tag by tag, and leaves unchanged any field that does not appear.
 */
using System.IO;

namespace App.Messages.Position2
{
  public class PositionRecord : App.Protocol.MessageBase {
    /// <summary>
    /// 0 means stale. ComputeSize refills it, and every setter clears it.
    /// </summary>
    private int cachedSize;

    private int slot_;
    public int GetSlot() {
      return slot_;
    }
    public void SetSlot(int value) {
      slot_ = value;
      cachedSize = 0;
    }

    private int uid_;
    public int uid {
      get { return uid_; }
      set { uid_ = value; cachedSize = 0; }
    }

    private int index_;
    public int GetIndex() {
      return index_;
    }
    public void SetIndex(int value) {
      index_ = value;
      cachedSize = 0;
    }

    public PositionRecord() {
      global::Bootstrapper.Bootstrap3.EnsureInitialized();
    }

    public PositionRecord(byte[] data)
    {
      global::Bootstrapper.Bootstrap3.EnsureInitialized();
      MergeFrom(data);
    }

    /// <summary>
    /// Sums the tag and value sizes of the three fields, in the same order that WriteTo emits them,
    /// and caches the result.
    /// </summary>
    public int ComputeSize() {
      if (cachedSize != 0) {
        return cachedSize;
      }

      int cachedSize_ = 0;
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(8);
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(GetSlot());
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(16);
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(uid);
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(24);
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(GetIndex());
      cachedSize = cachedSize_;
      return cachedSize_;
    }
 
    /// <summary>
    /// Serializes with WriteTo into an in-memory stream and returns the bytes written.
    /// </summary>
    public byte[] ToByteArray()
    {
      MemoryStream stream = new MemoryStream();
      BinaryWriter writer = new BinaryWriter(stream);
      WriteTo(writer);
      return stream.ToArray();
    }


    public void WriteTo(BinaryWriter writer) {
      global::Encoding.WireFormat.WriteVarint32(writer, 8);
      global::Encoding.WireFormat.WriteVarint32(writer, GetSlot());
      global::Encoding.WireFormat.WriteVarint32(writer, 16);
      global::Encoding.WireFormat.WriteVarint32(writer, uid);
      global::Encoding.WireFormat.WriteVarint32(writer, 24);
      global::Encoding.WireFormat.WriteVarint32(writer, GetIndex());
    }

    /// <summary>
    /// Wraps the array in a reader and uses the array's full length as the byte budget for the loop
    /// below.
    /// </summary>
    public void MergeFrom(byte[] data)
    {
      BinaryReader reader = new BinaryReader(new MemoryStream(data));
      MergeFrom(reader, data.Length);
    }


    public void MergeFrom(BinaryReader reader, int remaining) {
      while (remaining > 0) {
        int tag;
        remaining -= global::Encoding.WireFormat.ReadVarint32(reader, out tag);
        // Tag 24 gives 24 >> 3 = 3, which selects the index field.
        byte fieldNumber = (byte)(tag >> 3);
        switch(fieldNumber) {
          case 1: {
            remaining -= global::Encoding.WireFormat.ReadVarint32(reader, out slot_);
            break;
          }
          case 2: {
            remaining -= global::Encoding.WireFormat.ReadVarint32(reader, out uid_);
            break;
          }
          case 3: {
            remaining -= global::Encoding.WireFormat.ReadVarint32(reader, out index_);
            break;
          }
        }
      }
    }
  }
}
