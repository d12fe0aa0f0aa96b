/*
 * Holds thirteen fields and converts them to and from a tag-prefixed varint byte format: field 2
 * is a string, field 11 is an embedded DurationMessage, and the rest are 32-bit varints. Every
 * setter stores its value and zeroes cachedSize, which ComputeSize reads as "recompute", so the
 * size follows the latest values. WriteTo emits each field in number order as a tag varint (field
 * number times 8 plus wire type) followed by the value, and ToBytes gathers that output into an
 * array. MergeFrom walks the tags within a byte budget and overwrites each field it finds, leaving
 * absent fields as they were.
 */
using UnityEngine;
using System.IO;
using Bootstrapper;
using Runtime2;
using App.Net.Codec;

namespace CharacterMessages
{
public class CharacterRecord : MessageBase
{
int cachedSize;
int field1;
string nameValue;
int field3;
int field4;
int field5;
int field6;
int field7;
int field8;
int field9;
int field10;
/// <summary>
/// Sized and written through its own GetEncodedSize and Serialize, so the length prefix WriteTo
/// puts before field 11 matches the body only while those two methods agree.
/// </summary>
App.Net.Timing.DurationMessage field11;
int field12;
int honorValue;
public int GetField1(){return field1;}
/// <summary>
/// Each setter zeroes cachedSize, so the next ComputeSize call sums the fields again rather than
/// returning a length for old values.
/// </summary>
public void SetField1(int value){field1 = value; cachedSize = 0;}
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
public int GetField9(){return field9;}
public void SetField9(int value){field9 = value; cachedSize = 0;}
public int GetField10(){return field10;}
public void SetField10(int value){field10 = value; cachedSize = 0;}
public App.Net.Timing.DurationMessage GetField11(){return field11;}
public void SetField11(App.Net.Timing.DurationMessage value){field11 = value; cachedSize = 0;}
public int GetField12(){return field12;}
public void SetField12(int value){field12 = value; cachedSize = 0;}
public int honor{get{return honorValue;} set{honorValue = value; cachedSize = 0;}}
public CharacterRecord()
{
    Bootstrap3.Initialize();
    field11 = new App.Net.Timing.DurationMessage();
}
/// <summary>
/// Fields missing from data keep their defaults. field11 is set here only if the data carries field
/// 11, because this constructor does not create the empty DurationMessage that the default
/// constructor does.
/// </summary>
public CharacterRecord(byte[] data)
{
    Bootstrap3.Initialize();
    MergeFrom(data);
}
/// <summary>
/// Zero doubles as "not computed": every field adds at least a one-byte tag, so a real size is
/// never 0. For each field the sum adds the varint size of its tag and the size of its value.
/// </summary>
public int ComputeSize()
{
    if (cachedSize == 0)
    {
        cachedSize += VarintCodec.VarintSize32(8);
        cachedSize += VarintCodec.VarintSize32(GetField1());
        // 2 * 8 + 2 = 18 is field 2 with wire type 2 (length-delimited); StringSize stands for
        // everything WriteString emits, since no separate length is added here.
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
        cachedSize += VarintCodec.VarintSize32(9 * 8 + 0);
        cachedSize += VarintCodec.VarintSize32(GetField9());
        cachedSize += VarintCodec.VarintSize32(10 * 8 + 0);
        cachedSize += VarintCodec.VarintSize32(GetField10());
        // 11 * 8 + 2 = 90; the nested message costs its length varint plus its encoded bytes,
        // which mirrors the prefix and the Serialize call in WriteTo.
        cachedSize += VarintCodec.VarintSize32(11 * 8 + 2);
        // field11 is created empty by the default constructor and replaced when field 11 is read
        // or SetField11 is called.
        cachedSize += VarintCodec.VarintSize32(GetField11().GetEncodedSize());
        cachedSize += GetField11().GetEncodedSize();
        cachedSize += VarintCodec.VarintSize32(12 * 8 + 0);
        cachedSize += VarintCodec.VarintSize32(GetField12());
        cachedSize += VarintCodec.VarintSize32(13 * 8 + 0);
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

/// <summary>
/// Writes every field, zeros included, in field-number order; this sequence must match ComputeSize
/// line for line so that the cached size equals the bytes written.
/// </summary>
public void WriteTo(System.IO.BinaryWriter writer)
{
    VarintCodec.WriteVarint32(writer, 8);
    VarintCodec.WriteVarint32(writer, GetField1());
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
    VarintCodec.WriteVarint32(writer, 9 * 8 + 0);
    VarintCodec.WriteVarint32(writer, GetField9());
    VarintCodec.WriteVarint32(writer, 10 * 8 + 0);
    VarintCodec.WriteVarint32(writer, GetField10());
    VarintCodec.WriteVarint32(writer, 11 * 8 + 2);
    VarintCodec.WriteVarint32(writer, GetField11().GetEncodedSize());
    GetField11().Serialize(writer);
    VarintCodec.WriteVarint32(writer, 12 * 8 + 0);
    VarintCodec.WriteVarint32(writer, GetField12());
    VarintCodec.WriteVarint32(writer, 13 * 8 + 0);
    VarintCodec.WriteVarint32(writer, honor);
}

public void MergeFrom(byte[] data)
{
    System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
    MergeFrom(reader, data.Length);
}

/// <summary>
/// Each Read returns the number of bytes it consumed, and that count is subtracted from remaining,
/// so the loop stops at the end of this record even if the reader holds more. A field keeps its
/// value unless its tag appears, and a field seen twice ends with its last value.
/// </summary>
public void MergeFrom(System.IO.BinaryReader reader, int remaining)
{
    while (remaining > 0)
    {
        int tag;
        remaining -= VarintCodec.ReadVarint32(reader, out tag);
        // The low three bits hold the wire type and are dropped; e.g. 104 >> 3 = 13 selects
        // honorValue, and 18 >> 3 = 2 selects the name.
        byte fieldNumber = (byte)(tag >> 3);
        int length;
        switch (fieldNumber)
        {
            case 1:
                remaining -= VarintCodec.ReadVarint32(reader, out field1);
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
            case 9:
                remaining -= VarintCodec.ReadVarint32(reader, out field9);
                break;
            case 10:
                remaining -= VarintCodec.ReadVarint32(reader, out field10);
                break;
            // A new DurationMessage replaces the old one, and Deserialize is handed the length
            // just read. That length is then charged to the budget here, because no byte count is
            // taken from Deserialize.
            case 11:
                remaining -= VarintCodec.ReadVarint32(reader, out length);
                field11 = new App.Net.Timing.DurationMessage();
                field11.Deserialize(reader, length);
                remaining -= length;
                break;
            case 12:
                remaining -= VarintCodec.ReadVarint32(reader, out field12);
                break;
            case 13:
                remaining -= VarintCodec.ReadVarint32(reader, out honorValue);
                break;
        }
    }
}

}
}
