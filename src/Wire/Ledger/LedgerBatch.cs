/*
 * Holds a revision, a flags value and a list of StatBlock2 items, and converts them to and from a
 * tagged binary form. Both scalars are always written, revision under key 8 and flags under key
 * 16, followed by one length-prefixed entry per item under key 26, in list order.
 * GetSerializedSize must add up exactly what Serialize writes. It caches the total in cachedSize
 * until a setter or list mutator sets the cache back to zero.
 */
namespace Wire.Ledger
{
	using System.Linq;
	using System.IO;
	using System.Collections.Generic;
	using Bootstrapper;
	using Encoding;

	public class LedgerBatch : App.Protocol.MessageBase
	{
		private int cachedSize;

		private int revision;

		private int flags;

		private System.Collections.Generic.List<Protocol.Stats3.StatBlock2> items;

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
		public int GetFlags()
		{
			return this.flags;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public void SetFlags(int value)
		{
			this.flags = value;
			this.cachedSize = 0;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public System.Collections.Generic.List<Protocol.Stats3.StatBlock2> GetItems()
		{
			// ToList returns a new list, so the caller cannot add or remove items through it.
			return this.items.ToList();
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public void SetItems(System.Collections.Generic.List<Protocol.Stats3.StatBlock2> value)
		{
			// The given list becomes the backing list; it is not copied, so the caller and the
			// batch share it.
			this.items = value;
			this.cachedSize = 0;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public int GetItemCount()
		{
			return this.items.Count;
		}

		public Protocol.Stats3.StatBlock2 GetItemAt(int index)
		{
			return this.items[index];
		}

		public void SetItemAt(int index, Protocol.Stats3.StatBlock2 item)
		{
			this.items[index] = item;
			this.cachedSize = 0;
		}

		public void RemoveItemAt(int index)
		{
			this.items.RemoveAt(index);
			this.cachedSize = 0;
		}

		public void AddItem(Protocol.Stats3.StatBlock2 item)
		{
			this.items.Add(item);
			this.cachedSize = 0;
		}

		public LedgerBatch()
		{
			Bootstrap3.EnsureInitialized();
			this.items = new System.Collections.Generic.List<Protocol.Stats3.StatBlock2>();
		}

		public LedgerBatch(byte[] data)
		{
			Bootstrap3.EnsureInitialized();
			this.items = new System.Collections.Generic.List<Protocol.Stats3.StatBlock2>();
			this.MergeFrom(data);
		}

		// compute size
		[global::System.Runtime.CompilerServices.SpecialName]
		public int GetSerializedSize()
		{
			if (this.cachedSize == 0) {
				this.cachedSize += WireFormat.ComputeVarint32Size(8);
				this.cachedSize += WireFormat.ComputeVarint32Size(this.GetRevision());
				// Key 16 decodes to field 2 because MergeFrom shifts keys right by three; the
				// flags value is counted even when it is zero.
				this.cachedSize += WireFormat.ComputeVarint32Size(16);
				this.cachedSize += WireFormat.ComputeVarint32Size(this.GetFlags());
				foreach (Protocol.Stats3.StatBlock2 item in this.items) {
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
			WireFormat.WriteVarint32(writer, this.GetRevision());
			WireFormat.WriteVarint32(writer, 16);
			WireFormat.WriteVarint32(writer, this.GetFlags());
			foreach (Protocol.Stats3.StatBlock2 item in this.items) {
				WireFormat.WriteVarint32(writer, 26);
				// The length prefix is taken from GetSerializedSize, so it must equal the bytes
				// item.Serialize writes for MergeFrom's bookkeeping to line up.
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
				remaining -= WireFormat.ReadVarint32(reader, out __x);
				// Example: key 26 >> 3 = 3 selects the item case, and key 8 selects revision.
				byte __t = (byte)(__x >> 3);

				int length;
				Protocol.Stats3.StatBlock2 item;
				switch (__t) {
					case 1: // ID 1
						remaining -= WireFormat.ReadVarint32(reader, out this.revision);
						break;
					case 2: // ID 2
						// A repeated field 2 overwrites the earlier flags value; only items
						// accumulate.
						remaining -= WireFormat.ReadVarint32(reader, out this.flags);
						break;
					case 3: // ID 3
						remaining -= WireFormat.ReadVarint32(reader, out length);
						item = new Protocol.Stats3.StatBlock2();
						item.MergeFrom(reader, length);
						// The item's MergeFrom was told the length, and the same length is charged
						// to remaining here.
						remaining -= length;
						this.items.Add(item);
						break;
				}
			}
		}
	}
}
