/*
 * Holds a primary value, a secondary value, an item id and an optional quantity, encoded as
 * tag/varint pairs with tags 8, 16, 24 and 32 for fields 1 to 4. The first three fields are always
 * written. The quantity is written only after SetQuantity or after decoding field 4, which
 * hasQuantity tracks, so a quantity of 0 can still be sent if it was set explicitly. Setters clear
 * the size cache that GetSerializedSize fills on demand. MergeFrom consumes pairs until the
 * supplied length is used, overwriting fields as they come.
 */
using System.IO;
namespace App.Messages.ItemTransfer
{
    public class ItemTransfer2 : App.Protocol.MessageBase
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
        /// Presence flag for the quantity. It stays false on construction, so a new message carries
        /// only fields 1 to 3.
        /// </summary>
        private bool hasQuantity = false;

        private int quantityValue = __default_quantityValue;

        private const int __default_quantityValue = 0;

        public int GetQuantity()
        {
            return this.quantityValue;
        }

        public void SetQuantity(int value)
        {
            this.quantityValue = value;
            // Setting presence here lets SetQuantity(0) still emit field 4, since the value alone
            // cannot tell an unset quantity from 0.
            hasQuantity = true;
            serializedSize = 0;
        }
        /// <summary>构造函数</summary>
        public ItemTransfer2()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        /// <summary>构造函数</summary>
        /// <param name="__buffer__">需要解包的字节数组</param>
        public ItemTransfer2(byte[] __buffer__)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            MergeFrom(__buffer__);
        }

        /// <summary>计算该数据包大小</summary>
        public int GetSerializedSize()
        {
            if (serializedSize == 0)
            {
                serializedSize += 1 + Encoding.WireFormat.ComputeVarint32Size(GetPrimaryValue());
                serializedSize += 1 + Encoding.WireFormat.ComputeVarint32Size(GetSecondaryValue());
                serializedSize += 1 + Encoding.WireFormat.ComputeVarint32Size(itemId);
                // Quantity bytes are counted only when present. For example, with one-byte varints
                // the three fixed fields give 6 bytes, and a set quantity makes 8.
                if (hasQuantity)
                {
                    serializedSize += 1 + Encoding.WireFormat.ComputeVarint32Size(GetQuantity());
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
            Encoding.WireFormat.WriteVarint32(__writer__, GetSecondaryValue());
            Encoding.WireFormat.WriteVarint32(__writer__, 24);
            Encoding.WireFormat.WriteVarint32(__writer__, itemId);
            if (hasQuantity)
            {
                // Tag 32 = (4 << 3) | 0 marks field 4 with the varint wire type; MergeFrom maps it
                // back via 32 >> 3 = 4.
                Encoding.WireFormat.WriteVarint32(__writer__, 32);
                Encoding.WireFormat.WriteVarint32(__writer__, GetQuantity());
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
            // __len__ is decreased by every read's returned count; the loop ends when it is no
            // longer positive.
            while (__len__ > 0)
            {
                int tag;
                __len__ -= Encoding.WireFormat.ReadVarint32(__reader__, out tag);
                switch ((byte)(tag >> 3))
                {
                    case 1:
                        {
                            __len__ -= Encoding.WireFormat.ReadVarint32(__reader__, out this.primaryValue);
                            break;
                        }

                    case 2:
                        {
                            __len__ -= Encoding.WireFormat.ReadVarint32(__reader__, out this.secondaryValue);
                            break;
                        }

                    case 3:
                        {
                            // Stores into the backing field directly, so the itemId property
                            // setter is not run.
                            __len__ -= Encoding.WireFormat.ReadVarint32(__reader__, out this.itemIdValue);
                            break;
                        }

                    case 4:
                        {
                            __len__ -= Encoding.WireFormat.ReadVarint32(__reader__, out this.quantityValue);
                            // Records that the quantity came from the input, so re-serializing
                            // writes field 4 again.
                            this.hasQuantity = true;
                            break;
                        }

                }
            }

        }

    }
}
