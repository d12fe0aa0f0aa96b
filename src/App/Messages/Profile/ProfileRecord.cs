/*
 * Holds an id, a name, a level and a rank, and converts them to and from a tagged varint layout
 * whose field numbers run from 2 to 5, with no field 1. The id and name go through lowercase
 * properties and the other two through Get/Set pairs. Every mutator clears the cached size.
 */
using System.IO;
namespace App.Messages.Profile {
	public class ProfileRecord: App.Protocol.MessageBase {
		private int cachedSize;
		private int uidValue;
		private string nameValue;
		private int level;
		private int rank;
		public int uid {
			get {
				return uidValue;
			}
			set {
				this.uidValue = value;
				this.cachedSize = 0;
			}
		}
		public string name {
			get {
				return nameValue;
			}
			set {
				this.nameValue = value;
				this.cachedSize = 0;
			}
		}
		public int GetLevel() {
			return level;
		}
		public void SetLevel(int value) {
			this.level = value;
			this.cachedSize = 0;
		}
		public int GetRank() {
			return rank;
		}
		public void SetRank(int value) {
			this.rank = value;
			this.cachedSize = 0;
		}
		public ProfileRecord() {
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}
		public ProfileRecord(byte[] data): this() {
			Deserialize(data);
		}
		/// <summary>
		/// Example: uid 1, level 10 and rank 200 contribute 1+1, 1+1 and 1+2 bytes, tags included;
		/// the name adds one tag byte plus whatever ComputeStringSize reports.
		/// </summary>
		public int GetSerializedSize() {
			if (this.cachedSize == 0) {
				// Tag 16 decodes to field 2 for the id; tags 26, 32 and 40 give fields 3, 4 and 5.
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.uid);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(26);
				this.cachedSize += Encoding.WireFormat.ComputeStringSize(this.name);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(32);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetLevel());
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(40);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetRank());
			}
			return this.cachedSize;
		}
		public byte[] Serialize() {
			var stream = new MemoryStream();
			var writer = new BinaryWriter(stream);
			Serialize(writer);
			return stream.ToArray();
		}
		/// <summary>
		/// Writes all four fields every time, in field-number order.
		/// </summary>
		public void Serialize(BinaryWriter writer) {
			Encoding.WireFormat.WriteVarint32(writer, 16);
			Encoding.WireFormat.WriteVarint32(writer, uid);
			Encoding.WireFormat.WriteVarint32(writer, 26);
			Encoding.WireFormat.WriteString(writer, name);
			Encoding.WireFormat.WriteVarint32(writer, 32);
			Encoding.WireFormat.WriteVarint32(writer, GetLevel());
			Encoding.WireFormat.WriteVarint32(writer, 40);
			Encoding.WireFormat.WriteVarint32(writer, GetRank());
		}
		public void Deserialize(byte[] data) {
			var reader = new BinaryReader(new MemoryStream(data));
			Deserialize(reader, data.Length);
		}
		/// <summary>
		/// Case labels start at 2 to match the writer; each case fills only its own field, so any
		/// arrival order works.
		/// </summary>
		public void Deserialize(BinaryReader reader, int remaining) {
			while (remaining > 0) {
				int tag;
				remaining -= Encoding.WireFormat.ReadVarint32(reader, out tag);
				var fieldNumber = (byte) (tag >> 3);
				switch (fieldNumber) {
				case 2:
					remaining -= Encoding.WireFormat.ReadVarint32(reader, out this.uidValue);
					break;
				case 3:
					remaining -= Encoding.WireFormat.ReadString(reader, out this.nameValue);
					break;
				case 4:
					remaining -= Encoding.WireFormat.ReadVarint32(reader, out this.level);
					break;
				case 5:
					remaining -= Encoding.WireFormat.ReadVarint32(reader, out this.rank);
					break;
				}
			}
		}
	}
}
