/// <summary>
/// Carries a code and an index and converts them to and from a byte sequence of varint keys and
/// values. WriteTo emits both fields unconditionally, code under key 8 and index under key 16, and
/// ComputeSize counts them in the same order. SetCode and the index property clear cachedSize on
/// assignment, while MergeFrom writes the backing fields directly.
/// </summary>
public class ErrorInfo : MessageBase
{
    int cachedSize;
    [System.Runtime.CompilerServices.SpecialName]
    public int GetCode()
    {
        return this.code;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void SetCode(int value)
    {
        this.code = value;
        this.cachedSize = 0;
    }
    int code;
    /// <summary>
    /// Property form of field 2; its setter clears cachedSize just as SetCode does.
    /// </summary>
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
    int indexValue;
    public ErrorInfo()
    {
    }
    public ErrorInfo(byte[] _data)
    {
        this.MergeFrom(_data);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public int ComputeSize()
    {
        // Zero marks a stale count, and the sums below start from that zero, so clearing it both
        // invalidates and resets the total.
        if (this.cachedSize == 0)
        {
            {
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetCode());
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.index);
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
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, this.GetCode());
            Encoding.WireFormat.WriteVarint32(writer, 16);
            Encoding.WireFormat.WriteVarint32(writer, this.index);
        }
    }
    public void MergeFrom(byte[] _data)
    {
        System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(_data));
        this.MergeFrom(reader, _data.Length);
    }
    public void MergeFrom(System.IO.BinaryReader reader, int length)
    {
        while (length > 0)
        {
            int fieldKey;
            length -= Encoding.WireFormat.ReadVarint32(reader, out fieldKey);
            // Key 8 gives field 1 (code) and key 16 gives field 2 (index); the byte cast keeps
            // only the low eight bits of the field number.
            byte _wire = (byte)(fieldKey >> 3);
            switch (_wire)
            {
                case 1:
                    {
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.code);
                        break;
                    }
                case 2:
                    {
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.indexValue);
                        break;
                    }
            }
        }
    }
}
