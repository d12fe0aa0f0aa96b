/*
 * Holds an item id and five integer modifiers and encodes them as six varint key/value pairs, with
 * the item id as wire field 1 and modifierN as field N+1. Each setter, including the itemId
 * property setter, resets cachedSize so ComputeSize recomputes on its next call. Serialize writes
 * all six pairs in field order. Deserialize reads pairs until the given byte count is used up and
 * stores each value according to its field number.
 */
using System;using System.Collections;using System.Collections.Generic;using System.IO; namespace Game.Protocol.Inventory{
/// <summary>
/// ItemStack.
/// </summary>
public class ItemStack : Runtime2.MessageBase{
    /// <summary>
    /// 0 means the size has not been computed since the last setter call.
    /// </summary>
    private int cachedSize;
    private int itemIdValue;
    /// <summary>
    /// Modifier fields are offset by one from their names on the wire: modifier1 is field 2 (key
    /// 16) and modifier5 is field 6 (key 48).
    /// </summary>
    private int modifier1;
    private int modifier2;
    private int modifier3;
    private int modifier4;
    private int modifier5;
    public int itemId {
    get {
        return itemIdValue;
    }
    set {
        itemIdValue = value;
        cachedSize = 0;
    }
    }
    public int GetModifier1() {
        return modifier1;
    }
    public void SetModifier1(int value) {
        modifier1 = value;
        cachedSize = 0;
    }
    public int GetModifier2() {
        return modifier2;
    }
    public void SetModifier2(int value) {
        modifier2 = value;
        cachedSize = 0;
    }
    public int GetModifier3() {
        return modifier3;
    }
    public void SetModifier3(int value) {
        modifier3 = value;
        cachedSize = 0;
    }
    public int GetModifier4() {
        return modifier4;
    }
    public void SetModifier4(int value) {
        modifier4 = value;
        cachedSize = 0;
    }
    public int GetModifier5() {
        return modifier5;
    }
    public void SetModifier5(int value) {
        modifier5 = value;
        cachedSize = 0;
    }
    public ItemStack() {
        Bootstrapper.Bootstrap3.EnsureInitialized();
    }
    /// <summary>
    /// A null array throws when the MemoryStream is created; an empty array leaves all fields at 0.
    /// </summary>
    public ItemStack(byte[] data) {
        Bootstrapper.Bootstrap3.EnsureInitialized();
        Deserialize(data);
    }
    /// <summary>
    /// Adds the varint size of each key and value in the order Serialize writes them; the first
    /// call after any setter sums all twelve terms again.
    /// </summary>
    public int ComputeSize(){
        if ((cachedSize == 0)){
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(itemId);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(16);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetModifier1());
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(24);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetModifier2());
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(32);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetModifier3());
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(40);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetModifier4());
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(48);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetModifier5());
        }
        return cachedSize;
    }
    /// <summary>
    /// Builds the bytes in a new MemoryStream and returns a copy from ToArray.
    /// </summary>
    public byte[] Serialize(){
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
        Serialize(writer);
        return stream.ToArray();
    }
    /// <summary>
    /// Writes no length prefix or end marker, so any code that embeds this output must also pass
    /// its length to Deserialize(reader, remaining).
    /// </summary>
    public void Serialize(System.IO.BinaryWriter writer){
        App.Net.Codec.VarintCodec.WriteVarint32(writer, 8);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, itemId);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, 16);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, GetModifier1());
        App.Net.Codec.VarintCodec.WriteVarint32(writer, 24);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, GetModifier2());
        App.Net.Codec.VarintCodec.WriteVarint32(writer, 32);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, GetModifier3());
        App.Net.Codec.VarintCodec.WriteVarint32(writer, 40);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, GetModifier4());
        App.Net.Codec.VarintCodec.WriteVarint32(writer, 48);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, GetModifier5());
    }
    public void Deserialize(byte[] data) {
        System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
        Deserialize(reader, data.Length);
    }
    /// <summary>
    /// Key 48 traces as 48 &gt;&gt; 3 = 6, which selects case 6 and reads the next varint into
    /// modifier5. The loop continues while remaining, reduced by each varint's byte count, stays
    /// above zero.
    /// </summary>
    public void Deserialize(System.IO.BinaryReader reader, int remaining) {
        while ((remaining > 0)){
            int key;
            remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out key);
            byte fieldNumber = ((byte)((key >> 3)));
            switch (fieldNumber) {
            case 1: 
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out itemIdValue);
                break;
            case 2: 
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out modifier1);
                break;
            case 3: 
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out modifier2);
                break;
            case 4: 
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out modifier3);
                break;
            case 5: 
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out modifier4);
                break;
            case 6: 
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out modifier5);
                break;
            }
        }
    }
}
}
