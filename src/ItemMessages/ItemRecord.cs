/*
 * Stores four 32-bit values (lv, itemId, field 3 and honor) as fields 1 to 4 and writes each as a
 * varint tag (8, 16, 24, 32) followed by a varint value. ComputeSize caches the summed length
 * until any setter zeroes cachedSize. MergeFrom decodes tags within a byte budget and overwrites
 * only the fields it meets.
 */
using UnityEngine;
using System.IO;
using Bootstrapper;
using Runtime2;
using App.Net.Codec;

namespace ItemMessages
{
public class ItemRecord : MessageBase
{
int cachedSize;
int lvValue;
int itemIdValue;
int field3;
int honorValue;
public int lv{get{return lvValue;} set{lvValue = value; cachedSize = 0;}}
public int itemId{get{return itemIdValue;} set{itemIdValue = value; cachedSize = 0;}}
public int GetField3(){return field3;}
public void SetField3(int value){field3 = value; cachedSize = 0;}
public int honor{get{return honorValue;} set{honorValue = value; cachedSize = 0;}}
public ItemRecord()
{
    Bootstrap3.Initialize();
}
public ItemRecord(byte[] data)
{
    Bootstrap3.Initialize();
    MergeFrom(data);
}
/// <summary>
/// Tags 8, 16, 24 and 32 are field numbers 1 to 4 times 8 with wire type 0; the sum must match what
/// WriteTo emits, field by field.
/// </summary>
public int ComputeSize()
{
    if (cachedSize == 0)
    {
        cachedSize += VarintCodec.VarintSize32(8);
        cachedSize += VarintCodec.VarintSize32(lv);
        cachedSize += VarintCodec.VarintSize32(16);
        cachedSize += VarintCodec.VarintSize32(itemId);
        cachedSize += VarintCodec.VarintSize32(24);
        cachedSize += VarintCodec.VarintSize32(GetField3());
        cachedSize += VarintCodec.VarintSize32(32);
        cachedSize += VarintCodec.VarintSize32(honor);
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
    VarintCodec.WriteVarint32(writer, lv);
    VarintCodec.WriteVarint32(writer, 16);
    VarintCodec.WriteVarint32(writer, itemId);
    VarintCodec.WriteVarint32(writer, 24);
    VarintCodec.WriteVarint32(writer, GetField3());
    VarintCodec.WriteVarint32(writer, 32);
    VarintCodec.WriteVarint32(writer, honor);
}

public void MergeFrom(byte[] data)
{
    System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
    MergeFrom(reader, data.Length);
}

/// <summary>
/// The budget drops by the bytes each Read call reports. With input bytes 08 05, tag 8 selects
/// field 1, lvValue becomes 5, and remaining falls from 2 to 0, which ends the loop.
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
                remaining -= VarintCodec.ReadVarint32(reader, out itemIdValue);
                break;
            case 3:
                remaining -= VarintCodec.ReadVarint32(reader, out field3);
                break;
            case 4:
                remaining -= VarintCodec.ReadVarint32(reader, out honorValue);
                break;
        }
    }
}

}
}
