/*
 * Builds and parses a server login message as protocol-buffer fields 1 to 7: account, platform id,
 * optional client kind, platform number, optional session, server id and optional extra. Account,
 * platform id, platform and server id are always encoded; the three optional fields are encoded
 * only after their setter runs or MergeFrom decodes them. Constructors seed client kind with
 * Android and session and extra with empty strings before any merge, and every setter clears the
 * cached size. ComputeSize and WriteTo interleave required and optional fields in field-number
 * order and must stay in step.
 */
using System.IO;
namespace App.Protocol.Servers
{
    public class ServerLogin : App.Protocol.MessageBase
    {
        /// <summary>
        /// Members carry explicit numbers, and 16 has none.
        /// </summary>
        public enum PlatformType
        {
            Gfan = 1,
            NineOne = 2,
            Engine = 3,
            GFAN_APPSTORE = 4,
            GFAN_IOS = 5,
            UC = 6,
            DOWNJOY = 7,
            PP = 8,
            Qihoo = 9,
            UUCUN = 10,
            DUOKU = 11,
            KUGOU = 12,
            XIAOMI = 13,
            PPS = 14,
            NINEONE_ANDROID = 15,
            QQ = 17,
            WECHAT = 18,
            QQIOS = 19,
            WECHATIOS = 20
        }
        public enum ClientType
        {
            Web = 1,
            iOS = 2,
            Android = 3
        }
        /// <summary>
        /// Zero marks the size as not computed; every setter resets it.
        /// </summary>
        private int __pb__cachedSize = 0;
        /// <summary>
        /// Account and platform id have no presence flag and are encoded on every write.
        /// </summary>
        private string cAccount;
        private string cPlatformID;
        /// <summary>
        /// Android is returned before a client kind is set or decoded, but is not written while
        /// hasClientKind is false.
        /// </summary>
        private ServerLogin.ClientType clientKind = ServerLogin.ClientType.Android;
        private bool hasClientKind = false;
        /// <summary>
        /// Stored as a plain int, so any number is encoded and decoded as is, whether or not
        /// PlatformType names it.
        /// </summary>
        private int cPlatform;
        /// <summary>
        /// Session and extra start empty; their flags, not the empty value, keep them out of the
        /// output until they are set.
        /// </summary>
        private string cSession = "";
        private bool hasCSession = false;
        private int cServerID;
        private string cExtra = "";
        private bool hasCExtra = false;

        public string GetAccount()
        {
            return cAccount;
        }

        public void SetAccount(string value)
        {
            cAccount = value;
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
                cPlatformID = value;
                __pb__cachedSize = 0;
            }
        }
        
        /// <summary>
        /// 客户端类型
        /// </summary>
        public ServerLogin.ClientType GetClientKind()
        {
            return clientKind;
        }

        public void SetClientKind(ServerLogin.ClientType value)
        {
            clientKind = value;
            hasClientKind = true;
            __pb__cachedSize = 0;
        }
        
        /// <summary>
        /// 平台号
        /// </summary>
        public int platform
        {
            get
            {
                return cPlatform;
            }
            set
            {
                cPlatform = value;
                __pb__cachedSize = 0;
            }
        }
        
        public string session
        {
            get
            {
                return cSession;
            }
            set
            {
                // Assigning any value, an empty string included, marks the session present so it
                // is encoded.
                cSession = value;
                hasCSession = true;
                __pb__cachedSize = 0;
            }
        }
        
