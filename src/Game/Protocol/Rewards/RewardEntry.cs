/*
 * Holds a number and two integers, first and second, as three varint key/value pairs: number is
 * field 1 (key 8), first is field 2 (key 16) and second is field 3 (key 24). Setters clear
 * cachedSize so ComputeSize recomputes it. Serialize emits all three pairs, and Deserialize
 * assigns values by field number until its byte budget is used up.
 */
using System;using System.Collections;using System.Collections.Generic;using System.IO; namespace Game.Protocol.Rewards{
/// <summary>
/// RewardEntry.
/// </summary>
public class RewardEntry : Runtime2.MessageBase{
    private int cachedSize;
    private int numberValue;
    private int first;
    private int second;
    /// <summary>
    /// Lower-case property over numberValue; its setter also invalidates the cached size.
    /// </summary>
    public int number {
    get {
        return numberValue;
    }
    set {
        numberValue = value;
        cachedSize = 0;
    }
    }
    public int GetFirst() {
        return first;
    }
    public void SetFirst(int value) {
        first = value;
        cachedSize = 0;
    }
    public int GetSecond() {
        return second;
    }
    public void SetSecond(int value) {
        second = value;
        cachedSize = 0;
    }
    public RewardEntry() {
        Bootstrapper.Bootstrap3.EnsureInitialized();
    }
    public RewardEntry(byte[] data) {
        Bootstrapper.Bootstrap3.EnsureInitialized();
        Deserialize(data);
    }
    /// <summary>
    /// Six terms, a key and a value for each field, in the same order that Serialize writes them.
    /// </summary>
    public int ComputeSize(){
        if ((cachedSize == 0)){
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(number);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(16);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetFirst());
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(24);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetSecond());
        }
        return cachedSize;
    }
    public byte[] Serialize(){
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
        Serialize(writer);
        return stream.ToArray();
    }
    public void Serialize(System.IO.BinaryWriter writer){
        App.Net.Codec.VarintCodec.WriteVarint32(writer, 8);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, number);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, 16);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, GetFirst());
        App.Net.Codec.VarintCodec.WriteVarint32(writer, 24);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, GetSecond());
    }
    /// <summary>
    /// An empty array leaves every field unchanged.
    /// </summary>
    public void Deserialize(byte[] data) {
        System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
        Deserialize(reader, data.Length);
    }
    /// <summary>
    /// remaining falls by each varint's length, so a three-pair message sized by data.Length ends
    /// once all six varints are read and remaining reaches 0. Key 24 gives 24 &gt;&gt; 3 = 3, so
    /// that value is stored in second.
    /// </summary>
    public void Deserialize(System.IO.BinaryReader reader, int remaining) {
        while ((remaining > 0)){
            int key;
            remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out key);
            byte fieldNumber = ((byte)((key >> 3)));
            switch (fieldNumber) {
            case 1: 
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out numberValue);
                break;
            case 2: 
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out first);
                break;
            case 3: 
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out second);
                break;
            }
        }
    }
}
}
