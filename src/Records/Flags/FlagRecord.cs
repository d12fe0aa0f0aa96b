/*
 * Wraps a single integer flag as field 1 and converts it to and from a tag-plus-varint byte form.
 * The setter clears the cached size, GetSize sums the tag and value lengths, and Deserialize reads
 * tag/value pairs until the byte count runs out.
 */
namespace Records.Flags {
    public class FlagRecord : App.Protocol.MessageBase {
        #region Fields

        /// <summary>
        /// Zero means the size must be recomputed, which is why SetFlag resets it.
        /// </summary>
        private int __mSerializedSize;
        private int __aCode;

        #endregion

        #region Constructors

        public FlagRecord() {
        }

        public FlagRecord(byte[] _data_) {
            Deserialize(_data_);
        }

        #endregion

        #region Properties Acess

        public int GetFlag() {
            return __aCode;
        }

        public void SetFlag(int value) {
            __aCode = value;
            __mSerializedSize = 0;
        }

        #endregion

        #region Methods

        public int GetSize() {
            if (__mSerializedSize == 0) {
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(1 << 3);
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(GetFlag());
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
            // Tag 8 is field 1 (1 << 3) with its low three bits at zero.
            Encoding.WireFormat.WriteVarint32(_writer_, 1 << 3);
            Encoding.WireFormat.WriteVarint32(_writer_, GetFlag());
        }

        public void Deserialize(byte[] _data_) {
            var _reader_ = new System.IO.BinaryReader(new System.IO.MemoryStream(_data_));
            Deserialize(_reader_, _data_.Length);
        }

        /// <summary>
        /// _endPos_ is a count of bytes remaining, not a stream position, and each read subtracts
        /// the bytes it consumed. If field 1 appears more than once, the last value read is kept.
        /// </summary>
        public void Deserialize(System.IO.BinaryReader _reader_, int _endPos_) {
            while (_endPos_ > 0) {
                int _id_;
                _endPos_ -= Encoding.WireFormat.ReadVarint32(_reader_, out _id_);
                switch ((byte)(_id_ >> 3)) {
                    case 1:
                        _endPos_ -= Encoding.WireFormat.ReadVarint32(_reader_, out __aCode);
                        break;
                }
            }
        }

        #endregion
    }
}
