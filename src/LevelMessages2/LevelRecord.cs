/*
 * Holds lv, exp and a third value as varint fields 1, 2 and 3, writing each as a tag then a value
 * and reading them back by tag within a byte budget. GetMaxMember is a second getter over field3,
 * so SetField3 and a decoded field 3 change what it returns. Setters zero cachedSize so that
 * ComputeSize sums again on its next call.
 */
using UnityEngine;
using System.IO;
using Bootstrapper;
using Runtime2;
using App.Net.Codec;

namespace LevelMessages2
{
public class LevelRecord : MessageBase
{
int cachedSize;
int lvValue;
int expValue;
int field3;
public int lv{get{return lvValue;} set{lvValue = value; cachedSize = 0;}}
public int exp{get{return expValue;} set{expValue = value; cachedSize = 0;}}
public int GetField3(){return field3;}
public void SetField3(int value){field3 = value; cachedSize = 0;}
// In the army level table field 3 is the most members an army of this level holds; the army
// views read it as GetMaxMember and GetField3.
public int GetMaxMember(){return field3;}
public LevelRecord()
{
    Bootstrap3.Initialize();
}
public LevelRecord(byte[] data)
{
    Bootstrap3.Initialize();
    MergeFrom(data);
}
/// <summary>
/// Adds three one-byte tags (8, 16, 24) and three values; e.g. when every value is below 128 the
/// total is 6 bytes.
/// </summary>
public int ComputeSize()
{
    if (cachedSize == 0)
    {
        cachedSize += VarintCodec.VarintSize32(8);
        cachedSize += VarintCodec.VarintSize32(lv);
        cachedSize += VarintCodec.VarintSize32(16);
        cachedSize += VarintCodec.VarintSize32(exp);
        cachedSize += VarintCodec.VarintSize32(24);
        cachedSize += VarintCodec.VarintSize32(GetField3());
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
    VarintCodec.WriteVarint32(writer, exp);
    VarintCodec.WriteVarint32(writer, 24);
    VarintCodec.WriteVarint32(writer, GetField3());
}

public void MergeFrom(byte[] data)
{
    System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
    MergeFrom(reader, data.Length);
}

/// <summary>
/// Each matched read charges its byte count to remaining and overwrites the backing field directly;
/// the loop ends once the budget reaches zero or below.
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
                remaining -= VarintCodec.ReadVarint32(reader, out expValue);
                break;
            case 3:
                remaining -= VarintCodec.ReadVarint32(reader, out field3);
                break;
        }
    }
}

}
}
