/*
 * Carries three integer fields and a repeated integer list and encodes them as protobuf-style
 * varints. Field 1 is exposed through Get/Set methods, while fields 2 and 3 are C# properties. All
 * of them, like the list editors, zero cachedSize so that CalculateSize recomputes the total.
 * WriteTo and CalculateSize walk the fields in the same order. MergeFrom decodes a byte budget
 * back into the fields, appending to the list.
 */
namespace Sales.Invoices {
    public class SampleMessage : global::App.Protocol.MessageBase {
        
        /// <summary>
        /// Cached encoded length; 0 means stale and forces CalculateSize to add everything up
        /// again.
        /// </summary>
        private int cachedSize;
        
        private int sampleId;
        
        private int level;
        
        private int expiry;
        
        private global::System.Collections.Generic.List<int> values;
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public int GetSampleId() {
            return this.sampleId;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public void SetSampleId(int value) {
            this.sampleId = value;
            this.cachedSize = 0;
        }
        
        /// <summary>
        /// The property setters follow the same rule as the Set methods: any assignment clears the
        /// cached size.
        /// </summary>
        public int Level {
            get {
                return this.level;
            }
            set {
                this.level = value;
                this.cachedSize = 0;
            }
        }
        
        public int Expiry {
            get {
                return this.expiry;
            }
            set {
                this.expiry = value;
                this.cachedSize = 0;
            }
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public System.Collections.Generic.List<int> GetValues() {
            // Returns a fresh copy, so callers cannot change the message through it.
            return System.Linq.Enumerable.ToList(this.values);
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public void SetValues(System.Collections.Generic.List<int> value) {
            // Stores the given list reference itself, so the caller and this message share it.
            this.values = value;
            this.cachedSize = 0;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public int GetValueCount() {
            return this.values.Count;
        }
        
        public int GetValue(int index) {
            // List indexing throws ArgumentOutOfRangeException for an index outside 0 to
            // GetValueCount()-1.
            return this.values[index];
        }
        
        public void SetValue(int index, int value) {
            this.values[index] = value;
            this.cachedSize = 0;
        }
        
        public void RemoveValue(int index) {
            this.values.RemoveAt(index);
            this.cachedSize = 0;
        }
        
        public void AddValue(int value) {
            this.values.Add(value);
            this.cachedSize = 0;
        }
        
        public SampleMessage() {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            this.values = new System.Collections.Generic.List<int>();
        }
        
        public SampleMessage(byte[] data) {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            // Created before MergeFrom because field 4 values are appended to this list.
            this.values = new System.Collections.Generic.List<int>();
            this.MergeFrom(data);
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public int CalculateSize() {
            // Tags 8, 16 and 24 are fields 1 to 3 as varints, and 32 is field 4, repeated once per
            // value. With sampleId 1, level 2, expiry 300 and values [5, 6], the total is 2 + 2 +
            // 3 + 2×2 = 11 bytes, since 300 needs two varint bytes.
            if ((this.cachedSize == 0)) {
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.GetSampleId());
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(16);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.Level);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(24);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.Expiry);
                foreach (int item in this.values) {
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(32);
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(item);
                }
            }
            return this.cachedSize;
        }
        
        public byte[] ToByteArray() {
            // Serializes through WriteTo into a new MemoryStream and returns its contents.
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
            this.WriteTo(writer);
            return stream.ToArray();
        }
        
        public void WriteTo(System.IO.BinaryWriter writer) {
            // The three single fields are always written, even when zero, in the order
            // CalculateSize counts them.
            global::Encoding.WireFormat.WriteVarint32(writer, 8);
            global::Encoding.WireFormat.WriteVarint32(writer, this.GetSampleId());
            global::Encoding.WireFormat.WriteVarint32(writer, 16);
            global::Encoding.WireFormat.WriteVarint32(writer, this.Level);
            global::Encoding.WireFormat.WriteVarint32(writer, 24);
            global::Encoding.WireFormat.WriteVarint32(writer, this.Expiry);
            foreach (int item in this.values) {
                global::Encoding.WireFormat.WriteVarint32(writer, 32);
                global::Encoding.WireFormat.WriteVarint32(writer, item);
            }
        }
        
        public void MergeFrom(byte[] data) {
            // Uses the array length as the number of bytes to decode.
            System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            this.MergeFrom(reader, data.Length);
        }
        
        public void MergeFrom(System.IO.BinaryReader reader, int length) {
            // Reset because fields are assigned directly below, bypassing the setters.
            this.cachedSize = 0;
            while ((length > 0)) {
                int tag;
                // The byte count returned by each read is subtracted from the budget that drives
                // the loop.
                length -= global::Encoding.WireFormat.ReadVarint32(reader, out tag);
                // The low three bits hold the wire type and are discarded; for example, tag 32 >>
                // 3 gives field 4.
                byte fieldNumber = ((byte)((tag >> 3)));
                switch (fieldNumber) {
                    case 1:
                        // A later occurrence of field 1 overwrites an earlier one.
                        length -= global::Encoding.WireFormat.ReadVarint32(reader, out this.sampleId);
                        break;
                    case 2:
                        length -= global::Encoding.WireFormat.ReadVarint32(reader, out this.level);
                        break;
                    case 3:
                        length -= global::Encoding.WireFormat.ReadVarint32(reader, out this.expiry);
                        break;
                    case 4:
                        int item;
                        length -= global::Encoding.WireFormat.ReadVarint32(reader, out item);
                        // Each field 4 entry is added to the existing list, so a merge extends it
                        // rather than replacing it.
                        this.values.Add(item);
                        break;
                }
            }
        }
    }
}
