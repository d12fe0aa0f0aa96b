/// <summary>
/// Carries a kind, a power and an optional duration and converts them to and from a byte sequence
/// of varint keys and values. Kind and power are written even when zero. Duration is written only
/// when hasDuration is set, which happens in SetDuration or when MergeFrom meets field 3.
/// ComputeSize and WriteTo test the same flag, so the counted size matches the bytes written.
/// Setters clear cachedSize so the next ComputeSize recounts.
/// </summary>
public class Effect2 : MessageBase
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
    [System.Runtime.CompilerServices.SpecialName]
    public int GetPower()
    {
        return this.power;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void SetPower(int value)
    {
        this.power = value;
        this.cachedSize = 0;
    }
    int power;
    [System.Runtime.CompilerServices.SpecialName]
    public int GetDuration()
    {
        return this.duration;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void SetDuration(int value)
    {
        this.duration = value;
        this.hasDuration = true;
        this.cachedSize = 0;
    }
    int duration;
    /// <summary>
    /// Marks duration as present; no member of this class sets it back to false, so once set the
    /// field is written on every later WriteTo.
    /// </summary>
    bool hasDuration;
    public Effect2()
    {
    }
    public Effect2(byte[] _data)
    {
        this.MergeFrom(_data);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public int ComputeSize()
    {
        if (this.cachedSize == 0)
        {
            {
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetKind());
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetPower());
                // For kind 1 and power 2 the size is 4 bytes; a duration of 10 grows it to 6,
                // adding key 24 (field 3, varint) and the value.
                if (this.hasDuration)
                {
                    this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
                    this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetDuration());
                }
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
            Encoding.WireFormat.WriteVarint32(writer, this.GetKind());
            Encoding.WireFormat.WriteVarint32(writer, 16);
            Encoding.WireFormat.WriteVarint32(writer, this.GetPower());
            if (this.hasDuration)
            {
                Encoding.WireFormat.WriteVarint32(writer, 24);
                Encoding.WireFormat.WriteVarint32(writer, this.GetDuration());
            }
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
            // Shifting the key right three bits drops the wire type and leaves the field number,
            // so key 24 becomes 3.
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
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.power);
                        break;
                    }
                case 3:
                    {
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.duration);
                        // Set here as well as in SetDuration so a parsed duration is written back
                        // out by WriteTo.
                        this.hasDuration = true;
                        break;
                    }
            }
        }
    }
}
