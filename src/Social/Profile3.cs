/*
 * Encodes a profile message and decodes the same layout. Level and Score are always written as
 * fields 1 and 2, then each Game.Host.HostRecord friend as a length-prefixed field 3 and each id
 * as a separate varint field 4. Every setter and list helper resets cachedSize so that ComputeSize
 * recounts, and Serialize takes each friend's length prefix from its ComputeSize. Deserialize
 * appends to both lists rather than replacing them.
 */
#pragma warning disable 0219, 1591

#region Designer generated code

using scg = global::System.Collections.Generic;
using sio = global::System.IO;
using wf = global::Encoding.WireFormat;
namespace Social {
  public class Profile3 : MessageBase {
    /// <summary>
    /// Cached encoded size, where zero means it has not yet been counted.
    /// </summary>
    private int cachedSize;
    public int Level {
      get { return level; }
      set { level = value;cachedSize = 0; }
    }
    private int level;
    public int Score {
      get { return score; }
      set { score = value;cachedSize = 0; }
    }
    private int score;
    /// <summary>
    /// Lower-case property over friendList; its getter returns a copy, so use the friend helpers to
    /// change the stored list.
    /// </summary>
    public scg::List<Game.Host.HostRecord> friends { 
      get { return new scg::List<Game.Host.HostRecord>(friendList); }
      set { friendList = value;cachedSize = 0; }
    }
    private scg::List<Game.Host.HostRecord> friendList = new scg::List<Game.Host.HostRecord>();
    public int FriendCount { get { return friendList.Count; } }
    public Game.Host.HostRecord GetFriend(int a){return friendList[a];}
    public void SetFriend(int a,Game.Host.HostRecord b){friendList[a] = b;cachedSize = 0;}
    public void RemoveFriendAt(int a){friendList.RemoveAt(a);cachedSize = 0;}
    public void AddFriend(Game.Host.HostRecord a){friendList.Add(a);cachedSize = 0;}
    /// <summary>
    /// Ids are encoded unpacked, with one tag byte 32 before every value.
    /// </summary>
    public scg::List<int> Ids {
      get { return new scg::List<int>(ids); }
      set { ids = value;cachedSize = 0; }
    }
    private scg::List<int> ids = new scg::List<int>();
    public int IdCount { get { return ids.Count; } }
    public int GetId(int a){return ids[a];}
    public void SetId(int a,int b){ids[a] = b;cachedSize = 0;}
    public void RemoveIdAt(int a){ids.RemoveAt(a);cachedSize = 0;}
    public void AddId(int a){ids.Add(a);cachedSize = 0;}
    public Profile3() { Bootstrapper.Bootstrap3.Initialize(); }
    public Profile3(byte[] bytes) { Bootstrapper.Bootstrap3.Initialize();Deserialize(bytes); }
    /// <summary>
    /// Example: Level 3, Score 10, one id 7 and no friends gives 1+1 + 1+1 + 1+1 = 6 bytes.
    /// </summary>
    public int ComputeSize() { if (cachedSize != 0) return cachedSize;cachedSize = 0;
      cachedSize += wf.ComputeVarint32Size(8);
      cachedSize += wf.ComputeVarint32Size(Level);
      cachedSize += wf.ComputeVarint32Size(16);
      cachedSize += wf.ComputeVarint32Size(Score);
      foreach(Game.Host.HostRecord friend in friendList) {
        // 26 marks field 3 with wire type 2 (3*8+2), a length-prefixed friend.
        cachedSize += wf.ComputeVarint32Size(26);
        cachedSize += wf.ComputeVarint32Size(friend.ComputeSize());
        cachedSize += friend.ComputeSize();
      }
      foreach(int id in ids) {
        // 32 is field 4 with wire type 0, a plain varint.
        cachedSize += wf.ComputeVarint32Size(32);
        cachedSize += wf.ComputeVarint32Size(id);
      }
      return cachedSize;
    }
    public byte[] Serialize() { sio::MemoryStream stream = new sio::MemoryStream();Serialize(new sio::BinaryWriter(stream));return stream.ToArray(); }
    public void Serialize(sio::BinaryWriter output) {
      wf.WriteVarint32(output, 8);
      wf.WriteVarint32(output, Level);
      wf.WriteVarint32(output, 16);
      wf.WriteVarint32(output, Score);
      foreach(Game.Host.HostRecord friend in friendList) {
        wf.WriteVarint32(output, 26);
        // This prefix must match the bytes friend.Serialize writes next, because Deserialize hands
        // exactly that many bytes to the new record.
        wf.WriteVarint32(output, friend.ComputeSize());
        friend.Serialize(output);
      }
      foreach(int id in ids) {
        wf.WriteVarint32(output, 32);
        wf.WriteVarint32(output, id);
      }
    }
    public void Deserialize(byte[] bytes) { sio::BinaryReader input = new sio::BinaryReader(new sio::MemoryStream(bytes));
      Deserialize(input, bytes.Length);}
    /// <summary>
    /// length counts the bytes left in this message, and each read subtracts its size.
    /// </summary>
    public void Deserialize(sio::BinaryReader input, int length) { int tag;
      while (length > 0) {
      length -= wf.ReadVarint32(input, out tag);
      switch((byte)(tag >> 3)){case 1:{
        length -= wf.ReadVarint32(input, out level);
        break;}
      case 2:{
        length -= wf.ReadVarint32(input, out score);
        break;}
      case 3:{
        int size;
        length -= wf.ReadVarint32(input, out size);
        Game.Host.HostRecord friend = new Game.Host.HostRecord();
        // Reads exactly size bytes from the shared reader, so size is subtracted here.
        friend.Deserialize(input, size);
        length -= size;
        friendList.Add(friend);
        break;}
      // Each occurrence of field 4 appends one id, in stream order.
      case 4:{
        int id;
        length -= wf.ReadVarint32(input, out id);
        ids.Add(id);
        break;}}
      }
    }
  }
}

#endregion Designer generated code
