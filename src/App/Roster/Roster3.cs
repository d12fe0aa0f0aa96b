/*
 * Holds a varint number and a repeated list of Position3 entries, and serializes them as tagged
 * varints with each entry length-prefixed. Output is field 1 followed by one field-2 block per
 * entry. GetSerializedSize counts the same parts and caches the total in cachedSize until a setter
 * or list mutator writes 0 there. MergeFrom walks tags within a byte budget, overwriting the
 * number and appending decoded entries. Field numbers other than 1 and 2 have no case, so nothing
 * after their tag is read.
 */
namespace App.Roster
{
  public class Roster3 : App.Protocol.MessageBase
  {
    /// <summary>
    /// Memoized encoded size; 0 means recompute on the next call.
    /// </summary>
    private int cachedSize;

    private int number;

    private System.Collections.Generic.List<App.Player.Position.Position3> entries;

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
      // A new list is returned; changing it leaves entries alone, but the Position3 objects are
      // shared.
      return System.Linq.Enumerable.ToList(this.entries);
    }

    [System.Runtime.CompilerServices.SpecialName()]
    public void SetEntries(System.Collections.Generic.List<App.Player.Position.Position3> value)
    {
      // The caller's list is stored as is, so its later edits bypass the cache reset.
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
      // The stored entry itself is returned; editing it does not reset cachedSize.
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

    public Roster3()
    {
      Bootstrapper.Bootstrap3.EnsureInitialized();
      this.entries = new System.Collections.Generic.List<App.Player.Position.Position3>();
    }

    public Roster3(byte[] data)
    {
      Bootstrapper.Bootstrap3.EnsureInitialized();
      this.entries = new System.Collections.Generic.List<App.Player.Position.Position3>();
      this.MergeFrom(data);
    }

    [System.Runtime.CompilerServices.SpecialName()]
    public int GetSerializedSize()
    {
      // Each entry adds size(18) + size(n) + n for its CalculateSize n; e.g. n = 9 adds size(18) +
      // size(9) + 9.
      if ((this.cachedSize == 0))
      {
        // 8 = 1 << 3 | 0: field 1 as a varint.
        this.cachedSize = (this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(8));
        this.cachedSize = (this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(this.GetNumber()));
        foreach (App.Player.Position.Position3 current in this.entries)
        {
          // 18 = 2 << 3 | 2: field 2, length-delimited.
          this.cachedSize = (this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(18));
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
      Encoding.WireFormat.WriteVarint32(writer, this.GetNumber());
      foreach (App.Player.Position.Position3 current in this.entries)
      {
        Encoding.WireFormat.WriteVarint32(writer, 18);
        // The reader uses this prefix as the exact byte count for the entry, so it must match what
        // Serialize writes.
        Encoding.WireFormat.WriteVarint32(writer, current.CalculateSize());
        current.Serialize(writer);
      }
    }

    public void MergeFrom(byte[] data)
    {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
      // The array length limits the read loop.
      this.MergeFrom(reader, data.Length);
    }

    public void MergeFrom(System.IO.BinaryReader reader, int remaining)
    {
      for (; (remaining > 0); )
      {
        int tag;
        // The value ReadVarint32 returns is subtracted as the bytes consumed.
        remaining = (remaining - Encoding.WireFormat.ReadVarint32(reader, out tag));
        // The field number is the tag without its low 3 bits; tag 8 gives 1.
        byte fieldNumber = ((byte)((tag >> 3)));
        int length;
        App.Player.Position.Position3 entry;
        switch (fieldNumber)
        {
          case 1:
            // A later field 1 overwrites the earlier number.
            remaining = (remaining - Encoding.WireFormat.ReadVarint32(reader, out this.number));
            break;
          case 2:
            remaining = (remaining - Encoding.WireFormat.ReadVarint32(reader, out length));
            // Throws InvalidDataException for a negative length or one longer than the bytes left.
            if (((length < 0) || (length > remaining)))
            {
              throw new System.IO.InvalidDataException();
            }

            entry = new App.Player.Position.Position3();
            entry.Deserialize(reader, length);
            // The declared length is charged in full, so Deserialize must read exactly that many
            // bytes.
            remaining = (remaining - length);
            // Entries are appended, never replaced, by a merge.
            this.entries.Add(entry);
            break;
        }
      }
    }
  }
}
