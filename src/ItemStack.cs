/// <summary>
/// Holds a quantity, an item id and a durability as three varint key/value pairs through the
/// Encoding.WireFormat codec: quantity is field 1 (key 8), item id is field 2 (key 16) and
/// durability is field 3 (key 24), unlike the Inventory ItemStack above, where the item id is field
/// 1. Setters clear cachedSize so ComputeSize recomputes it. WriteTo writes all three pairs.
/// MergeFrom reads pairs into the existing object, so fields absent from the input keep their
/// current values. Neither constructor here makes a bootstrap call.
/// </summary>
public class ItemStack : MessageBase
{
    /// <summary>
    /// 0 means stale; every setter writes 0 here.
    /// </summary>
    int cachedSize;
    [System.Runtime.CompilerServices.SpecialName]
    public int GetQuantity()
    {
        return this.quantity;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void SetQuantity(int value)
    {
        this.quantity = value;
        this.cachedSize = 0;
    }
    int quantity;
    public int itemId
    {
        get
        {
            return this.itemIdValue;
        }
        set
        {
            this.itemIdValue = value;
            this.cachedSize = 0;
        }
    }
    int itemIdValue;
    [System.Runtime.CompilerServices.SpecialName]
    public int GetDurability()
    {
        return this.durability;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void SetDurability(int value)
    {
        this.durability = value;
        this.cachedSize = 0;
    }
    int durability;
    public ItemStack()
    {
    }
    /// <summary>
    /// Decodes through MergeFrom into a fresh object, so fields missing from _data stay 0.
    /// </summary>
    public ItemStack(byte[] _data)
    {
        this.MergeFrom(_data);
    }
    /// <summary>
    /// Sums the sizes of the three keys and values in WriteTo's order; a nonzero cached value is
    /// returned unchanged.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public int ComputeSize()
    {
        if (this.cachedSize == 0)
        {

            this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
            this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetQuantity());
            this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
            this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.itemId);
            this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
            this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetDurability());
        }
        return this.cachedSize;
    }
    /// <summary>
    /// Returns a copy of the stream's bytes after WriteTo has run.
    /// </summary>
    public byte[] ToByteArray()
    {
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
        this.WriteTo(writer);
        return stream.ToArray();
    }
    public void WriteTo(System.IO.BinaryWriter writer)
    {
        {
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, this.GetQuantity());
            Encoding.WireFormat.WriteVarint32(writer, 16);
            Encoding.WireFormat.WriteVarint32(writer, this.itemId);
            Encoding.WireFormat.WriteVarint32(writer, 24);
            Encoding.WireFormat.WriteVarint32(writer, this.GetDurability());
        }
    }
    public void MergeFrom(byte[] _data)
    {
        System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(_data));
        this.MergeFrom(reader, _data.Length);
    }
    /// <summary>
    /// length is the byte count of this message and drops by the size of each varint read. For
    /// example, key 16 gives 16 &gt;&gt; 3 = 2, so the value is stored in itemIdValue.
    /// </summary>
    public void MergeFrom(System.IO.BinaryReader reader, int length)
    {
        while (length > 0)
        {
            int fieldKey;
            length -= Encoding.WireFormat.ReadVarint32(reader, out fieldKey);
            byte _wire = (byte)(fieldKey >> 3);
            switch (_wire)
            {
                case 1:
                    {
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.quantity);
                        break;
                    }
                case 2:
                    {
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.itemIdValue);
                        break;
                    }
                case 3:
                    {
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.durability);
                        break;
                    }
            }
        }
    }
}
