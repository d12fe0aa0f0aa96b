/// <summary>
/// Carries a numerator and a denominator as two varint fields and converts them to and from bytes.
/// Setters clear cachedSize, and ComputeSize sums the key and value lengths whenever that cache is
/// zero; WriteTo writes the same sequence. MergeFrom decodes keys and values, overwriting whichever
/// fields appear and leaving the others as they were.
/// </summary>
public class Fraction : MessageBase
{
    int cachedSize;
    [System.Runtime.CompilerServices.SpecialName]
    public int GetNumerator()
    {
        return this.numerator;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void SetNumerator(int value)
    {
        this.numerator = value;
        this.cachedSize = 0;
    }
    int numerator;
    [System.Runtime.CompilerServices.SpecialName]
    public int GetDenominator()
    {
        return this.denominator;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void SetDenominator(int value)
    {
        this.denominator = value;
        this.cachedSize = 0;
    }
    int denominator;
    public Fraction()
    {
    }
    public Fraction(byte[] _data)
    {
        this.MergeFrom(_data);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public int ComputeSize()
    {
        // Sizes are the varint lengths of each key and value: numerator 1 and denominator 200 give
        // 1+1+1+2 = 5 bytes.
        if (this.cachedSize == 0)
        {

            this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
            this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetNumerator());
            this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
            this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetDenominator());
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
            Encoding.WireFormat.WriteVarint32(writer, this.GetNumerator());
            Encoding.WireFormat.WriteVarint32(writer, 16);
            Encoding.WireFormat.WriteVarint32(writer, this.GetDenominator());
        }
    }
    public void MergeFrom(byte[] _data)
    {
        // The whole array becomes the byte budget for the overload below.
        System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(_data));
        this.MergeFrom(reader, _data.Length);
    }
    public void MergeFrom(System.IO.BinaryReader reader, int length)
    {
        // length counts down by the bytes each ReadVarint32 reports, and the loop ends once it
        // reaches zero or below, so an empty array leaves both fields untouched.
        while (length > 0)
        {
            int fieldKey;
            length -= Encoding.WireFormat.ReadVarint32(reader, out fieldKey);
            byte _wire = (byte)(fieldKey >> 3);
            switch (_wire)
            {
                case 1:
                    {
                        // A field seen twice keeps the last value read.
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.numerator);
                        break;
                    }
                case 2:
                    {
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.denominator);
                        break;
                    }
            }
        }
    }
}
