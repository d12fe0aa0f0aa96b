/*
 * Encodes an inventory record: revision and flags, two repeated nested-message lists (ItemStack
 * under field 3, InventoryItem under field 4), and two optional integers under fields 5 and 6. The
 * optional integers carry has-flags that SetPendingCode, SetLastCode or MergeFrom turn on, and
 * only then are they sized and written. Revision and flags are always written. Every mutator
 * zeroes cachedSize so ComputeSize recalculates, and WriteTo emits fields in the order ComputeSize
 * counts them. ItemStack is sized, written and read through ComputeSize, Serialize and
 * Deserialize, while InventoryItem uses ByteSize, WriteTo and MergeFrom.
 */
using System.Collections.Generic;
using System.Linq;
namespace Messages.Inventory2
{
    public class Inventory3 : MessageBase
    {
        private int cachedSize;
        private int revision;
        private int flags;
        private List<Game.Items4.ItemStack> items;
        private List<Game.Items5.InventoryItem> slots;
        /// <summary>
        /// True once pendingCode has been set or decoded, because a value of 0 alone can't tell an
        /// absent field from a present zero.
        /// </summary>
        private bool hasPendingCode;
        private int pendingCode;
        /// <summary>
        /// Plays the same role as hasPendingCode, for lastCode (field 6).
        /// </summary>
        private bool hasLastCode;
        private int lastCode;
        public int GetRevision()
        {
            return revision;
        }
        public void SetRevision(int value)
        {
            revision = value;
            cachedSize = 0;
        }
        public int GetFlags()
        {
            return flags;
        }
        public void SetFlags(int value)
        {
            flags = value;
            cachedSize = 0;
        }
        /// <summary>
        /// A property where the other list uses methods: get returns a ToList copy, and set keeps
        /// the given list itself.
        /// </summary>
        public List<Game.Items4.ItemStack> Items
        {
            get
            {
                return items.ToList();
            }
            set
            {
                items = value;
                cachedSize = 0;
            }
        }
        public int ItemCount()
        {
            return items.Count;
        }
        public Game.Items4.ItemStack GetItem(int index)
        {
            return items[index];
        }
        public void SetItem(int index, Game.Items4.ItemStack item)
        {
            items[index] = item;
            cachedSize = 0;
        }
        public void RemoveItemAt(int index)
        {
            items.RemoveAt(index);
            cachedSize = 0;
        }
        public void AddItem(Game.Items4.ItemStack item)
        {
            items.Add(item);
            cachedSize = 0;
        }
        /// <summary>
        /// Returns a ToList copy, so edits to the result don't touch slots or cachedSize.
        /// </summary>
        public List<Game.Items5.InventoryItem> GetSlots()
        {
            return slots.ToList();
        }
        public void SetSlots(List<Game.Items5.InventoryItem> value)
        {
            slots = value;
            cachedSize = 0;
        }
        public int SlotCount()
        {
            return slots.Count;
        }
        public Game.Items5.InventoryItem GetSlot(int index)
        {
            return slots[index];
        }
        public void SetSlot(int index, Game.Items5.InventoryItem slot)
        {
            slots[index] = slot;
            cachedSize = 0;
        }
        public void RemoveSlotAt(int index)
        {
            slots.RemoveAt(index);
            cachedSize = 0;
        }
        public void AddSlot(Game.Items5.InventoryItem slot)
        {
            slots.Add(slot);
            cachedSize = 0;
        }
        /// <summary>
        /// Returns 0 if neither SetPendingCode nor MergeFrom supplied a value, which looks the same
        /// to a caller as an explicit 0.
        /// </summary>
        public int GetPendingCode()
        {
            return pendingCode;
        }
        /// <summary>
        /// Also marks the field present, so WriteTo emits it from now on, even for 0.
        /// </summary>
        public void SetPendingCode(int value)
        {
            pendingCode = value;
            hasPendingCode = true;
            cachedSize = 0;
        }
        public int GetLastCode()
        {
            return lastCode;
        }
        public void SetLastCode(int value)
        {
            lastCode = value;
            hasLastCode = true;
            cachedSize = 0;
        }
        public Inventory3()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            items = new List<Game.Items4.ItemStack>();
            slots = new List<Game.Items5.InventoryItem>();
        }
        public Inventory3(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            items = new List<Game.Items4.ItemStack>();
            slots = new List<Game.Items5.InventoryItem>();
            MergeFrom(data);
        }
        /// <summary>
        /// Revision 1, flags 0, no items or slots, pendingCode 5 set and lastCode unset give 1+1 +
        /// 1+1 + 1+1 = 6 bytes.
        /// </summary>
        public int ComputeSize()
        {
            if (cachedSize == 0)
            {
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetRevision());
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetFlags());
                foreach (Game.Items4.ItemStack item in items)
                {
                    // 26 is field 3 with wire type 2; the length prefix is the varint of
                    // item.ComputeSize().
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(26);
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(item.ComputeSize());
                    cachedSize += item.ComputeSize();
                }

