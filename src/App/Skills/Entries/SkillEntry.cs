/*
 * Encodes one skill entry as kind and value in varint fields 1 and 2, which are always written,
 * plus an optional extra in field 3, written only once it has been set or read. PlayerProfile2 and
 * SkillList use it as a nested element: they prefix it with its CalculateSize result and write it
 * with Serialize. They decode it by passing Deserialize the shared reader and the prefixed length.
 * Setters clear cachedSize.
 */
using System.IO;
using System.Linq;
using System.Text;

namespace App.Skills.Entries {
    public class SkillEntry : App.Protocol.MessageBase {
        private int cachedSize;

        private int kind;

        public int GetKind() {
            return this.kind;
        }

        public void SetKind(int a) {
            this.kind = a;
            this.cachedSize = 0;
        }

        private int entryValue;

        public int GetValue() {
            return this.entryValue;
        }

        public void SetValue(int a) {
            this.entryValue = a;
            this.cachedSize = 0;
        }

        /// <summary>
        /// True after SetExtra or after field 3 is decoded. Nothing clears it, so extra stays in
        /// the output from then on.
        /// </summary>
        private bool hasExtra;
        private int extra;

        public int GetExtra() {
            return this.extra;
        }

        public void SetExtra(int a) {
            this.extra = a;
            this.hasExtra = true;
            this.cachedSize = 0;
        }

        public SkillEntry() {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public SkillEntry(byte[] a) {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            this.Deserialize(a);
        }

        /// <summary>
        /// Example: kind 2, value 50 and no extra give (1 + 1) + (1 + 1) = 4 bytes; setting extra
        /// to 300 adds 1 + 2, for 7.
        /// </summary>
        public int CalculateSize() {
            if (this.cachedSize == 0) {
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetKind());
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetValue());
                if (this.hasExtra) {
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetExtra());
                }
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
            Encoding.WireFormat.WriteVarint32(a, 8);
            Encoding.WireFormat.WriteVarint32(a, GetKind());
            Encoding.WireFormat.WriteVarint32(a, 16);
            Encoding.WireFormat.WriteVarint32(a, GetValue());
            // Field 3 is left out when absent, so an unset extra and an explicit zero produce
            // different bytes.
            if (this.hasExtra) {
                Encoding.WireFormat.WriteVarint32(a, 24);
                Encoding.WireFormat.WriteVarint32(a, GetExtra());
            }
        }

        public void Deserialize(byte[] a) {
            BinaryReader reader = new BinaryReader(new MemoryStream(a));
            this.Deserialize(reader, a.Length);
        }

        /// <summary>
        /// b is the length given by the parent's prefix, so reading stops at the end of this entry
        /// rather than at the end of the stream.
        /// </summary>
        public void Deserialize(BinaryReader a, int b) {
            while (b > 0) {
                int c;
                b -= Encoding.WireFormat.ReadVarint32(a, out c);
                // Only the field number is used; the wire-type bits are discarded.
                byte d = (byte)(c >> 3);
                switch (d) {
                    case 1: {
                            b -= Encoding.WireFormat.ReadVarint32(a, out this.kind);
                            break;
                        }
                    case 2: {
                            b -= Encoding.WireFormat.ReadVarint32(a, out this.entryValue);
                            break;
                        }
                    case 3: {
                            b -= Encoding.WireFormat.ReadVarint32(a, out this.extra);
                            // Recording presence lets a decoded entry write field 3 back out and
                            // count it in its size.
                            this.hasExtra = true;
                            break;
                        }
                }
            }
        }
    }
}
