/*
 * Holds a varint number, a repeated list of SkillList items and an optional varint revision, and
 * moves them to and from a tagged varint byte layout. Output is field 1, then one length-prefixed
 * field-2 block per list, then field 3 when hasRevision is set. GetSerializedSize mirrors that
 * order and caches the sum until a setter, list mutator or MergeFrom writes 0 to cachedSize.
 * MergeFrom decodes field numbers 1 to 3 against a byte budget; any other number matches no case
 * and only its tag is consumed.
 */
namespace App.Inventory
{
  public class Inventory3 : App.Protocol.MessageBase
  {
    /// <summary>
    /// Byte count cached by GetSerializedSize; 0 triggers recomputation.
    /// </summary>
    private int cachedSize;

    private int number;

    private System.Collections.Generic.List<App.Player.Skills.SkillList> items;

    /// <summary>
    /// Decides whether field 3 is written; only SetRevision and reading field 3 set it.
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
    public System.Collections.Generic.List<App.Player.Skills.SkillList> GetItems()
    {
      // Returns a new list; changing it leaves items and the cache as they were, though the
      // SkillList objects are shared.
      return System.Linq.Enumerable.ToList(this.items);
    }

    [System.Runtime.CompilerServices.SpecialName()]
    public void SetItems(System.Collections.Generic.List<App.Player.Skills.SkillList> value)
    {
      // Stored by reference, so the caller's later edits to this list bypass the cache reset.
      this.items = value;
      this.cachedSize = 0;
    }

    [System.Runtime.CompilerServices.SpecialName()]
    public int GetItemCount()
    {
      return this.items.Count;
    }

    public App.Player.Skills.SkillList GetItemAt(int index)
    {
      // The stored SkillList is returned as is; editing it does not clear cachedSize.
      return this.items[index];
    }

    public void SetItemAt(int index, App.Player.Skills.SkillList item)
    {
      this.items[index] = item;
      this.cachedSize = 0;
    }

    public void RemoveItemAt(int index)
    {
      this.items.RemoveAt(index);
      this.cachedSize = 0;
    }

    public void AddItem(App.Player.Skills.SkillList item)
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
      // Presence turns on even for 0, and no member here turns it off again.
      this.hasRevision = true;
      this.cachedSize = 0;
    }

    public Inventory3()
    {
      Bootstrapper.Bootstrap3.EnsureInitialized();
      this.items = new System.Collections.Generic.List<App.Player.Skills.SkillList>();
    }

    public Inventory3(byte[] data)
    {
      Bootstrapper.Bootstrap3.EnsureInitialized();
      this.items = new System.Collections.Generic.List<App.Player.Skills.SkillList>();
      this.MergeFrom(data);
    }

    [System.Runtime.CompilerServices.SpecialName()]
    public int GetSerializedSize()
    {
      // Recounts only when cleared. A list of n bytes costs size(18) + size(n) + n; e.g. n = 200
      // adds size(18) + size(200) + 200.
      if ((this.cachedSize == 0))
      {
        // Tag 8: field 1 (8 >> 3) as a varint (8 & 7 = 0).
        this.cachedSize = (this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(8));
        this.cachedSize = (this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(this.GetNumber()));
        foreach (App.Player.Skills.SkillList current in this.items)
        {
          // Tag 18: field 2, wire type 2.
          this.cachedSize = (this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(18));
          this.cachedSize = (this.cachedSize + Encoding.WireFormat.ComputeVarint32Size(current.CalculateSize()));
          this.cachedSize = (this.cachedSize + current.CalculateSize());
        }

        if (this.hasRevision)
        {
          // Tag 24: field 3, wire type 0.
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
      foreach (App.Player.Skills.SkillList current in this.items)
      {
        Encoding.WireFormat.WriteVarint32(writer, 18);
        // This prefix is what MergeFrom passes as the length for Deserialize, so it must match the
        // bytes Serialize writes.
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
      // The array length is the read budget.
      this.MergeFrom(reader, data.Length);
    }

    public void MergeFrom(System.IO.BinaryReader reader, int remaining)
    {
      // Cleared because merged data changes the encoded size.
      this.cachedSize = 0;
      for (; (remaining > 0); )
      {
        int tag;
        // Each read subtracts the bytes ReadVarint32 reports consuming.
        remaining = (remaining - Encoding.WireFormat.ReadVarint32(reader, out tag));
        // Removing the 3 type bits gives the field number; tag 18 gives 2.
        byte fieldNumber = ((byte)((tag >> 3)));
        int length;
        App.Player.Skills.SkillList item;
        switch (fieldNumber)
        {
          case 1:
            // A later field 1 overwrites the earlier number.
            remaining = (remaining - Encoding.WireFormat.ReadVarint32(reader, out this.number));
            break;
          case 2:
            remaining = (remaining - Encoding.WireFormat.ReadVarint32(reader, out length));
            // Rejects lengths below 0 or above the bytes left before decoding the nested list.
            if (((length < 0) || (length > remaining)))
            {
              throw new System.IO.InvalidDataException();
            }

            item = new App.Player.Skills.SkillList();
            item.Deserialize(reader, length);
            // Charging the whole declared length assumes Deserialize read exactly that many bytes.
            remaining = (remaining - length);
            // Appended, so merged items add to any already present.
            this.items.Add(item);
            break;
          case 3:
            remaining = (remaining - Encoding.WireFormat.ReadVarint32(reader, out this.revision));
            // Presence is recorded so the revision survives a round trip.
            this.hasRevision = true;
            break;
        }
      }
    }
  }
}
