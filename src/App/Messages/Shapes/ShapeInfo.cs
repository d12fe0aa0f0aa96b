/*
 * Encodes a code, a required nested GameEvent and an optional Batch2 as tagged varints. The code
 * is field 1, and the GameEvent is length-delimited field 2, prefixed by its ComputeSize. The
 * Batch2 is length-delimited field 3, prefixed by its GetSerializedSize, and it is written only
 * when _hasTexture is set by SetTexture or by reading field 3. ComputeSize mirrors Serialize step
 * for step and caches the result until a setter clears it.
 */
using System.IO;
namespace App.Messages.Shapes
{
    public class ShapeInfo : global::App.Protocol.MessageBase
    {
        private int _code = default(int);
        private int _cachedSize = 0;
        public int GetCode()
        {
            return _code;
        }
        public void SetCode(int value)
        {
            _code = value;
            _cachedSize = 0;
        }
        /// <summary>
        /// Null until it is set or read. Sizing and writing dereference GetStyle() without a check,
        /// so a style must be present first.
        /// </summary>
        private global::Game.Events.GameEvent _style = null;
        public global::Game.Events.GameEvent GetStyle()
        {
            return _style;
        }
        public void SetStyle(global::Game.Events.GameEvent value)
        {
            _style = value;
            _cachedSize = 0;
        }
        private global::Batches.Batch2 _texture = null;
        /// <summary>
        /// This is the presence flag for field 3. Nothing here resets it to false, so once a
        /// texture has been set it is always written.
        /// </summary>
        private bool _hasTexture = false;
        public global::Batches.Batch2 GetTexture()
        {
            return _texture;
        }
        public void SetTexture(global::Batches.Batch2 value)
        {
            _texture = value;
            _hasTexture = true;
            _cachedSize = 0;
        }
        public ShapeInfo() : base()
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
        }
        public ShapeInfo(byte[] data) : base()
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
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(GetCode());
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(18);
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(GetStyle().ComputeSize());
                _cachedSize += GetStyle().ComputeSize();
                // Texture bytes are counted only under the same flag that Serialize checks, so a
                // shape without a texture consists of fields 1 and 2 alone.
                if (_hasTexture)
                {
                    _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(26);
                    // Batch2 reports its size through GetSerializedSize, and that value both sizes
                    // the prefix and is added as the body. For example, 30 bytes gives 1 + 1 + 30
                    // = 32.
                    _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(GetTexture().GetSerializedSize());
                    _cachedSize += GetTexture().GetSerializedSize();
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
            global::Encoding.WireFormat.WriteVarint32(writer, GetCode());
            global::Encoding.WireFormat.WriteVarint32(writer, 18);
            global::Encoding.WireFormat.WriteVarint32(writer, GetStyle().ComputeSize());
            GetStyle().Serialize(writer);
            if (_hasTexture)
            {
                global::Encoding.WireFormat.WriteVarint32(writer, 26);
                // The prefix must equal what Batch2.Serialize writes next, because Deserialize
                // gives the Batch2 exactly that many bytes.
                global::Encoding.WireFormat.WriteVarint32(writer, GetTexture().GetSerializedSize());
                GetTexture().Serialize(writer);
            }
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
                            total -= global::Encoding.WireFormat.ReadVarint32(strBuf_r, out _code);
                        }
                        break;
                    case 2:
                        {
                            total -= global::Encoding.WireFormat.ReadVarint32(strBuf_r, out objectLength); _style = new global::Game.Events.GameEvent();
                            _style.Deserialize(strBuf_r, objectLength);
                            total -= objectLength;
                        }
                        break;
                    case 3:
                        {
                            // Reading field 3 builds a new Batch2 and sets _hasTexture, so a
                            // decoded shape writes its texture again when it is serialized.
                            total -= global::Encoding.WireFormat.ReadVarint32(strBuf_r, out objectLength); _texture = new global::Batches.Batch2();
                            _texture.Deserialize(strBuf_r, objectLength);
                            total -= objectLength;
                            _hasTexture = true;
                        }
                        break;
                }
            }

        }

    }
}
