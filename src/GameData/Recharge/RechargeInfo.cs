/*
 * Holds a recharge record of two integers, id and rmb, and converts it to and from a tag-prefixed
 * byte form. Setters store a value and zero __sizeCache, ComputeSize refills that cache when it is
 * needed, WriteTo emits both fields in order, and MergeFrom reads tags until its byte budget is
 * spent. ToBytes and the byte[] constructor wrap WriteTo and MergeFrom.
 */
namespace GameData.Recharge {
    using System.IO;
    public class RechargeInfo : Runtime2.MessageBase {
        
        /// <summary>
        /// Zero means the size is stale. Each setter resets it.
        /// </summary>
        private int __sizeCache = 0;
        
        private int _id;
        
        private int _rmb;
        
        public int id {
            get {
                return this._id;
            }
            set {
                this._id = value;
                this.__sizeCache = 0;
            }
        }
        
        public int rmb {
            get {
                return this._rmb;
            }
            set {
                this._rmb = value;
                this.__sizeCache = 0;
            }
        }
        
        public RechargeInfo() {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }
        
        public RechargeInfo(byte[] data) {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.MergeFrom(data);
        }
        
        public int ComputeSize() {
            // Recomputed only while the cache is zero. Tags 8 (1 << 3) and 16 (2 << 3) mark
            // integer fields 1 and 2.
            if ((this.__sizeCache == 0)) {
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(8)); // _id
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(this._id)); // _id
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(16)); // _rmb
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(this._rmb)); // _rmb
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
            // Both fields are written every time, in field order, matching ComputeSize.
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 8); // _id
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this._id); // _id
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 16); // _rmb
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this._rmb); // _rmb
        }
        
        public void MergeFrom(byte[] data) {
            System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            this.MergeFrom(reader, data.Length);
        }
        
        public void MergeFrom(System.IO.BinaryReader reader, int size) {
            // Each read's return value is treated as the bytes it consumed and deducted from size,
            // and the loop ends at zero or below. Missing fields keep their prior values, and a
            // repeated field keeps its last value.
            for (; (size > 0); ) {
                int tag;
                size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out tag));
                // The field number is tag >> 3, so 8 >> 3 = 1 selects _id.
                byte nt = ((byte)((tag >> 3)));
                switch (nt) {
                    case 1:
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out this._id));
                        break;
                    case 2:
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out this._rmb));
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
