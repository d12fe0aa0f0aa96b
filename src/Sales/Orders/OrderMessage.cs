/*
 * Encodes an order as a protobuf-style message. It has an always-present integer, a repeated
 * nested ValueRange field and four optional integers. The optional fields each pair a value with a
 * has-flag. The flag is set by the setter or by MergeFrom, and only flagged fields are counted by
 * CalculateSize and emitted by WriteTo. Nested lines are length-delimited: a tag, the line's
 * ByteSize as a varint, then the line's own bytes. When MergeFrom decodes them, it gives each new
 * ValueRange that size as its own budget. Every mutator zeroes cachedSize so the next
 * CalculateSize call rebuilds it.
 */
namespace Sales.Orders {
    public class OrderMessage : global::App.Protocol.MessageBase {
        
        /// <summary>
        /// Encoded length cache; 0 marks it stale.
        /// </summary>
        private int cachedSize;
        
        private int orderId;
        
        /// <summary>
        /// Field 2. Each element is encoded as its own nested message with a length prefix.
        /// </summary>
        private global::System.Collections.Generic.List<global::Game.Ranges.ValueRange> lines;
        
        /// <summary>
        /// Set by SetStatus or by reading field 3. While it is false, status costs no bytes and is
        /// not written. A status of 0 set through SetStatus is still written, because the flag, not
        /// the value, decides.
        /// </summary>
        private bool hasStatus;
        
        private int status;
        
        private bool hasPriority;
        
        private int priority;
        
        private bool hasRegion;
        
        private int region;
        
        private bool hasCode;
        
