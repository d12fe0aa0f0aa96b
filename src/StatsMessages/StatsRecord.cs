/*
 * Encodes lv and four more 32-bit values as fields 1 to 5, each as a varint tag (8 to 40 in steps
 * of 8) followed by a varint value, and decodes them back by tag. ComputeSize caches the total
 * until a setter zeroes cachedSize. WriteTo writes all five fields in number order whatever their
 * values, and MergeFrom overwrites only the fields present in its input.
 */
using UnityEngine;
using System.IO;
using Bootstrapper;
using Runtime2;
using App.Net.Codec;

namespace StatsMessages
{
public class StatsRecord : MessageBase
{
int cachedSize;
int lvValue;
int field2;
int field3;
int field4;
int field5;
public int lv{get{return lvValue;} set{lvValue = value; cachedSize = 0;}}
public int GetField2(){return field2;}
public void SetField2(int value){field2 = value; cachedSize = 0;}
public int GetField3(){return field3;}
public void SetField3(int value){field3 = value; cachedSize = 0;}
public int GetField4(){return field4;}
public void SetField4(int value){field4 = value; cachedSize = 0;}
public int GetField5(){return field5;}
public void SetField5(int value){field5 = value; cachedSize = 0;}
public StatsRecord()
{
    Bootstrap3.Initialize();
}
public StatsRecord(byte[] data)
{
    Bootstrap3.Initialize();
    MergeFrom(data);
}
/// <summary>
/// Adds five one-byte tags plus five values. E.g. lv = 3 with the rest 0 gives 10 bytes, while a
/// single value of 300 needs two varint bytes and raises the total to 11.
/// </summary>
public int ComputeSize()
{
    if (cachedSize == 0)
    {
        cachedSize += VarintCodec.VarintSize32(8);
        cachedSize += VarintCodec.VarintSize32(lv);
        cachedSize += VarintCodec.VarintSize32(16);
        cachedSize += VarintCodec.VarintSize32(GetField2());
        cachedSize += VarintCodec.VarintSize32(24);
        cachedSize += VarintCodec.VarintSize32(GetField3());
        cachedSize += VarintCodec.VarintSize32(32);
        cachedSize += VarintCodec.VarintSize32(GetField4());
        cachedSize += VarintCodec.VarintSize32(40);
        cachedSize += VarintCodec.VarintSize32(GetField5());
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
/// Field order and encodings must match ComputeSize line for line so that the cached size equals
/// the bytes written.
/// </summary>
public void WriteTo(System.IO.BinaryWriter writer)
{
    VarintCodec.WriteVarint32(writer, 8);
    VarintCodec.WriteVarint32(writer, lv);
    VarintCodec.WriteVarint32(writer, 16);
    VarintCodec.WriteVarint32(writer, GetField2());
    VarintCodec.WriteVarint32(writer, 24);
    VarintCodec.WriteVarint32(writer, GetField3());
    VarintCodec.WriteVarint32(writer, 32);
    VarintCodec.WriteVarint32(writer, GetField4());
    VarintCodec.WriteVarint32(writer, 40);
    VarintCodec.WriteVarint32(writer, GetField5());
}

public void MergeFrom(byte[] data)
{
    System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
    MergeFrom(reader, data.Length);
}

/// <summary>
/// The byte budget falls by what each Read reports, so the loop stops at this record's end; tag 40
/// &gt;&gt; 3 = 5 routes to field5.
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
                remaining -= VarintCodec.ReadVarint32(reader, out lvValue);
                break;
            case 2:
                remaining -= VarintCodec.ReadVarint32(reader, out field2);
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
        }
    }
}

}
}
