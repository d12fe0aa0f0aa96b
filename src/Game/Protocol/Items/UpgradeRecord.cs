/*
 * Stores an id, a level, a cost and a bonus as four varint key/value pairs, using fields 1 to 4 in
 * that order (keys 8, 16, 24 and 32). Setters reset cachedSize, which ComputeSize refills when it
 * is next called. Serialize writes all four pairs, and Deserialize reads pairs into the matching
 * fields until its byte budget is used up.
 */
using System;using System.Collections;using System.Collections.Generic;using System.IO; namespace Game.Protocol.Items{
/// <summary>
/// UpgradeRecord.
/// </summary>
public class UpgradeRecord : Runtime2.MessageBase{
    /// <summary>
    /// Zero marks the size as stale; every property setter and Set method sets it back to zero.
    /// </summary>
    private int cachedSize;
    private int id;
    private int level;
    private int cost;
    private int bonus;
    public int Id {
    get {
        return id;
    }
    set {
        id = value;
        cachedSize = 0;
    }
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
    public int GetCost() {
        return cost;
    }
    public void SetCost(int value) {
        cost = value;
        cachedSize = 0;
    }
    public int GetBonus() {
        return bonus;
    }
    public void SetBonus(int value) {
        bonus = value;
        cachedSize = 0;
    }
    public UpgradeRecord() {
        Bootstrapper.Bootstrap3.EnsureInitialized();
    }
    /// <summary>
    /// Bootstraps before decoding; fields not present in data stay 0.
    /// </summary>
    public UpgradeRecord(byte[] data) {
        Bootstrapper.Bootstrap3.EnsureInitialized();
        Deserialize(data);
    }
    /// <summary>
    /// Sums the key and value sizes for the four fields in write order, so the total covers exactly
    /// the pairs that Serialize emits.
    /// </summary>
    public int ComputeSize(){
        if ((cachedSize == 0)){
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(Id);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(16);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(Level);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(24);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetCost());
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(32);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetBonus());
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
    /// All four pairs are written, even when a value is 0.
    /// </summary>
    public void Serialize(System.IO.BinaryWriter writer){
        App.Net.Codec.VarintCodec.WriteVarint32(writer, 8);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, Id);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, 16);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, Level);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, 24);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, GetCost());
        App.Net.Codec.VarintCodec.WriteVarint32(writer, 32);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, GetBonus());
    }
    /// <summary>
    /// Uses the full array length as the byte budget.
    /// </summary>
    public void Deserialize(byte[] data) {
        System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
        Deserialize(reader, data.Length);
    }
    /// <summary>
    /// remaining shrinks by each varint's byte count. For example, key 24 gives 24 &gt;&gt; 3 = 3,
    /// which fills cost. If a field appears twice, the later value is kept.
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
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out level);
                break;
            case 3: 
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out cost);
                break;
            case 4: 
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out bonus);
                break;
            }
        }
    }
}
}
