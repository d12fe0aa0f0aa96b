/*
 * Holds a card record of nine fields, including two strings and one nested DurationMessage, and
 * converts it to and from a tag-prefixed byte form. Setters store a value and zero __sizeCache.
 * ComputeSize rebuilds the cache when needed, and WriteTo emits fields 1 through 9 in the same
 * order. MergeFrom reads tags until its byte budget is spent. The nested message carries a length
 * prefix, so its whole payload can be deducted from that budget as one block.
 */
namespace GameData.Cards {
    using System.IO;
    public class CardInfo : Runtime2.MessageBase {
        
        /// <summary>
        /// Zero marks the cached size as stale. Each setter zeroes it, so ComputeSize re-sums after
        /// any change made through them.
        /// </summary>
        private int __sizeCache = 0;
        
        private int _id;
        
        private int _type;
        
        private int _exp;
        
        private string _icon;
        
        private string _name;
        
        private int _tp;
        
        private int _tt;
        
        /// <summary>
        /// Travels as field 8 with a length prefix. Both ComputeSize and WriteTo call members on
        /// it, so it has to hold a value before either is used.
        /// </summary>
        private App.Net.Timing.DurationMessage _attr_before;
        
        private int _power;
        
        public int id {
            get {
                return this._id;
            }
            set {
                this._id = value;
                this.__sizeCache = 0;
            }
        }
        
        /// <summary>
        /// Several fields are reachable only through numbered pairs: Extra1 is _type (field 2),
        /// Extra2 is _tp (field 6), Extra3 is _tt (field 7) and Extra4 is _power (field 9).
        /// </summary>
        public int GetExtra1() {
            return this._type;
        }
        
        public void SetExtra1(int value) {
            this._type = value;
            this.__sizeCache = 0;
        }
        
        public int exp {
            get {
                return this._exp;
            }
            set {
                this._exp = value;
                this.__sizeCache = 0;
            }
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
        
        public string name {
            get {
                return this._name;
            }
            set {
                this._name = value;
                this.__sizeCache = 0;
            }
        }
        
        public int GetExtra2() {
            return this._tp;
        }
        
        public void SetExtra2(int value) {
            this._tp = value;
            this.__sizeCache = 0;
        }
        
        public int GetExtra3() {
            return this._tt;
        }
        
        public void SetExtra3(int value) {
            this._tt = value;
            this.__sizeCache = 0;
        }
        
        /// <summary>
        /// Returns the stored nested message. Only SetSubInfo clears the size cache.
        /// </summary>
        public App.Net.Timing.DurationMessage GetSubInfo() {
            return this._attr_before;
        }
        
        public void SetSubInfo(App.Net.Timing.DurationMessage value) {
            this._attr_before = value;
            this.__sizeCache = 0;
        }
        
        public int GetExtra4() {
            return this._power;
        }
        
        public void SetExtra4(int value) {
            this._power = value;
            this.__sizeCache = 0;
        }
        
        public CardInfo() {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }
        
        public CardInfo(byte[] data) {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.MergeFrom(data);
        }
        
        /// <summary>
        /// All nine fields are summed with no skipping of zero or empty values, which matches
        /// WriteTo.
        /// </summary>
        public int ComputeSize() {
            if ((this.__sizeCache == 0)) {
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(8)); // _id
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(this._id)); // _id
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(16)); // _type
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(this._type)); // _type
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(24)); // _exp
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(this._exp)); // _exp
                // The string tags 34 (4 << 3 | 2) and 42 (5 << 3 | 2) carry low bits 2, while
                // integer tags such as 48 (6 << 3) carry low bits 0.
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(34)); // _icon
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.StringSize(this._icon)); // _icon
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(42)); // _name
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.StringSize(this._name)); // _name
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(48)); // _tp
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(this._tp)); // _tp
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(56)); // _tt
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(this._tt)); // _tt
                // Tag 66 is 8 << 3 | 2. The nested message adds its tag, then the varint size of
                // its encoded length, then the length itself. A payload of 5 bytes therefore costs
                // the tag bytes, plus VarintSize32(5), plus 5.
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(66)); // _attr_before
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(this._attr_before.GetEncodedSize())); // _attr_before
                this.__sizeCache = (this.__sizeCache + this._attr_before.GetEncodedSize());
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(72)); // _power
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(this._power)); // _power
            }
            return this.__sizeCache;
        }
        
        public byte[] ToBytes() {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
            this.WriteTo(writer);
            return stream.ToArray();
        }
        
        /// <summary>
        /// Writes every field unconditionally, in field order, matching ComputeSize term by term.
        /// </summary>
        public void WriteTo(System.IO.BinaryWriter writer) {
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 8); // _id
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this._id); // _id
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 16); // _type
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this._type); // _type
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 24); // _exp
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this._exp); // _exp
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 34); // _icon
            App.Net.Codec.VarintCodec.WriteString(writer, this._icon); // _icon
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 42); // _name
            App.Net.Codec.VarintCodec.WriteString(writer, this._name); // _name
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 48); // _tp
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this._tp); // _tp
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 56); // _tt
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this._tt); // _tt
            // The length written here must equal what Serialize then emits, because MergeFrom
            // deducts exactly this length from its budget after reading the nested message.
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 66); // _attr_before
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this._attr_before.GetEncodedSize()); // _attr_before
            this._attr_before.Serialize(writer);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 72); // _power
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this._power); // _power
        }
        
        public void MergeFrom(byte[] data) {
            System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            this.MergeFrom(reader, data.Length);
        }
        
        public void MergeFrom(System.IO.BinaryReader reader, int size) {
            for (; (size > 0); ) {
                int tag;
                size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out tag));
                // The field number is tag >> 3, for example 66 >> 3 = 8. The byte cast keeps only
                // its low eight bits.
                byte nt = ((byte)((tag >> 3)));
                // Holds the length prefix read for field 8, declared here so it can be an out
                // target.
                int _tmp_attr_before_size;
                switch (nt) {
                    case 1:
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out this._id));
                        break;
                    case 2:
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out this._type));
                        break;
                    case 3:
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out this._exp));
                        break;
                    case 4:
                        size = (size - App.Net.Codec.VarintCodec.ReadString(reader, out this._icon));
                        break;
                    case 5:
                        size = (size - App.Net.Codec.VarintCodec.ReadString(reader, out this._name));
                        break;
                    case 6:
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out this._tp));
                        break;
                    case 7:
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out this._tt));
                        break;
                    case 8:
                        // The length prefix is read first. A new DurationMessage then replaces any
                        // existing one, so repeated field 8 entries keep only the last.
                        // Deserialize's consumption is not returned, so the prefix length is
                        // subtracted by hand afterward.
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out _tmp_attr_before_size));
                        this._attr_before = new App.Net.Timing.DurationMessage();
                        this._attr_before.Deserialize(reader, _tmp_attr_before_size);
                        size -= _tmp_attr_before_size;
                        break;
                    case 9:
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out this._power));
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
