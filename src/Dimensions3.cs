/// <summary>
/// Carries a width and a height and turns them into, or back from, a byte sequence of key/value
/// pairs written as variable-length integers. Each setter stores its value and zeroes cachedSize so
/// that ComputeSize recounts on its next call. WriteTo emits the same four items ComputeSize
/// counts, in the same order, and ToByteArray collects WriteTo's output from a memory stream.
/// MergeFrom reads keys and values until its byte budget is used up, storing values straight into
/// the fields.
/// </summary>
public class Dimensions3 : MessageBase
{
    /// <summary>
    /// Encoded length in bytes, with 0 meaning not yet counted; every key takes at least one byte,
    /// so a counted size is never 0.
    /// </summary>
    int cachedSize;
    [System.Runtime.CompilerServices.SpecialName]
    public int GetWidth()
    {
        return this.width;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void SetWidth(int value)
    {
        this.width = value;
        this.cachedSize = 0;
    }
    int width;
    [System.Runtime.CompilerServices.SpecialName]
    public int GetHeight()
    {
        return this.height;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void SetHeight(int value)
    {
        this.height = value;
        this.cachedSize = 0;
    }
    int height;
    public Dimensions3()
    {
    }
    public Dimensions3(byte[] _data)
    {
        this.MergeFrom(_data);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public int ComputeSize()
    {
        if (this.cachedSize == 0)
        {

            // Key 8 is field 1 shifted left three bits, with wire type 0 in the low bits; for
            // width 5 and height 300 the sum is 1+1+1+2 = 5 bytes.
            this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
            this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetWidth());
            this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
            this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetHeight());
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
            Encoding.WireFormat.WriteVarint32(writer, this.GetWidth());
            Encoding.WireFormat.WriteVarint32(writer, 16);
            Encoding.WireFormat.WriteVarint32(writer, this.GetHeight());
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
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.width);
                        break;
                    }
                case 2:
                    {
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.height);
                        break;
                    }
            }
        }
    }
}
