/*
 * Holds a message with an integer under protobuf field 1 and a string under field 2, and converts
 * it to and from bytes. ComputeSize, Serialize and Deserialize walk the fields in the same order.
 * Setters clear the cached size so ComputeSize recounts after a change. Deserialize fills the
 * backing fields through the shared codec and subtracts each read's byte count from the remaining
 * bound.
 */
using System.IO;
using App.Net.Codec;
using Runtime2;

namespace App.Descriptions
{
    public class DescriptionData : MessageBase
    {
        /// <summary>
        /// 0 means no total is cached; every setter writes 0 here.
        /// </summary>
        private int __pbn__cachedSize;
        private int _id = default(int);
        private string _des;

        public int id
        {
            get { return _id; }
            set { _id = value;__pbn__cachedSize = 0; }
        }

        public string des
        {
            get { return _des; }
            set { _des = value;__pbn__cachedSize = 0; }
        }

          public DescriptionData()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public DescriptionData(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            Deserialize(data);
        }

        public int ComputeSize()
        {
            // Key 8 is field 1 with wire type 0 (1<<3|0), and 18 is field 2 with wire type 2
            // (2<<3|2), matching the keys Serialize writes.
            if (__pbn__cachedSize == 0)
            {
                __pbn__cachedSize += VarintCodec.VarintSize32(8);
                __pbn__cachedSize += VarintCodec.VarintSize32(id);
                __pbn__cachedSize += VarintCodec.VarintSize32(18);
                __pbn__cachedSize += VarintCodec.StringSize(des);
            }
            return __pbn__cachedSize;
        }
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
            VarintCodec.WriteVarint32(bb, id);
            VarintCodec.WriteVarint32(bb, 18);
            VarintCodec.WriteString(bb, des);
        }
        public void Deserialize(byte[] data)
        {
            BinaryReader br = new BinaryReader(new MemoryStream(data));
            Deserialize(br, data.Length);
        }
        public void Deserialize(BinaryReader br, int bound)
        {
            // Each codec read returns its byte count, so for bytes 08 05 the bound falls from 2 to
            // 1 after the key and to 0 after the value.
            while (bound > 0)
            {
                int key;
                bound -= VarintCodec.ReadVarint32(br, out key);
                byte field = (byte)(key >> 3);
                switch (field)
                {
                    case 1:
                        bound -= VarintCodec.ReadVarint32(br, out _id);
                        break;
                    case 2:
                        bound -= VarintCodec.ReadString(br, out _des);
                        break;
                }
            }
        }

    }

}
