/*
 * Holds a record id, a uid and a name, and converts them to and from a tagged byte layout in which
 * the two integers are varints and the name is a length-delimited string. Setters clear the cached
 * size. GetSize and Serialize handle fields 1, 2 and 3 in the same order. Deserialize dispatches
 * on the field number of each tag until the byte count is spent.
 */
namespace Records.NamedItems {
    public class NamedItem : App.Protocol.MessageBase {
        #region Fields

        private int __mSerializedSize;
        private int __aCode;
        private int __aUid;
        /// <summary>
        /// Stays null until it is set or read from input; GetSize and Serialize pass it on as it
        /// is.
        /// </summary>
        private string __aName;

        #endregion

        #region Properties

        public int uid {
            get { return __aUid; }
            set { __aUid = value; __mSerializedSize = 0; }
        }
        public string name {
            get { return __aName; }
            set { __aName = value; __mSerializedSize = 0; }
        }

        #endregion

        #region Constructors

        public NamedItem() {
        }

        public NamedItem(byte[] _data_) {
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

        #endregion

        #region Methods

        public int GetSize() {
            if (__mSerializedSize == 0) {
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(1 << 3);
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(GetRecordId());
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(2 << 3);
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(uid);
                // The low three bits carry 2 for a string field, so 3 << 3 | 2 is 26, while the
                // integer fields keep those bits at zero.
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(3 << 3 | 2);
                __mSerializedSize += Encoding.WireFormat.ComputeStringSize(name);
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
            Encoding.WireFormat.WriteVarint32(_writer_, uid);
            Encoding.WireFormat.WriteVarint32(_writer_, 3 << 3 | 2);
            Encoding.WireFormat.WriteString(_writer_, name);
        }

        public void Deserialize(byte[] _data_) {
            var _reader_ = new System.IO.BinaryReader(new System.IO.MemoryStream(_data_));
            Deserialize(_reader_, _data_.Length);
        }

        public void Deserialize(System.IO.BinaryReader _reader_, int _endPos_) {
            while (_endPos_ > 0) {
                int _id_;
                _endPos_ -= Encoding.WireFormat.ReadVarint32(_reader_, out _id_);
                // Tag 26 shifted right three gives 3, so the string case is chosen by field number
                // alone and the low bits are not checked.
                switch ((byte)(_id_ >> 3)) {
                    case 1:
                        _endPos_ -= Encoding.WireFormat.ReadVarint32(_reader_, out __aCode);
                        break;
                    case 2:
                        _endPos_ -= Encoding.WireFormat.ReadVarint32(_reader_, out __aUid);
                        break;
                    case 3:
                        // ReadString's return value is subtracted just like the varint reads'
                        // values, keeping the remaining budget in step with the bytes consumed.
                        _endPos_ -= Encoding.WireFormat.ReadString(_reader_, out __aName);
                        break;
                }
            }
        }

        #endregion
    }
}
