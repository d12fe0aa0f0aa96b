/*
 * Holds two integers and converts them to and from two tagged varint fields, 1 and 2, caching the
 * size until a setter clears it.
 */
using System.IO;
namespace App.Messages.Score2 {
	public class ScoreRecord: App.Protocol.MessageBase {
		/// <summary>
		/// Zero means not computed; a computed size is at least 4, one byte for each tag and each
		/// value.
		/// </summary>
		private int cachedSize;
		private int firstValue;
		private int secondValue;
		public int GetFirstValue() {
			return firstValue;
		}
		public void SetFirstValue(int value) {
			this.firstValue = value;
			this.cachedSize = 0;
		}
		public int GetSecondValue() {
			return secondValue;
		}
		public void SetSecondValue(int value) {
			this.secondValue = value;
			this.cachedSize = 0;
		}
		public ScoreRecord() {
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}
		public ScoreRecord(byte[] data): this() {
			Deserialize(data);
		}
		public int GetSerializedSize() {
			if (this.cachedSize == 0) {
				// Example: values 5 and 300 give 1 + 1 + 1 + 2 = 5 bytes, since 300 needs two
				// varint bytes.
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetFirstValue());
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetSecondValue());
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
			Encoding.WireFormat.WriteVarint32(writer, GetFirstValue());
			Encoding.WireFormat.WriteVarint32(writer, 16);
			Encoding.WireFormat.WriteVarint32(writer, GetSecondValue());
		}
		public void Deserialize(byte[] data) {
			var reader = new BinaryReader(new MemoryStream(data));
			Deserialize(reader, data.Length);
		}
		/// <summary>
		/// Reads a tag and then a value until the budget is spent; fields may arrive in either
		/// order, and a second copy overwrites the first.
		/// </summary>
		public void Deserialize(BinaryReader reader, int remaining) {
			while (remaining > 0) {
				int tag;
				remaining -= Encoding.WireFormat.ReadVarint32(reader, out tag);
				var fieldNumber = (byte) (tag >> 3);
				switch (fieldNumber) {
				case 1:
					remaining -= Encoding.WireFormat.ReadVarint32(reader, out this.firstValue);
					break;
				case 2:
					remaining -= Encoding.WireFormat.ReadVarint32(reader, out this.secondValue);
					break;
				}
			}
		}
	}
}
