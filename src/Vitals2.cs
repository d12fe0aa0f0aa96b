/// <summary>
/// Carries health, mana and stamina as three varint fields and converts them to and from bytes.
/// Setters clear cachedSize so ComputeSize recounts the six keys and values on its next call.
/// WriteTo writes those six in the same order under keys 8, 16 and 24. MergeFrom clears the cache
/// before decoding, since it fills the fields without going through the setters.
/// </summary>
public class Vitals2 : MessageBase
{
    int cachedSize;
    [System.Runtime.CompilerServices.SpecialName]
    public int GetHealth()
    {
        return this.health;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void SetHealth(int value)
    {
        this.health = value;
        this.cachedSize = 0;
    }
    int health;
    [System.Runtime.CompilerServices.SpecialName]
    public int GetMana()
    {
        return this.mana;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void SetMana(int value)
    {
        this.mana = value;
        this.cachedSize = 0;
    }
    int mana;
    [System.Runtime.CompilerServices.SpecialName]
    public int GetStamina()
    {
        return this.stamina;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void SetStamina(int value)
    {
        this.stamina = value;
        this.cachedSize = 0;
    }
    int stamina;
    public Vitals2()
    {
    }
    public Vitals2(byte[] _data)
    {
        this.MergeFrom(_data);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public int ComputeSize()
    {
        // Zero is both the stale marker and the starting total for the sums below.
        if (this.cachedSize == 0)
        {

            // Health 100, mana 50 and stamina 150 count as three key bytes plus 1+1+2 value bytes,
            // 7 bytes in all.
            this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
            this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetHealth());
            this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
            this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetMana());
            this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
            this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetStamina());
        }
        return this.cachedSize;
    }
    public byte[] ToByteArray()
    {
        // Each call builds a new stream, so the returned array is independent of earlier calls.
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
        this.WriteTo(writer);
        return stream.ToArray();
    }
    public void WriteTo(System.IO.BinaryWriter writer)
    {
        {
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, this.GetHealth());
            Encoding.WireFormat.WriteVarint32(writer, 16);
            Encoding.WireFormat.WriteVarint32(writer, this.GetMana());
            Encoding.WireFormat.WriteVarint32(writer, 24);
            Encoding.WireFormat.WriteVarint32(writer, this.GetStamina());
        }
    }
    public void MergeFrom(byte[] _data)
    {
        System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(_data));
        this.MergeFrom(reader, _data.Length);
    }
    public void MergeFrom(System.IO.BinaryReader reader, int length)
    {
        // Without this, a count made before the merge would survive it, because the reads below
        // bypass the setters.
        this.cachedSize = 0;
        while (length > 0)
        {
            int fieldKey;
            length -= Encoding.WireFormat.ReadVarint32(reader, out fieldKey);
            // Keys 8, 16 and 24 shift down to fields 1, 2 and 3 for health, mana and stamina.
            byte _wire = (byte)(fieldKey >> 3);
            switch (_wire)
            {
                case 1:
                    {
                        // If field 1 appears twice, the second value replaces the first.
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.health);
                        break;
                    }
                case 2:
                    {
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.mana);
                        break;
                    }
                case 3:
                    {
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.stamina);
                        break;
                    }
            }
        }
    }
}
