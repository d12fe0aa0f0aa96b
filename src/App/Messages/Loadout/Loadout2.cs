/*
 * Stores three integers (primary, secondary, tertiary) and encodes each as a tag/varint pair, with
 * tags 8, 16 and 24 for fields 1 to 3. Serialize writes all three every time, in field order.
 * GetSerializedSize computes the matching length once and caches it until a setter clears it.
 * MergeFrom reads tag/value pairs until the given byte count is consumed, assigning each
 * recognised field number and leaving unmentioned fields at their previous values.
 */
using System.IO;
namespace App.Messages.Loadout
{
    public class Loadout2 : App.Protocol.MessageBase
    {
        /// <summary>
        /// Size cache in which 0 means stale. SetPrimaryValue, SetSecondaryValue and
        /// SetTertiaryValue each reset it.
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

        private int tertiaryValue = __default_tertiaryValue;

        private const int __default_tertiaryValue = 0;

        public int GetTertiaryValue()
        {
            return this.tertiaryValue;
        }

        public void SetTertiaryValue(int value)
        {
            this.tertiaryValue = value;
            serializedSize = 0;
        }
        /// <summary>构造函数</summary>
        public Loadout2()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        /// <summary>构造函数</summary>
        /// <param name="__buffer__">需要解包的字节数组</param>
        public Loadout2(byte[] __buffer__)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            // Fields start at their 0 defaults, so any field absent from the buffer stays 0 after
            // MergeFrom.
            MergeFrom(__buffer__);
        }

        /// <summary>计算该数据包大小</summary>
        public int GetSerializedSize()
        {
            if (serializedSize == 0)
            {
                // Mirrors Serialize with one tag byte plus the value's varint per field. For
                // example, values needing 1, 2 and 1 bytes give 2 + 3 + 2 = 7.
                serializedSize += 1 + Encoding.WireFormat.ComputeVarint32Size(GetPrimaryValue());
                serializedSize += 1 + Encoding.WireFormat.ComputeVarint32Size(GetSecondaryValue());
                serializedSize += 1 + Encoding.WireFormat.ComputeVarint32Size(GetTertiaryValue());
            }

            return serializedSize;
        }

        /// <summary>序列化</summary>
        public byte[] ToByteArray()
        {
            var __ms__ = new MemoryStream();
            var __writer__ = new BinaryWriter(__ms__);
            Serialize(__writer__);
            // ToArray copies out everything written, regardless of the stream position.
            return __ms__.ToArray();
        }

        /// <summary>序列化</summary>
        /// <param name="__writer__">BinaryWriter</param>
        public void Serialize(BinaryWriter __writer__)
        {
            // 8, 16 and 24 are field numbers 1, 2 and 3 shifted left by three, with wire type 0.
            Encoding.WireFormat.WriteVarint32(__writer__, 8);
            Encoding.WireFormat.WriteVarint32(__writer__, GetPrimaryValue());
            Encoding.WireFormat.WriteVarint32(__writer__, 16);
            Encoding.WireFormat.WriteVarint32(__writer__, GetSecondaryValue());
            Encoding.WireFormat.WriteVarint32(__writer__, 24);
            Encoding.WireFormat.WriteVarint32(__writer__, GetTertiaryValue());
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
                // The tag's varint length is subtracted first, so __len__ counts only what remains
                // for the value and later pairs.
                __len__ -= Encoding.WireFormat.ReadVarint32(__reader__, out tag);
                // A repeated field number just overwrites the earlier value. Numbers without a
                // case read no value.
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
                            __len__ -= Encoding.WireFormat.ReadVarint32(__reader__, out this.tertiaryValue);
                            break;
                        }

                }
            }

        }

    }
}
