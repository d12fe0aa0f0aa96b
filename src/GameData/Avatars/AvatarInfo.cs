/*
 * Holds one avatar record with an integer and a string, and converts it to and from a tag-prefixed
 * byte form. Setters store a value and zero __sizeCache. ComputeSize refills that cache when it is
 * needed, WriteTo emits both fields in field-number order, and MergeFrom reads tags back until its
 * byte budget is spent. ToBytes and the byte[] constructor are thin wrappers over WriteTo and
 * MergeFrom.
 */
namespace GameData.Avatars {
    using System.IO;
    public class AvatarInfo : Runtime2.MessageBase {
        
        /// <summary>
        /// Zero means the size is stale. Every setter resets it to zero, so the next ComputeSize
        /// sums all fields again.
        /// </summary>
        private int __sizeCache = 0;
        
        private int _id;
        
        private string _icon;
        
        /// <summary>
        /// This pair is the only public access to _id, which travels as field 1.
        /// </summary>
        public int GetExtra1() {
            return this._id;
        }
        
        public void SetExtra1(int value) {
            this._id = value;
            this.__sizeCache = 0;
        }
        
        public string icon {
            get {
                return this._icon;
            }
            set {
                this._icon = value;
                this.__sizeCache = 0;
            }
        }
        
        public AvatarInfo() {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }
        
        public AvatarInfo(byte[] data) {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.MergeFrom(data);
        }
        
        public int ComputeSize() {
            // The sum is rebuilt only while the cache is zero, so a value stays valid until a
            // setter clears it.
            if ((this.__sizeCache == 0)) {
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(8)); // _id
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(this._id)); // _id
                // Tag 18 is 2 << 3 | 2, which is field 2 with low bits 2. The string value is
                // sized with StringSize, not VarintSize32.
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(18)); // _icon
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.StringSize(this._icon)); // _icon
            }
            return this.__sizeCache;
        }
        
        public byte[] ToBytes() {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
            this.WriteTo(writer);
            return stream.ToArray();
        }
        
        public void WriteTo(System.IO.BinaryWriter writer) {
            // Both fields are written every time, even when they are zero or empty, in the same
            // order in which ComputeSize sums them.
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 8); // _id
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this._id); // _id
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 18); // _icon
            App.Net.Codec.VarintCodec.WriteString(writer, this._icon); // _icon
        }
        
        public void MergeFrom(byte[] data) {
            System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            this.MergeFrom(reader, data.Length);
        }
        
        public void MergeFrom(System.IO.BinaryReader reader, int size) {
            // Each codec read's return value is subtracted from size as the bytes it consumed, and
            // the loop ends once size reaches zero or below. A field that appears twice keeps its
            // later value, and a field absent from the input keeps its current value.
            for (; (size > 0); ) {
                int tag;
                size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out tag));
                // The field number is tag >> 3, so 18 >> 3 = 2 selects _icon. The byte cast keeps
                // only the low eight bits of that number.
                byte nt = ((byte)((tag >> 3)));
                switch (nt) {
                    case 1:
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out this._id));
                        break;
                    case 2:
                        size = (size - App.Net.Codec.VarintCodec.ReadString(reader, out this._icon));
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
