using System.IO;
using System.Collections.Generic;
using System.Linq;

namespace App.Recipes
{
    /// <summary>
    /// A version (field 1), repeated Pair2 slots (field 2, length-delimited), and a checksum (field
    /// 3). All three are written on every encode.
    /// </summary>
    public class RecipeBook : App.Protocol.MessageBase
    {
        /// <summary>
        /// Cached encoded size. Zero means recompute. Each setter and slot mutator sets it back to
        /// zero.
        /// </summary>
        private int __ProtoBuf_inbhash = 0;

        private int version;
        private System.Collections.Generic.List<App.Pairs2.Pair2> slots;
        private int checksum;

        public int GetVersion()
        {
            return this.version;
        }

        public void SetVersion(int value)
        {
            this.version = value;
            this.__ProtoBuf_inbhash = 0;
        }

        /// <summary>
        /// Returns a new list. The Pair2 elements in it are the same objects this message holds.
        /// </summary>
        public System.Collections.Generic.List<App.Pairs2.Pair2> GetSlots()
        {
            return this.slots.ToList();
        }

        /// <summary>
        /// Stores the given list itself, not a copy.
        /// </summary>
        public void SetSlots(System.Collections.Generic.List<App.Pairs2.Pair2> value)
        {
            this.slots = value;
            this.__ProtoBuf_inbhash = 0;
        }

        public int SlotCount()
        {
            return this.slots.Count;
        }

        public App.Pairs2.Pair2 GetSlot(int index)
        {
            return this.slots[index];
        }

        public void SetSlot(int index, App.Pairs2.Pair2 value)
        {
            this.slots[index] = value;
            this.__ProtoBuf_inbhash = 0;
        }

        public void RemoveSlot(int index)
        {
            this.slots.RemoveAt(index);
            this.__ProtoBuf_inbhash = 0;
        }

        public void AddSlot(App.Pairs2.Pair2 value)
        {
            this.slots.Add(value);
            this.__ProtoBuf_inbhash = 0;
        }

        public int GetChecksum()
        {
            return this.checksum;
        }

        public void SetChecksum(int value)
        {
            this.checksum = value;
            this.__ProtoBuf_inbhash = 0;
        }

        public RecipeBook()
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            this.slots = new System.Collections.Generic.List<App.Pairs2.Pair2>();
        }

        public RecipeBook(byte[] data)
        {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            this.slots = new System.Collections.Generic.List<App.Pairs2.Pair2>();
            this.ParseFrom(data);
        }

        /// <summary>
        /// Slot tag 18 is field 2 &lt;&lt; 3 | 2. A slot with a 3-byte body costs 1 + 1 + 3 = 5
        /// bytes. With no slots, the size is just the version pair plus the checksum pair.
        /// </summary>
        public int CalculateSize()
        {
            if (this.__ProtoBuf_inbhash == 0)
            {
                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(8);
                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(this.GetVersion());
                foreach (var __inbElem in this.slots)
                {
                    this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(18);
                    this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(__inbElem.ComputeSize);
                    this.__ProtoBuf_inbhash += __inbElem.ComputeSize;
                }

                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(24);
                this.__ProtoBuf_inbhash += Encoding.WireFormat.ComputeVarint32Size(this.GetChecksum());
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
        /// The checksum is written after all slots. It is stored as an ordinary varint field, and
        /// nothing in this class computes or checks it.
        /// </summary>
        public void WriteTo(BinaryWriter writer)
        {
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, this.GetVersion());
            foreach (var x in this.slots)
            {
                Encoding.WireFormat.WriteVarint32(writer, 18);
                Encoding.WireFormat.WriteVarint32(writer, x.ComputeSize);
                x.WriteTo(writer);
            }

            Encoding.WireFormat.WriteVarint32(writer, 24);
            Encoding.WireFormat.WriteVarint32(writer, this.GetChecksum());
        }

        public void ParseFrom(byte[] data)
        {
            var reader = new BinaryReader(new MemoryStream(data));
            this.MergeFrom(reader, data.Length);
        }

        /// <summary>
        /// A slot's length prefix is subtracted from length after the nested MergeFrom has consumed
        /// that many bytes. That keeps the outer loop aligned on the next tag. Slots are appended,
        /// never replaced.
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
                App.Pairs2.Pair2 inbTemp_ref_;
                switch (inbFieldNumber_)
                {
                    case 1:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.version);
                        break;
                    case 2:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out inbTemp_);
                        inbTemp_ref_ = new App.Pairs2.Pair2();
                        inbTemp_ref_.MergeFrom(reader, inbTemp_);
                        length -= inbTemp_;
                        this.slots.Add(inbTemp_ref_);
                        break;
                    case 3:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out this.checksum);
                        break;
                }
            }
        }
    }
}
