/*
 * Holds a revision, a list of RankEntry items and an optional label, and converts them to and from
 * a tagged binary form. Serialize writes the revision under key 8 and each item length-prefixed
 * under key 18. It writes the label under key 42 only when hasLabel is set. MergeFrom reads keys
 * back by field numbers 1, 2 and 5. GetSerializedSize mirrors Serialize, including the hasLabel
 * test, and every setter and list mutator zeroes cachedSize so the next size call recomputes.
 */
namespace Wire.Mailbox
{
	using System.Linq;
	using System.IO;
	using System.Collections.Generic;
	using Bootstrapper;
	using Encoding;

	public class MailboxBatch : App.Protocol.MessageBase
	{
		private int cachedSize;

		private int revision;

		private System.Collections.Generic.List<Protocol.Ranking.RankEntry> items;

		/// <summary>
		/// Set by SetLabel or by reading field 5 and never cleared, so once a label is given it is
		/// always written.
		/// </summary>
		private bool hasLabel;

		private string label;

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
		public System.Collections.Generic.List<Protocol.Ranking.RankEntry> GetItems()
		{
			// Hands back a copy from ToList, so edits to the result leave the stored list
			// unchanged.
			return this.items.ToList();
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public void SetItems(System.Collections.Generic.List<Protocol.Ranking.RankEntry> value)
		{
			this.items = value;
			this.cachedSize = 0;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public int GetItemCount()
		{
			return this.items.Count;
		}

		public Protocol.Ranking.RankEntry GetItemAt(int index)
		{
			return this.items[index];
		}

		public void SetItemAt(int index, Protocol.Ranking.RankEntry item)
		{
			this.items[index] = item;
			this.cachedSize = 0;
		}

		public void RemoveItemAt(int index)
		{
			this.items.RemoveAt(index);
			this.cachedSize = 0;
		}

		public void AddItem(Protocol.Ranking.RankEntry item)
		{
			this.items.Add(item);
			this.cachedSize = 0;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public string GetLabel()
		{
			return this.label;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public void SetLabel(string value)
		{
			this.label = value;
			// Any call, even with an empty string, turns the label on, so the key and string are
			// written from then on.
			this.hasLabel = true;
			this.cachedSize = 0;
		}

		public MailboxBatch()
		{
			Bootstrap3.EnsureInitialized();
			this.items = new System.Collections.Generic.List<Protocol.Ranking.RankEntry>();
			// While hasLabel is false, this empty default is what GetLabel returns, but nothing is
			// written for it.
			this.label = "";
		}

		public MailboxBatch(byte[] data)
		{
			Bootstrap3.EnsureInitialized();
			this.items = new System.Collections.Generic.List<Protocol.Ranking.RankEntry>();
			this.label = "";
			this.MergeFrom(data);
		}

		// compute size
		[global::System.Runtime.CompilerServices.SpecialName]
		public int GetSerializedSize()
		{
			if (this.cachedSize == 0) {
				this.cachedSize += WireFormat.ComputeVarint32Size(8);
				this.cachedSize += WireFormat.ComputeVarint32Size(this.GetRevision());
				foreach (Protocol.Ranking.RankEntry item in this.items) {
					this.cachedSize += WireFormat.ComputeVarint32Size(18);
					this.cachedSize += WireFormat.ComputeVarint32Size(item.GetSerializedSize());
					this.cachedSize += item.GetSerializedSize();
				}

				// Must match the condition in Serialize, or the predicted size differs from the
				// bytes written.
				if (this.hasLabel) {
					this.cachedSize += WireFormat.ComputeVarint32Size(42);
					this.cachedSize += WireFormat.ComputeStringSize(this.GetLabel());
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
			foreach (Protocol.Ranking.RankEntry item in this.items) {
				WireFormat.WriteVarint32(writer, 18);
				WireFormat.WriteVarint32(writer, item.GetSerializedSize());
				item.Serialize(writer);
			}

			if (this.hasLabel) {
				// Key 42 shifted right by three is 5, the field number MergeFrom reads the label
				// under.
				WireFormat.WriteVarint32(writer, 42);
				WireFormat.WriteString(writer, this.GetLabel());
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
				// Each read returns its byte count, which is taken off remaining until it reaches
				// zero or below.
				remaining -= WireFormat.ReadVarint32(reader, out __x);
				byte __t = (byte)(__x >> 3);

				int length;
				Protocol.Ranking.RankEntry item;
				switch (__t) {
					case 1: // ID 1
						remaining -= WireFormat.ReadVarint32(reader, out this.revision);
						break;
					case 2: // ID 2
						remaining -= WireFormat.ReadVarint32(reader, out length);
						item = new Protocol.Ranking.RankEntry();
						item.MergeFrom(reader, length);
						remaining -= length;
						this.items.Add(item);
						break;
					case 5: // ID 5
						remaining -= WireFormat.ReadString(reader, out this.label);
						// Marks the label present so that serializing again keeps it.
						this.hasLabel = true;
						break;
				}
			}
		}
	}
}
