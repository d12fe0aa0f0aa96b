/*
 * Holds a revision number and a list of StatsMessage items, and converts them to and from a tagged
 * binary form. Serialize writes the revision under key 8, then one length-prefixed entry per item
 * under key 18, in list order. MergeFrom reads those keys back, and GetSerializedSize predicts the
 * byte count. The cachedSize field is shared by all of these: GetSerializedSize fills it lazily,
 * and every setter and list mutator sets it back to zero so the next call recomputes.
 */
namespace Wire.Catalog
{
	using System.Linq;
	using System.IO;
	using System.Collections.Generic;
	using Bootstrapper;
	using Encoding;

	public class CatalogBatch : App.Protocol.MessageBase
	{
		private int cachedSize;

		private int revision;

		private System.Collections.Generic.List<App.Messages.Stats.StatsMessage> items;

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
		public System.Collections.Generic.List<App.Messages.Stats.StatsMessage> GetItems()
		{
			// ToList builds a new list, so adding to or removing from the result leaves this batch
			// unchanged; the StatsMessage objects are still shared.
			return this.items.ToList();
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public void SetItems(System.Collections.Generic.List<App.Messages.Stats.StatsMessage> value)
		{
			this.items = value;
			this.cachedSize = 0;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public int GetItemCount()
		{
			return this.items.Count;
		}

		public App.Messages.Stats.StatsMessage GetItemAt(int index)
		{
			return this.items[index];
		}

		public void SetItemAt(int index, App.Messages.Stats.StatsMessage item)
		{
			this.items[index] = item;
			this.cachedSize = 0;
		}

		public void RemoveItemAt(int index)
		{
			this.items.RemoveAt(index);
			this.cachedSize = 0;
		}

		public void AddItem(App.Messages.Stats.StatsMessage item)
		{
			this.items.Add(item);
			this.cachedSize = 0;
		}

		public CatalogBatch()
		{
			Bootstrap3.EnsureInitialized();
			this.items = new System.Collections.Generic.List<App.Messages.Stats.StatsMessage>();
		}

		public CatalogBatch(byte[] data)
		{
			Bootstrap3.EnsureInitialized();
			this.items = new System.Collections.Generic.List<App.Messages.Stats.StatsMessage>();
			this.MergeFrom(data);
		}

		// compute size
		[global::System.Runtime.CompilerServices.SpecialName]
		public int GetSerializedSize()
		{
			if (this.cachedSize == 0) {
				// Mirrors Serialize step for step. For revision 5 and one item whose ComputeSize
				// is 3, the total is size(8) + size(5) + size(18) + size(3) + 3, where size is
				// ComputeVarint32Size.
				this.cachedSize += WireFormat.ComputeVarint32Size(8);
				this.cachedSize += WireFormat.ComputeVarint32Size(this.GetRevision());
				foreach (App.Messages.Stats.StatsMessage item in this.items) {
					this.cachedSize += WireFormat.ComputeVarint32Size(18);
					this.cachedSize += WireFormat.ComputeVarint32Size(item.ComputeSize());
					this.cachedSize += item.ComputeSize();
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
			foreach (App.Messages.Stats.StatsMessage item in this.items) {
				WireFormat.WriteVarint32(writer, 18);
				// MergeFrom takes exactly this prefix off its remaining count after Decode, so
				// ComputeSize has to match the bytes Encode writes.
				WireFormat.WriteVarint32(writer, item.ComputeSize());
				item.Encode(writer);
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
				remaining -= WireFormat.ReadVarint32(reader, out __x);
				// The field number is the key shifted right by three: 8 gives 1 and 18 gives 2.
				byte __t = (byte)(__x >> 3);

				int length;
				App.Messages.Stats.StatsMessage item;
				switch (__t) {
					case 1: // ID 1
						remaining -= WireFormat.ReadVarint32(reader, out this.revision);
						break;
					case 2: // ID 2
						remaining -= WireFormat.ReadVarint32(reader, out length);
						item = new App.Messages.Stats.StatsMessage();
						item.Decode(reader, length);
						remaining -= length;
						// Appends, so merging into a batch that already has items keeps them and
						// adds the decoded ones after them.
						this.items.Add(item);
						break;
				}
			}
		}
	}
}
