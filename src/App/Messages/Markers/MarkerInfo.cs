/*
 * Encodes an id and a nested Party2 message as tagged varints. The id is field 1, and the Party2
 * is a length-delimited field 2 whose prefix is the Party2's own ComputeSize. Deserialize reverses
 * this by building a new Party2 and letting it read exactly the prefixed number of bytes. The size
 * is cached until SetId or SetMarker clears it.
 */
using System.IO;
namespace App.Messages.Markers
{
    public class MarkerInfo : global::App.Protocol.MessageBase
    {
        private int _id = default(int);
        /// <summary>
        /// Null until it is set or read. ComputeSize and Serialize call GetMarker() without a
        /// check, so a marker is required before either runs.
        /// </summary>
        private global::Game.Party.Party2 _marker = null;
        private int _cachedSize = 0;
        public int GetId()
        {
            return _id;
        }
        public void SetId(int value)
        {
            _id = value;
            _cachedSize = 0;
        }
        public global::Game.Party.Party2 GetMarker()
        {
            return _marker;
        }
        public void SetMarker(global::Game.Party.Party2 value)
        {
            _marker = value;
            // Only replacing the marker clears the cache. Changes made inside the Party2 after
            // sizing leave the cached total as it was.
            _cachedSize = 0;
        }
        public MarkerInfo() : base()
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
        }
        public MarkerInfo(byte[] data) : base()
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
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(GetId());
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(18);
                // With id 5 and a 10-byte Party2, the total is 1 (tag 8) + 1 (id) + 1 (tag 18) + 1
                // (length) + 10 = 14 bytes.
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(GetMarker().ComputeSize());
                _cachedSize += GetMarker().ComputeSize();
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
            global::Encoding.WireFormat.WriteVarint32(writer, GetId());
            global::Encoding.WireFormat.WriteVarint32(writer, 18);
            global::Encoding.WireFormat.WriteVarint32(writer, GetMarker().ComputeSize());
            GetMarker().Serialize(writer);
        }
        public void Deserialize(byte[] data)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            Deserialize(reader, data.Length);
        }
        public void Deserialize(BinaryReader strBuf_r, int total)
        {

            while (total > 0)
            {
                int stag;
                total -= global::Encoding.WireFormat.ReadVarint32(strBuf_r, out stag);
                byte type = (byte)(stag >> 3);
                byte type_h = type;
                int objectLength;
                switch (type_h)
                {
                    case 1:
                        {
                            total -= global::Encoding.WireFormat.ReadVarint32(strBuf_r, out _id);
                        }
                        break;
                    case 2:
                        {
                            // A fresh Party2 replaces any earlier one, so when field 2 appears
                            // more than once, only the last occurrence is kept.
                            total -= global::Encoding.WireFormat.ReadVarint32(strBuf_r, out objectLength); _marker = new global::Game.Party.Party2();
                            _marker.Deserialize(strBuf_r, objectLength);
                            // Subtracting the prefixed length keeps the outer count in step with
                            // the bytes the Party2 consumed.
                            total -= objectLength;
                        }
                        break;
                }
            }
        }

    }
}
