/*
 * Holds a revision and a list of RosterSlot items, and converts them to and from a tagged binary
 * form. Serialize writes the revision under key 8 and each item under key 18, preceded by its
 * length. MergeFrom reads those back by field number and appends items. GetSerializedSize computes
 * the total once and keeps it in cachedSize until a setter, list mutator or MergeFrom resets it to
 * zero.
 */
namespace Wire.Schedule
{
	using System.Linq;
	using System.IO;
	using System.Collections.Generic;
	using Bootstrapper;
	using Encoding;

	public class ScheduleBatch : App.Protocol.MessageBase
	{
		private int cachedSize;

		private int revision;

		private System.Collections.Generic.List<Protocol.Roster.RosterSlot> items;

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
		public System.Collections.Generic.List<Protocol.Roster.RosterSlot> GetItems()
		{
			// Returns a copy made by ToList, so edits to it leave the stored list as it was.
			return this.items.ToList();
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public void SetItems(System.Collections.Generic.List<Protocol.Roster.RosterSlot> value)
		{
			this.items = value;
			this.cachedSize = 0;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public int GetItemCount()
		{
			return this.items.Count;
		}

		public Protocol.Roster.RosterSlot GetItemAt(int index)
		{
			return this.items[index];
		}

		public void SetItemAt(int index, Protocol.Roster.RosterSlot item)
		{
			this.items[index] = item;
			this.cachedSize = 0;
		}

		public void RemoveItemAt(int index)
		{
			this.items.RemoveAt(index);
			this.cachedSize = 0;
		}

		public void AddItem(Protocol.Roster.RosterSlot item)
		{
			this.items.Add(item);
			this.cachedSize = 0;
		}

		public ScheduleBatch()
		{
			Bootstrap3.EnsureInitialized();
			this.items = new System.Collections.Generic.List<Protocol.Roster.RosterSlot>();
		}

		public ScheduleBatch(byte[] data)
		{
			Bootstrap3.EnsureInitialized();
			this.items = new System.Collections.Generic.List<Protocol.Roster.RosterSlot>();
			this.MergeFrom(data);
		}

		// compute size
		[global::System.Runtime.CompilerServices.SpecialName]
		public int GetSerializedSize()
		{
			if (this.cachedSize == 0) {
				this.cachedSize += WireFormat.ComputeVarint32Size(8);
				this.cachedSize += WireFormat.ComputeVarint32Size(this.GetRevision());
				foreach (Protocol.Roster.RosterSlot item in this.items) {
					this.cachedSize += WireFormat.ComputeVarint32Size(18);
					// Example: revision 7 and one item of size 12 give size(8) + size(7) +
					// size(18) + size(12) + 12.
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
			foreach (Protocol.Roster.RosterSlot item in this.items) {
				WireFormat.WriteVarint32(writer, 18);
				// This prefix must equal the bytes item.Serialize writes, since MergeFrom
				// subtracts exactly that number.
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
			// Zeroed because the revision may be replaced and items appended, which changes the
			// encoded length.
			this.cachedSize = 0;
			while (remaining > 0) {
				int __x;
				// ReadVarint32 returns how many bytes it read; remaining falls by that amount, and
				// the loop stops at zero or below.
				remaining -= WireFormat.ReadVarint32(reader, out __x);
				byte __t = (byte)(__x >> 3);

				int length;
				Protocol.Roster.RosterSlot item;
				switch (__t) {
					case 1: // ID 1
						// A second field 1 in the input overwrites the first.
						remaining -= WireFormat.ReadVarint32(reader, out this.revision);
						break;
					case 2: // ID 2
						remaining -= WireFormat.ReadVarint32(reader, out length);
						item = new Protocol.Roster.RosterSlot();
						item.MergeFrom(reader, length);
						remaining -= length;
						// Appended after existing items, so merging twice keeps both sets.
						this.items.Add(item);
						break;
				}
			}
		}
	}
}
