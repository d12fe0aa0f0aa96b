/*
 * Wraps an id, a rank and two optional nested messages, an ItemGroup and a RankedEntry, in a
 * tagged varint byte format. Id and rank are always written as fields 1 and 2. The nested messages
 * are written as length-prefixed fields 3 and 4 only when their has-flag is set, and that flag is
 * set by the setter or by MergeFrom. GetSerializedSize repeats that logic and caches its total,
 * and every setter resets the cache. The nested types are measured with GetSerializedSize, written
 * with Serialize and read with Deserialize.
 */
using System.IO;
using System.Linq;
namespace Protocol.Profiles {
  public class ProfileUpdate : App.Protocol.MessageBase {
    /// <summary>
    /// 0 means the size must be recomputed; every setter here writes 0 to it.
    /// </summary>
    private int memoizedSerializedSize;
    public int GetId() {
      return id_;
    }
    public void SetId(int value) {
      id_ = value;
      memoizedSerializedSize = 0;
    }
    private int id_;
    public int GetRank() {
      return rank_;
    }
    public void SetRank(int value) {
      rank_ = value;
      memoizedSerializedSize = 0;
    }
    private int rank_;
    public App.Messages.Group.ItemGroup GetInfo() {
      return info_;
    }
    /// <summary>
    /// Marks info as present without a null check. A null value still sets hasInfo_, so the next
    /// GetSerializedSize or WriteTo calls a method on null.
    /// </summary>
    public void SetInfo(App.Messages.Group.ItemGroup value) {
      info_ = value;
      hasInfo_ = true;
      memoizedSerializedSize = 0;
    }
    /// <summary>
    /// Decides whether field 3 is written at all. Nothing in this class sets it back to false once
    /// set.
    /// </summary>
    private bool hasInfo_;
    private App.Messages.Group.ItemGroup info_;
    public App.Messages.Ranking.RankedEntry GetStats() {
      return stats_;
    }
    /// <summary>
    /// Same pattern as SetInfo: hasStats_ becomes true even for null, which makes WriteTo emit
    /// field 4.
    /// </summary>
    public void SetStats(App.Messages.Ranking.RankedEntry value) {
      stats_ = value;
      hasStats_ = true;
      memoizedSerializedSize = 0;
    }
    private bool hasStats_;
    private App.Messages.Ranking.RankedEntry stats_;

    public ProfileUpdate() {
      Bootstrapper.Bootstrap3.Initialize();
    }
    public ProfileUpdate(byte[] data) {
      Bootstrapper.Bootstrap3.Initialize();
      MergeFrom(data);
    }

    public int GetSerializedSize() {
      if (memoizedSerializedSize == 0) {
        memoizedSerializedSize = 0;
        memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(8);
        memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(GetId());
        memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(16);
        memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(GetRank());
        // The info term is counted only when present, matching the condition in WriteTo.
        if (hasInfo_) {
          memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(26);
          memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(GetInfo().GetSerializedSize());
          memoizedSerializedSize += GetInfo().GetSerializedSize();
        }
        if (hasStats_) {
          // Tag 34 is field 4 (34 >> 3) with low bits 2, the length-prefixed layout also used by
          // tag 26. A 12-byte stats message adds the size of 34, plus the size of the varint 12,
          // plus 12.
          memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(34);
          memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(GetStats().GetSerializedSize());
          memoizedSerializedSize += GetStats().GetSerializedSize();
        }
      }
      return memoizedSerializedSize;
    }
    
    public byte[] ToBytes() {
      MemoryStream buffer = new MemoryStream();
      BinaryWriter writer = new BinaryWriter(buffer);
      WriteTo(writer);
      return buffer.ToArray();
    }
    public void WriteTo(BinaryWriter writer) {
      Encoding.WireFormat.WriteVarint32(writer, 8);
      Encoding.WireFormat.WriteVarint32(writer, GetId());
      Encoding.WireFormat.WriteVarint32(writer, 16);
      Encoding.WireFormat.WriteVarint32(writer, GetRank());
      if (hasInfo_) {
        Encoding.WireFormat.WriteVarint32(writer, 26);
        // The length prefix comes from GetSerializedSize, so it must agree with the byte count
        // Serialize writes, or the reader will misalign.
        Encoding.WireFormat.WriteVarint32(writer, GetInfo().GetSerializedSize());
        GetInfo().Serialize(writer);
      }
      if (hasStats_) {
        Encoding.WireFormat.WriteVarint32(writer, 34);
        Encoding.WireFormat.WriteVarint32(writer, GetStats().GetSerializedSize());
        GetStats().Serialize(writer);
      }
    }
    public void MergeFrom(byte[] data) {
      BinaryReader reader = new BinaryReader(new MemoryStream(data));
      MergeFrom(reader, data.Length);
    }
    /// <summary>
    /// Consumes up to limit bytes of fields. A repeated field 3 or 4 replaces the earlier nested
    /// message instead of merging into it, and a field absent from the input leaves the current
    /// value and flag untouched.
    /// </summary>
    public void MergeFrom(BinaryReader reader, int limit) {
      while (limit > 0) {
        int tag;
        limit -= Encoding.WireFormat.ReadVarint32(reader, out tag);

        int size;
        byte field = (byte)(tag >> 3);
        switch (field) {
          case 1: {
            limit -= Encoding.WireFormat.ReadVarint32(reader, out id_);
              break;
            }
          case 2: {
            limit -= Encoding.WireFormat.ReadVarint32(reader, out rank_);
              break;
            }
          case 3: {
            limit -= Encoding.WireFormat.ReadVarint32(reader, out size);
            {
            App.Messages.Group.ItemGroup element = new App.Messages.Group.ItemGroup();
            // Deserialize is bounded to size bytes of the shared reader; the outer budget then
            // drops by that same count.
            element.Deserialize(reader, size);
            limit -= size;
            info_ = element;
            hasInfo_ = true;
            // This break sits in an inner block but still exits the switch, so field 3 does not
            // fall into field 4.
            break;
            }
            }
          case 4: {
            limit -= Encoding.WireFormat.ReadVarint32(reader, out size);
            {
            App.Messages.Ranking.RankedEntry element = new App.Messages.Ranking.RankedEntry();
            // Fresh RankedEntry each time, assigned only after it has parsed its bytes.
            element.Deserialize(reader, size);
            limit -= size;
            stats_ = element;
            hasStats_ = true;
            break;
            }
            }
        }
      }
    }
    
  }
}
