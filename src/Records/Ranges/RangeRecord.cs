/*
 * Holds a start value, an end value and a type, all integers, and converts them to and from fields
 * 1, 2 and 3 of a tagged varint byte layout; there is no record-id field. Each setter clears the
 * cached size. GetSize counts tags and values in the order Serialize writes them. Deserialize
 * reads tag/value pairs until the byte count is spent.
 */
namespace Records.Ranges {
    public class RangeRecord : App.Protocol.MessageBase {
        #region Fields

        private int __mSerializedSize;
        /// <summary>
        /// Backs GetStartValue and SetStartValue as field 1, while __aMax backs the end value as
        /// field 2; nothing here requires the start to be at most the end.
        /// </summary>
        private int __aMin;
        private int __aMax;
        private int __aType;

        #endregion

        #region Properties

        public int type {
            get { return __aType; }
            set { __aType = value; __mSerializedSize = 0; }
        }

        #endregion

        #region Constructors

        public RangeRecord() {
        }

        public RangeRecord(byte[] _data_) {
            Deserialize(_data_);
        }

        #endregion

        #region Properties Acess

        public int GetStartValue() {
            return __aMin;
        }

        public void SetStartValue(int value) {
            __aMin = value;
            __mSerializedSize = 0;
        }

        public int GetEndValue() {
            return __aMax;
        }

        public void SetEndValue(int value) {
            __aMax = value;
            __mSerializedSize = 0;
        }

        #endregion

        #region Methods

        public int GetSize() {
            if (__mSerializedSize == 0) {
                // Each tag is the field number times eight: 8 for start, 16 for end and 24 for
                // type.
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(1 << 3);
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(GetStartValue());
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(2 << 3);
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(GetEndValue());
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(3 << 3);
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(type);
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
            Encoding.WireFormat.WriteVarint32(_writer_, GetStartValue());
            Encoding.WireFormat.WriteVarint32(_writer_, 2 << 3);
            Encoding.WireFormat.WriteVarint32(_writer_, GetEndValue());
            Encoding.WireFormat.WriteVarint32(_writer_, 3 << 3);
            Encoding.WireFormat.WriteVarint32(_writer_, type);
        }

        /// <summary>
        /// The full array length becomes the byte budget, so any trailing bytes are parsed as
        /// further fields.
        /// </summary>
        public void Deserialize(byte[] _data_) {
            var _reader_ = new System.IO.BinaryReader(new System.IO.MemoryStream(_data_));
            Deserialize(_reader_, _data_.Length);
        }

        public void Deserialize(System.IO.BinaryReader _reader_, int _endPos_) {
            while (_endPos_ > 0) {
                int _id_;
                _endPos_ -= Encoding.WireFormat.ReadVarint32(_reader_, out _id_);
                // For tag 16, 16 >> 3 is 2, so the end value is read; fields absent from the input
                // keep their current values, which are zero on a fresh record.
                switch ((byte)(_id_ >> 3)) {
                    case 1:
                        _endPos_ -= Encoding.WireFormat.ReadVarint32(_reader_, out __aMin);
                        break;
                    case 2:
                        _endPos_ -= Encoding.WireFormat.ReadVarint32(_reader_, out __aMax);
                        break;
                    case 3:
                        _endPos_ -= Encoding.WireFormat.ReadVarint32(_reader_, out __aType);
                        break;
                }
            }
        }

        #endregion
    }
}
