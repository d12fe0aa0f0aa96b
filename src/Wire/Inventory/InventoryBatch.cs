/*
 * Holds a kind value, an Id and a list of NamedText items, and converts them to and from a tagged
 * binary form. Serialize writes kind under key 8, Id under key 16, then each item under key 26
 * with its length in front. MergeFrom reads them back by field number, and GetSerializedSize adds
 * up the same pieces. Each setter and list mutator zeroes cachedSize so GetSerializedSize
 * recomputes on its next call instead of returning an old total.
 */
namespace Wire.Inventory
{
	using System.Linq;
	using System.IO;
	using System.Collections.Generic;
	using Bootstrapper;
	using Encoding;

	public class InventoryBatch : App.Protocol.MessageBase
	{
		private int cachedSize;

		private int kind;

		private int id;

		private System.Collections.Generic.List<Protocol.Text.NamedText> items;

		[global::System.Runtime.CompilerServices.SpecialName]
		public int GetKind()
		{
			return this.kind;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public void SetKind(int value)
		{
			this.kind = value;
			this.cachedSize = 0;
		}

		public int Id {
			get{ return this.id; }
			set{
				this.id = value;
				this.cachedSize = 0;
			}
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public System.Collections.Generic.List<Protocol.Text.NamedText> GetItems()
		{
			// Returns a copy made with ToList; changes to the returned list do not reach this
			// batch, though the NamedText objects are shared.
			return this.items.ToList();
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public void SetItems(System.Collections.Generic.List<Protocol.Text.NamedText> value)
		{
			// Stores the caller's list object as given, without copying it.
			this.items = value;
			this.cachedSize = 0;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public int GetItemCount()
		{
			return this.items.Count;
		}

		public Protocol.Text.NamedText GetItemAt(int index)
		{
			return this.items[index];
		}

		public void SetItemAt(int index, Protocol.Text.NamedText item)
		{
			this.items[index] = item;
			this.cachedSize = 0;
		}

		public void RemoveItemAt(int index)
		{
			this.items.RemoveAt(index);
			this.cachedSize = 0;
		}

		public void AddItem(Protocol.Text.NamedText item)
		{
			this.items.Add(item);
			this.cachedSize = 0;
		}

		public InventoryBatch()
		{
			Bootstrap3.EnsureInitialized();
			this.items = new System.Collections.Generic.List<Protocol.Text.NamedText>();
		}

		public InventoryBatch(byte[] data)
		{
			Bootstrap3.EnsureInitialized();
			this.items = new System.Collections.Generic.List<Protocol.Text.NamedText>();
			this.MergeFrom(data);
		}

		// compute size
		[global::System.Runtime.CompilerServices.SpecialName]
		public int GetSerializedSize()
		{
			if (this.cachedSize == 0) {
				this.cachedSize += WireFormat.ComputeVarint32Size(8);
				this.cachedSize += WireFormat.ComputeVarint32Size(this.GetKind());
				this.cachedSize += WireFormat.ComputeVarint32Size(16);
				this.cachedSize += WireFormat.ComputeVarint32Size(this.Id);
				foreach (Protocol.Text.NamedText item in this.items) {
					// Key 26 shifted right by three is 3, the case MergeFrom adds items under. Per
					// item the total grows by the key, the varint size of the item's length and
					// the length itself.
					this.cachedSize += WireFormat.ComputeVarint32Size(26);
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
			WireFormat.WriteVarint32(writer, this.GetKind());
			WireFormat.WriteVarint32(writer, 16);
			WireFormat.WriteVarint32(writer, this.Id);
			foreach (Protocol.Text.NamedText item in this.items) {
				WireFormat.WriteVarint32(writer, 26);
				WireFormat.WriteVarint32(writer, item.GetSerializedSize());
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
			while (remaining > 0) {
				int __x;
				// ReadVarint32 returns the number of bytes it read, which is taken off remaining;
				// the loop runs until remaining reaches zero or below.
				remaining -= WireFormat.ReadVarint32(reader, out __x);
				byte __t = (byte)(__x >> 3);

				int length;
				Protocol.Text.NamedText item;
				switch (__t) {
					case 1: // ID 1
						remaining -= WireFormat.ReadVarint32(reader, out this.kind);
						break;
					case 2: // ID 2
						remaining -= WireFormat.ReadVarint32(reader, out this.id);
						break;
					case 3: // ID 3
						remaining -= WireFormat.ReadVarint32(reader, out length);
						item = new Protocol.Text.NamedText();
						item.MergeFrom(reader, length);
						// The item's MergeFrom does not report what it consumed, so the declared
						// length is subtracted here.
						remaining -= length;
						// Appended after any items already present.
						this.items.Add(item);
						break;
				}
			}
		}
	}
}
