/*
 * Holds a revision, a flags value and a list of PlayerProfile2 items, and converts them to and
 * from a tagged binary form. Serialize always writes revision under key 8 and flags under key 16,
 * then one length-prefixed entry per item under key 26, in list order. MergeFrom reads them back
 * by field number. GetSerializedSize adds up the same pieces and caches the total in cachedSize,
 * which setters, list mutators and MergeFrom reset to zero.
 */
namespace Wire.Roster
{
	using System.Linq;
	using System.IO;
	using System.Collections.Generic;
	using Bootstrapper;
	using Encoding;

	public class RosterBatch : App.Protocol.MessageBase
	{
		private int cachedSize;

		private int revision;

		private int flags;

		private System.Collections.Generic.List<Protocol.Profile.PlayerProfile2> items;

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
		public System.Collections.Generic.List<Protocol.Profile.PlayerProfile2> GetItems()
		{
			// ToList gives a separate list, so the caller cannot change the batch's item list
			// through it; the profiles themselves are shared.
			return this.items.ToList();
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public void SetItems(System.Collections.Generic.List<Protocol.Profile.PlayerProfile2> value)
		{
			// Stores the given list reference directly, so later edits by the caller go into this
			// batch too.
			this.items = value;
			this.cachedSize = 0;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public int GetItemCount()
		{
			return this.items.Count;
		}

		public Protocol.Profile.PlayerProfile2 GetItemAt(int index)
		{
			return this.items[index];
		}

		public void SetItemAt(int index, Protocol.Profile.PlayerProfile2 item)
		{
			this.items[index] = item;
			this.cachedSize = 0;
		}

		public void RemoveItemAt(int index)
		{
			this.items.RemoveAt(index);
			this.cachedSize = 0;
		}

		public void AddItem(Protocol.Profile.PlayerProfile2 item)
		{
			this.items.Add(item);
			this.cachedSize = 0;
		}

		public RosterBatch()
		{
			Bootstrap3.EnsureInitialized();
			this.items = new System.Collections.Generic.List<Protocol.Profile.PlayerProfile2>();
		}

		public RosterBatch(byte[] data)
		{
			Bootstrap3.EnsureInitialized();
			this.items = new System.Collections.Generic.List<Protocol.Profile.PlayerProfile2>();
			this.MergeFrom(data);
		}

		// compute size
		[global::System.Runtime.CompilerServices.SpecialName]
		public int GetSerializedSize()
		{
			if (this.cachedSize == 0) {
				this.cachedSize += WireFormat.ComputeVarint32Size(8);
				this.cachedSize += WireFormat.ComputeVarint32Size(this.GetRevision());
				this.cachedSize += WireFormat.ComputeVarint32Size(16);
				this.cachedSize += WireFormat.ComputeVarint32Size(this.GetFlags());
				foreach (Protocol.Profile.PlayerProfile2 item in this.items) {
					// Per item, the total grows by the key, the varint size of the item's length,
					// and the length. Two items of size 10 add 2 × (size(26) + size(10) + 10).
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
			foreach (Protocol.Profile.PlayerProfile2 item in this.items) {
				WireFormat.WriteVarint32(writer, 26);
				WireFormat.WriteVarint32(writer, item.GetSerializedSize());
				// Written after its length prefix; MergeFrom relies on that prefix to know where
				// the item ends.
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
			// Reset first because decoded scalars and appended items change the encoded length.
			this.cachedSize = 0;
			while (remaining > 0) {
				int __x;
				remaining -= WireFormat.ReadVarint32(reader, out __x);
				// Shifting right by three gives the field number: 16 gives 2 and 26 gives 3.
				byte __t = (byte)(__x >> 3);

				int length;
				Protocol.Profile.PlayerProfile2 item;
				switch (__t) {
					case 1: // ID 1
						remaining -= WireFormat.ReadVarint32(reader, out this.revision);
						break;
					case 2: // ID 2
						remaining -= WireFormat.ReadVarint32(reader, out this.flags);
						break;
					case 3: // ID 3
						// The item's length is read first, and the item's MergeFrom is limited to
						// that many bytes.
						remaining -= WireFormat.ReadVarint32(reader, out length);
						item = new Protocol.Profile.PlayerProfile2();
						item.MergeFrom(reader, length);
						// Charged by the declared length because the item's MergeFrom returns no
						// count.
						remaining -= length;
						this.items.Add(item);
						break;
				}
			}
		}
	}
}
