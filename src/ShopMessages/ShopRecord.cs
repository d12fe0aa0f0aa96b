/*
 * Holds a 32-bit value, two embedded duration messages and money as fields 1 to 4; the embedded
 * ones are written length-prefixed under wire type 2. Each embedded value is sized by its own
 * GetEncodedSize and written by its Serialize, so ComputeSize and WriteTo both rely on those
 * methods. Decoding reads a length and hands exactly that many bytes to a new instance's
 * Deserialize. Setters zero cachedSize so that the size is recomputed on demand.
 */
using UnityEngine;
using System.IO;
using Bootstrapper;
using Runtime2;
using App.Net.Codec;

namespace ShopMessages
{
public class ShopRecord : MessageBase
{
int cachedSize;
int field1;
App.Net.Timing.DurationMessage field2;
App.Net.PreciseTiming.PreciseDurationMessage field3;
int moneyValue;
public int GetField1(){return field1;}
public void SetField1(int value){field1 = value; cachedSize = 0;}
public App.Net.Timing.DurationMessage GetField2(){return field2;}
public void SetField2(App.Net.Timing.DurationMessage value){field2 = value; cachedSize = 0;}
public App.Net.PreciseTiming.PreciseDurationMessage GetField3(){return field3;}
public void SetField3(App.Net.PreciseTiming.PreciseDurationMessage value){field3 = value; cachedSize = 0;}
public int money{get{return moneyValue;} set{moneyValue = value; cachedSize = 0;}}
public ShopRecord()
{
    Bootstrap3.Initialize();
}
public ShopRecord(byte[] data)
{
    Bootstrap3.Initialize();
    MergeFrom(data);
}
/// <summary>
/// An embedded field costs its tag, its length varint and its payload; e.g. a DurationMessage of 5
/// encoded bytes under tag 2 * 8 + 2 = 18 adds 1 + 1 + 5 = 7 bytes.
/// </summary>
public int ComputeSize()
{
    if (cachedSize == 0)
    {
        cachedSize += VarintCodec.VarintSize32(8);
        cachedSize += VarintCodec.VarintSize32(GetField1());
        cachedSize += VarintCodec.VarintSize32(2 * 8 + 2);
        cachedSize += VarintCodec.VarintSize32(GetField2().GetEncodedSize());
        cachedSize += GetField2().GetEncodedSize();
        cachedSize += VarintCodec.VarintSize32(3 * 8 + 2);
        cachedSize += VarintCodec.VarintSize32(GetField3().GetEncodedSize());
        cachedSize += GetField3().GetEncodedSize();
        cachedSize += VarintCodec.VarintSize32(4 * 8 + 0);
        cachedSize += VarintCodec.VarintSize32(money);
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
/// Each length prefix is taken from GetEncodedSize just before Serialize writes the body, so the
/// count in front matches the body only while those two methods agree.
/// </summary>
public void WriteTo(System.IO.BinaryWriter writer)
{
    VarintCodec.WriteVarint32(writer, 8);
    VarintCodec.WriteVarint32(writer, GetField1());
    VarintCodec.WriteVarint32(writer, 2 * 8 + 2);
    VarintCodec.WriteVarint32(writer, GetField2().GetEncodedSize());
    GetField2().Serialize(writer);
    VarintCodec.WriteVarint32(writer, 3 * 8 + 2);
    VarintCodec.WriteVarint32(writer, GetField3().GetEncodedSize());
    GetField3().Serialize(writer);
    VarintCodec.WriteVarint32(writer, 4 * 8 + 0);
    VarintCodec.WriteVarint32(writer, money);
}

public void MergeFrom(byte[] data)
{
    System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
    MergeFrom(reader, data.Length);
}

/// <summary>
/// remaining counts down by each Read's byte count and by each embedded length. A repeated field 2
/// or 3 replaces the earlier embedded message with a fresh instance rather than merging into it.
/// </summary>
public void MergeFrom(System.IO.BinaryReader reader, int remaining)
{
    while (remaining > 0)
    {
        int tag;
        remaining -= VarintCodec.ReadVarint32(reader, out tag);
        byte fieldNumber = (byte)(tag >> 3);
        int field2Length;
        int field3Length;
        switch (fieldNumber)
        {
            case 1:
                remaining -= VarintCodec.ReadVarint32(reader, out field1);
                break;
            // field2Length is read first so that Deserialize is told where field 2's bytes end;
            // subtracting it afterwards keeps the budget aligned with the reader's position.
            case 2:
                remaining -= VarintCodec.ReadVarint32(reader, out field2Length);
                field2 = new App.Net.Timing.DurationMessage();
                field2.Deserialize(reader, field2Length);
                remaining -= field2Length;
                break;
            case 3:
                remaining -= VarintCodec.ReadVarint32(reader, out field3Length);
                field3 = new App.Net.PreciseTiming.PreciseDurationMessage();
                field3.Deserialize(reader, field3Length);
                remaining -= field3Length;
                break;
            case 4:
                remaining -= VarintCodec.ReadVarint32(reader, out moneyValue);
                break;
        }
    }
}

}
}
