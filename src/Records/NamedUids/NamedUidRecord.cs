/*
 * Holds a record id, a group id, a name string and a uid, and converts them to and from a tagged
 * byte layout in which fields 1, 2 and 4 are varints and field 3 is a length-delimited string.
 * Each setter clears the cached size so GetSize recomputes it. Deserialize reads tag/value pairs
 * until the supplied byte count is spent and stores each value by field number. GetSize and
 * Serialize list the four fields in the same order, so a change to one must be made to the other.
 */
namespace Records.NamedUids {
    public class NamedUidRecord : App.Protocol.MessageBase {
        #region Fields

        private int __mSerializedSize;
        private int __aCode;
        /// <summary>
        /// Read and written through GetGroupId and SetGroupId, and carried as field 2.
        /// </summary>
        private int __aResult;
        /// <summary>
        /// Read and written through GetName and SetName, and carried as field 3; it is null until
        /// one of them, or Deserialize, sets it.
        /// </summary>
        private string __aMsg;
        private int __aUid;

        #endregion

        #region Properties

        public int uid {
            get { return __aUid; }
            set { __aUid = value; __mSerializedSize = 0; }
        }

        #endregion

        #region Constructors

        public NamedUidRecord() {
        }

        public NamedUidRecord(byte[] _data_) {
            Deserialize(_data_);
        }

        #endregion

        #region Properties Acess

        public int GetRecordId() {
            return __aCode;
        }

        public void SetRecordId(int value) {
            __aCode = value;
            __mSerializedSize = 0;
        }

        public int GetGroupId() {
            return __aResult;
        }

        public void SetGroupId(int value) {
            __aResult = value;
            __mSerializedSize = 0;
        }

        public string GetName() {
            return __aMsg;
        }

        public void SetName(string value) {
            __aMsg = value;
            __mSerializedSize = 0;
        }

        #endregion

        #region Methods

        public int GetSize() {
            if (__mSerializedSize == 0) {
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(1 << 3);
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(GetRecordId());
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(2 << 3);
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(GetGroupId());
                // 26 is field 3 with 2 in the low bits, which marks a string; the other tags here
                // are 8, 16 and 32.
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(3 << 3 | 2);
                __mSerializedSize += Encoding.WireFormat.ComputeStringSize(GetName());
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(4 << 3);
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(uid);
            }
            return __mSerializedSize;
        }

        public byte[] Serialize() {
            var _ms_ = new System.IO.MemoryStream();
            var _writer_ = new System.IO.BinaryWriter(_ms_);
            Serialize(_writer_);
            return _ms_.ToArray();
        }

        public void Serialize(System.IO.BinaryWriter _writer_) {
            Encoding.WireFormat.WriteVarint32(_writer_, 1 << 3);
            Encoding.WireFormat.WriteVarint32(_writer_, GetRecordId());
            Encoding.WireFormat.WriteVarint32(_writer_, 2 << 3);
            Encoding.WireFormat.WriteVarint32(_writer_, GetGroupId());
            Encoding.WireFormat.WriteVarint32(_writer_, 3 << 3 | 2);
            Encoding.WireFormat.WriteString(_writer_, GetName());
            // The uid comes after the string as field 4, so its tag is 32.
            Encoding.WireFormat.WriteVarint32(_writer_, 4 << 3);
            Encoding.WireFormat.WriteVarint32(_writer_, uid);
        }

        public void Deserialize(byte[] _data_) {
            var _reader_ = new System.IO.BinaryReader(new System.IO.MemoryStream(_data_));
            Deserialize(_reader_, _data_.Length);
        }

        public void Deserialize(System.IO.BinaryReader _reader_, int _endPos_) {
            while (_endPos_ > 0) {
                int _id_;
                _endPos_ -= Encoding.WireFormat.ReadVarint32(_reader_, out _id_);
                // The field number is the tag with its low three bits dropped, so tag 32 gives 4,
                // the uid.
                switch ((byte)(_id_ >> 3)) {
                    case 1:
                        _endPos_ -= Encoding.WireFormat.ReadVarint32(_reader_, out __aCode);
                        break;
                    case 2:
                        _endPos_ -= Encoding.WireFormat.ReadVarint32(_reader_, out __aResult);
                        break;
                    case 3:
                        // Subtracting the count that ReadString returns keeps _endPos_ in line
                        // with the bytes still unread.
                        _endPos_ -= Encoding.WireFormat.ReadString(_reader_, out __aMsg);
                        break;
                    case 4:
                        _endPos_ -= Encoding.WireFormat.ReadVarint32(_reader_, out __aUid);
                        break;
                }
            }
        }

        #endregion
    }
}
