/*
 * Carries a varint version, a varint channel and a repeated list of PlayerProfile2 entries,
 * serialized as tagged varints with length-prefixed nested entries. Both scalars are written on
 * every call, followed by one field-3 block per entry. GetSerializedSize sums the same pieces and
 * memoizes the total in cachedSize, which each setter and list mutator clears. MergeFrom consumes
 * tags against a byte budget, overwriting version and channel and appending decoded entries. Field
 * numbers other than 1 to 3 match no case, and nothing after their tag is read.
 */
namespace App.Catalog2
{
  public class Catalog3 : App.Protocol.MessageBase
  {
    /// <summary>
    /// Memoized GetSerializedSize result; 0 forces a recount.
    /// </summary>
    private int cachedSize;

    private int version;

    /// <summary>
    /// Sent as field 2 under tag 16 (2 &lt;&lt; 3 | 0).
    /// </summary>
    private int channel;

    private System.Collections.Generic.List<App.Player.Profile.PlayerProfile2> entries;

    [System.Runtime.CompilerServices.SpecialName()]
    public int GetVersion()
    {
      return this.version;
    }

    [System.Runtime.CompilerServices.SpecialName()]
    public void SetVersion(int value)
    {
      this.version = value;
      this.cachedSize = 0;
    }

    [System.Runtime.CompilerServices.SpecialName()]
    public int GetChannel()
    {
      return this.channel;
    }

    [System.Runtime.CompilerServices.SpecialName()]
    public void SetChannel(int value)
    {
      this.channel = value;
      this.cachedSize = 0;
    }

    [System.Runtime.CompilerServices.SpecialName()]
    public System.Collections.Generic.List<App.Player.Profile.PlayerProfile2> GetEntries()
    {
      // A copied list; edits to it leave entries and the cache alone, but the profiles inside are
      // the same objects.
      return System.Linq.Enumerable.ToList(this.entries);
    }

    [System.Runtime.CompilerServices.SpecialName()]
    public void SetEntries(System.Collections.Generic.List<App.Player.Profile.PlayerProfile2> value)
    {
      // The caller's list becomes the stored list, so its later edits are not tracked by
      // cachedSize.
      this.entries = value;
      this.cachedSize = 0;
    }

    [System.Runtime.CompilerServices.SpecialName()]
    public int GetEntryCount()
    {
      return this.entries.Count;
    }

    public App.Player.Profile.PlayerProfile2 GetEntryAt(int index)
    {
      // Returns the stored profile; changing it does not clear cachedSize.
      return this.entries[index];
    }

    public void SetEntryAt(int index, App.Player.Profile.PlayerProfile2 entry)
    {
      this.entries[index] = entry;
      this.cachedSize = 0;
    }

    public void RemoveEntryAt(int index)
    {
      this.entries.RemoveAt(index);
      this.cachedSize = 0;
    }

    public void AddEntry(App.Player.Profile.PlayerProfile2 entry)
    {
      this.entries.Add(entry);
      this.cachedSize = 0;
    }

    public Catalog3()
    {
      Bootstrapper.Bootstrap3.EnsureInitialized();
      this.entries = new System.Collections.Generic.List<App.Player.Profile.PlayerProfile2>();
    }

    public Catalog3(byte[] data)
    {
      Bootstrapper.Bootstrap3.EnsureInitialized();
      this.entries = new System.Collections.Generic.List<App.Player.Profile.PlayerProfile2>();
      this.MergeFrom(data);
    }

    [System.Runtime.CompilerServices.SpecialName()]
    public int GetSerializedSize()
    {
      // Both scalars always count; each entry adds size(26) + size(n) + n for its CalculateSize n,
      // e.g. n = 130 adds size(26) + size(130) + 130.
      if ((this.cachedSize == 0))
      {
        this.cachedSize = (this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(8));
        this.cachedSize = (this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(this.GetVersion()));
        this.cachedSize = (this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(16));
        this.cachedSize = (this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(this.GetChannel()));
        foreach (App.Player.Profile.PlayerProfile2 current in this.entries)
        {
          // 26 = 3 << 3 | 2: field 3, length-delimited.
          this.cachedSize = (this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(26));
          this.cachedSize = (this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(current.CalculateSize()));
          this.cachedSize = (this.cachedSize + current.CalculateSize());
        }
      }

      return this.cachedSize;
    }

    public byte[] ToBytes()
    {
      System.IO.MemoryStream stream = new System.IO.MemoryStream();
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      this.WriteTo(writer);
      return stream.ToArray();
    }

    public void WriteTo(System.IO.BinaryWriter writer)
    {
      Encoding.WireFormat.WriteVarint32(writer, 8);
      Encoding.WireFormat.WriteVarint32(writer, this.GetVersion());
      // Tag 16: field 2, wire type 0.
      Encoding.WireFormat.WriteVarint32(writer, 16);
      Encoding.WireFormat.WriteVarint32(writer, this.GetChannel());
      foreach (App.Player.Profile.PlayerProfile2 current in this.entries)
      {
        Encoding.WireFormat.WriteVarint32(writer, 26);
        // The prefix tells MergeFrom how many bytes to give the profile's Deserialize, so it must
        // equal what Serialize writes.
        Encoding.WireFormat.WriteVarint32(writer, current.CalculateSize());
        current.Serialize(writer);
      }
    }

    public void MergeFrom(byte[] data)
    {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
      // The array length serves as the byte budget.
      this.MergeFrom(reader, data.Length);
    }

    public void MergeFrom(System.IO.BinaryReader reader, int remaining)
    {
      for (; (remaining > 0); )
      {
        int tag;
        // The return value of ReadVarint32 is subtracted as the bytes it consumed.
        remaining = (remaining - Encoding.WireFormat.ReadVarint32(reader, out tag));
        // Tag 26 shifted right by 3 is 3, selecting the entry case.
        byte fieldNumber = ((byte)((tag >> 3)));
        int length;
        App.Player.Profile.PlayerProfile2 entry;
        switch (fieldNumber)
        {
          case 1:
            // Repeated occurrences overwrite; the last version read is kept.
            remaining = (remaining - Encoding.WireFormat.ReadVarint32(reader, out this.version));
            break;
          case 2:
            // Same overwrite rule for channel.
            remaining = (remaining - Encoding.WireFormat.ReadVarint32(reader, out this.channel));
            break;
          case 3:
            remaining = (remaining - Encoding.WireFormat.ReadVarint32(reader, out length));
            // Throws InvalidDataException for a negative length or one longer than what is left.
            if (((length < 0) || (length > remaining)))
            {
              throw new System.IO.InvalidDataException();
            }

            entry = new App.Player.Profile.PlayerProfile2();
            entry.Deserialize(reader, length);
            // The full declared length is charged, so the profile must read exactly that many
            // bytes to keep the next tag aligned.
            remaining = (remaining - length);
            // Appended, so merging twice doubles the entries rather than replacing them.
            this.entries.Add(entry);
            break;
        }
      }
    }
  }
}
