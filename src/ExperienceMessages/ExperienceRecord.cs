/*
 * Encodes two 32-bit varint fields, as tag 8 then field 1 and tag 16 then field 2, and decodes
 * them back by tag; the setters zero cachedSize so that ComputeSize recomputes on its next call.
 */
using UnityEngine;
using System.IO;
using Bootstrapper;
using Runtime2;
using App.Net.Codec;

namespace ExperienceMessages
{
public class ExperienceRecord : MessageBase
{
int cachedSize;
int field1;
int field2;
public int GetField1(){return field1;}
public void SetField1(int value){field1 = value; cachedSize = 0;}
public int GetField2(){return field2;}
public void SetField2(int value){field2 = value; cachedSize = 0;}
public ExperienceRecord()
{
    Bootstrap3.Initialize();
}
public ExperienceRecord(byte[] data)
{
    Bootstrap3.Initialize();
    MergeFrom(data);
}
/// <summary>
/// Sums the tag and value varint sizes for both fields; 16 is 2 * 8 + 0, field 2 with wire type 0.
/// </summary>
public int ComputeSize()
{
    if (cachedSize == 0)
    {
        cachedSize += VarintCodec.VarintSize32(8);
        cachedSize += VarintCodec.VarintSize32(GetField1());
        cachedSize += VarintCodec.VarintSize32(16);
        cachedSize += VarintCodec.VarintSize32(GetField2());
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

public void WriteTo(System.IO.BinaryWriter writer)
{
    VarintCodec.WriteVarint32(writer, 8);
    VarintCodec.WriteVarint32(writer, GetField1());
    VarintCodec.WriteVarint32(writer, 16);
    VarintCodec.WriteVarint32(writer, GetField2());
}

public void MergeFrom(byte[] data)
{
    System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
    MergeFrom(reader, data.Length);
}

/// <summary>
/// Each Read returns the bytes it consumed, which are charged to the remaining budget. tag &gt;&gt;
/// 3 picks the field, e.g. 16 &gt;&gt; 3 = 2, and fields absent from the input keep their previous
/// values.
/// </summary>
public void MergeFrom(System.IO.BinaryReader reader, int remaining)
{
    while (remaining > 0)
    {
        int tag;
        remaining -= VarintCodec.ReadVarint32(reader, out tag);
        byte fieldNumber = (byte)(tag >> 3);
        switch (fieldNumber)
        {
            case 1:
                remaining -= VarintCodec.ReadVarint32(reader, out field1);
                break;
            case 2:
                remaining -= VarintCodec.ReadVarint32(reader, out field2);
                break;
        }
    }
}

}
}
