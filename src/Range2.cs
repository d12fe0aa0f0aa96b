/// <summary>
/// Carries a min and a max as two varint fields and converts them to and from bytes. Nothing here
/// compares the two, so min may exceed max. Setters clear cachedSize for ComputeSize to refill.
/// WriteTo and ComputeSize cover the same fields in the same order, and MergeFrom decodes them back
/// by field number.
/// </summary>
public class Range2 : MessageBase
{
    int cachedSize;
    [System.Runtime.CompilerServices.SpecialName]
    public int GetMin()
    {
        return this.min;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void SetMin(int value)
    {
        this.min = value;
        this.cachedSize = 0;
    }
    int min;
    [System.Runtime.CompilerServices.SpecialName]
    public int GetMax()
    {
        return this.max;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void SetMax(int value)
    {
        this.max = value;
        this.cachedSize = 0;
    }
    int max;
    public Range2()
    {
    }
    public Range2(byte[] _data)
    {
        this.MergeFrom(_data);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public int ComputeSize()
    {
        // The cached value doubles as the running total, so it must be zero before summing; min 0
        // and max 127 give 4 bytes, while max 128 makes it 5.
        if (this.cachedSize == 0)
        {

            this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
            this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetMin());
            this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
            this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetMax());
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
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, this.GetMin());
            Encoding.WireFormat.WriteVarint32(writer, 16);
            Encoding.WireFormat.WriteVarint32(writer, this.GetMax());
        }
    }
    public void MergeFrom(byte[] _data)
    {
        System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(_data));
        // Hands the whole array length to the overload below as its byte budget.
        this.MergeFrom(reader, _data.Length);
    }
    public void MergeFrom(System.IO.BinaryReader reader, int length)
    {
        while (length > 0)
        {
            int fieldKey;
            // ReadVarint32 returns how many bytes it consumed, and that count is taken off the
            // remaining budget.
            length -= Encoding.WireFormat.ReadVarint32(reader, out fieldKey);
            byte _wire = (byte)(fieldKey >> 3);
            switch (_wire)
            {
                case 1:
                    {
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.min);
                        break;
                    }
                case 2:
                    {
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.max);
                        break;
                    }
            }
        }
    }
}
