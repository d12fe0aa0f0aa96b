/*
 * Carries a number, a condition type and three integer parameters, encoded as five varint
 * key/value pairs in field order 1 to 5. The condition type is an enum that goes on the wire as
 * its int value: it is cast to int when written and cast back after reading. Setters clear
 * cachedSize so ComputeSize recomputes it. Serialize writes all five pairs, and Deserialize fills
 * fields from their keys until its byte budget is used up.
 */
using System;using System.Collections;using System.Collections.Generic;using System.IO; namespace Game.Protocol.Conditions{
/// <summary>
/// Requirement.
/// </summary>
public class Requirement : Runtime2.MessageBase{
    private int cachedSize;
    private int numberValue;
    /// <summary>
    /// Wire field 2 (key 16). Any int read from the wire is cast into this field, including values
    /// that match no named enum member.
    /// </summary>
    private GameDefinitions.GameConstants2.ConditionType conditionType;
    private int paramA;
    private int paramB;
    private int paramC;
    /// <summary>
    /// Lower-case property over wire field 1 (key 8).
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
    public GameDefinitions.GameConstants2.ConditionType GetConditionType() {
        return conditionType;
    }
    public void SetConditionType(GameDefinitions.GameConstants2.ConditionType value) {
        conditionType = value;
        cachedSize = 0;
    }
    public int GetParamA() {
        return paramA;
    }
    public void SetParamA(int value) {
        paramA = value;
        cachedSize = 0;
    }
    public int GetParamB() {
        return paramB;
    }
    public void SetParamB(int value) {
        paramB = value;
        cachedSize = 0;
    }
    public int GetParamC() {
        return paramC;
    }
    public void SetParamC(int value) {
        paramC = value;
        cachedSize = 0;
    }
    // The arena challenge row's cooldown in seconds after the last challenge, which the arena view
    // and the activity reward tracker add to the last challenge time. Nothing names the
    // column; the first parameter is taken as the cooldown.
    public int GetCooldown() {
        // Reads through GetParamA, so the value is whatever arrived in wire field 3 (key 24); it
        // is changed by calling SetParamA.
        return GetParamA();
    }
    public Requirement() {
        Bootstrapper.Bootstrap3.EnsureInitialized();
    }
    /// <summary>
    /// Bootstraps, then decodes; fields missing from data keep their defaults, which is 0 for the
    /// ints and the zero value for the enum.
    /// </summary>
    public Requirement(byte[] data) {
        Bootstrapper.Bootstrap3.EnsureInitialized();
        Deserialize(data);
    }
    /// <summary>
    /// Adds the sizes of the five keys and five values in the order Serialize writes them, sizing
    /// the enum by its int value.
    /// </summary>
    public int ComputeSize(){
        if ((cachedSize == 0)){
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(number);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(16);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(((int)(GetConditionType())));
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(24);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetParamA());
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(32);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetParamB());
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(40);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetParamC());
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
        App.Net.Codec.VarintCodec.WriteVarint32(writer, ((int)(GetConditionType())));
        App.Net.Codec.VarintCodec.WriteVarint32(writer, 24);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, GetParamA());
        App.Net.Codec.VarintCodec.WriteVarint32(writer, 32);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, GetParamB());
        App.Net.Codec.VarintCodec.WriteVarint32(writer, 40);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, GetParamC());
    }
    /// <summary>
    /// An empty array gives a budget of zero, so no field changes.
    /// </summary>
    public void Deserialize(byte[] data) {
        System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
        Deserialize(reader, data.Length);
    }
    /// <summary>
    /// remaining counts this message's bytes and drops by the length of each varint read. For key
    /// 16 (16 &gt;&gt; 3 = 2), the value is read into a local int and then cast, because an out
    /// argument cannot target the enum field directly.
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
                int conditionValue;
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out conditionValue);
                conditionType = ((GameDefinitions.GameConstants2.ConditionType)(conditionValue));
                break;
            case 3: 
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out paramA);
                break;
            case 4: 
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out paramB);
                break;
            case 5: 
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out paramC);
                break;
            }
        }
    }
}
}
