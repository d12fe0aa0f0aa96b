/// <summary>
/// Carries four integer fields, kind, index, amount and weight, and converts them to and from a
/// byte sequence of varint keys and values. Every setter, including the index property, clears
/// cachedSize. ComputeSize then sums eight key and value lengths, and WriteTo writes the same eight
/// items in the same order, fields 1 to 4 under keys 8, 16, 24 and 32. MergeFrom dispatches on the
/// field number to store each value into its backing field.
/// </summary>
public class SlotEntry : MessageBase
{
    int cachedSize;
    [System.Runtime.CompilerServices.SpecialName]
    public int GetKind()
    {
        return this.kind;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void SetKind(int value)
    {
        this.kind = value;
        this.cachedSize = 0;
    }
    int kind;
    public int index
    {
        get
        {
            return this.indexValue;
        }
        set
        {
            this.indexValue = value;
            this.cachedSize = 0;
        }
    }
    /// <summary>
    /// Backing field for index, written directly by MergeFrom.
    /// </summary>
    int indexValue;
    [System.Runtime.CompilerServices.SpecialName]
    public int GetAmount()
    {
        return this.amount;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void SetAmount(int value)
    {
        this.amount = value;
        this.cachedSize = 0;
    }
    int amount;
    [System.Runtime.CompilerServices.SpecialName]
    public int GetWeight()
    {
        return this.weight;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void SetWeight(int value)
    {
        this.weight = value;
        this.cachedSize = 0;
    }
    int weight;
    public SlotEntry()
    {
    }
    public SlotEntry(byte[] _data)
    {
        this.MergeFrom(_data);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public int ComputeSize()
    {
        if (this.cachedSize == 0)
        {
            {
                // All four fields are counted even when zero; with every value below 128 the size
                // is 8 bytes, one for each key and each value.
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetKind());
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.index);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetAmount());
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(32);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetWeight());
            }
        }
        return this.cachedSize;
    }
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
            // This order must match ComputeSize so the counted size equals the bytes written;
            // MergeFrom dispatches by key, so it accepts the fields in any order.
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, this.GetKind());
            Encoding.WireFormat.WriteVarint32(writer, 16);
            Encoding.WireFormat.WriteVarint32(writer, this.index);
            Encoding.WireFormat.WriteVarint32(writer, 24);
            Encoding.WireFormat.WriteVarint32(writer, this.GetAmount());
            Encoding.WireFormat.WriteVarint32(writer, 32);
            Encoding.WireFormat.WriteVarint32(writer, this.GetWeight());
        }
    }
    public void MergeFrom(byte[] _data)
    {
        // Reads from a memory stream over the array, with the array's full length as the budget.
        System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(_data));
        this.MergeFrom(reader, _data.Length);
    }
    public void MergeFrom(System.IO.BinaryReader reader, int length)
    {
        // Fields not present in the data keep their current values, so merging into a fresh
        // instance leaves them 0.
        while (length > 0)
        {
            int fieldKey;
            length -= Encoding.WireFormat.ReadVarint32(reader, out fieldKey);
            // The shift removes the three wire-type bits, so key 32 becomes field 4 and its value
            // lands in weight.
            byte _wire = (byte)(fieldKey >> 3);
            switch (_wire)
            {
                case 1:
                    {
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.kind);
                        break;
                    }
                case 2:
                    {
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.indexValue);
                        break;
                    }
                case 3:
                    {
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.amount);
                        break;
                    }
                case 4:
                    {
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.weight);
                        break;
                    }
            }
        }
    }
}
