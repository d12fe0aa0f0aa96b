/*
 * Holds an army id, an info type and an optional count and total, and converts them to and from a
 * stream of tags each followed by a varint. Setters store a value and zero cachedSize so that
 * ComputeSize recomputes. SetCount and SetTotal also raise presence flags, and WriteTo and
 * ComputeSize include those two fields only when the flag is set. Reading goes through MergeFrom,
 * which walks the bytes tag by tag and overwrites only the fields it finds. A new instance
 * therefore keeps its defaults, such as a total of 1, for any field absent from the data.
 */
using System.IO;

namespace App.Messages.ArmyInfo
{
  public class ArmyInfo2 : App.Protocol.MessageBase {
    /// <summary>
    /// Cached encoded length, where 0 means not yet computed. A real size can never be 0 because
    /// fields 1 and 2 always add at least two tag bytes.
    /// </summary>
    private int cachedSize;

    private int armyId_;
    public int GetArmyId() {
      return armyId_;
    }
    public void SetArmyId(int value) {
      armyId_ = value;
      cachedSize = 0;
    }

    private ArmyInfoType infoType_;
    public ArmyInfoType GetInfoType() {
      return infoType_;
    }
    public void SetInfoType(ArmyInfoType value) {
      infoType_ = value;
      cachedSize = 0;
    }

    /// <summary>
    /// Set by SetCount or by parsing field 3. While it is false, count is left out of the encoding
    /// even if count_ holds a value.
    /// </summary>
    private bool hasCount;
    private int count_;
    public int GetCount() {
      return count_;
    }
    public void SetCount(int value) {
      count_ = value;
      hasCount = true;
      cachedSize = 0;
    }

    private bool hasTotal;
    private int total_;
    public int GetTotal() {
      return total_;
    }
    public void SetTotal(int value) {
      total_ = value;
      hasTotal = true;
      cachedSize = 0;
    }

    public enum ArmyInfoType : int {
      ARMY_LIST = 1,
      ARMY_MEMBER = 2,
      ARMY_APPLICATION = 3,
      ARMY_REWARD = 4,
      ARMY_BASE = 5,
      ARMY_EVENT = 6,
    }

    public ArmyInfo2() {
      global::Bootstrapper.Bootstrap3.EnsureInitialized();
      // GetTotal returns 1 on a fresh message, but hasTotal stays false, so this default is not
      // written out until SetTotal or parsing sets the flag.
      total_ = 1;
    }

    public ArmyInfo2(byte[] data)
    {
      global::Bootstrapper.Bootstrap3.EnsureInitialized();
      total_ = 1;
      MergeFrom(data);
    }

    public int ComputeSize() {
      if (cachedSize != 0) {
        return cachedSize;
      }

      int cachedSize_ = 0;
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(8);
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(GetArmyId());
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(16);
      // The enum is encoded as its underlying int, so ARMY_REWARD adds the size of the value 4.
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size((int)GetInfoType());
      if (hasCount) {
        cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(24);
        cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(GetCount());
      }
      if (hasTotal) {
        // Tag 32 is field number 4 shifted left by three bits, so MergeFrom maps it back to case 4
        // because 32 >> 3 is 4.
        cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(32);
        cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(GetTotal());
      }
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


    public void WriteTo(BinaryWriter writer) {
      global::Encoding.WireFormat.WriteVarint32(writer, 8);
      global::Encoding.WireFormat.WriteVarint32(writer, GetArmyId());
      global::Encoding.WireFormat.WriteVarint32(writer, 16);
      global::Encoding.WireFormat.WriteVarint32(writer, (int)GetInfoType());
      if (hasCount) {
        global::Encoding.WireFormat.WriteVarint32(writer, 24);
        global::Encoding.WireFormat.WriteVarint32(writer, GetCount());
      }
      if (hasTotal) {
        global::Encoding.WireFormat.WriteVarint32(writer, 32);
        global::Encoding.WireFormat.WriteVarint32(writer, GetTotal());
      }
    }

    public void MergeFrom(byte[] data)
    {
      BinaryReader reader = new BinaryReader(new MemoryStream(data));
      MergeFrom(reader, data.Length);
    }


    public void MergeFrom(BinaryReader reader, int remaining) {
      int enumValue;
      while (remaining > 0) {
        int tag;
        remaining -= global::Encoding.WireFormat.ReadVarint32(reader, out tag);
        // Only the field number is used and the low three bits of the tag are dropped. For
        // example, tag 16 gives 16 >> 3 = 2 and selects the info type case.
        byte fieldNumber = (byte)(tag >> 3);
        switch(fieldNumber) {
          case 1: {
            remaining -= global::Encoding.WireFormat.ReadVarint32(reader, out armyId_);
            break;
          }
          case 2: {
            remaining -= global::Encoding.WireFormat.ReadVarint32(reader, out enumValue);
            // The int read is cast directly, so a number outside 1 to 6 is kept as an unnamed enum
            // value.
            infoType_ = (ArmyInfoType)enumValue;
            break;
          }
          case 3: {
            remaining -= global::Encoding.WireFormat.ReadVarint32(reader, out count_);
            hasCount = true;
            break;
          }
          case 4: {
            remaining -= global::Encoding.WireFormat.ReadVarint32(reader, out total_);
            hasTotal = true;
            break;
          }
        }
      }
    }
  }
}
