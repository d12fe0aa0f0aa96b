using System.IO;
using System.Collections.Generic;
using System.Linq;

namespace App.Inventory2
{
    /// <summary>
    /// A revision number (field 2) followed by any number of nested Ranking3 records (field 3).
    /// There is no field 1.
    /// </summary>
    public class InventoryList : App.Protocol.MessageBase
    {
        /// <summary>
        /// Cached encoded size. Zero means recompute. Setters and the list mutators set it back to
        /// zero.
        /// </summary>
        private int __ProtoBuf_inbhash = 0;

        private int revision;
        private System.Collections.Generic.List<App.Rankings2.Ranking3> records;

        public int GetRevision()
        {
            return this.revision;
        }

        public void SetRevision(int value)
        {
            this.revision = value;
            this.__ProtoBuf_inbhash = 0;
        }

        /// <summary>
        /// Returns a shallow copy of the list. The Ranking3 objects inside are shared with this
        /// message.
        /// </summary>
        public System.Collections.Generic.List<App.Rankings2.Ranking3> GetRecords()
        {
            return this.records.ToList();
        }

        /// <summary>
        /// Keeps the caller's list reference. Later edits made through that reference do not reset
        /// the cached size.
        /// </summary>
        public void SetRecords(System.Collections.Generic.List<App.Rankings2.Ranking3> value)
        {
            this.records = value;
            this.__ProtoBuf_inbhash = 0;
        }

        public int RecordCount()
        {
            return this.records.Count;
        }

        public App.Rankings2.Ranking3 GetRecord(int index)
        {
            return this.records[index];
        }

        public void SetRecord(int index, App.Rankings2.Ranking3 value)
        {
            this.records[index] = value;
            this.__ProtoBuf_inbhash = 0;
        }

        public void RemoveRecord(int index)
        {
            this.records.RemoveAt(index);
            this.__ProtoBuf_inbhash = 0;
        }

        public void AddRecord(App.Rankings2.Ranking3 value)
        {
            this.records.Add(value);
            this.__ProtoBuf_inbhash = 0;
        }

        public InventoryList()
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            this.records = new System.Collections.Generic.List<App.Rankings2.Ranking3>();
        }

        public InventoryList(byte[] data)
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            this.records = new System.Collections.Generic.List<App.Rankings2.Ranking3>();
            this.ParseFrom(data);
        }

        /// <summary>
        /// Revision uses tag 16 (field 2 &lt;&lt; 3). Each record costs tag 26 (field 3,
        /// length-delimited) plus a varint length plus its body. For example, two 4-byte records
        /// add 2 × (1 + 1 + 4) = 12 bytes. An empty list adds nothing.
        /// </summary>
        public int CalculateSize()
        {
            if (this.__ProtoBuf_inbhash == 0)
            {
                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(16);
                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(this.GetRevision());
                foreach (var __inbElem in this.records)
                {
                    this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(26);
                    this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(__inbElem.ComputeSize);
                    this.__ProtoBuf_inbhash += __inbElem.ComputeSize;
                }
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
            Encoding.WireFormat.WriteVarint32(writer, 16);
            Encoding.WireFormat.WriteVarint32(writer, this.GetRevision());
            // Records are written in list order. The reader appends them in the order they arrive,
            // so the order is kept on a round trip.
            foreach (var x in this.records)
            {
                Encoding.WireFormat.WriteVarint32(writer, 26);
                Encoding.WireFormat.WriteVarint32(writer, x.ComputeSize);
                x.WriteTo(writer);
            }
        }

        public void ParseFrom(byte[] data)
        {
            var reader = new BinaryReader(new MemoryStream(data));
            this.MergeFrom(reader, data.Length);
        }

        /// <summary>
        /// Each record is read from exactly the number of bytes given by its length prefix, and
        /// then appended. Records already in the list are kept, so repeated merges accumulate.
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
                App.Rankings2.Ranking3 inbTemp_ref_;
                switch (inbFieldNumber_)
                {
                    case 2:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.revision);
                        break;
                    case 3:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out inbTemp_);
                        inbTemp_ref_ = new App.Rankings2.Ranking3();
                        inbTemp_ref_.MergeFrom(reader, inbTemp_);
                        length -= inbTemp_;
                        this.records.Add(inbTemp_ref_);
                        break;
                }
            }
        }
    }
}
