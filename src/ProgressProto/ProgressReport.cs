/*
 * Carries a fixed set of integer counters (id, total, processed, failed, skipped, pending and
 * starttime, as fields 1 to 6 and 8) plus a repeated list of integer codes as field 7, all encoded
 * as varints in a protobuf-style layout. Every setter and code mutator sets _cachedSize to 0 so
 * that ComputeSize recounts the bytes. Serialize writes each field as a tag and then its value, in
 * field-number order, with one tagged entry per code. Deserialize accepts the fields in any order
 * under a byte budget and skips unknown fields by their wire type.
 */
using System.Linq;

namespace ProgressProto
{
    public class ProgressReport : App.Protocol.MessageBase
    {
        /// <summary>
        /// 0 means stale. At least 14 tag and value bytes are always counted, so a computed size is
        /// never 0.
        /// </summary>
        private int _cachedSize = 0;
        private int _id = 0;
        private int _total = 0;
        private int _processed = 0;
        private int _failed = 0;
        private int _skipped = 0;
        private int _pending = 0;
        /// <summary>
        /// Codes keep their arrival order, and each one is encoded as its own tagged varint rather
        /// than as one packed block.
        /// </summary>
        private System.Collections.Generic.List<int> _codes = new System.Collections.Generic.List<int>();
        private int _starttime = 0;

        public int Id
        {
            get
            {
                return _id;
            }

            set
            {
                _id = value;
                _cachedSize = 0;
            }
        }

        public int Total
        {
            get
            {
                return _total;
            }

            set
            {
                _total = value;
                _cachedSize = 0;
            }
        }

        public int Processed
        {
            get
            {
                return _processed;
            }

            set
            {
                _processed = value;
                _cachedSize = 0;
            }
        }

        public int Failed
        {
            get
            {
                return _failed;
            }

            set
            {
                _failed = value;
                _cachedSize = 0;
            }
        }

        public int Skipped
        {
            get
            {
                return _skipped;
            }

            set
            {
                _skipped = value;
                _cachedSize = 0;
            }
        }

        public int Pending
        {
            get
            {
                return _pending;
            }

            set
            {
                _pending = value;
                _cachedSize = 0;
            }
        }

        public System.Collections.Generic.List<int> Codes
        {
            get
            {
                // Returns a copy; use AddCode, SetCode or RemoveCodeAt to change the stored codes.
                return _codes.ToList();
            }

            set
            {
                _codes = value;
                _cachedSize = 0;
            }
        }

        public int GetCodeCount()
        {
            return _codes.Count;
        }

        public int GetCode(int index)
        {
            return _codes[index];
        }

        public void SetCode(int index, int val)
        {
            _codes[index] = val;
            _cachedSize = 0;
        }

        public void RemoveCodeAt(int index)
        {
            _codes.RemoveAt(index);
            _cachedSize = 0;
        }

        public void AddCode(int val)
        {
            _codes.Add(val);
            _cachedSize = 0;
        }

        /// <summary>
        /// Encoded as field 8 and written after all the codes.
        /// </summary>
        public int starttime
        {
            get
            {
                return _starttime;
            }

            set
            {
                _starttime = value;
                _cachedSize = 0;
            }
        }

        public ProgressReport()
        {
        }

        public ProgressReport(byte[] data)
        {
            // Parsed codes are appended to the empty list created by the field initializer.
            Deserialize(data);
        }

