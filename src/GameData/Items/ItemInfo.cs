/*
 * Holds an item record of nineteen fields and converts it to and from a tag-prefixed byte form.
 * The fields are an id, two strings, fourteen integers and two AttrType enums. Setters store a
 * value and zero __sizeCache. ComputeSize rebuilds that cache when it is zero, and WriteTo emits
 * fields 1 through 19 in order. MergeFrom clears the cache, then reads tags until its byte budget
 * is spent. Both enums travel as their integer values.
 */
namespace GameData.Items {
    using System.IO;
    public class ItemInfo : Runtime2.MessageBase {
        
        /// <summary>
        /// Zero means the cached size must be recomputed. Every setter and MergeFrom reset it to
        /// zero.
        /// </summary>
        private int __sizeCache = 0;
        
        private int _id;
        
        private string _name;
        
        private string _icon;
        
        private int _pk;
        
        private int _tk;
        
        private int _sta;
        
        private int _spe;
        
        private int _ten;
        
        private int _wis;
        
        private int _exp_r;
        
        private int _gold_r;
        
        private int _crit_r;
        
        private int _crit_s_t;
        
        private int _combo_r;
        
        private int _combo_s_t;
        
        /// <summary>
        /// Stored as the enum but encoded as its int value under field 16. _combo_s_a is handled
        /// the same way under field 18.
        /// </summary>
        private GameDefinitions.GameConstants2.AttrType _crit_s_a;
        
        private int _crit_s_v;
        
        private GameDefinitions.GameConstants2.AttrType _combo_s_a;
        
        private int _combo_s_v;
        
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
        
        public string icon {
            get {
                return this._icon;
            }
            set {
                this._icon = value;
                this.__sizeCache = 0;
            }
        }
        
        /// <summary>
        /// Fields 4 to 15 map in order to Attr1 (_pk) through Attr12 (_combo_s_t). Attr13 is
        /// _crit_s_v (field 17) and Attr14 is _combo_s_v (field 19).
        /// </summary>
        public int GetAttr1() {
            return this._pk;
        }
        
        /// <summary>
        /// Each setter of this kind zeroes __sizeCache after storing, so ComputeSize re-sums on its
        /// next call.
        /// </summary>
        public void SetAttr1(int value) {
            this._pk = value;
            this.__sizeCache = 0;
        }
        
        public int GetAttr2() {
            return this._tk;
        }
        
        public void SetAttr2(int value) {
            this._tk = value;
            this.__sizeCache = 0;
        }
        
        public int GetAttr3() {
            return this._sta;
        }
        
        public void SetAttr3(int value) {
            this._sta = value;
            this.__sizeCache = 0;
        }
        
        public int GetAttr4() {
            return this._spe;
        }
        
        public void SetAttr4(int value) {
            this._spe = value;
            this.__sizeCache = 0;
        }
        
        public int GetAttr5() {
            return this._ten;
        }
        
        public void SetAttr5(int value) {
            this._ten = value;
            this.__sizeCache = 0;
        }
        
        public int GetAttr6() {
            return this._wis;
        }
        
        public void SetAttr6(int value) {
            this._wis = value;
            this.__sizeCache = 0;
        }
        
        public int GetAttr7() {
            return this._exp_r;
        }
        
        public void SetAttr7(int value) {
            this._exp_r = value;
            this.__sizeCache = 0;
        }
        
        public int GetAttr8() {
            return this._gold_r;
        }
        
        public void SetAttr8(int value) {
            this._gold_r = value;
            this.__sizeCache = 0;
        }
        
        public int GetAttr9() {
            return this._crit_r;
        }
        
        public void SetAttr9(int value) {
            this._crit_r = value;
            this.__sizeCache = 0;
        }
        
        public int GetAttr10() {
            return this._crit_s_t;
        }
        
        public void SetAttr10(int value) {
            this._crit_s_t = value;
            this.__sizeCache = 0;
        }
        
        public int GetAttr11() {
            return this._combo_r;
        }
        
        public void SetAttr11(int value) {
            this._combo_r = value;
            this.__sizeCache = 0;
        }
        