        private int code;
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public int GetOrderId() {
            return this.orderId;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public void SetOrderId(int value) {
            this.orderId = value;
            this.cachedSize = 0;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public System.Collections.Generic.List<global::Game.Ranges.ValueRange> GetLines() {
            // The returned list is new, but it holds the same ValueRange objects as the message.
            return System.Linq.Enumerable.ToList(this.lines);
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public void SetLines(System.Collections.Generic.List<global::Game.Ranges.ValueRange> value) {
            // Keeps the caller's list object, so the two share it.
            this.lines = value;
            this.cachedSize = 0;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public int GetLineCount() {
            return this.lines.Count;
        }
        
        public global::Game.Ranges.ValueRange GetLine(int index) {
            // List indexing throws ArgumentOutOfRangeException for an index outside 0 to
            // GetLineCount()-1.
            return this.lines[index];
        }
        
        public void SetLine(int index, global::Game.Ranges.ValueRange value) {
            this.lines[index] = value;
            this.cachedSize = 0;
        }
        
        public void RemoveLine(int index) {
            this.lines.RemoveAt(index);
            this.cachedSize = 0;
        }
        
        public void AddLine(global::Game.Ranges.ValueRange value) {
            this.lines.Add(value);
            this.cachedSize = 0;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public int GetStatus() {
            return this.status;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public void SetStatus(int value) {
            this.status = value;
            // Setting the value also marks it present, so WriteTo starts emitting field 3.
            this.hasStatus = true;
            this.cachedSize = 0;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public int GetPriority() {
            return this.priority;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public void SetPriority(int value) {
            this.priority = value;
            this.hasPriority = true;
            this.cachedSize = 0;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public int GetRegion() {
            return this.region;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public void SetRegion(int value) {
            this.region = value;
            this.hasRegion = true;
            this.cachedSize = 0;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public int GetCode() {
            return this.code;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public void SetCode(int value) {
            this.code = value;
            this.hasCode = true;
            this.cachedSize = 0;
        }
        
        public OrderMessage() {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            this.lines = new System.Collections.Generic.List<global::Game.Ranges.ValueRange>();
        }
        
        public OrderMessage(byte[] data) {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            // The list must exist before MergeFrom, which appends decoded lines to it.
            this.lines = new System.Collections.Generic.List<global::Game.Ranges.ValueRange>();
            this.MergeFrom(data);
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public int CalculateSize() {
            // Only rebuilt when a mutator or MergeFrom has cleared the cache.
            if ((this.cachedSize == 0)) {
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(8);
                // Field 1 is always counted, even when zero.
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.GetOrderId());
                foreach (global::Game.Ranges.ValueRange line in this.lines) {
                    // 18 is field 2 with wire type 2 (length-delimited): 2 << 3 | 2. Each line
                    // costs its tag, the varint of its size and the bytes themselves. For example,
                    // a 5-byte ValueRange adds 1 + 1 + 5 = 7.
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(18);
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(line.ByteSize());
                    this.cachedSize += line.ByteSize();
                }
                // Optional fields add nothing while their flag is false. Tags 24, 32, 40 and 48
                // are fields 3 to 6 as varints.
                if (this.hasStatus) {
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(24);
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.GetStatus());
                }
                if (this.hasPriority) {
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(32);
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.GetPriority());
                }
                if (this.hasRegion) {
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(40);
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.GetRegion());
                }
                if (this.hasCode) {
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(48);
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.GetCode());
                }
            }
            return this.cachedSize;
        }
        
        public byte[] ToByteArray() {
            // Writes through WriteTo into a new MemoryStream and returns the collected bytes. It
            // does not use CalculateSize.
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
            this.WriteTo(writer);
            return stream.ToArray();
        }
        
        public void WriteTo(System.IO.BinaryWriter writer) {
            // The writing order matches CalculateSize: field 1, then lines, then the flagged
            // optional fields.
            global::Encoding.WireFormat.WriteVarint32(writer, 8);
            global::Encoding.WireFormat.WriteVarint32(writer, this.GetOrderId());
            foreach (global::Game.Ranges.ValueRange line in this.lines) {
                // The length prefix must equal the number of bytes line.WriteTo then emits,
                // because a reader uses it to find where the nested message ends.
                global::Encoding.WireFormat.WriteVarint32(writer, 18);
                global::Encoding.WireFormat.WriteVarint32(writer, line.ByteSize());
                line.WriteTo(writer);
            }
            // Unflagged optional fields are skipped entirely, matching the size calculation.
            if (this.hasStatus) {
                global::Encoding.WireFormat.WriteVarint32(writer, 24);
                global::Encoding.WireFormat.WriteVarint32(writer, this.GetStatus());
            }
            if (this.hasPriority) {
                global::Encoding.WireFormat.WriteVarint32(writer, 32);
                global::Encoding.WireFormat.WriteVarint32(writer, this.GetPriority());
            }
            if (this.hasRegion) {
                global::Encoding.WireFormat.WriteVarint32(writer, 40);
                global::Encoding.WireFormat.WriteVarint32(writer, this.GetRegion());
            }
            if (this.hasCode) {
                global::Encoding.WireFormat.WriteVarint32(writer, 48);
                global::Encoding.WireFormat.WriteVarint32(writer, this.GetCode());
            }
        }
        
        public void MergeFrom(byte[] data) {
            // The array length serves as the decode budget.
            System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            this.MergeFrom(reader, data.Length);
        }
        
        public void MergeFrom(System.IO.BinaryReader reader, int length) {
            // Cleared because fields and flags are assigned directly while reading.
            this.cachedSize = 0;
            while ((length > 0)) {
                int tag;
                // Each read returns the bytes it used, and that count is deducted from the
                // remaining budget.
                length -= global::Encoding.WireFormat.ReadVarint32(reader, out tag);
                // The low three bits are the wire type and are ignored; for example, 18 >> 3 = 2
                // selects the nested line case.
                byte fieldNumber = ((byte)((tag >> 3)));
                switch (fieldNumber) {
                    case 1:
                        length -= global::Encoding.WireFormat.ReadVarint32(reader, out this.orderId);
                        break;
                    case 2:
                        int size;
                        // The prefix is the nested message's byte count. It is handed to
                        // line.MergeFrom as that message's own budget. Since length is passed by
                        // value, the nested call cannot reduce this method's count, so the size is
                        // subtracted here.
                        length -= global::Encoding.WireFormat.ReadVarint32(reader, out size);
                        global::Game.Ranges.ValueRange line = new global::Game.Ranges.ValueRange();
                        line.MergeFrom(reader, size);
                        length -= size;
                        // Decoded lines are appended, so merging twice duplicates them.
                        this.lines.Add(line);
                        break;
                    case 3:
                        length -= global::Encoding.WireFormat.ReadVarint32(reader, out this.status);
                        // Reading a field sets its flag, so re-encoding the message writes the
                        // field back out, just as SetStatus would.
                        this.hasStatus = true;
                        break;
                    case 4:
                        length -= global::Encoding.WireFormat.ReadVarint32(reader, out this.priority);
                        this.hasPriority = true;
                        break;
                    case 5:
                        length -= global::Encoding.WireFormat.ReadVarint32(reader, out this.region);
                        this.hasRegion = true;
                        break;
                    case 6:
                        length -= global::Encoding.WireFormat.ReadVarint32(reader, out this.code);
                        this.hasCode = true;
                        break;
                }
            }
        }
    }
}
