/*
 * Holds two integers, minValue and maxValue, and converts them to and from a byte stream of
 * tag/varint pairs in the protobuf style, where tag 8 precedes field 1 and tag 16 precedes field
 * 2. Setters store a value and clear the cached size, which GetSerializedSize then recomputes on
 * demand from the getters. Serialize and ToByteArray emit both fields in field-number order.
 * MergeFrom reads pairs back until the given byte count is used up, overwriting the fields it
 * finds and leaving the others as they were.
 */
using System.IO;
namespace App.Messages.Bounds2
{
    public class Bounds3 : App.Protocol.MessageBase
    {
        /// <summary>
        /// Holds the byte length computed by GetSerializedSize. A value of 0 means it has not been
        /// computed yet, and every setter resets it to 0 so the next call recounts.
        /// </summary>
        private int serializedSize = 0;

        private int minValue = __default_minValue;

        private const int __default_minValue = 0;

        public int GetMinValue()
        {
            return this.minValue;
        }

        public void SetMinValue(int value)
        {
            this.minValue = value;
            serializedSize = 0;
        }

        private int maxValue = __default_maxValue;

        private const int __default_maxValue = 0;

        public int GetMaxValue()
        {
            return this.maxValue;
        }

        public void SetMaxValue(int value)
        {
            this.maxValue = value;
            serializedSize = 0;
        }
        /// <summary>构造函数</summary>
        public Bounds3()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        /// <summary>构造函数</summary>
        /// <param name="__buffer__">需要解包的字节数组</param>
        public Bounds3(byte[] __buffer__)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            MergeFrom(__buffer__);
        }

        /// <summary>计算该数据包大小</summary>
        public int GetSerializedSize()
        {
            if (serializedSize == 0)
            {
                // Each field costs one byte for the tag (8 fits in a single varint byte) plus the
                // value's varint length. For example, if both values take one byte each, the total
                // is 2 + 2 = 4.
                serializedSize += 1 + Encoding.WireFormat.ComputeVarint32Size(GetMinValue());
                serializedSize += 1 + Encoding.WireFormat.ComputeVarint32Size(GetMaxValue());
            }

            return serializedSize;
        }

        /// <summary>序列化</summary>
        public byte[] ToByteArray()
        {
            var __ms__ = new MemoryStream();
            var __writer__ = new BinaryWriter(__ms__);
            Serialize(__writer__);
            return __ms__.ToArray();
        }

        /// <summary>序列化</summary>
        /// <param name="__writer__">BinaryWriter</param>
        public void Serialize(BinaryWriter __writer__)
        {
            // Tag 8 is (1 << 3) | 0, which is field 1 with the varint wire type. Tag 16 is field
            // 2, built the same way.
            Encoding.WireFormat.WriteVarint32(__writer__, 8);
            Encoding.WireFormat.WriteVarint32(__writer__, GetMinValue());
            Encoding.WireFormat.WriteVarint32(__writer__, 16);
            Encoding.WireFormat.WriteVarint32(__writer__, GetMaxValue());
        }

        /// <summary>反序列化数据包</summary>
        public void MergeFrom(byte[] __buffer__)
        {
            var __reader__ = new BinaryReader(new MemoryStream(__buffer__));
            MergeFrom(__reader__, __buffer__.Length);
        }

        /// <summary>反序列化数据包</summary>
        public void MergeFrom(BinaryReader __reader__, int __len__)
        {
            // __len__ counts the bytes still to consume. Each ReadVarint32 result is subtracted
            // from it, so the loop ends once the given length is used up.
            while (__len__ > 0)
            {
                int tag;
                __len__ -= Encoding.WireFormat.ReadVarint32(__reader__, out tag);
                // Shifting out the three wire-type bits leaves the field number, for example 16 >>
                // 3 = 2. A field number without a case reads nothing more, so the next varint is
                // taken as a tag.
                switch ((byte)(tag >> 3))
                {
                    case 1:
                        {
                            __len__ -= Encoding.WireFormat.ReadVarint32(__reader__, out this.minValue);
                            break;
                        }

                    case 2:
                        {
                            __len__ -= Encoding.WireFormat.ReadVarint32(__reader__, out this.maxValue);
                            break;
                        }

                }
            }

        }

    }
}
