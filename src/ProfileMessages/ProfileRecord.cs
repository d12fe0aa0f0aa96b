/*
 * Carries an id, a name string and six more 32-bit values as fields 1 to 8, encoded as varint tags
 * followed by varint values, with the name written through the codec's string routines under wire
 * type 2. ComputeSize caches the byte count until a setter or MergeFrom zeroes cachedSize. WriteTo
 * emits every field in number order. MergeFrom reads tag-value pairs within a byte budget and
 * overwrites the fields it meets, leaving the rest unchanged.
 */
using UnityEngine;
using System.IO;
using Bootstrapper;
using Runtime2;
using App.Net.Codec;

namespace ProfileMessages
{
public class ProfileRecord : MessageBase
{
/// <summary>
/// Zero marks a size that is stale or not yet computed; every field contributes at least a one-byte
/// tag, so a real size is never 0.
/// </summary>
int cachedSize;
int idValue;
string nameValue;
int field3;
int field4;
int field5;
int field6;
int field7;
int field8;
public int id{get{return idValue;} set{idValue = value; cachedSize = 0;}}
public string name{get{return nameValue;} set{nameValue = value; cachedSize = 0;}}
public int GetField3(){return field3;}
public void SetField3(int value){field3 = value; cachedSize = 0;}
public int GetField4(){return field4;}
public void SetField4(int value){field4 = value; cachedSize = 0;}
public int GetField5(){return field5;}
public void SetField5(int value){field5 = value; cachedSize = 0;}
public int GetField6(){return field6;}
public void SetField6(int value){field6 = value; cachedSize = 0;}
public int GetField7(){return field7;}
public void SetField7(int value){field7 = value; cachedSize = 0;}
public int GetField8(){return field8;}
public void SetField8(int value){field8 = value; cachedSize = 0;}
public ProfileRecord()
{
    Bootstrap3.Initialize();
}
public ProfileRecord(byte[] data)
{
    Bootstrap3.Initialize();
    MergeFrom(data);
}
/// <summary>
/// For field 2, 2 * 8 + 2 = 18 marks a length-delimited value, and StringSize covers all that
/// WriteString emits. The other fields use wire type 0, e.g. 8 * 8 + 0 = 64 for field 8.
/// </summary>
public int ComputeSize()
{
    if (cachedSize == 0)
    {
        cachedSize += VarintCodec.VarintSize32(8);
        cachedSize += VarintCodec.VarintSize32(id);
        cachedSize += VarintCodec.VarintSize32(2 * 8 + 2);
        cachedSize += VarintCodec.StringSize(name);
        cachedSize += VarintCodec.VarintSize32(3 * 8 + 0);
        cachedSize += VarintCodec.VarintSize32(GetField3());
        cachedSize += VarintCodec.VarintSize32(4 * 8 + 0);
        cachedSize += VarintCodec.VarintSize32(GetField4());
        cachedSize += VarintCodec.VarintSize32(5 * 8 + 0);
        cachedSize += VarintCodec.VarintSize32(GetField5());
        cachedSize += VarintCodec.VarintSize32(6 * 8 + 0);
        cachedSize += VarintCodec.VarintSize32(GetField6());
        cachedSize += VarintCodec.VarintSize32(7 * 8 + 0);
        cachedSize += VarintCodec.VarintSize32(GetField7());
        cachedSize += VarintCodec.VarintSize32(8 * 8 + 0);
        cachedSize += VarintCodec.VarintSize32(GetField8());
    }

    return cachedSize;
}

public byte[] ToBytes()
{
    System.IO.MemoryStream stream = new System.IO.MemoryStream();
    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
    WriteTo(writer);
    return stream.ToArray();
}

/// <summary>
/// The order and encodings here must line up with ComputeSize so that its cached count equals the
/// bytes written.
/// </summary>
public void WriteTo(System.IO.BinaryWriter writer)
{
    VarintCodec.WriteVarint32(writer, 8);
    VarintCodec.WriteVarint32(writer, id);
    VarintCodec.WriteVarint32(writer, 2 * 8 + 2);
    VarintCodec.WriteString(writer, name);
    VarintCodec.WriteVarint32(writer, 3 * 8 + 0);
    VarintCodec.WriteVarint32(writer, GetField3());
    VarintCodec.WriteVarint32(writer, 4 * 8 + 0);
    VarintCodec.WriteVarint32(writer, GetField4());
    VarintCodec.WriteVarint32(writer, 5 * 8 + 0);
    VarintCodec.WriteVarint32(writer, GetField5());
    VarintCodec.WriteVarint32(writer, 6 * 8 + 0);
    VarintCodec.WriteVarint32(writer, GetField6());
    VarintCodec.WriteVarint32(writer, 7 * 8 + 0);
    VarintCodec.WriteVarint32(writer, GetField7());
    VarintCodec.WriteVarint32(writer, 8 * 8 + 0);
    VarintCodec.WriteVarint32(writer, GetField8());
}

public void MergeFrom(byte[] data)
{
    System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
    // The whole array length becomes the byte budget for the tag loop.
    MergeFrom(reader, data.Length);
}

public void MergeFrom(System.IO.BinaryReader reader, int remaining)
{
    // The reads below write the backing fields without going through the setters, so the cache is
    // cleared once here so that the next ComputeSize reflects the merged values.
    cachedSize = 0;
    while (remaining > 0)
    {
        int tag;
        remaining -= VarintCodec.ReadVarint32(reader, out tag);
        // Shifting out the three wire-type bits gives the field number; e.g. tag 18 >> 3 = 2
        // routes to ReadString for nameValue.
        byte fieldNumber = (byte)(tag >> 3);
        switch (fieldNumber)
        {
            case 1:
                remaining -= VarintCodec.ReadVarint32(reader, out idValue);
                break;
            case 2:
                remaining -= VarintCodec.ReadString(reader, out nameValue);
                break;
            case 3:
                remaining -= VarintCodec.ReadVarint32(reader, out field3);
                break;
            case 4:
                remaining -= VarintCodec.ReadVarint32(reader, out field4);
                break;
            case 5:
                remaining -= VarintCodec.ReadVarint32(reader, out field5);
                break;
            case 6:
                remaining -= VarintCodec.ReadVarint32(reader, out field6);
                break;
            case 7:
                remaining -= VarintCodec.ReadVarint32(reader, out field7);
                break;
            case 8:
                remaining -= VarintCodec.ReadVarint32(reader, out field8);
                break;
        }
    }
}

}
}
