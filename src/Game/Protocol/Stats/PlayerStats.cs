using System;using System.Collections;using System.Collections.Generic;using System.IO; namespace Game.Protocol.Stats{
/// <summary>
/// PlayerStats.
/// </summary>
public class PlayerStats : Runtime2.MessageBase{
    /// <summary>
    /// Cached encoded byte count. Zero means it is not yet computed; every setter resets it to zero
    /// so the next ComputeSize recomputes it.
    /// </summary>
    private int cachedSize;
    private int level;
    private int faithValue;
    public int Level {
    get {
        return level;
    }
    set {
        level = value;
        cachedSize = 0;
    }
    }
    public int faith {
    get {
        return faithValue;
    }
    set {
        faithValue = value;
        cachedSize = 0;
    }
    }
    /// <summary>
    /// Both constructors call the same bootstrap hook before anything else, so a message built
    /// empty and one built from bytes start from the same state.
    /// </summary>
    public PlayerStats() {
        Bootstrapper.Bootstrap3.EnsureInitialized();
    }
    public PlayerStats(byte[] data) {
        Bootstrapper.Bootstrap3.EnsureInitialized();
        // Fields missing from the data keep their default of zero.
        Deserialize(data);
    }
    /// <summary>
    /// Returns the encoded length: for each field, the varint tag plus the varint value. It must
    /// list the same fields as Serialize, or the size and the bytes will disagree.
    /// </summary>
    public int ComputeSize(){
        // A real result is never zero, because each tag takes at least one byte. That is why zero
        // can mark an unset cache.
        if ((cachedSize == 0)){
            // Tag 8 is field 1 with wire type 0 (1 << 3 | 0). Tag 16 below is field 2.
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(Level);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(16);
            cachedSize += App.Net.Codec.VarintCodec.VarintSize32(faith);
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
        // Every field is written on every call, zero values included, in ascending field order.
        App.Net.Codec.VarintCodec.WriteVarint32(writer, 8);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, Level);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, 16);
        App.Net.Codec.VarintCodec.WriteVarint32(writer, faith);
    }
    public void Deserialize(byte[] data) {
        System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
        // The whole array is the message body. An empty array reads no fields.
        Deserialize(reader, data.Length);
    }
    /// <summary>
    /// Reads tag/value pairs until remaining bytes reach zero. remaining is reduced by the byte
    /// count each ReadVarint32 reports.
    /// </summary>
    public void Deserialize(System.IO.BinaryReader reader, int remaining) {
        while ((remaining > 0)){
            int key;
            remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out key);
            // The field number is the key shifted past the three wire-type bits. For example, key
            // 16 gives field 2.
            byte fieldNumber = ((byte)((key >> 3)));
            switch (fieldNumber) {
            case 1: 
                // Reading straight into the backing field bypasses the setter, so cachedSize is
                // left untouched here.
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out level);
                break;
            case 2: 
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out faithValue);
                break;
            }
        }
    }
}
}
