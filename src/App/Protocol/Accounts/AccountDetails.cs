/*
 * Holds an account record made of a name, an optional alias and token, a version, a client kind
 * and a region, and converts it to and from protocol-buffer wire bytes. Each setter stores a
 * value, marks an optional field present and clears the cached size. ComputeSize and WriteTo then
 * walk the same six fields in the same order, so the size one reports and the bytes the other
 * writes must stay in step. MergeFrom reads tagged fields into the same backing fields until its
 * byte budget is spent, and hands unknown fields to SkipField. Name has no presence flag and is
 * always encoded; the other five are encoded only after being set or decoded.
 */
using System.IO;
namespace App.Protocol.Accounts
{
    public class AccountDetails : App.Protocol.MessageBase
    {
        public enum ClientType
        {
            Web = 1,
            iOS = 2,
            Android = 3
        }
        /// <summary>
        /// Zero means the size has not been computed yet, and every setter writes zero so the next
        /// ComputeSize call recounts. A computed size is never zero, because the name tag alone
        /// adds a byte.
        /// </summary>
        private int __pb__cachedSize = 0;
        private string cName;
        private string cAlias;
        /// <summary>
        /// Flags like this one, not the field's value, decide whether an optional field is encoded:
        /// while the flag is false the field is left out of both ComputeSize and WriteTo.
        /// </summary>
        private bool hasCAlias = false;
        private string cToken;
        private bool hasCToken = false;
        private int version;
        private bool hasVersion = false;
        /// <summary>
        /// Web is only what GetClientKind returns before a value is set or decoded; while
        /// hasClientKind is false it is never written.
        /// </summary>
        private AccountDetails.ClientType clientKind = AccountDetails.ClientType.Web;
        private bool hasClientKind = false;
        private int region;
        private bool hasRegion = false;

        public string GetName()
        {
            return cName;
        }

        public void SetName(string value)
        {
            // Name has no presence flag, so it is encoded on every write whatever it holds.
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

        public int GetVersion()
        {
            return version;
        }

        public void SetVersion(int value)
        {
            version = value;
            hasVersion = true;
            __pb__cachedSize = 0;
        }

        /// <summary>
        /// 客户端类型
        /// </summary>
        public AccountDetails.ClientType GetClientKind()
        {
            return clientKind;
        }

        public void SetClientKind(AccountDetails.ClientType value)
        {
            clientKind = value;
            hasClientKind = true;
            __pb__cachedSize = 0;
        }

        public int GetRegion()
        {
            return region;
        }

        public void SetRegion(int value)
        {
            region = value;
            hasRegion = true;
            __pb__cachedSize = 0;
        }
        
        public AccountDetails()
        {
        }
        
        /// <summary>
        /// Starts from the field defaults and merges the bytes in, so any field absent from data
        /// keeps its default and its flag stays false.
        /// </summary>
        public AccountDetails(byte[] data)
        {
            MergeFrom(data);
        }
        
        /// <summary>
        /// For each field that is encoded, adds the varint size of its tag plus the size of its
        /// value. The total is cached until a setter resets it.
        /// </summary>
        public int ComputeSize()
        {
            if (__pb__cachedSize == 0)
            {
                // A tag is the field number shifted left three bits and ORed with the wire type:
                // field 1 as length-delimited is (1 << 3) | 2 = 10, which fits in one varint byte.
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
                if (hasVersion == true)
                {
                    __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size((4 << 3) | 0);
                    __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetVersion());
                }
                if (hasClientKind == true)
                {
                    __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size((5 << 3) | 0);
                    // The enum is sized through its underlying int, so Android counts as the
                    // varint 3.
                    __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size((int) GetClientKind());
                }
                if (hasRegion == true)
                {
                    __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size((6 << 3) | 0);
                    __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetRegion());
                }
            }
            return __pb__cachedSize;
        }
        
        /// <summary>
        /// Serializes into a fresh in-memory stream through WriteTo and returns its contents; the
        /// cached size is not consulted.
        /// </summary>
        public byte[] ToByteArray()
        {
            MemoryStream _pb__encode_stream = new MemoryStream();
            BinaryWriter _pb__encode_writer = new BinaryWriter(_pb__encode_stream);
            WriteTo(_pb__encode_writer);
            return _pb__encode_stream.ToArray();
        }
        
