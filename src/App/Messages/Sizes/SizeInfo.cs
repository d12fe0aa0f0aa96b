/*
 * Encodes two integers, major and minor, as fields 1 and 2 in tagged varint form, and reads them
 * back the same way. Both are always written, so the size is four varints, which ComputeSize
 * caches until SetMajor or the Minor setter clears it.
 */
using System.IO;
namespace App.Messages.Sizes
{
    public class SizeInfo : global::App.Protocol.MessageBase
    {
        private int _major = default(int);
        private int _cachedSize = 0;
        public int GetMajor()
        {
            return _major;
        }
        public void SetMajor(int value)
        {
            _major = value;
            _cachedSize = 0;
        }
        private int _minor = default(int);
        /// <summary>
        /// Minor is a property while major uses Get/Set methods, and both reset the cached size
        /// when written.
        /// </summary>
        public int Minor
        {
            get { return _minor; }
            set { _minor = value; _cachedSize = 0; }
        }
        public SizeInfo() : base()
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
        }
        public SizeInfo(byte[] data) : base()
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            Deserialize(data);
        }
        public int ComputeSize()
        {
            if (_cachedSize == 0)
            {
                _cachedSize = 0;
                // With major 2 and minor 7, every varint is one byte, giving a total of 4. Values
                // of 128 or more take extra bytes under base-128 varints.
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(8);
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(GetMajor());
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(16);
                _cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(Minor);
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
            global::Encoding.WireFormat.WriteVarint32(writer, GetMajor());
            global::Encoding.WireFormat.WriteVarint32(writer, 16);
            global::Encoding.WireFormat.WriteVarint32(writer, Minor);
        }
        public void Deserialize(byte[] data)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            Deserialize(reader, data.Length);
        }
        /// <summary>
        /// Reads until all total bytes are used up. Tags 8 and 16 shift down to cases 1 and 2, and
        /// the values go straight into the backing fields without clearing the cache.
        /// </summary>
        public void Deserialize(BinaryReader strBuf_r, int total)
        {

            while (total > 0)
            {
                int stag;
                total -= global::Encoding.WireFormat.ReadVarint32(strBuf_r, out stag);
                byte type = (byte)(stag >> 3);
                byte type_h = type;
                switch (type_h)
                {
                    case 1:
                        total -= global::Encoding.WireFormat.ReadVarint32(strBuf_r, out _major);
                        break;
                    case 2:
                        total -= global::Encoding.WireFormat.ReadVarint32(strBuf_r, out _minor);
                        break;
                }
            }
        }

    }
}
