/*
 * Holds stage, uid, lv, points and rank as five int fields numbered 1 to 5, each always encoded as
 * a tag and a varint. The accessors are a mix of Get/Set methods and properties, but every setter
 * zeroes cachedSize so that the next ComputeSize call recomputes. WriteTo, ComputeSize and
 * MergeFrom all use the same field order and tag numbers, so adding a field means updating all
 * three. MergeFrom overwrites only the fields present in the input.
 */
using System.IO;

namespace App.Messages.UserLevel
{
  public class UserLevelInfo : App.Protocol.MessageBase {
    /// <summary>
    /// 0 means the size has not been computed. A computed size always includes five tag sizes, so
    /// it is never 0.
    /// </summary>
    private int cachedSize;

    private int stage_;
    public int GetStage() {
      return stage_;
    }
    public void SetStage(int value) {
      stage_ = value;
      cachedSize = 0;
    }

    private int uid_;
    public int uid {
      get { return uid_; }
      set { uid_ = value; cachedSize = 0; }
    }

    /// <summary>
    /// Backing field of the lv property, which is encoded and read as field 3.
    /// </summary>
    private int lv_;
    public int lv {
      get { return lv_; }
      set { lv_ = value; cachedSize = 0; }
    }

    private int points_;
    public int GetPoints() {
      return points_;
    }
    public void SetPoints(int value) {
      points_ = value;
      cachedSize = 0;
    }

    private int rank_;
    public int GetRank() {
      return rank_;
    }
    public void SetRank(int value) {
      rank_ = value;
      cachedSize = 0;
    }

    public UserLevelInfo() {
      global::Bootstrapper.Bootstrap3.EnsureInitialized();
    }

    public UserLevelInfo(byte[] data)
    {
      global::Bootstrapper.Bootstrap3.EnsureInitialized();
      MergeFrom(data);
    }

    /// <summary>
    /// Sums the tag and value sizes of all five fields. The largest tag is 40, which is field 5
    /// shifted left by three bits.
    /// </summary>
    public int ComputeSize() {
      if (cachedSize != 0) {
        return cachedSize;
      }

      int cachedSize_ = 0;
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(8);
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(GetStage());
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(16);
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(uid);
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(24);
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(lv);
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(32);
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(GetPoints());
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(40);
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(GetRank());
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
    /// Emits the fields in order from 1 to 5, matching the order in which ComputeSize counts them.
    /// </summary>
    public void WriteTo(BinaryWriter writer) {
      global::Encoding.WireFormat.WriteVarint32(writer, 8);
      global::Encoding.WireFormat.WriteVarint32(writer, GetStage());
      global::Encoding.WireFormat.WriteVarint32(writer, 16);
      global::Encoding.WireFormat.WriteVarint32(writer, uid);
      global::Encoding.WireFormat.WriteVarint32(writer, 24);
      global::Encoding.WireFormat.WriteVarint32(writer, lv);
      global::Encoding.WireFormat.WriteVarint32(writer, 32);
      global::Encoding.WireFormat.WriteVarint32(writer, GetPoints());
      global::Encoding.WireFormat.WriteVarint32(writer, 40);
      global::Encoding.WireFormat.WriteVarint32(writer, GetRank());
    }

    /// <summary>
    /// Parses the whole array, using its length as the byte budget.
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
        // 40 >> 3 is 5, which reaches the rank case. Field numbers above 5 match no case and store
        // nothing.
        byte fieldNumber = (byte)(tag >> 3);
        switch(fieldNumber) {
          case 1: {
            remaining -= global::Encoding.WireFormat.ReadVarint32(reader, out stage_);
            break;
          }
          case 2: {
            remaining -= global::Encoding.WireFormat.ReadVarint32(reader, out uid_);
            break;
          }
          case 3: {
            remaining -= global::Encoding.WireFormat.ReadVarint32(reader, out lv_);
            break;
          }
          case 4: {
            remaining -= global::Encoding.WireFormat.ReadVarint32(reader, out points_);
            break;
          }
          case 5: {
            remaining -= global::Encoding.WireFormat.ReadVarint32(reader, out rank_);
            break;
          }
        }
      }
    }
  }
}
