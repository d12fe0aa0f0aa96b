/*
 * Holds three integers (a record id, an equip index and a uid) and converts them to and from a
 * tagged varint byte layout. Each setter clears the cached size so GetSize recomputes it.
 * Serialize writes fields 1, 2 and 3 in that order. Deserialize reads tags until the given byte
 * count is used up and stores each value by its field number. GetSize and Serialize must list the
 * same tags and values in the same order, or the reported size will not match the bytes written.
 */
namespace Records.Equips {
    public class EquipRecord : App.Protocol.MessageBase {
        #region Fields

        /// <summary>
        /// Cached byte length of the serialized form; zero means not yet computed, which is why
        /// every setter writes zero here.
        /// </summary>
        private int __mSerializedSize;
        private int __aCode;
        private int __aEquipIndex;
        private int __aUid;

        #endregion

        #region Properties

        public int equipIndex {
            get { return __aEquipIndex; }
            set { __aEquipIndex = value; __mSerializedSize = 0; }
        }
        public int uid {
            get { return __aUid; }
            set { __aUid = value; __mSerializedSize = 0; }
        }

        #endregion

        #region Constructors

        public EquipRecord() {
        }

        public EquipRecord(byte[] _data_) {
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
                // Each tag is the field number shifted left three bits, with the low three bits
                // left at zero: field 1 gives 8, field 2 gives 16 and field 3 gives 24.
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(1 << 3);
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(GetRecordId());
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(2 << 3);
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(equipIndex);
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(3 << 3);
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
            Encoding.WireFormat.WriteVarint32(_writer_, equipIndex);
            Encoding.WireFormat.WriteVarint32(_writer_, 3 << 3);
            Encoding.WireFormat.WriteVarint32(_writer_, uid);
        }

        /// <summary>
        /// Treats the whole array as one record, so its length becomes the byte budget for the read
        /// loop.
        /// </summary>
        public void Deserialize(byte[] _data_) {
            var _reader_ = new System.IO.BinaryReader(new System.IO.MemoryStream(_data_));
            Deserialize(_reader_, _data_.Length);
        }

        public void Deserialize(System.IO.BinaryReader _reader_, int _endPos_) {
            // Each read's return value is subtracted from the budget, and the loop ends once it
            // reaches zero or below.
            while (_endPos_ > 0) {
                int _id_;
                _endPos_ -= Encoding.WireFormat.ReadVarint32(_reader_, out _id_);
                // Shifting right three drops the low bits, so tag 16 gives field 2; the byte cast
                // keeps only the low eight bits of the field number.
                switch ((byte)(_id_ >> 3)) {
                    case 1:
                        _endPos_ -= Encoding.WireFormat.ReadVarint32(_reader_, out __aCode);
                        break;
                    case 2:
                        _endPos_ -= Encoding.WireFormat.ReadVarint32(_reader_, out __aEquipIndex);
                        break;
                    case 3:
                        _endPos_ -= Encoding.WireFormat.ReadVarint32(_reader_, out __aUid);
                        break;
                }
            }
        }

        #endregion
    }
}
