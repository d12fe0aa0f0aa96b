/*
 * Carries three integers: a primary value, an item id and an optional count, encoded as tag/varint
 * pairs with tags 8, 16 and 24 for fields 1 to 3. The first two fields are always written. The
 * count is written only once hasCount is set, either by SetCount or by decoding field 3, so a
 * fresh entry omits it even though countValue starts at 1. Every setter clears the cached size
 * that GetSerializedSize rebuilds on demand, and MergeFrom overwrites fields in the order they
 * appear in the input.
 */
using System.IO;
namespace App.Messages.Item
{
    public class ItemEntry : App.Protocol.MessageBase
    {
        private int serializedSize = 0;

        private int primaryValue = __default_primaryValue;

        private const int __default_primaryValue = 0;

        public int GetPrimaryValue()
        {
            return this.primaryValue;
        }

        public void SetPrimaryValue(int value)
        {
            this.primaryValue = value;
            serializedSize = 0;
        }

        private int itemIdValue = __default_itemIdValue;

        private const int __default_itemIdValue = 0;

        public int itemId
        {
            get
            {
                return this.itemIdValue;
            }
            set
            {
                this.itemIdValue = value;
                serializedSize = 0;
            }
        }

        /// <summary>
        /// Defaults to 1, unlike the other fields. This default is not serialized until hasCount
        /// becomes true.
        /// </summary>
        private int countValue = __default_countValue;

        private const int __default_countValue = 1;

        public int GetCount()
        {
            return this.countValue;
        }

        public void SetCount(int value)
        {
            this.countValue = value;
            // Marking the count as present makes Serialize and GetSerializedSize include field 3,
            // even when the value equals the default 1.
            hasCount = true;
            serializedSize = 0;
        }

        private bool hasCount = false;
        /// <summary>构造函数</summary>
        public ItemEntry()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            // Reassigns the default count. hasCount stays false, so the count is still left out of
            // serialized output.
            countValue = __default_countValue;
        }

        /// <summary>构造函数</summary>
        /// <param name="__buffer__">需要解包的字节数组</param>
        public ItemEntry(byte[] __buffer__)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            countValue = __default_countValue;
            MergeFrom(__buffer__);
        }

        /// <summary>计算该数据包大小</summary>
        public int GetSerializedSize()
        {
            if (serializedSize == 0)
            {
                serializedSize += 1 + Encoding.WireFormat.ComputeVarint32Size(GetPrimaryValue());
                serializedSize += 1 + Encoding.WireFormat.ComputeVarint32Size(itemId);
                // Field 3 adds its bytes only when present. For example, with one-byte varints,
                // primary 5 and itemId 7 give 4 bytes, and a set count brings the total to 6.
                if (hasCount)
                {
                    serializedSize += 1 + Encoding.WireFormat.ComputeVarint32Size(GetCount());
                }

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
            Encoding.WireFormat.WriteVarint32(__writer__, GetPrimaryValue());
            Encoding.WireFormat.WriteVarint32(__writer__, 16);
            Encoding.WireFormat.WriteVarint32(__writer__, itemId);
            if (hasCount)
            {
                Encoding.WireFormat.WriteVarint32(__writer__, 24);
                Encoding.WireFormat.WriteVarint32(__writer__, GetCount());
            }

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
            while (__len__ > 0)
            {
                int tag;
                __len__ -= Encoding.WireFormat.ReadVarint32(__reader__, out tag);
                // tag >> 3 drops the wire-type bits, so 24 >> 3 = 3 reaches the count case.
                switch ((byte)(tag >> 3))
                {
                    case 1:
                        {
                            __len__ -= Encoding.WireFormat.ReadVarint32(__reader__, out this.primaryValue);
                            break;
                        }

                    case 2:
                        {
                            __len__ -= Encoding.WireFormat.ReadVarint32(__reader__, out this.itemIdValue);
                            break;
                        }

                    case 3:
                        {
                            __len__ -= Encoding.WireFormat.ReadVarint32(__reader__, out this.countValue);
                            // Decoding field 3 marks the count as present, so re-serializing keeps
                            // it.
                            this.hasCount = true;
                            break;
                        }

                }
            }

        }

    }
}
