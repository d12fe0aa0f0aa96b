/*
 * Encodes a kind, a start, an end and a list of HeroStats messages as tagged varints. The three
 * scalars are always written, as fields 1 to 3, and each HeroStats becomes a length-delimited
 * field 4 entry whose prefix comes from its CalculateSize. Deserialize builds one HeroStats per
 * field 4 entry, bounded by that prefix, and appends it. ComputeSize caches the total until a
 * setter or list mutator clears it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace App.Messages.Tracks
{
    public class TrackList : global::App.Protocol.MessageBase
    {
        private int _kind = default(int);
        private int _start = default(int);
        private int _end = default(int);
        /// <summary>
        /// SetTracks keeps the caller's list, not a copy. Changes made through that list, or to a
        /// HeroStats obtained from GetTrack, do not reset _cachedSize.
        /// </summary>
        private global::System.Collections.Generic.List<global::App.Player.Stats.HeroStats> _tracks = new global::System.Collections.Generic.List<global::App.Player.Stats.HeroStats>();
        private int _cachedSize = 0;
        public int GetKind()
        {
            return _kind;
        }
        public void SetKind(int value)
        {
            _kind = value;
            _cachedSize = 0;
        }
        public int GetStart()
        {
            return _start;
        }
        public void SetStart(int value)
        {
            _start = value;
            _cachedSize = 0;
        }
        public int GetEnd()
        {
            return _end;
        }
        public void SetEnd(int value)
        {
            _end = value;
            _cachedSize = 0;
        }
        public global::System.Collections.Generic.List<global::App.Player.Stats.HeroStats> GetTracks()
        {
            // Returns a shallow copy; the HeroStats objects in it are the same ones Serialize
            // writes.
            return _tracks.ToList();
        }
        public void SetTracks(global::System.Collections.Generic.List<global::App.Player.Stats.HeroStats> value)
        {
            _tracks = value;
            _cachedSize = 0;
        }
        public int GetTrackCount()
        {
            return _tracks.Count;
        }
        public global::App.Player.Stats.HeroStats GetTrack(int index)
        {
            return _tracks[index];
        }
        public void SetTrack(int index, global::App.Player.Stats.HeroStats value)
        {
            _tracks[index] = value;
            _cachedSize = 0;
        }
        public void RemoveTrack(int index)
        {
            // RemoveAt shifts later tracks down one place, so the wire order stays the same as the
            // list order.
            _tracks.RemoveAt(index);
            _cachedSize = 0;
        }
        public void AddTrack(global::App.Player.Stats.HeroStats value)
        {
            _tracks.Add(value);
            _cachedSize = 0;
        }
        public TrackList() : base()
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
        }
        public TrackList(byte[] data) : base()
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            Deserialize(data);
        }

        public int ComputeSize()
        {
            if (_cachedSize == 0)
            {
                _cachedSize = 0;
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(8);
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(GetKind());
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(16);
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(GetStart());
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(24);
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(GetEnd());
                // Each track adds tag 34, a length varint and its body. CalculateSize is called
                // twice per track here and once more in Serialize, so it must return the same
                // value each time.
                foreach (global::App.Player.Stats.HeroStats item in _tracks)
                {
                    _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(34);
                    _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(item.CalculateSize());
                    // For two tracks of 8 and 200 bytes, the lengths take 1 and 2 bytes, so the
                    // tracks add 10 and 203 bytes.
                    _cachedSize += item.CalculateSize();
                }
            }

            return _cachedSize;
        }

        public byte[] Serialize()
        {
            MemoryStream lenghtStream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(lenghtStream);
            Serialize(writer);
            return lenghtStream.ToArray();
        }
        public void Serialize(BinaryWriter writer)
        {

            global::Encoding.WireFormat.WriteVarint32(writer, 8);
            global::Encoding.WireFormat.WriteVarint32(writer, GetKind());
            global::Encoding.WireFormat.WriteVarint32(writer, 16);
            global::Encoding.WireFormat.WriteVarint32(writer, GetStart());
            global::Encoding.WireFormat.WriteVarint32(writer, 24);
            global::Encoding.WireFormat.WriteVarint32(writer, GetEnd());
            foreach (var item in _tracks)
            {
                global::Encoding.WireFormat.WriteVarint32(writer, 34);
                // The prefix must match the bytes HeroStats.Serialize writes, because Deserialize
                // passes exactly that count to the track's reader.
                global::Encoding.WireFormat.WriteVarint32(writer, item.CalculateSize());
                item.Serialize(writer);
            }
        }
        public void Deserialize(byte[] data)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            Deserialize(reader, data.Length);
        }
        /// <summary>
        /// Existing tracks are kept, and each field 4 entry adds one more.
        /// </summary>
        public void Deserialize(BinaryReader strBuf_r, int total)
        {

            while (total > 0)
            {
                int stag;
                total -= global::Encoding.WireFormat.ReadVarint32(strBuf_r, out stag);
                // Tags 8, 16, 24 and 34 shift right by three to give cases 1, 2, 3 and 4.
                byte type = (byte)(stag >> 3);
                byte type_h = type;
                int objectLength;
                switch (type_h)
                {
                    case 1:
                        {
                            total -= global::Encoding.WireFormat.ReadVarint32(strBuf_r, out _kind);
                        }
                        break;
                    case 2:
                        {
                            total -= global::Encoding.WireFormat.ReadVarint32(strBuf_r, out _start);
                        }
                        break;
                    case 3:
                        {
                            total -= global::Encoding.WireFormat.ReadVarint32(strBuf_r, out _end);
                        }
                        break;
                    case 4:
                        {
                            total -= global::Encoding.WireFormat.ReadVarint32(strBuf_r, out objectLength); var item = new global::App.Player.Stats.HeroStats();
                            item.Deserialize(strBuf_r, objectLength);
                            // Subtracting the prefixed length moves the outer count past the
                            // track's bytes before the next tag is read.
                            total -= objectLength; _tracks.Add(item);
                        }
                        break;
                }
            }
        }

    }
}
