/*
 * Holds one integer and writes it as tag 8 (field 1, varint) followed by its varint value.
 * GetSerializedSize caches the resulting length until SetValue clears it. MergeFrom restores the
 * value from a tag/varint byte run of known length.
 */
using System.IO;
namespace App.Messages.Marker
{
    public class Marker2 : App.Protocol.MessageBase
    {
        /// <summary>
        /// Size cache in which 0 is the not-yet-computed marker; SetValue resets it.
        /// </summary>
        private int serializedSize = 0;

        private int value = __default_value;

        private const int __default_value = 0;

        public int GetValue()
        {
            return this.value;
        }

        public void SetValue(int value)
        {
            this.value = value;
            serializedSize = 0;
        }
        /// <summary>构造函数</summary>
        public Marker2()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        /// <summary>构造函数</summary>
        /// <param name="__buffer__">需要解包的字节数组</param>
        public Marker2(byte[] __buffer__)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            // Decoding runs only after EnsureInitialized, as in the parameterless constructor.
            MergeFrom(__buffer__);
        }

        /// <summary>计算该数据包大小</summary>
        public int GetSerializedSize()
        {
            if (serializedSize == 0)
            {
                // One tag byte plus the value's varint length, for example 1 + 1 = 2 for a
                // one-byte value.
                serializedSize += 1 + Encoding.WireFormat.ComputeVarint32Size(GetValue());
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
            Encoding.WireFormat.WriteVarint32(__writer__, 8);
            Encoding.WireFormat.WriteVarint32(__writer__, GetValue());
        }

        /// <summary>反序列化数据包</summary>
        public void MergeFrom(byte[] __buffer__)
        {
            var __reader__ = new BinaryReader(new MemoryStream(__buffer__));
            // The whole array length is the byte budget, so the buffer must hold nothing but this
            // message's pairs.
            MergeFrom(__reader__, __buffer__.Length);
        }

        /// <summary>反序列化数据包</summary>
        public void MergeFrom(BinaryReader __reader__, int __len__)
        {
            // Runs while bytes remain, taking each ReadVarint32 result off the remaining count.
            while (__len__ > 0)
            {
                int tag;
                __len__ -= Encoding.WireFormat.ReadVarint32(__reader__, out tag);
                // The field number is the tag without its low three wire-type bits; only 1 is
                // handled.
                switch ((byte)(tag >> 3))
                {
                    case 1:
                        {
                            __len__ -= Encoding.WireFormat.ReadVarint32(__reader__, out this.value);
                            break;
                        }

                }
            }

        }

    }
}
