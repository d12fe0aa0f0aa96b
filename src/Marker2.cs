/// <summary>
/// Carries a level and an index and converts them to and from a byte sequence of varint keys and
/// values. SetLevel and the index setter store the value and clear cachedSize. ComputeSize and
/// WriteTo walk the same fields in the same order, key 8 for level and key 16 for index. MergeFrom
/// reads into the backing fields directly.
/// </summary>
public class Marker2 : MessageBase
{
    int cachedSize;
    [System.Runtime.CompilerServices.SpecialName]
    public int GetLevel()
    {
        return this.level;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void SetLevel(int value)
    {
        this.level = value;
        this.cachedSize = 0;
    }
    int level;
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
    /// Backing store for index; MergeFrom fills it through an out argument, bypassing the setter.
    /// </summary>
    int indexValue;
    public Marker2()
    {
    }
    public Marker2(byte[] _data)
    {
        this.MergeFrom(_data);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public int ComputeSize()
    {
        if (this.cachedSize == 0)
        {
            {
                // Each key is the field number times eight, which leaves wire type 0 (varint) in
                // the low three bits: 8 for field 1, 16 for field 2.
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetLevel());
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.index);
            }
        }
        return this.cachedSize;
    }
    public byte[] ToByteArray()
    {
        // WriteTo fills the memory stream, and ToArray copies out exactly the bytes written.
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
        this.WriteTo(writer);
        return stream.ToArray();
    }
    public void WriteTo(System.IO.BinaryWriter writer)
    {
        {
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, this.GetLevel());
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
            byte _wire = (byte)(fieldKey >> 3);
            switch (_wire)
            {
                case 1:
                    {
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.level);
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
