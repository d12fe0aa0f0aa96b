/// <summary>
/// Carries strength, agility, intellect and number as four varint fields and converts them to and
/// from bytes. Each setter and the number property clear cachedSize. ComputeSize then recounts
/// eight keys and values, and WriteTo emits them in the same order under keys 8, 16, 24 and 32.
/// MergeFrom reads keys and values until its byte budget is gone, putting each value into the field
/// its key names.
/// </summary>
public class Stats7 : MessageBase
{
    int cachedSize;
    [System.Runtime.CompilerServices.SpecialName]
    public int GetStrength()
    {
        return this.strength;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void SetStrength(int value)
    {
        this.strength = value;
        this.cachedSize = 0;
    }
    int strength;
    [System.Runtime.CompilerServices.SpecialName]
    public int GetAgility()
    {
        return this.agility;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void SetAgility(int value)
    {
        this.agility = value;
        this.cachedSize = 0;
    }
    int agility;
    [System.Runtime.CompilerServices.SpecialName]
    public int GetIntellect()
    {
        return this.intellect;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void SetIntellect(int value)
    {
        this.intellect = value;
        this.cachedSize = 0;
    }
    int intellect;
    /// <summary>
    /// Property form of field 4; unlike the other three it has no Get/Set method pair, but its
    /// setter clears cachedSize the same way.
    /// </summary>
    public int number
    {
        get
        {
            return this.numberValue;
        }
        set
        {
            this.numberValue = value;
            this.cachedSize = 0;
        }
    }
    int numberValue;
    public Stats7()
    {
    }
    public Stats7(byte[] _data)
    {
        this.MergeFrom(_data);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public int ComputeSize()
    {
        // With strength 10, agility 200, intellect 5 and number 1000, the count is 4 key bytes
        // plus 1+2+1+2 value bytes, 10 in total.
        if (this.cachedSize == 0)
        {
            {
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetStrength());
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetAgility());
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetIntellect());
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(32);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.number);
            }
        }
        return this.cachedSize;
    }
    public byte[] ToByteArray()
    {
        // Each call starts a fresh stream, so ToByteArray can be called repeatedly.
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
        this.WriteTo(writer);
        return stream.ToArray();
    }
    public void WriteTo(System.IO.BinaryWriter writer)
    {
        {
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, this.GetStrength());
            Encoding.WireFormat.WriteVarint32(writer, 16);
            Encoding.WireFormat.WriteVarint32(writer, this.GetAgility());
            Encoding.WireFormat.WriteVarint32(writer, 24);
            Encoding.WireFormat.WriteVarint32(writer, this.GetIntellect());
            Encoding.WireFormat.WriteVarint32(writer, 32);
            Encoding.WireFormat.WriteVarint32(writer, this.number);
        }
    }
    public void MergeFrom(byte[] _data)
    {
        // The array's length sets how many bytes the loop below may consume.
        System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(_data));
        this.MergeFrom(reader, _data.Length);
    }
    public void MergeFrom(System.IO.BinaryReader reader, int length)
    {
        // A zero-length array skips the loop and leaves every stat unchanged.
        while (length > 0)
        {
            int fieldKey;
            length -= Encoding.WireFormat.ReadVarint32(reader, out fieldKey);
            // Dropping the low three bits of the key gives the field number; key 24 is field 3,
            // intellect.
            byte _wire = (byte)(fieldKey >> 3);
            switch (_wire)
            {
                case 1:
                    {
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.strength);
                        break;
                    }
                case 2:
                    {
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.agility);
                        break;
                    }
                case 3:
                    {
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.intellect);
                        break;
                    }
                case 4:
                    {
                        // Read into the backing field of number rather than through its setter.
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.numberValue);
                        break;
                    }
            }
        }
    }
}
