/*
 * Holds one equipment slot assignment as a message of three varint fields and converts it to and
 * from a tag-prefixed byte form. Fields 1 and 2 are always written. Field 3 is written only after
 * SetFlag has been called or after field 3 was read from input. Every setter clears cachedSize, so
 * CalculateSize recomputes the byte count lazily on its next call. ToBytes and the byte-array
 * constructor are thin wrappers over Serialize and Deserialize.
 */
using System.IO;
using System.Linq;
using System.Text;

namespace App.Equipment.Slots {
    public class EquipSlot2 : App.Protocol.MessageBase {
        /// <summary>
        /// Zero means not yet computed; any change to a written field sets it back to zero so the
        /// next CalculateSize sums again.
        /// </summary>
        private int cachedSize;

        private int slotIndex;
        public int equipIndex {
            get {
                return this.slotIndex;
            }
            set {
                this.slotIndex = value;
                this.cachedSize = 0;
            }
        }

        private int itemIdValue;
        public int itemId {
            get {
                return this.itemIdValue;
            }
            set {
                this.itemIdValue = value;
                this.cachedSize = 0;
            }
        }

        /// <summary>
        /// Set by SetFlag or by reading field 3 and never cleared, so once present, field 3 stays
        /// in every later output.
        /// </summary>
        private bool hasFlag;
        private int flag;

        public int GetFlag() {
            return this.flag;
        }

        public void SetFlag(int a) {
            this.flag = a;
            this.hasFlag = true;
            this.cachedSize = 0;
        }

        public EquipSlot2() {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public EquipSlot2(byte[] a) {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            this.Deserialize(a);
        }

        /// <summary>
        /// Adds the tag size and the value size for each written field. Example with equipIndex 5,
        /// itemId 300 and no flag, using base-128 varints: 1 + 1 + 1 + 2 = 5 bytes.
        /// </summary>
        public int CalculateSize() {
            if (this.cachedSize == 0) {
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.equipIndex);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.itemId);
                if (this.hasFlag) {
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetFlag());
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
            // Each tag is the field number shifted left three bits, with wire type 0 in the low
            // bits, so 8, 16 and 24 are fields 1, 2 and 3.
            Encoding.WireFormat.WriteVarint32(a, 8);
            Encoding.WireFormat.WriteVarint32(a, this.equipIndex);
            Encoding.WireFormat.WriteVarint32(a, 16);
            Encoding.WireFormat.WriteVarint32(a, this.itemId);
            if (this.hasFlag) {
                Encoding.WireFormat.WriteVarint32(a, 24);
                Encoding.WireFormat.WriteVarint32(a, GetFlag());
            }
        }

        public void Deserialize(byte[] a) {
            BinaryReader reader = new BinaryReader(new MemoryStream(a));
            this.Deserialize(reader, a.Length);
        }

        public void Deserialize(BinaryReader a, int b) {
            // The cases below write straight into the backing fields and skip the setters, so the
            // cache is cleared here instead.
            this.cachedSize = 0;
            while (b > 0) {
                int c;
                // ReadVarint32 reports the bytes it consumed; b counts down the unread part of the
                // message, and the loop ends when b reaches zero or below.
                b -= Encoding.WireFormat.ReadVarint32(a, out c);
                // The low three bits (the wire type) are dropped, and dispatch uses the field
                // number only.
                byte d = (byte)(c >> 3);
                switch (d) {
                    case 1: {
                            b -= Encoding.WireFormat.ReadVarint32(a, out this.slotIndex);
                            break;
                        }
                    case 2: {
                            b -= Encoding.WireFormat.ReadVarint32(a, out this.itemIdValue);
                            break;
                        }
                    case 3: {
                            b -= Encoding.WireFormat.ReadVarint32(a, out this.flag);
                            this.hasFlag = true;
                            break;
                        }
                }
            }
        }
    }
}