        public int ComputeSize()
        {
            if (_cachedSize == 0)
            {
                // Tags follow field << 3 with wire type 0: 0x8 is field 1 and 0x10 is field 2, up
                // to 0x40 for field 8.
                _cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x8);
                _cachedSize += Encoding.WireFormat.ComputeVarint32Size(Id);
                _cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x10);
                _cachedSize += Encoding.WireFormat.ComputeVarint32Size(Total);
                _cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x18);
                _cachedSize += Encoding.WireFormat.ComputeVarint32Size(Processed);
                _cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x20);
                _cachedSize += Encoding.WireFormat.ComputeVarint32Size(Failed);
                _cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x28);
                _cachedSize += Encoding.WireFormat.ComputeVarint32Size(Skipped);
                _cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x30);
                _cachedSize += Encoding.WireFormat.ComputeVarint32Size(Pending);
                // Each code costs its own tag byte plus its varint; codes 1 and 300 add 1 + 1 + 1
                // + 2 = 6 bytes.
                foreach (var code in _codes)
                {
                    _cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x38);
                    _cachedSize += Encoding.WireFormat.ComputeVarint32Size(code);
                }

                _cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x40);
                _cachedSize += Encoding.WireFormat.ComputeVarint32Size(starttime);
            }

            return _cachedSize;
        }

        public byte[] Serialize()
        {
            var stream = new System.IO.MemoryStream();
            var writer = new System.IO.BinaryWriter(stream);
            Serialize(writer);
            return stream.ToArray();
        }

        public void Serialize(System.IO.BinaryWriter output)
        {
            Encoding.WireFormat.WriteVarint32(output, 0x8);
            Encoding.WireFormat.WriteVarint32(output, Id);
            Encoding.WireFormat.WriteVarint32(output, 0x10);
            Encoding.WireFormat.WriteVarint32(output, Total);
            Encoding.WireFormat.WriteVarint32(output, 0x18);
            Encoding.WireFormat.WriteVarint32(output, Processed);
            Encoding.WireFormat.WriteVarint32(output, 0x20);
            Encoding.WireFormat.WriteVarint32(output, Failed);
            Encoding.WireFormat.WriteVarint32(output, 0x28);
            Encoding.WireFormat.WriteVarint32(output, Skipped);
            Encoding.WireFormat.WriteVarint32(output, 0x30);
            Encoding.WireFormat.WriteVarint32(output, Pending);
            // Writing one tag per code matches case 7 in Deserialize, which adds one code per tag.
            foreach (var code in _codes)
            {
                Encoding.WireFormat.WriteVarint32(output, 0x38);
                Encoding.WireFormat.WriteVarint32(output, code);
            }

            // starttime follows the codes, but Deserialize does not rely on this order because it
            // dispatches on each tag.
            Encoding.WireFormat.WriteVarint32(output, 0x40);
            Encoding.WireFormat.WriteVarint32(output, starttime);
        }

        public void Deserialize(byte[] data)
        {
            var reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            // The array length is the byte budget for the whole message.
            Deserialize(reader, data.Length);
        }

        public void Deserialize(System.IO.BinaryReader input, int bound)
        {
            while (bound > 0)
            {
                int tag;
                // ReadVarint32 returns the bytes it consumed, and subtracting them keeps bound at
                // the bytes still left.
                bound -= Encoding.WireFormat.ReadVarint32(input, out tag);
                byte field = (byte)(tag >> 3);
                int code;
                int skip;
                // A field number with no case has its value skipped according to its wire type.
                switch (field)
                {
                    case 1:
                        bound -= Encoding.WireFormat.ReadVarint32(input, out _id);
                        break;
                    case 2:
                        bound -= Encoding.WireFormat.ReadVarint32(input, out _total);
                        break;
                    case 3:
                        bound -= Encoding.WireFormat.ReadVarint32(input, out _processed);
                        break;
                    case 4:
                        bound -= Encoding.WireFormat.ReadVarint32(input, out _failed);
                        break;
                    case 5:
                        bound -= Encoding.WireFormat.ReadVarint32(input, out _skipped);
                        break;
                    case 6:
                        bound -= Encoding.WireFormat.ReadVarint32(input, out _pending);
                        break;
                    case 7:
                        // Each field-7 entry appends one code, and codes already present from an
                        // earlier Deserialize remain.
                        bound -= Encoding.WireFormat.ReadVarint32(input, out code);
                        _codes.Add(code);
                        break;
                    case 8:
                        bound -= Encoding.WireFormat.ReadVarint32(input, out _starttime);
                        break;
                    default:
                        // tag & 7 is the wire type: 0 is a varint, 1 is a fixed 8 bytes, 2 is
                        // length-delimited and 5 is a fixed 4 bytes.
                        switch (tag & 7)
                        {
                            case 0:
                                // The value is read into skip and discarded; only its byte count
                                // comes off bound.
                                bound -= Encoding.WireFormat.ReadVarint32(input, out skip);
                                break;
                            case 1:
                                input.ReadBytes(8);
                                bound -= 8;
                                break;
                            case 2:
                                // For a length-delimited value with prefix 5, the one prefix byte
                                // and then the 5 payload bytes are both removed from bound.
                                bound -= Encoding.WireFormat.ReadVarint32(input, out skip);
                                input.ReadBytes(skip);
                                bound -= skip;
                                break;
                            case 5:
                                input.ReadBytes(4);
                                bound -= 4;
                                break;
                        }

                        break;
                }
            }
        }
    }
}
