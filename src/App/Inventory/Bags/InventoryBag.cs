/*
 * Represents a message holding one varint item id (field 1) and a repeated list of nested
 * attribute messages (field 2). Each attribute is written with tag 18, then its byte length, then
 * its body. Both constructors create the list, and Deserialize appends to it, so decoding into a
 * used instance adds to the existing entries. Changes to the id or the list clear cachedSize, but
 * changes made inside a nested attribute do not.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace App.Inventory.Bags {
    public class InventoryBag : App.Protocol.MessageBase {
        private int cachedSize;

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

        private List<Game.Attributes2.StatAttribute> entries;
        /// <summary>
        /// Returns a new list made by ToList, so adding to or removing from the result leaves this
        /// message unchanged; the attribute objects themselves are shared.
        /// </summary>
        public List<Game.Attributes2.StatAttribute> GetEntries() {
            return this.entries.ToList();
        }

        /// <summary>
        /// Keeps the passed list itself rather than a copy, so edits the caller makes to it later
        /// are written out but do not clear the cached size.
        /// </summary>
        public void SetEntries(List<Game.Attributes2.StatAttribute> value) {
            this.entries = value;
            this.cachedSize = 0;
        }

        public int GetEntryCount() {
            return this.entries.Count;
        }

        public Game.Attributes2.StatAttribute GetEntry(int a) {
            return this.entries[a];
        }
        public void SetEntry(int a, Game.Attributes2.StatAttribute b) {
            this.entries[a] = b;
            this.cachedSize = 0;
        }
        public void RemoveEntryAt(int a) {
            this.entries.RemoveAt(a);
            this.cachedSize = 0;
        }
        public void AddEntry(Game.Attributes2.StatAttribute a) {
            this.entries.Add(a);
            this.cachedSize = 0;
        }

        public InventoryBag() {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            this.entries = new List<Game.Attributes2.StatAttribute>();
        }

        public InventoryBag(byte[] a) {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            this.entries = new List<Game.Attributes2.StatAttribute>();
            this.Deserialize(a);
        }

        /// <summary>
        /// Each entry costs its tag, the varint size of its length, and the length itself. Example:
        /// itemId 7 and one attribute of 4 bytes gives 1 + 1 + (1 + 1 + 4) = 8.
        /// </summary>
        public int CalculateSize() {
            if (this.cachedSize == 0) {
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.itemId);
                foreach (Game.Attributes2.StatAttribute a in entries) {
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(18);
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(a.ByteSize());
                    cachedSize += a.ByteSize();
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
            Encoding.WireFormat.WriteVarint32(a, this.itemId);
            foreach (Game.Attributes2.StatAttribute b in entries) {
                // 18 is field 2 with wire type 2 (length-delimited). The length written here must
                // equal the bytes WriteTo then emits, because the reader skips by that count.
                Encoding.WireFormat.WriteVarint32(a, 18);
                Encoding.WireFormat.WriteVarint32(a, b.ByteSize());
                b.WriteTo(a);
            }
        }

        public void Deserialize(byte[] a) {
            BinaryReader reader = new BinaryReader(new MemoryStream(a));
            this.Deserialize(reader, a.Length);
        }

        public void Deserialize(BinaryReader a, int b) {
            while (b > 0) {
                int c;
                b -= Encoding.WireFormat.ReadVarint32(a, out c);
                byte d = (byte)(c >> 3);
                switch (d) {
                    case 1: {
                            b -= Encoding.WireFormat.ReadVarint32(a, out this.itemIdValue);
                            break;
                        }
                    case 2: {
                            int e;
                            // e is the nested message length. MergeFrom reads from the same
                            // reader, and b is reduced by e afterwards to account for those bytes.
                            b -= Encoding.WireFormat.ReadVarint32(a, out e);
                            Game.Attributes2.StatAttribute f = new Game.Attributes2.StatAttribute();
                            f.MergeFrom(a, e);
                            b -= e;
                            this.entries.Add(f);
                            break;
                        }
                }
            }
        }
    }
}
