/*
 * Encodes a review as two always-present integers and a repeated nested ItemStack field, using
 * protobuf-style varints and length prefixes. Nested entries go through ItemStack's ComputeSize,
 * Serialize and Deserialize. CalculateSize and WriteTo therefore both rely on ComputeSize matching
 * what Serialize writes. Every setter and list edit zeroes cachedSize so the next CalculateSize
 * call recomputes it. MergeFrom consumes a byte budget, overwriting ids and appending decoded
 * comments.
 */
namespace Sales.Reviews {
    public class ReviewMessage : global::App.Protocol.MessageBase {
        
        /// <summary>
        /// Encoded size cache, with 0 meaning stale.
        /// </summary>
        private int cachedSize;
        
        private int reviewId;
        
        private int rating;
        
        /// <summary>
        /// Field 3; each ItemStack is stored as a length-delimited nested message.
        /// </summary>
        private global::System.Collections.Generic.List<global::Game.Items4.ItemStack> comments;
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public int GetReviewId() {
            return this.reviewId;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public void SetReviewId(int value) {
            this.reviewId = value;
            this.cachedSize = 0;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public int GetRating() {
            return this.rating;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public void SetRating(int value) {
            this.rating = value;
            this.cachedSize = 0;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public System.Collections.Generic.List<global::Game.Items4.ItemStack> GetComments() {
            // Returns a new list holding the same ItemStack objects.
            return System.Linq.Enumerable.ToList(this.comments);
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public void SetComments(System.Collections.Generic.List<global::Game.Items4.ItemStack> value) {
            // Takes the given list reference as is, so the caller shares it.
            this.comments = value;
            this.cachedSize = 0;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public int GetCommentCount() {
            return this.comments.Count;
        }
        
        public global::Game.Items4.ItemStack GetComment(int index) {
            // List indexing throws ArgumentOutOfRangeException for an index outside 0 to
            // GetCommentCount()-1.
            return this.comments[index];
        }
        
        public void SetComment(int index, global::Game.Items4.ItemStack value) {
            this.comments[index] = value;
            this.cachedSize = 0;
        }
        
        public void RemoveComment(int index) {
            this.comments.RemoveAt(index);
            this.cachedSize = 0;
        }
        
        public void AddComment(global::Game.Items4.ItemStack value) {
            this.comments.Add(value);
            this.cachedSize = 0;
        }
        
        public ReviewMessage() {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            this.comments = new System.Collections.Generic.List<global::Game.Items4.ItemStack>();
        }
        
        public ReviewMessage(byte[] data) {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            // Must exist before MergeFrom, which adds decoded comments to it.
            this.comments = new System.Collections.Generic.List<global::Game.Items4.ItemStack>();
            this.MergeFrom(data);
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public int CalculateSize() {
            // 8 and 16 tag fields 1 and 2 as varints, and 26 tags field 3 as length-delimited. A
            // comment whose ComputeSize is 3 adds 1 + 1 + 3 = 5 bytes.
            if ((this.cachedSize == 0)) {
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.GetReviewId());
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(16);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.GetRating());
                foreach (global::Game.Items4.ItemStack comment in this.comments) {
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(26);
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(comment.ComputeSize());
                    // The nested payload is counted after its length prefix, both taken from
                    // ComputeSize.
                    this.cachedSize += comment.ComputeSize();
                }
            }
            return this.cachedSize;
        }
        
        public byte[] ToByteArray() {
            // Encodes through WriteTo into a new MemoryStream and returns its bytes.
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
            this.WriteTo(writer);
            return stream.ToArray();
        }
        
        public void WriteTo(System.IO.BinaryWriter writer) {
            // Both ids are always written, in the same order CalculateSize uses.
            global::Encoding.WireFormat.WriteVarint32(writer, 8);
            global::Encoding.WireFormat.WriteVarint32(writer, this.GetReviewId());
            global::Encoding.WireFormat.WriteVarint32(writer, 16);
            global::Encoding.WireFormat.WriteVarint32(writer, this.GetRating());
            foreach (global::Game.Items4.ItemStack comment in this.comments) {
                global::Encoding.WireFormat.WriteVarint32(writer, 26);
                // Writes the nested size before the payload. Serialize must emit exactly that many
                // bytes for a reader to stay aligned.
                global::Encoding.WireFormat.WriteVarint32(writer, comment.ComputeSize());
                comment.Serialize(writer);
            }
        }
        
        public void MergeFrom(byte[] data) {
            // Decodes the whole array, using its length as the budget.
            System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            this.MergeFrom(reader, data.Length);
        }
        
        public void MergeFrom(System.IO.BinaryReader reader, int length) {
            // Cleared because reading bypasses the setters.
            this.cachedSize = 0;
            while ((length > 0)) {
                int tag;
                // The returned byte count is taken off the remaining budget.
                length -= global::Encoding.WireFormat.ReadVarint32(reader, out tag);
                // Ignores the low three wire-type bits; for example, 26 >> 3 selects case 3.
                byte fieldNumber = ((byte)((tag >> 3)));
                switch (fieldNumber) {
                    case 1:
                        length -= global::Encoding.WireFormat.ReadVarint32(reader, out this.reviewId);
                        break;
                    case 2:
                        length -= global::Encoding.WireFormat.ReadVarint32(reader, out this.rating);
                        break;
                    case 3:
                        int size;
                        // The length prefix is passed to Deserialize as the nested budget and
                        // deducted here, since the nested call cannot change this method's length.
                        length -= global::Encoding.WireFormat.ReadVarint32(reader, out size);
                        global::Game.Items4.ItemStack comment = new global::Game.Items4.ItemStack();
                        comment.Deserialize(reader, size);
                        length -= size;
                        // Appended to the existing comments rather than replacing them.
                        this.comments.Add(comment);
                        break;
                }
            }
        }
    }
}
