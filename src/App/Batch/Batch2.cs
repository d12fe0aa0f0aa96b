/*
 * Holds a varint number, a repeated list of EquipSlot2 items and an optional varint revision, and
 * converts them to and from a byte layout of tags and varints. WriteTo emits field 1, then one
 * length-prefixed field-2 block per item, then field 3 only when a revision is present.
 * GetSerializedSize adds up the same pieces in the same order and memoizes the sum in cachedSize.
 * Every setter and MergeFrom write 0 there to force a recount. MergeFrom reads tags against a byte
 * budget, overwriting the scalars and appending items.
 */
namespace App.Batch
{
  public class Batch2 : App.Protocol.MessageBase
  {
    /// <summary>
    /// Memoized GetSerializedSize total; 0 means stale, which is why each mutator writes 0 here.
    /// </summary>
    private int cachedSize;

    private int number;

    private System.Collections.Generic.List<App.Equipment.Slots.EquipSlot2> items;

    /// <summary>
    /// Set by SetRevision or by reading field 3; while false, WriteTo and GetSerializedSize leave
    /// the revision out even if revision holds a value.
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
    public System.Collections.Generic.List<App.Equipment.Slots.EquipSlot2> GetItems()
    {
      // ToList builds a new list, so adding to or removing from the result leaves this message and
      // its cache untouched; the items inside are the same objects.
      return System.Linq.Enumerable.ToList(this.items);
    }

    [System.Runtime.CompilerServices.SpecialName()]
    public void SetItems(System.Collections.Generic.List<App.Equipment.Slots.EquipSlot2> value)
    {
      // The caller's list is kept by reference, not copied, so later edits made through that list
      // reach this message without clearing cachedSize.
      this.items = value;
      this.cachedSize = 0;
    }

    [System.Runtime.CompilerServices.SpecialName()]
    public int GetItemCount()
    {
      return this.items.Count;
    }

    public App.Equipment.Slots.EquipSlot2 GetItemAt(int index)
    {
      // The stored item itself is returned; changes made to it do not reset this message's
      // cachedSize.
      return this.items[index];
    }

    public void SetItemAt(int index, App.Equipment.Slots.EquipSlot2 item)
    {
      this.items[index] = item;
      this.cachedSize = 0;
    }

    public void RemoveItemAt(int index)
    {
      this.items.RemoveAt(index);
      this.cachedSize = 0;
    }

    public void AddItem(App.Equipment.Slots.EquipSlot2 item)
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
      // Marking presence is what makes field 3 appear in the output; setting 0 still emits it.
      this.hasRevision = true;
      this.cachedSize = 0;
    }

    public Batch2()
    {
      Bootstrapper.Bootstrap3.EnsureInitialized();
      this.items = new System.Collections.Generic.List<App.Equipment.Slots.EquipSlot2>();
    }

    public Batch2(byte[] data)
    {
      Bootstrapper.Bootstrap3.EnsureInitialized();
      this.items = new System.Collections.Generic.List<App.Equipment.Slots.EquipSlot2>();
      this.MergeFrom(data);
    }

    [System.Runtime.CompilerServices.SpecialName()]
    public int GetSerializedSize()
    {
      // Recounts only after a mutation cleared the cache. Each item costs size(18) + size(n) + n,
      // where n is its CalculateSize; e.g. an item of 10 bytes adds size(18) + size(10) + 10.
      if ((this.cachedSize == 0))
      {
        // Tag 8 is field 1 (8 >> 3) with wire type 0 (8 & 7), the plain varint form that case 1 of
        // MergeFrom reads back.
        this.cachedSize = (this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(8));
        this.cachedSize = (this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(this.GetNumber()));
        foreach (App.Equipment.Slots.EquipSlot2 current in this.items)
        {
          // 18 >> 3 = 2 and 18 & 7 = 2: field 2, length-delimited.
          this.cachedSize = (this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(18));
          this.cachedSize = (this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(current.CalculateSize()));
          this.cachedSize = (this.cachedSize + current.CalculateSize());
        }

        if (this.hasRevision)
        {
          // 24 >> 3 = 3 and 24 & 7 = 0: field 3 as a varint.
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
      // Field 1 is written unconditionally, so a number of 0 still costs a tag and a value.
      Encoding.WireFormat.WriteVarint32(writer, 8);
      Encoding.WireFormat.WriteVarint32(writer, this.GetNumber());
      foreach (App.Equipment.Slots.EquipSlot2 current in this.items)
      {
        Encoding.WireFormat.WriteVarint32(writer, 18);
        // This prefix must equal the bytes Serialize writes next, because MergeFrom hands exactly
        // that many bytes to the item's Deserialize.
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
      // The whole array length becomes the byte budget of the field loop.
      this.MergeFrom(reader, data.Length);
    }

    public void MergeFrom(System.IO.BinaryReader reader, int remaining)
    {
      // Cleared because merged fields change the encoded size.
      this.cachedSize = 0;
      for (; (remaining > 0); )
      {
        int tag;
        // The value ReadVarint32 returns is taken as the count of bytes it consumed; every branch
        // subtracts what it reads so the loop ends at the budget.
        remaining = (remaining - Encoding.WireFormat.ReadVarint32(reader, out tag));
        // Shifting off the 3 wire-type bits leaves the field number; tag 18 gives 2.
        byte fieldNumber = ((byte)((tag >> 3)));
        int length;
        App.Equipment.Slots.EquipSlot2 item;
        switch (fieldNumber)
        {
          case 1:
            // If field 1 appears twice, the later value overwrites the earlier.
            remaining = (remaining - Encoding.WireFormat.ReadVarint32(reader, out this.number));
            break;
          case 2:
            remaining = (remaining - Encoding.WireFormat.ReadVarint32(reader, out length));
            // A negative length or one running past the bytes left throws before any item is
            // built.
            if (((length < 0) || (length > remaining)))
            {
              throw new System.IO.InvalidDataException();
            }

            item = new App.Equipment.Slots.EquipSlot2();
            item.Deserialize(reader, length);
            // The declared length is charged in full, so the item must read exactly that many
            // bytes for the next tag to line up.
            remaining = (remaining - length);
            // Items are appended, so merging into a non-empty message accumulates them.
            this.items.Add(item);
            break;
          case 3:
            remaining = (remaining - Encoding.WireFormat.ReadVarint32(reader, out this.revision));
            this.hasRevision = true;
            break;
          default:
            // Unknown field numbers are passed over by wire type so later known fields still
            // parse.
            remaining = (remaining - this.SkipField(reader, tag));
            break;
        }
      }
    }

    /// <summary>
    /// Consumes one field body after its tag and returns the bytes used: type 0 reads a varint, 1
    /// skips 8 bytes, 2 reads a length and skips that many (returning prefix plus body), 5 skips 4.
    /// Any other type reads nothing and returns 0, so the next byte is taken as a tag.
    /// </summary>
    private int SkipField(System.IO.BinaryReader reader, int tag)
    {
      int value;
      switch ((tag & 7))
      {
        case 0:
          return Encoding.WireFormat.ReadVarint32(reader, out value);
        case 1:
          reader.ReadBytes(8);
          return 8;
        case 2:
          int consumed = Encoding.WireFormat.ReadVarint32(reader, out value);
          reader.ReadBytes(value);
          return (consumed + value);
        case 5:
          reader.ReadBytes(4);
          return 4;
        default:
          return 0;
      }
    }
  }
}
