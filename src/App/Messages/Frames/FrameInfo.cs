/*
 * Packs an index, a nested PartyMember and an optional level into a tagged varint byte layout. The
 * frame is written as a length-delimited block: tag 18, then the member's own ComputeSize, then
 * the member's bytes. Deserialize reads that length back and lets the member read exactly that
 * many bytes. The level has a presence flag, so it is written only after SetLevel or after field 3
 * has been read; otherwise readers see the constructor default of 1.
 */
using System.IO;
namespace App.Messages.Frames
{
    public class FrameInfo : global::App.Protocol.MessageBase
    {
        private int _index = default(int);
        private int _cachedSize = 0;
        public int GetIndex()
        {
            return _index;
        }
        public void SetIndex(int value)
        {
            _index = value;
            _cachedSize = 0;
        }
        private global::Game.Members.PartyMember _frame = null;
        public global::Game.Members.PartyMember GetFrame()
        {
            return _frame;
        }
        public void SetFrame(global::Game.Members.PartyMember value)
        {
            _frame = value;
            _cachedSize = 0;
        }
        private int _level = default(int);
        /// <summary>
        /// Set by SetLevel and by reading field 3, and never cleared here, so once it is set the
        /// level is always written.
        /// </summary>
        private bool _hasLevel = false;
        public int GetLevel()
        {
            return _level;
        }
        public void SetLevel(int value)
        {
            _level = value;
            _hasLevel = true;
            _cachedSize = 0;
        }
        public FrameInfo() : base()
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            // This is the default level when field 3 is absent. Because _hasLevel stays false,
            // Serialize does not write this 1.
            _level = 1;
        }
        public FrameInfo(byte[] data) : base()
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            _level = 1;
            Deserialize(data);
        }

        public int ComputeSize()
        {
            if (_cachedSize == 0)
            {
                _cachedSize = 0;
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(8);
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(GetIndex());
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(18);
                // A frame must be set before sizing, because GetFrame() is dereferenced without a
                // null check. A 20-byte member adds 1 tag byte + 1 length byte + 20 = 22 bytes.
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(GetFrame().ComputeSize());
                _cachedSize += GetFrame().ComputeSize();
                if (_hasLevel)
                {
                    _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(24);
                    _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(GetLevel());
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
            global::Encoding.WireFormat.WriteVarint32(writer, GetIndex());
            global::Encoding.WireFormat.WriteVarint32(writer, 18);
            // The length prefix must equal the byte count that the member's Serialize writes next,
            // since Deserialize hands exactly that many bytes to the member.
            global::Encoding.WireFormat.WriteVarint32(writer, GetFrame().ComputeSize());
            GetFrame().Serialize(writer);
            if (_hasLevel)
            {
                global::Encoding.WireFormat.WriteVarint32(writer, 24);
                global::Encoding.WireFormat.WriteVarint32(writer, GetLevel());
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
                            total -= global::Encoding.WireFormat.ReadVarint32(strBuf_r, out _index);
                        }
                        break;
                    case 2:
                        {
                            // The length varint is read first, then a fresh member is built and
                            // reads its share. After that, the outer count drops by the same
                            // length.
                            total -= global::Encoding.WireFormat.ReadVarint32(strBuf_r, out objectLength); _frame = new global::Game.Members.PartyMember();
                            _frame.Deserialize(strBuf_r, objectLength);
                            total -= objectLength;
                        }
                        break;
                    case 3:
                        {
                            total -= global::Encoding.WireFormat.ReadVarint32(strBuf_r, out _level);
                            _hasLevel = true;
                        }
                        break;
                }
            }
        }

    }
}
