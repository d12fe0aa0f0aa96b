/*
 * Holds four integers (major, normal, patch and build) as fields 1 to 4 and converts them to and
 * from varint tag/value pairs. Every setter, including the set accessor of normal, zeroes
 * cachedSize so ComputeSize recounts. WriteTo writes all four fields, even zeros, in the same
 * order ComputeSize measures. MergeFrom overwrites whichever of the four fields appear in the
 * input.
 */
using System.Linq;
namespace Messages.Header
{
    public class RecordHeader : MessageBase
    {
        /// <summary>
        /// 0 means the size must be recomputed. A computed size is at least 8 bytes (four one-byte
        /// tags and four values of at least one byte each), so it never equals that marker.
        /// </summary>
        private int cachedSize;
        private int major;
        private int normalValue;
        private int patch;
        private int build;
        public int GetMajor()
        {
            return major;
        }
        public void SetMajor(int value)
        {
            major = value;
            cachedSize = 0;
        }
        /// <summary>
        /// Exposed as a property rather than a Get/Set pair; it reads and writes normalValue, which
        /// MergeFrom fills directly for field 2.
        /// </summary>
        public int normal
        {
            get
            {
                return normalValue;
            }
            set
            {
                normalValue = value;
                cachedSize = 0;
            }
        }
        public int GetPatch()
        {
            return patch;
        }
        public void SetPatch(int value)
        {
            patch = value;
            cachedSize = 0;
        }
        public int GetBuild()
        {
            return build;
        }
        public void SetBuild(int value)
        {
            build = value;
            cachedSize = 0;
        }
        public RecordHeader()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }
        public RecordHeader(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            MergeFrom(data);
        }
        /// <summary>
        /// Major 1, normal 2, patch 300 and build 0 give 1+1 + 1+1 + 1+2 + 1+1 = 9 bytes.
        /// </summary>
        public int ComputeSize()
        {
            if (cachedSize == 0)
            {
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetMajor());
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(normal);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetPatch());
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(32);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetBuild());
            }
            return cachedSize;
        }
        public byte[] ToByteArray()
        {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
            WriteTo(writer);
            return stream.ToArray();
        }
        public void WriteTo(System.IO.BinaryWriter writer)
        {
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, GetMajor());
            Encoding.WireFormat.WriteVarint32(writer, 16);
            Encoding.WireFormat.WriteVarint32(writer, normal);
            Encoding.WireFormat.WriteVarint32(writer, 24);
            Encoding.WireFormat.WriteVarint32(writer, GetPatch());
            Encoding.WireFormat.WriteVarint32(writer, 32);
            Encoding.WireFormat.WriteVarint32(writer, GetBuild());
        }
        public void MergeFrom(byte[] data)
        {
            System.IO.BinaryReader readBuffer = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            MergeFrom(readBuffer, data.Length);
        }
        /// <summary>
        /// Each case reads straight into the backing field, so decoded values go in without passing
        /// through the setters.
        /// </summary>
        public void MergeFrom(System.IO.BinaryReader reader, int remaining)
        {
            while (remaining > 0)
            {
                int tag;
                remaining -= Encoding.WireFormat.ReadVarint32(reader, out tag);
                // The field number is the tag without its three wire-type bits; tag 24 gives field
                // 3.
                byte field = (byte)(tag >> 3);
                switch (field)
                {
                    case 1:
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out major);
                        break;
                    case 2:
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out normalValue);
                        break;
                    case 3:
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out patch);
                        break;
                    case 4:
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out build);
                        break;
                }
            }
        }
    }
}