        /// <summary>
        /// 服务器ID
        /// </summary>
        public int serverID
        {
            get
            {
                return cServerID;
            }
            set
            {
                cServerID = value;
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
        
        /// <summary>
        /// Assigns the same defaults as the field initializers, so both constructors start from
        /// Android and empty strings.
        /// </summary>
        public ServerLogin()
        {
            clientKind = ServerLogin.ClientType.Android;
            cSession = "";
            cExtra = "";
        }
        
        public ServerLogin(byte[] data)
        {
            // Defaults are assigned before MergeFrom, so fields absent from data keep them.
            clientKind = ServerLogin.ClientType.Android;
            cSession = "";
            cExtra = "";
            MergeFrom(data);
        }
        
        /// <summary>
        /// Example with only the always-present fields, all small: account and platform id each add
        /// a one-byte tag plus their string size, then tags 32 and 48 with one-byte platform and
        /// server id values add four more bytes.
        /// </summary>
        public int ComputeSize()
        {
            if (__pb__cachedSize == 0)
            {
                __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size((1 << 3) | 2);
                __pb__cachedSize += Encoding.WireFormat.ComputeStringSize(GetAccount());
                __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size((2 << 3) | 2);
                __pb__cachedSize += Encoding.WireFormat.ComputeStringSize(platformID);
                if (hasClientKind == true)
                {
                    // (3 << 3) | 0 = 24: client kind is field 3 here, not field 5 as in
                    // AccountDetails and LoginDetails.
                    __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size((3 << 3) | 0);
                    __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size((int) GetClientKind());
                }
                __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size((4 << 3) | 0);
                __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size(platform);
                if (hasCSession == true)
                {
                    __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size((5 << 3) | 2);
                    __pb__cachedSize += Encoding.WireFormat.ComputeStringSize(session);
                }
                __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size((6 << 3) | 0);
                __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size(serverID);
                if (hasCExtra == true)
                {
                    // (7 << 3) | 2 = 58, which is below 128 and so still fits in one varint byte.
                    __pb__cachedSize += Encoding.WireFormat.ComputeVarint32Size((7 << 3) | 2);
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
        /// Writes fields 1 to 7 in order and leaves out 3, 5 and 7 while their flags are false.
        /// </summary>
        public void WriteTo(BinaryWriter _pb__encode_writer)
        {
            Encoding.WireFormat.WriteVarint32(_pb__encode_writer, (1 << 3) | 2);
            Encoding.WireFormat.WriteString(_pb__encode_writer, GetAccount());
            Encoding.WireFormat.WriteVarint32(_pb__encode_writer, (2 << 3) | 2);
            Encoding.WireFormat.WriteString(_pb__encode_writer, platformID);
            if (hasClientKind == true)
            {
                Encoding.WireFormat.WriteVarint32(_pb__encode_writer, (3 << 3) | 0);
                Encoding.WireFormat.WriteVarint32(_pb__encode_writer, (int) GetClientKind());
            }
            Encoding.WireFormat.WriteVarint32(_pb__encode_writer, (4 << 3) | 0);
            Encoding.WireFormat.WriteVarint32(_pb__encode_writer, platform);
            if (hasCSession == true)
            {
                Encoding.WireFormat.WriteVarint32(_pb__encode_writer, (5 << 3) | 2);
                Encoding.WireFormat.WriteString(_pb__encode_writer, session);
            }
            Encoding.WireFormat.WriteVarint32(_pb__encode_writer, (6 << 3) | 0);
            Encoding.WireFormat.WriteVarint32(_pb__encode_writer, serverID);
            if (hasCExtra == true)
            {
                Encoding.WireFormat.WriteVarint32(_pb__encode_writer, (7 << 3) | 2);
                Encoding.WireFormat.WriteString(_pb__encode_writer, GetExtra());
            }
        }
        
        public void MergeFrom(byte[] data)
        {
            BinaryReader _pb__decode_reader = new BinaryReader(new MemoryStream(data));
            MergeFrom(_pb__decode_reader, data.Length);
        }
        
        /// <summary>
        /// Overwrites each field it finds and sets the flags for fields 3, 5 and 7; fields absent
        /// from the input, constructor defaults included, are left as they are.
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
                        _pb__decode_length -= Encoding.WireFormat.ReadString(_pb__decode_reader, out cAccount);
                        break;
                    case 2: 
                        _pb__decode_length -= Encoding.WireFormat.ReadString(_pb__decode_reader, out cPlatformID);
                        break;
                    case 3: 
                        int val_clientKind;
                        _pb__decode_length -= Encoding.WireFormat.ReadVarint32(_pb__decode_reader, out val_clientKind);
                        // The cast keeps any integer, so a number outside 1 to 3 is stored as an
                        // unnamed ClientType.
                        clientKind = (ServerLogin.ClientType) val_clientKind;
                        hasClientKind = true;
                        break;
                    case 4: 
                        _pb__decode_length -= Encoding.WireFormat.ReadVarint32(_pb__decode_reader, out cPlatform);
                        break;
                    case 5: 
                        _pb__decode_length -= Encoding.WireFormat.ReadString(_pb__decode_reader, out cSession);
                        hasCSession = true;
                        break;
                    case 6: 
                        _pb__decode_length -= Encoding.WireFormat.ReadVarint32(_pb__decode_reader, out cServerID);
                        break;
                    case 7: 
                        _pb__decode_length -= Encoding.WireFormat.ReadString(_pb__decode_reader, out cExtra);
                        hasCExtra = true;
                        break;
                }
            }
        }
    }
}
