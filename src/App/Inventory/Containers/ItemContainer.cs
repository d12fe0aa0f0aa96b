/*
 * Wraps a slot count (field 1) and one nested bag message (field 2) stored as a length-prefixed
 * submessage. Serialize asks the bag for its size to write the length, then lets the bag write its
 * own body, so the two must agree. Both constructors create an empty bag before doing anything
 * else, and reading field 2 replaces that bag with a freshly decoded one.
 */
using System.IO;
using System.Linq;
using System.Text;

namespace App.Inventory.Containers {
    public class ItemContainer : App.Protocol.MessageBase {
        private int cachedSize;

        private int slotCount;

        public int GetSlotCount() {
            return this.slotCount;
        }

        public void SetSlotCount(int a) {
            this.slotCount = a;
            this.cachedSize = 0;
        }

        /// <summary>
        /// Starts as an empty bag, so a container without field 2 is still sized and written.
        /// </summary>
        private App.Inventory.Bags.InventoryBag bag;

        /// <summary>
        /// Returns the live bag, not a copy; edits made through it do not reach this container's
        /// cachedSize.
        /// </summary>
        public App.Inventory.Bags.InventoryBag GetBag() {
            return this.bag;
        }

        public void SetBag(App.Inventory.Bags.InventoryBag a) {
            this.bag = a;
            this.cachedSize = 0;
        }

        public ItemContainer() {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            this.bag = new App.Inventory.Bags.InventoryBag();
        }

        public ItemContainer(byte[] a) {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            this.bag = new App.Inventory.Bags.InventoryBag();
            this.Deserialize(a);
        }

        /// <summary>
        /// Field 2 is always counted, even for an empty bag. Example: slotCount 0 and an empty bag
        /// (whose own size is 2 bytes, for its always-written field 1) gives 1 + 1 + 1 + 1 + 2 = 6.
        /// </summary>
        public int CalculateSize() {
            if (this.cachedSize == 0) {
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetSlotCount());
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(18);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetBag().CalculateSize());
                cachedSize += GetBag().CalculateSize();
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
            Encoding.WireFormat.WriteVarint32(a, GetSlotCount());
            Encoding.WireFormat.WriteVarint32(a, 18);
            Encoding.WireFormat.WriteVarint32(a, GetBag().CalculateSize());
            GetBag().Serialize(a);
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
                            b -= Encoding.WireFormat.ReadVarint32(a, out this.slotCount);
                            break;
                        }
                    case 2: {
                            int e;
                            b -= Encoding.WireFormat.ReadVarint32(a, out e);
                            // Each occurrence of field 2 gets a fresh bag, so when field 2 repeats
                            // only the last one is kept; the bags are not merged.
                            this.bag = new App.Inventory.Bags.InventoryBag();
                            this.bag.Deserialize(a, e);
                            // The bag's Deserialize consumed e bytes from the shared reader, so
                            // they are taken off the remaining count here.
                            b -= e;
                            break;
                        }
                }
            }
        }
    }
}
