/*
 * Holds a record id, a type and a value, all integers, and converts them to and from fields 1, 2
 * and 3 of a tagged varint byte layout. Setters clear the cached size. GetSize adds up tags and
 * values in the order Serialize writes them. Deserialize consumes tag/value pairs until the byte
 * count is spent.
 */
namespace Records.Pairs {
    public class PairRecord : App.Protocol.MessageBase {
        #region Fields

        private int __mSerializedSize;
        /// <summary>
        /// Backs GetRecordId and SetRecordId as field 1; __bType backs the type property as field
        /// 2, and __cType backs the value property as field 3.
        /// </summary>
        private int __aType;
        private int __bType;
        private int __cType;

        #endregion

        #region Properties

        public int type {
            get { return __bType; }
            set { __bType = value; __mSerializedSize = 0; }
        }
        public int value {
            get { return __cType; }
            // Inside this setter the bare word value is the C# setter parameter, not the property
            // itself.
            set { __cType = value; __mSerializedSize = 0; }
        }

        #endregion

        #region Constructors

        public PairRecord() {
        }

        public PairRecord(byte[] _data_) {
            Deserialize(_data_);
        }

        #endregion

        #region Properties Acess

        public int GetRecordId() {
            return __aType;
        }

        /// <summary>
        /// The parameter named value hides the value property in this method, so the next line
        /// stores the argument.
        /// </summary>
        public void SetRecordId(int value) {
            __aType = value;
            __mSerializedSize = 0;
        }

        #endregion

        #region Methods

        public int GetSize() {
            if (__mSerializedSize == 0) {
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(1 << 3);
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(GetRecordId());
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(2 << 3);
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(type);
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(3 << 3);
                // Here value refers to the property, the payload of field 3.
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(value);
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
            Encoding.WireFormat.WriteVarint32(_writer_, type);
            Encoding.WireFormat.WriteVarint32(_writer_, 3 << 3);
            Encoding.WireFormat.WriteVarint32(_writer_, value);
        }

        public void Deserialize(byte[] _data_) {
            var _reader_ = new System.IO.BinaryReader(new System.IO.MemoryStream(_data_));
            Deserialize(_reader_, _data_.Length);
        }

        public void Deserialize(System.IO.BinaryReader _reader_, int _endPos_) {
            while (_endPos_ > 0) {
                int _id_;
                _endPos_ -= Encoding.WireFormat.ReadVarint32(_reader_, out _id_);
                // Tag 24 shifted right three gives 3, which selects the value property's backing
                // field; tag 16 gives 2 and selects type.
                switch ((byte)(_id_ >> 3)) {
                    case 1:
                        _endPos_ -= Encoding.WireFormat.ReadVarint32(_reader_, out __aType);
                        break;
                    case 2:
                        _endPos_ -= Encoding.WireFormat.ReadVarint32(_reader_, out __bType);
                        break;
                    case 3:
                        _endPos_ -= Encoding.WireFormat.ReadVarint32(_reader_, out __cType);
                        break;
                }
            }
        }

        #endregion
    }
}
