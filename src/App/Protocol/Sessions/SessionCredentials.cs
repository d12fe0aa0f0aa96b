/*
 * Holds a name, an optional session and an optional uid as protocol-buffer fields 1 to 3, with
 * size, encode and decode methods. Name is always encoded; session and uid are encoded only after
 * being set or decoded. MergeFrom clears the cached size, decodes fields until its budget is
 * spent, and hands unknown field numbers to SkipField so later fields stay aligned.
 */
using System.IO;
namespace App.Protocol.Sessions
{
    public class SessionCredentials : App.Protocol.MessageBase
    {
        /// <summary>
        /// Zero means not yet computed; setters and MergeFrom reset it.
        /// </summary>
        private int __pb__cachedSize = 0;
        private string cName;
        /// <summary>
        /// Starts empty so the getter returns "" before a value is set, but it is written only once
        /// hasCSession is true.
        /// </summary>
        private string cSession = "";
        private bool hasCSession = false;
        private int cUid;
        private bool hasCUid = false;

        public string GetName()
        {
            return cName;
        }

        public void SetName(string value)
        {
            cName = value;
            __pb__cachedSize = 0;
        }
        
        public string session
        {
            get
            {
                return cSession;
            }
            set
            {
                cSession = value;
                hasCSession = true;
                __pb__cachedSize = 0;
            }
        }
        
        public int uid
        {
            get
            {
                return cUid;
            }
            set
            {
                // Setting uid, even to 0, marks it present so the field is written.
                cUid = value;
                hasCUid = true;
                __pb__cachedSize = 0;
            }
        }
        
        public SessionCredentials()
        {
            cSession = "";
        }
        
        /// <summary>
        /// The empty session is assigned before merging, so input without field 2 leaves the
        /// session empty.
        /// </summary>
        public SessionCredentials(byte[] data)
        {
            cSession = "";
            MergeFrom(data);
        }
        
        /// <summary>
        /// Example: a name alone gives tag 10 in one byte plus the name's string size, and a uid of
        /// 300 would add tag 24 and a two-byte varint.
        /// </summary>
        public int ComputeSize()
        {
            if (__pb__cachedSize == 0)
            {
                __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size((1 << 3) | 2);
                __pb__cachedSize += Encoding.WireFormat.ComputeStringSize(GetName());
                if (hasCSession == true)
                {
                    __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size((2 << 3) | 2);
                    __pb__cachedSize += Encoding.WireFormat.ComputeStringSize(session);
                }
                if (hasCUid == true)
                {
                    __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size((3 << 3) | 0);
                    __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size(uid);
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
        
        public void WriteTo(BinaryWriter _pb__encode_writer)
        {
            Encoding.WireFormat.WriteVarint32(_pb__encode_writer, (1 << 3) | 2);
            Encoding.WireFormat.WriteString(_pb__encode_writer, GetName());
            if (hasCSession == true)
            {
                Encoding.WireFormat.WriteVarint32(_pb__encode_writer, (2 << 3) | 2);
                Encoding.WireFormat.WriteString(_pb__encode_writer, session);
            }
            if (hasCUid == true)
            {
                Encoding.WireFormat.WriteVarint32(_pb__encode_writer, (3 << 3) | 0);
                Encoding.WireFormat.WriteVarint32(_pb__encode_writer, uid);
            }
        }
        
        public void MergeFrom(byte[] data)
        {
            BinaryReader _pb__decode_reader = new BinaryReader(new MemoryStream(data));
            MergeFrom(_pb__decode_reader, data.Length);
        }
        
        public void MergeFrom(BinaryReader _pb__decode_reader, int _pb__decode_length)
        {
            // Resetting the cache up front makes ComputeSize recount after the decoded values
            // replace the old ones.
            __pb__cachedSize = 0;
            while (_pb__decode_length > 0)
            {
                int _pb__decode_fieldID;
                _pb__decode_length -= Encoding.WireFormat.ReadVarint32(_pb__decode_reader, out _pb__decode_fieldID);
                byte _pb__decode_fieldNumber = (byte) (_pb__decode_fieldID >> 3);
                switch (_pb__decode_fieldNumber)
                {
                    case 1: 
                        _pb__decode_length -= Encoding.WireFormat.ReadString(_pb__decode_reader, out cName);
                        break;
                    case 2: 
                        _pb__decode_length -= Encoding.WireFormat.ReadString(_pb__decode_reader, out cSession);
                        hasCSession = true;
                        break;
                    case 3: 
                        _pb__decode_length -= Encoding.WireFormat.ReadVarint32(_pb__decode_reader, out cUid);
                        hasCUid = true;
                        break;
                    default:
                        // Field numbers other than 1 to 3 are consumed by wire type, and the bytes
                        // used are taken off the budget.
                        _pb__decode_length -= SkipField(_pb__decode_reader, _pb__decode_fieldID & 7);
                        break;
                }
            }
        }

        /// <summary>
        /// Consumes one value of the given wire type and returns the bytes used; wire types without
        /// a case consume nothing and return 0.
        /// </summary>
        private static int SkipField(BinaryReader reader, int wireType)
        {
            switch (wireType)
            {
                case 0:
                    // The do-while counts each byte as it reads it and stops after the first byte
                    // whose high bit is clear: 0xAC 0x02 gives 2.
                    int count = 0;
                    byte b;
                    do
                    {
                        b = reader.ReadByte();
                        count++;
                    } while ((b & 0x80) != 0);
                    return count;
                case 1:
                    reader.ReadBytes(8);
                    return 8;
                case 2:
                    int len;
                    // The result covers both the length prefix and the bytes that follow it: a
                    // one-byte prefix of 3 gives 4.
                    int headerSize = Encoding.WireFormat.ReadVarint32(reader, out len);
                    reader.ReadBytes(len);
                    return headerSize + len;
                case 5:
                    reader.ReadBytes(4);
                    return 4;
                default:
                    return 0;
            }
        }
    }
}
