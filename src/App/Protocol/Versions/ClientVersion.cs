/*
 * Describes a client version as major, minor and revision numbers plus an optional platform id and
 * an optional extra string, encoded as protocol-buffer fields 1 to 5. The three numbers are always
 * written as varints; platform id and extra are written only when their flags have been set by a
 * setter or by decoding. Setters clear the cached size so ComputeSize recounts, and WriteTo must
 * follow the same order and checks. MergeFrom overwrites whatever fields the input holds until its
 * byte budget is used.
 */
using System.IO;
namespace App.Protocol.Versions
{
    public class ClientVersion : App.Protocol.MessageBase
    {
        /// <summary>
        /// Zero marks the size as not computed; each setter writes zero.
        /// </summary>
        private int __pb__cachedSize = 0;
        /// <summary>
        /// The three version numbers have no presence flags and are encoded even when they are
        /// zero.
        /// </summary>
        private int versionMajor;
        private int versionMinor;
        private int revision;
        /// <summary>
        /// Set by the platformID setter or by decoding field 4, and never cleared.
        /// </summary>
        private bool hasCPlatformID = false;
        /// <summary>
        /// Null until set or decoded; while the flag is false it is not encoded.
        /// </summary>
        private string cPlatformID;
        private bool hasCExtra = false;
        /// <summary>
        /// Like the platform id, it stays null and unencoded until SetExtra runs or field 5 is
        /// decoded.
        /// </summary>
        private string cExtra;

        public int GetVersionMajor()
        {
            return versionMajor;
        }

        public void SetVersionMajor(int value)
        {
            versionMajor = value;
            __pb__cachedSize = 0;
        }

        public int GetVersionMinor()
        {
            return versionMinor;
        }

        public void SetVersionMinor(int value)
        {
            versionMinor = value;
            __pb__cachedSize = 0;
        }

        public int GetRevision()
        {
            return revision;
        }

        public void SetRevision(int value)
        {
            revision = value;
            __pb__cachedSize = 0;
        }
        
        public string platformID
        {
            get
            {
                return cPlatformID;
            }
            set
            {
                // Any assignment marks the field present, so it is encoded from then on.
                cPlatformID = value;
                hasCPlatformID = true;
                __pb__cachedSize = 0;
            }
        }

        public string GetExtra()
        {
            return cExtra;
        }

        public void SetExtra(string value)
        {
            cExtra = value;
            hasCExtra = true;
            __pb__cachedSize = 0;
        }
        
        public ClientVersion()
        {
        }
        
        public ClientVersion(byte[] data)
        {
            MergeFrom(data);
        }
        
        /// <summary>
        /// Example: version 1.2.3 with no platform id or extra gives tags 8, 16 and 24 and values
        /// 1, 2 and 3, one byte each, six bytes in all.
        /// </summary>
        public int ComputeSize()
        {
            if (__pb__cachedSize == 0)
            {
                __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size((1 << 3) | 0);
                __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetVersionMajor());
                __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size((2 << 3) | 0);
                __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetVersionMinor());
                __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size((3 << 3) | 0);
                __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetRevision());
                if (hasCPlatformID == true)
                {
                    // (4 << 3) | 2 = 34 makes the platform id a length-delimited field.
                    __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size((4 << 3) | 2);
                    __pb__cachedSize += Encoding.WireFormat.ComputeStringSize(platformID);
                }
                if (hasCExtra == true)
                {
                    __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size((5 << 3) | 2);
                    __pb__cachedSize += Encoding.WireFormat.ComputeStringSize(GetExtra());
                }
            }
            return __pb__cachedSize;
        }
        
        public byte[] ToByteArray()
        {
            MemoryStream _pb__encode_stream = new MemoryStream();
            BinaryWriter _pb__encode_writer = new BinaryWriter(_pb__encode_stream);
            WriteTo(_pb__encode_writer);
            return _pb__encode_stream.ToArray();
        }
        
        /// <summary>
        /// Writes the three numbers first, then the optional strings in field order, matching the
        /// checks in ComputeSize.
        /// </summary>
        public void WriteTo(BinaryWriter _pb__encode_writer)
        {
            Encoding.WireFormat.WriteVarint32(_pb__encode_writer, (1 << 3) | 0);
            Encoding.WireFormat.WriteVarint32(_pb__encode_writer, GetVersionMajor());
            Encoding.WireFormat.WriteVarint32(_pb__encode_writer, (2 << 3) | 0);
            Encoding.WireFormat.WriteVarint32(_pb__encode_writer, GetVersionMinor());
            Encoding.WireFormat.WriteVarint32(_pb__encode_writer, (3 << 3) | 0);
            Encoding.WireFormat.WriteVarint32(_pb__encode_writer, GetRevision());
            if (hasCPlatformID == true)
            {
                Encoding.WireFormat.WriteVarint32(_pb__encode_writer, (4 << 3) | 2);
                Encoding.WireFormat.WriteString(_pb__encode_writer, platformID);
            }
            if (hasCExtra == true)
            {
                Encoding.WireFormat.WriteVarint32(_pb__encode_writer, (5 << 3) | 2);
                Encoding.WireFormat.WriteString(_pb__encode_writer, GetExtra());
            }
        }
        
        /// <summary>
        /// The array length becomes the budget, so an empty array reads nothing and leaves the
        /// object unchanged.
        /// </summary>
        public void MergeFrom(byte[] data)
        {
            BinaryReader _pb__decode_reader = new BinaryReader(new MemoryStream(data));
            MergeFrom(_pb__decode_reader, data.Length);
        }
        
        /// <summary>
        /// Each field found replaces the current value. Fields 4 and 5 also set their flags, so a
        /// later WriteTo includes them.
        /// </summary>
        public void MergeFrom(BinaryReader _pb__decode_reader, int _pb__decode_length)
        {
            while (_pb__decode_length > 0)
            {
                int _pb__decode_fieldID;
                _pb__decode_length -= Encoding.WireFormat.ReadVarint32(_pb__decode_reader, out _pb__decode_fieldID);
                byte _pb__decode_fieldNumber = (byte) (_pb__decode_fieldID >> 3);
                switch (_pb__decode_fieldNumber)
                {
                    case 1: 
                        _pb__decode_length -= Encoding.WireFormat.ReadVarint32(_pb__decode_reader, out versionMajor);
                        break;
                    case 2: 
                        _pb__decode_length -= Encoding.WireFormat.ReadVarint32(_pb__decode_reader, out versionMinor);
                        break;
                    case 3: 
                        _pb__decode_length -= Encoding.WireFormat.ReadVarint32(_pb__decode_reader, out revision);
                        break;
                    case 4: 
                        _pb__decode_length -= Encoding.WireFormat.ReadString(_pb__decode_reader, out cPlatformID);
                        hasCPlatformID = true;
                        break;
                    case 5: 
                        _pb__decode_length -= Encoding.WireFormat.ReadString(_pb__decode_reader, out cExtra);
                        hasCExtra = true;
                        break;
                }
            }
        }
    }
}