        /// <summary>
        /// The field order and presence checks here must match ComputeSize exactly, or a reported
        /// size will disagree with the bytes written.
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
            if (hasVersion == true)
            {
                Encoding.WireFormat.WriteVarint32(_pb__encode_writer, (4 << 3) | 0);
                Encoding.WireFormat.WriteVarint32(_pb__encode_writer, GetVersion());
            }
            if (hasClientKind == true)
            {
                Encoding.WireFormat.WriteVarint32(_pb__encode_writer, (5 << 3) | 0);
                Encoding.WireFormat.WriteVarint32(_pb__encode_writer, (int) GetClientKind());
            }
            if (hasRegion == true)
            {
                Encoding.WireFormat.WriteVarint32(_pb__encode_writer, (6 << 3) | 0);
                Encoding.WireFormat.WriteVarint32(_pb__encode_writer, GetRegion());
            }
        }
        
        /// <summary>
        /// Uses the whole array length as the byte budget; an empty array reads nothing and leaves
        /// the object unchanged.
        /// </summary>
        public void MergeFrom(byte[] data)
        {
            BinaryReader _pb__decode_reader = new BinaryReader(new MemoryStream(data));
            MergeFrom(_pb__decode_reader, data.Length);
        }
        
        /// <summary>
        /// Decodes fields while the budget is above zero, subtracting the byte count each read call
        /// returns. A field that is present overwrites the current value and sets its flag, and
        /// flags are never cleared, so merging adds to what is already set.
        /// </summary>
        public void MergeFrom(BinaryReader _pb__decode_reader, int _pb__decode_length)
        {
            while (_pb__decode_length > 0)
            {
                int _pb__decode_fieldID;
                _pb__decode_length -= Encoding.WireFormat.ReadVarint32(_pb__decode_reader, out _pb__decode_fieldID);
                // Shifting off the low three bits leaves the field number; the wire type in those
                // bits is used only for unknown fields.
                int _pb__decode_fieldNumber = _pb__decode_fieldID >> 3;
                int val_clientKind;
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
                    case 4: 
                        _pb__decode_length -= Encoding.WireFormat.ReadVarint32(_pb__decode_reader, out version);
                        hasVersion = true;
                        break;
                    case 5: 
                        _pb__decode_length -= Encoding.WireFormat.ReadVarint32(_pb__decode_reader, out val_clientKind);
                        // A cast to an enum keeps any integer, so a value outside 1 to 3 is stored
                        // as an unnamed ClientType rather than rejected.
                        clientKind = (AccountDetails.ClientType) val_clientKind;
                        hasClientKind = true;
                        break;
                    case 6: 
                        _pb__decode_length -= Encoding.WireFormat.ReadVarint32(_pb__decode_reader, out region);
                        hasRegion = true;
                        break;
                    default:
                        // Any field number other than 1 to 6 is passed over by its wire type, so
                        // the fields after it still line up.
                        _pb__decode_length -= SkipField(_pb__decode_reader, _pb__decode_fieldID & 7);
                        break;
                }
            }
        }

        /// <summary>
        /// Consumes one field value of the given wire type from reader and returns how many bytes
        /// it used, which the caller subtracts from its budget. Wire types 3 and 4, and any type
        /// above 5, consume nothing and return 0.
        /// </summary>
        private static int SkipField(BinaryReader reader, int wireType)
        {
            switch (wireType)
            {
                case 0:
                    // The while condition reads every byte, so count starts at one to cover the
                    // final byte, which has no continuation bit: the bytes 0x96 0x01 loop once and
                    // return 2.
                    int count = 1;
                    while ((reader.ReadByte() & 0x80) != 0)
                    {
                        count++;
                    }
                    return count;
                case 1:
                    reader.ReadBytes(8);
                    return 8;
                case 2:
                    int length;
                    // Reads the length prefix and then that many bytes, and the result counts
                    // both: a one-byte prefix of 5 gives 6.
                    int size = Encoding.WireFormat.ReadVarint32(reader, out length);
                    reader.ReadBytes(length);
                    return size + length;
                case 5:
                    reader.ReadBytes(4);
                    return 4;
                default:
                    return 0;
            }
        }
    }
}
