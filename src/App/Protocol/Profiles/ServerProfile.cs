/*
 * Holds a server profile (uid, server group, label and platform type) and encodes all four as
 * protocol-buffer fields 1 to 4, with no presence flags. Every setter clears the cached size so
 * ComputeSize recomputes, and WriteTo writes the fields in the same order that ComputeSize counts
 * them. MergeFrom overwrites any of the four fields it finds until the byte budget runs out.
 */
using System.IO;
namespace App.Protocol.Profiles
{
    public class ServerProfile : App.Protocol.MessageBase
    {
        /// <summary>
        /// Zero means not yet computed; each setter and property setter writes zero.
        /// </summary>
        private int __pb__cachedSize = 0;
        private int cUid;
        private int serverGroup;
        /// <summary>
        /// The only string field; with no presence flag, it is written on every encode whatever it
        /// holds.
        /// </summary>
        private string label;
        private int cPlatformType;

        public int uid
        {
            get
            {
                return cUid;
            }
            set
            {
                cUid = value;
                __pb__cachedSize = 0;
            }
        }

        public int GetServerGroup()
        {
            return serverGroup;
        }

        public void SetServerGroup(int value)
        {
            serverGroup = value;
            __pb__cachedSize = 0;
        }

        public string GetLabel()
        {
            return label;
        }

        public void SetLabel(string value)
        {
            label = value;
            __pb__cachedSize = 0;
        }

        /// <summary>
        /// platformType is a plain int, so any number passes through encode and decode unchanged.
        /// </summary>
        public int platformType
        {
            get
            {
                return cPlatformType;
            }
            set
            {
                cPlatformType = value;
                __pb__cachedSize = 0;
            }
        }

        public ServerProfile()
        {
        }

        public ServerProfile(byte[] data)
        {
            MergeFrom(data);
        }

        /// <summary>
        /// All four fields are always counted. Example: uid 1, group 2, a label of encoded size s
        /// and platform type 3 add 1+1, 1+1, 1+s and 1+1, for s + 7 bytes.
        /// </summary>
        public int ComputeSize()
        {
            if (__pb__cachedSize == 0)
            {
                __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size((1 << 3) | 0);
                __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size(uid);
                __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size((2 << 3) | 0);
                __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetServerGroup());
                // (3 << 3) | 2 = 26 marks the label as length-delimited.
                __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size((3 << 3) | 2);
                __pb__cachedSize += Encoding.WireFormat.ComputeStringSize(GetLabel());
                __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size((4 << 3) | 0);
                __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size(platformType);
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

        public void WriteTo(BinaryWriter _pb__encode_writer)
        {
            Encoding.WireFormat.WriteVarint32(_pb__encode_writer, (1 << 3) | 0);
            Encoding.WireFormat.WriteVarint32(_pb__encode_writer, uid);
            Encoding.WireFormat.WriteVarint32(_pb__encode_writer, (2 << 3) | 0);
            Encoding.WireFormat.WriteVarint32(_pb__encode_writer, GetServerGroup());
            Encoding.WireFormat.WriteVarint32(_pb__encode_writer, (3 << 3) | 2);
            Encoding.WireFormat.WriteString(_pb__encode_writer, GetLabel());
            Encoding.WireFormat.WriteVarint32(_pb__encode_writer, (4 << 3) | 0);
            Encoding.WireFormat.WriteVarint32(_pb__encode_writer, platformType);
        }

        public void MergeFrom(byte[] data)
        {
            BinaryReader _pb__decode_reader = new BinaryReader(new MemoryStream(data));
            MergeFrom(_pb__decode_reader, data.Length);
        }

        /// <summary>
        /// No field has a flag, so after a merge a decoded zero cannot be told apart from a field
        /// that was absent from the input.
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
                        _pb__decode_length -= Encoding.WireFormat.ReadVarint32(_pb__decode_reader, out cUid);
                        break;
                    case 2: 
                        _pb__decode_length -= Encoding.WireFormat.ReadVarint32(_pb__decode_reader, out serverGroup);
                        break;
                    case 3: 
                        _pb__decode_length -= Encoding.WireFormat.ReadString(_pb__decode_reader, out label);
                        break;
                    case 4: 
                        _pb__decode_length -= Encoding.WireFormat.ReadVarint32(_pb__decode_reader, out cPlatformType);
                        break;
                }
            }
        }
    }
}
