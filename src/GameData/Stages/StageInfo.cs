/*
 * Holds a stage record of seven integer fields and converts it to and from a tag-prefixed byte
 * form. number is a plain property, while the other six are reachable only through numbered
 * GetExtra/SetExtra pairs. Every setter zeroes __sizeCache, ComputeSize rebuilds it when it is
 * zero, WriteTo emits fields 1 through 7 in order, and MergeFrom reads tags until its byte budget
 * is spent. ToBytes and the byte[] constructor wrap WriteTo and MergeFrom.
 */
namespace GameData.Stages {
    using System.IO;
    public class StageInfo : Runtime2.MessageBase {
        
        /// <summary>
        /// Zero marks the size as stale. Each setter resets it.
        /// </summary>
        private int __sizeCache = 0;
        
        /// <summary>
        /// Field 1, the only one exposed as a property.
        /// </summary>
        private int _number;
        
        private int _beatMonster;
        
        private int _beatNPC;
        
        private int _beatBoss;
        
        private int _winDialPK;
        
        private int _winSportsPK;
        
        private int _land;
        
        public int number {
            get {
                return this._number;
            }
            set {
                this._number = value;
                this.__sizeCache = 0;
            }
        }
        
        /// <summary>
        /// Extra1 to Extra6 map in order to fields 2 through 7: _beatMonster, _beatNPC, _beatBoss,
        /// _winDialPK, _winSportsPK and _land.
        /// </summary>
        public int GetExtra1() {
            return this._beatMonster;
        }
        
        /// <summary>
        /// Zeroing the cache makes the next ComputeSize include the new value.
        /// </summary>
        public void SetExtra1(int value) {
            this._beatMonster = value;
            this.__sizeCache = 0;
        }
        
        public int GetExtra2() {
            return this._beatNPC;
        }
        
        public void SetExtra2(int value) {
            this._beatNPC = value;
            this.__sizeCache = 0;
        }
        
        public int GetExtra3() {
            return this._beatBoss;
        }
        
        public void SetExtra3(int value) {
            this._beatBoss = value;
            this.__sizeCache = 0;
        }
        
        public int GetExtra4() {
            return this._winDialPK;
        }
        
        public void SetExtra4(int value) {
            this._winDialPK = value;
            this.__sizeCache = 0;
        }
        
        public int GetExtra5() {
            return this._winSportsPK;
        }
        
        public void SetExtra5(int value) {
            this._winSportsPK = value;
            this.__sizeCache = 0;
        }
        
        public int GetExtra6() {
            return this._land;
        }
        
        public void SetExtra6(int value) {
            this._land = value;
            this.__sizeCache = 0;
        }
        
        public StageInfo() {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }
        
        public StageInfo(byte[] data) {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.MergeFrom(data);
        }
        
        /// <summary>
        /// Sums a tag and a value for all seven fields, even when they are zero, which matches
        /// WriteTo.
        /// </summary>
        public int ComputeSize() {
            if ((this.__sizeCache == 0)) {
                // Each tag is the field number shifted left three bits with low bits 0, so 8 is
                // field 1 and 56 is 7 << 3, field 7.
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(8)); // _number
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(this._number)); // _number
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(16)); // _beatMonster
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(this._beatMonster)); // _beatMonster
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(24)); // _beatNPC
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(this._beatNPC)); // _beatNPC
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(32)); // _beatBoss
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(this._beatBoss)); // _beatBoss
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(40)); // _winDialPK
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(this._winDialPK)); // _winDialPK
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(48)); // _winSportsPK
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(this._winSportsPK)); // _winSportsPK
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(56)); // _land
                this.__sizeCache = (this.__sizeCache + App.Net.Codec.VarintCodec.VarintSize32(this._land)); // _land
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
        /// Every field is written unconditionally, in field order.
        /// </summary>
        public void WriteTo(System.IO.BinaryWriter writer) {
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 8); // _number
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this._number); // _number
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 16); // _beatMonster
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this._beatMonster); // _beatMonster
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 24); // _beatNPC
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this._beatNPC); // _beatNPC
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 32); // _beatBoss
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this._beatBoss); // _beatBoss
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 40); // _winDialPK
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this._winDialPK); // _winDialPK
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 48); // _winSportsPK
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this._winSportsPK); // _winSportsPK
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 56); // _land
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this._land); // _land
        }
        
        public void MergeFrom(byte[] data) {
            System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            this.MergeFrom(reader, data.Length);
        }
        
        public void MergeFrom(System.IO.BinaryReader reader, int size) {
            for (; (size > 0); ) {
                int tag;
                size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out tag));
                // The field number is tag >> 3, so 56 >> 3 = 7 selects _land. The byte cast keeps
                // only its low eight bits.
                byte nt = ((byte)((tag >> 3)));
                switch (nt) {
                    case 1:
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out this._number));
                        break;
                    case 2:
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out this._beatMonster));
                        break;
                    case 3:
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out this._beatNPC));
                        break;
                    case 4:
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out this._beatBoss));
                        break;
                    case 5:
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out this._winDialPK));
                        break;
                    case 6:
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out this._winSportsPK));
                        break;
                    case 7:
                        size = (size - App.Net.Codec.VarintCodec.ReadVarint32(reader, out this._land));
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
