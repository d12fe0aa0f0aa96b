/*
 * Stores a bundle id, a granted-at int and a list of Record2 rewards, with encoding to and
 * decoding from a tagged varint stream. Bundle id and granted-at are fields 1 and 2, written on
 * every call. Each reward follows as field 3 with a length prefix from its ComputeSize and its own
 * WriteTo output. GetSerializedSize sums the same parts and remembers the result until a setter or
 * list change resets it. MergeFrom reads until the given byte count is used, replacing the ints
 * and appending rewards.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace Protocol.Rewards {
  public class RewardBundle : App.Protocol.MessageBase {
    /// <summary>
    /// Remembered total from GetSerializedSize; reset to 0 by every mutator so the next call
    /// recomputes. Edits made directly to a Record2 do not reset it.
    /// </summary>
    private int memoizedSerializedSize;
    public int GetBundleId() {
      return bundleId_;
    }
    public void SetBundleId(int value) {
      bundleId_ = value;
      memoizedSerializedSize = 0;
    }
    private int bundleId_;
    public int GetGrantedAt() {
      return grantedAt_;
    }
    public void SetGrantedAt(int value) {
      grantedAt_ = value;
      memoizedSerializedSize = 0;
    }
    private int grantedAt_;
    public List<App.Wire.Record.Record2> GetRewards() {
      // Gives the caller a separate list, but the same Record2 objects.
      return new List<App.Wire.Record.Record2>(rewards_);
    }
    public void SetRewards(List<App.Wire.Record.Record2> value) {
      // The given list is used as-is, so it is shared between caller and message.
      rewards_ = value;
      memoizedSerializedSize = 0;
    }
    public int GetRewardCount() {
      return rewards_.Count;
    }
    public App.Wire.Record.Record2 GetRewardAt(int index) {
      return rewards_[index];
    }
    public void SetRewardAt(int index, App.Wire.Record.Record2 value) {
      rewards_[index] = value;
      memoizedSerializedSize = 0;
    }
    public void RemoveRewardAt(int index) {
      rewards_.RemoveAt(index);
      memoizedSerializedSize = 0;
    }
    public void AddReward(App.Wire.Record.Record2 value) {
      rewards_.Add(value);
      memoizedSerializedSize = 0;
    }
    private List<App.Wire.Record.Record2> rewards_;

    public RewardBundle() {
      Bootstrapper.Bootstrap3.Initialize();
      rewards_ = new System.Collections.Generic.List<App.Wire.Record.Record2>();
    }
    /// <summary>
    /// Parsing appends rewards, so the list is allocated before MergeFrom; an empty array yields an
    /// empty bundle with both ints 0.
    /// </summary>
    public RewardBundle(byte[] data) {
      Bootstrapper.Bootstrap3.Initialize();
      rewards_ = new System.Collections.Generic.List<App.Wire.Record.Record2>();
      MergeFrom(data);
    }

    public int GetSerializedSize() {
      if (memoizedSerializedSize == 0) {
        memoizedSerializedSize = 0;
        memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(8);
        memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(GetBundleId());
        // Tag 16 is field 2, with low bits 0 for a plain varint; MergeFrom recovers the 2 via 16
        // >> 3.
        memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(16);
        memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(GetGrantedAt());
        foreach (App.Wire.Record.Record2 element in rewards_) {
          memoizedSerializedSize += Encoding.WireFormat.ComputeVarint32Size(26);
          // The reward's size is measured twice: once for its length prefix and once for its body.
          // A 7-byte reward adds the size of 26, the size of the varint 7, and 7.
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
    /// Same order and same terms as GetSerializedSize, so the bytes written equal the cached count.
    /// </summary>
    public void WriteTo(BinaryWriter writer) {
      Encoding.WireFormat.WriteVarint32(writer, 8);
      Encoding.WireFormat.WriteVarint32(writer, GetBundleId());
      Encoding.WireFormat.WriteVarint32(writer, 16);
      Encoding.WireFormat.WriteVarint32(writer, GetGrantedAt());
      foreach (App.Wire.Record.Record2 element in rewards_) {
        Encoding.WireFormat.WriteVarint32(writer, 26);
        // The reader relies on this prefix to bound Record2.MergeFrom, so it must equal what
        // element.WriteTo emits.
        Encoding.WireFormat.WriteVarint32(writer, element.ComputeSize());
        element.WriteTo(writer);
      }
    }
    public void MergeFrom(byte[] data) {
      BinaryReader reader = new BinaryReader(new MemoryStream(data));
      MergeFrom(reader, data.Length);
    }
    /// <summary>
    /// Loops while unread bytes remain in limit. Repeated rewards accumulate on top of any already
    /// held, while the ints are overwritten.
    /// </summary>
    public void MergeFrom(BinaryReader reader, int limit) {
      while (limit > 0) {
        int tag;
        limit -= Encoding.WireFormat.ReadVarint32(reader, out tag);

        int size;
        byte field = (byte)(tag >> 3);
        switch (field) {
          case 1: {
            limit -= Encoding.WireFormat.ReadVarint32(reader, out bundleId_);
              break;
            }
          case 2: {
            limit -= Encoding.WireFormat.ReadVarint32(reader, out grantedAt_);
              break;
            }
          case 3: {
            limit -= Encoding.WireFormat.ReadVarint32(reader, out size);
            
            App.Wire.Record.Record2 element = new App.Wire.Record.Record2();
            // The reward is restricted to size bytes of the shared reader, and limit is then
            // reduced by that count.
            element.MergeFrom(reader, size);
            limit -= size;
            rewards_.Add(element);
            break;
            }
        }
      }
    }
    
  }
}
