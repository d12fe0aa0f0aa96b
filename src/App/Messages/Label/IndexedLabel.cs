/*
 * Holds an index, a weight and a string, and converts them to and from a tagged varint layout with
 * fields 1, 2 and 3 in that order. Setters clear the cached size, and GetSerializedSize recomputes
 * it only while it is zero.
 */
using System.IO;
namespace App.Messages.Label {
	public class IndexedLabel: App.Protocol.MessageBase {
		/// <summary>
		/// Zero means stale; any assignment through a setter or the index property resets it.
		/// </summary>
		private int cachedSize;
		private int indexValue;
		private int weight;
		private string text;
		public int index {
			get {
				return indexValue;
			}
			set {
				this.indexValue = value;
				this.cachedSize = 0;
			}
		}
		public int GetWeight() {
			return weight;
		}
		public void SetWeight(int value) {
			this.weight = value;
			this.cachedSize = 0;
		}
		public string GetText() {
			return text;
		}
		public void SetText(string value) {
			this.text = value;
			this.cachedSize = 0;
		}
		public IndexedLabel() {
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}
		public IndexedLabel(byte[] data): this() {
			Deserialize(data);
		}
		public int GetSerializedSize() {
			// All three fields are counted whether set or not, matching Serialize, which writes
			// every field unconditionally.
			if (this.cachedSize == 0) {
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.index);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetWeight());
				// Tag 26 decodes to field 3; its low bits differ from those of the integer tags 8
				// and 16, but the reader ignores them.
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(26);
				this.cachedSize += Encoding.WireFormat.ComputeStringSize(this.GetText());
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
			Encoding.WireFormat.WriteVarint32(writer, 8);
			Encoding.WireFormat.WriteVarint32(writer, index);
			Encoding.WireFormat.WriteVarint32(writer, 16);
			Encoding.WireFormat.WriteVarint32(writer, this.GetWeight());
			Encoding.WireFormat.WriteVarint32(writer, 26);
			Encoding.WireFormat.WriteString(writer, this.GetText());
		}
		public void Deserialize(byte[] data) {
			var reader = new BinaryReader(new MemoryStream(data));
			Deserialize(reader, data.Length);
		}
		public void Deserialize(BinaryReader reader, int remaining) {
			// Fields may arrive in any order, and a repeated field number overwrites the earlier
			// value.
			while (remaining > 0) {
				int tag;
				remaining -= Encoding.WireFormat.ReadVarint32(reader, out tag);
				var fieldNumber = (byte) (tag >> 3);
				switch (fieldNumber) {
				case 1:
					remaining -= Encoding.WireFormat.ReadVarint32(reader, out this.indexValue);
					break;
				case 2:
					remaining -= Encoding.WireFormat.ReadVarint32(reader, out this.weight);
					break;
				case 3:
					remaining -= Encoding.WireFormat.ReadString(reader, out this.text);
					break;
				}
			}
		}
	}
}
