/*
 * Encodes a playlist message holding a Version number and a list of Game.Note.NoteRecord tracks,
 * and decodes it. Version is always written as field 1, then each track as field 2 with a length
 * prefix from its ComputeSize. Setters and track helpers reset cachedSize, which lets ComputeSize
 * skip recounting until the next change.
 */
#pragma warning disable 0219, 1591

#region Designer generated code

using scg = global::System.Collections.Generic;
using sio = global::System.IO;
using wf = global::Encoding.WireFormat;
namespace Playlists {
  public class Playlist2 : MessageBase {
    private int cachedSize;
    public int Version {
      get { return version; }
      set { version = value;cachedSize = 0; }
    }
    private int version;
    /// <summary>
    /// The getter copies the list, while the setter stores the given list itself.
    /// </summary>
    public scg::List<Game.Note.NoteRecord> Tracks {
      get { return new scg::List<Game.Note.NoteRecord>(tracks); }
      set { tracks = value;cachedSize = 0; }
    }
    private scg::List<Game.Note.NoteRecord> tracks = new scg::List<Game.Note.NoteRecord>();
    public int TrackCount { get { return tracks.Count; } }
    public Game.Note.NoteRecord GetTrack(int a){return tracks[a];}
    public void SetTrack(int a,Game.Note.NoteRecord b){tracks[a] = b;cachedSize = 0;}
    public void RemoveTrackAt(int a){tracks.RemoveAt(a);cachedSize = 0;}
    public void AddTrack(Game.Note.NoteRecord a){tracks.Add(a);cachedSize = 0;}
    public Playlist2() { Bootstrapper.Bootstrap3.Initialize(); }
    public Playlist2(byte[] bytes) { Bootstrapper.Bootstrap3.Initialize();Deserialize(bytes); }
    /// <summary>
    /// Example: Version 2 with no tracks counts tag 8 and value 2, one byte each, for a total of 2.
    /// </summary>
    public int ComputeSize() { if (cachedSize != 0) return cachedSize;cachedSize = 0;
      cachedSize += wf.ComputeVarint32Size(8);
      cachedSize += wf.ComputeVarint32Size(Version);
      foreach(Game.Note.NoteRecord track in tracks) {
        // 18 = field 2 * 8 + wire type 2.
        cachedSize += wf.ComputeVarint32Size(18);
        cachedSize += wf.ComputeVarint32Size(track.ComputeSize());
        cachedSize += track.ComputeSize();
      }
      return cachedSize;
    }
    public byte[] Serialize() { sio::MemoryStream stream = new sio::MemoryStream();Serialize(new sio::BinaryWriter(stream));return stream.ToArray(); }
    public void Serialize(sio::BinaryWriter output) {
      wf.WriteVarint32(output, 8);
      wf.WriteVarint32(output, Version);
      foreach(Game.Note.NoteRecord track in tracks) {
        wf.WriteVarint32(output, 18);
        wf.WriteVarint32(output, track.ComputeSize());
        track.Serialize(output);
      }
    }
    public void Deserialize(byte[] bytes) { sio::BinaryReader input = new sio::BinaryReader(new sio::MemoryStream(bytes));
      Deserialize(input, bytes.Length);}
    /// <summary>
    /// Reads tags until length bytes are used; each track takes its size from its prefix and is
    /// appended to tracks.
    /// </summary>
    public void Deserialize(sio::BinaryReader input, int length) { int tag;
      while (length > 0) {
      length -= wf.ReadVarint32(input, out tag);
      switch((byte)(tag >> 3)){case 1:{
        length -= wf.ReadVarint32(input, out version);
        break;}
      case 2:{
        int size;
        length -= wf.ReadVarint32(input, out size);
        Game.Note.NoteRecord track = new Game.Note.NoteRecord();
        // The track reads exactly size bytes from the shared reader before the outer loop
        // continues, so size is subtracted here.
        track.Deserialize(input, size);
        length -= size;
        tracks.Add(track);
        break;}}
      }
    }
  }
}

#endregion Designer generated code
