/*
 * Encodes a warehouse as two always-present integers plus a repeated nested Modifier field, in
 * protobuf-style wire format. Each bin is written as a tag, its ByteSize as a varint length, then
 * its own WriteTo output. MergeFrom reverses this by giving each new Modifier the decoded length
 * as its budget. Setters and list edits zero cachedSize so that CalculateSize adds up the total
 * again when it is next asked.
 */
namespace Sales.Warehouses {
    public class WarehouseMessage : global::App.Protocol.MessageBase {
        
        /// <summary>
        /// Encoded size cache; 0 marks it stale.
        /// </summary>
        private int cachedSize;
        
        private int warehouseId;
        
        private int capacity;
        
        /// <summary>
        /// Field 3; each Modifier is encoded as a length-delimited nested message.
        /// </summary>
        private global::System.Collections.Generic.List<global::Game.Modifiers.Modifier> bins;
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public int GetWarehouseId() {
            return this.warehouseId;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public void SetWarehouseId(int value) {
            this.warehouseId = value;
            this.cachedSize = 0;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public int GetCapacity() {
            return this.capacity;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public void SetCapacity(int value) {
            this.capacity = value;
            this.cachedSize = 0;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public System.Collections.Generic.List<global::Game.Modifiers.Modifier> GetBins() {
            // Returns a new list containing the same Modifier objects.
            return System.Linq.Enumerable.ToList(this.bins);
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public void SetBins(System.Collections.Generic.List<global::Game.Modifiers.Modifier> value) {
            // Stores the caller's list reference, so later use of it by the caller affects this
            // message.
            this.bins = value;
            this.cachedSize = 0;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public int GetBinCount() {
            return this.bins.Count;
        }
        
        public global::Game.Modifiers.Modifier GetBin(int index) {
            // List indexing throws ArgumentOutOfRangeException for an index outside 0 to
            // GetBinCount()-1.
            return this.bins[index];
        }
        
        public void SetBin(int index, global::Game.Modifiers.Modifier value) {
            this.bins[index] = value;
            this.cachedSize = 0;
        }
        
        public void RemoveBin(int index) {
            this.bins.RemoveAt(index);
            this.cachedSize = 0;
        }
        
        public void AddBin(global::Game.Modifiers.Modifier value) {
            this.bins.Add(value);
            this.cachedSize = 0;
        }
        
        public WarehouseMessage() {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            this.bins = new System.Collections.Generic.List<global::Game.Modifiers.Modifier>();
        }
        
        public WarehouseMessage(byte[] data) {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            // Must be created before MergeFrom, which appends decoded bins.
            this.bins = new System.Collections.Generic.List<global::Game.Modifiers.Modifier>();
            this.MergeFrom(data);
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public int CalculateSize() {
            // 8 and 16 are fields 1 and 2 as varints, and 26 is field 3 length-delimited (3 << 3 |
            // 2). With capacity 1000 and id 4, the ids cost 2 + 3 bytes, because 1000 needs two
            // varint bytes.
            if ((this.cachedSize == 0)) {
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.GetWarehouseId());
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(16);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.GetCapacity());
                foreach (global::Game.Modifiers.Modifier bin in this.bins) {
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(26);
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(bin.ByteSize());
                    // Adds each bin's payload after its tag and length prefix.
                    this.cachedSize += bin.ByteSize();
                }
            }
            return this.cachedSize;
        }
        
        public byte[] ToByteArray() {
            // Encodes through WriteTo into a new MemoryStream and returns the bytes.
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
            this.WriteTo(writer);
            return stream.ToArray();
        }
        
        public void WriteTo(System.IO.BinaryWriter writer) {
            // Both integers are always written, in the same order CalculateSize counts them.
            global::Encoding.WireFormat.WriteVarint32(writer, 8);
            global::Encoding.WireFormat.WriteVarint32(writer, this.GetWarehouseId());
            global::Encoding.WireFormat.WriteVarint32(writer, 16);
            global::Encoding.WireFormat.WriteVarint32(writer, this.GetCapacity());
            foreach (global::Game.Modifiers.Modifier bin in this.bins) {
                global::Encoding.WireFormat.WriteVarint32(writer, 26);
                // The length written here must match the bytes bin.WriteTo emits, or a reader
                // loses its place.
                global::Encoding.WireFormat.WriteVarint32(writer, bin.ByteSize());
                bin.WriteTo(writer);
            }
        }
        
        public void MergeFrom(byte[] data) {
            // The array's length is the total to decode.
            System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            this.MergeFrom(reader, data.Length);
        }
        
        public void MergeFrom(System.IO.BinaryReader reader, int length) {
            // Cleared because reading assigns fields without the setters.
            this.cachedSize = 0;
            while ((length > 0)) {
                int tag;
                // Each read reports its byte count, which is taken off the budget.
                length -= global::Encoding.WireFormat.ReadVarint32(reader, out tag);
                // Shifting out the wire-type bits yields the field number; for example, 16 >> 3 =
                // 2.
                byte fieldNumber = ((byte)((tag >> 3)));
                switch (fieldNumber) {
                    case 1:
                        length -= global::Encoding.WireFormat.ReadVarint32(reader, out this.warehouseId);
                        break;
                    case 2:
                        length -= global::Encoding.WireFormat.ReadVarint32(reader, out this.capacity);
                        break;
                    case 3:
                        int size;
                        // The prefix is passed to bin.MergeFrom as that bin's budget and
                        // subtracted here, since the nested call works on its own copy of the
                        // count.
                        length -= global::Encoding.WireFormat.ReadVarint32(reader, out size);
                        global::Game.Modifiers.Modifier bin = new global::Game.Modifiers.Modifier();
                        bin.MergeFrom(reader, size);
                        length -= size;
                        // Decoded bins are appended, so a second merge adds more.
                        this.bins.Add(bin);
                        break;
                }
            }
        }
    }
}
