/*
 * Represents login details (a name, an optional alias and token, and an optional client kind) as a
 * protocol-buffer message with size, encode and decode methods. Name is always encoded as field 1.
 * Alias, token and client kind are encoded as fields 2, 3 and 5 only once they are set or decoded,
 * and field 4 is never written here. MergeFrom reads fields until its byte budget runs out and
 * skips unrecognized ones inline by wire type so the remaining bytes stay aligned. Setters reset
 * the cached size that ComputeSize rebuilds.
 */
using System.IO;
namespace App.Protocol.Login
{
    public class LoginDetails : App.Protocol.MessageBase
    {
        public enum ClientType
        {
            Web = 1,
            iOS = 2,
            Android = 3
        }
        /// <summary>
        /// Zero marks the size as not computed; each setter writes zero.
        /// </summary>
        private int __pb__cachedSize = 0;
        private string cName;
        /// <summary>
        /// Alias and token start as empty strings, so their getters return "" rather than null
        /// before anything is set; while the flags are false, both are still left out of the
        /// output.
        /// </summary>
        private string cAlias = "";
        private bool hasCAlias = false;
        private string cToken = "";
        private bool hasCToken = false;
        /// <summary>
        /// Android is what GetClientKind returns before a value is set or decoded; it is not
        /// written while hasClientKind is false.
        /// </summary>
        private LoginDetails.ClientType clientKind = LoginDetails.ClientType.Android;
        private bool hasClientKind = false;

        public string GetName()
        {
            return cName;
        }

        public void SetName(string value)
        {
            // Name has no presence flag, so it is encoded on every write.
            cName = value;
            __pb__cachedSize = 0;
        }

        public string GetAlias()
        {
            return cAlias;
        }

        public void SetAlias(string value)
        {
            cAlias = value;
            hasCAlias = true;
            __pb__cachedSize = 0;
        }

        public string GetToken()
        {
            return cToken;
        }

        public void SetToken(string value)
        {
            cToken = value;
            hasCToken = true;
            __pb__cachedSize = 0;
        }

        /// <summary>
        /// 客户端类型
        /// </summary>
        public LoginDetails.ClientType GetClientKind()
        {
            return clientKind;
        }

        public void SetClientKind(LoginDetails.ClientType value)
        {
            clientKind = value;
            hasClientKind = true;
            __pb__cachedSize = 0;
        }
        
        public LoginDetails()
        {
        }
        
        public LoginDetails(byte[] data)
        {
            MergeFrom(data);
        }
        
        /// <summary>
        /// Client kind uses field number 5, tag (5 &lt;&lt; 3) | 0 = 40, one byte. The order of
        /// fields here must match WriteTo.
        /// </summary>
        public int ComputeSize()
        {
            if (__pb__cachedSize == 0)
            {
                __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size((1 << 3) | 2);
                __pb__cachedSize += Encoding.WireFormat.ComputeStringSize(GetName());
                if (hasCAlias == true)
                {
                    __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size((2 << 3) | 2);
                    __pb__cachedSize += Encoding.WireFormat.ComputeStringSize(GetAlias());
                }
                if (hasCToken == true)
                {
                    __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size((3 << 3) | 2);
                    __pb__cachedSize += Encoding.WireFormat.ComputeStringSize(GetToken());
                }
                if (hasClientKind == true)
                {
                    __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size((5 << 3) | 0);
                    __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size((int) GetClientKind());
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
        /// Writes each present field as its tag followed by its value, in ascending field order.
        /// </summary>
        public void WriteTo(BinaryWriter _pb__encode_writer)
        {
            Encoding.WireFormat.WriteVarint32(_pb__encode_writer, (1 << 3) | 2);
            Encoding.WireFormat.WriteString(_pb__encode_writer, GetName());
            if (hasCAlias == true)
            {
                Encoding.WireFormat.WriteVarint32(_pb__encode_writer, (2 << 3) | 2);
                Encoding.WireFormat.WriteString(_pb__encode_writer, GetAlias());
            }
            if (hasCToken == true)
            {
                Encoding.WireFormat.WriteVarint32(_pb__encode_writer, (3 << 3) | 2);
                Encoding.WireFormat.WriteString(_pb__encode_writer, GetToken());
            }
            if (hasClientKind == true)
            {
                Encoding.WireFormat.WriteVarint32(_pb__encode_writer, (5 << 3) | 0);
                Encoding.WireFormat.WriteVarint32(_pb__encode_writer, (int) GetClientKind());
            }
        }
        
        public void MergeFrom(byte[] data)
        {
            BinaryReader _pb__decode_reader = new BinaryReader(new MemoryStream(data));
            MergeFrom(_pb__decode_reader, data.Length);
        }
        
        /// <summary>
        /// Decoded values overwrite the current ones and set presence flags, which are never
        /// cleared here.
        /// </summary>
        public void MergeFrom(BinaryReader _pb__decode_reader, int _pb__decode_length)
        {
            while (_pb__decode_length > 0)
            {
                int _pb__decode_fieldID;
                _pb__decode_length -= Encoding.WireFormat.ReadVarint32(_pb__decode_reader, out _pb__decode_fieldID);
                int _pb__decode_fieldNumber = _pb__decode_fieldID >> 3;
                switch (_pb__decode_fieldNumber)
                {
                    case 1: 
                        _pb__decode_length -= Encoding.WireFormat.ReadString(_pb__decode_reader, out cName);
                        break;
                    case 2: 
                        _pb__decode_length -= Encoding.WireFormat.ReadString(_pb__decode_reader, out cAlias);
                        hasCAlias = true;
                        break;
                    case 3: 
                        _pb__decode_length -= Encoding.WireFormat.ReadString(_pb__decode_reader, out cToken);
                        hasCToken = true;
                        break;
                    case 5: 
                        int val_clientKind;
                        _pb__decode_length -= Encoding.WireFormat.ReadVarint32(_pb__decode_reader, out val_clientKind);
                        // The raw int is cast without a check, so an out-of-range number such as 7
                        // is stored as ClientType 7.
                        clientKind = (LoginDetails.ClientType) val_clientKind;
                        hasClientKind = true;
                        break;
                    default:
                        // An unknown field's value is skipped by its wire type.
                        int wireType = _pb__decode_fieldID & 7;
                        // For wire type 0 the varint value itself is consumed and skipped is then
                        // reset to 0. For wire type 2 the varint read is a length, and that many
                        // bytes follow. Example: a length-delimited unknown field with a one-byte
                        // length of 4 subtracts 1, then reads and subtracts 4.
                        int skipped = 0;
                        if (wireType == 0 || wireType == 2)
                            _pb__decode_length -= Encoding.WireFormat.ReadVarint32(_pb__decode_reader, out skipped);
                        // Wire types 1 and 5 are fixed-width, so they skip 8 and 4 bytes; wire
                        // type 0 needs nothing more after its varint, and other types skip
                        // nothing.
                        skipped = wireType == 2 ? skipped : wireType == 1 ? 8 : wireType == 5 ? 4 : 0;
                        _pb__decode_reader.ReadBytes(skipped);
                        _pb__decode_length -= skipped;
                        break;
                }
            }
        }
    }
}
