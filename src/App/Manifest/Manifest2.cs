/*
 * Holds a varint number and a repeated list of Vitals2 entries, and converts them to and from
 * tagged varints with length-prefixed nested entries. WriteTo always emits field 1 and then one
 * field-2 block per entry. GetSerializedSize mirrors that and caches the sum in cachedSize, which
 * each setter and list mutator clears. MergeFrom reads tags against a byte budget, overwriting the
 * number and appending entries. Field numbers other than 1 and 2 match no case and only their tag
 * is consumed.
 */
namespace App.Manifest
{
  public class Manifest2 : App.Protocol.MessageBase
  {
    /// <summary>
    /// Cached result of GetSerializedSize; 0 forces a recount.
    /// </summary>
    private int cachedSize;

    private int number;

    private System.Collections.Generic.List<App.Player.Vitals.Vitals2> entries;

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
    public System.Collections.Generic.List<App.Player.Vitals.Vitals2> GetEntries()
    {
      // Returns a copy of the list; edits to it do not reach this message, though the Vitals2
      // objects are shared.
      return System.Linq.Enumerable.ToList(this.entries);
    }

    [System.Runtime.CompilerServices.SpecialName()]
    public void SetEntries(System.Collections.Generic.List<App.Player.Vitals.Vitals2> value)
    {
      // Kept by reference, so later edits made through the caller's list go unnoticed by the
      // cache.
      this.entries = value;
      this.cachedSize = 0;
    }

    [System.Runtime.CompilerServices.SpecialName()]
    public int GetEntryCount()
    {
      return this.entries.Count;
    }

    public App.Player.Vitals.Vitals2 GetEntryAt(int index)
    {
      // Returns the stored entry; modifying it does not clear cachedSize.
      return this.entries[index];
    }

    public void SetEntryAt(int index, App.Player.Vitals.Vitals2 entry)
    {
      this.entries[index] = entry;
      this.cachedSize = 0;
    }

    public void RemoveEntryAt(int index)
    {
      this.entries.RemoveAt(index);
      this.cachedSize = 0;
    }

    public void AddEntry(App.Player.Vitals.Vitals2 entry)
    {
      this.entries.Add(entry);
      this.cachedSize = 0;
    }

    public Manifest2()
    {
      Bootstrapper.Bootstrap3.EnsureInitialized();
      this.entries = new System.Collections.Generic.List<App.Player.Vitals.Vitals2>();
    }

    public Manifest2(byte[] data)
    {
      Bootstrapper.Bootstrap3.EnsureInitialized();
      this.entries = new System.Collections.Generic.List<App.Player.Vitals.Vitals2>();
      this.MergeFrom(data);
    }

    [System.Runtime.CompilerServices.SpecialName()]
    public int GetSerializedSize()
    {
      // An entry of n bytes adds size(18) + size(n) + n; e.g. n = 64 adds size(18) + size(64) +
      // 64.
      if ((this.cachedSize == 0))
      {
        // Tag 8: field 1, wire type 0.
        this.cachedSize = (this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(8));
        this.cachedSize = (this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(this.GetNumber()));
        foreach (App.Player.Vitals.Vitals2 current in this.entries)
        {
          // Tag 18: field 2, wire type 2.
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
      foreach (App.Player.Vitals.Vitals2 current in this.entries)
      {
        Encoding.WireFormat.WriteVarint32(writer, 18);
        // MergeFrom gives Deserialize exactly this many bytes, so the prefix must match what
        // Serialize writes.
        Encoding.WireFormat.WriteVarint32(writer, current.CalculateSize());
        current.Serialize(writer);
      }
    }

    public void MergeFrom(byte[] data)
    {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
      // The array length is the byte budget.
      this.MergeFrom(reader, data.Length);
    }

    public void MergeFrom(System.IO.BinaryReader reader, int remaining)
    {
      for (; (remaining > 0); )
      {
        int tag;
        // Subtracts the bytes ReadVarint32 reports consuming.
        remaining = (remaining - Encoding.WireFormat.ReadVarint32(reader, out tag));
        // Tag 18 >> 3 = 2 selects the entry case.
        byte fieldNumber = ((byte)((tag >> 3)));
        int length;
        App.Player.Vitals.Vitals2 entry;
        switch (fieldNumber)
        {
          case 1:
            // The last field 1 read wins.
            remaining = (remaining - Encoding.WireFormat.ReadVarint32(reader, out this.number));
            break;
          case 2:
            remaining = (remaining - Encoding.WireFormat.ReadVarint32(reader, out length));
            // Stops on negative lengths or lengths beyond the bytes left.
            if (((length < 0) || (length > remaining)))
            {
              throw new System.IO.InvalidDataException();
            }

            entry = new App.Player.Vitals.Vitals2();
            entry.Deserialize(reader, length);
            // Charging the whole length assumes the entry consumed exactly that many bytes.
            remaining = (remaining - length);
            // Appended, so repeated merges accumulate entries.
            this.entries.Add(entry);
            break;
        }
      }
    }
  }
}