        public int GetAttr12() {
            return this._combo_s_t;
        }
        
        public void SetAttr12(int value) {
            this._combo_s_t = value;
            this.__sizeCache = 0;
        }
        
        /// <summary>
        /// TypeA pairs with _crit_s_a (field 16), and TypeB pairs with _combo_s_a (field 18).
        /// </summary>
        public GameDefinitions.GameConstants2.AttrType GetAttrTypeA() {
            return this._crit_s_a;
        }
        
        /// <summary>
        /// Any AttrType value is stored as given. It is written later as its int.
        /// </summary>
        public void SetAttrTypeA(GameDefinitions.GameConstants2.AttrType value) {
            this._crit_s_a = value;
            this.__sizeCache = 0;
        }
        
        public int GetAttr13() {
            return this._crit_s_v;
        }
        
        public void SetAttr13(int value) {
            this._crit_s_v = value;
            this.__sizeCache = 0;
        }
        
        public GameDefinitions.GameConstants2.AttrType GetAttrTypeB() {
            return this._combo_s_a;
        }
        
        public void SetAttrTypeB(GameDefinitions.GameConstants2.AttrType value) {
            this._combo_s_a = value;
            this.__sizeCache = 0;
        }
        
        public int GetAttr14() {
            return this._combo_s_v;
        }
        
        public void SetAttr14(int value) {
            this._combo_s_v = value;
            this.__sizeCache = 0;
        }
        
        /// <summary>
        /// Bootstrap3.EnsureInitialized runs before any field is used, in both constructors.
        /// </summary>
        public ItemInfo() {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }
        
        public ItemInfo(byte[] data) {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.MergeFrom(data);
        }
        
