/*
 * Holds an id, a minimum and maximum value, a range, an attribute kind and a level, encoded as six
 * varint key/value pairs in field order 1 to 6. The two enum fields go on the wire as their int
 * values and are cast back after reading. Setters clear cachedSize so ComputeSize recomputes it.
 * Serialize writes all six pairs, and Deserialize fills fields by number until its byte budget is
 * used up.
 */
using System;using System.Collections;using System.Collections.Generic;using System.IO; namespace Game.Protocol.Skills{
/// <summary>
/// PassiveSkill.
/// </summary>
public class PassiveSkill : Runtime2.MessageBase{
    private int cachedSize;
    private int id;
    /// <summary>
    /// minValue and maxValue are separate wire fields 2 and 3 (keys 16 and 24); no code here
    /// relates one to the other.
    /// </summary>
    private int minValue;
    private int maxValue;
    /// <summary>
    /// Wire field 4 (key 32), carried as the enum's int value.
    /// </summary>
    private GameDefinitions.GameConstants2.PassiveSkillRange range;
    /// <summary>
    /// Wire field 5 (key 40), also carried as an int.
    /// </summary>
    private GameDefinitions.GameConstants2.AttrType attrKind;
    private int level;
    public int Id {
    get {
        return id;
    }
    set {
        id = value;
        cachedSize = 0;
    }
    }
    public int GetMinValue() {
        return minValue;
    }
    public void SetMinValue(int value) {
        minValue = value;
        cachedSize = 0;
    }
    public int GetMaxValue() {
        return maxValue;
    }
    public void SetMaxValue(int value) {
        maxValue = value;
        cachedSize = 0;
    }
    public GameDefinitions.GameConstants2.PassiveSkillRange GetRange() {
        return range;
    }
    public void SetRange(GameDefinitions.GameConstants2.PassiveSkillRange value) {
        range = value;
        cachedSize = 0;
    }
    public GameDefinitions.GameConstants2.AttrType GetAttrKind() {
        return attrKind;
    }
    public void SetAttrKind(GameDefinitions.GameConstants2.AttrType value) {
        attrKind = value;
        cachedSize = 0;
    }
    public int Level {
    get {
        return level;
    }
    set {
        level = value;
        cachedSize = 0;
    }
    }
    public PassiveSkill() {
        Bootstrapper.Bootstrap3.EnsureInitialized();
    }
    /// <summary>
    /// Bootstraps before decoding; fields missing from data stay 0, which for the enums is their
    /// zero value.
    /// </summary>
    public PassiveSkill(byte[] data) {
        Bootstrapper.Bootstrap3.EnsureInitialized();
        Deserialize(data);
    }
    /// <summary>
    /// Adds the key and value sizes for the six fields in Serialize's order, sizing each enum by
    /// its int value.
    /// </summary>
    public int ComputeSize(){
        if ((cachedSize == 0)){
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(Id);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(16);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetMinValue());
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(24);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetMaxValue());
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(32);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(((int)(GetRange())));
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(40);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(((int)(GetAttrKind())));
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(48);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(Level);
        }
        return cachedSize;
    }
    public byte[] Serialize(){
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
        Serialize(writer);
        return stream.ToArray();
    }
    /// <summary>
    /// The keys are written in the fixed order 8, 16, 24, 32, 40, 48, and each enum is cast to int
    /// before it is written.
    /// </summary>
    public void Serialize(System.IO.BinaryWriter writer){
        App.Net.Codec.VarintCodec.WriteVarint32(writer, 8);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, Id);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, 16);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, GetMinValue());
        App.Net.Codec.VarintCodec.WriteVarint32(writer, 24);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, GetMaxValue());
        App.Net.Codec.VarintCodec.WriteVarint32(writer, 32);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, ((int)(GetRange())));
        App.Net.Codec.VarintCodec.WriteVarint32(writer, 40);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, ((int)(GetAttrKind())));
        App.Net.Codec.VarintCodec.WriteVarint32(writer, 48);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, Level);
    }
    public void Deserialize(byte[] data) {
        System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
        Deserialize(reader, data.Length);
    }
    /// <summary>
    /// Enum values are read into a local int first, because the out argument must be an int, and
    /// then cast; the cast accepts any int, whether or not it names a member. For example, key 40
    /// gives 40 &gt;&gt; 3 = 5, so the next varint becomes attrKind.
    /// </summary>
    public void Deserialize(System.IO.BinaryReader reader, int remaining) {
        while ((remaining > 0)){
            int key;
            remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out key);
            byte fieldNumber = ((byte)((key >> 3)));
            switch (fieldNumber) {
            case 1: 
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out id);
                break;
            case 2: 
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out minValue);
                break;
            case 3: 
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out maxValue);
                break;
            case 4: 
                int rangeValue;
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out rangeValue);
                range = ((GameDefinitions.GameConstants2.PassiveSkillRange)(rangeValue));
                break;
            case 5: 
                int attrValue;
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out attrValue);
                attrKind = ((GameDefinitions.GameConstants2.AttrType)(attrValue));
                break;
            case 6: 
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out level);
                break;
            }
        }
    }
}
}
