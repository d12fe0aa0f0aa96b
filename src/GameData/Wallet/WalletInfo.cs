/*
 * Holds a wallet record with three integers and a string, and converts it to and from a
 * tag-prefixed byte form. Setters store a value and zero __sizeCache, and ComputeSize rebuilds
 * that cache when it is zero. WriteTo emits fields 1 through 4 in order, and MergeFrom clears the
 * cache and then reads tags until its byte budget is spent. ToBytes and the byte[] constructor
 * wrap WriteTo and MergeFrom.
 */
namespace GameData.Wallet {
    using System.IO;
    public class WalletInfo : Runtime2.MessageBase {
        
        /// <summary>
        /// Zero marks the cached size as stale. Setters and MergeFrom reset it.
        /// </summary>
        private int __sizeCache = 0;
        
        private int _id;
        
        private string _name;
        
        private int _money;
        
        private int _addManaPerKill;
        
        public int id {
            get {
                return this._id;
            }
            set {
                this._id = value;
                this.__sizeCache = 0;
            }
        }
        
        public string name {
            get {
                return this._name;
            }
            set {
                this._name = value;
                this.__sizeCache = 0;
            }
        }
        
        public int money {
            get {
                return this._money;
            }
            set {
                this._money = value;
                this.__sizeCache = 0;
            }
        }
        
        /// <summary>
        /// The only public access to _addManaPerKill, which travels as field 4.
        /// </summary>
        public int GetExtra1() {
            return this._addManaPerKill;
        }
        
        public void SetExtra1(int value) {
            this._addManaPerKill = value;
            this.__sizeCache = 0;
        }
        
        public WalletInfo() {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }
        
        public WalletInfo(byte[] data) {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.MergeFrom(data);
        }
        
        public int ComputeSize() {
            // Rebuilt only while zero. Every field is counted, with no skipping of zero or empty
            // values.
            if ((this.__sizeCache == 0)) {
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(8)); // _id
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(this._id)); // _id
                // Tag 18 is 2 << 3 | 2, marking the string field, whose size comes from
                // StringSize.
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(18)); // _name
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.StringSize(this._name)); // _name
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(24)); // _money
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(this._money)); // _money
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(32)); // _addManaPerKill
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(this._addManaPerKill)); // _addManaPerKill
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
            // All four fields are written every time, in the same order ComputeSize sums them.
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 8); // _id
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this._id); // _id
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 18); // _name
            App.Net.Codec.VarintCodec.WriteString(writer, this._name); // _name
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 24); // _money
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this._money); // _money
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 32); // _addManaPerKill
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this._addManaPerKill); // _addManaPerKill
        }
        
        public void MergeFrom(byte[] data) {
            System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            this.MergeFrom(reader, data.Length);
        }
        
        public void MergeFrom(System.IO.BinaryReader reader, int size) {
            // The cases below assign fields directly rather than through setters. Clearing first
            // stops ComputeSize from returning the size cached before the merge.
            this.__sizeCache = 0;
            // Each codec read's return value is deducted from size as the bytes it consumed.
            // Fields absent from the input keep their prior values, and a repeated field keeps its
            // last value.
            for (; (size > 0); ) {
                int tag;
                size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out tag));
                // The field number is tag >> 3, so 32 >> 3 = 4 selects _addManaPerKill.
                byte nt = ((byte)((tag >> 3)));
                switch (nt) {
                    case 1:
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out this._id));
                        break;
                    case 2:
                        size = (size - App.Net.Codec.VarintCodec.ReadString(reader, out this._name));
                        break;
                    case 3:
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out this._money));
                        break;
                    case 4:
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out this._addManaPerKill));
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
