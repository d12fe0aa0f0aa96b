/*
 * Groups one header message with a list of envelope messages and converts them to and from a
 * tagged, length-prefixed byte layout. Each nested message is written as its tag, then its own
 * computed size as a varint, then its bytes. The reader uses that length to hand an exact byte
 * budget to the nested MergeFrom. Mutators clear the cached size so that GetSerializedSize
 * recomputes it on the next call.
 */
using System.IO;
using System.Collections.Generic;
using System.Linq;
namespace App.Messages.Group {
	public class ItemGroup: App.Protocol.MessageBase {
		private int cachedSize;
		/// <summary>
		/// The constructor does not create it; size computation and Serialize call into it, so it
		/// must be set or read in first.
		/// </summary>
		private App.Wire.Header.Header2 header;
		private List<App.Wire.Envelope.Envelope2> items;
		public App.Wire.Header.Header2 GetHeader() {
			return header;
		}
		public void SetHeader(App.Wire.Header.Header2 value) {
			this.header = value;
			this.cachedSize = 0;
		}
		public List<App.Wire.Envelope.Envelope2> GetItems() {
			return items.ToList();
		}
		public void SetItems(List<App.Wire.Envelope.Envelope2> value) {
			this.items = value;
			this.cachedSize = 0;
		}
		public int GetItemCount() {
			return this.items.Count;
		}
		public App.Wire.Envelope.Envelope2 GetItem(int position) {
			return items[position];
		}
		public void SetItem(int position, App.Wire.Envelope.Envelope2 item) {
			this.items[position] = item;
			this.cachedSize = 0;
		}
		public void RemoveItem(int position) {
			this.items.RemoveAt(position);
			this.cachedSize = 0;
		}
		public void AddItem(App.Wire.Envelope.Envelope2 item) {
			this.items.Add(item);
			this.cachedSize = 0;
		}
		public ItemGroup() {
			Bootstrapper.Bootstrap3.EnsureInitialized();
			items = new List<App.Wire.Envelope.Envelope2>();
		}
		public ItemGroup(byte[] data): this() {
			Deserialize(data);
		}
		public int GetSerializedSize() {
			if (this.cachedSize == 0) {
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(10);
				// Counts the length prefix and then the body; for example, a 200-byte header adds
				// 1 + 2 + 200 = 203 bytes.
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetHeader().ComputeSize());
				this.cachedSize += GetHeader().ComputeSize();
				foreach (var item in items) {
					// Tag 18 decodes to field 2, which is the item case in Deserialize.
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(18);
					this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(item.ComputeSize());
					this.cachedSize += item.ComputeSize();
				}
			}
			return this.cachedSize;
		}
		public byte[] Serialize() {
			var stream = new MemoryStream();
			var writer = new BinaryWriter(stream);
			Serialize(writer);
			return stream.ToArray();
		}
		public void Serialize(BinaryWriter writer) {
			Encoding.WireFormat.WriteVarint32(writer, 10);
			Encoding.WireFormat.WriteVarint32(writer, GetHeader().ComputeSize());
			GetHeader().WriteTo(writer);
			foreach (var item in items) {
				Encoding.WireFormat.WriteVarint32(writer, 18);
				Encoding.WireFormat.WriteVarint32(writer, item.ComputeSize());
				item.WriteTo(writer);
			}
		}
		public void Deserialize(byte[] data) {
			var reader = new BinaryReader(new MemoryStream(data));
			Deserialize(reader, data.Length);
		}
		public void Deserialize(BinaryReader reader, int remaining) {
			while (remaining > 0) {
				int tag;
				remaining -= Encoding.WireFormat.ReadVarint32(reader, out tag);
				var fieldNumber = (byte) (tag >> 3);
				int headerLength;
				int itemLength;
				App.Wire.Envelope.Envelope2 item;
				switch (fieldNumber) {
				case 1:
					// Replaces any previous header rather than merging into it.
					remaining -= Encoding.WireFormat.ReadVarint32(reader, out headerLength);
					header = new App.Wire.Header.Header2();
					header.MergeFrom(reader, headerLength);
					// MergeFrom receives only the length, so the budget is reduced here by exactly
					// that many bytes, after the prefix itself was already subtracted.
					remaining -= headerLength;
					break;
				case 2:
					remaining -= Encoding.WireFormat.ReadVarint32(reader, out itemLength);
					item = new App.Wire.Envelope.Envelope2();
					item.MergeFrom(reader, itemLength);
					remaining -= itemLength;
					items.Add(item);
					break;
				}
			}
		}
	}
}
