/*
 * Holds only a repeated list of nested party messages in field 1. Each element is encoded as tag
 * 10, a varint length, and then the body the element writes itself. There are no scalar fields, so
 * an empty list sizes to zero and serializes to no bytes. Deserialize appends to the list the
 * constructors create. List mutators clear cachedSize, but edits inside an element do not.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace App.Inventory.Lists {
    public class ItemList2 : App.Protocol.MessageBase {
        private int cachedSize;

        private List<Game.Party.Party2> items;
        /// <summary>
        /// ToList returns a separate list, so structural changes to it do not reach this message.
        /// </summary>
        public List<Game.Party.Party2> GetItems() {
            return this.items.ToList();
        }

        public void SetItems(List<Game.Party.Party2> value) {
            this.items = value;
            this.cachedSize = 0;
        }

        public int GetItemCount() {
            return this.items.Count;
        }

        public Game.Party.Party2 GetItem(int a) {
            return this.items[a];
        }
        public void SetItem(int a, Game.Party.Party2 b) {
            this.items[a] = b;
            this.cachedSize = 0;
        }
        public void RemoveItemAt(int a) {
            this.items.RemoveAt(a);
            this.cachedSize = 0;
        }
        public void AddItem(Game.Party.Party2 a) {
            this.items.Add(a);
            this.cachedSize = 0;
        }

        public ItemList2() {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            this.items = new List<Game.Party.Party2>();
        }

        public ItemList2(byte[] a) {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            this.items = new List<Game.Party.Party2>();
            this.Deserialize(a);
        }

        /// <summary>
        /// Zero also serves as the not-computed marker, so an empty list is summed again on each
        /// call, at no real cost. Example: two elements of 3 and 130 bytes give (1 + 1 + 3) + (1 +
        /// 2 + 130) = 138.
        /// </summary>
        public int CalculateSize() {
            if (this.cachedSize == 0) {
                foreach (Game.Party.Party2 a in items) {
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(10);
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(a.ComputeSize());
                    cachedSize += a.ComputeSize();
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
            foreach (Game.Party.Party2 b in items) {
                // 10 is field 1 with wire type 2. ComputeSize must match what Serialize writes, or
                // a reader using this prefix will lose its place.
                Encoding.WireFormat.WriteVarint32(a, 10);
                Encoding.WireFormat.WriteVarint32(a, b.ComputeSize());
                b.Serialize(a);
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
                            int e;
                            b -= Encoding.WireFormat.ReadVarint32(a, out e);
                            Game.Party.Party2 f = new Game.Party.Party2();
                            f.Deserialize(a, e);
                            // The element read e bytes from the same reader; subtracting e keeps
                            // the remaining count in step with the stream.
                            b -= e;
                            this.items.Add(f);
                            break;
                        }
                }
            }
        }
    }
}
