/*
 * Holds one catalog record of seven integers and three strings and converts it to and from a
 * tagged binary layout. In that layout each field is a varint key, (field number << 3) | wire
 * type, followed by either a varint or a length-prefixed string. Setters clear cachedSize so that
 * ComputeSize recomputes on its next call. ComputeSize and WriteFields walk the fields in the same
 * order, and ReadFields fills the backing fields straight from the stream by field number.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using System.IO;
using App.Net.Codec;
using Runtime2;

namespace Messages.Catalog {

  public class CatalogEntry : MessageBase {
    /// <summary>
    /// Zero means the size is not known yet; any setter resets it, and ComputeSize fills it on
    /// demand.
    /// </summary>
    private int cachedSize;
    private int numberValue;
    private string nameValue;
    private string iconValue;
    private int level;
    private int rank;
    private int cost;
    private int limit;
    private int bonus;
    private int tier;
    private string description;

    public int number {
      get { return numberValue; }
      set {
        numberValue = value;
        cachedSize = 0;
      }
    }

    public string name {
      get { return nameValue; }
      set {
        nameValue = value;
        cachedSize = 0;
      }
    }

    public string icon {
      get { return iconValue; }
      set {
        iconValue = value;
        cachedSize = 0;
      }
    }

    public int GetLevel() {
      return level;
    }

    public void SetLevel(int value) {
      level = value;
      cachedSize = 0;
    }

    public int GetRank() {
      return rank;
    }

    public void SetRank(int value) {
      rank = value;
      cachedSize = 0;
    }

    public int GetCost() {
      return cost;
    }

    public void SetCost(int value) {
      cost = value;
      cachedSize = 0;
    }

    public int GetLimit() {
      return limit;
    }

    public void SetLimit(int value) {
      limit = value;
      cachedSize = 0;
    }

    public int GetBonus() {
      return bonus;
    }

    public void SetBonus(int value) {
      bonus = value;
      cachedSize = 0;
    }

    public int GetTier() {
      return tier;
    }

    public void SetTier(int value) {
      tier = value;
      cachedSize = 0;
    }

    public string GetDescription() {
      return description;
    }

    public void SetDescription(string value) {
      description = value;
      cachedSize = 0;
    }

    public CatalogEntry() {
    }

    public CatalogEntry(byte[] data) {
      Deserialize(data);
    }

    /// <summary>
    /// Sums the encoded length of each key and value in the exact order WriteFields emits them, so
    /// a field added to one must be added to the other; the total is kept until a setter clears it.
    /// </summary>
    public int ComputeSize() {
      if (cachedSize == 0) {
        // Key 8 is field 1 with wire type 0 (1 << 3 | 0); key 18 below is field 2 with wire type 2
        // (2 << 3 | 2), which marks a length-prefixed string.
        cachedSize += VarintCodec.VarintSize32(8);
        cachedSize += VarintCodec.VarintSize32(number);
        cachedSize += VarintCodec.VarintSize32(18);
        cachedSize += VarintCodec.StringSize(name);
        cachedSize += VarintCodec.VarintSize32(26);
        cachedSize += VarintCodec.StringSize(icon);
        cachedSize += VarintCodec.VarintSize32(32);
        cachedSize += VarintCodec.VarintSize32(GetLevel());
        cachedSize += VarintCodec.VarintSize32(40);
        cachedSize += VarintCodec.VarintSize32(GetRank());
        cachedSize += VarintCodec.VarintSize32(48);
        cachedSize += VarintCodec.VarintSize32(GetCost());
        cachedSize += VarintCodec.VarintSize32(56);
        cachedSize += VarintCodec.VarintSize32(GetLimit());
        cachedSize += VarintCodec.VarintSize32(64);
        cachedSize += VarintCodec.VarintSize32(GetBonus());
        cachedSize += VarintCodec.VarintSize32(72);
        cachedSize += VarintCodec.VarintSize32(GetTier());
        // 82 = 10 << 3 | 2, so field 10 is a length-prefixed string.
        cachedSize += VarintCodec.VarintSize32(82);
        cachedSize += VarintCodec.StringSize(GetDescription());
      }
      return cachedSize;
    }

    /// <summary>
    /// Builds a fresh stream on each call and returns a copy of its contents; ComputeSize is not
    /// consulted.
    /// </summary>
    public byte[] ToBytes() {
      MemoryStream stream = new MemoryStream();
      BinaryWriter writer = new BinaryWriter(stream);
      WriteFields(writer);
      return stream.ToArray();
    }

    /// <summary>
    /// Writes all ten fields unconditionally, zeros included, so every message carries every key;
    /// the keys must match the case numbers ReadFields switches on.
    /// </summary>
    public void WriteFields(BinaryWriter writer) {
      VarintCodec.WriteVarint32(writer, 8);
      VarintCodec.WriteVarint32(writer, number);
      VarintCodec.WriteVarint32(writer, 18);
      VarintCodec.WriteString(writer, name);
      VarintCodec.WriteVarint32(writer, 26);
      VarintCodec.WriteString(writer, icon);
      VarintCodec.WriteVarint32(writer, 32);
      VarintCodec.WriteVarint32(writer, GetLevel());
      VarintCodec.WriteVarint32(writer, 40);
      VarintCodec.WriteVarint32(writer, GetRank());
      VarintCodec.WriteVarint32(writer, 48);
      VarintCodec.WriteVarint32(writer, GetCost());
      VarintCodec.WriteVarint32(writer, 56);
      VarintCodec.WriteVarint32(writer, GetLimit());
      VarintCodec.WriteVarint32(writer, 64);
      VarintCodec.WriteVarint32(writer, GetBonus());
      VarintCodec.WriteVarint32(writer, 72);
      VarintCodec.WriteVarint32(writer, GetTier());
      VarintCodec.WriteVarint32(writer, 82);
      VarintCodec.WriteString(writer, GetDescription());
    }

    /// <summary>
    /// The whole array is the byte budget; an empty array leaves every field at its current value.
    /// </summary>
    public void Deserialize(byte[] data) {
      BinaryReader reader = new BinaryReader(new MemoryStream(data));
      ReadFields(reader, data.Length);
    }

    /// <summary>
    /// Each codec read returns the bytes it consumed, and that count is subtracted from remaining
    /// until it reaches zero or below; a repeated field number overwrites the earlier value.
    /// </summary>
    public void ReadFields(BinaryReader reader, int remaining) {
      while (remaining > 0) {
        int tag;
        remaining -= VarintCodec.ReadVarint32(reader, out tag);
        // Key 82 gives 82 >> 3 = 10, the description; the low three bits are not checked here.
        byte fieldNumber = (byte)(tag >> 3);
        switch (fieldNumber) {
          case 1:
            remaining -= VarintCodec.ReadVarint32(reader, out numberValue);
            break;
          case 2:
            remaining -= VarintCodec.ReadString(reader, out nameValue);
            break;
          case 3:
            remaining -= VarintCodec.ReadString(reader, out iconValue);
            break;
          case 4:
            remaining -= VarintCodec.ReadVarint32(reader, out level);
            break;
          case 5:
            remaining -= VarintCodec.ReadVarint32(reader, out rank);
            break;
          case 6:
            remaining -= VarintCodec.ReadVarint32(reader, out cost);
            break;
          case 7:
            remaining -= VarintCodec.ReadVarint32(reader, out limit);
            break;
          case 8:
            remaining -= VarintCodec.ReadVarint32(reader, out bonus);
            break;
          case 9:
            remaining -= VarintCodec.ReadVarint32(reader, out tier);
            break;
          case 10:
            remaining -= VarintCodec.ReadString(reader, out description);
            break;
        }
      }
    }
  }

}

#endregion Designer generated code
