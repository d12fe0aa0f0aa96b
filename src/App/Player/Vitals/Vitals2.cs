/*
 * Represents health, mana and stamina as varint fields 1, 2 and 3, each written every time, even
 * at zero. The setters clear cachedSize, and CalculateSize recomputes only when it is zero.
 * Deserialize clears it before writing the backing fields. ToBytes runs Serialize into a memory
 * stream, and the byte-array constructor decodes the whole array as one message.
 */
using System.IO;
using System.Linq;
using System.Text;

namespace App.Player.Vitals {
    public class Vitals2 : App.Protocol.MessageBase {
        private int cachedSize;

        private int health;

        public int GetHealth() {
            return this.health;
        }

        public void SetHealth(int a) {
            this.health = a;
            this.cachedSize = 0;
        }

        private int mana;

        public int GetMana() {
            return this.mana;
        }

        public void SetMana(int a) {
            this.mana = a;
            this.cachedSize = 0;
        }

        private int stamina;

        public int GetStamina() {
            return this.stamina;
        }

        public void SetStamina(int a) {
            this.stamina = a;
            this.cachedSize = 0;
        }

        public Vitals2() {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public Vitals2(byte[] a) {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            this.Deserialize(a);
        }

        /// <summary>
        /// Example: health 100, mana 200 and stamina 0 give (1 + 1) + (1 + 2) + (1 + 1) = 7 bytes;
        /// a value from 128 to 16383 takes a second varint byte.
        /// </summary>
        public int CalculateSize() {
            if (this.cachedSize == 0) {
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetHealth());
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetMana());
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetStamina());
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
            // The order and the tags match CalculateSize exactly, so the computed size equals the
            // written length.
            Encoding.WireFormat.WriteVarint32(a, 8);
            Encoding.WireFormat.WriteVarint32(a, this.GetHealth());
            Encoding.WireFormat.WriteVarint32(a, 16);
            Encoding.WireFormat.WriteVarint32(a, GetMana());
            Encoding.WireFormat.WriteVarint32(a, 24);
            Encoding.WireFormat.WriteVarint32(a, GetStamina());
        }

        public void Deserialize(byte[] a) {
            BinaryReader reader = new BinaryReader(new MemoryStream(a));
            this.Deserialize(reader, a.Length);
        }

        public void Deserialize(BinaryReader a, int b) {
            // Needed because the cases below assign the fields without the setters' cache reset.
            this.cachedSize = 0;
            while (b > 0) {
                int c;
                // Each iteration consumes one tag and one value, and b counts down the message
                // bytes.
                b -= Encoding.WireFormat.ReadVarint32(a, out c);
                byte d = (byte)(c >> 3);
                // Dispatch is by field number alone; the wire type in the tag's low three bits is
                // not checked.
                switch (d) {
                    case 1: {
                            b -= Encoding.WireFormat.ReadVarint32(a, out this.health);
                            break;
                        }
                    case 2: {
                            b -= Encoding.WireFormat.ReadVarint32(a, out this.mana);
                            break;
                        }
                    case 3: {
                            b -= Encoding.WireFormat.ReadVarint32(a, out this.stamina);
                            break;
                        }
                }
            }
        }
    }
}
