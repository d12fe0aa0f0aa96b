/*
 * Holds four single integer fields and one repeated integer list, and converts them to and from a
 * protobuf-style varint byte stream. Every setter and list edit sets cachedSize to 0.
 * CalculateSize treats 0 as "not yet computed" and rebuilds the total on its next call. WriteTo
 * emits fields 1 to 4 in order, then one tag-value pair per list entry, in the same order
 * CalculateSize counts them. MergeFrom reads tags until its byte budget runs out, overwriting the
 * single fields and appending list entries.
 */
namespace Sales.Customers {
    public class CustomerConfigMessage : global::App.Protocol.MessageBase {
        
        /// <summary>
        /// Encoded byte length of the message, or 0 when it must be recomputed. Each setter and
        /// list edit below clears it, so a size taken before a change is never reused.
        /// </summary>
        private int cachedSize;
        
        private int mode;
        
        private int limit;
        
        private int offset;
        
        private int flags;
        
        /// <summary>
        /// Repeated field 5. Both constructors create it empty, so AddTag and MergeFrom can append
        /// to it straight away.
        /// </summary>
        private global::System.Collections.Generic.List<int> tags;
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public int GetMode() {
            return this.mode;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public void SetMode(int value) {
            this.mode = value;
            this.cachedSize = 0;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public int GetLimit() {
            return this.limit;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public void SetLimit(int value) {
            this.limit = value;
            this.cachedSize = 0;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public int GetOffset() {
            return this.offset;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public void SetOffset(int value) {
            this.offset = value;
            this.cachedSize = 0;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public int GetFlags() {
            return this.flags;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public void SetFlags(int value) {
            this.flags = value;
            this.cachedSize = 0;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public System.Collections.Generic.List<int> GetTags() {
            // Builds a new list from the field, so edits to the result leave the message and its
            // cached size untouched.
            return System.Linq.Enumerable.ToList(this.tags);
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public void SetTags(System.Collections.Generic.List<int> value) {
            // Keeps the caller's list itself rather than a copy, so the caller and this message
            // share one list from here on.
            this.tags = value;
            this.cachedSize = 0;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public int GetTagCount() {
            return this.tags.Count;
        }
        
        public int GetTag(int index) {
            // Index must lie in 0 to GetTagCount()-1; otherwise List throws
            // ArgumentOutOfRangeException.
            return this.tags[index];
        }
        
        public void SetTag(int index, int value) {
            this.tags[index] = value;
            this.cachedSize = 0;
        }
        
        public void RemoveTag(int index) {
            this.tags.RemoveAt(index);
            this.cachedSize = 0;
        }
        
        public void AddTag(int value) {
            this.tags.Add(value);
            this.cachedSize = 0;
        }
        
        public CustomerConfigMessage() {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            this.tags = new System.Collections.Generic.List<int>();
        }
        
        public CustomerConfigMessage(byte[] data) {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            // The list must exist before MergeFrom runs, because field 5 entries are appended to
            // it.
            this.tags = new System.Collections.Generic.List<int>();
            this.MergeFrom(data);
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public int CalculateSize() {
            // Because 0 also means "not computed", the sum is rebuilt only after a reset. Each tag
            // is (field number << 3) | wire type, so 8, 16, 24, 32 and 40 are fields 1 to 5 with
            // wire type 0. With standard varints, mode 3, limit 100, offset 200, flags 0 and no
            // tags give 2 + 2 + 3 + 2 = 9 bytes, since 200 needs two varint bytes.
            if ((this.cachedSize == 0)) {
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.GetMode());
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(16);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.GetLimit());
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(24);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.GetOffset());
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(32);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.GetFlags());
                // Each list entry carries its own tag, so n entries add at least 2n bytes.
                foreach (int item in this.tags) {
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(40);
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(item);
                }
            }
            return this.cachedSize;
        }
        
        public byte[] ToByteArray() {
            // Encodes into a fresh in-memory stream without consulting CalculateSize. It returns
            // whatever WriteTo produced.
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
            this.WriteTo(writer);
            return stream.ToArray();
        }
        
        public void WriteTo(System.IO.BinaryWriter writer) {
            // Fields 1 to 4 are written even when zero. Keep this order and set of fields in step
            // with CalculateSize whenever a field is added.
            global::Encoding.WireFormat.WriteVarint32(writer, 8);
            global::Encoding.WireFormat.WriteVarint32(writer, this.GetMode());
            global::Encoding.WireFormat.WriteVarint32(writer, 16);
            global::Encoding.WireFormat.WriteVarint32(writer, this.GetLimit());
            global::Encoding.WireFormat.WriteVarint32(writer, 24);
            global::Encoding.WireFormat.WriteVarint32(writer, this.GetOffset());
            global::Encoding.WireFormat.WriteVarint32(writer, 32);
            global::Encoding.WireFormat.WriteVarint32(writer, this.GetFlags());
            foreach (int item in this.tags) {
                global::Encoding.WireFormat.WriteVarint32(writer, 40);
                global::Encoding.WireFormat.WriteVarint32(writer, item);
            }
        }
        
        public void MergeFrom(byte[] data) {
            // The whole array length becomes the byte budget for the stream overload. MemoryStream
            // rejects a null array.
            System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            this.MergeFrom(reader, data.Length);
        }
        
        public void MergeFrom(System.IO.BinaryReader reader, int length) {
            // Cleared first because reading assigns fields directly instead of going through the
            // setters.
            this.cachedSize = 0;
            while ((length > 0)) {
                int tag;
                // ReadVarint32 returns how many bytes it consumed, and that count is taken off the
                // remaining budget. The loop stops once the budget is zero or below.
                length -= global::Encoding.WireFormat.ReadVarint32(reader, out tag);
                // Shifting off the three wire-type bits leaves the field number; for example, tag
                // 40 >> 3 = 5. The wire type is not checked.
                byte fieldNumber = ((byte)((tag >> 3)));
                switch (fieldNumber) {
                    case 1:
                        // Reading straight into the field means that if field 1 appears twice, the
                        // last value wins.
                        length -= global::Encoding.WireFormat.ReadVarint32(reader, out this.mode);
                        break;
                    case 2:
                        length -= global::Encoding.WireFormat.ReadVarint32(reader, out this.limit);
                        break;
                    case 3:
                        length -= global::Encoding.WireFormat.ReadVarint32(reader, out this.offset);
                        break;
                    case 4:
                        length -= global::Encoding.WireFormat.ReadVarint32(reader, out this.flags);
                        break;
                    case 5:
                        int item;
                        length -= global::Encoding.WireFormat.ReadVarint32(reader, out item);
                        // Entries are appended, not replaced, so merging the same bytes twice
                        // doubles the list.
                        this.tags.Add(item);
                        break;
                }
            }
        }
    }
}
