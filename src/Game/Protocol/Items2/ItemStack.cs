/*
 * Serialises four integers (owner, item, count and slot) as varint fields 1 to 4, with tags 8, 16,
 * 24 and 32, and reads them back. Setters and the itemId property zero cachedSize so that
 * CalculateSize recounts on demand. WriteTo always emits all four fields in field order. MergeFrom
 * overwrites only the fields whose tags actually appear in the input.
 */
namespace Game.Protocol.Items2 {
	using System.IO;
	using System.Runtime.CompilerServices;

	public class ItemStack:App.Protocol.MessageBase {
		/// <summary>
		/// Zero means the size must be recomputed; each mutator resets it.
		/// </summary>
		private int cachedSize = 0;
		private int ownerId;
		private int item;
		private int count;
		private int slot;
		public int GetOwnerId() {
			return this.ownerId;
		}

		public void SetOwnerId(int value) {
			this.ownerId = value;
			this.cachedSize = 0;
		}

		public int itemId {
			get {
				return this.item;
			}
			set {
				this.item = value;
				this.cachedSize = 0;
			}
		}

		public int GetCount() {
			return this.count;
		}

		public void SetCount(int value) {
			this.count = value;
			this.cachedSize = 0;
		}

		public int GetSlot() {
			return this.slot;
		}

		public void SetSlot(int value) {
			this.slot = value;
			this.cachedSize = 0;
		}

		public ItemStack() {
			return;
		}

		public ItemStack(byte[] data) {
			this.MergeFrom(data);
			return;
		}

		/// <summary>
		/// With standard varint sizes, owner 1, item 2, count 1000 and slot 0 total 1+1+1+1+1+2+1+1
		/// = 9 bytes, because 1000 needs two varint bytes. The sum is never zero once computed.
		/// </summary>
		public int CalculateSize() {
			if(this.cachedSize == 0) {
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetOwnerId());
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.itemId);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetCount());
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(32);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetSlot());
			}
			return this.cachedSize;
		}

		/// <summary>
		/// The output length comes from what WriteTo writes, not from CalculateSize.
		/// </summary>
		public byte[] ToByteArray() {
			System.IO.MemoryStream stream = new System.IO.MemoryStream();
			System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
			this.WriteTo(writer);
			return stream.ToArray();
		}

		/// <summary>
		/// Field order here matches CalculateSize, so the two stay consistent when a field is
		/// added.
		/// </summary>
		public void WriteTo(System.IO.BinaryWriter writer) {
			Encoding.WireFormat.WriteVarint32(writer, 8);
			Encoding.WireFormat.WriteVarint32(writer, this.GetOwnerId());
			Encoding.WireFormat.WriteVarint32(writer, 16);
			Encoding.WireFormat.WriteVarint32(writer, this.itemId);
			Encoding.WireFormat.WriteVarint32(writer, 24);
			Encoding.WireFormat.WriteVarint32(writer, this.GetCount());
			Encoding.WireFormat.WriteVarint32(writer, 32);
			Encoding.WireFormat.WriteVarint32(writer, this.GetSlot());
			return;
		}

		/// <summary>
		/// The array length becomes the budget; an empty array leaves every field unchanged.
		/// </summary>
		public void MergeFrom(byte[] data) {
			System.IO.MemoryStream stream = new System.IO.MemoryStream(data);
			System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
			this.MergeFrom(reader, data.Length);
			return;
		}

		/// <summary>
		/// Each ReadVarint32 call returns the bytes it consumed, which are subtracted until the
		/// budget is exhausted. A repeated field keeps its last value.
		/// </summary>
		public void MergeFrom(System.IO.BinaryReader reader, int length) {
			int tag;
			byte fieldNumber;
			for(; length > 0; ) {
				length -= Encoding.WireFormat.ReadVarint32(reader, out tag);
				// Tag 32 shifted right three gives field 4, the slot.
				fieldNumber = (byte)(tag >> 3);
				switch(fieldNumber) {
					case 1:
						length -= Encoding.WireFormat.ReadVarint32(reader, out this.ownerId);
						break;
					case 2:
						length -= Encoding.WireFormat.ReadVarint32(reader, out this.item);
						break;
					case 3:
						length -= Encoding.WireFormat.ReadVarint32(reader, out this.count);
						break;
					case 4:
						length -= Encoding.WireFormat.ReadVarint32(reader, out this.slot);
						break;
				}
			}
			return;
		}
	}
}
