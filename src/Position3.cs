/// <summary>
/// Carries x and y coordinates as two varint fields and converts them to and from bytes. Setting
/// either coordinate clears cachedSize; ComputeSize rebuilds it from the four key and value
/// lengths, and WriteTo emits those same items in order. The byte-array constructor and MergeFrom
/// fill the fields by reading keys and values until the given length is used.
/// </summary>
public class Position3 : MessageBase
{
    int cachedSize;
    [System.Runtime.CompilerServices.SpecialName]
    public int GetX()
    {
        return this.x;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void SetX(int value)
    {
        this.x = value;
        this.cachedSize = 0;
    }
    int x;
    [System.Runtime.CompilerServices.SpecialName]
    public int GetY()
    {
        return this.y;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void SetY(int value)
    {
        this.y = value;
        this.cachedSize = 0;
    }
    int y;
    public Position3()
    {
    }
    public Position3(byte[] _data)
    {
        this.MergeFrom(_data);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public int ComputeSize()
    {
        // Recounts only when the cache is zero; x 3 and y 130 count as 1+1+1+2 = 5 bytes.
        if (this.cachedSize == 0)
        {

            this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
            this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetX());
            this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
            this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetY());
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
            Encoding.WireFormat.WriteVarint32(writer, this.GetX());
            Encoding.WireFormat.WriteVarint32(writer, 16);
            Encoding.WireFormat.WriteVarint32(writer, this.GetY());
        }
    }
    public void MergeFrom(byte[] _data)
    {
        System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(_data));
        this.MergeFrom(reader, _data.Length);
    }
    public void MergeFrom(System.IO.BinaryReader reader, int length)
    {
        // Merging keeps fields absent from the input, so an instance already holding values
        // changes only the coordinates the data contains.
        while (length > 0)
        {
            int fieldKey;
            length -= Encoding.WireFormat.ReadVarint32(reader, out fieldKey);
            // Key 8 maps to field 1 (x) and key 16 to field 2 (y) once the shift drops the
            // wire-type bits.
            byte _wire = (byte)(fieldKey >> 3);
            switch (_wire)
            {
                case 1:
                    {
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.x);
                        break;
                    }
                case 2:
                    {
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.y);
                        break;
                    }
            }
        }
    }
}
