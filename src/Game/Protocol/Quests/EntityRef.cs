/*
 * Wraps a single integer id as one varint key/value pair with key 8 (field 1). The Id setter
 * clears cachedSize so ComputeSize recomputes it. Serialize writes the pair, and Deserialize reads
 * pairs until its byte budget is used up, keeping the last id it sees.
 */
using System;using System.Collections;using System.Collections.Generic;using System.IO; namespace Game.Protocol.Quests{
/// <summary>
/// EntityRef.
/// </summary>
public class EntityRef : Runtime2.MessageBase{
    private int cachedSize;
    private int id;
    public int Id {
    get {
        return id;
    }
    set {
        id = value;
        cachedSize = 0;
    }
    }
    public EntityRef() {
        Bootstrapper.Bootstrap3.EnsureInitialized();
    }
    /// <summary>
    /// Bootstraps, then decodes; if data holds no field 1 pair, the id stays 0.
    /// </summary>
    public EntityRef(byte[] data) {
        Bootstrapper.Bootstrap3.EnsureInitialized();
        Deserialize(data);
    }
    /// <summary>
    /// Two terms: the size of key 8 and the size of the id.
    /// </summary>
    public int ComputeSize(){
        if ((cachedSize == 0)){
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(Id);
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
        App.Net.Codec.VarintCodec.WriteVarint32(writer, Id);
    }
    public void Deserialize(byte[] data) {
        System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
        Deserialize(reader, data.Length);
    }
    /// <summary>
    /// Key 8 shifts down to field 1, whose value is stored in id; remaining falls by each varint's
    /// byte count until it reaches zero or below.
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
            }
        }
    }
}
}
