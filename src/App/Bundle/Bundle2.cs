/*
 * Encodes and decodes a varint number, a repeated Loadout2 list and an optional varint revision.
 * Writing goes field 1, then each loadout as a field-2 block prefixed with its ByteSize, then
 * field 3 if hasRevision is set. GetSerializedSize tallies those pieces in the same order and
 * keeps the sum in cachedSize until a setter or MergeFrom writes 0 there. Reading walks tags
 * against a byte budget, handing each nested block to Loadout2.MergeFrom and skipping unknown
 * fields inline by wire type with the help of SkipVarint.
 */
namespace App.Bundle
{
  public class Bundle2 : App.Protocol.MessageBase
  {
    /// <summary>
    /// Cached byte total; 0 is the recompute marker that each mutator and MergeFrom write.
    /// </summary>
    private int cachedSize;

    private int number;

    private System.Collections.Generic.List<Game.Loadouts.Loadout2> items;

    /// <summary>
    /// Presence flag for revision; the constructors leave it false, so a fresh message encodes no
    /// field 3.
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
    public System.Collections.Generic.List<Game.Loadouts.Loadout2> GetItems()
    {
      // A fresh list comes back; changing it does not touch items or cachedSize, though the
      // loadouts in it are shared.
      return System.Linq.Enumerable.ToList(this.items);
    }

    [System.Runtime.CompilerServices.SpecialName()]
    public void SetItems(System.Collections.Generic.List<Game.Loadouts.Loadout2> value)
    {
      // Kept by reference, so the caller's later changes to this list are not seen by the cache.
      this.items = value;
      this.cachedSize = 0;
    }

    [System.Runtime.CompilerServices.SpecialName()]
    public int GetItemCount()
    {
      return this.items.Count;
    }

    public Game.Loadouts.Loadout2 GetItemAt(int index)
    {
      // The loadout itself is returned; editing it does not clear this message's cachedSize.
      return this.items[index];
    }

    public void SetItemAt(int index, Game.Loadouts.Loadout2 item)
    {
      this.items[index] = item;
      this.cachedSize = 0;
    }

    public void RemoveItemAt(int index)
    {
      this.items.RemoveAt(index);
      this.cachedSize = 0;
    }

    public void AddItem(Game.Loadouts.Loadout2 item)
    {
      this.items.Add(item);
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
      // Any call, even with 0, turns field 3 on; nothing in this class sets the flag back to
      // false.
      this.hasRevision = true;
      this.cachedSize = 0;
    }

    public Bundle2()
    {
      Bootstrapper.Bootstrap3.EnsureInitialized();
      this.items = new System.Collections.Generic.List<Game.Loadouts.Loadout2>();
    }

    public Bundle2(byte[] data)
    {
      Bootstrapper.Bootstrap3.EnsureInitialized();
      this.items = new System.Collections.Generic.List<Game.Loadouts.Loadout2>();
      this.MergeFrom(data);
    }

    [System.Runtime.CompilerServices.SpecialName()]
    public int GetSerializedSize()
    {
      // Each loadout adds size(18) + size(b) + b for its ByteSize b; two loadouts of 5 and 300
      // bytes add 2 × size(18) + size(5) + size(300) + 305.
      if ((this.cachedSize == 0))
      {
        this.cachedSize = (this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(8));
        this.cachedSize = (this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(this.GetNumber()));
        foreach (Game.Loadouts.Loadout2 current in this.items)
        {
          // 18 = 2 << 3 | 2: field 2, length-delimited.
          this.cachedSize = (this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(18));
          this.cachedSize = (this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(current.ByteSize()));
          this.cachedSize = (this.cachedSize + current.ByteSize());
        }

        if (this.hasRevision)
        {
          // 24 = 3 << 3 | 0: field 3 as a plain varint.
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
      foreach (Game.Loadouts.Loadout2 current in this.items)
      {
        Encoding.WireFormat.WriteVarint32(writer, 18);
        // ByteSize is asked again here, not read from cachedSize; it has to match what the
        // loadout's WriteTo emits, since the reader trusts this prefix.
        Encoding.WireFormat.WriteVarint32(writer, current.ByteSize());
        current.WriteTo(writer);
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
      // The array length bounds how far the field loop reads.
      this.MergeFrom(reader, data.Length);
    }

    public void MergeFrom(System.IO.BinaryReader reader, int remaining)
    {
      // Reset because merged content changes the encoded size.
      this.cachedSize = 0;
      for (; (remaining > 0); )
      {
        int tag;
        remaining = (remaining - Encoding.WireFormat.ReadVarint32(reader, out tag));
        // Dropping the low 3 bits leaves the field number; tag 24 yields 3.
        byte fieldNumber = ((byte)((tag >> 3)));
        int length;
        Game.Loadouts.Loadout2 item;
        switch (fieldNumber)
        {
          case 1:
            // A repeated field 1 overwrites the earlier number.
            remaining = (remaining - Encoding.WireFormat.ReadVarint32(reader, out this.number));
            break;
          case 2:
            remaining = (remaining - Encoding.WireFormat.ReadVarint32(reader, out length));
            // Negative lengths or lengths beyond the bytes left raise InvalidDataException.
            if (((length < 0) || (length > remaining)))
            {
              throw new System.IO.InvalidDataException();
            }

            item = new Game.Loadouts.Loadout2();
            // The nested loadout gets exactly length bytes; subtracting length afterwards assumes
            // it consumed them all.
            item.MergeFrom(reader, length);
            remaining = (remaining - length);
            this.items.Add(item);
            break;
          case 3:
            remaining = (remaining - Encoding.WireFormat.ReadVarint32(reader, out this.revision));
            // Reading field 3 marks presence, so re-encoding emits it again.
            this.hasRevision = true;
            break;
          default:
            // Unknown fields are skipped according to their wire type.
            switch ((tag & 7))
            {
              case 0:
                // A varint body is stepped over byte by byte without decoding its value.
                remaining = (remaining - SkipVarint(reader));
                break;
              case 1:
                reader.ReadBytes(8);
                remaining = (remaining - 8);
                break;
              case 2:
                // Length-delimited: both the prefix bytes and the body are charged to the budget.
                remaining = (remaining - Encoding.WireFormat.ReadVarint32(reader, out length));
                reader.ReadBytes(length);
                remaining = (remaining - length);
                break;
              case 5:
                reader.ReadBytes(4);
                remaining = (remaining - 4);
                break;
            }

            // Wire types 3, 4, 6 and 7 match no inner case, so only the tag is consumed for them.
            break;
        }
      }
    }

    /// <summary>
    /// Counts the bytes of one varint by reading until a byte with bit 7 clear; e.g. 0x96 0x01
    /// takes 2 bytes, since 0x96 has bit 7 set and 0x01 does not.
    /// </summary>
    private static int SkipVarint(System.IO.BinaryReader reader)
    {
      int count = 0;
      byte current;
      do
      {
        current = reader.ReadByte();
        count = (count + 1);
      }
      while (((current & 0x80) != 0));
      return count;
    }
  }
}
