/*
 * Holds an id (field 1), a sceneId (field 2) and one embedded BattleReport (field 3), converting
 * them to and from a protobuf-style byte layout. Setters set _cachedSize to 0 so that ComputeSize
 * recounts. Serialize writes the two integers as a tag plus a varint, and the report as a tag, a
 * length prefix and the report's own bytes. Deserialize replaces the report with a freshly read
 * one whenever field 3 appears.
 */
namespace SceneProto
{
    public class SceneEntry : App.Protocol.MessageBase
    {
        /// <summary>
        /// Cached byte count; 0 marks it as stale.
        /// </summary>
        private int _cachedSize = 0;
        private int _id = 0;
        private int _sceneId = 0;
        /// <summary>
        /// Starts as null. ComputeSize and Serialize call into it, so it must be set, or read by
        /// Deserialize, before either is used.
        /// </summary>
        private Protocol.Battle.BattleReport _sceneData = null;

        public int Id
        {
            get
            {
                return _id;
            }

            set
            {
                _id = value;
                _cachedSize = 0;
            }
        }

        public int sceneId
        {
            get
            {
                return _sceneId;
            }

            set
            {
                _sceneId = value;
                _cachedSize = 0;
            }
        }

        public Protocol.Battle.BattleReport SceneData
        {
            get
            {
                return _sceneData;
            }

            set
            {
                _sceneData = value;
                _cachedSize = 0;
            }
        }

        public SceneEntry()
        {
        }

        public SceneEntry(byte[] data)
        {
            // Fills the fields from data on top of their defaults.
            Deserialize(data);
        }

        public int ComputeSize()
        {
            if (_cachedSize == 0)
            {
                _cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x8);
                _cachedSize += Encoding.WireFormat.ComputeVarint32Size(Id);
                _cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x10);
                _cachedSize += Encoding.WireFormat.ComputeVarint32Size(sceneId);
                // 0x1a is field 3 << 3 | wire type 2. The report's ComputeSize gives both the
                // varint prefix and the body length, so a 150-byte report adds 1 + 2 + 150 = 153.
                _cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x1a);
                _cachedSize += Encoding.WireFormat.ComputeVarint32Size(SceneData.ComputeSize());
                _cachedSize += SceneData.ComputeSize();
            }

            return _cachedSize;
        }

        public byte[] Serialize()
        {
            var stream = new System.IO.MemoryStream();
            var writer = new System.IO.BinaryWriter(stream);
            Serialize(writer);
            return stream.ToArray();
        }

        public void Serialize(System.IO.BinaryWriter output)
        {
            Encoding.WireFormat.WriteVarint32(output, 0x8);
            Encoding.WireFormat.WriteVarint32(output, Id);
            Encoding.WireFormat.WriteVarint32(output, 0x10);
            Encoding.WireFormat.WriteVarint32(output, sceneId);
            Encoding.WireFormat.WriteVarint32(output, 0x1a);
            // The prefix comes before the report bytes so that the reader knows where the report
            // ends.
            Encoding.WireFormat.WriteVarint32(output, SceneData.ComputeSize());
            SceneData.Serialize(output);
        }

        public void Deserialize(byte[] data)
        {
            var reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            Deserialize(reader, data.Length);
        }

        public void Deserialize(System.IO.BinaryReader input, int bound)
        {
            while (bound > 0)
            {
                int tag;
                // ReadVarint32 returns the number of bytes it consumed, and bound tracks the bytes
                // still unread.
                bound -= Encoding.WireFormat.ReadVarint32(input, out tag);
                byte field = (byte)(tag >> 3);
                int length;
                switch (field)
                {
                    case 1:
                        bound -= Encoding.WireFormat.ReadVarint32(input, out _id);
                        break;
                    case 2:
                        bound -= Encoding.WireFormat.ReadVarint32(input, out _sceneId);
                        break;
                    case 3:
                        bound -= Encoding.WireFormat.ReadVarint32(input, out length);
                        // A new report replaces any earlier one, so if field 3 appears twice only
                        // the last is kept.
                        _sceneData = new Protocol.Battle.BattleReport();
                        // The report reads only the prefixed number of bytes, which are then
                        // removed from this message's budget.
                        _sceneData.Deserialize(input, length);
                        bound -= length;
                        break;
                }
            }
        }
    }
}
