/*
 * Carries a hero id, a level and a faith value as varint fields 1, 2 and 3, all of which are
 * always written. The setter and the Level and faith properties clear cachedSize, and
 * CalculateSize refills it on demand. Deserialize clears it before assigning the backing fields
 * directly. ToBytes and the byte-array constructor are thin wrappers over Serialize and
 * Deserialize.
 */
using System.IO;
using System.Linq;
using System.Text;

namespace App.Player.Stats {
    public class HeroStats : App.Protocol.MessageBase {
        private int cachedSize;
        private int heroId;

        public int GetHeroId() {
            return this.heroId;
        }

        public void SetHeroId(int a) {
            this.heroId = a;
            this.cachedSize = 0;
        }

        private int level;
        public int Level {
            get {
                return this.level;
            }
            set {
                this.level = value;
                this.cachedSize = 0;
            }
        }

        private int faithValue;
        public int faith {
            get {
                return this.faithValue;
            }
            set {
                this.faithValue = value;
                this.cachedSize = 0;
            }
        }

        public HeroStats() {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public HeroStats(byte[] a) {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            this.Deserialize(a);
        }

        /// <summary>
        /// Adds a one-byte tag and the varint size of each value. Example: heroId 12, Level 150 and
        /// faith 0 give (1 + 1) + (1 + 2) + (1 + 1) = 7 bytes.
        /// </summary>
        public int CalculateSize() {
            if (this.cachedSize == 0) {
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetHeroId());
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.Level);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.faith);
            }
            return cachedSize;
        }

        public byte[] ToBytes() {
            MemoryStream stream = new MemoryStream();
            BinaryWriter b = new BinaryWriter(stream);
            this.Serialize(b);
            return stream.ToArray();
        }

        public void Serialize(BinaryWriter a) {
            // The field order matches CalculateSize; tags 8, 16 and 24 are fields 1 to 3 with wire
            // type 0.
            Encoding.WireFormat.WriteVarint32(a, 8);
            Encoding.WireFormat.WriteVarint32(a, GetHeroId());
            Encoding.WireFormat.WriteVarint32(a, 16);
            Encoding.WireFormat.WriteVarint32(a, this.Level);
            Encoding.WireFormat.WriteVarint32(a, 24);
            Encoding.WireFormat.WriteVarint32(a, this.faith);
        }

        public void Deserialize(byte[] a) {
            BinaryReader reader = new BinaryReader(new MemoryStream(a));
            this.Deserialize(reader, a.Length);
        }

        public void Deserialize(BinaryReader a, int b) {
            // Decoding skips the setters, so the cached size is dropped here to keep a total
            // computed before decoding from being reused.
            this.cachedSize = 0;
            while (b > 0) {
                int c;
                // b holds the bytes left in this message, and each ReadVarint32 reports how many
                // it consumed.
                b -= Encoding.WireFormat.ReadVarint32(a, out c);
                // Shifting off the three wire-type bits leaves the field number that the switch
                // uses.
                byte d = (byte)(c >> 3);
                switch (d) {
                    case 1: {
                            b -= Encoding.WireFormat.ReadVarint32(a, out this.heroId);
                            break;
                        }
                    case 2: {
                            b -= Encoding.WireFormat.ReadVarint32(a, out this.level);
                            break;
                        }
                    case 3: {
                            b -= Encoding.WireFormat.ReadVarint32(a, out this.faithValue);
                            break;
                        }
                }
            }
        }
    }
}
