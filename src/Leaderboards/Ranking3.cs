/*
 * Encodes a ranking message made of three integers that are always written and a list of
 * Game.Rank.RankRecord entries, and decodes it back. Setters and list helpers reset cachedSize so
 * that ComputeSize recounts. Serialize puts a length prefix from each entry's ComputeSize before
 * that entry, and Deserialize hands that many bytes of the shared reader to a new RankRecord.
 */
#pragma warning disable 0219, 1591

#region Designer generated code

using scg = global::System.Collections.Generic;
using sio = global::System.IO;
using wf = global::Encoding.WireFormat;
namespace Leaderboards {
  public class Ranking3 : MessageBase {
    /// <summary>
    /// Cached encoded size; zero forces a recount.
    /// </summary>
    private int cachedSize;
    public int Category {
      get { return category; }
      set { category = value;cachedSize = 0; }
    }
    private int category;
    /// <summary>
    /// Lower-case property over rankValue, encoded as field 2 (tag 16).
    /// </summary>
    public int rank { 
      get { return rankValue; }
      set { rankValue = value;cachedSize = 0; }
    }
    private int rankValue;
    public int Points {
      get { return points; }
      set { points = value;cachedSize = 0; }
    }
    private int points;
    /// <summary>
    /// The getter hands out a copy, so changes must go through the entry helpers to reach the list
    /// and reset the cache.
    /// </summary>
    public scg::List<Game.Rank.RankRecord> Entries {
      get { return new scg::List<Game.Rank.RankRecord>(entries); }
      set { entries = value;cachedSize = 0; }
    }
    private scg::List<Game.Rank.RankRecord> entries = new scg::List<Game.Rank.RankRecord>();
    public int EntryCount { get { return entries.Count; } }
    public Game.Rank.RankRecord GetEntry(int a){return entries[a];}
    public void SetEntry(int a,Game.Rank.RankRecord b){entries[a] = b;cachedSize = 0;}
    public void RemoveEntryAt(int a){entries.RemoveAt(a);cachedSize = 0;}
    public void AddEntry(Game.Rank.RankRecord a){entries.Add(a);cachedSize = 0;}
    public Ranking3() { Bootstrapper.Bootstrap3.Initialize(); }
    public Ranking3(byte[] bytes) { Bootstrapper.Bootstrap3.Initialize();Deserialize(bytes); }
    /// <summary>
    /// Example: Category 1, rank 5, Points 200 and no entries give three one-byte tags plus 1, 1
    /// and 2 value bytes, 7 in all.
    /// </summary>
    public int ComputeSize() { if (cachedSize != 0) return cachedSize;cachedSize = 0;
      cachedSize += wf.ComputeVarint32Size(8);
      cachedSize += wf.ComputeVarint32Size(Category);
      cachedSize += wf.ComputeVarint32Size(16);
      cachedSize += wf.ComputeVarint32Size(rank);
      cachedSize += wf.ComputeVarint32Size(24);
      cachedSize += wf.ComputeVarint32Size(Points);
      foreach(Game.Rank.RankRecord entry in entries) {
        // 34 = field 4 * 8 + wire type 2, which marks a length-prefixed entry.
        cachedSize += wf.ComputeVarint32Size(34);
        cachedSize += wf.ComputeVarint32Size(entry.ComputeSize());
        cachedSize += entry.ComputeSize();
      }
      return cachedSize;
    }
    public byte[] Serialize() { sio::MemoryStream stream = new sio::MemoryStream();Serialize(new sio::BinaryWriter(stream));return stream.ToArray(); }
    public void Serialize(sio::BinaryWriter output) {
      wf.WriteVarint32(output, 8);
      wf.WriteVarint32(output, Category);
      wf.WriteVarint32(output, 16);
      wf.WriteVarint32(output, rank);
      wf.WriteVarint32(output, 24);
      wf.WriteVarint32(output, Points);
      foreach(Game.Rank.RankRecord entry in entries) {
        wf.WriteVarint32(output, 34);
        wf.WriteVarint32(output, entry.ComputeSize());
        entry.Serialize(output);
      }
    }
    public void Deserialize(byte[] bytes) { sio::BinaryReader input = new sio::BinaryReader(new sio::MemoryStream(bytes));
      Deserialize(input, bytes.Length);}
    /// <summary>
    /// Consumes exactly length bytes, subtracting each read's size; entries read are appended to
    /// any already held.
    /// </summary>
    public void Deserialize(sio::BinaryReader input, int length) { int tag;
      while (length > 0) {
      length -= wf.ReadVarint32(input, out tag);
      // Tag 34 shifts down to 4, the entry case, and tags 8, 16 and 24 give 1, 2 and 3.
      switch((byte)(tag >> 3)){case 1:{
        length -= wf.ReadVarint32(input, out category);
        break;}
      case 2:{
        length -= wf.ReadVarint32(input, out rankValue);
        break;}
      case 3:{
        length -= wf.ReadVarint32(input, out points);
        break;}
      case 4:{
        int size;
        length -= wf.ReadVarint32(input, out size);
        Game.Rank.RankRecord entry = new Game.Rank.RankRecord();
        entry.Deserialize(input, size);
        length -= size;
        entries.Add(entry);
        break;}}
      }
    }
  }
}

#endregion Designer generated code
