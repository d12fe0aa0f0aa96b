/// <summary>
/// Carries a slot and a talisman id as two varint fields and converts them to and from bytes.
/// Setters clear cachedSize and ComputeSize refills it; WriteTo writes the same keys and values it
/// counts. MergeFrom first clears the cache, then reads keys, storing fields 1 and 2. Any other key
/// goes to SkipField, which consumes that field's value according to the key's low three bits and
/// reports how many bytes it read.
/// </summary>
public class Talisman2 : MessageBase
{
    int cachedSize;
    [System.Runtime.CompilerServices.SpecialName]
    public int GetSlot()
    {
        return this.slot;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void SetSlot(int value)
    {
        this.slot = value;
        this.cachedSize = 0;
    }
    int slot;
    public int talismanId
    {
        get
        {
            return this.talismanIdValue;
        }
        set
        {
            this.talismanIdValue = value;
            this.cachedSize = 0;
        }
    }
    int talismanIdValue;
    public Talisman2()
    {
    }
    public Talisman2(byte[] _data)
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
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetSlot());
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
                this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.talismanId);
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
            Encoding.WireFormat.WriteVarint32(writer, this.GetSlot());
            Encoding.WireFormat.WriteVarint32(writer, 16);
            Encoding.WireFormat.WriteVarint32(writer, this.talismanId);
        }
    }
    public void MergeFrom(byte[] _data)
    {
        System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(_data));
        this.MergeFrom(reader, _data.Length);
    }
    public void MergeFrom(System.IO.BinaryReader reader, int length)
    {
        // Values below go straight into fields without setters, so the cache is dropped once here
        // to keep ComputeSize from returning a count for older values.
        this.cachedSize = 0;
        while (length > 0)
        {
            int fieldKey;
            length -= Encoding.WireFormat.ReadVarint32(reader, out fieldKey);
            byte _wire = (byte)(fieldKey >> 3);
            switch (_wire)
            {
                case 1:
                    {
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.slot);
                        break;
                    }
                case 2:
                    {
                        // Writes the backing field directly; cachedSize was cleared above.
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.talismanIdValue);
                        break;
                    }
                default:
                    {
                        // The low three bits of the key are the wire type; key 26, for example, is
                        // field 3 with wire type 2.
                        length -= SkipField(reader, fieldKey & 7);
                        break;
                    }
            }
        }
    }
    /// <summary>
    /// Consumes the value of an unrecognised field and returns the number of bytes read.
    /// </summary>
    private static int SkipField(System.IO.BinaryReader reader, int wireType)
    {
        // Types 0, 1, 2 and 5 are consumed; any other type reads nothing and returns 0.
        switch (wireType)
        {
            case 0:
                {
                    int count = 0;
                    byte b;
                    // A varint ends at the first byte whose top bit is clear, so a value of 300
                    // takes two reads.
                    do
                    {
                        b = reader.ReadByte();
                        count++;
                    } while ((b & 0x80) != 0);
                    return count;
                }
            case 1:
                // A fixed 64-bit value is always eight bytes.
                reader.ReadBytes(8);
                return 8;
            case 2:
                {
                    int size;
                    // Length-delimited: a varint size, then that many bytes; a 5-byte payload with
                    // a one-byte prefix returns 6.
                    int count = Encoding.WireFormat.ReadVarint32(reader, out size);
                    reader.ReadBytes(size);
                    return count + size;
                }
            case 5:
                // A fixed 32-bit value is four bytes.
                reader.ReadBytes(4);
                return 4;
            default:
                return 0;
        }
    }
}
