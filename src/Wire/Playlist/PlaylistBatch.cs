/*
 * Holds a revision and a list of EquipSlot2 items, and converts them to and from a tagged binary
 * form. Serialize writes the revision under key 8 and each item under key 18 with its length in
 * front, and MergeFrom reads them back. GetSerializedSize computes the same total once and keeps
 * it in cachedSize. Setters, list mutators and MergeFrom all reset that cache to zero.
 */
namespace Wire.Playlist
{
	using System.Linq;
	using System.IO;
	using System.Collections.Generic;
	using Bootstrapper;
	using Encoding;

	public class PlaylistBatch : App.Protocol.MessageBase
	{
		private int cachedSize;

		private int revision;

		private System.Collections.Generic.List<Protocol.Equipment.EquipSlot2> items;

		[global::System.Runtime.CompilerServices.SpecialName]
		public int GetRevision()
		{
			return this.revision;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public void SetRevision(int value)
		{
			this.revision = value;
			this.cachedSize = 0;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public System.Collections.Generic.List<Protocol.Equipment.EquipSlot2> GetItems()
		{
			// Returns a ToList copy, so changing it does not change the stored list.
			return this.items.ToList();
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public void SetItems(System.Collections.Generic.List<Protocol.Equipment.EquipSlot2> value)
		{
			// Keeps the caller's list itself rather than a copy.
			this.items = value;
			this.cachedSize = 0;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public int GetItemCount()
		{
			return this.items.Count;
		}

		public Protocol.Equipment.EquipSlot2 GetItemAt(int index)
		{
			return this.items[index];
		}

		public void SetItemAt(int index, Protocol.Equipment.EquipSlot2 item)
		{
			this.items[index] = item;
			this.cachedSize = 0;
		}

		public void RemoveItemAt(int index)
		{
			this.items.RemoveAt(index);
			this.cachedSize = 0;
		}

		public void AddItem(Protocol.Equipment.EquipSlot2 item)
		{
			this.items.Add(item);
			this.cachedSize = 0;
		}

		public PlaylistBatch()
		{
			Bootstrap3.EnsureInitialized();
			this.items = new System.Collections.Generic.List<Protocol.Equipment.EquipSlot2>();
		}

		public PlaylistBatch(byte[] data)
		{
			Bootstrap3.EnsureInitialized();
			this.items = new System.Collections.Generic.List<Protocol.Equipment.EquipSlot2>();
			this.MergeFrom(data);
		}

		// compute size
		[global::System.Runtime.CompilerServices.SpecialName]
		public int GetSerializedSize()
		{
			if (this.cachedSize == 0) {
				this.cachedSize += WireFormat.ComputeVarint32Size(8);
				this.cachedSize += WireFormat.ComputeVarint32Size(this.GetRevision());
				foreach (Protocol.Equipment.EquipSlot2 item in this.items) {
					this.cachedSize += WireFormat.ComputeVarint32Size(18);
					// Example: revision 2 and two items of sizes 4 and 6 give size(8) + size(2) +
					// 2 × size(18) + size(4) + 4 + size(6) + 6.
					this.cachedSize += WireFormat.ComputeVarint32Size(item.GetSerializedSize());
					this.cachedSize += item.GetSerializedSize();
				}
			}

			return this.cachedSize;
		}

		public byte[] Serialize()
		{
			System.IO.MemoryStream __stream0 = new System.IO.MemoryStream();
			System.IO.BinaryWriter __bw0 = new System.IO.BinaryWriter(__stream0);
			this.Serialize(__bw0);
			return __stream0.ToArray();
		}

		public void Serialize(System.IO.BinaryWriter writer)
		{
			WireFormat.WriteVarint32(writer, 8);
			WireFormat.WriteVarint32(writer, this.GetRevision());
			foreach (Protocol.Equipment.EquipSlot2 item in this.items) {
				WireFormat.WriteVarint32(writer, 18);
				WireFormat.WriteVarint32(writer, item.GetSerializedSize());
				// Written after its length prefix, which is the size GetSerializedSize reports, so
				// a reader knows how many bytes belong to the item.
				item.Serialize(writer);
			}
		}

		public void MergeFrom(byte[] data)
		{
			System.IO.BinaryReader __br = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
			this.MergeFrom(__br, data.Length);
		}

		public void MergeFrom(System.IO.BinaryReader reader, int remaining)
		{
			// Cleared before decoding because the revision may change and items are appended, and
			// both change the encoded length.
			this.cachedSize = 0;
			while (remaining > 0) {
				int __x;
				remaining -= WireFormat.ReadVarint32(reader, out __x);
				// Shifting the key right by three gives the field number: 8 gives 1 and 18 gives
				// 2.
				byte __t = (byte)(__x >> 3);

				int length;
				Protocol.Equipment.EquipSlot2 item;
				switch (__t) {
					case 1: // ID 1
						remaining -= WireFormat.ReadVarint32(reader, out this.revision);
						break;
					case 2: // ID 2
						remaining -= WireFormat.ReadVarint32(reader, out length);
						item = new Protocol.Equipment.EquipSlot2();
						item.MergeFrom(reader, length);
						// The item's MergeFrom was bounded by length, and the same count is
						// charged to remaining here.
						remaining -= length;
						// Appended after any existing items.
						this.items.Add(item);
						break;
				}
			}
		}
	}
}
