/*
 * Keeps a record id and a uid and converts them to and from bytes as fields 1 and 2, each a varint
 * tag followed by a varint value. The two setters clear the cached size, and GetSize sums the four
 * varint lengths. Deserialize consumes tag/value pairs until the given byte count reaches zero.
 */
namespace Records.Uids {
    public class UidRecord : App.Protocol.MessageBase {
        #region Fields

        /// <summary>
        /// Cached serialized length, which GetSize rebuilds whenever a setter has reset it to zero.
        /// </summary>
        private int __mSerializedSize;
        private int __aCode;
        private int __aUid;

        #endregion

        #region Properties

        public int uid {
            get { return __aUid; }
            set { __aUid = value; __mSerializedSize = 0; }
        }

        #endregion

        #region Constructors

        public UidRecord() {
        }

        public UidRecord(byte[] _data_) {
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
            }
            return __mSerializedSize;
        }

        /// <summary>
        /// Writes into a fresh memory stream and returns its contents as a new array.
        /// </summary>
        public byte[] Serialize() {
            var _ms_ = new System.IO.MemoryStream();
            var _writer_ = new System.IO.BinaryWriter(_ms_);
            Serialize(_writer_);
            return _ms_.ToArray();
        }

        public void Serialize(System.IO.BinaryWriter _writer_) {
            Encoding.WireFormat.WriteVarint32(_writer_, 1 << 3);
            Encoding.WireFormat.WriteVarint32(_writer_, GetRecordId());
            // Tag 16 is field 2 shifted left three, with the low bits at zero for an integer.
            Encoding.WireFormat.WriteVarint32(_writer_, 2 << 3);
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
                // Each read subtracts the bytes it consumed from _endPos_, and dropping the low
                // three bits maps tag 8 to case 1.
                switch ((byte)(_id_ >> 3)) {
                    case 1:
                        _endPos_ -= Encoding.WireFormat.ReadVarint32(_reader_, out __aCode);
                        break;
                    case 2:
                        _endPos_ -= Encoding.WireFormat.ReadVarint32(_reader_, out __aUid);
                        break;
                }
            }
        }

        #endregion
    }
}
