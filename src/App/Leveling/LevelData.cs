/*
 * Holds three integers, a level and two further values, as protobuf varint fields 1, 2 and 3.
 * Serialize writes keys 8, 16 and 24, each followed by its value. ComputeSize sums the same six
 * varints and caches the result until a setter clears it. Deserialize reads key-value pairs until
 * its byte bound reaches 0.
 */
using System.IO;
using App.Net.Codec;
using Runtime2;

namespace App.Leveling
{
    public class LevelData : MessageBase
    {
        /// <summary>
        /// 0 means no cached size; each setter writes 0.
        /// </summary>
        private int __pbn__cachedSize;
        private int _level = default(int);
        private int _addId = default(int);
        private int _hideId = default(int);

        public int level
        {
            get { return _level; }
            set { _level = value;__pbn__cachedSize = 0; }
        }

        /// <summary>
        /// GetFirstValue/SetFirstValue use _addId (field 2), and GetSecondValue/SetSecondValue use
        /// _hideId (field 3).
        /// </summary>
        public int GetFirstValue()
        {
            return _addId;
        }

        public void SetFirstValue(int value)
        {
            _addId = value;__pbn__cachedSize = 0;
        }

        public int GetSecondValue()
        {
            return _hideId;
        }

        public void SetSecondValue(int value)
        {
            _hideId = value;__pbn__cachedSize = 0;
        }

          public LevelData()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public LevelData(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            Deserialize(data);
        }

        public int ComputeSize()
        {
            if (__pbn__cachedSize == 0)
            {
                // With all three values between 0 and 127, each varint is one byte and the total
                // is 6.
                __pbn__cachedSize += VarintCodec.VarintSize32(8);
                __pbn__cachedSize += VarintCodec.VarintSize32(level);
                __pbn__cachedSize += VarintCodec.VarintSize32(16);
                __pbn__cachedSize += VarintCodec.VarintSize32(GetFirstValue());
                __pbn__cachedSize += VarintCodec.VarintSize32(24);
                __pbn__cachedSize += VarintCodec.VarintSize32(GetSecondValue());
            }
            return __pbn__cachedSize;
        }
        /// <summary>
        /// ToArray returns all written bytes whatever the stream position.
        /// </summary>
        public byte[] Serialize()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(stream);
            Serialize(bw);
            return stream.ToArray();
        }
        public void Serialize(BinaryWriter bb)
        {
            VarintCodec.WriteVarint32(bb, 8);
            VarintCodec.WriteVarint32(bb, level);
            VarintCodec.WriteVarint32(bb, 16);
            VarintCodec.WriteVarint32(bb, GetFirstValue());
            VarintCodec.WriteVarint32(bb, 24);
            VarintCodec.WriteVarint32(bb, GetSecondValue());
        }
        public void Deserialize(byte[] data)
        {
            BinaryReader br = new BinaryReader(new MemoryStream(data));
            Deserialize(br, data.Length);
        }
        public void Deserialize(BinaryReader br, int bound)
        {
            // Example: bytes 08 05 10 07 set level to 5 and the first value to 7, while the bound
            // goes 4, 3, 2, 1, 0.
            while (bound > 0)
            {
                int key;
                bound -= VarintCodec.ReadVarint32(br, out key);
                byte field = (byte)(key >> 3);
                switch (field)
                {
                    case 1:
                        bound -= VarintCodec.ReadVarint32(br, out _level);
                        break;
                    case 2:
                        bound -= VarintCodec.ReadVarint32(br, out _addId);
                        break;
                    // Key 24 (3<<3|0) selects field 3.
                    case 3:
                        bound -= VarintCodec.ReadVarint32(br, out _hideId);
                        break;
                }
            }
        }

    }

}
