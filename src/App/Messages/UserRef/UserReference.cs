/*
 * Pairs a group number with a uid as fields 1 and 2, both always encoded as varints after tags 8
 * and 16. Setters, including the uid property setter, zero cachedSize, and ComputeSize refills it
 * on demand. ToByteArray serializes through WriteTo. The byte-array constructor and MergeFrom
 * parse the data back tag by tag until their byte budget is spent.
 */
using System.IO;

namespace App.Messages.UserRef
{
  public class UserReference : App.Protocol.MessageBase {
    private int cachedSize;

    private int group_;
    public int GetGroup() {
      return group_;
    }
    public void SetGroup(int value) {
      group_ = value;
      cachedSize = 0;
    }

    private int uid_;
    public int uid {
      get { return uid_; }
      set { uid_ = value; cachedSize = 0; }
    }

    public UserReference() {
      global::Bootstrapper.Bootstrap3.EnsureInitialized();
    }

    public UserReference(byte[] data)
    {
      global::Bootstrapper.Bootstrap3.EnsureInitialized();
      MergeFrom(data);
    }

    /// <summary>
    /// The cached length is reused until a setter changes a field. The sum covers both tags and
    /// both values.
    /// </summary>
    public int ComputeSize() {
      if (cachedSize != 0) {
        return cachedSize;
      }

      int cachedSize_ = 0;
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(8);
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(GetGroup());
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(16);
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(uid);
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
    /// Group is written before uid. MergeFrom does not depend on this order, because it switches on
    /// the field number of each tag.
    /// </summary>
    public void WriteTo(BinaryWriter writer) {
      global::Encoding.WireFormat.WriteVarint32(writer, 8);
      global::Encoding.WireFormat.WriteVarint32(writer, GetGroup());
      global::Encoding.WireFormat.WriteVarint32(writer, 16);
      global::Encoding.WireFormat.WriteVarint32(writer, uid);
    }

    public void MergeFrom(byte[] data)
    {
      BinaryReader reader = new BinaryReader(new MemoryStream(data));
      MergeFrom(reader, data.Length);
    }


    /// <summary>
    /// Each tag is followed by one varint value. 8 &gt;&gt; 3 selects group and 16 &gt;&gt; 3
    /// selects uid.
    /// </summary>
    public void MergeFrom(BinaryReader reader, int remaining) {
      while (remaining > 0) {
        int tag;
        remaining -= global::Encoding.WireFormat.ReadVarint32(reader, out tag);
        byte fieldNumber = (byte)(tag >> 3);
        switch(fieldNumber) {
          case 1: {
            remaining -= global::Encoding.WireFormat.ReadVarint32(reader, out group_);
            break;
          }
          case 2: {
            remaining -= global::Encoding.WireFormat.ReadVarint32(reader, out uid_);
            break;
          }
        }
      }
    }
  }
}
