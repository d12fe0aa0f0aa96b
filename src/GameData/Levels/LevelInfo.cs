/*
 * Holds a level record with two integer fields and converts it to and from a tag-prefixed byte
 * form. Setters store a value and zero __sizeCache, ComputeSize refills that cache when it is
 * needed, WriteTo writes both fields in order, and MergeFrom reads tags until its byte budget runs
 * out. ToBytes and the byte[] constructor wrap WriteTo and MergeFrom.
 */
namespace GameData.Levels {
    using System.IO;
    public class LevelInfo : Runtime2.MessageBase {
        
        /// <summary>
        /// Zero marks the size as stale, and both setters reset it.
        /// </summary>
        private int __sizeCache = 0;
        
        private int _id;
        
        private int _lv;
        
        public int id {
            get {
                return this._id;
            }
            set {
                this._id = value;
                this.__sizeCache = 0;
            }
        }
        
        public int lv {
            get {
                return this._lv;
            }
            set {
                this._lv = value;
                this.__sizeCache = 0;
            }
        }
        
        public LevelInfo() {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }
        
        public LevelInfo(byte[] data) {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.MergeFrom(data);
        }
        
        public int ComputeSize() {
            // Rebuilt only while zero, summing a tag and a value for each field.
            if ((this.__sizeCache == 0)) {
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(8)); // _id
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(this._id)); // _id
                // Tag 16 is 2 << 3 with low bits 0, an integer value for field 2.
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(16)); // _lv
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(this._lv)); // _lv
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
            // Both fields are always written, zero included, in the order ComputeSize sums them.
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 8); // _id
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this._id); // _id
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 16); // _lv
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this._lv); // _lv
        }
        
        public void MergeFrom(byte[] data) {
            System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            this.MergeFrom(reader, data.Length);
        }
        
        public void MergeFrom(System.IO.BinaryReader reader, int size) {
            // Each read's return value is subtracted from size as bytes consumed. Fields absent
            // from the input keep their current values, and a repeated field keeps its last value.
            for (; (size > 0); ) {
                int tag;
                size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out tag));
                // The field number is tag >> 3, so 16 >> 3 = 2 selects _lv.
                byte nt = ((byte)((tag >> 3)));
                switch (nt) {
                    case 1:
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out this._id));
                        break;
                    case 2:
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out this._lv));
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
