/*
 * Holds a record id and a scene id and converts them to and from fields 1 and 2 of a tagged varint
 * byte layout. Setters clear the cached size. GetSize adds up the same tags and values that
 * Serialize writes, in the same order. Deserialize reads tag/value pairs until the byte count is
 * spent.
 */
namespace Records.Scenes {
    public class SceneRecord : App.Protocol.MessageBase {
        #region Fields

        /// <summary>
        /// Cached serialized length; zero means it is out of date, and setters reset it to zero.
        /// </summary>
        private int __mSerializedSize;
        private int __aCode;
        private int __aSceneId;

        #endregion

        #region Properties

        public int sceneId {
            get { return __aSceneId; }
            set { __aSceneId = value; __mSerializedSize = 0; }
        }

        #endregion

        #region Constructors

        public SceneRecord() {
        }

        public SceneRecord(byte[] _data_) {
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
                // The lengths of the id and scene id depend on their values, so the size can
                // change whenever either setter runs.
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(GetRecordId());
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(2 << 3);
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(sceneId);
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
            // Tag 8 marks field 1, and the scene id follows under tag 16.
            Encoding.WireFormat.WriteVarint32(_writer_, 1 << 3);
            Encoding.WireFormat.WriteVarint32(_writer_, GetRecordId());
            Encoding.WireFormat.WriteVarint32(_writer_, 2 << 3);
            Encoding.WireFormat.WriteVarint32(_writer_, sceneId);
        }

        public void Deserialize(byte[] _data_) {
            var _reader_ = new System.IO.BinaryReader(new System.IO.MemoryStream(_data_));
            Deserialize(_reader_, _data_.Length);
        }

        /// <summary>
        /// _endPos_ counts the bytes left to read. A field seen twice keeps the later value, and
        /// fields missing from the input keep their prior values.
        /// </summary>
        public void Deserialize(System.IO.BinaryReader _reader_, int _endPos_) {
            while (_endPos_ > 0) {
                int _id_;
                _endPos_ -= Encoding.WireFormat.ReadVarint32(_reader_, out _id_);
                switch ((byte)(_id_ >> 3)) {
                    case 1:
                        _endPos_ -= Encoding.WireFormat.ReadVarint32(_reader_, out __aCode);
                        break;
                    case 2:
                        _endPos_ -= Encoding.WireFormat.ReadVarint32(_reader_, out __aSceneId);
                        break;
                }
            }
        }

        #endregion
    }
}
