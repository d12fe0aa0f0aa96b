/*
 * Holds an id, a title, points, a rank and a bonus, and converts them to and from a tagged varint
 * layout with fields 1 through 5 in declaration order. Only the title is a string; the rest are
 * varints. Each setter, including the lowercase rank property, zeroes the cached size, so the next
 * GetSerializedSize sums all ten tag and value parts again.
 */
using System.IO;
namespace App.Messages.Ranking {
	public class RankedEntry: App.Protocol.MessageBase {
		/// <summary>
		/// Filled lazily by GetSerializedSize; zero marks it as needing recomputation.
		/// </summary>
		private int cachedSize;
		private int id;
		private string title;
		private int points;
		private int rankValue;
		private int bonus;
		public int GetId() {
			return id;
		}
		public void SetId(int value) {
			this.id = value;
			this.cachedSize = 0;
		}
		public string GetTitle() {
			return title;
		}
		public void SetTitle(string value) {
			this.title = value;
			this.cachedSize = 0;
		}
		public int GetPoints() {
			return points;
		}
		public void SetPoints(int value) {
			this.points = value;
			this.cachedSize = 0;
		}
		/// <summary>
		/// Lowercase property, unlike its neighbours; its backing field rankValue is what
		/// Deserialize fills for field 4.
		/// </summary>
		public int rank {
			get {
				return rankValue;
			}
			set {
				this.rankValue = value;
				this.cachedSize = 0;
			}
		}
		public int GetBonus() {
			return bonus;
		}
		public void SetBonus(int value) {
			this.bonus = value;
			this.cachedSize = 0;
		}
		public RankedEntry() {
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}
		public RankedEntry(byte[] data): this() {
			Deserialize(data);
		}
		public int GetSerializedSize() {
			if (this.cachedSize == 0) {
				// Example: id 1, points 1000, rank 3 and bonus 0 give 1+1, 1+2, 1+1 and 1+1 bytes
				// for the integer fields, 9 in all, before the title's tag byte and string size.
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetId());
				// Tag 18 decodes to field 2, which the reader treats as a string.
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(18);
				this.cachedSize += Encoding.WireFormat.ComputeStringSize(this.GetTitle());
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetPoints());
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(32);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(rank);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(40);
				this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetBonus());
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
			Encoding.WireFormat.WriteVarint32(writer, this.GetId());
			Encoding.WireFormat.WriteVarint32(writer, 18);
			Encoding.WireFormat.WriteString(writer, this.GetTitle());
			Encoding.WireFormat.WriteVarint32(writer, 24);
			Encoding.WireFormat.WriteVarint32(writer, this.GetPoints());
			Encoding.WireFormat.WriteVarint32(writer, 32);
			Encoding.WireFormat.WriteVarint32(writer, rank);
			Encoding.WireFormat.WriteVarint32(writer, 40);
			Encoding.WireFormat.WriteVarint32(writer, this.GetBonus());
		}
		public void Deserialize(byte[] data) {
			var reader = new BinaryReader(new MemoryStream(data));
			Deserialize(reader, data.Length);
		}
		/// <summary>
		/// Stops when remaining reaches zero; each case subtracts the bytes its read reports, after
		/// the tag's own bytes were already subtracted.
		/// </summary>
		public void Deserialize(BinaryReader reader, int remaining) {
			while (remaining > 0) {
				int tag;
				remaining -= Encoding.WireFormat.ReadVarint32(reader, out tag);
				var fieldNumber = (byte) (tag >> 3);
				switch (fieldNumber) {
				case 1:
					remaining -= Encoding.WireFormat.ReadVarint32(reader, out this.id);
					break;
				case 2:
					remaining -= Encoding.WireFormat.ReadString(reader, out this.title);
					break;
				case 3:
					remaining -= Encoding.WireFormat.ReadVarint32(reader, out this.points);
					break;
				case 4:
					remaining -= Encoding.WireFormat.ReadVarint32(reader, out this.rankValue);
					break;
				case 5:
					remaining -= Encoding.WireFormat.ReadVarint32(reader, out this.bonus);
					break;
				}
			}
		}
	}
}
