/*
 * Holds three integers (a primary value, an item id and a secondary value) and encodes each as a
 * tag/varint pair, with tags 8, 16 and 24 for fields 1 to 3. All three are always written in that
 * order, so the output layout is fixed apart from varint lengths. The setters and the itemId
 * property setter store the value and clear the cached size used by GetSerializedSize. MergeFrom
 * reads pairs until the supplied byte count is spent and fills fields by number.
 */
using System.IO;
namespace App.Messages.ItemSlot
{
    public class ItemSlot2 : App.Protocol.MessageBase
    {
        /// <summary>
        /// A value of 0 means the size must be recomputed. Each setter, including the itemId
        /// property, resets it to 0.
        /// </summary>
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

        /// <summary>
        /// Exposed as a property rather than Get/Set methods, but it clears the size cache just
        /// like the setters do.
        /// </summary>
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

        private int secondaryValue = __default_secondaryValue;

        private const int __default_secondaryValue = 0;

        public int GetSecondaryValue()
        {
            return this.secondaryValue;
        }

        public void SetSecondaryValue(int value)
        {
            this.secondaryValue = value;
            serializedSize = 0;
        }
        /// <summary>构造函数</summary>
        public ItemSlot2()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        /// <summary>构造函数</summary>
        /// <param name="__buffer__">需要解包的字节数组</param>
        public ItemSlot2(byte[] __buffer__)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            MergeFrom(__buffer__);
        }

        /// <summary>计算该数据包大小</summary>
        public int GetSerializedSize()
        {
            if (serializedSize == 0)
            {
                // Each field costs one tag byte plus its varint. For example, three one-byte
                // values total 3 × 2 = 6 bytes.
                serializedSize += 1 + Encoding.WireFormat.ComputeVarint32Size(GetPrimaryValue());
                serializedSize += 1 + Encoding.WireFormat.ComputeVarint32Size(itemId);
                serializedSize += 1 + Encoding.WireFormat.ComputeVarint32Size(GetSecondaryValue());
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
            // Tag 16 = (2 << 3) | 0 precedes the item id, matching case 2 in MergeFrom.
            Encoding.WireFormat.WriteVarint32(__writer__, 16);
            Encoding.WireFormat.WriteVarint32(__writer__, itemId);
            Encoding.WireFormat.WriteVarint32(__writer__, 24);
            Encoding.WireFormat.WriteVarint32(__writer__, GetSecondaryValue());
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
            // Stops once the bytes consumed, as reported by each ReadVarint32, add up to the given
            // length.
            while (__len__ > 0)
            {
                int tag;
                __len__ -= Encoding.WireFormat.ReadVarint32(__reader__, out tag);
                // The byte cast keeps only the low eight bits of the field number. Numbers with no
                // case read nothing further.
                switch ((byte)(tag >> 3))
                {
                    case 1:
                        {
                            __len__ -= Encoding.WireFormat.ReadVarint32(__reader__, out this.primaryValue);
                            break;
                        }

                    case 2:
                        {
                            // Writes the backing field directly, bypassing the itemId setter.
                            __len__ -= Encoding.WireFormat.ReadVarint32(__reader__, out this.itemIdValue);
                            break;
                        }

                    case 3:
                        {
                            __len__ -= Encoding.WireFormat.ReadVarint32(__reader__, out this.secondaryValue);
                            break;
                        }

                }
            }

        }

    }
}
