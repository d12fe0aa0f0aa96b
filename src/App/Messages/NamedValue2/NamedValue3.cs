/*
 * Pairs a key string with a value string and converts the pair to and from two tagged string
 * fields, 1 for the key and 2 for the value. EventSchedule nests these as length-prefixed entries
 * and sizes each one through GetSerializedSize.
 */
using System.IO;
namespace App.Messages.NamedValue2 {
	public class NamedValue3: App.Protocol.MessageBase {
		private int cachedSize;
		private string key;
		private string valueText;
		public string GetKey() {
			return key;
		}
		public void SetKey(string key) {
			this.key = key;
			this.cachedSize = 0;
		}
		/// <summary>
		/// Lowercase property over valueText; its setter clears the cached size, as SetKey does.
		/// </summary>
		public string value {
			get {
				return valueText;
			}
			set {
				this.valueText = value;
				this.cachedSize = 0;
			}
		}
		public NamedValue3() {
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}
		public NamedValue3(byte[] data): this() {
			Deserialize(data);
		}
		/// <summary>
		/// Both strings are counted even when empty, mirroring Serialize, which always writes both
		/// tags.
		/// </summary>
		public int GetSerializedSize() {
			if (this.cachedSize == 0) {
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(10);
				this.cachedSize += Encoding.WireFormat.ComputeStringSize(this.GetKey());
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(18);
				this.cachedSize += Encoding.WireFormat.ComputeStringSize(value);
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
			Encoding.WireFormat.WriteString(writer, this.GetKey());
			Encoding.WireFormat.WriteVarint32(writer, 18);
			Encoding.WireFormat.WriteString(writer, value);
		}
		public void Deserialize(byte[] data) {
			var reader = new BinaryReader(new MemoryStream(data));
			Deserialize(reader, data.Length);
		}
		/// <summary>
		/// Inside EventSchedule, remaining is the entry's length prefix, so reading stops at the
		/// end of the entry.
		/// </summary>
		public void Deserialize(BinaryReader reader, int remaining) {
			while (remaining > 0) {
				int tag;
				remaining -= Encoding.WireFormat.ReadVarint32(reader, out tag);
				var fieldNumber = (byte) (tag >> 3);
				switch (fieldNumber) {
				case 1:
					remaining -= Encoding.WireFormat.ReadString(reader, out this.key);
					break;
				case 2:
					remaining -= Encoding.WireFormat.ReadString(reader, out this.valueText);
					break;
				}
			}
		}
	}
}