        /// <summary>
        /// Tag and value sizes are summed for all 19 fields, with no skipping of zero or empty
        /// values, so the total matches what WriteTo emits.
        /// </summary>
        public int ComputeSize() {
            if ((this.__sizeCache == 0)) {
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(8)); // _id
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(this._id)); // _id
                // Tags follow field << 3 plus low bits. 18 = 2 << 3 | 2 and 26 = 3 << 3 | 2 mark
                // the two strings, while integer tags end in 0, such as 32 = 4 << 3.
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(18)); // _name
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.StringSize(this._name)); // _name
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(26)); // _icon
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.StringSize(this._icon)); // _icon
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(32)); // _pk
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(this._pk)); // _pk
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(40)); // _tk
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(this._tk)); // _tk
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(48)); // _sta
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(this._sta)); // _sta
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(56)); // _spe
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(this._spe)); // _spe
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(64)); // _ten
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(this._ten)); // _ten
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(72)); // _wis
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(this._wis)); // _wis
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(80)); // _exp_r
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(this._exp_r)); // _exp_r
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(88)); // _gold_r
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(this._gold_r)); // _gold_r
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(96)); // _crit_r
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(this._crit_r)); // _crit_r
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(104)); // _crit_s_t
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(this._crit_s_t)); // _crit_s_t
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(112)); // _combo_r
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(this._combo_r)); // _combo_r
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(120)); // _combo_s_t
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(this._combo_s_t)); // _combo_s_t
                // From field 16 on, tags are 128 or more (128 = 16 << 3). They are sized through
                // VarintSize32 like the others rather than counted as a fixed width.
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(128)); // _crit_s_a
                // The enum is cast to int so that its size is computed for the same value WriteTo
                // emits.
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(((int)(this._crit_s_a)))); // _crit_s_a
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(136)); // _crit_s_v
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(this._crit_s_v)); // _crit_s_v
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(144)); // _combo_s_a
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(((int)(this._combo_s_a)))); // _combo_s_a
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(152)); // _combo_s_v
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(this._combo_s_v)); // _combo_s_v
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
        /// Writes all 19 fields unconditionally, in field order, each as its tag followed by its
        /// value.
        /// </summary>
        public void WriteTo(System.IO.BinaryWriter writer) {
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 8); // _id
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this._id); // _id
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 18); // _name
            App.Net.Codec.VarintCodec.WriteString(writer, this._name); // _name
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 26); // _icon
            App.Net.Codec.VarintCodec.WriteString(writer, this._icon); // _icon
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 32); // _pk
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this._pk); // _pk
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 40); // _tk
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this._tk); // _tk
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 48); // _sta
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this._sta); // _sta
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 56); // _spe
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this._spe); // _spe
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 64); // _ten
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this._ten); // _ten
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 72); // _wis
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this._wis); // _wis
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 80); // _exp_r
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this._exp_r); // _exp_r
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 88); // _gold_r
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this._gold_r); // _gold_r
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 96); // _crit_r
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this._crit_r); // _crit_r
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 104); // _crit_s_t
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this._crit_s_t); // _crit_s_t
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 112); // _combo_r
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this._combo_r); // _combo_r
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 120); // _combo_s_t
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this._combo_s_t); // _combo_s_t
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 128); // _crit_s_a
            // The enum goes out as its integer value, which MergeFrom casts back under field 16.
            App.Net.Codec.VarintCodec.WriteVarint32(writer, ((int)(this._crit_s_a))); // _crit_s_a
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 136); // _crit_s_v
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this._crit_s_v); // _crit_s_v
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 144); // _combo_s_a
            App.Net.Codec.VarintCodec.WriteVarint32(writer, ((int)(this._combo_s_a))); // _combo_s_a
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 152); // _combo_s_v
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this._combo_s_v); // _combo_s_v
        }
        
        public void MergeFrom(byte[] data) {
            System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            this.MergeFrom(reader, data.Length);
        }
        
        public void MergeFrom(System.IO.BinaryReader reader, int size) {
            // The cases below assign fields directly instead of going through setters. Clearing
            // here keeps ComputeSize from returning the size cached before the merge.
            this.__sizeCache = 0;
            // Each codec read's return value is deducted from size as the bytes it consumed, and
            // reading stops at zero or below. Fields that do not appear keep their prior values,
            // and a repeated field keeps its last value.
            for (; (size > 0); ) {
                int tag;
                size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out tag));
                // The field number is tag >> 3, so 128 >> 3 = 16 selects _crit_s_a. The byte cast
                // keeps only its low eight bits.
                byte nt = ((byte)((tag >> 3)));
                // An enum field cannot receive an int out argument, so fields 16 and 18 are read
                // into these temporaries and then cast. The cast accepts any int, including values
                // that name no AttrType member.
                int _tmp_crit_s_a;
                int _tmp_combo_s_a;
                switch (nt) {
                    case 1:
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out this._id));
                        break;
                    case 2:
                        size = (size - App.Net.Codec.VarintCodec.ReadString(reader, out this._name));
                        break;
                    case 3:
                        size = (size - App.Net.Codec.VarintCodec.ReadString(reader, out this._icon));
                        break;
                    case 4:
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out this._pk));
                        break;
                    case 5:
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out this._tk));
                        break;
                    case 6:
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out this._sta));
                        break;
                    case 7:
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out this._spe));
                        break;
                    case 8:
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out this._ten));
                        break;
                    case 9:
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out this._wis));
                        break;
                    case 10:
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out this._exp_r));
                        break;
                    case 11:
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out this._gold_r));
                        break;
                    case 12:
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out this._crit_r));
                        break;
                    case 13:
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out this._crit_s_t));
                        break;
                    case 14:
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out this._combo_r));
                        break;
                    case 15:
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out this._combo_s_t));
                        break;
                    case 16:
                        // Field 16 is read as an int, then converted to AttrType.
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out _tmp_crit_s_a));
                        this._crit_s_a = ((GameDefinitions.GameConstants2.AttrType)(_tmp_crit_s_a));
                        break;
                    case 17:
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out this._crit_s_v));
                        break;
                    case 18:
                        // Field 18 follows the same read-then-cast pattern as field 16.
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out _tmp_combo_s_a));
                        this._combo_s_a = ((GameDefinitions.GameConstants2.AttrType)(_tmp_combo_s_a));
                        break;
                    case 19:
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out this._combo_s_v));
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
