/*
 * Holds a rank and ten integer attributes and converts them to and from varint key/value pairs.
 * Every setter clears cachedSize, so ComputeSize rebuilds its total on its next call. ComputeSize,
 * Serialize(writer) and Deserialize walk the same eleven fields in the same order. Each field is
 * written as a key equal to its field number shifted left by three bits, followed by its value,
 * and all eleven pairs are written even when a value is zero. Deserialize reads keys until the
 * byte budget it is given is used up, and stores each value in the field its number selects.
 */
using System;using System.Collections;using System.Collections.Generic;using System.IO; namespace Game.Protocol.Attributes{
/// <summary>
/// AttributeSet.
/// </summary>
public class AttributeSet : Runtime2.MessageBase{
    /// <summary>
    /// Byte length of the encoded message, where 0 means not yet computed; each setter resets it to
    /// 0 so the next ComputeSize call sums the fields again.
    /// </summary>
    private int cachedSize;
    private int rank;
    /// <summary>
    /// On the wire, attributeN is field N+1, one higher than its name: attribute1 is field 2 (key
    /// 16) and attribute10 is field 11 (key 88), while rank takes field 1 (key 8).
    /// </summary>
    private int attribute1;
    private int attribute2;
    private int attribute3;
    private int attribute4;
    private int attribute5;
    private int attribute6;
    private int attribute7;
    private int attribute8;
    private int attribute9;
    private int attribute10;
    public int Rank {
    get {
        return rank;
    }
    set {
        rank = value;
        cachedSize = 0;
    }
    }
    public int GetAttribute1() {
        return attribute1;
    }
    public void SetAttribute1(int value) {
        attribute1 = value;
        cachedSize = 0;
    }
    public int GetAttribute2() {
        return attribute2;
    }
    public void SetAttribute2(int value) {
        attribute2 = value;
        cachedSize = 0;
    }
    public int GetAttribute3() {
        return attribute3;
    }
    public void SetAttribute3(int value) {
        attribute3 = value;
        cachedSize = 0;
    }
    public int GetAttribute4() {
        return attribute4;
    }
    public void SetAttribute4(int value) {
        attribute4 = value;
        cachedSize = 0;
    }
    public int GetAttribute5() {
        return attribute5;
    }
    public void SetAttribute5(int value) {
        attribute5 = value;
        cachedSize = 0;
    }
    public int GetAttribute6() {
        return attribute6;
    }
    public void SetAttribute6(int value) {
        attribute6 = value;
        cachedSize = 0;
    }
    public int GetAttribute7() {
        return attribute7;
    }
    public void SetAttribute7(int value) {
        attribute7 = value;
        cachedSize = 0;
    }
    public int GetAttribute8() {
        return attribute8;
    }
    public void SetAttribute8(int value) {
        attribute8 = value;
        cachedSize = 0;
    }
    public int GetAttribute9() {
        return attribute9;
    }
    public void SetAttribute9(int value) {
        attribute9 = value;
        cachedSize = 0;
    }
    public int GetAttribute10() {
        return attribute10;
    }
    public void SetAttribute10(int value) {
        attribute10 = value;
        cachedSize = 0;
    }
    /// <summary>
    /// Bootstrap3.EnsureInitialized runs before any field is touched, here and in the byte-array
    /// constructor.
    /// </summary>
    public AttributeSet() {
        Bootstrapper.Bootstrap3.EnsureInitialized();
    }
    /// <summary>
    /// Bootstraps first, then decodes; fields absent from data stay 0, and a null array throws when
    /// the MemoryStream is built.
    /// </summary>
    public AttributeSet(byte[] data) {
        Bootstrapper.Bootstrap3.EnsureInitialized();
        Deserialize(data);
    }
    /// <summary>
    /// Sums the varint sizes of each key and each value in the order Serialize writes them, so the
    /// total describes exactly the pairs that Serialize emits. A nonzero cache is returned as is.
    /// </summary>
    public int ComputeSize(){
        if ((cachedSize == 0)){
            // 8 is the key for field 1: Deserialize computes 8 >> 3 = 1.
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(Rank);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(16);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetAttribute1());
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(24);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetAttribute2());
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(32);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetAttribute3());
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(40);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetAttribute4());
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(48);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetAttribute5());
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(56);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetAttribute6());
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(64);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetAttribute7());
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(72);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetAttribute8());
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(80);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetAttribute9());
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(88);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetAttribute10());
        }
        return cachedSize;
    }
    /// <summary>
    /// Encodes into a new MemoryStream and returns a copy of its contents from ToArray.
    /// </summary>
    public byte[] Serialize(){
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
        Serialize(writer);
        return stream.ToArray();
    }
    /// <summary>
    /// Writes a key and a value for each of the eleven fields, with no length prefix, so a reader
    /// must be given the byte count separately, as Deserialize(reader, remaining) expects.
    /// </summary>
    public void Serialize(System.IO.BinaryWriter writer){
        App.Net.Codec.VarintCodec.WriteVarint32(writer, 8);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, Rank);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, 16);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, GetAttribute1());
        App.Net.Codec.VarintCodec.WriteVarint32(writer, 24);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, GetAttribute2());
        App.Net.Codec.VarintCodec.WriteVarint32(writer, 32);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, GetAttribute3());
        App.Net.Codec.VarintCodec.WriteVarint32(writer, 40);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, GetAttribute4());
        App.Net.Codec.VarintCodec.WriteVarint32(writer, 48);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, GetAttribute5());
        App.Net.Codec.VarintCodec.WriteVarint32(writer, 56);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, GetAttribute6());
        App.Net.Codec.VarintCodec.WriteVarint32(writer, 64);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, GetAttribute7());
        App.Net.Codec.VarintCodec.WriteVarint32(writer, 72);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, GetAttribute8());
        App.Net.Codec.VarintCodec.WriteVarint32(writer, 80);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, GetAttribute9());
        App.Net.Codec.VarintCodec.WriteVarint32(writer, 88);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, GetAttribute10());
    }
    /// <summary>
    /// Treats the whole array as one message with data.Length as the byte budget, so an empty array
    /// reads nothing and changes no field.
    /// </summary>
    public void Deserialize(byte[] data) {
        System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
        Deserialize(reader, data.Length);
    }
    /// <summary>
    /// remaining is the number of bytes that belong to this message. Each read subtracts the byte
    /// count that ReadVarint32 returns, and the loop stops once remaining is zero or below. Values
    /// go straight into the backing fields, and if a field appears twice, the later value is kept.
    /// </summary>
    public void Deserialize(System.IO.BinaryReader reader, int remaining) {
        while ((remaining > 0)){
            int key;
            remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out key);
            // Shifting off the low three bits leaves the field number: key 40 gives 40 >> 3 = 5,
            // which selects case 5 and stores the value in attribute4.
            byte fieldNumber = ((byte)((key >> 3)));
            switch (fieldNumber) {
            case 1: 
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out rank);
                break;
            case 2: 
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out attribute1);
                break;
            case 3: 
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out attribute2);
                break;
            case 4: 
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out attribute3);
                break;
            case 5: 
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out attribute4);
                break;
            case 6: 
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out attribute5);
                break;
            case 7: 
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out attribute6);
                break;
            case 8: 
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out attribute7);
                break;
            case 9: 
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out attribute8);
                break;
            case 10: 
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out attribute9);
                break;
            case 11: 
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out attribute10);
                break;
            }
        }
    }
}
}
