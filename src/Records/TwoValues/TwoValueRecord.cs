/*
 * Holds two integers as fields 1 and 2 of a tagged varint byte layout and converts them to and
 * from bytes. Setters clear the cached size. GetSize sums tags and values in the order Serialize
 * writes them. Deserialize reads pairs until the supplied byte count is used up.
 */
namespace Records.TwoValues {
    public class TwoValueRecord : App.Protocol.MessageBase {
        #region Fields

        private int __mSerializedSize;
        /// <summary>
        /// Backs GetFirstValue and SetFirstValue as field 1, while __bResult backs the second value
        /// as field 2.
        /// </summary>
        private int __aCode;
        private int __bResult;

        #endregion

        #region Constructors

        public TwoValueRecord() {
        }

        public TwoValueRecord(byte[] _data_) {
            Deserialize(_data_);
        }

        #endregion

        #region Properties Acess

        public int GetFirstValue() {
            return __aCode;
        }

        public void SetFirstValue(int value) {
            __aCode = value;
            __mSerializedSize = 0;
        }

        public int GetSecondValue() {
            return __bResult;
        }

        public void SetSecondValue(int value) {
            __bResult = value;
            __mSerializedSize = 0;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The size is computed only when the cache is zero, so after any setter the next call
        /// recomputes all four parts.
        /// </summary>
        public int GetSize() {
            if (__mSerializedSize == 0) {
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(1 << 3);
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(GetFirstValue());
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(2 << 3);
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(GetSecondValue());
            }
            return __mSerializedSize;
        }

        /// <summary>
        /// Returns only the bytes written, taken from a fresh memory stream.
        /// </summary>
        public byte[] Serialize() {
            var _ms_ = new System.IO.MemoryStream();
            var _writer_ = new System.IO.BinaryWriter(_ms_);
            Serialize(_writer_);
            return _ms_.ToArray();
        }

        public void Serialize(System.IO.BinaryWriter _writer_) {
            Encoding.WireFormat.WriteVarint32(_writer_, 1 << 3);
            Encoding.WireFormat.WriteVarint32(_writer_, GetFirstValue());
            Encoding.WireFormat.WriteVarint32(_writer_, 2 << 3);
            Encoding.WireFormat.WriteVarint32(_writer_, GetSecondValue());
        }

        public void Deserialize(byte[] _data_) {
            var _reader_ = new System.IO.BinaryReader(new System.IO.MemoryStream(_data_));
            Deserialize(_reader_, _data_.Length);
        }

        public void Deserialize(System.IO.BinaryReader _reader_, int _endPos_) {
            while (_endPos_ > 0) {
                int _id_;
                _endPos_ -= Encoding.WireFormat.ReadVarint32(_reader_, out _id_);
                // Tag 8 gives field 1 and tag 16 gives field 2; any other field number matches no
                // case.
                switch ((byte)(_id_ >> 3)) {
                    case 1:
                        _endPos_ -= Encoding.WireFormat.ReadVarint32(_reader_, out __aCode);
                        break;
                    case 2:
                        _endPos_ -= Encoding.WireFormat.ReadVarint32(_reader_, out __bResult);
                        break;
                }
            }
        }

        #endregion
    }
}
