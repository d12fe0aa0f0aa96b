using System.IO;
using System.Collections.Generic;
using System.Linq;

namespace App.Scripts
{
    /// <summary>
    /// A stamp (field 1), repeated Purchase actions (field 2), a priority (field 3), and an
    /// optional timeout (field 4) that is present only after SetTimeout or after reading field 4.
    /// </summary>
    public class ScriptBlock : App.Protocol.MessageBase
    {
        /// <summary>
        /// Cached encoded size. Zero means recompute. Every setter and action mutator sets it back
        /// to zero.
        /// </summary>
        private int __ProtoBuf_inbhash = 0;

        private int stamp;
        private System.Collections.Generic.List<App.Purchases.Purchase> actions;
        private int priority;
        /// <summary>
        /// Once set, it stays true. No member here clears it, so the timeout is written from then
        /// on.
        /// </summary>
        private bool hasTimeout;
        private int timeout;

        public int GetStamp()
        {
            return this.stamp;
        }

        public void SetStamp(int value)
        {
            this.stamp = value;
            this.__ProtoBuf_inbhash = 0;
        }

        /// <summary>
        /// Returns a shallow copy. The Purchase objects are shared with this message.
        /// </summary>
        public System.Collections.Generic.List<App.Purchases.Purchase> GetActions()
        {
            return this.actions.ToList();
        }

        /// <summary>
        /// Keeps the caller's list object itself.
        /// </summary>
        public void SetActions(System.Collections.Generic.List<App.Purchases.Purchase> value)
        {
            this.actions = value;
            this.__ProtoBuf_inbhash = 0;
        }

        public int ActionCount()
        {
            return this.actions.Count;
        }

        /// <summary>
        /// Index must be within 0..ActionCount()-1.
        /// </summary>
        public App.Purchases.Purchase GetAction(int index)
        {
            return this.actions[index];
        }

        public void SetAction(int index, App.Purchases.Purchase value)
        {
            this.actions[index] = value;
            this.__ProtoBuf_inbhash = 0;
        }

        public void RemoveAction(int index)
        {
            this.actions.RemoveAt(index);
            this.__ProtoBuf_inbhash = 0;
        }

        public void AddAction(App.Purchases.Purchase value)
        {
            this.actions.Add(value);
            this.__ProtoBuf_inbhash = 0;
        }

        public int GetPriority()
        {
            return this.priority;
        }

        public void SetPriority(int value)
        {
            this.priority = value;
            this.__ProtoBuf_inbhash = 0;
        }

        public int GetTimeout()
        {
            return this.timeout;
        }

        public void SetTimeout(int value)
        {
            this.timeout = value;
            this.hasTimeout = true;
            this.__ProtoBuf_inbhash = 0;
        }

        public ScriptBlock()
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            this.actions = new System.Collections.Generic.List<App.Purchases.Purchase>();
        }

        public ScriptBlock(byte[] data)
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            this.actions = new System.Collections.Generic.List<App.Purchases.Purchase>();
            this.ParseFrom(data);
        }

        /// <summary>
        /// Each action costs tag 18 plus a varint length plus its body. Priority always costs tag
        /// 24 plus its value. The timeout pair (tag 32) is counted only when hasTimeout is set. For
        /// example, stamp 1, no actions, priority 2 and no timeout gives 2 + 2 = 4 bytes.
        /// </summary>
        public int CalculateSize()
        {
            if (this.__ProtoBuf_inbhash == 0)
            {
                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(8);
                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(this.GetStamp());
                foreach (var __inbElem in this.actions)
                {
                    this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(18);
                    this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(__inbElem.ComputeSize);
                    this.__ProtoBuf_inbhash += __inbElem.ComputeSize;
                }

                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(24);
                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(this.GetPriority());

                if (this.hasTimeout)
                {
                    this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(32);
                    this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(this.GetTimeout());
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

        /// <summary>
        /// Writes fields in order 1, 2, 3, 4, with the same presence rules as CalculateSize, so the
        /// two agree on the byte count.
        /// </summary>
        public void WriteTo(BinaryWriter writer)
        {
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, this.GetStamp());
            foreach (var x in this.actions)
            {
                Encoding.WireFormat.WriteVarint32(writer, 18);
                Encoding.WireFormat.WriteVarint32(writer, x.ComputeSize);
                x.WriteTo(writer);
            }

            Encoding.WireFormat.WriteVarint32(writer, 24);
            Encoding.WireFormat.WriteVarint32(writer, this.GetPriority());

            if (this.hasTimeout)
            {
                Encoding.WireFormat.WriteVarint32(writer, 32);
                Encoding.WireFormat.WriteVarint32(writer, this.GetTimeout());
            }
        }

        public void ParseFrom(byte[] data)
        {
            var reader = new BinaryReader(new MemoryStream(data));
            this.MergeFrom(reader, data.Length);
        }

        /// <summary>
        /// Actions are appended in the order they arrive, each read from its own length-prefixed
        /// span. Reading field 4 also sets hasTimeout, so a decoded timeout is written back out on
        /// the next encode.
        /// </summary>
        public void MergeFrom(BinaryReader reader, int length
        )
        {
            this.__ProtoBuf_inbhash = 0;
            while (length > 0)
            {
                int inbTag_;
                length -= Encoding.WireFormat.ReadVarint32(reader, out inbTag_);
                var inbFieldNumber_ = (byte) (inbTag_ >> 3);
                int inbTemp_ = 0;
                App.Purchases.Purchase inbTemp_ref_;
                switch (inbFieldNumber_)
                {
                    case 1:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.stamp);
                        break;
                    case 2:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out inbTemp_);
                        inbTemp_ref_ = new App.Purchases.Purchase();
                        inbTemp_ref_.MergeFrom(reader, inbTemp_);
                        length -= inbTemp_;
                        this.actions.Add(inbTemp_ref_);
                        break;
                    case 3:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.priority);
                        break;
                    case 4:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.timeout);
                        this.hasTimeout = true;
                        break;
                }
            }
        }
    }
}
