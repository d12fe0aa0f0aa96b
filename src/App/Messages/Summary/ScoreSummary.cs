/*
 * Holds a score and a bonus as fields 1 and 2, always encoded as varints after tags 8 and 16.
 * Setters zero cachedSize so that ComputeSize recomputes. WriteTo and ComputeSize walk the fields
 * in the same order. MergeFrom reads either a byte array or a reader with a byte budget and
 * overwrites the fields it meets.
 */
using System.IO;

namespace App.Messages.Summary
{
  public class ScoreSummary : App.Protocol.MessageBase {
    private int cachedSize;

    private int score_;
    public int GetScore() {
      return score_;
    }
    public void SetScore(int value) {
      score_ = value;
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

    public ScoreSummary() {
      global::Bootstrapper.Bootstrap3.EnsureInitialized();
    }

    public ScoreSummary(byte[] data)
    {
      global::Bootstrapper.Bootstrap3.EnsureInitialized();
      MergeFrom(data);
    }

    /// <summary>
    /// Returns the cached length when it is set. Because two tag bytes are always counted, a
    /// computed length is never 0.
    /// </summary>
    public int ComputeSize() {
      if (cachedSize != 0) {
        return cachedSize;
      }

      int cachedSize_ = 0;
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(8);
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(GetScore());
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(16);
      cachedSize_ += global::Encoding.WireFormat.ComputeVarint32Size(GetBonus());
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
    /// The field order and tags here match those in ComputeSize and MergeFrom. For example, 16
    /// &gt;&gt; 3 is 2, the bonus case.
    /// </summary>
    public void WriteTo(BinaryWriter writer) {
      global::Encoding.WireFormat.WriteVarint32(writer, 8);
      global::Encoding.WireFormat.WriteVarint32(writer, GetScore());
      global::Encoding.WireFormat.WriteVarint32(writer, 16);
      global::Encoding.WireFormat.WriteVarint32(writer, GetBonus());
    }

    public void MergeFrom(byte[] data)
    {
      BinaryReader reader = new BinaryReader(new MemoryStream(data));
      MergeFrom(reader, data.Length);
    }


    /// <summary>
    /// remaining shrinks by the byte count of each read. Fields missing from the data keep their
    /// previous values, so a reused instance can end up holding a mix of old and new values.
    /// </summary>
    public void MergeFrom(BinaryReader reader, int remaining) {
      while (remaining > 0) {
        int tag;
        remaining -= global::Encoding.WireFormat.ReadVarint32(reader, out tag);
        byte fieldNumber = (byte)(tag >> 3);
        switch(fieldNumber) {
          case 1: {
            remaining -= global::Encoding.WireFormat.ReadVarint32(reader, out score_);
            break;
          }
          case 2: {
            remaining -= global::Encoding.WireFormat.ReadVarint32(reader, out bonus_);
            break;
          }
        }
      }
    }
  }
}
