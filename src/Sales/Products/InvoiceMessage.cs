/*
 * Encodes an invoice as two always-present integers followed by a repeated nested Rank2 field in
 * protobuf-style wire format. Each charge is written with a tag, its ByteSize as a varint length,
 * and then its own bytes. MergeFrom uses that length to hand each new Rank2 its own byte budget.
 * Setters and list edits zero cachedSize, which makes CalculateSize add the total up again on its
 * next call.
 */
namespace Sales.Products {
    public class InvoiceMessage : global::App.Protocol.MessageBase {
        
        /// <summary>
        /// Cached encoded length; 0 means it must be recomputed.
        /// </summary>
        private int cachedSize;
        
        private int invoiceId;
        
        private int customerId;
        
        /// <summary>
        /// Field 3, encoded as length-delimited nested messages.
        /// </summary>
        private global::System.Collections.Generic.List<global::Game.Ranks.Rank2> charges;
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public int GetInvoiceId() {
            return this.invoiceId;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public void SetInvoiceId(int value) {
            this.invoiceId = value;
            this.cachedSize = 0;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public int GetCustomerId() {
            return this.customerId;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public void SetCustomerId(int value) {
            this.customerId = value;
            this.cachedSize = 0;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public System.Collections.Generic.List<global::Game.Ranks.Rank2> GetCharges() {
            // Returns a new list, though its elements are the same Rank2 objects the message
            // holds.
            return System.Linq.Enumerable.ToList(this.charges);
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public void SetCharges(System.Collections.Generic.List<global::Game.Ranks.Rank2> value) {
            // Stores the caller's list object itself, so it is shared with the caller.
            this.charges = value;
            this.cachedSize = 0;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public int GetChargeCount() {
            return this.charges.Count;
        }
        
        public global::Game.Ranks.Rank2 GetCharge(int index) {
            // List indexing throws ArgumentOutOfRangeException for an index outside 0 to
            // GetChargeCount()-1.
            return this.charges[index];
        }
        
        public void SetCharge(int index, global::Game.Ranks.Rank2 value) {
            this.charges[index] = value;
            this.cachedSize = 0;
        }
        
        public void RemoveCharge(int index) {
            this.charges.RemoveAt(index);
            this.cachedSize = 0;
        }
        
        public void AddCharge(global::Game.Ranks.Rank2 value) {
            this.charges.Add(value);
            this.cachedSize = 0;
        }
        
        public InvoiceMessage() {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            this.charges = new System.Collections.Generic.List<global::Game.Ranks.Rank2>();
        }
        
        public InvoiceMessage(byte[] data) {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            // Created before MergeFrom so decoded charges have a list to join.
            this.charges = new System.Collections.Generic.List<global::Game.Ranks.Rank2>();
            this.MergeFrom(data);
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public int CalculateSize() {
            // Tags 8 and 16 are fields 1 and 2 as varints. 26 is field 3 with wire type 2 (3 << 3
            // | 2). With both ids under 128 and one 4-byte charge, the total is 2 + 2 + (1 + 1 +
            // 4) = 10 bytes.
            if ((this.cachedSize == 0)) {
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.GetInvoiceId());
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(16);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.GetCustomerId());
                foreach (global::Game.Ranks.Rank2 charge in this.charges) {
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(26);
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(charge.ByteSize());
                    // The charge's payload is added on top of its length prefix; both come from
                    // the same ByteSize call result.
                    this.cachedSize += charge.ByteSize();
                }
            }
            return this.cachedSize;
        }
        
        public byte[] ToByteArray() {
            // Produces the encoding by running WriteTo over a new MemoryStream.
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
            this.WriteTo(writer);
            return stream.ToArray();
        }
        
        public void WriteTo(System.IO.BinaryWriter writer) {
            // Both ids are written even when zero, in the same order the size is counted.
            global::Encoding.WireFormat.WriteVarint32(writer, 8);
            global::Encoding.WireFormat.WriteVarint32(writer, this.GetInvoiceId());
            global::Encoding.WireFormat.WriteVarint32(writer, 16);
            global::Encoding.WireFormat.WriteVarint32(writer, this.GetCustomerId());
            foreach (global::Game.Ranks.Rank2 charge in this.charges) {
                global::Encoding.WireFormat.WriteVarint32(writer, 26);
                // The prefix must match the bytes charge.WriteTo produces, or a reader would
                // misplace the end of the nested message.
                global::Encoding.WireFormat.WriteVarint32(writer, charge.ByteSize());
                charge.WriteTo(writer);
            }
        }
        
        public void MergeFrom(byte[] data) {
            // The array's length is the number of bytes to decode.
            System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            this.MergeFrom(reader, data.Length);
        }
        
        public void MergeFrom(System.IO.BinaryReader reader, int length) {
            // Reset because fields are assigned directly below, bypassing the setters.
            this.cachedSize = 0;
            while ((length > 0)) {
                int tag;
                // Subtracts the bytes used by the tag; the loop runs while budget remains.
                length -= global::Encoding.WireFormat.ReadVarint32(reader, out tag);
                // Dropping the three wire-type bits gives the field number; for example, 26 >> 3 =
                // 3.
                byte fieldNumber = ((byte)((tag >> 3)));
                switch (fieldNumber) {
                    case 1:
                        length -= global::Encoding.WireFormat.ReadVarint32(reader, out this.invoiceId);
                        break;
                    case 2:
                        length -= global::Encoding.WireFormat.ReadVarint32(reader, out this.customerId);
                        break;
                    case 3:
                        int size;
                        // The size read here becomes the nested Rank2's own budget. It is
                        // subtracted from length here because the nested call receives its own
                        // copy of the count.
                        length -= global::Encoding.WireFormat.ReadVarint32(reader, out size);
                        global::Game.Ranks.Rank2 charge = new global::Game.Ranks.Rank2();
                        charge.MergeFrom(reader, size);
                        length -= size;
                        // Appended, so each merge extends the existing charges.
                        this.charges.Add(charge);
                        break;
                }
            }
        }
    }
}
