/*
 * Holds a sequence number, a timestamp and an ordered list of Contact2 entries, and converts them
 * to and from a tagged varint byte format. WriteTo emits fields 1 and 2 as tag/value varint pairs.
 * It then emits each entry in list order as tag 26, the entry's ComputeSize result and the entry's
 * own bytes. GetSerializedSize adds up the same pieces and caches the total, and MergeFrom reads
 * tags until its byte budget runs out.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace Protocol.Events {
  public class EventLog : App.Protocol.MessageBase {
    /// <summary>
    /// Cached result of GetSerializedSize, where 0 means not yet computed. Only this class's
    /// setters and list methods clear it, so edits made directly on an entry obtained from
    /// GetEntryAt leave the old value in place.
    /// </summary>
    private int memoizedSerializedSize;
    public int GetSequence() {
      return sequence_;
    }
    public void SetSequence(int value) {
      sequence_ = value;
      memoizedSerializedSize = 0;
    }
    private int sequence_;
    public int GetTimestamp() {
      return timestamp_;
    }
    public void SetTimestamp(int value) {
      timestamp_ = value;
      memoizedSerializedSize = 0;
    }
    private int timestamp_;
    public List<App.Wire.Contact.Contact2> GetEntries() {
      // Returns a shallow copy: adding to or removing from the returned list leaves this message
      // unchanged, but the Contact2 objects inside are shared.
      return new List<App.Wire.Contact.Contact2>(entries_);
    }
    public void SetEntries(List<App.Wire.Contact.Contact2> value) {
      // Keeps the caller's list itself rather than a copy, so the caller's later changes to that
      // list change what WriteTo emits.
      entries_ = value;
      memoizedSerializedSize = 0;
    }
    public int GetEntryCount() {
      return entries_.Count;
    }
    public App.Wire.Contact.Contact2 GetEntryAt(int index) {
      return entries_[index];
    }
    public void SetEntryAt(int index, App.Wire.Contact.Contact2 value) {
      entries_[index] = value;
      memoizedSerializedSize = 0;
    }
    public void RemoveEntryAt(int index) {
      entries_.RemoveAt(index);
      memoizedSerializedSize = 0;
    }
    public void AddEntry(App.Wire.Contact.Contact2 value) {
      entries_.Add(value);
      memoizedSerializedSize = 0;
    }
    private List<App.Wire.Contact.Contact2> entries_;

    public EventLog() {
      Bootstrapper.Bootstrap3.Initialize();
      entries_ = new System.Collections.Generic.List<App.Wire.Contact.Contact2>();
    }
    /// <summary>
    /// The list must exist before MergeFrom runs because parsing appends to it. An empty array
    /// leaves both ints at 0 and the list empty.
    /// </summary>
    public EventLog(byte[] data) {
      Bootstrapper.Bootstrap3.Initialize();
      entries_ = new System.Collections.Generic.List<App.Wire.Contact.Contact2>();
      MergeFrom(data);
    }

    public int GetSerializedSize() {
      if (memoizedSerializedSize == 0) {
        memoizedSerializedSize = 0;
        // Tag 8 is field 1 shifted left three bits with low bits 0, the layout MergeFrom undoes
        // with tag >> 3. Tag 16 is field 2 in the same layout.
        memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(8);
        memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(GetSequence());
        memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(16);
        memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(GetTimestamp());
        foreach (App.Wire.Contact.Contact2 element in entries_) {
          // Tag 26 is field 3 (26 >> 3) with low bits 2, marking a length-prefixed entry. An entry
          // whose ComputeSize is 10 adds the size of tag 26, plus the size of the varint 10, plus
          // the 10 body bytes.
          memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(26);
          memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(element.ComputeSize());
          memoizedSerializedSize += element.ComputeSize();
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
    /// The write order must match GetSerializedSize term for term. Both ints are written even when
    /// they are 0.
    /// </summary>
    public void WriteTo(BinaryWriter writer) {
      Encoding.WireFormat.WriteVarint32(writer, 8);
      Encoding.WireFormat.WriteVarint32(writer, GetSequence());
      Encoding.WireFormat.WriteVarint32(writer, 16);
      Encoding.WireFormat.WriteVarint32(writer, GetTimestamp());
      foreach (App.Wire.Contact.Contact2 element in entries_) {
        Encoding.WireFormat.WriteVarint32(writer, 26);
        // This prefix must equal the number of bytes element.WriteTo emits, because the reader
        // hands exactly that many bytes to the entry's MergeFrom.
        Encoding.WireFormat.WriteVarint32(writer, element.ComputeSize());
        element.WriteTo(writer);
      }
    }
    public void MergeFrom(byte[] data) {
      BinaryReader reader = new BinaryReader(new MemoryStream(data));
      MergeFrom(reader, data.Length);
    }
    /// <summary>
    /// limit counts the bytes still belonging to this message; each read subtracts what it
    /// consumed, and the loop stops at 0 or below. Calling this again merges: ints take the last
    /// value seen, and entries are appended after existing ones.
    /// </summary>
    public void MergeFrom(BinaryReader reader, int limit) {
      while (limit > 0) {
        int tag;
        limit -= Encoding.WireFormat.ReadVarint32(reader, out tag);

        int size;
        byte field = (byte)(tag >> 3);
        switch (field) {
          case 1: {
            limit -= Encoding.WireFormat.ReadVarint32(reader, out sequence_);
              break;
            }
          case 2: {
            limit -= Encoding.WireFormat.ReadVarint32(reader, out timestamp_);
              break;
            }
          case 3: {
            limit -= Encoding.WireFormat.ReadVarint32(reader, out size);
            
            App.Wire.Contact.Contact2 element = new App.Wire.Contact.Contact2();
            // The entry reads from the shared reader, bounded to size bytes, and the outer budget
            // then drops by the same count.
            element.MergeFrom(reader, size);
            limit -= size;
            entries_.Add(element);
            break;
            }
        }
      }
    }
    
  }
}
