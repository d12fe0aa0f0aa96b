/*
 * Holds round, bonus, multiplier and value as four int fields numbered 1 to 4, each always encoded
 * as a tag plus a varint. Setters, including the value property setter, zero cachedSize so that
 * ComputeSize recomputes. Nothing here combines the four numbers; they are only stored and
 * converted. MergeFrom parses tags within a byte budget and overwrites only the fields it finds.
 */
using System.IO;

namespace App.Messages.Score
{
  public class ScoreRecord : App.Protocol.MessageBase {
    private int cachedSize;

    private int round_;
    public int GetRound() {
      return round_;
    }
    public void SetRound(int value) {
      round_ = value;
      cachedSize = 0;
    }

    private int bonus_;
    public int GetBonus() {
      return bonus_;
    }
    public void SetBonus(int value) {
      bonus_ = value;
      cachedSize = 0;
    }

    private int multiplier_;
    public int GetMultiplier() {
      return multiplier_;
    }
    public void SetMultiplier(int value) {
      multiplier_ = value;
      cachedSize = 0;
    }

    /// <summary>
    /// This is a property named value. Inside its setter, the keyword value is the assigned
    /// argument, not the property itself.
    /// </summary>
    private int value_;
    public int value {
      get { return value_; }
      set { value_ = value; cachedSize = 0; }
    }

    public ScoreRecord() {
      global::Bootstrapper.Bootstrap3.EnsureInitialized();
    }

    public ScoreRecord(byte[] data)
    {
      global::Bootstrapper.Bootstrap3.EnsureInitialized();
      MergeFrom(data);
    }

    /// <summary>
    /// Adds tags 8, 16, 24 and 32 together with their values in field order. The result is cached
    /// until a setter runs.
    /// </summary>
    public int ComputeSize() {
      if (cachedSize != 0) {
        return cachedSize;
      }

      int cachedSize_ = 0;
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(8);
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(GetRound());
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(16);
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(GetBonus());
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(24);
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(GetMultiplier());
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(32);
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(value);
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
      global::Encoding.WireFormat.WriteVarint32(writer, GetRound());
      global::Encoding.WireFormat.WriteVarint32(writer, 16);
      global::Encoding.WireFormat.WriteVarint32(writer, GetBonus());
      global::Encoding.WireFormat.WriteVarint32(writer, 24);
      global::Encoding.WireFormat.WriteVarint32(writer, GetMultiplier());
      global::Encoding.WireFormat.WriteVarint32(writer, 32);
      // Here value refers to the property, because WriteTo has no parameter of that name.
      global::Encoding.WireFormat.WriteVarint32(writer, value);
    }

    public void MergeFrom(byte[] data)
    {
      BinaryReader reader = new BinaryReader(new MemoryStream(data));
      MergeFrom(reader, data.Length);
    }


    /// <summary>
    /// A budget of 0 or less reads nothing and leaves every field as it was.
    /// </summary>
    public void MergeFrom(BinaryReader reader, int remaining) {
      while (remaining > 0) {
        int tag;
        remaining -= global::Encoding.WireFormat.ReadVarint32(reader, out tag);
        byte fieldNumber = (byte)(tag >> 3);
        switch(fieldNumber) {
          case 1: {
            remaining -= global::Encoding.WireFormat.ReadVarint32(reader, out round_);
            break;
          }
          case 2: {
            remaining -= global::Encoding.WireFormat.ReadVarint32(reader, out bonus_);
            break;
          }
          case 3: {
            remaining -= global::Encoding.WireFormat.ReadVarint32(reader, out multiplier_);
            break;
          }
          case 4: {
            // Field 4 is stored directly in the property's backing field.
            remaining -= global::Encoding.WireFormat.ReadVarint32(reader, out value_);
            break;
          }
        }
      }
    }
  }
}
