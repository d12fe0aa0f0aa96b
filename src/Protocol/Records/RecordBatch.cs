/*
 * Holds a revision, a list of CollectionRecord items and five optional ints (counter, total,
 * index, limit, offset), encoded as tagged varints. WriteTo emits fields in ascending number
 * order. Revision is field 1 and always present; each record is field 2 with a length prefix from
 * GetSerializedSize; the optional ints are fields 3 to 7, written only when their has-flag is set.
 * GetSerializedSize follows the same order and caches its sum, and every setter and list mutator
 * clears that cache. MergeFrom overwrites scalars, sets has-flags for the optional ones, and
 * appends records.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace Protocol.Records {
  public class RecordBatch : App.Protocol.MessageBase {
    /// <summary>
    /// Zero means stale. Records changed in place after GetRecordAt are not noticed, because only
    /// this class's own methods reset it.
    /// </summary>
    private int memoizedSerializedSize;
    public int GetRevision() {
      return revision_;
    }
    public void SetRevision(int value) {
      revision_ = value;
      memoizedSerializedSize = 0;
    }
    private int revision_;
    public List<App.Messages.Collections.CollectionRecord> GetRecords() {
      // Shallow copy of the list: the list is new, but the CollectionRecord objects are shared
      // with this message.
      return new List<App.Messages.Collections.CollectionRecord>(records_);
    }
    public void SetRecords(List<App.Messages.Collections.CollectionRecord> value) {
      // Adopts the caller's list without copying it.
      records_ = value;
      memoizedSerializedSize = 0;
    }
    public int GetRecordCount() {
      return records_.Count;
    }
    /// <summary>
    /// Inside this method and the other indexed record methods, index is the parameter, which hides
    /// the index property of this class.
    /// </summary>
    public App.Messages.Collections.CollectionRecord GetRecordAt(int index) {
      return records_[index];
    }
    public void SetRecordAt(int index, App.Messages.Collections.CollectionRecord value) {
      records_[index] = value;
      memoizedSerializedSize = 0;
    }
    public void RemoveRecordAt(int index) {
      records_.RemoveAt(index);
      memoizedSerializedSize = 0;
    }
    public void AddRecord(App.Messages.Collections.CollectionRecord value) {
      records_.Add(value);
      memoizedSerializedSize = 0;
    }
    private List<App.Messages.Collections.CollectionRecord> records_;
    public int GetCounter() {
      return counter_;
    }
    public void SetCounter(int value) {
      counter_ = value;
      hasCounter_ = true;
      memoizedSerializedSize = 0;
    }
    /// <summary>
    /// Set by SetCounter or by parsing field 3, and never cleared here. GetCounter returns 0 while
    /// the flag is still false.
    /// </summary>
    private bool hasCounter_;
    private int counter_;
    public int GetTotal() {
      return total_;
    }
    public void SetTotal(int value) {
      total_ = value;
      hasTotal_ = true;
      memoizedSerializedSize = 0;
    }
    private bool hasTotal_;
    private int total_;
    /// <summary>
    /// Property rather than getter and setter methods, but it behaves the same: assigning any
    /// value, 0 included, sets hasIndex_ and clears the size cache.
    /// </summary>
    public int index {
      get { return index_; }
      set {
        index_ = value;
        hasIndex_ = true;
        memoizedSerializedSize = 0;
      }
    }
    private bool hasIndex_;
    private int index_;
    public int GetLimit() {
      return limit_;
    }
    public void SetLimit(int value) {
      limit_ = value;
      hasLimit_ = true;
      memoizedSerializedSize = 0;
    }
    private bool hasLimit_;
    /// <summary>
    /// Message field number 6, unrelated to the limit parameter of MergeFrom, which counts
    /// remaining input bytes.
    /// </summary>
    private int limit_;
    public int GetOffset() {
      return offset_;
    }
    public void SetOffset(int value) {
      offset_ = value;
      hasOffset_ = true;
      memoizedSerializedSize = 0;
    }
    private bool hasOffset_;
    private int offset_;

    public RecordBatch() {
      Bootstrapper.Bootstrap3.Initialize();
      records_ = new System.Collections.Generic.List<App.Messages.Collections.CollectionRecord>();
    }
    /// <summary>
    /// The records list is created before MergeFrom because field 2 entries are appended to it.
    /// </summary>
    public RecordBatch(byte[] data) {
      Bootstrapper.Bootstrap3.Initialize();
      records_ = new System.Collections.Generic.List<App.Messages.Collections.CollectionRecord>();
      MergeFrom(data);
    }

    public int GetSerializedSize() {
      if (memoizedSerializedSize == 0) {
        memoizedSerializedSize = 0;
        memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(8);
        memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(GetRevision());
        foreach (App.Messages.Collections.CollectionRecord element in records_) {
          // Tag 18 is field 2 (18 >> 3) with low bits 2, used for length-prefixed records. A
          // record of 20 bytes adds the size of 18, the size of the varint 20 and 20.
          memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(18);
          memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(element.GetSerializedSize());
          memoizedSerializedSize += element.GetSerializedSize();
        }
        if (hasCounter_) {
          // Tags 24, 32, 40, 48 and 56 are fields 3 to 7 with low bits 0, plain varints without a
          // length prefix.
          memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(24);
          memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(GetCounter());
        }
        if (hasTotal_) {
          memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(32);
          memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(GetTotal());
        }
        if (hasIndex_) {
          memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(40);
          // Reads through the index property, the same value WriteTo emits for field 5.
          memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(index);
        }
        if (hasLimit_) {
          memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(48);
          memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(GetLimit());
        }
        if (hasOffset_) {
          memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(56);
          memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(GetOffset());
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
    /// <summary>
    /// Order here must match GetSerializedSize. Revision is written even when 0, but an optional
    /// int is skipped unless its flag is set, however its value was reached.
    /// </summary>
    public void WriteTo(BinaryWriter writer) {
      Encoding.WireFormat.WriteVarint32(writer, 8);
      Encoding.WireFormat.WriteVarint32(writer, GetRevision());
      foreach (App.Messages.Collections.CollectionRecord element in records_) {
        Encoding.WireFormat.WriteVarint32(writer, 18);
        // The reader uses this length to bound the record's Deserialize call, so it must equal the
        // bytes Serialize writes.
        Encoding.WireFormat.WriteVarint32(writer, element.GetSerializedSize());
        element.Serialize(writer);
      }
      if (hasCounter_) {
        Encoding.WireFormat.WriteVarint32(writer, 24);
        Encoding.WireFormat.WriteVarint32(writer, GetCounter());
      }
      if (hasTotal_) {
        Encoding.WireFormat.WriteVarint32(writer, 32);
        Encoding.WireFormat.WriteVarint32(writer, GetTotal());
      }
      if (hasIndex_) {
        Encoding.WireFormat.WriteVarint32(writer, 40);
        Encoding.WireFormat.WriteVarint32(writer, index);
      }
      if (hasLimit_) {
        Encoding.WireFormat.WriteVarint32(writer, 48);
        Encoding.WireFormat.WriteVarint32(writer, GetLimit());
      }
      if (hasOffset_) {
        Encoding.WireFormat.WriteVarint32(writer, 56);
        Encoding.WireFormat.WriteVarint32(writer, GetOffset());
      }
    }
    public void MergeFrom(byte[] data) {
      BinaryReader reader = new BinaryReader(new MemoryStream(data));
      MergeFrom(reader, data.Length);
    }
    /// <summary>
    /// limit is the remaining input byte budget, not the limit_ field. Every varint read subtracts
    /// its consumed length, and each record subtracts its declared size.
    /// </summary>
    public void MergeFrom(BinaryReader reader, int limit) {
      while (limit > 0) {
        int tag;
        limit -= Encoding.WireFormat.ReadVarint32(reader, out tag);

        int size;
        byte field = (byte)(tag >> 3);
        switch (field) {
          case 1: {
            limit -= Encoding.WireFormat.ReadVarint32(reader, out revision_);
              break;
            }
          case 2: {
            limit -= Encoding.WireFormat.ReadVarint32(reader, out size);
            
            App.Messages.Collections.CollectionRecord element = new App.Messages.Collections.CollectionRecord();
            // The record reads only its own size bytes from the shared reader before the outer
            // budget is reduced.
            element.Deserialize(reader, size);
            limit -= size;
            records_.Add(element);
            break;
            }
          case 3: {
            limit -= Encoding.WireFormat.ReadVarint32(reader, out counter_);
            hasCounter_ = true;
              break;
            }
          case 4: {
            limit -= Encoding.WireFormat.ReadVarint32(reader, out total_);
            hasTotal_ = true;
              break;
            }
          case 5: {
            limit -= Encoding.WireFormat.ReadVarint32(reader, out index_);
            hasIndex_ = true;
              break;
            }
          case 6: {
            // Here the parsed value goes into limit_, while the budget variable limit is reduced
            // by the varint's length.
            limit -= Encoding.WireFormat.ReadVarint32(reader, out limit_);
            hasLimit_ = true;
              break;
            }
          case 7: {
            limit -= Encoding.WireFormat.ReadVarint32(reader, out offset_);
            hasOffset_ = true;
              break;
            }
        }
      }
    }
    
  }
}
