using System.IO;
using System.Linq;

namespace App.Equipment2
{
    /// <summary>
    /// One equipment entry: index (field 1), flags (field 2) and a nested BattleReport (field 3),
    /// which is written as length-delimited bytes.
    /// </summary>
    public class EquipmentItem : App.Protocol.MessageBase
    {
        /// <summary>
        /// Cached encoded size. Zero means recompute. Every setter sets it back to zero.
        /// </summary>
        private int __ProtoBuf_inbhash = 0;

        private int index;
        private int flags;
        private global::Protocol.Battle.BattleReport payload;

        public int GetIndex()
        {
            return this.index;
        }

        public void SetIndex(int value)
        {
            this.index = value;
            this.__ProtoBuf_inbhash = 0;
        }

        public int GetFlags()
        {
            return this.flags;
        }

        public void SetFlags(int value)
        {
            this.flags = value;
            this.__ProtoBuf_inbhash = 0;
        }

        /// <summary>
        /// Returns the stored object itself. Changes made to it do not reset this message's cached
        /// size.
        /// </summary>
        public global::Protocol.Battle.BattleReport GetPayload()
        {
            return this.payload;
        }

        public void SetPayload(global::Protocol.Battle.BattleReport value)
        {
            this.payload = value;
            this.__ProtoBuf_inbhash = 0;
        }

        public EquipmentItem()
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public EquipmentItem(byte[] data)
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            this.ParseFrom(data);
        }

        /// <summary>
        /// The nested report costs tag 26 (field 3 &lt;&lt; 3 | 2) plus a varint of its length plus
        /// the length itself. For example, a 10-byte report adds 1 + 1 + 10 = 12 bytes.
        /// CalculateSize and WriteTo both call GetPayload without checking it, so the payload must
        /// be set before either runs.
        /// </summary>
        public int CalculateSize()
        {
            if (this.__ProtoBuf_inbhash == 0)
            {
                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(8);
                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(this.GetIndex());

                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(16);
                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(this.GetFlags());

                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(26);
                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(this.GetPayload().ComputeSize());
                this.__ProtoBuf_inbhash += this.GetPayload().ComputeSize();
            }
            return this.__ProtoBuf_inbhash;
        }

        public byte[] ToBytes()
        {
            var __ProtoBuf_inbBA_ = new MemoryStream();
            var __ProtoBuf_inbBW_ = new BinaryWriter(__ProtoBuf_inbBA_);
            this.WriteTo(__ProtoBuf_inbBW_);

            return __ProtoBuf_inbBA_.ToArray();
        }

        public void WriteTo(BinaryWriter writer)
        {
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, this.GetIndex());

            Encoding.WireFormat.WriteVarint32(writer, 16);
            Encoding.WireFormat.WriteVarint32(writer, this.GetFlags());

            // The length prefix has to equal exactly the number of bytes Serialize writes, because
            // the reader subtracts that prefix from its remaining length.
            Encoding.WireFormat.WriteVarint32(writer, 26);
            Encoding.WireFormat.WriteVarint32(writer, this.GetPayload().ComputeSize());
            this.GetPayload().Serialize(writer);
        }

        public void ParseFrom(byte[] data)
        {
            var reader = new BinaryReader(new MemoryStream(data));
            this.MergeFrom(reader, data.Length);
        }

        /// <summary>
        /// For field 3, the prefix gives the size of the nested report, and that many bytes are
        /// handed to Deserialize. Each field 3 replaces any earlier payload instead of merging into
        /// it.
        /// </summary>
        public void MergeFrom(BinaryReader reader, int length
        )
        {
            while (length > 0)
            {
                int inbTag_;
                length -= Encoding.WireFormat.ReadVarint32(reader, out inbTag_);
                var inbFieldNumber_ = (byte) (inbTag_ >> 3);
                int inbTemp_ = 0;
                switch (inbFieldNumber_)
                {
                    case 1:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.index);
                        break;
                    case 2:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.flags);
                        break;
                    case 3:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out inbTemp_);
                        this.payload = new global::Protocol.Battle.BattleReport();
                        this.payload.Deserialize(reader, inbTemp_);
                        length -= inbTemp_;
                        break;
                }
            }
        }
    }
}