                foreach (Game.Items5.InventoryItem slot in slots)
                {
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(34);
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(slot.ByteSize());
                    cachedSize += slot.ByteSize();
                }

                // Optional fields are counted only when their flag is set, matching the
                // conditional writes in WriteTo.
                if (hasPendingCode)
                {
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(40);
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetPendingCode());
                }

                if (hasLastCode)
                {
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(48);
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetLastCode());
                }
            }

            return cachedSize;
        }
        public byte[] ToByteArray()
        {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
            WriteTo(writer);
            return stream.ToArray();
        }
        public void WriteTo(System.IO.BinaryWriter writer)
        {
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, GetRevision());
            Encoding.WireFormat.WriteVarint32(writer, 16);
            Encoding.WireFormat.WriteVarint32(writer, GetFlags());
            foreach (Game.Items4.ItemStack item in items)
            {
                Encoding.WireFormat.WriteVarint32(writer, 26);
                // This length must equal the bytes item.Serialize writes, or Deserialize on the
                // reading side will start or end in the wrong place.
                Encoding.WireFormat.WriteVarint32(writer, item.ComputeSize());
                item.Serialize(writer);
            }

            foreach (Game.Items5.InventoryItem slot in slots)
            {
                Encoding.WireFormat.WriteVarint32(writer, 34);
                Encoding.WireFormat.WriteVarint32(writer, slot.ByteSize());
                slot.WriteTo(writer);
            }

            if (hasPendingCode)
            {
                Encoding.WireFormat.WriteVarint32(writer, 40);
                Encoding.WireFormat.WriteVarint32(writer, GetPendingCode());
            }

            if (hasLastCode)
            {
                Encoding.WireFormat.WriteVarint32(writer, 48);
                Encoding.WireFormat.WriteVarint32(writer, GetLastCode());
            }
        }
        public void MergeFrom(byte[] data)
        {
            System.IO.BinaryReader readBuffer = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            MergeFrom(readBuffer, data.Length);
        }
        /// <summary>
        /// Resets cachedSize, then consumes tags until remaining, the byte span given, is spent;
        /// every read returns its byte count, which is subtracted.
        /// </summary>
        public void MergeFrom(System.IO.BinaryReader reader, int remaining)
        {
            cachedSize = 0;
            while (remaining > 0)
            {
                int tag;
                remaining -= Encoding.WireFormat.ReadVarint32(reader, out tag);
                // The field number is kept as an int here; the wire-type bits (tag & 7) are used
                // only for skipping.
                int field = tag >> 3;
                switch (field)
                {
                    case 1:
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out revision);
                        break;
                    case 2:
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out flags);
                        break;
                    // ItemStack reads itemLength bytes through Deserialize. The length is then
                    // taken off remaining, since those bytes came from the same reader.
                    case 3:
                        int itemLength;
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out itemLength);
                        Game.Items4.ItemStack item = new Game.Items4.ItemStack();
                        item.Deserialize(reader, itemLength);
                        remaining -= itemLength;
                        items.Add(item);
                        break;
                    case 4:
                        int slotLength;
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out slotLength);
                        Game.Items5.InventoryItem slot = new Game.Items5.InventoryItem();
                        slot.MergeFrom(reader, slotLength);
                        remaining -= slotLength;
                        slots.Add(slot);
                        break;
                    // Reading field 5 or 6 sets its flag, so re-encoding this message keeps fields
                    // that were present in the input.
                    case 5:
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out pendingCode);
                        hasPendingCode = true;
                        break;
                    case 6:
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out lastCode);
                        hasLastCode = true;
                        break;
                    // Unknown fields are skipped by their wire type, so decoding stays aligned
                    // with the next tag.
                    default:
                        remaining -= SkipField(reader, tag & 7);
                        break;
                }
            }
        }
        /// <summary>
        /// Reads past one field's payload and returns its length in bytes. It reads a varint for
        /// type 0 until a byte lacks 0x80, 8 bytes for type 1, a varint length plus that many bytes
        /// for type 2, and 4 bytes for type 5. It reads nothing and returns 0 for any other type.
        /// </summary>
        private static int SkipField(System.IO.BinaryReader reader, int wireType)
        {
            switch (wireType)
            {
                case 0:
                {
                    int count = 1;
                    while ((reader.ReadByte() & 0x80) != 0)
                    {
                        count++;
                    }
                    return count;
                }
                case 1:
                    reader.ReadBytes(8);
                    return 8;
                case 2:
                {
                    int length;
                    // used counts the bytes of the length prefix, so a 3-byte payload after a
                    // 1-byte prefix returns 4.
                    int used = Encoding.WireFormat.ReadVarint32(reader, out length);
                    reader.ReadBytes(length);
                    return used + length;
                }
                case 5:
                    reader.ReadBytes(4);
                    return 4;
                default:
                    return 0;
            }
        }
    }
}
