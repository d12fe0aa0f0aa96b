/*
 * Encodes an order message and decodes the same layout: Status and Total as varint fields 1 and 2,
 * always written, then one length-prefixed Game.Position.PositionRecord per line. Mutators reset
 * cachedSize so that ComputeSize recounts after any change made through this class. Serialize
 * relies on each line's ComputeSize to write its prefix.
 */
#pragma warning disable 0219, 1591

#region Designer generated code

using scg = global::System.Collections.Generic;
using sio = global::System.IO;
using wf = global::Encoding.WireFormat;
namespace Orders {
  public class Order : MessageBase {
    private int cachedSize;
    public int Status {
      get { return status; }
      set { status = value;cachedSize = 0; }
    }
    private int status;
    public int Total {
      get { return total; }
      set { total = value;cachedSize = 0; }
    }
    private int total;
    /// <summary>
    /// Returns a copy; use AddLine, SetLine or RemoveLineAt to change the held list and reset the
    /// cache.
    /// </summary>
    public scg::List<Game.Position.PositionRecord> Lines {
      get { return new scg::List<Game.Position.PositionRecord>(lines); }
      set { lines = value;cachedSize = 0; }
    }
    private scg::List<Game.Position.PositionRecord> lines = new scg::List<Game.Position.PositionRecord>();
    public int LineCount { get { return lines.Count; } }
    public Game.Position.PositionRecord GetLine(int a){return lines[a];}
    public void SetLine(int a,Game.Position.PositionRecord b){lines[a] = b;cachedSize = 0;}
    public void RemoveLineAt(int a){lines.RemoveAt(a);cachedSize = 0;}
    public void AddLine(Game.Position.PositionRecord a){lines.Add(a);cachedSize = 0;}
    public Order() { Bootstrapper.Bootstrap3.Initialize(); }
    public Order(byte[] bytes) { Bootstrapper.Bootstrap3.Initialize();Deserialize(bytes); }
    /// <summary>
    /// With no lines the size is two tags plus two varints; for example, Status 1 and Total 150
    /// give 1+1+1+2 = 5 bytes.
    /// </summary>
    public int ComputeSize() { if (cachedSize != 0) return cachedSize;cachedSize = 0;
      cachedSize += wf.ComputeVarint32Size(8);
      cachedSize += wf.ComputeVarint32Size(Status);
      cachedSize += wf.ComputeVarint32Size(16);
      cachedSize += wf.ComputeVarint32Size(Total);
      foreach(Game.Position.PositionRecord line in lines) {
        // 26 = field 3 * 8 + wire type 2, for a length-prefixed line.
        cachedSize += wf.ComputeVarint32Size(26);
        cachedSize += wf.ComputeVarint32Size(line.ComputeSize());
        cachedSize += line.ComputeSize();
      }
      return cachedSize;
    }
    public byte[] Serialize() { sio::MemoryStream stream = new sio::MemoryStream();Serialize(new sio::BinaryWriter(stream));return stream.ToArray(); }
    public void Serialize(sio::BinaryWriter output) {
      wf.WriteVarint32(output, 8);
      wf.WriteVarint32(output, Status);
      wf.WriteVarint32(output, 16);
      wf.WriteVarint32(output, Total);
      foreach(Game.Position.PositionRecord line in lines) {
        wf.WriteVarint32(output, 26);
        // The prefix must equal the number of bytes line.Serialize then writes, since Deserialize
        // reads a line by that count.
        wf.WriteVarint32(output, line.ComputeSize());
        line.Serialize(output);
      }
    }
    public void Deserialize(byte[] bytes) { sio::BinaryReader input = new sio::BinaryReader(new sio::MemoryStream(bytes));
      Deserialize(input, bytes.Length);}
    /// <summary>
    /// Subtracts every consumed byte from length until it runs out; decoded lines are appended
    /// after any existing ones.
    /// </summary>
    public void Deserialize(sio::BinaryReader input, int length) { int tag;
      while (length > 0) {
      length -= wf.ReadVarint32(input, out tag);
      switch((byte)(tag >> 3)){case 1:{
        length -= wf.ReadVarint32(input, out status);
        break;}
      case 2:{
        length -= wf.ReadVarint32(input, out total);
        break;}
      case 3:{
        int size;
        length -= wf.ReadVarint32(input, out size);
        Game.Position.PositionRecord line = new Game.Position.PositionRecord();
        // The line reads exactly size bytes from the shared reader, and the outer budget drops by
        // that same amount.
        line.Deserialize(input, size);
        length -= size;
        lines.Add(line);
        break;}}
      }
    }
  }
}

#endregion Designer generated code
