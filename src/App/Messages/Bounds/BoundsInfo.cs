/*
 * Holds three integers and converts them to and from a tagged varint byte layout. Serialize writes
 * each field as a tag varint followed by a value varint, in the order left, top, result.
 * ComputeSize predicts that byte count and caches it until a setter clears it. Deserialize walks
 * tags until the byte budget runs out and routes each value by its field number.
 */
using System.IO;
namespace App.Messages.Bounds
{
    public class BoundsInfo : global::App.Protocol.MessageBase
    {
        private int _left = default(int);
        private int _top = default(int);
        private int _result = default(int);
        /// <summary>
        /// Zero means the size must be recomputed, and every setter resets it to zero. A computed
        /// size counts three tags, so it never stays at zero.
        /// </summary>
        private int _cachedSize = 0;
        public int GetLeft()
        {
            return _left;
        }
        public void SetLeft(int value)
        {
            _left = value;
            _cachedSize = 0;
        }
        public int GetTop()
        {
            return _top;
        }
        public void SetTop(int value)
        {
            _top = value;
            _cachedSize = 0;
        }
        public int result
        {
            get { return _result; }
            set { _result = value; _cachedSize = 0; }
        }
        public BoundsInfo() : base()
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
        }
        public BoundsInfo(byte[] data) : base()
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            Deserialize(data);
        }

        public int ComputeSize()
        {
            if (_cachedSize == 0)
            {
                _cachedSize = 0;
                // Each tag is the field number shifted left by three, so 8, 16 and 24 decode to
                // fields 1, 2 and 3 in Deserialize. With Left = 1, Top = 2 and result = 3, each
                // varint is one byte and the total is 6.
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(8);
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(GetLeft());
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(16);
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(GetTop());
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(24);
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(result);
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
        /// <summary>
        /// Writes the same six varints in the same order that ComputeSize counts, so the two
        /// methods must change together.
        /// </summary>
        public void Serialize(BinaryWriter writer)
        {

            global::Encoding.WireFormat.WriteVarint32(writer, 8);
            global::Encoding.WireFormat.WriteVarint32(writer, GetLeft());
            global::Encoding.WireFormat.WriteVarint32(writer, 16);
            global::Encoding.WireFormat.WriteVarint32(writer, GetTop());
            global::Encoding.WireFormat.WriteVarint32(writer, 24);
            global::Encoding.WireFormat.WriteVarint32(writer, result);
        }
        public void Deserialize(byte[] data)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            Deserialize(reader, data.Length);
        }
        /// <summary>
        /// total is the number of bytes this message occupies. Each read subtracts the bytes it
        /// consumed, and the loop ends once the count reaches zero or below.
        /// </summary>
        public void Deserialize(BinaryReader strBuf_r, int total)
        {

            while (total > 0)
            {
                int stag;
                total -= global::Encoding.WireFormat.ReadVarint32(strBuf_r, out stag);
                // The case is chosen by the bits above the low three; the low bits are not
                // checked.
                byte type = (byte)(stag >> 3);
                byte type_h = type;
                switch (type_h)
                {
                    case 1:
                        total -= global::Encoding.WireFormat.ReadVarint32(strBuf_r, out _left);
                        break;
                    case 2:
                        total -= global::Encoding.WireFormat.ReadVarint32(strBuf_r, out _top);
                        break;
                    case 3:
                        total -= global::Encoding.WireFormat.ReadVarint32(strBuf_r, out _result);
                        break;
                }
            }
        }

    }
}
