/*
 * Holds a record id, a list of integers, two further integers and one optional integer, and
 * converts them to and from a tagged varint byte layout. The list is written as one field-2
 * tag/value pair per element. The optional field 5 is written only after SetThirdValue has been
 * called or the value has been read from input. Every mutator clears the cached size so GetSize
 * recomputes it, and GetSize and Serialize must walk the fields in the same order under the same
 * conditions.
 */
using System.Collections.Generic;

namespace Records.Lists {
    public class ListRecord : App.Protocol.MessageBase {
        #region Fields

        private int __mSerializedSize;
        private int __aCode;
        /// <summary>
        /// Both constructors create this list before anything reads it.
        /// </summary>
        private List<int> __aBetList;
        private int __aNum;
        private int __aRemind;
        /// <summary>
        /// Marks whether field 5 is present; nothing shown sets it back to false, so once set the
        /// field is always written.
        /// </summary>
        private bool __has_aRandom;
        private int __aRandom;

        #endregion

        #region Constructors

        public ListRecord() {
            __aBetList = new List<int>();
        }

        public ListRecord(byte[] _data_) {
            // The list must exist before Deserialize runs, because Deserialize appends to it for
            // every field-2 entry.
            __aBetList = new List<int>();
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

        public List<int> GetValues() {
            // Returns a new list, so edits to the result do not change this record.
            return System.Linq.Enumerable.ToList(__aBetList);
        }

        /// <summary>
        /// Stores the given list itself, not a copy, so the caller and this record then share one
        /// list, and changes made directly to that shared list do not clear the cached size.
        /// </summary>
        public void SetValues(List<int> value) {
            __aBetList = value;
            __mSerializedSize = 0;
        }

        public int GetFirstFlag() {
            return __aNum;
        }

        public void SetFirstFlag(int value) {
            __aNum = value;
            __mSerializedSize = 0;
        }

        public int GetSecondFlag() {
            return __aRemind;
        }

        public void SetSecondFlag(int value) {
            __aRemind = value;
            __mSerializedSize = 0;
        }

        public int GetThirdValue() {
            return __aRandom;
        }

        public void SetThirdValue(int value) {
            __aRandom = value;
            __has_aRandom = true;
            __mSerializedSize = 0;
        }

        #endregion

        #region Methods

        public int GetValueCount() {
            return __aBetList.Count;
        }

        public int GetValueAt(int index) {
            // Indexes straight into the list, so an index outside 0 to count minus one throws
            // ArgumentOutOfRangeException.
            return __aBetList[index];
        }

        public void SetValueAt(int index, int value) {
            __aBetList[index] = value;
            __mSerializedSize = 0;
        }

        public void RemoveValueAt(int index) {
            __aBetList.RemoveAt(index);
            __mSerializedSize = 0;
        }

        public void AddValue(int value) {
            __aBetList.Add(value);
            __mSerializedSize = 0;
        }

        public int GetSize() {
            if (__mSerializedSize == 0) {
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(1 << 3);
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(GetRecordId());
                // Every element costs its own tag plus its value, so three elements add three
                // field-2 tags, and an empty list adds nothing for field 2.
                foreach (var _obj_ in __aBetList) {
                    __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(2 << 3);
                    __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(_obj_);
                }
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(3 << 3);
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(GetFirstFlag());
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(4 << 3);
                __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(GetSecondFlag());
                // Field 5 is counted only when present, matching the same condition in Serialize.
                if (__has_aRandom) {
                    __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(5 << 3);
                    __mSerializedSize += Encoding.WireFormat.ComputeVarint32Size(GetThirdValue());
                }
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
            foreach (var _obj_ in __aBetList) {
                Encoding.WireFormat.WriteVarint32(_writer_, 2 << 3);
                Encoding.WireFormat.WriteVarint32(_writer_, _obj_);
            }
            Encoding.WireFormat.WriteVarint32(_writer_, 3 << 3);
            Encoding.WireFormat.WriteVarint32(_writer_, GetFirstFlag());
            Encoding.WireFormat.WriteVarint32(_writer_, 4 << 3);
            Encoding.WireFormat.WriteVarint32(_writer_, GetSecondFlag());
            if (__has_aRandom) {
                Encoding.WireFormat.WriteVarint32(_writer_, 5 << 3);
                Encoding.WireFormat.WriteVarint32(_writer_, GetThirdValue());
            }
        }

        public void Deserialize(byte[] _data_) {
            var _reader_ = new System.IO.BinaryReader(new System.IO.MemoryStream(_data_));
            Deserialize(_reader_, _data_.Length);
        }

        public void Deserialize(System.IO.BinaryReader _reader_, int _endPos_) {
            while (_endPos_ > 0) {
                int _id_;
                _endPos_ -= Encoding.WireFormat.ReadVarint32(_reader_, out _id_);
                int _val_;
                switch ((byte)(_id_ >> 3)) {
                    case 1:
                        _endPos_ -= Encoding.WireFormat.ReadVarint32(_reader_, out __aCode);
                        break;
                    case 2:
                        _endPos_ -= Encoding.WireFormat.ReadVarint32(_reader_, out _val_);
                        // Field-2 entries are appended in the order read, so calling Deserialize
                        // on a record that already holds values adds to them rather than replacing
                        // them.
                        __aBetList.Add(_val_);
                        break;
                    case 3:
                        _endPos_ -= Encoding.WireFormat.ReadVarint32(_reader_, out __aNum);
                        break;
                    case 4:
                        _endPos_ -= Encoding.WireFormat.ReadVarint32(_reader_, out __aRemind);
                        break;
                    case 5:
                        _endPos_ -= Encoding.WireFormat.ReadVarint32(_reader_, out __aRandom);
                        // Reading field 5 marks it present, so serializing again keeps it.
                        __has_aRandom = true;
                        break;
                }
            }
        }

        #endregion
    }
}
