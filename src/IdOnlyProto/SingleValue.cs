/*
 * Holds a single integer, encoded as field 2 with the varint wire type, and converts it to and
 * from bytes; the setter clears the byte count that ComputeSize fills lazily.
 */
namespace IdOnlyProto
{
    public class SingleValue : App.Protocol.MessageBase
    {
        /// <summary>
        /// 0 means the size has not been computed yet; the Value setter resets it.
        /// </summary>
        private int _cachedSize = 0;
        private int _value = 0;

        public int Value
        {
            get
            {
                return _value;
            }

            set
            {
                _value = value;
                _cachedSize = 0;
            }
        }

        public SingleValue()
        {
        }

        public SingleValue(byte[] data)
        {
            Deserialize(data);
        }

        public int ComputeSize()
        {
            if (_cachedSize == 0)
            {
                // 0x10 is field 2 << 3 | wire type 0. For Value 1 the total is 2 bytes: one for
                // the tag and one for the value.
                _cachedSize += Encoding.WireFormat.ComputeVarint32Size(0x10);
                _cachedSize += Encoding.WireFormat.ComputeVarint32Size(Value);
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
            Encoding.WireFormat.WriteVarint32(output, 0x10);
            Encoding.WireFormat.WriteVarint32(output, Value);
        }

        public void Deserialize(byte[] data)
        {
            var reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            Deserialize(reader, data.Length);
        }

        public void Deserialize(System.IO.BinaryReader input, int bound)
        {
            // bound counts the bytes left, and each read subtracts the bytes it consumed; only
            // field 2 is stored.
            while (bound > 0)
            {
                int tag;
                bound -= Encoding.WireFormat.ReadVarint32(input, out tag);
                byte field = (byte)(tag >> 3);
                switch (field)
                {
                    case 2:
                        bound -= Encoding.WireFormat.ReadVarint32(input, out _value);
                        break;
                }
            }
        }
    }
}
