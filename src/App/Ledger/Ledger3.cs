/*
 * Carries a varint number, a repeated list of Position3 entries and an optional varint revision in
 * a tagged varint byte layout. WriteTo emits field 1, each entry as a length-prefixed field-2
 * block, and field 3 only when hasRevision is true. GetSerializedSize sums the same parts in the
 * same order and keeps the total in cachedSize until a setter, list mutator or MergeFrom writes 0
 * there. MergeFrom reads tags within a byte budget, overwriting number and revision and appending
 * entries. Other field numbers fall through with only the tag read.
 */
namespace App.Ledger
{
  public class Ledger3 : App.Protocol.MessageBase
  {
    /// <summary>
    /// Memoized size; 0 means it must be recomputed.
    /// </summary>
    private int cachedSize;

    private int number;

    private System.Collections.Generic.List<App.Player.Position.Position3> entries;

    /// <summary>
    /// While false, neither the size nor the output includes field 3.
    /// </summary>
    private bool hasRevision;

    private int revision;

    [System.Runtime.CompilerServices.SpecialName()]
    public int GetNumber()
    {
      return this.number;
    }

    [System.Runtime.CompilerServices.SpecialName()]
    public void SetNumber(int value)
    {
      this.number = value;
      this.cachedSize = 0;
    }

    [System.Runtime.CompilerServices.SpecialName()]
    public System.Collections.Generic.List<App.Player.Position.Position3> GetEntries()
    {
      // A new list each call; altering it does not change entries or the cache, though the
      // Position3 objects are shared.
      return System.Linq.Enumerable.ToList(this.entries);
    }

    [System.Runtime.CompilerServices.SpecialName()]
    public void SetEntries(System.Collections.Generic.List<App.Player.Position.Position3> value)
    {
      // The passed list itself is stored, so its later edits by the caller do not clear
      // cachedSize.
      this.entries = value;
      this.cachedSize = 0;
    }

    [System.Runtime.CompilerServices.SpecialName()]
    public int GetEntryCount()
    {
      return this.entries.Count;
    }

    public App.Player.Position.Position3 GetEntryAt(int index)
    {
      // The stored entry is returned; changing it does not reset this message's cache.
      return this.entries[index];
    }

    public void SetEntryAt(int index, App.Player.Position.Position3 entry)
    {
      this.entries[index] = entry;
      this.cachedSize = 0;
    }

    public void RemoveEntryAt(int index)
    {
      this.entries.RemoveAt(index);
      this.cachedSize = 0;
    }

    public void AddEntry(App.Player.Position.Position3 entry)
    {
      this.entries.Add(entry);
      this.cachedSize = 0;
    }

    [System.Runtime.CompilerServices.SpecialName()]
    public int GetRevision()
    {
      return this.revision;
    }

    [System.Runtime.CompilerServices.SpecialName()]
    public void SetRevision(int value)
    {
      this.revision = value;
      // Marks field 3 present even for 0; no member here clears the flag.
      this.hasRevision = true;
      this.cachedSize = 0;
    }

    public Ledger3()
    {
      Bootstrapper.Bootstrap3.EnsureInitialized();
      this.entries = new System.Collections.Generic.List<App.Player.Position.Position3>();
    }

    public Ledger3(byte[] data)
    {
      Bootstrapper.Bootstrap3.EnsureInitialized();
      this.entries = new System.Collections.Generic.List<App.Player.Position.Position3>();
      this.MergeFrom(data);
    }

    [System.Runtime.CompilerServices.SpecialName()]
    public int GetSerializedSize()
    {
      // Each entry contributes size(18) + size(n) + n for its CalculateSize n; with entries of 3
      // and 7 bytes that is 2 × size(18) + size(3) + size(7) + 10.
      if ((this.cachedSize == 0))
      {
        this.cachedSize = (this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(8));
        this.cachedSize = (this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(this.GetNumber()));
        foreach (App.Player.Position.Position3 current in this.entries)
        {
          // 18 = field 2 << 3 | wire type 2.
          this.cachedSize = (this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(18));
          this.cachedSize = (this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(current.CalculateSize()));
          this.cachedSize = (this.cachedSize + current.CalculateSize());
        }

        if (this.hasRevision)
        {
          // 24 = field 3 << 3 | wire type 0.
          this.cachedSize = (this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(24));
          this.cachedSize = (this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(this.GetRevision()));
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
      Encoding.WireFormat.WriteVarint32(writer, this.GetNumber());
      foreach (App.Player.Position.Position3 current in this.entries)
      {
        Encoding.WireFormat.WriteVarint32(writer, 18);
        // The reader trusts this prefix as the entry's exact length, so it must equal what
        // Serialize writes.
        Encoding.WireFormat.WriteVarint32(writer, current.CalculateSize());
        current.Serialize(writer);
      }

      if (this.hasRevision)
      {
        Encoding.WireFormat.WriteVarint32(writer, 24);
        Encoding.WireFormat.WriteVarint32(writer, this.GetRevision());
      }
    }

    public void MergeFrom(byte[] data)
    {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
      // The array length bounds the read loop.
      this.MergeFrom(reader, data.Length);
    }

    public void MergeFrom(System.IO.BinaryReader reader, int remaining)
    {
      // Reset because merged fields change the encoded size.
      this.cachedSize = 0;
      for (; (remaining > 0); )
      {
        int tag;
        // The count ReadVarint32 returns is subtracted as bytes consumed.
        remaining = (remaining - Encoding.WireFormat.ReadVarint32(reader, out tag));
        // Tag >> 3 yields the field number; tag 24 yields 3.
        byte fieldNumber = ((byte)((tag >> 3)));
        int length;
        App.Player.Position.Position3 entry;
        switch (fieldNumber)
        {
          case 1:
            // A repeated field 1 replaces the earlier value.
            remaining = (remaining - Encoding.WireFormat.ReadVarint32(reader, out this.number));
            break;
          case 2:
            remaining = (remaining - Encoding.WireFormat.ReadVarint32(reader, out length));
            // A negative length or one beyond the remaining bytes throws InvalidDataException.
            if (((length < 0) || (length > remaining)))
            {
              throw new System.IO.InvalidDataException();
            }

            entry = new App.Player.Position.Position3();
            entry.Deserialize(reader, length);
            // The declared length is charged in full, so Deserialize must consume exactly that
            // much for the next tag to line up.
            remaining = (remaining - length);
            // Entries accumulate across merges rather than being replaced.
            this.entries.Add(entry);
            break;
          case 3:
            remaining = (remaining - Encoding.WireFormat.ReadVarint32(reader, out this.revision));
            // Recorded so re-encoding keeps field 3.
            this.hasRevision = true;
            break;
        }
      }
    }
  }
}
