/*
 * Represents a kind, a version, a list of IndexedLabel entries and an optional level, and converts
 * them to and from tagged varint bytes. Kind and version are always written as fields 1 and 2.
 * Entries follow as length-prefixed field 3, using each entry's GetSerializedSize and Serialize.
 * Level is field 4 and is written only when hasLevel_ is set. GetSerializedSize mirrors WriteTo
 * and caches its result until a setter or list method clears it. MergeFrom overwrites kind,
 * version and level, and appends entries.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace Protocol.Stats2 {
  public class StatsReport : App.Protocol.MessageBase {
    /// <summary>
    /// Zero marks the cached size as invalid. Only the setters and list methods here zero it.
    /// </summary>
    private int memoizedSerializedSize;
    public int GetKind() {
      return kind_;
    }
    public void SetKind(int value) {
      kind_ = value;
      memoizedSerializedSize = 0;
    }
    private int kind_;
    public int GetVersion() {
      return version_;
    }
    public void SetVersion(int value) {
      version_ = value;
      memoizedSerializedSize = 0;
    }
    private int version_;
    public List<App.Messages.Label.IndexedLabel> GetEntries() {
      // New list with the same IndexedLabel objects, so structural changes to it stay with the
      // caller.
      return new List<App.Messages.Label.IndexedLabel>(entries_);
    }
    public void SetEntries(List<App.Messages.Label.IndexedLabel> value) {
      // The caller's list object becomes the entry store.
      entries_ = value;
      memoizedSerializedSize = 0;
    }
    public int GetEntryCount() {
      return entries_.Count;
    }
    public App.Messages.Label.IndexedLabel GetEntryAt(int index) {
      return entries_[index];
    }
    public void SetEntryAt(int index, App.Messages.Label.IndexedLabel value) {
      entries_[index] = value;
      memoizedSerializedSize = 0;
    }
    public void RemoveEntryAt(int index) {
      entries_.RemoveAt(index);
      memoizedSerializedSize = 0;
    }
    public void AddEntry(App.Messages.Label.IndexedLabel value) {
      entries_.Add(value);
      memoizedSerializedSize = 0;
    }
    private List<App.Messages.Label.IndexedLabel> entries_;
    /// <summary>
    /// Returns -1 until a level is set or parsed, because both constructors start level_ at -1.
    /// </summary>
    public int GetLevel() {
      return level_;
    }
    public void SetLevel(int value) {
      // Setting any value, -1 included, marks the level present so that WriteTo emits field 4.
      level_ = value;
      hasLevel_ = true;
      memoizedSerializedSize = 0;
    }
    private bool hasLevel_;
    private int level_;

    public StatsReport() {
      Bootstrapper.Bootstrap3.Initialize();
      entries_ = new System.Collections.Generic.List<App.Messages.Label.IndexedLabel>();
      level_ = -1;
    }
    public StatsReport(byte[] data) {
      Bootstrapper.Bootstrap3.Initialize();
      entries_ = new System.Collections.Generic.List<App.Messages.Label.IndexedLabel>();
      // The default is assigned before MergeFrom, so a parsed field 4 replaces it, while input
      // without field 4 leaves -1 and hasLevel_ false.
      level_ = -1;
      MergeFrom(data);
    }

    public int GetSerializedSize() {
      if (memoizedSerializedSize == 0) {
        memoizedSerializedSize = 0;
        memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(8);
        memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(GetKind());
        memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(16);
        memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(GetVersion());
        foreach (App.Messages.Label.IndexedLabel element in entries_) {
          memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(26);
          // An entry reporting 9 bytes adds the size of tag 26, the size of the varint 9 and 9.
          memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(element.GetSerializedSize());
          memoizedSerializedSize += element.GetSerializedSize();
        }
        if (hasLevel_) {
          // Tag 32 is field 4 (32 >> 3) with low bits 0, so the level has no length prefix.
          memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(32);
          memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(GetLevel());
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
    /// Kind and version are written even at 0; level is left out entirely when hasLevel_ is false,
    /// whatever level_ holds.
    /// </summary>
    public void WriteTo(BinaryWriter writer) {
      Encoding.WireFormat.WriteVarint32(writer, 8);
      Encoding.WireFormat.WriteVarint32(writer, GetKind());
      Encoding.WireFormat.WriteVarint32(writer, 16);
      Encoding.WireFormat.WriteVarint32(writer, GetVersion());
      foreach (App.Messages.Label.IndexedLabel element in entries_) {
        Encoding.WireFormat.WriteVarint32(writer, 26);
        // This length bounds the entry's Deserialize call on the reading side, so it must match
        // Serialize's output.
        Encoding.WireFormat.WriteVarint32(writer, element.GetSerializedSize());
        element.Serialize(writer);
      }
      if (hasLevel_) {
        Encoding.WireFormat.WriteVarint32(writer, 32);
        Encoding.WireFormat.WriteVarint32(writer, GetLevel());
      }
    }
    public void MergeFrom(byte[] data) {
      BinaryReader reader = new BinaryReader(new MemoryStream(data));
      MergeFrom(reader, data.Length);
    }
    /// <summary>
    /// Budget loop over limit bytes: each varint subtracts its consumed length, and each entry
    /// subtracts its declared size. Entries found here are added after any already present.
    /// </summary>
    public void MergeFrom(BinaryReader reader, int limit) {
      while (limit > 0) {
        int tag;
        limit -= Encoding.WireFormat.ReadVarint32(reader, out tag);

        int size;
        byte field = (byte)(tag >> 3);
        switch (field) {
          case 1: {
            limit -= Encoding.WireFormat.ReadVarint32(reader, out kind_);
              break;
            }
          case 2: {
            limit -= Encoding.WireFormat.ReadVarint32(reader, out version_);
              break;
            }
          case 3: {
            limit -= Encoding.WireFormat.ReadVarint32(reader, out size);
            
            App.Messages.Label.IndexedLabel element = new App.Messages.Label.IndexedLabel();
            // The entry reads at most size bytes from the shared reader.
            element.Deserialize(reader, size);
            limit -= size;
            entries_.Add(element);
            break;
            }
          case 4: {
            limit -= Encoding.WireFormat.ReadVarint32(reader, out level_);
            // Parsing field 4 sets the flag, so a parsed level is written back out by WriteTo.
            hasLevel_ = true;
              break;
            }
        }
      }
    }
    
  }
}
